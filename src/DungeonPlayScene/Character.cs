/*
 * Shows one party slot and acts for that character in battle. SetCharacter must run first: it
 * binds the Game.Character and the slot index. It then rebuilds the buff list from the character's
 * learned auto skills and the forces of its worn equipment, and starts the icon load. The
 * parameter and skill methods write straight into the bound Game.Character and then call Refresh,
 * so the stock label and charge slider follow. PlaySkill queues one action set on ActionManager,
 * and the Get skill queries read the same skill parts rows. Touches become Taped or LongTouched
 * events through a LongPress component added in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	/// <summary>
	/// ダンジョンのパーティキャラクター（画面下の1枠）
	/// It shows one party slot and stands for it in battle: the values live in the Game.Character
	/// it is given (backed by the dungeon process backup), and it owns the character's auto skills
	/// and equipment forces as buffs. An empty slot has a Game.Character whose charaID is
	/// InvalidID.
	/// </summary>
	public class Character : MonoBehaviour
	{
		/// <summary>
		/// Both events hand over this slot, so a listener can tell which party member was touched.
		/// </summary>
		public delegate void	TapEventHandler(Character character);

		public event TapEventHandler	Taped;
		public event TapEventHandler	LongTouched;

		[SerializeField]
		UISprite		_charaSprite;			// キャラアイコン
		[SerializeField]
		UILabel			_skillStockLabel;		// スキルストック数
		[SerializeField]
		UISlider		_skillChargeSlider;		// スキルチャージ
		[SerializeField]
		GameObject		_skillChargeObject;		// スキルチャージ表示
		[SerializeField]
		GameObject		_blinkObject;			// 点滅

		/// <summary>
		/// Every collider under this object, including inactive ones, is cached here so SetEnable
		/// can switch touch input in one pass.
		/// </summary>
		Collider[]			_colliders;
		/// <summary>
		/// The long-press callback sets this and a press down clears it. OnPress checks it on
		/// release, so a long touch is not also reported as a tap.
		/// </summary>
		bool				_longPressed = false;
		/// <summary>
		/// Set only by SetCharacter, which must run before any getter, parameter or skill method
		/// reads it.
		/// </summary>
		Game.Character		_character;
		int					_inPartyIndex;
		/// <summary>
		/// The icon atlas. It is set either at once when the texture is already loaded or later by
		/// LoadTextureEndCallback. It stays unset for an empty slot.
		/// </summary>
		UIAtlas				_atlas;
		/// <summary>
		/// Rebuilt on every SetCharacter call. The old entries are deleted first, so the previous
		/// character's buffs do not stay registered.
		/// </summary>
		List<BuffBase>		_autoSkillList = new List<BuffBase>();	// 自動スキルと装備効果

		void Awake()
		{
			// A long press fires after 0.25 seconds unless the touch moves more than 10 units.
			// Results are reported by method name to this object, so the two names set below must
			// match the methods in the Touch region.
			Evlalin.LongPress longPress = gameObject.AddComponent<Evlalin.LongPress>();
			longPress._pressTimeActionSecond = 0.25f;
			longPress._dragMargin = 10.0f;
			longPress._messageSendObject = gameObject;
			longPress._methodNameLongPress = "OnLongPressCallback";
			longPress._methodNameRelease = "OnLongPressReleaseCallback";

			// Passing true includes colliders on inactive children, so SetEnable covers them as
			// well.
			_colliders = GetComponentsInChildren<Collider>(true);
		}

		/// <summary>
		/// 枠にキャラクターを設定し、自動スキルと装備効果を登録する
		/// </summary>
		public void	SetCharacter(Game.Character character, int inPartyIndex)
		{
			_character = character;
			_inPartyIndex = inPartyIndex;

			// Delete(false) removes each old buff without queuing a deletion message. Calling
			// SetCharacter again on the same slot therefore replaces the buffs instead of stacking
			// them.
			foreach (BuffBase autoSkill in _autoSkillList)
				autoSkill.Delete(false);
			_autoSkillList.Clear();

			uint	charaID = GetCharaID();
			// For an empty slot there are no buffs and no icon load, and Refresh returns early, so
			// the widgets keep what they showed before.
			if (charaID != Defines.InvalidID) {
				foreach (Backup.BackupData.AutoSkillInfo info in character.autoSkillInfo) {
					// Auto skills at level 0 are skipped here, whereas GetAutoSkills still lists
					// them.
					if (info.autoSkillID.value != Defines.InvalidID && info.level.value > 0)
						_autoSkillList.Add(new CharaAutoSkill(info.autoSkillID.value, info.level.value, this));
				}
				foreach (Backup.BackupData.EquipmentInfo info in character.equipmentInfos) {
					uint	equipmentID = info.equipmentID.value;
					if (equipmentID == Defines.InvalidID)
						continue;
					// Each force of an item becomes its own EquipmentForce. For example, two items
					// with 2 and 1 forces add three buffs.
					for (int i = 0; i < Table.EquipmentTable.GetEquipmentForceNum(equipmentID); i++)
						_autoSkillList.Add(new EquipmentForce(Table.EquipmentTable.GetEquipmentForceID(equipmentID, i), this, equipmentID));
				}

				uint	graphicID = Table.CharaTable.GetCharaGraphicID(charaID);
				// A non-null result is applied right away through the same callback. A null result
				// leaves the icon to LoadTextureEndCallback when it is called with the loaded
				// atlas.
				_atlas = Game.TextureLoader<Game.IconTextureLoader>.GetTexture(graphicID, LoadTextureEndCallback, true);
				if (_atlas != null)
					LoadTextureEndCallback(_atlas, graphicID);
			}
			Refresh();
		}

		public Game.Character	GetCharacter()		{ return _character; }
		public uint				GetCharaID()		{ return _character.charaID; }
		public int				GetPartyCharaIndex(){ return _inPartyIndex; }
		public int				GetSoulBoostCount()	{ return _character.soulBoostCount; }

		public uint	GetSkillID()
		{
			// An empty slot returns InvalidID without a table lookup, so PlaySkill and the skill
			// queries see no skill.
			if (GetCharaID() == Defines.InvalidID)
				return Defines.InvalidID;
			return Table.CharaTable.GetCharaSkillID(GetCharaID());
		}

		public uint	uniqueCharaID
		{
			get { return Table.CharaTable.GetUniqueCharaID(GetCharaID()); }
		}

		/// <summary>
		/// 表示を更新する
		/// </summary>
		public void	Refresh()
		{
			if (GetCharaID() == Defines.InvalidID)
				return;
			_skillStockLabel.text = _character.skillStock.ToString();
			// A full stock pins the slider at 1. Otherwise the slider shows charge progress: for
			// example, a value of 30 against a time of 120 gives 0.25. The float cast comes before
			// the division, which avoids integer division.
			_skillChargeSlider.value = (_character.skillStock >= _character.skillStockMax) ? 1.0f : (float)_character.skillChargeValue / _character.skillChargeTime;
		}

		public void	SetEnable(bool enable)
		{
			foreach (Collider collider in _colliders)
				collider.enabled = enable;
		}

		public void	SetBlink(bool blink)					{ _blinkObject.SetActive(blink); }
		public void	SetSkillChargeVisible(bool visible)	{ _skillChargeObject.SetActive(visible); }

		#region Parameter
		/// <summary>
		/// Unlike SubAttack, no floor is applied here.
		/// </summary>
		public void	AddAttack(int add)
		{
			_character.addAttack += add;
			Refresh();
		}

		/// <summary>
		/// 攻撃力を下げる. Attack stays at 1 or more; returns the amount actually taken.
		/// </summary>
		public int	SubAttack(int sub)
		{
			// This caps the decrease. For example, with attack 5 a request of 10 is cut to 4.
			if (sub > _character.attack - 1)
				sub = _character.attack - 1;
			_character.addAttack -= sub;
			Refresh();
			return sub;
		}

		public void	AddDefense(int add)
		{
			_character.addDefence += add;
			Refresh();
		}

		/// <summary>
		/// 防御力を下げる. Defence stays at 0 or more; returns the amount actually taken.
		/// </summary>
		public int	SubDefense(int sub)
		{
			// For example, with defence 3 a request of 5 is cut to 3, leaving 0.
			if (sub > _character.defence)
				sub = _character.defence;
			_character.addDefence -= sub;
			Refresh();
			return sub;
		}

		public void	AddMaxHp(int add)
		{
			_character.addMaxHP += add;
			Refresh();
		}
		#endregion Parameter

		#region Skill
		public void	AddSkillCharge(int add)
		{
			// An empty slot ignores charge changes.
			if (GetCharaID() == Defines.InvalidID)
				return;
			// The value is stored as given, and the slider ratio in Refresh follows it directly.
			_character.skillChargeValue += add;
			Refresh();
		}

		/// <summary>
		/// Reuses AddSkillCharge, including its empty-slot check, by negating the amount.
		/// </summary>
		public void	ReduceSkillCharge(int reduce)	{ AddSkillCharge(-reduce); }

		public void	AddSkillStock(int add)
		{
			if (GetCharaID() == Defines.InvalidID)
				return;
			// The stock is not limited against skillStockMax here. Refresh shows a full slider
			// once the stock reaches that maximum.
			_character.skillStock += add;
			Refresh();
		}

		public void	ReduceSkillStock(int reduce)
		{
			if (GetCharaID() == Defines.InvalidID)
				return;
			// Floors at 0. For example, a stock of 1 reduced by 3 becomes 0.
			_character.skillStock = Mathf.Max(0, _character.skillStock - reduce);
			Refresh();
		}

		/// <summary>
		/// スキルを再生する. With useStock one stock is spent and the skill plays only if there is
		/// one; without, it plays for free (a skill that makes a character use its skill).
		/// </summary>
		/// <returns>再生できたら真</returns>
		public bool	PlaySkill(bool useStock)
		{
			uint	skillID = GetSkillID();
			// An empty slot, or a character without a skill, returns false before any stock is
			// touched.
			if (skillID == Defines.InvalidID)
				return false;
			if (useStock) {
				// The stock is checked before it is spent, so a failed play costs nothing.
				if (_character.skillStock < 1)
					return false;
				ReduceSkillStock(1);
			}

			// One set holds the common before step, every generated part, and the closing steps,
			// in that order.
			ActionManager.CharaSkillActionSet	set = new ActionManager.CharaSkillActionSet(Action.ActionType.CharaSkill);
			set.Add(new CommonCharaSkillBefore(this));
			// The max level is passed to every part generator along with the character's level and
			// soul boost count.
			int		maxLevel = Table.CharaTable.GetMaxLevel(GetCharaID());
			foreach (Table.CharaSkillTable.SkillPartsInfo info in GetSkillPartsInfos()) {
				CharaSkillParts	parts = CharaSkillPartsGenerator.Generate(info._charaSkillPartsID.value, info._skillPartsParameters, _character.level, maxLevel, _character.soulBoostCount, this);
				// Parts the generator returns as null are left out. The set is still queued, and
				// true is returned, even if no parts remain.
				if (parts != null)
					set.Add(parts);
			}
			set.Add(new CommonCharaSkillAfter(this));
			set.Add(new CommonAfterAction(this));
			ActionManager.Add(set);
			return true;
		}

		public Table.CharaSkillTable.SkillPartsInfo[]	GetSkillPartsInfos()
		{
			// Returns an empty array when there is no skill, so callers can loop without checks.
			List<Table.CharaSkillTable.SkillPartsInfo>	list = new List<Table.CharaSkillTable.SkillPartsInfo>();
			uint	skillID = GetSkillID();
			if (skillID != Defines.InvalidID) {
				for (int i = 0; i < Table.CharaSkillTable.GetSkillPartsNum(skillID); i++)
					list.Add(Table.CharaSkillTable.GetSkillPartsInfo(skillID, i));
			}
			return list.ToArray();
		}

		public Action.EffectResourceData[]	GetSkillEffectResourceData()
		{
			List<Action.EffectResourceData>	list = new List<Action.EffectResourceData>();
			// Resources are concatenated in parts order, and parts with none are skipped.
			// Duplicates across parts are kept.
			foreach (Table.CharaSkillTable.SkillPartsInfo info in GetSkillPartsInfos()) {
				Action.EffectResourceData[]	data = CharaSkillPartsGenerator.GetSkillEffectResourceData(info._charaSkillPartsID.value);
				if (data != null)
					list.AddRange(data);
			}
			return list.ToArray();
		}

		public IEnumerable<uint>	GetSkillUseBuffData()
		{
			List<uint>	list = new List<uint>();
			foreach (Table.CharaSkillTable.SkillPartsInfo info in GetSkillPartsInfos()) {
				uint[]	data = CharaSkillPartsGenerator.GetSkillUseBuffData(info._charaSkillPartsID.value);
				if (data != null)
					list.AddRange(data);
			}
			// The list itself is returned, typed as IEnumerable.
			return list;
		}

		/// <summary>
		/// スキルが場に出すアイテム（400017 はパラメータ2のアイテムを配置する）
		/// </summary>
		public uint[]	GetSkillItems()
		{
			List<uint>	list = new List<uint>();
			foreach (Table.CharaSkillTable.SkillPartsInfo info in GetSkillPartsInfos()) {
				// Index 1 is the second parameter, and its initial value is cast to an item ID.
				if (info._charaSkillPartsID.value == 400017)
					list.Add((uint)info._skillPartsParameters[1]._initial.value);
			}
			return list.ToArray();
		}

		/// <summary>
		/// 習得している自動スキル（発動しないものも含む）
		/// </summary>
		public uint[]	GetAutoSkills()
		{
			List<uint>	list = new List<uint>();
			if (GetCharaID() != Defines.InvalidID) {
				foreach (Backup.BackupData.AutoSkillInfo info in _character.autoSkillInfo) {
					// Level is not checked here, unlike in SetCharacter.
					if (info.autoSkillID.value != Defines.InvalidID)
						list.Add(info.autoSkillID.value);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// 装備している装備品の装備効果
		/// </summary>
		public uint[]	GetEquipmentForces()
		{
			// Uses the same loop as SetCharacter, so the IDs match the EquipmentForce buffs it
			// created, in the same order.
			List<uint>	list = new List<uint>();
			if (GetCharaID() != Defines.InvalidID) {
				foreach (Backup.BackupData.EquipmentInfo info in _character.equipmentInfos) {
					uint	equipmentID = info.equipmentID.value;
					if (equipmentID == Defines.InvalidID)
						continue;
					for (int i = 0; i < Table.EquipmentTable.GetEquipmentForceNum(equipmentID); i++)
						list.Add(Table.EquipmentTable.GetEquipmentForceID(equipmentID, i));
				}
			}
			return list.ToArray();
		}
		#endregion Skill

		#region Texture
		public UIAtlas	GetBodyAtlas()			{ return _atlas; }
		/// <summary>
		/// The same graphic ID string as the icon sprite name, with "body" appended.
		/// </summary>
		public string	GetBodySpriteName()		{ return Table.ConvertID.ToString(Table.CharaTable.GetCharaGraphicID(GetCharaID())) + "body"; }

		void	LoadTextureEndCallback(UIAtlas atlas, uint tableID)
		{
			// Also stores the atlas, so GetBodyAtlas works when the load finished after
			// SetCharacter.
			_atlas = atlas;
			_charaSprite.atlas = atlas;
			_charaSprite.spriteName = Table.ConvertID.ToString(tableID);
		}
		#endregion Texture

		#region Touch
		/// <summary>
		/// NGUI sends true on touch down and false on release. A release fires Taped only if no
		/// long press happened since the matching press.
		/// </summary>
		void	OnPress(bool down)
		{
			if (down) {
				_longPressed = false;
			} else if (!_longPressed) {
				if (Taped != null)
					Taped(this);
			}
		}

		void	OnLongPressCallback()
		{
			// Marks the touch so the coming release is not also reported as a tap.
			_longPressed = true;
			if (LongTouched != null)
				LongTouched(this);
		}

		/// <summary>
		/// Named as the release target in Awake. Release itself is handled by OnPress.
		/// </summary>
		void	OnLongPressReleaseCallback()
		{
		}
		#endregion Touch
	}
}
