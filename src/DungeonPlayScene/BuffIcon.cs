/*
 * Shows one buff as an icon with a parameter label, run by a small state machine that Update polls
 * each frame. SetBuff or Wait puts the icon in Wait, In plays the intro and then falls back to
 * Wait, and RemoveBuff plays the release animation, after which Clear hides the icon. While the
 * icon is in Wait it switches between the idle and blink animations as the buff nears its end.
 * When a BuffBase is given, the icon subscribes to its ChangedParameter event and keeps the label
 * in step until Clear unsubscribes.
 */
using UnityEngine;
using MinoType;
using Game;
using Table;
using Evlalin.Extensions;

namespace DungeonPlayScene
{
	/// <summary>
	/// バフアイコン
	/// </summary>
	public class BuffIcon : MonoBehaviour
	{
		/// <summary>
		/// 状態
		/// </summary>
		enum State
		{
			/// <summary>
			/// アイドリング中
			/// </summary>
			Wait,
			/// <summary>
			/// 紹介中
			/// </summary>
			In,
			/// <summary>
			/// 解除中
			/// </summary>
			Out,
			/// <summary>
			/// 点滅中
			/// </summary>
			Blink,
			/// <summary>
			/// 非表示中
			/// </summary>
			Hide
		}

		public UISprite _iconSprite;

		public UILabel _parameterLabel;

		public Animator _animator;

		public Collider _collider;

		/// <summary>
		/// バフ
		/// </summary>
		public BuffBase buff { get; private set; }

		/// <summary>
		/// パラメータ
		/// </summary>
		public float parameter { get; private set; }

		/// <summary>
		/// 点滅させるかどうか
		/// </summary>
		public bool blink
		{
			get
			{
				if (buff == null) return false;

				// The icon blinks when endCount is 1 or less, or when the buff is
				// EnemyHideTreasure with parameter 1; for example, endCount 3 blinks only in that
				// second case.
				if (buff.endCount <= 1 || (buff.GetParameterType() == BuffParameterType.EnemyHideTreasure && buff.parameter == 1)) // 敵不可視宝単位は無条件で点滅
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// 状態
		/// </summary>
		private State _state = State.Hide;

		/// <summary>
		/// バフID
		/// </summary>
		private uint _buffID = Defines.InvalidID;

		/// <summary>
		/// 再生アニメーションリスト
		/// </summary>
		private readonly string[] animationLabels = new string[] { "Buff_Wait", "Buff_In", "Buff_Release", "Buff_Sign", "Buff_Hidden" };

		/// <summary>
		/// 点滅中かどうか
		/// </summary>
		private bool _blinking = false;

		/// <summary>
		/// 点滅が有効か
		/// </summary>
		private bool _enableBlink = false;

		/// <summary>
		/// Animations are tracked by polling, so state moves on only on frames where this object is
		/// active.
		/// </summary>
		void Update()
		{
			switch (_state)
			{
				case State.Wait:
					// The animation is played again only when the blink result changes, so it
					// isn't restarted every frame; with _enableBlink false the icon never blinks.
					if (_enableBlink && _blinking != this.blink)
					{
						_blinking = this.blink;

						if (_animator != null)
						{
							if (_blinking)
							{
								_animator.Play(animationLabels[(int)State.Blink]);
							}
							else
							{
								// When blinking stops, the idle animation for Wait is played
								// again.
								_animator.Play(animationLabels[(int)_state]);
							}
						}
					}
					break;
				case State.In:
					// Without an animator, In moves to Wait on the next frame.
					if (_animator == null || !_animator.IsPlaying(animationLabels[(int)_state]))
					{
						_state = State.Wait;

						if (_animator != null)
						{
							_animator.Play(animationLabels[(int)_state]);
						}
					}
					break;
				case State.Out:
					// Once the release animation ends, Clear hides the icon and detaches it from
					// the buff.
					if (_animator == null || !_animator.IsPlaying(animationLabels[(int)_state]))
					{
						this.Clear();
					}
					break;
				// Blink serves only as an animation index here and is never assigned to _state, so
				// it, like Hide, has nothing to poll.
				case State.Blink:
				case State.Hide:
				default:
					break;
			}
		}

		/// <summary>
		/// 長押し開始イベント
		/// </summary>
		public event LongPressStartEventHandler LongPressStarting = null;
		/// <summary>
		/// 長押し終了イベント
		/// </summary>
		public event LongPressReleaseEventHandler LongPressReleased = null;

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
		/// 表示か判定する
		/// </summary>
		public bool IsShow()
		{
			// Every state but Hide counts as shown, including Out while the release animation
			// plays.
			return _state != State.Hide;
		}

		/// <summary>
		/// バフID、パラメータをセットする
		/// </summary>
		/// <returns>成功</returns>
		public bool SetBuff(uint buffID, float parameter, bool enableBlink = true)
		{
			// An invalid ID clears the icon and reports failure.
			if (Defines.InvalidID == buffID)
			{
				Clear();
				return false;
			}

			var type = Table.ConvertID.GetIDType(buffID);

			_state = State.Wait;
			_buffID = buffID;
			// Resetting _blinking to false lets Update check the blink condition afresh on the
			// next Wait frame.
			_blinking = false;
			_enableBlink = enableBlink;

			this.parameter = parameter;

			_iconSprite.spriteName = Table.ConvertID.ToString(buffID);
			// The parameter is shown through string concatenation, so 2.5 shows as "2.5".
			_parameterLabel.text = "" + this.parameter;
			// Party and monster buff IDs get a green label; every other ID type gets a reddish
			// one.
			if (IDType.PartyBuffID == type || IDType.MonsterBuffID == type)
			{
				_parameterLabel.color = new Color32(121, 255, 97, 255);
			}
			else
			{
				_parameterLabel.color = new Color32(255, 140, 115, 255);
			}

			this.gameObject.SetActive(true);

			if (_animator != null)
			{
				_animator.Play(animationLabels[(int)_state]);
			}

			return true;
		}

		/// <summary>
		/// バフをセットする
		/// </summary>
		/// <returns>成功</returns>
		public bool SetBuff(BuffBase buff, bool enableBlink = true)
		{
			// An invalid ID returns false here before the buff is stored or subscribed to.
			if (!SetBuff(buff.buffID, buff.parameter, enableBlink))
			{
				return false;
			}

			this.buff = buff;
			// This subscription keeps the label updated while the buff is held; Clear removes it.
			buff.ChangedParameter += this.ChanedBuffParameter;

			return true;
		}

		/// <summary>
		/// 再生する(バフ付与時)
		/// </summary>
		public void In()
		{
			_state = State.In;

			this.gameObject.SetActive(true);

			if (_animator != null)
			{
				_animator.Play(animationLabels[(int)_state]);
			}
		}

		/// <summary>
		/// 非表示する
		/// </summary>
		public void Hide()
		{
			_state = State.Hide;

			// Deactivating the object also stops Update until SetBuff, In or Wait activates it
			// again.
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// バフを解除する
		/// </summary>
		public void RemoveBuff()
		{
			_state = State.Out;

			if (_animator != null)
			{
				_animator.Play(animationLabels[(int)_state]);
			}
		}

		/// <summary>
		/// 消去する
		/// </summary>
		public void Clear()
		{
			this.Hide();

			// The handler is removed before the reference is dropped, so a cleared icon no longer
			// reacts to parameter changes.
			if (buff != null)
			{
				buff.ChangedParameter -= this.ChanedBuffParameter;
			}
			this.buff = null;
		}

		/// <summary>
		/// バフIDを返す
		/// </summary>
		public uint GetBuffID()
		{
			// Clear does not reset _buffID, so the last ID set is still returned after the icon is
			// hidden.
			return _buffID;
		}

		/// <summary>
		/// 長押し開始イベント
		/// </summary>
		protected void OnLongPressStart()
		{
			if (this.LongPressStarting != null)
			{
				this.LongPressStarting(this);
			}
		}

		/// <summary>
		/// 長押し終了イベント
		/// </summary>
		protected void OnLongPressRelease()
		{
			if (this.LongPressReleased != null)
			{
				this.LongPressReleased(this);
			}
		}

		/// <summary>
		/// バフパラメータ変更
		/// </summary>
		public void ChanedBuffParameter(BuffBase buff, float parameter)
		{
			// The buff argument is ignored; only the stored parameter and the label text are
			// updated.
			this.parameter = parameter;

			_parameterLabel.text = "" + parameter;
		}

		/// <summary>
		/// アイドリングアニメーション再生
		/// </summary>
		public void Wait()
		{
			_state = State.Wait;

			this.gameObject.SetActive(true);

			if (_animator != null)
			{
				_animator.Play(animationLabels[(int)_state]);
			}
		}

		/// <summary>
		/// 開始のデリゲート
		/// </summary>
		/// <param name="buffIcon">バフアイコン</param>
		public delegate void LongPressStartEventHandler(BuffIcon buffIcon);
		/// <summary>
		/// 終了のデリゲート
		/// </summary>
		/// <param name="buffIcon">バフアイコン</param>
		public delegate void LongPressReleaseEventHandler(BuffIcon buffIcon);
	}
}
