/*
 * Shows a character's skill: name, description at the current soul boost count, growth type,
 * buffs, skill stock and charge progress. SetParameter(Character) fills the view and chooses
 * between the use and charge buttons. ReactionButton maps the pressed button name to a ButtonType
 * and closes the window with its integer value; unknown names close as Close.
 */
using UnityEngine;
using Table;
using Game;
using Evlalin;
using Debug = Evlalin.Debug;

namespace DungeonPlayScene
{
	public class WindowUseSkill : Window
	{
		public enum ButtonType
		{
			Use = 0,
			Charge,
			Close,
			Max,
		};

		public GameObject _gameObjectButtonUse;
		public GameObject _gameObjectButtonCharge;
		public UILabel _labelName;
		public UILabel _labelText;
		public UILabel _labelSkillGrowthType;
		public SkillGrowthTypeText _skillGrowthType;
		public UILabel _labelButtonChargeText;
		public UILabel _labelStock;
		public UISprite _spriteStockBg;
		public UIProgressBar _progressBarCharge;
		public UILabel _labelChargeText;
		public UseBuffView _useBuffView;
		public Evlalin.ProgramText _programText;
		public Evlalin.ProgramText _programTextSkillGrowsType;

		/// <summary>
		/// Indexed by the growth type's integer value; only 0 and 1 have entries, so any other
		/// value throws.
		/// </summary>
		private uint[] skillGrowthTypeTextID = new uint[]{
			0, 1,
		};
		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
			// Registers with the WindowManager on the same GameObject.
			InitializePileUpManager(gameObject.GetComponent<WindowManager>());
		}

		public void ReactionButton(string buttonObjectName)
		{
			ButtonType type = ButtonType.Close;

			switch(buttonObjectName)
			{
			case "Btn_Invocation":
				type = ButtonType.Use;
				break;
			case "Btn_Charge":
				type = ButtonType.Charge;
				break;
			case "Btn_Close":
				type = ButtonType.Close;
				break;
			default:
				Debug.LogFormat("<color=red>DungeonPlayScene.WindowUseSkill.ReactionButton() 不正なボタンを検知しました。-> {0}</color>", buttonObjectName);
				break;
			}

			_manager.CloseWindow((int)type);
		}

		public void SetParameter(uint charaIndex)
		{
			if((uint)charaIndex > Defines.PartyMyCharaNum)
			{
				Debug.LogFormat("<color=red>DungeonPlayScene.WindowUseSkill.SetParameter() 不正なキャラ番号を検知しました。-> {0}</color>", charaIndex);
				return;
			}
		}

		public void SetParameter(Game.Character chara)
		{
			uint skillID = CharaTable.GetCharaSkillID(chara.charaID);

			_labelName.text = CharaSkillTable.GetName(skillID);
			var nextSoulCount = chara.soulBoostCount;
			// The description uses the committed soul boost count as the preview count, with no
			// colour data.
			_labelText.text = CharaSkillTable.GetText(skillID, chara.level, CharaTable.GetMaxLevel(chara.charaID), nextSoulCount, null, false);

			var growthType = CharaSkillTable.GetSkillGrowthType(skillID);
			_labelSkillGrowthType.text = _programTextSkillGrowsType.GetText(skillGrowthTypeTextID[(int)growthType], false);
			_skillGrowthType.SetSkillGrowthType(growthType);

			_useBuffView.SetParameter(chara);

			int stock = chara.skillStock;
			_labelStock.text = stock.ToString();
			// A stock below skillStockMax uses the normal base sprite; at or above it, the Max
			// sprite is used.
			if(stock < chara.skillStockMax)
			{
				_spriteStockBg.spriteName = "SkillsStockBase";
			}
			else
			{
				_spriteStockBg.spriteName = "SkillsStockBase_Max";
			}

			int charge = chara.skillChargeValue;
			int chargeMax = chara.skillChargeTime;
			// Fill ratio; e.g. 3 of 10 gives 0.3.
			_progressBarCharge.value = (float)charge / (float)chargeMax;
			// With a full stock the numerator is shown as "-", e.g. "-/10"; otherwise both values
			// are shown, e.g. "3/10".
			if(stock == chara.skillStockMax)
			{
				_labelChargeText.text = "-/" + chargeMax;
			}
			else
			{
				_labelChargeText.text = charge + "/" + chargeMax;
			}

			// With no stock the charge button replaces the use button, and its label gets the
			// remaining charge, e.g. 10 - 3 = 7.
			bool bStock = stock > 0;
			_gameObjectButtonUse.SetActive(bStock);
			_gameObjectButtonCharge.SetActive(!bStock);
			if(!bStock)
			{
				_labelButtonChargeText.text = _programText.GetText(4, false, chargeMax - charge);
			}
		}

		protected override void OnAndroidBackKey()
		{
			// The back key is ignored during the tutorial.
			if(DungeonCore.Instance.IsTutorial())
			{
				return;
			}
			ReactionButton("Btn_Close");
		}


	}
}
