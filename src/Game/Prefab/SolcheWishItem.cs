/*
 * Shows one slot of the wish list for the index passed to SetParamater, reading the request state
 * from PlayData.SolcheRequestData and texts and rewards from the tables. It decides whether the
 * slot is empty, marks it new by comparing its request ID against the IDs saved in the backup
 * data, controls the give-up button, and shows either progress counts or the cleared marker, plus
 * a reward preview. The receive and give-up buttons pass the stored index back to
 * WindowSolcheWishMain, so SetParamater must run first.
 */
using UnityEngine;
namespace Game.Prefab
{
    public class SolcheWishItem : MonoBehaviour {
        public GameObject _gameObjectEmpty;

        public GameObject _gameObjectNewMark;

        public GameObject _gameObjectDateRoot;
        public GameObject _gameObjectEnded;
        public UILabel _labelDateNum;
        public UILabel _labelDateText;

        public GameObject _gameObjectGiveup;

        public UISprite _spriteSolcheMark;

        public UILabel _labelScene;
        public UILabel _labelMainText;

        public GameObject _gameObjectProgress;
        public UILabel _labelProgressNow;
        public UILabel _labelProgressNorma;

        public GameObject _gameObjectCleard;

        public Game.Utility.ViewPresent _viewPresent;

        private WindowSolcheWishMain _windowMain;

        private int _index;

        /// <summary>
        /// Indices at or beyond Defines.SolcheRequestNum count as no wish, and as not cleared,
        /// without querying the play data.
        /// </summary>
        public bool IsExistWish()
        {
            if(_index >= Defines.SolcheRequestNum)
                return false;

            return PlayData.SolcheRequestData.IsValid(_index);
        }
        public bool IsCleard()
        {
            if(_index >= Defines.SolcheRequestNum)
                return false;
            
            return PlayData.SolcheRequestData.GetClearFlag(_index);
        }

        public void SetParamater(WindowSolcheWishMain windowMain, int index)
        {
            _index = index;
            _windowMain = windowMain;

            // The empty check only runs when a placeholder is assigned. An empty slot then hides
            // this item, shows the placeholder and returns before any table lookup. Without a
            // placeholder the item is filled regardless.
            if(_gameObjectEmpty != null)
            {
                if(IsExistWish() == false)
                {
                    this.gameObject.SetActive(false);
                    _gameObjectEmpty.SetActive(true);
                    return;
                }
                else
                {
                    this.gameObject.SetActive(true);
                    _gameObjectEmpty.SetActive(false);
                }
            }

            uint requestID = PlayData.SolcheRequestData.GetSolcheRequestID(_index);
            var type = Table.SolcheRequestTable.GetSolcheRequestType(requestID);

            if(_gameObjectNewMark != null)
            {
                // A request counts as new unless its ID matches the ID in any backup slot.
                bool isNew = true;
                for(int i = 0; i < Defines.SolcheRequestNum; i++)
                {
                    if(requestID == Backup.BackupData.userInfo.GetSolcheRequestID(i))
                        isNew = false;
                }
                _gameObjectNewMark.SetActive(isNew);
            }

            // The date area is always hidden by this method.
            _gameObjectDateRoot.SetActive(false);

            if(_gameObjectGiveup!=null)
            {
                // Give-up is offered only for a request that is neither cleared nor of Normal
                // type.
                if(PlayData.SolcheRequestData.GetClearFlag(_index) || type == MinoType.SolcheRequestType.Normal)
                    _gameObjectGiveup.SetActive(false);
                else
                    _gameObjectGiveup.SetActive(true);
            }

            if(type == MinoType.SolcheRequestType.Event)
                _spriteSolcheMark.spriteName = "Window_SolcheWish_SolcheIcon_Event";
            else
                _spriteSolcheMark.spriteName = "Window_SolcheWish_SolcheIcon_Normal";

            _labelScene.text = Table.SolcheRequestTable.GetCategoryName(requestID);

            _labelMainText.text = Table.SolcheRequestTable.GetText(requestID);

            // Progress counts are shown when the request is not cleared, or when no cleared object
            // is assigned; in that second case a cleared request also shows its counts.
            if(IsCleard() == false || _gameObjectCleard == null)
            {
                _gameObjectProgress.SetActive(true);
                _labelProgressNow.text = PlayData.SolcheRequestData.GetNowCount(_index).ToString();
                _labelProgressNorma.text = PlayData.SolcheRequestData.GetGoalCount(_index).ToString();
                if(_gameObjectCleard != null)
                {
                    _gameObjectCleard.SetActive(false);
                }
            }
            else
            {
                _gameObjectProgress.SetActive(false);
                _gameObjectCleard.SetActive(true);
            }

            // The request's reward ID is mapped through the reward table, and the target and
            // amount from that entry are passed to the preview.
            var rewardID = Table.SolcheRequestRewardTable.GetRewardID(PlayData.SolcheRequestData.GetSolcheRequestRewardID(_index));

            _viewPresent.SetPresentParamater(Table.RewardTable.GetTargetID(rewardID), Table.RewardTable.GetNum(rewardID), null, null);
        }


        /// <summary>
        /// Both buttons forward only the slot index; the main window acts on it.
        /// </summary>
        public void ButtonReactionReceive()
        {
            _windowMain.ButtonReactionReceive(_index);
        }
        public void ButtonReactionGiveup()
        {
            _windowMain.ButtonReactionGiveup(_index);
        }
    }
}
