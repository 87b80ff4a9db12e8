/*
 * Asks the player in a yes/no common window whether to cancel auto-play. On yes, it turns off the
 * saved auto-play flag and updates the views and the play log. Update opens the window on its
 * first call and then polls the window reaction until there is an answer; either answer leads to
 * End.
 */
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
    /// <summary>
    /// お宝発見時に撤去スキルの効果により、依頼のオートプレイがキャンセルされるクラス
    /// </summary>
    public class InvalidAutoPlay : NormalActionBase
    {
        /// <summary>
        /// Actionの動作定義
        /// </summary>
        protected enum State
        {
            Confirm = 0,
            ConfirmWait,
            End,
        }

        protected State _state;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InvalidAutoPlay( ) : base( )
        {
            // The action always begins by opening the confirmation window.
            this._state = State.Confirm;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void Initialise()
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override bool Update( )
        {
            DungeonCore core = DungeonCore.Instance;

            switch (this._state)
            {

                case State.Confirm:
                    Game.Prefab.WindowCommon window = core.ShowWindow(Defines.WindowType.Common) as Game.Prefab.WindowCommon;
                    window.SetWindowParamater(Game.Prefab.WindowCommon.ButtonSetType.YesNo, core.programText.GetText(7u, false), core.programText.GetText(8u, false));

                    this._state = State.ConfirmWait;
                    // Returning false after opening the window, and while waiting, keeps the
                    // action unfinished until a reaction arrives.
                    return false;

                case State.ConfirmWait:
                    // A reaction of -1 means no button has been pressed yet, so the action keeps
                    // polling on each update.
                    if( core.GetWindowReaction() == -1 )
                        return false;

                    // A reaction of 0 is the yes button. Any other value ends the action and
                    // leaves auto-play on.
                    if( core.GetWindowReaction() == 0 )
                    {
                        // はい
                        Backup.BackupData.dungeonProcessInfo.autoPlay = false;

                        // オートボタンの表示を切り替える
                        core.autoPlayView.SetAuto(false);
                        // SetAuto(false) hides the auto view, and the status view's character
                        // sprite is made visible.
                        core.statusView.SetSolcheVisible(true);

                        // The play log is switched to the cancel-after-use mode, so later logging
                        // reflects that auto-play was cancelled.
                        core.dungeonPlayLog.SetAutoPlayMode(Game.DungeonPlayLog.TypeAutoPlayMode.CancelAfterUse);

                        this._state = State.End;
                    }
                    else
                    {
                        this._state = State.End;
                    }
                    break;

            }
            return true;
        }

        /// <summary>
        /// アクションの終了判定
        /// </summary>
        /// <returns>アクション終了フラグ</returns>
        public override bool IsEnd()
        {
            return this._state == State.End;
        }
    }
}
