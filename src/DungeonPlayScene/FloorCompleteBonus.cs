/*
 * Applies the floor-completion heal. Interrupts fire before and after it, and a presentation plays
 * through core.PlayFloorCompleteBonus. The heal waits for that presentation to call
 * OnAppearBonusItem. After the callback a recovery effect plays, the player heals healRate percent
 * of max HP, and a log message is written. Update returns false while waiting on the presentation
 * or on the effect timer.
 */
using System;
using MinoType;
using Evlalin;

namespace DungeonPlayScene
{
	/// <summary>
	/// フロアクリアボーナス
	/// </summary>
	public class FloorCompleteBonus: SystemActionBase, TacticalBonusAnimationEvent.IAnimationEventListener
	{
		/// <summary>
		/// リソース
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData( "SkillRecoverHp01", 1 ),
		};
		
		//------------------------------
		// 定数
		//------------------------------
		protected const float effectWait = 0.0f;

		//------------------------------
		// インスタンス
		//------------------------------
		/// <summary>
		/// インスタンスの初期化
		/// </summary>
		public FloorCompleteBonus()
		{
			DungeonCore core = DungeonCore.Instance;

			// 初期状態
			_state = State.TimingFloorCompleteBonusBefore;
			
			// healRate is read once, at construction, from the dungeon parameters and is used as a
			// percentage.
			this.healRate = core.parameter.floorCompleteBonusHealRate;
		}
		
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		/// <summary>
		/// 更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			
			switch( _state )
			{
				case State.TimingFloorCompleteBonusBefore:
					InterruptManager.Interrupt( InterruptSource.PlayerNormalAction, InterruptTiming.FloorCompleteBonusBefore, this );
					
					// 演出
					_state = State.Effect;
					break;
					
				case State.Effect:
					// 演出
					core.PlayFloorCompleteBonus( this.healRate, this );
					_state = State.EffectWait;
					break;
				
				case State.EffectWait:
					return false;
					
				case State.RecoverHPEffect:
					core.charaSkillEffectManager.Play( effectFileInfos[0], new UnityEngine.Vector3( 0f, 0f, 0f ) );
					// With the timer at zero, the first RecoverHPEffectWait update subtracts
					// deltaTime and drops below zero, so with a positive deltaTime the heal
					// follows one frame after the effect starts.
					_effectWait = 0f;
					_state = State.RecoverHPEffectWait;
					break;
					
				case State.RecoverHPEffectWait:
					_effectWait -= UnityEngine.Time.deltaTime;
					if( _effectWait < 0f )
					{
						_state = State.RecoverHPPercentage;
					}
					else
					{
						return false;
					}
					break;
					
				case State.RecoverHPPercentage:
					// Percentage of max HP: a max HP of 250 with healRate 30 gives 250 * 30 / 100
					// = 75.
					this.healPoint = ( core.player.GetMaxHP() * this.healRate ) / 100;
					core.player.Heal( this.healPoint, true );
					
					_state = State.Log;
					break;
					
				case State.Log:
					this.PutSituationMessage( CommonProgramText.LogMessage.Txt90020 );
					_state = State.TimingFloorCompleteBonusAfter;
					break;
					
				case State.TimingFloorCompleteBonusAfter:
					InterruptManager.Interrupt( InterruptSource.PlayerNormalAction, InterruptTiming.FloorCompleteBonusAfter, this );
					_state = State.End;
					break;
			}
			
			return true;
		}
		/// <summary>
		/// 終了しているかどうか
		/// </summary>
		/// <returns></returns>
		public override bool IsEnd()
		{
			return (_state == State.End);
		}

		public void OnAppearEffect()
		{
		}
		public void OnAppearBonusItem()
		{
			// Moves the machine out of EffectWait; OnAppearEffect does nothing.
			_state = State.RecoverHPEffect;
		}
		#region フィールド
		protected enum State
		{
			TimingFloorCompleteBonusBefore,
			Effect,
			EffectWait,
			RecoverHPEffect,
			RecoverHPEffectWait,
			RecoverHPPercentage,
			Log,
			TimingFloorCompleteBonusAfter,
			End,
		}
		protected State _state;
		protected float _effectWait;
		#endregion
	}
} // DungeonPlayScene
