/*
 * Handles the player using a character skill. It fires the before interrupt, shows the skill
 * window for the character and waits for an answer. On confirmation it fires the after interrupt
 * and reserves the UseSkill game state. Any answer other than 0 ends the action without the after
 * interrupt or the state change.
 */
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
    /// <summary>
    /// 動作：キャラスキルを使う
    /// </summary>
    public class UseCharaSkill : NormalActionBase
    {
        /// <summary>
        /// 状態
        /// </summary>
        protected enum State
        {
            TimingUseCharaSkillBefore,
            Use,
            UseWait,
            TimingUseCharaSkillAfter,
            Log,
            End,
        }
        protected State _state;
        protected Character _character;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UseCharaSkill( Character character )
        {
            _state = State.TimingUseCharaSkillBefore;
            _character = character;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void Initialise()
        {
        }

        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            switch( _state )
            {
                case State.TimingUseCharaSkillBefore:
                    InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.UseCharaSkillBefore, this );
                    _state = State.Use;
                    break;
                case State.Use:
                    Evlalin.SoundManager.PlaySE( "SE_UICOMMON_ENTER_01" );
                    // Blink is switched on here, and every call in UseWait switches it off, so it
                    // lasts for one step.
                    _character.SetBlink( true );
                    DungeonPlayScene.WindowUseSkill windowSkill = core.ShowWindow( Defines.WindowType.PlaySkill ) as DungeonPlayScene.WindowUseSkill;
                    // The cast gives null when the shown window is not a WindowUseSkill, and the
                    // character is then not passed.
                    if( windowSkill != null )
                    {
                        windowSkill.SetParameter( _character.GetCharacter() );
                    }
                    _state = State.UseWait;
                    return false;
                case State.UseWait:
                    _character.SetBlink( false );
                    // A reaction of -1 means no answer yet, so the state stays UseWait. A reaction
                    // of 0 confirms, and any other value cancels.
                    if( core.GetWindowReaction() == -1 )
                    {
                        return false;
                    }
                    if( core.GetWindowReaction() == 0 )
                    {
                        _state = State.TimingUseCharaSkillAfter;
                    }
                    else
                    {
                        _state = State.End;
                    }
                    break;
                case State.TimingUseCharaSkillAfter:
                    InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.UseCharaSkillAfter, this );
                    _state = State.Log;
                    break;
                case State.Log:
                    // Only reserves the change to UseSkill; DungeonCore carries out the switch
                    // itself.
                    core.ReserveChangeGameState( DungeonState.GameState.UseSkill );
                    _state = State.End;
                    break;
            }

            return true;
        }

        public override bool IsEnd()
        {
            return _state == State.End;
        }
    }
}
