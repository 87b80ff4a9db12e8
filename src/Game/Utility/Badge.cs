/*
 * Shows a number badge whose root is hidden when the number is zero or below; the label text is
 * written either way.
 */
using UnityEngine;

namespace Game.Utility
{
	public class Badge : MonoBehaviour
	{
		[UnityEngine.SerializeField] private GameObject	_objectRoot	= null;
		[UnityEngine.SerializeField] private UILabel	_labelNumber	= null;

		public void Set(int number)
		{
			bool isActive = number > 0;
			_objectRoot.SetActive(isActive);
			_labelNumber.text = number.ToString();
		}
	}
}
