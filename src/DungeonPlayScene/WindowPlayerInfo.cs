/*
 * Shows the player's dungeon progress, stat bonuses, buff and debuff icons and mission status, and
 * routes its buttons to stacked windows or to the window manager. Awake builds one row of buff
 * icons and one row of debuff icons from a single prefab. SetParameter then fills the labels and
 * icons from backup data, play data, tables and the given player. Long-pressing any icon opens a
 * balloon window through the pile-up manager, placed above that icon, and releasing the icon
 * closes it. Start sets up the pile-up manager that the button and balloon handlers depend on.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class WindowPlayerInfo : Evlalin.Window 
	{
		/// <summary>
		/// Close, GiveUpDecision and EscapeRing are the codes this class actually hands to the
		/// window manager.
		/// </summary>
		public enum ButtonKind
		{
			Setting,
			GiveUp,
			Close,
			LongPressRelease,
			GiveUpDecision,
			EscapeRing,

			Max
		};

		/***************************************************************/
		private const float buffIconBaloonOffset = 30.0f;
		/***************************************************************/

		/// 基本情報ラベル
		public UILabel _areaName;
		public UILabel _dungeonName;
		public UILabel _nowFloorNum;
		public UILabel _allFloorNum;
		public UILabel _getGold;
		public UILabel _killMonster;
		public UILabel _getIngredient;
		public UILabel _getEquipment;
		public UILabel _getCookware;

		/// ステータス情報ラベル
		public UILabel _baseHP;
		public UILabel _addHP;
		public UILabel _baseAttack;
		public UILabel _addAttack;
		public UILabel _baseDefence;
		public UILabel _addDefence;

		public UILabel[] _missionText = new UILabel[Game.Defines.DungeonMissionNum];
		public UnityEngine.GameObject[] _missionMark = new UnityEngine.GameObject[Game.Defines.DungeonMissionNum];
		public UnityEngine.GameObject[] _missionClear = new UnityEngine.GameObject[Game.Defines.DungeonMissionNum];

		/// ステータスアイコンプレハブ
		public GameObject _prefabBuff;

		/// ステータスアイコン子Root
		public GameObject _buffRoot;

		/// <summary>
		/// SetParameter indexes these arrays directly, so player.buffList and player.debuffList
		/// must not hold more entries than their arrays have slots.
		/// </summary>
		private GameObject[] _buffIcons = new GameObject[(int)Game.Defines.BuffSlotNum];
		private GameObject[] _debuffIcons = new GameObject[(int)Game.Defines.DebuffSlotNum];

		/// programIndex取得用Reference
		public Evlalin.ProgramText _programText;

		public GameObject _missionRoot;
		public GameObject _noMissionRoot;
		public UILabel _noMissionText;

		protected override void Awake()
		{
			base.Awake();

			// Icons step 83 units right from x = -118, so slot 2 sits at -118 + 166 = 48. Buffs
			// use y = -40 and debuffs a second row at y = -107.
			for (int i = 0; i < _buffIcons.Length; i++)
			{
				_buffIcons[i] = CloneBuffObject(_buffRoot, _prefabBuff, new Vector3(-118 + 83 * i, -40.0f, 0.0f));
			}
			for (int i = 0; i < _debuffIcons.Length; i++)
			{
				_debuffIcons[i] = CloneBuffObject(_buffRoot, _prefabBuff, new Vector3(-118 + 83 * i, -107.0f, 0.0f));
			}
		}

		private GameObject CloneBuffObject(GameObject parent, GameObject origin, Vector3 vector3)
		{
			// Each clone is parented under the buff root, scaled to 1.3 and cleared. It is also
			// subscribed to both long-press events, so every icon opens and closes the same
			// balloon.
			GameObject object2 = GameObject.Instantiate(origin);
			object2.transform.SetParent(parent.transform);
			object2.transform.localPosition = vector3;
			object2.transform.localScale = new Vector3(1.3f, 1.3f);
			object2.GetComponent<BuffIcon>().Clear();
			object2.GetComponent<BuffIcon>().LongPressStarting += OnLongPressBuffIcon;
			object2.GetComponent<BuffIcon>().LongPressReleased += OnReleaseBuffIcon;

			// 桁表示用のsprite
			object2.GetComponent<BuffIcon>()._iconSprite.GetComponent<UISprite>().depth = 206;
			// 量
			object2.GetComponent<BuffIcon>()._parameterLabel.GetComponent<UILabel>().depth = 206;

			// The sheet sprite at 205 draws under the icon and amount (206), and its child label
			// at 207 draws above both. These child paths must match the prefab's hierarchy or Find
			// returns null.
			object2.transform.Find("Sprite_Buff_01/Sprite_Buff_Sheet_01").GetComponent<UISprite>().depth = 205;
			object2.transform.Find("Sprite_Buff_01/Sprite_Buff_Sheet_01/Label_Buff_01").GetComponent<UILabel>().depth = 207;

			return object2;
		}

		/// <summary>
		/// InitializePileUpManager runs before base.Start so that _pileUpManager exists for
		/// ReactionButton and the balloon callbacks.
		/// </summary>
		protected override void Start ()
		{
			//PileUpManagerを初期化
			InitializePileUpManager(GetComponent<Evlalin.WindowManager>());
			base.Start ();
		}

		/// <summary>
		/// Setting and GiveUp open a stacked window while this one stays open. Only Close passes
		/// its code to the manager. Unknown names do nothing.
		/// </summary>
		public void ReactionButton(string buttonName)
		{
			int reaction = -1;
			switch ( buttonName )
			{
			case "Btn_Setting":
				reaction = (int)ButtonKind.Setting;
				_pileUpManager.ShowWindow("Window_Setting");
				break;
			case "Btn_GiveUp":
				reaction = (int)ButtonKind.GiveUp;
				_pileUpManager.ShowWindow("Window_Give_Up");
				break;
			case "Btn_Close":
				reaction = (int)ButtonKind.Close;
				_manager.CloseWindow(reaction);
				break;
			}
		}

		public void SetParameter(Player player)
		{
			// 基本情報設定
			_areaName.text = Table.AreaTable.GetName(Backup.BackupData.dungeonProcessInfo.floorInfo.GetAreaID());
			// This ID is reused below for the floor count, the mission count and the mission
			// names.
			uint dungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
			_dungeonName.text = Table.DungeonTable.GetName(dungeonID);
			_nowFloorNum.text = PlayData.DungeonData.GetCurrentFloor().ToString();
			_allFloorNum.text = Table.DungeonTable.GetFloorNum(dungeonID).ToString();
			_getGold.text = Backup.BackupData.dungeonProcessInfo.rewardInfo.GetRewardTotalGoldCount().ToString();
			_killMonster.text =  Backup.BackupData.dungeonProcessInfo.rewardInfo.GetRewardTotalKilledMonsterCount().ToString();
			_getIngredient.text = Backup.BackupData.dungeonProcessInfo.rewardInfo.GetRewardIngredientsTotalNum().ToString();
			_getEquipment.text = Backup.BackupData.dungeonProcessInfo.rewardInfo.GetRewardEquipmentsTotalNum().ToString();
			_getCookware.text = Backup.BackupData.dungeonProcessInfo.rewardInfo.GetRewardCookwareTotalNum().ToString();

			// ステータス設定
			SetParameterText(_baseHP, _addHP, player.GetMaxHPBase(), player.GetMaxHP());
			SetParameterText(_baseAttack, _addAttack, player.GetAttackBase(), player.GetAttack());
			SetParameterText(_baseDefence, _addDefence, player.GetDefenseBase(), player.GetDefense());

			// アイコン設定
			for (int i=0; i<player.buffList.Count; ++i)
			{
				// Only as many icons as the list holds are set. Slots past the count are left
				// untouched by this loop.
				_buffIcons[i].GetComponent<BuffIcon>().SetBuff(player.buffList[i], true);
			}
			for (int i=0; i<player.debuffList.Count; ++i)
			{
				_debuffIcons[i].GetComponent<BuffIcon>().SetBuff(player.debuffList[i], true);
			}

			// ミッション関係
			int nMissionCount = Table.DungeonTable.GetMissionNum(dungeonID);
			// Missions show only when the dungeon table lists at least one. Otherwise the other
			// root shows a message chosen by dungeon type.
			var isActiveMission = nMissionCount > 0;
			_missionRoot.SetActive(isActiveMission);
			_noMissionRoot.SetActive(!isActiveMission);

			if (isActiveMission)
			{
				// Walks every display slot, not just the listed missions, so unused slots get
				// blanked. For example, with 2 missions and 3 slots, slot 2 gets empty text, no
				// clear mark and the off sprite.
				for (int i = 0; i < Game.Defines.DungeonMissionNum; i++)
				{
					if (i < nMissionCount)
					{
						_missionText[i].text = Table.MissionTable.GetName(Table.DungeonTable.GetMissionInfo(dungeonID, i)._missionID.value);
						// The clear flag is looked up by slot index, so slot i is assumed to be
						// the dungeon's i-th mission.
						if (PlayData.DungeonData.GetMissionClearFlag((uint)i))
						{
							_missionClear[i].SetActive(true);
							_missionMark[i].GetComponent<UISprite>().spriteName = "PlayerInfomationWindowMissionOn";
						}
						else
						{
							_missionClear[i].SetActive(false);
							_missionMark[i].GetComponent<UISprite>().spriteName = "PlayerInfomationWindowMissionOff";
						}
					}
					else
					{
						_missionText[i].text = string.Empty;
						_missionClear[i].SetActive(false);
						_missionMark[i].GetComponent<UISprite>().spriteName = "PlayerInfomationWindowMissionOff";
					}
				}
			}
			else
			{
				// ミッションが無いならメッセージ表示
				if (Table.DungeonTable.GetDungeonType(dungeonID) == MinoType.DungeonType.OnceDay)
				{
					_noMissionText.text = _programText.GetText(2u, false);
				}
				else
				{
					_noMissionText.text = _programText.GetText(3u, false);
				}
			}
		}

		/// <summary>
		/// ステータスアイコン長押し開始コールバック
		/// </summary>
		/// <param name="buffIcon">選んだバフ/デバフのアイコンのパラメーターが参照出来る</param>
		private void OnLongPressBuffIcon(BuffIcon buffIcon)
		{
			int type = _pileUpManager.GetWindowType("Balloon_Buff");
			// The cast assumes the window registered as Balloon_Buff is a BalloonBuff. Otherwise
			// window is null and SetParameter throws.
			var window = _pileUpManager.ShowWindow(type) as Game.Prefab.BalloonBuff;
			window.SetParameter(buffIcon.buff.buffID, buffIcon.buff.parameter);

			// Converts the icon's local point (0, 30, 0) to world space, then subtracts the root
			// object's position. SetPosition therefore receives coordinates relative to the UI
			// root.
			var position = buffIcon.transform.TransformPoint(0.0f, buffIconBaloonOffset, 0.0f) - buffIcon.transform.root.position;
			window.SetPosition(position.x, position.y);
		}

		/// <summary>
		/// ステータスアイコン長押し解除コールバック
		/// </summary>
		/// <param name="buffIcon">選んだバフ/デバフのアイコンのパラメータが参照できる</param>
		private void OnReleaseBuffIcon(BuffIcon buffIcon)
		{
			// Closing by type removes the balloon that OnLongPressBuffIcon opened.
			int type = _pileUpManager.GetWindowType("Balloon_Buff");
			_pileUpManager.CloseWindow(type);
		}

		// ウィンドウのボタンの反応
		private void WindowButtonReaction(int buttonIndex)
		{
			// Index 0 reports GiveUpDecision and index 3 reports EscapeRing to the manager; other
			// indices are ignored.
			if(buttonIndex == 0)
			{
				_manager.ReactionWindow( (int)ButtonKind.GiveUpDecision );
			}
			else if(buttonIndex == 3)
			{
				_manager.ReactionWindow( (int)ButtonKind.EscapeRing );
			}
		}

		/// <summary>
		/// Shows the base value and the signed difference from the real value. Real 120 over base
		/// 100 gives 20, formatted by program text 0. Real 90 gives 10 through text 1 with the sign
		/// removed. Equal values leave the label empty.
		/// </summary>
		private void SetParameterText(UILabel labelBase, UILabel labelBoost, int baseValue, int realValue)
		{
			labelBase.text = baseValue.ToString();

			int boostValue = realValue - baseValue;
			if (boostValue > 0)
			{
				labelBoost.text = _programText.GetText(0u, false, new object[]{ boostValue });
			}
			else if (boostValue < 0)
			{
				labelBoost.text = _programText.GetText(1u, false, new object[]{ -boostValue });
			}
			else
			{
				labelBoost.text = string.Empty;
			}
		}

		/// <summary>
		/// The Android back key behaves like the Close button.
		/// </summary>
		protected override void OnAndroidBackKey()
		{
			ReactionButton("Btn_Close");
		}
	}
}
