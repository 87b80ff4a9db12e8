/*
 * Fills a window with one monster's picture, name, type, story, skill, elemental weaknesses and
 * resistances, drop icons and buff icons, all taken from table lookups. When opened in dictionary
 * mode it also lets the player swipe through a list of monster IDs. Awake creates the icon objects
 * once. SetParameter(uint[], int, bool) stores the ID list, view index and dictionary flag, which
 * the swipe callbacks and IsEnableSwipe read later. The Monster overload calls it first and then
 * overwrites level, attack, HP, drops and buffs from the live monster. Long-pressing an icon opens
 * a balloon through the pile-up manager and takes swipe focus away until release.
 */
using UnityEngine;
using Game.Prefab.WindowUtility;
using Game.Prefab;
using Game;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスター情報ウィンドウ
	/// </summary>
	public class MonsterInformationWindow : Evlalin.Window
	{
		public UISprite _spritePicture;
		public UISprite _spriteType;

		public UILabel _labelName;
		public UILabel _labelLevel;
		public UILabel _labelAttack;
		public GameObject _bgAttack;
		public UILabel _labelHP;
		public GameObject _bgHP;
		public UILabel _labelText;
		public UILabel _labelSkillName;
		public UILabel _labelSkillInfo;
		public UILabel _labelWeak;
		public UILabel _labelResist;
		public GameObject _gameObjectIngredientNothing;
		public GameObject _prefabIngredinetIcon;
		public GameObject _prefabEquipmentIcon;
		public GameObject _prefabBuffIcon;

		/// <summary>
		/// Caps how many buff and debuff icons are created and filled; any further buffs on a
		/// monster are not displayed.
		/// </summary>
		private static readonly int buffObjectMax = 2;

		/// <summary>
		/// Upward offset, in the buff icon's local space, of the point where the buff balloon is
		/// placed.
		/// </summary>
		private const float buffIconBaloonOffset = 30f;

		// プログラムテキスト
		public Evlalin.ProgramText _programTextBase;
		// プログラムテキスト
		public Evlalin.ProgramText _programTextElement;

		public Game.UseBuffView _useBuffView;

		public SwipeChanger _swipeChanger = new SwipeChanger();

		private GameObject[] _gameObjectIngredients = new GameObject[3];
		private GameObject[] _gameObjectRewards = new GameObject[3];
		private GameObject[] _gameObjectBuffs = new GameObject[buffObjectMax];
		/// <summary>
		/// IDs that swiping cycles through; assigned only by the array overload of SetParameter.
		/// </summary>
		private uint[] _monsterIDs;
		/// <summary>
		/// Position in _monsterIDs of the monster currently shown.
		/// </summary>
		private int _viewIndex;
		/// <summary>
		/// Set in Start so that the first Update in the Wait state decides, once, whether swiping
		/// is enabled.
		/// </summary>
		private bool _checkSwipeChanger;
		/// <summary>
		/// When true, the array overload of SetParameter shows drops itself, and swiping is allowed
		/// if there is more than one ID.
		/// </summary>
		private bool _dictionary;		

		// タイプ
		private readonly string[] _typeTextureTable =
		{
			"MonsterInfoWindowCategoryBeast",
			"MonsterInfoWindowCategoryAquatic",
			"MonsterInfoWindowCategoryPhantom",
			"MonsterInfoWindowCategoryPlant",
			"MonsterInfoWindowCategoryFlight",
			"MonsterInfoWindowCategoryInorganic",
			string.Empty,
		};

		// 素材の位置
		private readonly float[][] _ingredientObjectPositionX = new float[][]
		{
			new float[]{ 0, 0, 0, 0, 0, 0} ,
			new float[]{ -100, 100, 0, 0, 0, 0} ,
			new float[]{ -160, 0, 160, 0, 0, 0} ,
			new float[]{ -198, -66, 66, 198, 0, 0} ,
			new float[]{ -240, -120, 0, 120, 240, 0 } ,
			new float[]{ -282, -168, -56, 56, 168, 282 } ,
		};

		/// <summary>
		///	ボタンの定義 
		/// </summary>
		public enum ButtonType
		{
			Close = 0,	//!< 閉じる
		}

		/// <summary>
		/// Index passed to _pileUpManager.ShowWindow and CloseWindow to choose which balloon window
		/// to use.
		/// </summary>
		private enum WindowType
		{
			BalloonIngredientText = 0,
			BalloonEquipment = 1,
			BalloonBuffText = 2,
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// モンスターの素材創造
			GameObject _ingredient = GameObject.Find("Ingredient");
			// Three ingredient slots under the "Ingredient" object, all starting at y -325;
			// SetDrop sets each slot's x and visibility later.
			for (int index = 0; index < 3; index++)
			{
				GameObject ingredientIcon = GameObject.Instantiate(_prefabIngredinetIcon) as GameObject;
				ingredientIcon.transform.SetParent(_ingredient.transform); 
				ingredientIcon.transform.localPosition = new Vector3(0, -325, 0); ;
				ingredientIcon.transform.localScale = Vector3.one;
				// The handler names are passed as strings, so they must keep matching the private
				// methods OnLongPressIngredientIcon and OnReleaseIngredientIcon below.
				ingredientIcon.GetComponent<IconIngredient>().SetMessageParameter(gameObject, "OnLongPressIngredientIcon", "OnReleaseIngredientIcon");
				_gameObjectIngredients[index] = ingredientIcon;
			}

			//- 報酬アイコンの作成
			for (int index = 0; index < 3; ++index)
			{
				GameObject equipmentIcon = GameObject.Instantiate(_prefabEquipmentIcon) as GameObject;
				equipmentIcon.transform.SetParent(_ingredient.transform); 
				equipmentIcon.transform.localPosition = new Vector3(0, -325, 0); ;
				equipmentIcon.transform.localScale = Vector3.one;
				// Icon depth 210 over base 209 keeps the picture drawn above its frame.
				equipmentIcon.transform.Find("Sprite_Equipment_Icon").GetComponent<UISprite>().depth = 210;
				equipmentIcon.transform.Find("Sprite_Equipment_Base").GetComponent<UISprite>().depth = 209;
				equipmentIcon.GetComponent<IconEquipment>().SetMessageParameter(gameObject, "OnLongPressEquipmentIcon", "OnReleaseEquipmentIcon");
				_gameObjectRewards[index] = equipmentIcon;
			}

			// バフアイコンの作成
			_ingredient = GameObject.Find("Info");
			// The buff icons go under the "Info" object and are spaced 68 apart starting at x
			// -258, so index 0 sits at -258 and index 1 at -190.
			for (int index = 0; index < buffObjectMax; index++)
			{
				GameObject buffIcon = GameObject.Instantiate(_prefabBuffIcon) as GameObject;
				buffIcon.transform.SetParent(_ingredient.transform);
				buffIcon.transform.localPosition = new Vector3(-258 + 68 * index, 287, 0);
				buffIcon.transform.localScale = Vector3.one;
				buffIcon.GetComponent<BuffIcon>().Clear();
				// Buff icons report presses through events rather than by method name, unlike the
				// ingredient and reward icons.
				buffIcon.GetComponent<BuffIcon>().LongPressStarting += OnLongPressBuffIcon;
				buffIcon.GetComponent<BuffIcon>().LongPressReleased += OnReleaseBuffIcon;
				buffIcon.GetComponent<BuffIcon>()._iconSprite.GetComponent<UISprite>().depth = 210;
				buffIcon.GetComponent<BuffIcon>()._parameterLabel.GetComponent<UILabel>().depth = 210;
				buffIcon.transform.Find("Sprite_Buff_01/Sprite_Buff_Sheet_01").GetComponent<UISprite>().depth = 209;
				buffIcon.transform.Find("Sprite_Buff_01/Sprite_Buff_Sheet_01/Label_Buff_01").GetComponent<UILabel>().depth = 211;
				_gameObjectBuffs[index] = buffIcon;
			}

			// The use-buff view only toggles swipe focus through these callbacks; it opens no
			// balloon from this class.
			_useBuffView.SetCallBack(OnLongPressUseBuffIcon, OnReleaseUseBuffIcon);
		}

		/// <summary>
		/// Start
		/// </summary>
		protected override void Start()
		{
			base.Start();
			// Balloons are shown and closed through the pile-up manager set up here from the
			// WindowManager on this same object.
			InitializePileUpManager(gameObject.GetComponent<Evlalin.WindowManager>());

			// Forward and reverse swipes move to the next or previous monster. Swiping stays
			// disabled until Update has checked IsEnableSwipe.
			_swipeChanger.Initialize(ResponseButtonArrowFowardCallback, ResponseButtonArrowReverseCallback);
			_swipeChanger.SetEnable(false);
			_checkSwipeChanger = true;
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update()
		{
			base.Update();

			// Swipe handling runs only while the window is waiting for input.
			if(_state == WindowState.Wait)
			{
				if (_checkSwipeChanger == true)
				{
					// If _dictionary is true, _monsterIDs must already have been set by
					// SetParameter, or IsEnableSwipe would dereference null.
					bool enableSwipe = IsEnableSwipe();
					_swipeChanger.SetEnable(enableSwipe);
					_swipeChanger.SetFocus(enableSwipe);
					_checkSwipeChanger = false;
				}

				_swipeChanger.Update();
			}
		}

		/// <summary>
		/// ウィンドウが閉じた際の処理
		/// </summary>
		protected override void OnClose()
		{
			base.OnClose();
			// Stops swipe input from reaching the closed window.
			_swipeChanger.SetEnable(false);
		}

		/// <summary>
		/// ボタン反応
		/// </summary>
		/// <param name="buttonObjectName"></param>
		public void ReactionButton(string buttonObjectName)
		{
			// Every button name, as well as the back key, closes the window with the Close index.
			_manager.CloseWindow((int)ButtonType.Close);
		}

		/// <summary>
		/// モンスターパラメータセット
		/// </summary>
		/// <param name="monster"></param>
		public void SetParameter(Monster monster)
		{
			uint monsterID = monster.GetMonsterID();
			// A one-element list at index 0 with dictionary left false, so swiping stays off. The
			// array overload therefore skips drops, and SetDrop is called below with the summoned
			// flag instead.
			SetParameter(new uint[] { monsterID }, 0);

			SetDrop(monsterID,monster.summoned);

			// レベル
			if (monster.level > 1)
			{
				// A level is shown only above 1, formatted by program text 8.
				_labelLevel.text = _programTextBase.GetText(8u, false, monster.level);
			}
			else
			{
				_labelLevel.text = string.Empty;
			}

			// The array overload blanked these labels and hid their backgrounds; only a live
			// monster has attack and HP to show.
			_labelAttack.text = monster.GetAttack().ToString();
			_bgAttack.SetActive(true);

			_labelHP.text = monster.GetHP().ToString();
			_bgHP.SetActive(true);

			// バフとデバフの通知
			int index = 0;
			// Buffs fill slots first and debuffs continue from the same index, skipping InvalidID
			// entries. With one buff and three debuffs, slot 0 gets the buff, slot 1 gets the
			// first valid debuff, and the rest are dropped.
			for (int buffIndex = 0; buffIndex < monster.buffList.Count; buffIndex++)
			{
				if (monster.buffList[buffIndex].buffID != Defines.InvalidID && index < buffObjectMax)
				{
					_gameObjectBuffs[index].GetComponent<BuffIcon>().SetBuff(monster.buffList[buffIndex], true);
					index++;
				}
			}
			for (int debuffIndex = 0; debuffIndex < monster.debuffList.Count; debuffIndex++)
			{
				if (monster.debuffList[debuffIndex].buffID != Defines.InvalidID && index < buffObjectMax)
				{
					_gameObjectBuffs[index].GetComponent<BuffIcon>().SetBuff(monster.debuffList[debuffIndex], true);
					index++;
				}
			}
		}

		/// <summary>
		/// モンスターパラメータセット
		/// </summary>
		/// <param name="monsterIDs"></param>
		/// <param name="viewIndex"></param>
		/// <param name="dictionary"></param>
		public void SetParameter(uint[] monsterIDs, int viewIndex, bool dictionary = false)
		{
			// These are stored before the ID is checked, so the swipe state is updated even if the
			// ID turns out to be invalid.
			_monsterIDs = monsterIDs;
			_viewIndex = viewIndex;
			_dictionary = dictionary;

			uint monsterID = _monsterIDs[_viewIndex];
			// An invalid ID is logged and returns before any label changes, leaving the previous
			// monster's display in place.
			if (monsterID == Defines.InvalidID)
			{
				Evlalin.Debug.LogFormat("<color=red>DungeonPlayScene.WindowUseSkill.SetParameter() 不正なモンスターIDを検知しました。-> {0}</color>", monsterID);
				return;
			}

			// Level, attack and HP belong only to a live monster; the Monster overload fills them
			// again after this call.
			_labelLevel.text = string.Empty;
			_labelAttack.text = string.Empty;
			_bgAttack.SetActive(false);
			_labelHP.text = string.Empty;
			_bgHP.SetActive(false);

			// テクスチャ貼り付け
			UIAtlas atlas = TextureLoader<IconTextureLoader>.GetTexture(monsterID, SetPicture, true);
			if (atlas != null)
			{
				SetPicture(atlas, monsterID);
			}

			// 名前
			_labelName.text = Table.MonsterTable.GetName(monsterID);

			// タイプ
			MinoType.MonsterType monsterType = Table.MonsterTable.GetMonsterType(monsterID);
			// The monster type's integer value indexes _typeTextureTable directly, so that table's
			// order must follow the enum.
			_spriteType.spriteName = _typeTextureTable[(int)monsterType];

			// ストーリー（モンスターテキスト）
			_labelText.text = Table.MonsterTable.GetText(monsterID);

			// スキル名
			_labelSkillName.text = Table.MonsterTable.GetMonsterSkillName(monsterID);

			// スキル説明
			_labelSkillInfo.text = Table.MonsterTable.GetMonsterSkillText(monsterID);

			string weak = string.Empty;
			string resist = string.Empty;
			// Covers every element from None up to, but not including, Max. A resistance
			// multiplier above 1 counts as a weakness, below 1 as a resistance, and exactly 1 as
			// neither. Each match adds one program text 9 entry; an empty result becomes text 10.
			for (MinoType.ElementType elementType = MinoType.ElementType.None; elementType < MinoType.ElementType.Max; ++elementType)
			{
				if (Table.MonsterTable.GetElementResistance(monsterID, elementType) > 1.0f)
				{
					weak += _programTextBase.GetText(9u, false, _programTextElement.GetText((uint)elementType));
				}
				if (Table.MonsterTable.GetElementResistance(monsterID, elementType) < 1.0f)
				{
					resist += _programTextBase.GetText(9u, false, _programTextElement.GetText((uint)elementType));
				}
			}
			if (weak == string.Empty) { weak = _programTextBase.GetText(10u); }
			if (resist == string.Empty) { resist = _programTextBase.GetText(10u); }

			// 弱点
			_labelWeak.text = weak;

			// 耐性
			_labelResist.text = resist;

			//素材情報
			if(dictionary)
			{
				// Drops are shown here only in dictionary mode, with summoned left false; the
				// Monster overload shows them itself.
				SetDrop(monsterID);
			}
			
			_useBuffView.SetParameter(monsterID);

		}

		/// <summary>
		/// Lays out ingredient icons and then equipment reward icons from one shared row of x
		/// positions. A count of zero shows text 11. Summoned monsters also show text 11, and
		/// hidden drops show text 12; in both cases all counts are zeroed so every icon is hidden.
		/// The zero-count check comes first.
		/// </summary>
		private void SetDrop(uint monsterID,bool summoned = false)
		{
			int ingredientNum = Table.MonsterTable.GetIngredientInfoNum(monsterID);			
			int rewardNum = Table.MonsterTable.GetRewardInfoNum(monsterID);
			int resultNum = ingredientNum + rewardNum;
			if (resultNum == 0)
			{
				_gameObjectIngredientNothing.SetActive(true);
				_gameObjectIngredientNothing.GetComponent<UILabel>().text = _programTextBase.GetText(11u);
			}
			//- 召喚モンスター
			else if (summoned == true)
			{
				_gameObjectIngredientNothing.SetActive(true);
				_gameObjectIngredientNothing.GetComponent<UILabel>().text = _programTextBase.GetText(11u);

				ingredientNum = 0;
				rewardNum = 0;
				resultNum = 0;
			}
			else if (Table.MonsterTable.IsHideIngredient(monsterID) == true)
			{
				// 素材ドロップ情報非表示
				_gameObjectIngredientNothing.SetActive(true);
				_gameObjectIngredientNothing.GetComponent<UILabel>().text = _programTextBase.GetText(12u);

				ingredientNum = 0;
				rewardNum = 0;
				resultNum = 0;
			}
			else
			{
				_gameObjectIngredientNothing.SetActive(false);
			}

			// Slots at or beyond ingredientNum get InvalidID and are hidden.
			for (int index = 0; index < 3; index++)
			{
				uint ingredientID = Defines.InvalidID;
				if (index < ingredientNum)
				{
					ingredientID = Table.MonsterTable.GetIngredientInfo(monsterID, index)._ingredientID.value;
				}
				bool show = (ingredientID != Defines.InvalidID);
				_gameObjectIngredients[index].SetActive(show);
				if (show == true)
				{
					int[] options = IconIngredient.Options.GenerateObtain(true);
					_gameObjectIngredients[index].GetComponent<IconIngredient>().SetParamater(ingredientID, options);
					// The x position comes from row resultNum-1 of _ingredientObjectPositionX. For
					// example, with 1 ingredient and 2 rewards, resultNum is 3, so the ingredient
					// sits at -160 and the rewards at 0 and 160.
					_gameObjectIngredients[index].transform.localPosition = new Vector3(_ingredientObjectPositionX[resultNum - 1][index], _gameObjectIngredients[index].transform.localPosition.y, _gameObjectIngredients[index].transform.localPosition.z);
				}
			}

			//- 報酬
			for (int index = 0; index < 3; ++index)
			{
				var rewardID = Defines.InvalidID;
				if (index < rewardNum)
				{
					rewardID = Table.MonsterTable.GetRewardInfo(monsterID, index)._rewardID.value;
				}
				var targetID = Defines.InvalidID;
				// A reward icon is shown only if its ID is valid and its target is an equipment
				// ID; other reward kinds leave the slot hidden.
				var updown   = (rewardID != Defines.InvalidID);
				if (rewardID != Defines.InvalidID)
				{
					targetID = Table.RewardTable.GetTargetID(rewardID);
					if (Table.ConvertID.IsIDType(targetID, MinoType.IDType.EquipmentID) == false)
					{
						updown = false;
					}
				}

				_gameObjectRewards[index].SetActive(updown);
				if (updown == true)
				{
					// The reward's parameter 0 supplies the equipment's quality option.
					var options = IconEquipment.Options.Generate(false, Table.RewardTable.GetParameter(rewardID, 0));
					_gameObjectRewards[index].GetComponent<IconEquipment>().SetParamater(targetID, options);
					// Columns continue after the ingredients (ingredientNum + index), so rewards
					// sit to the right of them within the same row.
					_gameObjectRewards[index].transform.localPosition = new Vector3(_ingredientObjectPositionX[resultNum - 1][ingredientNum + index], _gameObjectRewards[index].transform.localPosition.y, _gameObjectRewards[index].transform.localPosition.z);
				}
			}			
		}

		private void SetPicture(UIAtlas atlas, uint monsterID)
		{
			_spritePicture.atlas = atlas;
			uint monsterGraphicID = Table.MonsterTable.GetMonsterGraphicID(monsterID);
			// The sprite name is the graphic ID's string form followed by "body".
			_spritePicture.spriteName = string.Format("{0}body", Table.ConvertID.ToString(monsterGraphicID));
		}


		/// <summary>
		/// 素材のアイコンの長押し開始
		/// </summary>
		/// <param name="param"></param>
		private void OnLongPressIngredientIcon(IconBase.ParameterForBalloon param)
		{
			// The balloon is placed at the world position the icon reported and shows that icon's
			// table ID.
			BalloonIngredientText ingredientText = (BalloonIngredientText)_pileUpManager.ShowWindow((int)WindowType.BalloonIngredientText);
			ingredientText.SetPosition(param._worldPosX, param._worldPosY);
			ingredientText.SetParameter(param._tableID);
			
			// Swipe focus is removed so that dragging while the balloon is open does not switch
			// monsters.
			_swipeChanger.SetFocus(false);
		}
		/// <summary>
		///素材のアイコンの指が離れた時
		/// </summary>
		private void OnReleaseIngredientIcon()
		{
			_pileUpManager.CloseWindow((int)WindowType.BalloonIngredientText);
			// On release, focus comes back only if swiping is allowed at all.
			_swipeChanger.SetFocus(IsEnableSwipe());
		}

		/// <summary>
		/// 報酬のアイコンの長押し開始
		/// </summary>
		/// <param name="param"></param>
		private void OnLongPressEquipmentIcon(IconBase.ParameterForBalloon param)
		{
			// バルーンの表示
			Game.Prefab.BalloonEquipment balloon = (Game.Prefab.BalloonEquipment)_pileUpManager.ShowWindow((int)WindowType.BalloonEquipment);
			balloon.SetPosition(param._worldPosX, param._worldPosY);
			// The quality is read from the option array that SetDrop gave the icon.
			balloon.SetParameter(param._tableID, IconEquipment.Options.GetQualityValue(param._options));

			_swipeChanger.SetFocus(false);
		}

		/// <summary>
		///	報酬のアイコンの指が離れた時
		/// </summary>
		private void OnReleaseEquipmentIcon()
		{
			_pileUpManager.CloseWindow((int)WindowType.BalloonEquipment);
			_swipeChanger.SetFocus(IsEnableSwipe());
		}
		
		private void OnLongPressBuffIcon(BuffIcon buffIcon)
		{
			Game.Prefab.BalloonBuff balloon = (Game.Prefab.BalloonBuff)_pileUpManager.ShowWindow((int)WindowType.BalloonBuffText);

			balloon.SetParameter(buffIcon.buff.buffID, buffIcon.buff.parameter);
			// Takes the point 30 units above the icon, converts it to world space, and subtracts
			// the root's position, giving a position relative to the root.
			Vector3 position = buffIcon.transform.TransformPoint(0f, buffIconBaloonOffset, 0f) - buffIcon.transform.root.position;
			balloon.SetPosition(position.x, position.y);

			_swipeChanger.SetFocus(false);
		}

		private void OnReleaseBuffIcon(BuffIcon buffIcon)
		{
			_pileUpManager.CloseWindow((int)WindowType.BalloonBuffText);
			_swipeChanger.SetFocus(IsEnableSwipe());
		}

		private void OnLongPressUseBuffIcon(BuffIcon buffIcon)
		{
			_swipeChanger.SetFocus(false);
		}

		private void OnReleaseUseBuffIcon(BuffIcon buffIcon)
		{
			_swipeChanger.SetFocus(IsEnableSwipe());
		}
		
		/// <summary>
		/// アンドロイドバックキー押下
		/// </summary>
		protected override void OnAndroidBackKey()
		{
			// The back key behaves like a button press and closes the window.
			ReactionButton(string.Empty);
		}
		/// <summary>
		/// スワイプによる次のモンスター表示
		/// </summary>
		private void ResponseButtonArrowFowardCallback()
		{
			// Wraps to the start; with 3 IDs, going forward from index 2 gives index 0.
			int viewIndex = _viewIndex + 1;
			if (viewIndex >= _monsterIDs.Length)
			{
				viewIndex = 0;
			}
			SetParameter(_monsterIDs, viewIndex, _dictionary);
			Evlalin.SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
		}
		/// <summary>
		/// スワイプによる前のモンスター表示
		/// </summary>
		private void ResponseButtonArrowReverseCallback()
		{
			// Wraps to the end; with 3 IDs, going back from index 0 gives index 2.
			int viewIndex = _viewIndex - 1;
			if (viewIndex < 0)
			{
				viewIndex = _monsterIDs.Length - 1;
			}
			SetParameter(_monsterIDs, viewIndex, _dictionary);
			Evlalin.SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
		}
		/// <summary>
		/// スワイプ切り替え可能かどうか
		/// </summary>
		/// <returns></returns>
		private bool IsEnableSwipe()
		{
			// Short-circuits, so _monsterIDs is read only in dictionary mode.
			return _dictionary && _monsterIDs.Length > 1;
		}
	}
}
