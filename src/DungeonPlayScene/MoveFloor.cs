/*
 * Drives a floor change as a state machine that does one state's work per Update call. It queues
 * helper actions and fires the before and after move-floor interrupts. It fades the screen out,
 * updates the dungeon counters for the floor being left, sends the play log and tutorial progress
 * when needed, then switches the saved hierarchy and builds the new floor before fading back in.
 * The constructor resolves the target hierarchy ID that later states compare with the saved one.
 * Both network sends finish through callbacks that move _state forward on success or back to the
 * send state on failure, so a failed send is repeated on the next call.
 */
using UnityEngine;

namespace DungeonPlayScene
{
    /// <summary>
    /// 動作：進む
    /// </summary>
    public class MoveFloor : NormalActionBase
    {
        /// <summary>
        /// 状態
        /// </summary>
        protected enum State
        {
            /// <summary>
            /// States mostly run in declaration order, but the send states can skip their wait
            /// states and the callbacks can move the state back to a send state.
            /// </summary>
            GetFloorObject,
            TimingMoveFloorBefore,
            Log,
            FadeOut,
            FadeOutWait,
            SendSystemLog,
            SendSystemLogWait,
            SendTutorialProgress,
            SendTutorialProgressWait,
            GetHierarchyData,
            SetupFloor,
            FadeIn,
            FadeInWait,
            TimingMoveFloorAfter,
            TutorialStart,
            End,
        }

        /// <summary>
        /// Durations handed to fade.Out in FadeOut and fade.In in FadeIn.
        /// </summary>
        private const float fadeOutTime = 0.4f;
        private const float fadeInTime = 0.2f;

        protected State _state;

        ///<summary>
        ///ターゲットの階層ID
        ///</summary>
        protected uint _targetHierarchyID;

        protected Stairs _stairs;    /// 行った階段

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="floor">対象床</param>
        /// <param name="stairs">行った階段</param>
        public MoveFloor( int floor, Stairs stairs )
        {
            _state = State.GetFloorObject;

            targetFloor = floor;
            _stairs = stairs;

            uint rootHierarchyID;
            // Only the hierarchy ID is kept and the root ID output is dropped. _targetHierarchyID
            // decides later whether the play log is sent and whether new hierarchy data is
            // fetched.
            DungeonCore.SerchFloorHierarchy( targetFloor, out rootHierarchyID, out _targetHierarchyID );
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void Initialise()
        {
            
        }

        /// <summary>
        /// Each call does at most one state's work. It returns false while a fade or a network
        /// reply is pending, and also right after queuing the floor setup actions. In every other
        /// case it returns true.
        /// </summary>
        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            switch( _state )
            {
                case State.GetFloorObject:
                    ActionManager.Add( new GetFloorObject() );
                    _state = State.TimingMoveFloorBefore;
                    break;
                case State.TimingMoveFloorBefore:
                    InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.MoveFloorBefore, this );
                    _state = State.Log;
                    break;
                case State.Log:
                    PutSituationMessage( string.Empty );
                    PutSituationMessage( CommonProgramText.LogMessage.Txt90019 );
                    _state = State.FadeOut;
                    break;
                case State.FadeOut:
                    // The fade object is switched on here and switched off again in FadeInWait
                    // once the fade-in has finished.
                    core.fade.gameObject.SetActive( true );
                    core.fade.Out( fadeOutTime );
                    Evlalin.SoundManager.PlaySE( "SE_DUNGEON_PLAYER_FLOOR_CHANGE" );
                    _state = State.FadeOutWait;
                    break;
                case State.FadeOutWait:
                    // These counters run before SetupFloor, so the monster manager and the current
                    // floor data still describe the floor being left.
                    if( core.fade.IsPlaying() == false )
                    {
                        //カメラを戻す
                        core.dungeonCamera.Reset();

                        //召喚以外の敵がいなければ、「敵なし階段踏破回数」をカウント
                        Monster[] monsters = core.monsterManager.GetLocatableObjects( ( Monster monster ) => { return monster.summoned == false; } );
                        // Summoned monsters are filtered out, so the floor counts as having no
                        // enemies even when summoned monsters remain.
                        if( monsters.Length == 0 )
                        {
                            DungeonCounter.AddDownStairNobodyFloorCount();
                        }

                        //「到達最高階」を更新
                        if( targetFloor > DungeonCounter.GetMaxReachFloorNo() )
                        {
                            // Example: with a recorded maximum of 3, moving to floor 4 stores 4,
                            // while moving to floor 2 leaves 3.
                            DungeonCounter.SetMaxReachFloorNo( targetFloor );
                        }

                        //敵がいた階で敵を全滅させていれば、「全滅させた階数」をカウント
                        if( core.monsterManager.GetLocatableObjectCount() == 0 )
                        {
                            Game.GameNetworkCommand.ResponseUserDungeonHierarchyFloorData floor = PlayData.DungeonData.GetFloorData( PlayData.DungeonData.GetCurrentFloor() );
                            // The floor must have had enemies: either a boss with a valid monster
                            // ID or a non-empty monster list (&& binds tighter than ||). A floor
                            // with neither is not counted, even though no monsters remain on it.
                            if( floor._bossMonster != null && floor._bossMonster._monsterID.value != Game.Defines.InvalidID
                                || floor._monsters != null && floor._monsters.Length > 0 )
                            {
                                DungeonCounter.AddKillFloorAllMonsterCount();
                            }
                        }

                        _state = State.SendSystemLog;
                    }
                    else
                    {
                        // The fade is still playing, so the state stays FadeOutWait and the next
                        // call checks again.
                        return( false );
                    }
                    break;
                case State.SendSystemLog:
                    // This check must run before GetHierarchyData stores the new ID, because
                    // afterwards the IDs match and the log would be skipped. Moving within the
                    // same hierarchy goes straight to the tutorial step.
                    if( Backup.BackupData.dungeonProcessInfo.floorInfo.GetHierarchyID() != _targetHierarchyID )
                    {
                        //今いるダンジョンIDを取得
                        uint currentDungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();

                        //試練ダンジョンはログを送らずに成功として扱う
                        if( Table.DungeonTable.GetDungeonType( currentDungeonID ) == MinoType.DungeonType.Trial )
                        {
                            // Calling the callback directly with true resets the play log and sets
                            // _state to SendTutorialProgress, the same as a successful send.
                            ResponseIsSystemLogSuccessCallback( true );
                        }
                        else
                        {
                            Evlalin.SystemLog.SendDungeonLog( core.dungeonPlayLog
                                                               , new Game.GameNetworkHandler.ResponseIsSuccessCallback( ResponseIsSystemLogSuccessCallback ) );
                            // The state stays here until the callback moves it on, or back to
                            // SendSystemLog for another send.
                            _state = State.SendSystemLogWait;
                        }
                    }
                    else
                    {
                        _state = State.SendTutorialProgress;
                    }
                    break;
                case State.SendSystemLogWait:
                    // Waiting states return false without advancing, and only the response
                    // callback changes _state from here.
                    return( false );
                case State.SendTutorialProgress:
                    // Only a target floor whose tutorial type is Dungeon1_2 reports progress to
                    // the server. Every other floor moves on to GetHierarchyData.
                    if( DungeonCore.GetTutorialType( targetFloor ) == Tutorial.TutorialType.Dungeon1_2 )
                    {
                        Network.NetworkCommand.RequestUserTutorialProgressUpdate command = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
                        command.tutorialProgress = (int)MinoType.TutorialProgress.ReadDungeon1_2;
                        Game.GameNetworkRequestSet.SetTutorialProgress( new Game.GameNetworkHandler.ResponseIsSuccessCallback( ResponseTutorialIsSuccessCallback )
                                                                       , command, Game.GameNetworkManager.ConnectingWindowType.Mask, null );
                        _state = State.SendTutorialProgressWait;
                    }
                    else
                    {
                        _state = State.GetHierarchyData;
                    }
                    break;
                case State.SendTutorialProgressWait:
                    // Left only by ResponseTutorialIsSuccessCallback.
                    return( false );
                case State.GetHierarchyData:
                    // The saved ID is switched, and new hierarchy data is requested, only when the
                    // target floor lies in a different hierarchy. The ID is stored before
                    // GetHierarchyData is queued.
                    if( Backup.BackupData.dungeonProcessInfo.floorInfo.GetHierarchyID() != _targetHierarchyID )
                    {
                        Backup.BackupData.dungeonProcessInfo.floorInfo.SetHierarchyID( _targetHierarchyID );
                        ActionManager.Add( new GetHierarchyData() );
                    }
                    _state = State.SetupFloor;
                    break;
                case State.SetupFloor:
                    // Floor construction uses the target floor's data and tutorial type, and the
                    // combo bonus clear is queued right after it.
                    ActionManager.Add( new SetupFloor( PlayData.DungeonData.GetFloorData( targetFloor )
                                                       , DungeonCore.GetTutorialType( targetFloor ), false ) );
                    ActionManager.Add( new ClearComboBonus( this ) );

                    //新たな階に移動するのでこのターンで使ったモンスター情報を消去
                    Backup.BackupData.dungeonProcessInfo.ClearShownCutInMonsterID();
                    // The turn count restarts at 0 for the new floor.
                    Backup.BackupData.dungeonProcessInfo.floorInfo.passedTurnCount.value = 0;

                    _state = State.FadeIn;
                    return( false );
                case State.FadeIn:
                    //フォントを掴んでいるので念のためリソース開放
                    System.GC.Collect();
                    Resources.UnloadUnusedAssets();
                    // Waiting for finalizers and then collecting a second time reclaims objects
                    // whose finalizers ran after the first collection.
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect();

                    core.fade.In( fadeInTime );
                    _state = State.FadeInWait;
                    break;
                case State.FadeInWait:
                    if( core.fade.IsPlaying() == false )
                    {
                        core.fade.gameObject.SetActive( false );
                        // The floor start effect is queued only once the fade-in has finished.
                        ActionManager.Add( new StartFloorEffect( targetFloor, false ) );
                        _state = State.TimingMoveFloorAfter;
                    }
                    else
                    {
                        return( false );
                    }
                    break;
                case State.TimingMoveFloorAfter:
                    // The floor start time is reset before the after-move interrupt fires.
                    core.ResetFloorStartTime( 0f );
                    InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.MoveFloorAfter, this );
                    _state = State.TutorialStart;
                    break;
                case State.TutorialStart:
                    Tutorial.TutorialType type = DungeonCore.GetTutorialType( targetFloor );
                    // TutorialType.Max is treated as meaning the floor has no tutorial, so
                    // StartTutorial is skipped.
                    if( type != Tutorial.TutorialType.Max )
                    {
                        core.tutorial.StartTutorial( type );
                    }
                    _state = State.End;
                    break;
            }

            return( true );
        }

        public override bool IsEnd()
        {
            return( _state == State.End );
        }

        /// <summary>
        /// システムログ送信の成否を受け取るコールバック
        /// </summary>
        /// <param name="success">成功か</param>
        private void ResponseIsSystemLogSuccessCallback( bool success )
        {
            DungeonCore core = DungeonCore.Instance;

            // On success the play log is reset and the action moves to the tutorial step. On
            // failure it goes back to SendSystemLog, which sends again on the next Update with no
            // limit on attempts.
            if( success == true )
            {
                core.PlayLogInitialize();

                _state = State.SendTutorialProgress;
            }
            else
            {
                _state = State.SendSystemLog;
            }
        }

        /// <summary>
        /// Receives the result of the tutorial progress request. On success it may also advance the
        /// locally saved tutorial progress, then moves to GetHierarchyData. On failure it returns
        /// to SendTutorialProgress, so the request is sent again.
        /// </summary>
        private void ResponseTutorialIsSuccessCallback( bool success )
        {
            if( success == true )
            {
                //現在のチュートリアル進捗がきちんとしているか確認
                if( Backup.BackupData.userInfo.GetTutorialProgress() == MinoType.TutorialProgress.GetDungeonStartData )
                {
                    uint dungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();

                    //試練を初めて踏破した際、次フロアに行く時点でチュートリアルを終了させる
                    //試練ダンジョンはチュートリアルではサーバーから送られた適当なIDが使用される
                    if( dungeonID == Game.Defines.DungeonIDFirstTutorial && targetFloor == 2 )
                    {
                        // The local progress changes only when it is still GetDungeonStartData,
                        // the dungeon is the first tutorial dungeon and the target is floor 2. For
                        // example, a move to floor 3 changes nothing.
                        Backup.BackupData.userInfo.SetTutorialProgress( (int)MinoType.TutorialProgress.ReadDungeon1_2 );
                        Backup.BackupData.userInfo.Save();
                    }
                }

                _state = State.GetHierarchyData;
            }
            else
            {
                _state = State.SendTutorialProgress;
            }
        }
    }
}
