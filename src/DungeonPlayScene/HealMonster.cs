/*
 * Heals the parent action's target monster by a fixed amount and shows that amount as a floating
 * number, all in a single Update pass. The colored constructor adds a color and scale for the
 * number; the plain one leaves the number's default look.
 */
using UnityEngine;
using System;
using Evlalin;


namespace DungeonPlayScene
{
	/// <summary>
	/// モンスター回復行動
	/// </summary>
	public class HealMonster : UtilityActionBase {
	
		/// <summary>回復行動の状態</summary>
		protected enum State
		{
			/// <summary>回復</summary>
			Heal,
			/// <summary>終了</summary>
			End,
			
		}

		/// <summary>回復行動の状態</summary>
		protected State    _state;

		/// <summary>回復行動のベース</summary>
		protected Action   _baseAction;

		/// <summary>回復色をセットするかどうか</summary>
		protected bool     _setColor;

		/// <summary>回復色設定用</summary>
		protected Color    _color;
		
		
		/// <summary>回復値の表示スケール</summary>
		protected float    _scale;
		
		

		


		

		/// <summary>初期設定を行う。</summary>
		public HealMonster(Action action, int healPoint) : base(action)
		{
			_state = State.Heal;

			_baseAction = action; 
			// The target is read from the passed action once, at construction, so a later change
			// to that action's targetMonster is not followed.
			targetMonster = _baseAction.targetMonster;

			// healPoint is the inherited field that both the heal and the displayed number read.
			this.healPoint = healPoint;
		}

		/// <summary>初期設定を行う。</summary>
		public HealMonster(Action action, int healPoint, Color color, float scale = 1.0f) : this(action, healPoint)
		{
			// _setColor is set only in this constructor, so only this path passes _color and
			// _scale to SetDamage; scale defaults to 1.
			_setColor = true;
			_color = color;
			_scale = scale;
		}

		/// <summary>更新処理</summary> 
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			
			switch(_state){
			case State.Heal :			///< 回復
				targetMonster.Heal(healPoint);
				// The heal is applied before the effect is played. If Play's result is not a
				// DamageValue, the cast yields null and no number is shown, but the HP change
				// stands.
				DamageValue  healValue = core.effectManager.Play(EffectManager.EffectType.Heal, targetMonster.transform.position) as DamageValue;
				
				if(healValue != null){
					if (_setColor) {
						healValue.SetDamage(healPoint, DamageValue.MarkType.None, _color, _scale);
					} else {
						healValue.SetDamage(healPoint, DamageValue.MarkType.None);
					}
				}
				
				// There is no wait, so IsEnd reports true right after the first Update.
				_state = State.End;
				break;
			

			}
			
			
			return true;

		}

		/// <summary>終了しているかどうかを定義する。</summary>
		public override bool IsEnd()
		{
			return _state == State.End;
		}
		
	}
}
