/*
 * Shows dungeon clear rewards one at a time in one of three modes: every clear reward, a single
 * first-clear reward, or an area master reward. Each SetWindowParamater method sets the mode,
 * resets the step to In and fills the labels from backup data and tables. Update runs the steps.
 * In waits for the open animation, then enables the colliders, plays a sound and moves to Wait.
 * OnClickButton turns input off, then either plays the close animation and moves to Out or closes
 * the window with 0. Out waits for the close animation, loads the next reward and plays the open
 * animation again.
 */
using UnityEngine;
using Evlalin;
using Evlalin.Extensions;

namespace Game.Prefab
{
    /// <summary>
    /// ダンジョンクリア報酬の表示ウインドウ
    /// </summary>
    public class WindowFirstClearReward : Window
    {

        public enum WindowStep
        {
            In,		// 演出アニメ中
            Wait,	// 入力受付中
            Out		// 終わり中
        }

        /// <summary>
        /// ボタン種別
        /// </summary>
        public enum ButtonKind
        {
            /// <summary>
            /// Yes has the value 0, matching the CloseWindow(0) call in OnClickButton.
            /// </summary>
            Yes,	// 受け取るボタン
            Max
        }

        public UILabel _labelClearContent = null;
        public UILabel _labelAreaName = null;
        public GameObject _gameObjectTitleClear = null;
        public GameObject _gameObjectTitleFirst = null;
        public UISprite _spriteDifficulty = null;

        public Utility.ViewPresent _viewPresent = null;

        public ProgramText _programText = null;

        /// <summary>
        /// The mode picks the reward source; only Clear walks through several rewards.
        /// </summary>
        private enum Type
        {
            Clear,
            First,
            Master
        }

        /// <summary>
        /// 演出ステップ
        /// </summary>
        private WindowStep _step = WindowStep.In;

        private Type _type = Type.Clear;

        uint _dungeonID = 0;
        /// <summary>
        /// This is the index of the clear reward on screen. Only the Clear setup resets it.
        /// </summary>
        int _rewardCounter = 0;

        /// <summary>
        /// パラメータ設定
        /// </summary>
        public void SetWindowParamaterDungeonClear()
        {
            _type = Type.Clear;
            _step = WindowStep.In;
            _rewardCounter = 0;

            _gameObjectTitleClear.SetActive(true);
            _gameObjectTitleFirst.SetActive(false);

            // The ID is kept in a field because NextReward and UpdateWindowObject read it later;
            // the first-clear setup only uses a local.
            _dungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();

            // The label is optional, and the null check skips it when it is not assigned.
            if (_labelClearContent) {
                _labelClearContent.text = string.Format(_programText.GetText(0), Table.DungeonTable.GetName(_dungeonID));
            }

            UpdateWindowObject();
        }

        public void SetWindowParamaterFirstDungeonClear(int rewardIndex)
        {
            _type = Type.First;
            _step = WindowStep.In;

            _gameObjectTitleClear.SetActive(false);
            _gameObjectTitleFirst.SetActive(true);

            var dungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();

            if (_labelClearContent) {
                _labelClearContent.text = string.Format(_programText.GetText(0), Table.DungeonTable.GetName(dungeonID));
            }

            // The caller picks rewardIndex, and this mode shows only that one reward.
            var clearRewardInfo = Table.DungeonTable.GetFirstClearRewardInfo(dungeonID, rewardIndex);
            _viewPresent.SetPresentParamater(
                Table.RewardTable.GetTargetID(clearRewardInfo._rewardID.value)
                , Table.RewardTable.GetNum(clearRewardInfo._rewardID.value)
                );
        }

        /// <summary>
        /// Master mode does not toggle the title objects, so they keep their previous state.
        /// </summary>
        public void SetWindowParamaterFirstMasterClear()
        {
            _type = Type.Master;
            _step = WindowStep.In;

            var areaID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetAreaID();
            if (_labelAreaName) {
                _labelAreaName.text = Table.AreaTable.GetName(areaID);
            }

            if (_spriteDifficulty) {
                // The saved hard-area selection picks which difficulty sprite is shown.
                if (Backup.BackupData.userInfo.isHardLastAreaSelect) {
                    _spriteDifficulty.spriteName = "Master_Hard";
                }
                else {
                    _spriteDifficulty.spriteName = "Master_Normal";
                }
            }

            var rewardID = Table.AreaTable.GetMasterRewardID(areaID);
            _viewPresent.SetPresentParamater(
                Table.RewardTable.GetTargetID(rewardID)
                , Table.RewardTable.GetNum(rewardID)
                );
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected override void Update()
        {
            base.Update();

            // ステップ：表示中
            if(_step == WindowStep.In)
            {
                // 演出終わり待ち
                if (_animator.IsPlaying("Window_DungeonResult_Open"))
                {
                    // The method returns every frame until the open animation stops.
                    return;
                }
                // The colliders come on only after the animation, so no click can arrive during
                // it; OnClickButton turns them off again.
                Evlalin.Utility.SetBoxColliderEnableChildrenAll(gameObject, true);

                _step = WindowStep.Wait;

                SoundManager.PlaySE("SE_TOWN_COMMON_ITEM_GET");
            }
            // ステップ：入力待ち
            else if (_step == WindowStep.Wait)
            {
                // 何もしない
            }
            // ステップ：退場中
            else if (_step == WindowStep.Out)
            {
                if (_animator.IsPlaying("Window_DungeonResult_Close"))
                {
                    return;
                }

                // The next reward is loaded while the window is closed, after the close animation
                // has finished.
                UpdateWindowObject();

                _step = WindowStep.In;
                _animator.Play("Window_DungeonResult_Open");
            }
        }

        public void OnClickButton()
        {
            // Input is turned off at once so a second press cannot start another transition.
            Evlalin.Utility.SetBoxColliderEnableChildrenAll(gameObject, false);

            // 次の報酬があればそれを表示する
            if (NextReward()) {
                _animator.Play("Window_DungeonResult_Close");
                _step = WindowStep.Out;
            }
            else {
                _manager.CloseWindow(0);
            }
        }

        bool NextReward()
        {
            if (_type == Type.Clear)
            {
                // The counter rises before the check. With 3 rewards, clicks move it 0→1 and 1→2
                // (show next), then 2→3 (close). In First and Master mode this returns false, so
                // one click closes the window.
                _rewardCounter++;
                if (_rewardCounter < Table.DungeonTable.GetClearRewardNum(_dungeonID))
                {
                    return true;
                }
            }

            return false;

        }

        private void UpdateWindowObject()
        {
            // Only Clear mode reloads the reward here; the other modes set the reward once in
            // their setup methods.
            if (_type == Type.Clear)
            {
                var clearRewardInfo = Table.DungeonTable.GetClearRewardInfo(_dungeonID, _rewardCounter);
                _viewPresent.SetPresentParamater(
                    Table.RewardTable.GetTargetID(clearRewardInfo._rewardID.value)
                    , Table.RewardTable.GetNum(clearRewardInfo._rewardID.value)
                    );
            }
        }
    }
}
