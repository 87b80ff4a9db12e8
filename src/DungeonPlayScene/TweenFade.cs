/*
 * Fades a screen sprite with an alpha tween. Out plays the tween forward and In plays it in
 * reverse, each after Setup shows the sprite, sets the duration and marks the fade as playing. The
 * tween's finish callback clears that flag. The sprite stays shown after a fade until Hide is
 * called.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 画面を徐々に黒くするクラス
	/// </summary>
	public class TweenFade : MonoBehaviour
	{
		public UISprite _sprite;
		public TweenAlpha _tweenAlpha;
		private bool _playing;
		
		private void Awake()
		{
			_playing = false;
			Hide();
		}

		private void Update()
		{
			
		}

		public void Out(float sec)
		{
			Setup(sec);
			_tweenAlpha.PlayForward();
		}

		public void In(float sec)
		{
			Setup(sec);
			_tweenAlpha.PlayReverse();
		}

		public void Hide()
		{
			_sprite.enabled = false;
		}

		public void Show()
		{
			_sprite.enabled = true;
		}

		public void SetColor(Color color)
		{
			_sprite.color = color;
		}

		public bool IsPlaying()
		{
			return _playing;
		}

		private void Setup(float sec)
		{
			Show();
			_tweenAlpha.enabled = true;
			_tweenAlpha.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			_tweenAlpha.duration = sec;
			_playing = true;
			// EventDelegate.Set replaces the finish handlers rather than adding one, so repeated
			// fades do not stack callbacks.
			EventDelegate.Set(_tweenAlpha.onFinished, OnFinishTweenAlpha);
		}

		private void OnFinishTweenAlpha()
		{
			_playing = false;
		}
	}
}
