/*
 * Marks which challenge-dungeon score rewards have already been collected. SetInfo reads how many
 * score rewards exist. While the event is open, it counts how many rewards in a row, starting at
 * index 0, are already acquired, then shows the GET mark for each of them, up to five. The window
 * closes only with type 0.
 */
using UnityEngine;
using Evlalin;
using Network;
using Table;

namespace Game.Prefab
{
	public class WindowDungeonStageSelectChallengeArrivalReward  : Evlalin.Window
	{

	    [SerializeField] private GameObject[] _gameObjectMarkGET;


        public WindowDungeonStageSelectChallengeArrivalReward() {
        }

		protected override void OnAndroidBackKey()
		{
			// Closes the window first, then plays the cancel sound.
			ResponsePushButtonCloseCallback();
			SoundManager.PlaySE( "SE_UICOMMON_CANCEL_01", 0.0f, -1 );
		}

		public void ResponsePushButtonCloseCallback()
		{
			_manager.CloseWindow( 0 );
		}

        public void SetInfo()
        {
            // Stays 0 when the event has no reach-score ID, so the loop below never runs and no
            // mark is shown.
            int maxScore = 0;
            uint rewardID = EventTable.GetEventReachScoreID(Defines.EventIDChallengeDungeonReward);
            if (rewardID != Defines.InvalidID)
            {
                maxScore = EventReachScoreTable.GetRewardNum(rewardID);
            }

            int maxRewardIndex = -1;
            if (EventTable.IsOpenEvent(Defines.EventIDChallengeDungeonReward, GameNetworkManager.GetNowTime()))
            {
                // Stops at the first reward not yet acquired. Example: if rewards 0, 1 and 3 are
                // acquired, maxRewardIndex ends at 1 and only marks 0 and 1 are shown.
                for (int scoreIndex = 0; scoreIndex < maxScore; ++scoreIndex)
                {
                    if (PlayData.EventData.IsReachScoreRewardAcquired(Defines.EventIDChallengeDungeonReward, scoreIndex))
                    {
                        maxRewardIndex = scoreIndex;
                        continue;
                    }
                    break;
                }
            }

            // 報酬受取済みチェック
            if(maxRewardIndex >= 0) {
                _gameObjectMarkGET[0].SetActive( true );
            }

            if(maxRewardIndex >= 1) {
                _gameObjectMarkGET[1].SetActive( true );
            }

            if(maxRewardIndex >= 2) {
                _gameObjectMarkGET[2].SetActive( true );
            }

            if(maxRewardIndex >= 3) {
                _gameObjectMarkGET[3].SetActive( true );
            }

            if(maxRewardIndex >= 4) {
                _gameObjectMarkGET[4].SetActive( true );
            }
        }

		protected override void Start ()
		{
			base.Start ();
		}

		protected override void Update ()
		{
			base.Update ();
		}
	}
}
