/*
 * Lets the player spend stocked souls on soul boosts for party characters, previewing the result
 * before it is committed. Boosts are counted as pending in a SoulBoostCore while a working copy of
 * the soul stock is lowered. The stored stock is written only by PowerUp, which OnClose calls, so
 * Reset can refund everything by reloading the stock from the backup and clearing the pending
 * counts. Selecting a character icon moves the cursor and fills a balloon with the previewed
 * stats. AutoPowerUp reuses PowerUp to spend the saved stock on the last selected character
 * without showing the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Table;
using Game;
using Evlalin;
using Debug = Evlalin.Debug;

namespace DungeonPlayScene
{
	public class WindowSoulBoost : Window
	{
		/// <summary>
		/// Close is the value passed to CloseWindow when the OK button is pressed.
		/// </summary>
		public enum ButtonType
		{
			Close = 0,
			PowerUp,		
			Reset,
			Max,
		}

		/// <summary>
		/// Means no character is selected. A stored lastPowerupCharaIndex with this value tells
		/// Update and AutoPowerUp there is nothing to restore.
		/// </summary>
		private const int selectCharaNone = -1;
		/// <summary>
		/// Number of battle parameters shown in the balloon (attack, defence, max HP), sizing the
		/// label and arrow arrays.
		/// </summary>
		public const int parametersNum = 3;
		[SerializeField] private UIButton _buttonOK;
		[SerializeField] private GameObject _buttonOKMask;
		[SerializeField] private UIButton _buttonReset;
		[SerializeField] private GameObject _buttonResetMask;
		[SerializeField] private UIButton _buttonPowerUp;
		[SerializeField] private GameObject _buttonPowerUpMask;
		[SerializeField] private GameObject _buttonPowerUpEffect;
		[SerializeField] private UILabel _soulBoostNumLabel;
		[SerializeField] private UILabel _possessionSoulLabel;
		[SerializeField] private GameObject _cursorObject;
		[SerializeField] private GameObject _cursorParticleRoot;
		[SerializeField] private GameObject _balloonAllow;
		[SerializeField] private UILabel _labelBalloonName;
		[SerializeField] private UILabel _labelBalloonText;
		[SerializeField] private UILabel _labelBalloonGrowthType;
		[SerializeField] private SkillGrowthTypeText _balloonGrowthType;
		[SerializeField] private UISprite _spriteBalloonSoulCountBase;
		[SerializeField] private UILabel _labelBalloonSoulCount;
		[SerializeField] private UILabel _labelBalloonSoulTimeNumer;
		[SerializeField] private UILabel _labelBalloonSoulTimeDenom;
		[SerializeField] private UISlider _sliderBalloonSoulTime;
		[SerializeField] private UIToggle _toggleAutoPowerup;
		/// <summary>
		/// One icon per party slot, indexed by the same slot number as SoulBoostCore's character
		/// and state arrays.
		/// </summary>
		[SerializeField] private WindowSoulBoostCharaIcon[] _charaIcon = new WindowSoulBoostCharaIcon[Defines.PartyCharaNum];
		[SerializeField] private UILabel[] _labelBalloonParameter = new UILabel[parametersNum];
		[SerializeField] private UISprite[] _spriteBalloonParameterAllow = new UISprite[parametersNum];
		[SerializeField] private GameObject _prefabCharaIcon;
		[SerializeField] private GameObject _prefabRarityStar;
		[SerializeField] private Evlalin.ProgramText _programText;
		[SerializeField] private HoldPress _holdPress;

		private ParticleSystem[] _cursorParticleSystems;
		/// <summary>
		/// Set by the first Update that finds the window open. It gates the reselect in Update and
		/// the toggle sound in AutoPowerupReaction.
		/// </summary>
		private bool _bOpenWindow;
		/// <summary>
		/// Set once the balloon open animation has played so it is not replayed; also tells
		/// ViewUpdate to refresh the balloon.
		/// </summary>
		private bool _bOpenBalloon;
		/// <summary>
		/// Working copy of the soul stock. It drops by the boost cost for each pending boost and is
		/// saved only through PowerUp.
		/// </summary>
		private int _stockSoulCount;

		private int _selectChara = selectCharaNone;
		private SoulBoostCore _soulBoostCore = new SoulBoostCore();

		/// <summary>
		/// Maps the skill growth type's integer value to a ProgramText ID; only values 0 and 1 have
		/// entries.
		/// </summary>
		private readonly uint[] growthIndexTable = {
			0,	// 増幅
			1,	// 短縮
		};

		/// <summary>
		/// Colour tags handed to TextColorData in SetBalloon; the middle argument picks entry 1
		/// when the character has pending boosts, otherwise entry 0.
		/// </summary>
		private readonly string[] colorCode = {
			"[231815]",	// Black
			"[00955C]",	// Green
			"[FF7833]",	// Orange
		};

		/// <summary>
		/// The boost colours mark balloon values changed by pending boosts, and minDenomColor marks
		/// a charge time at the table's minimum.
		/// </summary>
		private readonly Color32 defColor = new Color32(255, 255, 255, 255);
		private readonly Color32 boostColor = new Color32(0x00, 0xF5, 0x97, 0xFF);
		private readonly Color32 defDenomColor = new Color32(0xE6, 0xCD, 0xA1, 0xFF);
		private readonly Color32 boostDenomColor = new Color32(0x00, 0xF5, 0x97, 0xFF);
		private readonly Color32 minDenomColor = new Color32(0xFF, 0x78, 0x33, 0xFF);
		

		protected override void Awake()
		{
			base.Awake();
			// Cached once so each power-up can restart every cursor particle system.
			_cursorParticleSystems = _cursorParticleRoot.GetComponentsInChildren<ParticleSystem>();
		}
		protected override void Start()
		{
			base.Start();
			// Operation control is switched off here and switched back on by the first Update that
			// finds the window open.
			_manager.OperationControlWindow(false);
			// Holding the power-up button calls LongPressButtonPowerUpCallback, the only path in
			// this window that adds a pending boost.
			_holdPress.SetActionHoldPress(LongPressButtonPowerUpCallback);
		}

		protected override void Update()
		{
			// Runs once per open and restores the last selection; e.g. a stored index 2 builds
			// "Btn_Skill_03" and selects the third icon.
			if(!_bOpenWindow && IsOpen())
			{
				_bOpenWindow = true;
				_manager.OperationControlWindow(true);

				int index = Backup.BackupData.dungeonProcessInfo.lastPowerupCharaIndex.value;
				if(index != selectCharaNone)
				{
					CharaIconReaction("Btn_Skill_0" + (index + 1).ToString());
				}
			}

			base.Update();
		}

		public void ReactionButton(string buttonName)
		{
			int result = -1;
			switch(buttonName)
			{
			case "Btn_Ok":
				result = (int)ButtonType.Close;
				_manager.OperationControlWindow(false);
				_manager.CloseWindow(result);
				break;
			case "Btn_Reset":
				result = (int)ButtonType.Reset;
				// The selection is saved before Reset clears it so the same character is
				// reselected. With no selection, -1 builds "Btn_Skill_00", which matches no case,
				// and nothing is selected.
				int tmpSelectChara = _selectChara;
				Reset();
				CharaIconReaction("Btn_Skill_0" + (tmpSelectChara + 1).ToString());
				SetResetButtonState(false);
				SetOKButtonState(false);
				break;		
			}
		}

		/// <summary>
		/// Handles one hold event from HoldPress by adding one pending boost to the selected
		/// character, then refreshing labels, effects and buttons.
		/// </summary>
		private void LongPressButtonPowerUpCallback()
		{
			if(!_buttonPowerUp.isEnabled)
			{
				return;
			}
			// Souls are taken only when IncSoulBoostCount adds a boost; it refuses when the
			// character is at the boost cap.
			var prevCount = _soulBoostCore._soulBoostState[_selectChara].count;
			IncSoulBoostCount(_selectChara);
			if(_soulBoostCore._soulBoostState[_selectChara].count != prevCount)
			{
				_stockSoulCount -= Defines.SoulBoostNecessarySoulNum;
			}

			ViewUpdate();
			// Stop and Clear before Play so the burst restarts even while the previous one is
			// still running.
			foreach(var effect in _cursorParticleSystems)
			{
				effect.Stop();
				effect.Clear();
				effect.Play();
			}
			_charaIcon[_selectChara].PlayBoostPlusAnimation();

			SetResetButtonState(true);
			// OK becomes usable only once the stock can buy no further boost. E.g. with a cost of
			// 10 and 25 souls, the first boost leaves 15 (OK off), and the second leaves 5, so OK
			// turns on and power-up turns off.
			SetOKButtonState(GetSoulBoostNum() == 0);
			SetPowerUpButtonState(GetSoulBoostNum() != 0);
			SoundManager.PlaySE("SE_UICOMMON_ENTER_02", 0f, -1);
		}

		public void AutoPowerupReaction()
		{
			if(_bOpenWindow)
			{
				// The sound only plays after the first open Update, so toggle changes before that
				// are silent.
				SoundManager.PlaySE(_toggleAutoPowerup.value ? "SE_UICOMMON_SELECT_01" : "SE_UICOMMON_CANCEL_01", 0f, -1);
			}
		}

		/// <summary>
		/// Maps Btn_Skill_01..06 to slots 0..5 and ignores any other name. The chosen slot is saved
		/// to the backup for Update and AutoPowerUp.
		/// </summary>
		public void CharaIconReaction(string buttonName)
		{
			int select = selectCharaNone;

			switch(buttonName)
			{
			case "Btn_Skill_01":
				select = 0;
				break;
			case "Btn_Skill_02":
				select = 1;
				break;
			case "Btn_Skill_03":
				select = 2;
				break;
			case "Btn_Skill_04":
				select = 3;
				break;
			case "Btn_Skill_05":
				select = 4;
				break;
			case "Btn_Skill_06":
				select = 5;
				break;
			}

			if(select != selectCharaNone)
			{
				// SelectChara places the cursor and opens the balloon, and SetBalloon then fills
				// the balloon's contents for the same slot.
				SelectChara(select);
				SetBalloon(select);
				Backup.BackupData.dungeonProcessInfo.lastPowerupCharaIndex.value = select;
			}
		}

		public void CharaIconAnimeFinishReaction()
		{
		}

		protected override void OnOpen()
		{
			// Starts from the saved stock; Reset reloads from the same value.
			_stockSoulCount = Backup.BackupData.dungeonProcessInfo.partyInfo.stockSoulCount.value;
			_soulBoostCore.Initialize();
			for(var i = 0; i < _soulBoostCore._soulBoostState.Length; ++i)
			{
				_charaIcon[i].BuildIcon(_prefabCharaIcon, _prefabRarityStar, _soulBoostCore._characters[i].charaID);
			}
			SelectChara(selectCharaNone);
			ViewUpdate();
			SetResetButtonState(false);
			SetOKButtonState(false);
			SetPowerUpButtonState(false);
		}

		protected override void OnClose()
		{
			// Commits the pending counts and the working stock to the backup.
			PowerUp(_soulBoostCore, _stockSoulCount);
			Backup.BackupData.dungeonProcessInfo.autoPowerup = _toggleAutoPowerup.value;
		}

		private void ViewUpdate()
		{
			int boostNum = GetSoulBoostNum();
			_soulBoostNumLabel.text = boostNum.ToString();
			_possessionSoulLabel.text = _stockSoulCount.ToString();
			for(var i = 0; i < Defines.PartyCharaNum; ++i)
			{
				// Each icon shows committed plus pending boosts; e.g. 3 committed and 2 pending
				// displays 5.
				_charaIcon[i].Set(_soulBoostCore._characters[i].charaID, _soulBoostCore._characters[i].soulBoostCount + _soulBoostCore._soulBoostState[i].count);
			}
			if(_bOpenBalloon)
			{
				SetBalloon(_selectChara);
			}
		}

		private void Reset()
		{
			// Reloading the saved stock refunds every soul spent on pending boosts, because
			// PowerUp has not yet written the lowered value.
			_stockSoulCount = Backup.BackupData.dungeonProcessInfo.partyInfo.stockSoulCount.value;
			for(var i = 0; i < _soulBoostCore._soulBoostState.Length; ++i)
			{
				_soulBoostCore._soulBoostState[i].Reset();
				_charaIcon[i].ResetNumScale();

			}
			// Refreshes the balloon with the cleared counts while the old slot is still selected,
			// then deselects it.
			SetBalloon(_selectChara);
			SelectChara(selectCharaNone);
			ViewUpdate();
			SetResetButtonState(false);
			SetOKButtonState(false);
			SetPowerUpButtonState(false);
		}

		private void SelectChara(int charaIndex)
		{
			// -1 passes this assert and hides the cursor; any other value must be a valid slot.
			Debug.Assert(charaIndex < Defines.PartyCharaNum);
			_selectChara = charaIndex;
			if(charaIndex != selectCharaNone)
			{
				_cursorObject.SetActive(true);
				_cursorObject.transform.position = _charaIcon[_selectChara].transform.position;
				_cursorParticleRoot.transform.position = _charaIcon[_selectChara].transform.position;
				// Power-up is enabled only if the stock can afford at least one boost.
				SetPowerUpButtonState(GetSoulBoostNum() != 0);
				if(!_bOpenBalloon)
				{
					_animator.Play("BalloonOpen");
					_bOpenBalloon = true;
				}

				// Only x follows the icon, so the balloon arrow keeps its own height.
				Vector3 pos = _balloonAllow.transform.position;
				pos.x = _charaIcon[_selectChara].transform.position.x;
				_balloonAllow.transform.position = pos;
			}
			else
			{
				_cursorObject.SetActive(false);
				SetPowerUpButtonState(false);
			}
		}

		private int GetSoulBoostNum()
		{
			// Affordable boost count by integer division; e.g. 25 souls at a cost of 10 gives 2,
			// and any stock below the cost gives 0.
			return(_stockSoulCount / Defines.SoulBoostNecessarySoulNum);
		}

		private void SetOKButtonState(bool active)
		{
			// Disabling turns off the collider, greys the button and shows its mask; enabling
			// reverses all three. The other two Set…ButtonState methods follow the same pattern.
			_buttonOK.GetComponent<BoxCollider>().enabled = active;
			_buttonOK.SetState((active ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
			_buttonOKMask.SetActive(!active);
		}

		private void SetResetButtonState(bool active)
		{
			_buttonReset.GetComponent<BoxCollider>().enabled = active;
			_buttonReset.SetState((active ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
			_buttonResetMask.SetActive(!active);
		}

		private void SetPowerUpButtonState(bool active)
		{
			_buttonPowerUp.GetComponent<BoxCollider>().enabled = active;
			_buttonPowerUp.SetState((active ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled), true);
			_buttonPowerUpMask.SetActive(!active);
			// The power-up effect is shown only while the button is usable.
			_buttonPowerUpEffect.SetActive(active);
		}


		/// <summary>
		/// Fills the balloon for one slot with stats as they would be after its pending boosts; -1
		/// is ignored.
		/// </summary>
		private void SetBalloon(int selectIndex)
		{
			var dungeonCore = DungeonCore.Instance;
			Debug.Assert(selectIndex < Defines.PartyCharaNum);
			if(selectIndex == selectCharaNone)
			{
				return;
			}
			bool bit = _soulBoostCore._soulBoostState[selectIndex].count != 0;
			CharaSkillTable.TextColorData colorData = new CharaSkillTable.TextColorData(colorCode, 0, (bit ? 1 : 0), 2); // 概要テキスト用

			var bd = _soulBoostCore._characters[selectIndex];
			var charaID = bd.charaID;
			var charaSkillID = CharaTable.GetCharaSkillID(charaID);
			// Preview count of committed plus pending boosts, used for every value below.
			var nextSoulCount = bd.soulBoostCount + _soulBoostCore._soulBoostState[selectIndex].count;
			_labelBalloonName.text = CharaSkillTable.GetName(charaSkillID);
			_labelBalloonText.text = CharaSkillTable.GetTextSoulBoost(charaSkillID, bd.level, CharaTable.GetMaxLevel(charaID), nextSoulCount, bd.soulBoostCount, colorData, false);

			var growthType = CharaSkillTable.GetSkillGrowthType(charaSkillID);
			// A growth type value other than 0 or 1 falls outside growthIndexTable and throws.
			_labelBalloonGrowthType.text = _programText.GetText(growthIndexTable[(int)growthType], false);
			_balloonGrowthType.SetSkillGrowthType(growthType);

			var parameter = bd.GetBattleParameter(nextSoulCount);
			ValueInt[] views = new ValueInt[]
			{
				parameter._attack,
				parameter._deffence,
				parameter._maxHP,
			};
			// A parameter is highlighted and gets its arrow when its previewed value differs from
			// the value stored in the state's def fields.
			bool[] bResults = new bool[]
			{
				_soulBoostCore._soulBoostState[selectIndex].defAttack.value != parameter._attack.value,
				_soulBoostCore._soulBoostState[selectIndex].defDefence.value != parameter._deffence.value,
				_soulBoostCore._soulBoostState[selectIndex].defHp.value != parameter._maxHP.value,
			};
			for(var i = 0; i < views.Length; ++i)
			{
				_labelBalloonParameter[i].text = views[i].value.ToString();
				_labelBalloonParameter[i].color = bResults[i] ? boostColor : defColor;
				_spriteBalloonParameterAllow[i].gameObject.SetActive(bResults[i]);
			}

			int v, n, d;
			bd.GetSkillStockCharge(nextSoulCount, out v, out n, out d);
			// v is the skill stock; when it equals skillStockMax the Max base sprite is used.
			bool max = bd.skillStockMax == v;
			_spriteBalloonSoulCountBase.spriteName = max ? "SkillsStockBase_Max" : "SkillsStockBase";
			_labelBalloonSoulCount.text = v.ToString();
			_labelBalloonSoulTimeNumer.text = n.ToString();
			_labelBalloonSoulTimeDenom.text = d.ToString();
			// Colour priority: the minimum colour applies only when d is at the table minimum for
			// the DungeonCore character's skill and differs from levelSkillChargeTime. Otherwise d
			// equal to the state's defChargeTime gets the default colour, and anything else gets
			// the boost colour.
			if(d != bd.levelSkillChargeTime && d == CharaSkillTable.GetPowerupMinChargeDenominator(dungeonCore.characters[selectIndex].GetSkillID()))
			{
				_labelBalloonSoulTimeDenom.effectColor = minDenomColor;
			}
			else if(d == _soulBoostCore._soulBoostState[selectIndex].defChargeTime)
			{
				_labelBalloonSoulTimeDenom.effectColor = defDenomColor;
			}
			else
			{
				_labelBalloonSoulTimeDenom.effectColor = boostDenomColor;
			}
			// Charge fill ratio; e.g. n 3 and d 12 gives 0.25.
			_sliderBalloonSoulTime.value = (float)n / (float)d;
		}

		/// <summary>
		/// Adds one pending boost unless the index is -1 or committed plus pending already reaches
		/// SoulBoostCountMax. A refusal leaves the count unchanged, which callers detect by
		/// comparing counts.
		/// </summary>
		private void IncSoulBoostCount(int index)
		{
			Debug.Assert(index < Defines.PartyCharaNum);
			if(index == selectCharaNone)
			{
				return;
			}
			if(_soulBoostCore._characters[index].soulBoostCount + _soulBoostCore._soulBoostState[index].count >= Defines.SoulBoostCountMax)
			{
				return;
			}
			_soulBoostCore._soulBoostState[index].count += 1;
		}

		/// <summary>
		/// Instantiates go under parent, copies go's local position and scale onto the clone, and
		/// moves the clone and all its children to parent's layer.
		/// </summary>
		private GameObject CloneObjectChild(GameObject parent, GameObject go)
		{
			GameObject clone = UnityEngine.Object.Instantiate(go);
			clone.transform.parent = parent.transform;
			clone.transform.localPosition = go.transform.localPosition;
			clone.transform.localScale = go.transform.localScale;
			Evlalin.Utility.SetLayerChildrenAll(clone, parent.layer);
			return(clone);
		}

		/// <summary>
		/// Gives each character that does not have InvalidID committed plus pending as its new
		/// boost count. The change in summed max HP is added to party HP and capped at PartyHPMax;
		/// e.g. 300 before and 340 after adds 40. The given stock is then saved.
		/// </summary>
		private static void PowerUp(SoulBoostCore soulBoostCore, int stockSoulCount)
		{
			var dungeonCore = DungeonCore.Instance;
			List<Character> countCharas = new List<Character>();
			int before = 0;
			int after = 0;
			for(var i = 0; i < soulBoostCore._characters.Length; ++i)
			{
				if(soulBoostCore._characters[i].charaID == Defines.InvalidID)
				{
					continue;
				}
				before += soulBoostCore._characters[i].maxHP;
				soulBoostCore._characters[i].ChangeSoulBoostCount(soulBoostCore._characters[i].soulBoostCount + soulBoostCore._soulBoostState[i].count);
				after += soulBoostCore._characters[i].maxHP;
				// Only characters with pending boosts are logged and listed in the message; the
				// message is queued even when the list is empty.
				if(soulBoostCore._soulBoostState[i].count != 0)
				{
					dungeonCore.dungeonPlayLog.AddCountPowerUpChara(new ValueUInt(soulBoostCore._characters[i].managementCharaID), new ValueUInt(soulBoostCore._characters[i].charaID), soulBoostCore._soulBoostState[i].count);
					// The message lists the DungeonCore character at the same slot, not the
					// SoulBoostCore copy.
					countCharas.Add(dungeonCore.characters[i]);
				}
			}
			ActionManager.Add(new MessagePowerUp(countCharas.ToArray()));
			Backup.BackupData.dungeonProcessInfo.partyInfo.hp.value = Mathf.Min(Defines.PartyHPMax, Backup.BackupData.dungeonProcessInfo.partyInfo.hp.value + (after - before));
			Backup.BackupData.dungeonProcessInfo.partyInfo.stockSoulCount.value = stockSoulCount;
		}

		/// <summary>
		/// Spends the saved stock on the last selected slot without opening the window. Returns
		/// that slot, or -1 when no slot is stored or nothing was bought. E.g. 35 souls at a cost
		/// of 10 buys 3 boosts and leaves 5, unless the cap or the skill maximum stops it earlier.
		/// </summary>
		public static int AutoPowerUp()
		{
			int result = selectCharaNone;
			var lastIndex = Backup.BackupData.dungeonProcessInfo.lastPowerupCharaIndex.value;
			if(lastIndex == selectCharaNone)
			{
				return(result);
			}
			var stockSoulCount = Backup.BackupData.dungeonProcessInfo.partyInfo.stockSoulCount.value;
			var soulBoostCore = new SoulBoostCore();
			soulBoostCore.Initialize();
			Game.Character chara = soulBoostCore._characters[lastIndex];
			bool checkSkillPowerMax = false;
			// With the user's cancel flag set, stopping at the skill maximum is armed only when
			// the skill is not already at its maximum, so an already maxed skill keeps being
			// boosted.
			if(Backup.BackupData.GetUserInfo().flgAutoPowerUpCancel)
			{
				if(!CheckSkillPowerMax(chara, chara.soulBoostCount))
				{
					checkSkillPowerMax = true;
				}
			}

			while(stockSoulCount >= Defines.SoulBoostNecessarySoulNum)
			{
				// Souls are spent only while the character is below the cap; once the cap is
				// reached the loop stops and the remaining stock is kept.
				if(chara.soulBoostCount + soulBoostCore._soulBoostState[lastIndex].count < Defines.SoulBoostCountMax)
				{
					stockSoulCount -= Defines.SoulBoostNecessarySoulNum;
					soulBoostCore._soulBoostState[lastIndex].count += 1;
					result = lastIndex;

					if(checkSkillPowerMax && CheckSkillPowerMax(chara, chara.soulBoostCount + soulBoostCore._soulBoostState[lastIndex].count))
					{
						// Reaching the skill maximum turns auto power-up off in the backup and
						// keeps the remaining stock.
						Backup.BackupData.dungeonProcessInfo.autoPowerup = false;
						break;
					}

				}
				else
				{
					break;
				}
			}
			// Runs even when nothing was bought, so the stock is saved and a power-up message with
			// an empty list is queued.
			PowerUp(soulBoostCore, stockSoulCount);
			return(result);
		}

		/// <summary>
		/// Returns true when the skill gains nothing more at soulBoostCount. For Empower, the first
		/// 10 parameters of every valid part must reach their _boostMax; with no valid parts it
		/// returns true. For ShorteningCharge, the charge denominator must be at or below the table
		/// minimum. Other growth types return false.
		/// </summary>
		private static bool CheckSkillPowerMax(Game.Character character, int soulBoostCount)
		{
			var charaSkillID = CharaTable.GetCharaSkillID(character.charaID);

			switch(CharaSkillTable.GetSkillGrowthType(charaSkillID))
			{
			case MinoType.SkillGrowthType.Empower:
				bool bMaxSkillParts = true;
				for(var i = 0; i < CharaSkillTable.GetSkillPartsNum(charaSkillID); ++i)
				{
					var skillPartsInfo = CharaSkillTable.GetSkillPartsInfo(charaSkillID, i);
					if(skillPartsInfo._charaSkillPartsID.value != Defines.InvalidID)
					{
						var value = CharaSkillPartsGenerator.GetParameters(skillPartsInfo._charaSkillPartsID.value, skillPartsInfo._skillPartsParameters, character.level, CharaTable.GetMaxLevel(character.charaID), soulBoostCount);
						for(var j = 0; j < 10; ++j)
						{
							if(value[j] < skillPartsInfo._skillPartsParameters[j]._boostMax.value)
							{
								bMaxSkillParts = false;
								// Leaves only the parameter loop; the flag stays false through the
								// remaining parts.
								break;
							}
						}
					}
				}
				if(bMaxSkillParts)
				{
					return true;
				}
				break;
			case MinoType.SkillGrowthType.ShorteningCharge:
				{
					int dummy,dummy2,charge;
					character.GetSkillStockCharge(soulBoostCount, out dummy, out dummy2, out charge);
					if(charge <= CharaSkillTable.GetPowerupMinChargeDenominator(charaSkillID))
					{
						return true;
					}
				}
				break;
			}
			return false;
		}


	}
}
