/*
 * Shows the reward table for one steady ranking type. SetParameter writes the type name, the
 * current local date and time as the last update, and six lines of gold followed by an optional
 * item name. The close button and the Android back key close the window with ButtonKind.Close.
 */
using UnityEngine;
using System;
using Evlalin;

namespace Game.Prefab
{
	public class WindowGroupReward : Window
	{
		public enum ButtonKind
		{
			Close = 0,
			Max,
			None = -1
		}

		[SerializeField]
		private UILabel[] _labelRewards = new UILabel[6];

		[SerializeField]
		private UILabel _labelScoreType = null;

		[SerializeField]
		private UILabel _labelLastUpdateDate = null;

		[SerializeField]
		private UILabel _labelLastUpdateTime = null;

		[SerializeField]
		private ProgramText _programText = null;
		[SerializeField]
		private ProgramText _programTextSuffix = null;

		/// <summary>
		/// Indexed by (int)type, so only types 0 to 2 have a text entry.
		/// </summary>
		private readonly uint[] programTextNo = new uint[] { 0, 1, 2 };
		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
		}

		protected override void OnOpen()
		{
		}

		protected override void OnClose()
		{
		}

		public void OnClickButton(string buttonName)
		{
			ButtonKind buttonKind = ButtonKind.None;

			switch(buttonName)
			{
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

		public void SetParameter(MinoType.SteadyRankingType type, int[] goldRewards, uint[] itemRewards)
		{
			_labelScoreType.text = _programText.GetText(programTextNo[(int)type]);

			// Uses the device's local clock at the moment of the call, read twice, once for the
			// date and once for the time.
			_labelLastUpdateDate.text = DateTime.Now.ToString("yyyy/MM/dd");
			_labelLastUpdateTime.text = DateTime.Now.ToString("HH:mm");

			// goldRewards and itemRewards must hold at least as many entries as _labelRewards; an
			// item ID equal to Defines.InvalidID adds nothing after the gold.
			for (int i = 0; i < _labelRewards.Length; ++i)
			{
				_labelRewards[i].text = goldRewards[i].ToString() + _programTextSuffix.GetText((int)CommonProgramText.Unit.Gold) + (itemRewards[i] != Defines.InvalidID ? "+" + Table.RewardTable.GetName(itemRewards[i]) : string.Empty);
			}
		}
	}
}
