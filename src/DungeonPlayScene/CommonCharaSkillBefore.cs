/*
 * Runs the common lead-in to a character skill, one state per Update call. It plays the owner's
 * skill voice, may show a cut-in, logs the skill use and fires the CastSkillBefore interrupt.
 * Whether the cut-in plays depends on a saved user setting, and that path holds until the cut-in
 * finishes. IsEnd turns true after one extra InterruptWait step.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// キャラクタースキル発動前アクション
	/// </summary>
	public class CommonCharaSkillBefore : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			TargetSelect,					// ターゲット選定
			SkillPlayEffect,				// スキル発動演出
			SkillPlayEffectWait,			// スキル発動演出終了待ち
			Log,							// ログ
			TimingPlaySkillBefore,			// タイミング発动前
			InterruptWait,					// インタラプト割り込み待ち
			End,							// 終了
		}

		// ステート
		protected State	_state;

		public CommonCharaSkillBefore( Character owner )
			: base ( owner )
		{
			_state = State.TargetSelect;
			// The owner is also stored as this action's targetCharacter.
			targetCharacter = owner;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void	Initialise()
		{
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>継続しているならtrue</returns>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch ( _state ) {
				case State.TargetSelect:
					Game.Utility.CharaVoice.Play( ownerCharacter.GetCharaID(), Game.Utility.CharaVoice.VoiceType.Skill );

					// With the cut-in setting off, the flow goes straight to the log and skips
					// both the cut-in and its sound.
					if ( Backup.BackupData.userInfo.flgSkillUseCutIn ) {
						_state = State.SkillPlayEffect;
					} else {
						_state = State.Log;
					}
					break;
				case State.SkillPlayEffect:
					// スキル発動演出
					core.charaCutIn.SetTexture( ownerCharacter.GetBodyAtlas(), ownerCharacter.GetBodySpriteName() );
					core.charaCutIn.Play( ownerCharacter.GetCharaID() );

					Evlalin.SoundManager.PlaySE( "SE_SKILL_PL_COMM_USE_STAGING", 0.0f, -1 );

					// 終了待ち
					_state = State.SkillPlayEffectWait;
					break;
				case State.SkillPlayEffectWait:
					// 終了待ち
					if ( core.charaCutIn.IsPlaying() == false ) {
						_state = State.Log;
					} else return ( false );
					break;
				case State.Log:
					// スキル発動ログ
					PutSituationMessage( CommonProgramText.LogMessage.Txt90008 );

					_state = State.TimingPlaySkillBefore;
					break;
				case State.TimingPlaySkillBefore:
					InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.CastSkillBefore, this );
					_state = State.InterruptWait;
					break;
				case State.InterruptWait:
					_state = State.End;
					break;
			}

			return ( true );
		}

		/// <summary>
		/// 完了したか
		/// </summary>
		/// <returns>完了しているならtrue</returns>
		public override bool IsEnd()
		{
			return ( _state == State.End );
		}
	}
}
