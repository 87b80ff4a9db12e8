/*
 * While the Animator on this GameObject is playing, each frame walks the object's active hierarchy
 * and invalidates every UIWidget with alpha above zero. Start looks the Animator up once if none
 * is set; without one, Update does nothing.
 */
using UnityEngine;

namespace Evlalin
{
	public class AnimatorAlphaUpdater : MonoBehaviour
	{
		//-----------------------------------------------
		// Private members.
		//-----------------------------------------------
		void Start()
		{
			if(this._animator == null)
			{
				this._animator = this.gameObject.GetComponent<Animator>();
			}
		}

		void Update()
		{
			if(!this._animator)
			{
				return;
			}

			if(Evlalin.Utility.AnimatorIsPlaying(_animator))
			{
				this.InvalidateAllChildrens(this.gameObject);
			}
		}

		//-----------------------------------------------
		// @brief 子オブジェクトのアルファを更新.
		//-----------------------------------------------
		void InvalidateAllChildrens(GameObject gameObject)
		{
			// An inactive object ends the walk for its whole subtree, while a widget with alpha 0
			// is skipped but its children are still visited.
			if(gameObject.activeInHierarchy == false)
			{
				return;
			}

			var Widget = gameObject.GetComponent<UIWidget>();
			if(Widget != null)
			{
				if(Widget.alpha > 0)
				{
					Widget.Invalidate(true);
				}
			}

			foreach(Transform child in gameObject.transform)
			{
				this.InvalidateAllChildrens(child.gameObject);
			}
		}

		//-----------------------------------------------
		// Private members.
		//-----------------------------------------------
		private Animator _animator;
	}
}
