/*
 * Compares the character from the restaurant's eat-management slot with the character returned by
 * CharaTable.GetLimitBleakNextCharaID, in two columns. Start builds both characters and calls Set
 * for column 0 and then column 1. Set clones an icon and a rarity star into that column and fills
 * the stat, skill, growth-type and level labels. A stat is prefixed with a colour tag when it is
 * higher than the first character's value. Both buttons and the back key close the window with a
 * ButtonKind index.
 */
using UnityEngine;
using Evlalin;
using System;
using Network;
using Table;

namespace Game.Prefab
{
	public class WindowCookConfirmation  : Evlalin.Window
	{
		public enum ButtonKind
		{
			/// <summary>
			/// 調理する
			/// </summary>
			Cook,

			/// <summary>
			/// 閉じる
			/// </summary>
			Close,

			Max,
		}

		/// <summary>
		/// Column count: index 0 shows the current character and index 1 the next one. Every
		/// serialized per-column array is sized by this, and Set's index must be below it.
		/// </summary>
		private const int viewNum = 2;
		/// <summary>
		/// Maps a SkillGrowthType, cast to int, to a ProgramText entry, so only growth types whose
		/// value is 0 or 1 can be looked up.
		/// </summary>
		private readonly uint[] growthIndexTable = new uint[]{ 0, 1 };
		/// <summary>
		/// colorCode[1] is prefixed to a stat that exceeds the before character's value; the whole
		/// array is also handed to CharaSkillTable.TextColorData to colour the skill text.
		/// </summary>
		private readonly string[] colorCode = new string[] {
			"[231815]", "[00F597]"
		};

		[SerializeField]
		private GameObject[] _goIconRoot = new GameObject[viewNum];

		[SerializeField]
		private GameObject[] _goStarRoot = new GameObject[viewNum];
		
		[SerializeField]
		private UILabel[] _labelSkillName = new UILabel[viewNum];

		[SerializeField]
		private UILabel[] _labelSkillChargeNum = new UILabel[viewNum];
		
		[SerializeField]
		private UILabel[] _labelSkillText = new UILabel[viewNum];
		
		[SerializeField]
		private UILabel[] _labelSkillGrowthType = new UILabel[viewNum];

		[SerializeField]
		private UILabel[] _labelAtk = new UILabel[viewNum];

		[SerializeField]
		private UILabel[] _labelDef = new UILabel[viewNum];
		
		[SerializeField]
		private UILabel[] _labelHp = new UILabel[viewNum];

		[SerializeField]
		private Game.Utility.LabelCharaLevel[] _charaLevel = new Game.Utility.LabelCharaLevel[viewNum];

		[SerializeField]
		private GameObject _prefabIcon;

		[SerializeField]
		private GameObject _prefabStar;

		[SerializeField]
		private ProgramText		_programText;		//ローカライズデータ.

        public WindowCookConfirmation() {
        }

		protected override void Start()
		{
			base.Start();
			// The displayed character comes from the backed-up restaurant info, not from a
			// parameter.
			uint managementCharaId = Backup.BackupData.restaurantInfo.eatManagementCharaID.value;
			Character beforeChara = Character.CreateFromManagementChara(managementCharaId);
			uint nextCharaId = CharaTable.GetLimitBleakNextCharaID (beforeChara.charaID);
			Character afterChara = Character.CreateFromTable (nextCharaId);
			// Column 0 compares the current character with itself, so its differences are always 0
			// and its stats never get the highlight tag.
			Set (beforeChara, beforeChara, 0);
			Set (afterChara, beforeChara, 1);
		}

		protected override void Update ()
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
			// An unrecognised button name closes the window with -1.
			int closeType = -1;
			switch (buttonName) {
			case "Sprite_Btn_Cook":
                closeType = (int)WindowCookConfirmation.ButtonKind.Cook;
				break;
			case "Sprite_Btn_Back":
                closeType = (int)WindowCookConfirmation.ButtonKind.Close;
				break;
			}
			_manager.CloseWindow( closeType );
		}
		
		protected override void OnAndroidBackKey()
		{
			OnClickButton( "Sprite_Btn_Back" );
		}

		private GameObject CloneObject (GameObject go)
		{
			GameObject clone = UnityEngine.Object.Instantiate (go) as GameObject;
			clone.transform.parent = go.transform.parent;
			clone.transform.localPosition = go.transform.localPosition;
			clone.transform.localScale = go.transform.localScale;
			return clone;
		}

		/// <summary>
		/// Assigning transform.parent keeps the clone's world transform, so its local position and
		/// scale are then copied from the prefab. The layer of the whole clone hierarchy is set to
		/// the parent's layer.
		/// </summary>
		private GameObject CloneObjectChild(GameObject parent, GameObject go)
		{
			GameObject clone = UnityEngine.Object.Instantiate (go) as GameObject;
			clone.transform.parent = parent.transform;
			clone.transform.localPosition = go.transform.localPosition;
			clone.transform.localScale = go.transform.localScale;
			Evlalin.Utility.SetLayerChildrenAll(clone, parent.layer);
			return clone;
		}

		private enum BalloonType
		{
			CookingWare,
			Max,
		}

		/// <summary>
		/// Each call adds new icon and star clones under the column roots, so calling it twice for
		/// the same index stacks clones. Stats and skill text use the before character's level for
		/// both columns, so the comparison is made at that level.
		/// </summary>
		private void Set(Character chara, Character before, int index){
			GameObject goIcon = CloneObjectChild(_goIconRoot[index], _prefabIcon);
			GameObject goStar = CloneObjectChild(_goStarRoot[index], _prefabStar);
			int level = before.level;
			uint charaId = chara.charaID;
			IconChara iconChara = goIcon.GetComponent <IconChara> ();
			int[] options = IconChara.Options.Generate();
			iconChara.SetChara( charaId, options);

			CharaRarityStar charaRarityStar = goStar.GetComponent<CharaRarityStar> ();
			charaRarityStar.SetRarity (CharaTable.GetCharaRarity (charaId), CharaRarityStar.Pivot.Center);

			// Stats are computed with an empty equipment set for the shown character's ID at the
			// before level.
			CharaTable.BattleParameter paramater = Character.GetBattleParameter (charaId, level, Game.Utility.CharaEquipments.CreateEmptyEquipmets());
			// Example: before.attack 100 and the computed attack 120 give colorCode[1] followed by
			// "120"; a computed attack of 100 or less gives just the number.
			string afterAttack = (paramater._attack.value - before.attack > 0 ? colorCode [1] : string.Empty) + paramater._attack.value;
			string afterDef =  (paramater._deffence.value - before.defence > 0 ? colorCode [1] : string.Empty) + paramater._deffence.value;
			string afterMaxHp =  (paramater._maxHP.value - before.maxHP > 0 ? colorCode [1] : string.Empty) + paramater._maxHP.value;
			_labelAtk [index].text = afterAttack;
			_labelDef[index].text = afterDef;
			_labelHp[index].text = afterMaxHp;
			uint skillId = CharaTable.GetCharaSkillID (charaId);
			// The charge time comes from the shown character object itself, not from the before
			// level.
			int skillChargeTime = chara.levelSkillChargeTime;
			_labelSkillChargeNum [index].text = skillChargeTime.ToString ();
			_labelSkillName [index].text = CharaSkillTable.GetName (skillId);
			CharaSkillTable.TextColorData tempText = new CharaSkillTable.TextColorData (colorCode);
			_labelSkillText [index].text = CharaSkillTable.GetText (skillId, level, CharaTable.GetMaxLevel (charaId), 0, tempText);
			MinoType.SkillGrowthType growthType = CharaSkillTable.GetSkillGrowthType (skillId);
			// The growth type is cast to int and used as an index into growthIndexTable.
			_labelSkillGrowthType [index].text = _programText.GetText (growthIndexTable [(int)growthType]);
			var skillGrowthTypeText = _labelSkillGrowthType [index].gameObject.GetComponent <SkillGrowthTypeText>();
			// Not every label carries a SkillGrowthTypeText component, hence the null check.
			if (skillGrowthTypeText != null) {
				skillGrowthTypeText.SetSkillGrowthType(growthType);
			}
			_charaLevel[index].SetRestaurantColor(charaId, level);
		}
	}
}
