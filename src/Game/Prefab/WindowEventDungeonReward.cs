/*
 * Shows earned rewards one per page, taken either from a list of reached point goals (each holding
 * several reward IDs) or from a dungeon's clear rewards. A Set...Paramater call picks the mode,
 * resets the position and fills the first page. Each OK click disables the colliders and then
 * either plays the close animation to move on or closes the window when no reward is left. Update
 * drives the In, Wait and Out steps, loading the next page between the close and open animations.
 */
using System.Collections.Generic;
using Evlalin;
using Evlalin.Extensions;
using Game.Utility;

namespace Game.Prefab
{
    public class WindowEventDungeonReward : Window
    {
        public enum WindowStep
        {
            In,
            Wait,
            Out
        };

        public enum RewardType
        {
            PointNorma,
            DungeonClear
        }

        public UILabel _labelClearContent;
        public ViewPresent _viewPresent;
        public ProgramText _programTextWindow; 
        public ProgramText _programTextSuffix;

        /// <summary>
        /// _eventRewardListCounter indexes the goal list in point mode or the clear-reward list in
        /// dungeon mode. _eventRewardPackageCounter indexes reward IDs within the current goal and
        /// is used only in point mode.
        /// </summary>
        private WindowStep _step;
        private uint _eventID;
        private uint _dungeonID;

        private bool _isPointNorma;
        private List<PlayData.EventData.AcquiredRewardInfo> _eventRewardList;
        private int _eventRewardListCounter;
        private int _eventRewardPackageCounter;

        /// <summary>
        /// The list must be non-empty because the first page is read at once, and each entry's
        /// rewardIDs are read by index.
        /// </summary>
        public void SetPointNormaParamater(uint eventID, List<PlayData.EventData.AcquiredRewardInfo> eventRewardList)
        {
            Evlalin.Debug.Assert(eventRewardList != null);
            Evlalin.Debug.Assert(eventRewardList.Count > 0);

            _isPointNorma = true;
            _step = WindowStep.In;
            _eventID = eventID;
            _eventRewardListCounter = 0;
            _eventRewardPackageCounter = 0;
            _eventRewardList = eventRewardList;
            UpdateWindowObject();
        }

        public void SetEventDungeonParamater(uint eventID, uint dungeonID)
        {
            _isPointNorma = false;
            _step = WindowStep.In;
            _eventID = eventID;
            _dungeonID = dungeonID;
            _eventRewardListCounter = 0;
            _eventRewardPackageCounter = 0;
            UpdateWindowObject();
        }

        protected override void Update()
        {
            base.Update();
            switch (_step)
            {
                // Once the open animation ends, colliders are re-enabled and the item sound plays,
                // once per page.
                case WindowStep.In:
                    if (_animator.IsPlaying("Window_DungeonResult_Open"))
                    {
                        break;
                    }
                    Evlalin.Utility.SetBoxColliderEnableChildrenAll(gameObject, true);
                    _step = WindowStep.Wait;
                    SoundManager.PlaySE("SE_TOWN_COMMON_ITEM_GET");
                    break;
                case WindowStep.Wait:
                    break;
                // Waits for the close animation, then loads the next page before reopening, so the
                // new content is visible as the window opens.
                case WindowStep.Out:
                    if (_animator.IsPlaying("Window_DungeonResult_Close"))
                    {
                        break;
                    }
                    UpdateWindowObject();
                    _step = WindowStep.In;
                    _animator.Play("Window_DungeonResult_Open");
                    break;
            }
        }

        public void OnClickButton()
        {
            // Colliders stay off until the next open animation ends, so a second click cannot
            // advance twice.
            Evlalin.Utility.SetBoxColliderEnableChildrenAll(gameObject, false);
            if (NextReward() == true)
            {
                _animator.Play("Window_DungeonResult_Close");
                _step = WindowStep.Out;
            }
            else
            {
                _manager.CloseWindow(0);
            }
        }

        /// <summary>
        /// Advances the position and reports whether a page remains. In point mode with goals
        /// holding 2 and 1 reward IDs, clicks move (0,0) to (0,1), then to (1,0), then to (2,0),
        /// which returns false.
        /// </summary>
        private bool NextReward()
        {
            if (_isPointNorma == true)
            {
                _eventRewardPackageCounter++;
                if (_eventRewardPackageCounter >= _eventRewardList[_eventRewardListCounter].rewardIDs.Count)
                {
                    _eventRewardPackageCounter = 0;
                    _eventRewardListCounter++;
                }
                if (_eventRewardListCounter < _eventRewardList.Count)
                {
                    return true;
                }
            }
            else 
            {
                _eventRewardListCounter++;
                // Dungeon mode walks clear-reward indexes from 0 up to the table's count.
                if (_eventRewardListCounter < Table.DungeonTable.GetClearRewardNum(_dungeonID))
                {
                    return true;
                }
            }
            return false;
        }

        private void UpdateWindowObject()
        {
            if (_isPointNorma == true)
            {
                SetPointNormaObject(_eventID, _eventRewardList[_eventRewardListCounter].point, _eventRewardList[_eventRewardListCounter].rewardIDs[_eventRewardPackageCounter]);
            }
            else 
            {
                Table.DungeonTable.ClearRewardInfo dungeonRewardInfo = Table.DungeonTable.GetClearRewardInfo(_dungeonID, _eventRewardListCounter);
                SetEventDungeonObject(dungeonRewardInfo._rewardID.value);
            }
        }

        private void SetPointNormaObject(uint eventID, int point, uint rewardID) 
        {
            uint eventCounterID = Table.EventTable.GetEventCounterID(eventID);
            uint reachScoreID = Table.EventTable.GetEventReachScoreID(eventID);
            // Window text 0 receives the counter name, head suffix, goal point and bottom suffix
            // as placeholders 0 to 3.
            _labelClearContent.text = string.Format(_programTextWindow.GetText(0, false), 
                Table.EventCounterTable.GetName(eventCounterID)
                , SuffixTextID.GetHeadText(_programTextSuffix, Table.EventReachScoreTable.GetSuffixType(reachScoreID))
                , point
                , SuffixTextID.GetBottomText(_programTextSuffix, Table.EventReachScoreTable.GetSuffixType(reachScoreID)));
            _viewPresent.SetPresentParamater(
                 Table.RewardTable.GetTargetID(rewardID),
                 Table.RewardTable.GetNum(rewardID));
        }

        private void SetEventDungeonObject(uint rewardID)
        {
            // Window text 1 receives the dungeon name as placeholder 0.
            _labelClearContent.text = string.Format(_programTextWindow.GetText(1, false)
                , Table.DungeonTable.GetName(_dungeonID));
            _viewPresent.SetPresentParamater(
                  Table.RewardTable.GetTargetID(rewardID),
                  Table.RewardTable.GetNum(rewardID));
        }
    }
}
