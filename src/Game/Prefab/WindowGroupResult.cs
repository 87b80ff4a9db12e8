/*
 * Shows a ranking result for three rows: period, rank sprite, score, and gold plus an optional
 * item reward. SetParameter fills every label and records whether to play a sound. Update plays
 * that sound once when the window state reaches Wait. OnClickButton maps a button name to
 * ButtonKind and closes the window with it.
 */
using UnityEngine;
using System;
using Evlalin;

namespace Game.Prefab
{
	public class WindowGroupResult : Window
	{
		/// <summary>
		/// Data for one result row; _rewardID equal to Defines.InvalidID means no item name is
		/// appended.
		/// </summary>
		public class RankingTypeArg
		{
			public int _rank = 0;
			public int _score = 0;
			public int _gold = 0;
			public bool _bLuckyBonus = false;
			public uint _rewardID = Defines.InvalidID;
		}

		[SerializeField]
		private UILabel _labelPeriod = null;

		[SerializeField]
		private UILabel[] _labelScores = new UILabel[3];

		[SerializeField]
		private UISprite[] _spriteRankings = new UISprite[3];

		[SerializeField]
		private UILabel[] _labelRewards = new UILabel[3];

		[SerializeField]
		private UnityEngine.GameObject[] _goLuckyMarks = new UnityEngine.GameObject[3];

		[SerializeField]
		private UILabel[] _labelRewardLuckys = new UILabel[3];

		[SerializeField]
		private UnityEngine.GameObject _goDungeonBasement;

		[SerializeField]
		private ProgramText _programText = null;
		[SerializeField]
		private ProgramText _programTextSuffix = null;

		private bool _bPlaySE = false;

		public enum ButtonKind
		{
			ShareFood = 0,
			Dungeon,
			Ingredient,
			Close,
			Max,
			None = -1
		}

		private readonly string SeName = "SE_TOWN_COMMON_NOTICE_HAPPY";

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
			
			if(_state == WindowState.Wait)
			{
				// Cleared after playing, so the sound plays once per SetParameter call.
				if(_bPlaySE)
				{
					Evlalin.SoundManager.PlaySE(SeName);
					_bPlaySE = false;
				}
			}
		}

		protected override void OnOpen()
		{
		}

		protected override void OnClose()
		{
		}

		/// <summary>
		/// Unknown names leave ButtonKind.None (-1), and the window still closes with that value.
		/// </summary>
		public void OnClickButton(string buttonName)
		{
			ButtonKind buttonKind = ButtonKind.None;

			switch(buttonName)
			{
			case "Result_Cook":
				buttonKind = ButtonKind.ShareFood;
				break;

			case "Result_Dungeon":
				buttonKind = ButtonKind.Dungeon;
				break;

			case "Result_Food":
				buttonKind = ButtonKind.Ingredient;
				break;

			case "Sprite_Btn_Back":
				buttonKind = ButtonKind.Close;
				break;
			}

			_manager.CloseWindow((int)buttonKind);
		}

		protected override void OnAndroidBackKey()
		{
			OnClickButton("Sprite_Btn_Back");
		}

		public void SetParameter(RankingTypeArg[] args, DateTime beginTime, DateTime endTime, bool bPlaySE = true)
		{
			// One second is subtracted from endTime so an end at exactly midnight shows as the
			// previous day.
			_labelPeriod.text = string.Format(_programText.GetText((uint)CommonProgramText.Other.Txt20010), beginTime.ToString("yyyy/MM/dd"), (endTime - TimeSpan.FromSeconds(1)).ToString("yyyy/MM/dd"));

			_bPlaySE = bPlaySE;

			// args must hold at least three entries.
			for (int i = 0; i < 3; ++i)
			{
				_spriteRankings[i].spriteName = "Rank_" + args[i]._rank;
				_labelScores[i].text = args[i]._score.ToString();

				// A zero score on the second row hides the basement object; nothing here shows it
				// again.
				if(i == 1 && args[i]._score == 0)
				{
					_goDungeonBasement.SetActive(false);
				}

				bool bLuckyBonus = args[i]._bLuckyBonus;

				string rewardName = args[i]._rewardID != Defines.InvalidID ? " + " + Table.RewardTable.GetName(args[i]._rewardID)  : string.Empty;

				_labelRewardLuckys[i].gameObject.SetActive(bLuckyBonus);
				_goLuckyMarks[i].SetActive(bLuckyBonus);
				// A zero score, or no lucky bonus with zero gold, shows the no-reward text and
				// hides the lucky parts. With a lucky bonus, the gold goes in the lucky label and
				// the normal label is emptied; otherwise the gold goes in the normal label.
				if (args[i]._score == 0 ||
					!bLuckyBonus && args[i]._gold == 0)
				{
					_labelRewards[i].text = _programText.GetText((int)CommonProgramText.Other.Txt20003);
					_labelRewardLuckys[i].gameObject.SetActive(false);
					_goLuckyMarks[i].SetActive(false);
				}
				else if(bLuckyBonus)
				{
					_labelRewards[i].text = string.Empty;
					_labelRewardLuckys[i].text = args[i]._gold.ToString() + _programTextSuffix.GetText((int)CommonProgramText.Unit.Gold) + rewardName;
				}
				else
				{
					_labelRewards[i].text = args[i]._gold.ToString() + _programTextSuffix.GetText((int)CommonProgramText.Unit.Gold) + rewardName;
				}
			}
		}
	}
}
