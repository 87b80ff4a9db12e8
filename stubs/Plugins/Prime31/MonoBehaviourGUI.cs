// Stand-in for Prime31's MonoBehaviourGUI, the base of its demo GUIs; nothing is drawn here, so a column lays out nothing.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
		protected void beginColumn () { }

		protected void endColumn () { }
	}
}
