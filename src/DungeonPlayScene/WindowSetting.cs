/*
 * Edits the user's stored play options from inside a dungeon. OnOpen loads the user info from
 * backup data and redraws the window. Each option button sets one flag on that object and redraws
 * through SetWindow, and OnClose saves it. Each on/off pair is drawn as a toggle: the button
 * matching the current value is locked, while the other stays clickable and shows its mask. The
 * monster attack effect has a second level, an always/first-only radio pair, which can only be
 * changed while the full effect is on.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class WindowSetting : Evlalin.Window 
	{
		/// <summary>
		/// The toggle members share the values 0 and 1, so a reaction code cannot tell which option
		/// changed. Only the monster options and Close have distinct codes.
		/// </summary>
		public enum ButtonKind
		{
			SkillOn = 0,
			SkillOff = 1,
			ChargeDisplayOn = 0,
			ChargeDisplayOff = 1,
			SkillCutInOn = 0,
			SkillCutInOff = 1,
			ItemShortcutOn = 0,
			ItemShortcutOff = 1,
			AutoPowerUpCancelOn = 0,
			AutoPowerUpCancelOff = 1,
			MonsterFull = 2,
			MonsterSimple = 3,
			MonsterFullAlways = 4,
			MonsterFullFirstOnly = 5,
			Close = 6,

			Max = 7
		};


		/***************************************************************/
		private const float AlphaFull = 1.0f;
		private const float AlphaSimple = 0.5f;
		/// <summary>
		/// Sprite names for the selected and unselected states of the always/first-only radio
		/// buttons.
		/// </summary>
		private const string spriteNameRadioButtonOn =  "SettingWindowBtnOn";
		private const string spriteNameRadioButtonOff = "SettingWindowBtnOff";
		/***************************************************************/

		//ボタンオブジェクト
		public GameObject _buttonSkillOn;               // スキルon
		public GameObject _buttonSkillOff;              // スキルoff
		public GameObject _buttonChargeDisplayOn;       // スキル数on
		public GameObject _buttonChargeDisplayOff;      // スキル数off
		public GameObject _buttonSkillCutInOn;          // カットインon
		public GameObject _buttonSkillCutInOff;         // カットインoff
		public GameObject _buttonItemShortcutOn;        // アイテムショートカットオン
		public GameObject _buttonItemShortcutOff;       // アイテムショートカットオフ
		public GameObject _buttonAutoPowerUpCancelOn;   // オートみのがしオン
		public GameObject _buttonAutoPowerUpCancelOff;  // オートみのがしオフ
		// 敵の攻撃エフェクト
		public GameObject _buttonMonsterFull;
		public GameObject _buttonMonsterSimple;
		public GameObject _buttonMonsterFullAlways;
		public GameObject _buttonMonsterFullFirstOnly;

		//ボタンオブジェクト上のマスクオブジェクト
		public GameObject _maskSkillButtonOn;           // スキルonマスク
		public GameObject _maskSkillButtonOff;          // スキルoffマスク
		public GameObject _maskChargeDisplayButtonOn;   // スキル数onマスク
		public GameObject _maskChargeDisplayButtonOff;  // スキル数offマスク
		public GameObject _maskSkillCutInButtonOn;      // カットインonマスク
		public GameObject _maskSkillCutInButtonOff;     // カットインoffマスク
		public GameObject _maskItemShortcutOn;          // アイテムショートカットオンマスク
		public GameObject _maskItemShortcutOff;         // アイテムショートカットオフマスク
		public GameObject _maskAutoPowerUpCancelOn;     // オートみのがしオンマスク
		public GameObject _maskAutoPowerUpCancelOff;    // オートみのがしオフマスク
		// 敵の攻撃エフェクト
		public GameObject _maskMonsterButtonFull;
		public GameObject _maskMonsterButtonSimple;

		public UIWidget _widgetMonsterRoot;

		// ユーザー情報
		private Backup.BackupData.UserInfo _userInfo;

		/// <summary>
		/// Each option case sets one flag and redraws at once, and nothing is saved until OnClose.
		/// The computed reaction is passed on only for Close; unknown names do nothing.
		/// </summary>
		public void ReactionButton(string buttonName)
		{
			int reaction = -1;
			switch ( buttonName )
			{
			case "Btn_SkillWin_On":
				reaction = (int)ButtonKind.SkillOn;
				_userInfo.flgSkillUseConfirm = true;
				SetWindow();
				break;
			case "Btn_SkillWin_Off":
				reaction = (int)ButtonKind.SkillOff;
				_userInfo.flgSkillUseConfirm = false;
				SetWindow();
				break;
			case "Btn_ChargeNum_On":
				reaction = (int)ButtonKind.ChargeDisplayOn;
				_userInfo.flgChargeDisplay = true;
				SetWindow();
				break;
			case "Btn_ChargeNum_Off":
				reaction = (int)ButtonKind.ChargeDisplayOff;
				_userInfo.flgChargeDisplay = false;
				SetWindow();
				break;
			case "Btn_Skill_On":
				reaction = (int)ButtonKind.SkillCutInOn;
				_userInfo.flgSkillUseCutIn = true;
				SetWindow();
				break;
			case "Btn_Skill_Off":
				reaction = (int)ButtonKind.SkillCutInOff;
				_userInfo.flgSkillUseCutIn = false;
				SetWindow();
				break;
			case "Btn_Monster_Full":
				reaction = (int)(ButtonKind.MonsterFull);
				_userInfo.flgMonsterAttackEffectFull = true;
				SetWindow();
				break;
			case "Btn_Monster_Light":
				reaction = (int)(ButtonKind.MonsterSimple);
				_userInfo.flgMonsterAttackEffectFull = false;
				SetWindow();
				break;
			case "Btn_Monster_Always":
				reaction = (int)(ButtonKind.MonsterFullAlways);
				// Only this flag's value changes here. Whether it can be pressed depends on the
				// full-effect flag, which SetWindow checks.
				_userInfo.flgMonsterAttackEffectAlwaysShow = true;
				SetWindow();
				break;
			case "Btn_Monster_First":
				reaction = (int)(ButtonKind.MonsterFullFirstOnly);
				_userInfo.flgMonsterAttackEffectAlwaysShow = false;
				SetWindow();
				break;
			case "Btn_Close":
				reaction = (int)ButtonKind.Close;
				_manager.CloseWindow(reaction);
				break;



			case "Btn_Item_On":
				reaction = (int)ButtonKind.ItemShortcutOn;
				_userInfo.flgItemShortcut = true;
				SetWindow();
				break;
			case "Btn_Item_Off":
				reaction = (int)ButtonKind.ItemShortcutOff;
				_userInfo.flgItemShortcut = false;
				SetWindow();
				break;
			case "Btn_Auto_On":
				reaction = (int)ButtonKind.AutoPowerUpCancelOn;
				_userInfo.flgAutoPowerUpCancel = true;
				SetWindow();
				break;
			case "Btn_Auto_Off":
				reaction = (int)ButtonKind.AutoPowerUpCancelOff;
				_userInfo.flgAutoPowerUpCancel = false;
				SetWindow();
				break;
			}
		}

		/// <summary>
		/// Loading must come before SetWindow, which reads every flag from _userInfo.
		/// </summary>
		protected override void OnOpen()
		{
			BackupLoad();
			SetWindow();
		}

		protected override void OnClose()
		{
			// Skips saving when no user info was ever loaded, for example if the window closes
			// without having been opened.
			if (_userInfo != null)
			{
				_userInfo.Save();
			}
		}

		protected override void OnAndroidBackKey()
		{
			ReactionButton("Btn_Close");
		}
		
		/// <summary>
		/// Rebuilds every control's state from _userInfo. It runs on open and after each flag
		/// change, so the drawn state always follows the stored flags.
		/// </summary>
		private void SetWindow()
		{
			//スキルが使うかどうかの設定
			bool isSkillUseConfirm = _userInfo.flgSkillUseConfirm;
			_buttonSkillOn.GetComponent<UIButton>().enabled = !isSkillUseConfirm;
			_buttonSkillOn.GetComponent<BoxCollider>().enabled = !isSkillUseConfirm;
			_maskSkillButtonOn.SetActive(!isSkillUseConfirm);
			_buttonSkillOff.GetComponent<UIButton>().enabled = isSkillUseConfirm;
			_buttonSkillOff.GetComponent<BoxCollider>().enabled = isSkillUseConfirm;
			_maskSkillButtonOff.SetActive(isSkillUseConfirm);
			
			bool isChargeDisplay = _userInfo.flgChargeDisplay;
			_buttonChargeDisplayOn.GetComponent<UIButton>().enabled = !isChargeDisplay;
			_buttonChargeDisplayOn.GetComponent<BoxCollider>().enabled = !isChargeDisplay;
			_maskChargeDisplayButtonOn.SetActive(!isChargeDisplay);
			_buttonChargeDisplayOff.GetComponent<UIButton>().enabled = isChargeDisplay;
			_buttonChargeDisplayOff.GetComponent<BoxCollider>().enabled = isChargeDisplay;
			_maskChargeDisplayButtonOff.SetActive(isChargeDisplay);
			
			bool isSkillUseCutIn = _userInfo.flgSkillUseCutIn;
			_buttonSkillCutInOn.GetComponent<UIButton>().enabled = !isSkillUseCutIn;
			_buttonSkillCutInOn.GetComponent<BoxCollider>().enabled = !isSkillUseCutIn;
			_maskSkillCutInButtonOn.SetActive(!isSkillUseCutIn);
			_buttonSkillCutInOff.GetComponent<UIButton>().enabled = isSkillUseCutIn;
			_buttonSkillCutInOff.GetComponent<BoxCollider>().enabled = isSkillUseCutIn;
			_maskSkillCutInButtonOff.SetActive(isSkillUseCutIn);

			// Full effect on: Full is locked, Simple is clickable, the monster root is opaque, and
			// the always/first-only pair works as a radio pair where the selected option is
			// locked.
			if(_userInfo.flgMonsterAttackEffectFull)
			{
				_buttonMonsterFull.GetComponent<UIButton>().enabled = false;
				_buttonMonsterFull.GetComponent<BoxCollider>().enabled = false;
				_maskMonsterButtonFull.SetActive(false);
				_buttonMonsterSimple.GetComponent<UIButton>().enabled = true;
				_buttonMonsterSimple.GetComponent<BoxCollider>().enabled = true;
				_maskMonsterButtonSimple.SetActive(true);
				_widgetMonsterRoot.alpha = AlphaFull;

				if(_userInfo.flgMonsterAttackEffectAlwaysShow)
				{
					_buttonMonsterFullAlways.GetComponent<UIButton>().enabled = false;
					_buttonMonsterFullAlways.GetComponent<BoxCollider>().enabled = false;
					_buttonMonsterFullAlways.GetComponent<UISprite>().spriteName = spriteNameRadioButtonOn;
					// normalSprite is kept equal to spriteName so the button's normal state shows
					// the same selection.
					_buttonMonsterFullAlways.GetComponent<UIButton>().normalSprite = spriteNameRadioButtonOn;
					_buttonMonsterFullFirstOnly.GetComponent<UIButton>().enabled = true;
					_buttonMonsterFullFirstOnly.GetComponent<BoxCollider>().enabled = true;
					_buttonMonsterFullFirstOnly.GetComponent<UISprite>().spriteName = spriteNameRadioButtonOff;
					_buttonMonsterFullFirstOnly.GetComponent<UIButton>().normalSprite = spriteNameRadioButtonOff;
				}
				else
				{
					_buttonMonsterFullAlways.GetComponent<UIButton>().enabled = true;
					_buttonMonsterFullAlways.GetComponent<BoxCollider>().enabled = true;
					_buttonMonsterFullAlways.GetComponent<UISprite>().spriteName = spriteNameRadioButtonOff;
					_buttonMonsterFullAlways.GetComponent<UIButton>().normalSprite = spriteNameRadioButtonOff;
					_buttonMonsterFullFirstOnly.GetComponent<UIButton>().enabled = false;
					_buttonMonsterFullFirstOnly.GetComponent<BoxCollider>().enabled = false;
					_buttonMonsterFullFirstOnly.GetComponent<UISprite>().spriteName = spriteNameRadioButtonOn;
					_buttonMonsterFullFirstOnly.GetComponent<UIButton>().normalSprite = spriteNameRadioButtonOn;
				}
			}
			else
			{
				_buttonMonsterFull.GetComponent<UIButton>().enabled = true;
				_buttonMonsterFull.GetComponent<BoxCollider>().enabled = true;
				_maskMonsterButtonFull.SetActive(true);
				_buttonMonsterSimple.GetComponent<UIButton>().enabled = false;
				_buttonMonsterSimple.GetComponent<BoxCollider>().enabled = false;
				_maskMonsterButtonSimple.SetActive(false);
				_widgetMonsterRoot.alpha = AlphaSimple;

				if(_userInfo.flgMonsterAttackEffectAlwaysShow)
				{
					_buttonMonsterFullAlways.GetComponent<UIButton>().enabled = false;
					_buttonMonsterFullAlways.GetComponent<BoxCollider>().enabled = false;
					_buttonMonsterFullAlways.GetComponent<UISprite>().spriteName = spriteNameRadioButtonOn;
					_buttonMonsterFullFirstOnly.GetComponent<UIButton>().enabled = false;
					_buttonMonsterFullFirstOnly.GetComponent<BoxCollider>().enabled = false;
					_buttonMonsterFullFirstOnly.GetComponent<UISprite>().spriteName = spriteNameRadioButtonOff;
				}
				else
				{
					_buttonMonsterFullAlways.GetComponent<UIButton>().enabled = false;
					_buttonMonsterFullAlways.GetComponent<BoxCollider>().enabled = false;
					_buttonMonsterFullAlways.GetComponent<UISprite>().spriteName = spriteNameRadioButtonOff;
					_buttonMonsterFullFirstOnly.GetComponent<UIButton>().enabled = false;
					_buttonMonsterFullFirstOnly.GetComponent<BoxCollider>().enabled = false;
					_buttonMonsterFullFirstOnly.GetComponent<UISprite>().spriteName = spriteNameRadioButtonOn;
				}
			}


			// Item shortcut and auto settings use the same toggle pattern as the skill options
			// above.
			bool isItemShortcut = _userInfo.flgItemShortcut;
			_buttonItemShortcutOn.GetComponent<UIButton>().enabled = !isItemShortcut;
			_buttonItemShortcutOn.GetComponent<BoxCollider>().enabled = !isItemShortcut;
			_maskItemShortcutOn.SetActive(!isItemShortcut);
			_buttonItemShortcutOff.GetComponent<UIButton>().enabled = isItemShortcut;
			_buttonItemShortcutOff.GetComponent<BoxCollider>().enabled = isItemShortcut;
			_maskItemShortcutOff.SetActive(isItemShortcut);
			
			bool isAutoPowerUpCancel = _userInfo.flgAutoPowerUpCancel;
			_buttonAutoPowerUpCancelOn.GetComponent<UIButton>().enabled = !isAutoPowerUpCancel;
			_buttonAutoPowerUpCancelOn.GetComponent<BoxCollider>().enabled = !isAutoPowerUpCancel;
			_maskAutoPowerUpCancelOn.SetActive(!isAutoPowerUpCancel);
			_buttonAutoPowerUpCancelOff.GetComponent<UIButton>().enabled = isAutoPowerUpCancel;
			_buttonAutoPowerUpCancelOff.GetComponent<BoxCollider>().enabled = isAutoPowerUpCancel;
			_maskAutoPowerUpCancelOff.SetActive(isAutoPowerUpCancel);
		}
		/// <summary>
		/// Takes the user info object from backup data; OnClose later calls Save on that same
		/// object.
		/// </summary>
		private void BackupLoad()
		{
			_userInfo = Backup.BackupData.GetUserInfo();
		}

		/// <summary>
		/// Stores _userInfo back into the backup data.
		/// </summary>
		private void BackupSave()
		{
			Backup.BackupData.SetUserInfo(_userInfo);
		}
	}
}
