/*
 * A tap-driven toggle for automatic soul boost: SetAuto swaps the on/off sprite, shows the effect
 * object and restarts its tweens, and plays a sound only if the toggle was already on screen,
 * while taps are passed on to Taped subscribers.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 自動ソールブースト
	/// </summary>
	public class AutoSoulBoost : MonoBehaviour
	{
		/// <summary>
		/// タップされた時
		/// </summary>
		public event TapEventHandler Taped = null;

		public UIButton _button;

		public UISprite _autoSprite;

		public GameObject _effectObject;

		public UITweener[] _effectTweens;

		public Collider _collider;

		public EffectAutoSoulBoost _soulBoostEffect;

		/// <summary>
		/// 表示を設定する
		/// </summary>
		public void SetVisible(bool visible)
		{
			this.gameObject.SetActive(visible);
		}

		/// <summary>
		/// 表示か判定する
		/// </summary>
		public bool IsVisible()
		{
			return this.gameObject.activeSelf;
		}

		/// <summary>
		/// タッチ判定有無を設定する
		/// </summary>
		public void SetEnable(bool enable)
		{
			if (_collider != null)
			{
				_collider.enabled = enable;
			}
		}

		/// <summary>
		/// タッチ判定か判定する
		/// </summary>
		public bool IsEnable()
		{
			if (_collider != null)
			{
				return _collider.enabled;
			}
			return false;
		}

		/// <summary>
		/// [ON]or[OFF]を設定する
		/// </summary>
		public void SetAuto(bool auto)
		{
			// The active state is saved before the object is forced active, so the sound below
			// plays only when the toggle was already showing; the object stays active afterward
			// even if it was hidden.
			var visible = this.gameObject.activeSelf;

			this.gameObject.SetActive(true);

			if (auto)
			{
				_autoSprite.spriteName = "AutoPowerup_On";
			}
			else
			{
				_autoSprite.spriteName = "AutoPowerup_Off";
			}

			// The button's normal and hover sprites get the chosen name so the button keeps
			// showing the current on/off image.
			_button.normalSprite = _autoSprite.spriteName;
			_button.hoverSprite = _autoSprite.spriteName;

			_effectObject.SetActive(auto);

			if (auto)
			{
				foreach (var obj in _effectTweens)
				{
					// Playing, resetting to the beginning, then playing again makes each tween
					// start over from its start when auto is turned on.
					obj.PlayForward();
					obj.ResetToBeginning();
					obj.PlayForward();
				}
			}

			if (visible)
			{
				if (auto)
				{
					Evlalin.SoundManager.PlaySE("SE_UICOMMON_SELECT_01");
				}
				else
				{
					Evlalin.SoundManager.PlaySE("SE_UICOMMON_CANCEL_01");
				}
			}
		}

		/// <summary>
		/// エフェクト再生
		/// </summary>
		public void PlaySoulBoost()
		{
			// The effect's position is the fixed local point (-144, 567) in its parent's space,
			// turned into a world position by TransformPoint.
			_soulBoostEffect.Play(_soulBoostEffect.transform.parent.TransformPoint(new Vector3(-144, 567)));
		}

		/// <summary>
		/// タッチイベントを受けた時
		/// </summary>
		public void OnTap()
		{
			// With no subscribers a tap does nothing.
			if (this.Taped != null)
			{
				this.Taped();
			}
		}

		/// <summary>
		/// イベントのデリゲート
		/// </summary>
		public delegate void TapEventHandler();
	}
}
