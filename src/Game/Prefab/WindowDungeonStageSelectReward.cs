/*
 * Shows the rewards for clearing a dungeon. IsShowWindow lets a caller skip the window when the
 * dungeon has no rewards. SetParameter uses the first-clear reward list whenever it has entries,
 * otherwise the normal list. It sizes the window and picks one of three layouts by reward count,
 * then fills the title and each reward slot.
 */
using UnityEngine;
using Evlalin;
using System;
using Network;
using Table;

namespace Game.Prefab
{
	public class WindowDungeonStageSelectReward  : Evlalin.Window
	{
	    [SerializeField] private ProgramText _programText;

	    [SerializeField] private UILabel _labelClearDungeon;

		[SerializeField] private ParticleSystem _particleTitle;

		[SerializeField] private UISprite _spriteWindowBase;

		/// <summary>
		/// Counts run from 1 to this value; _presentViewRewards and WindowSize need an entry for
		/// each count.
		/// </summary>
		readonly int NumRewardMax = 3;

        /// <summary>
        /// Indexed by reward count minus one: 2 rewards give a height of 820.
        /// </summary>
        readonly int[] WindowSize = new int[]{700, 820, 940};

		[SerializeField]
		private PresentView[] _presentViewRewards;
		[System.Serializable]
		private class PresentView
		{
			[System.Serializable]
			public class ViewInfo
			{
				[SerializeField]
				public Game.Utility.ViewPresent utilityView;
				[SerializeField]
				public UISprite spriteGetLogo;

			}
			[SerializeField]
			public GameObject rootObject;
			[SerializeField]
			public ViewInfo[] viewInfoes;
		}

        public WindowDungeonStageSelectReward() {
        }

        public static bool IsShowWindow(uint dungeonID)
        {
			int numFirst = Table.DungeonTable.GetFirstClearRewardNum(dungeonID);
            int num = Table.DungeonTable.GetClearRewardNum(dungeonID);

            // True if either the first-clear or the normal reward list has entries.
            return (num >0 || numFirst > 0);
        }

		public void PushButtonCloseCallback()
		{
			_manager.CloseWindow( 0 );
			_particleTitle.Stop();
		}

		/// <summary>
		/// Shows only the layout whose index + 1 equals rewardNum: rewardNum 2 turns index 1 on and
		/// indexes 0 and 2 off.
		/// </summary>
		private void SetVisibleView(int rewardNum)
		{
			for(int i=0; i<NumRewardMax; ++i) {
				_presentViewRewards[i].rootObject.SetActive(i+1 == rewardNum);
			}
		}

        public void SetParameter(uint dungeonID, bool isClear)
		{
            int numFirst = Table.DungeonTable.GetFirstClearRewardNum(dungeonID);
            int numNormal = Table.DungeonTable.GetClearRewardNum(dungeonID);
			// The first-clear list wins whenever it has entries, even if the normal list is
			// longer.
			bool isFirstClear = (numFirst > 0);
            int num = isFirstClear ? numFirst : numNormal;
            // A count of 0 would index WindowSize at -1, and a count above 3 would run past both
            // arrays, so callers should check IsShowWindow first.
            Evlalin.Debug.Assert( numNormal > 0 || numFirst > 0);
			_spriteWindowBase.height = WindowSize [num - 1];
            if (isFirstClear) {
				_labelClearDungeon.text = _programText.GetText( 1 ); //「{0}」初クリアボーナス
            } else {
				_labelClearDungeon.text = _programText.GetText( 0 ); //「{0}」クリアボーナス
            }
			// The localized text holds a {0} placeholder that is replaced by the dungeon name.
			_labelClearDungeon.text = string.Format (_labelClearDungeon.text, Table.DungeonTable.GetName(dungeonID));
			SetVisibleView (num);
            for(int i=0; i<num; ++i) {
                var rewardInfo = isFirstClear ? Table.DungeonTable.GetFirstClearRewardInfo(dungeonID, i) : Table.DungeonTable.GetClearRewardInfo(dungeonID, i);
				uint rewardID = Table.RewardTable.GetTargetID( rewardInfo._rewardID.value );
				int  rewardNum= Table.RewardTable.GetNum( rewardInfo._rewardID.value );
                // Layout num - 1 holds exactly num slots, filled in reward order.
                _presentViewRewards[num - 1].viewInfoes[i].utilityView.SetPresentParamater( rewardID, rewardNum);
                // The GET logo follows isClear only for first-clear rewards; it is always hidden
                // for normal rewards.
                if (isFirstClear) {
					_presentViewRewards[num - 1].viewInfoes[i].spriteGetLogo.gameObject.SetActive(isClear);
                } else {
					_presentViewRewards[num - 1].viewInfoes[i].spriteGetLogo.gameObject.SetActive(false);
                }
			}
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
		}

		protected override void OnAndroidBackKey()
		{
			PushButtonCloseCallback();
			SoundManager.PlaySE("SE_UICOMMON_CANCEL_01", 0.0f, -1);
		}
	}
}
