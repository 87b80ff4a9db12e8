/*
 * Shows a rank sprite and gives cached access to the object's TweenPosition and TweenAlpha, which
 * SetTweenEnable switches on or off together.
 */
using UnityEngine;

namespace RankingTopScene
{
	public class ObjectMark : MonoBehaviour
	{
		[SerializeField]
		protected UISprite _spriteRank;

		TweenPosition _tweenPos;
		public TweenPosition tweenPos
		{
			get {
				// Looked up on first access and cached; it stays null if the component is absent,
				// so the lookup repeats.
				if (_tweenPos == null)
				{
					_tweenPos = this.gameObject.GetComponent<TweenPosition>();
				}
				return _tweenPos;
			}
			protected set { _tweenPos = value; }
		}
		TweenAlpha _tweenAlpha;
		public TweenAlpha tweenAlpha
		{
			get
			{
				if (_tweenAlpha == null)
				{
					_tweenAlpha = this.gameObject.GetComponent<TweenAlpha>();
				}
				return _tweenAlpha;
			}
			protected set { _tweenAlpha = value; }
		}

		public void SetDisp(int rank)
		{
			if (_spriteRank != null)
			{
				// Rank 0 gives Rank_1.
				_spriteRank.spriteName = "Rank_" + (rank + 1).ToString();
			}
		}

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public void SetTweenEnable(bool isActive)
        {
            // Unity's object truth test skips a tween component that is absent.
            if(tweenPos)
            {
                tweenPos.enabled = isActive;
            }
            if(tweenAlpha)
            {
                tweenAlpha.enabled = isActive;
            }
        }
	}
}
