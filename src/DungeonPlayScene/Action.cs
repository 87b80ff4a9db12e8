/*
 * Base class for one dungeon action: it records what caused the action (a character, an item ID, a
 * monster, a party buff or a monster buff), what it targets and the numbers it produced, and gives
 * subclasses shared helpers. A child action built from a parent copies the parent's owner and
 * shares its root, so every step of a nested chain points back to one origin. Damage is prepared
 * in a nested DamageParameter through SetDamage, then resolved with IsHit, IsCritical and
 * GetDamage. PutSituationMessage fetches a message template by partsID, fills its bracketed tokens
 * from the target and result properties of this action, and posts the text to DungeonCore, so
 * those properties must be set before the message is put. The targeting helpers turn party,
 * monster and square target kinds into arrays, each optionally narrowed by a callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Game;
using MinoType;
using Evlalin;
using Table;

namespace DungeonPlayScene
{
    public class Action : ICloneable
    {
	    public enum ActionType
	    {
		    Common,     //共通
		    System,     //システム
		    Normal,     //通常行動
		    CharaSkill,     //キャラクタースキル
		    MonsterSkill,     //モンスタースキル
		    PartyBuff,     //パーティバフ
		    MonsterBuff,     //モンスターフェバリット
		    Effect,     //エフェクト
		    Utility,     //ユーティリティ
		    Unknown,     //不明（アイテムのスキル）
	    };

	    public struct EffectResourceData
	    {
		    public string effectFileName;
		    public int effectMax;
		    public EffectResourceData(string effectFileName, int effectMax)
		    {
				this.effectFileName = effectFileName;
			    this.effectMax = effectMax;
		    }
	    }

        /// <summary>
        /// A board square as column and row, with (0,0) from the default constructor.
        /// GetAllFloorPosition creates them with col 0–4 and row 0–5; the values are stored through
        /// ValueInt fields rather than plain ints.
        /// </summary>
        public class FloorPosition
        {
            ValueInt _col;
            ValueInt _row;
            public int col { get { return _col.value; } set { _col.value = value; } }
            public int row { get { return _row.value; } set { _row.value = value; } }
            public FloorPosition() { col = 0; row = 0; }
            public FloorPosition(int col, int row) { this.col = col; this.row = row; }
        }

        /// <summary>
        /// Every other constructor chains here. The action starts successful, is its own root, has
        /// no owner (Defines.InvalidID marks "no item") and gets a fresh DamageParameter. beforeHP
        /// takes the party HP from DungeonCore.Instance at construction time, so
        /// DungeonCore.Instance and its player must already exist when any action is built.
        /// </summary>
        public Action(uint partsID, ActionType actionType)
        {
            DungeonCore core = DungeonCore.Instance;
            this.partsID = partsID;
            this.actionType = actionType;
            success = true;
            rootAction = this;
            ownerCharacter = null;
            ownerItemID = Defines.InvalidID;
            ownerMonster = null;
            ownerPartyBuff = null;
            ownerMonsterBuff = null;
            damage = new DamageParameter();
            beforeHP = core.player.GetHP();
        }
        /// <summary>
        /// Each owner overload sets exactly one owner field after the base constructor has cleared
        /// them all. GetInterruptSource and the message tokens read whichever owner is set.
        /// </summary>
        public Action(uint partsID, Character owner, ActionType actionType = ActionType.CharaSkill) : this(partsID, actionType)
        {
            ownerCharacter = owner;
        }
        /// <summary>
        /// The uint overload takes an item ID as the owner, not a parts ID, yet it still defaults
        /// to ActionType.CharaSkill.
        /// </summary>
        public Action(uint partsID, uint owner, ActionType actionType = ActionType.CharaSkill) : this(partsID, actionType)
        {
            ownerItemID = owner;
        }
        public Action(uint partsID, Monster owner, ActionType actionType = ActionType.MonsterSkill) : this(partsID, actionType)
        {
            ownerMonster = owner;
        }
        public Action(uint partsID, PartyBuffBase owner, ActionType actionType = ActionType.PartyBuff) : this(partsID, actionType)
        {
            ownerPartyBuff = owner;
        }
        public Action(uint partsID, MonsterBuffBase owner, ActionType actionType = ActionType.MonsterBuff) : this(partsID, actionType)
        {
            ownerMonsterBuff = owner;
        }
        /// <summary>
        /// Creates a child step of an existing action. It reuses the parent's partsID and stores
        /// the parent as parentAction. It takes the parent's rootAction as its own, so a chain of
        /// any depth points at the first action. Only the first owner found on the parent is
        /// copied, checked in this order: character, item, monster, party buff, monster buff.
        /// </summary>
        public Action(Action action, ActionType actionType) : this(action.partsID, actionType)
        {
            parentAction = action;
            rootAction = action.rootAction;
            if (action.ownerCharacter != null)
            {
                ownerCharacter = action.ownerCharacter;
            }
            else if (action.ownerItemID != Defines.InvalidID)
            {
                ownerItemID = action.ownerItemID;
            }
            else if (action.ownerMonster != null)
            {
                ownerMonster = action.ownerMonster;
            }
            else if (action.ownerPartyBuff != null)
            {
                ownerPartyBuff = action.ownerPartyBuff;
            }
            else if (action.ownerMonsterBuff != null)
            {
                ownerMonsterBuff = action.ownerMonsterBuff;
            }
        }
        public uint partsID { get; private set; }
        public ActionType actionType { get; private set; }
        /// <summary>
        /// Assign this before targetMonster, because the targetMonster setter records monsters in
        /// this set's list only while actionSet is non-null.
        /// </summary>
        public ActionManager.ActionSet actionSet { get; set; }
        public bool success { get; set; }
	    public Action parentAction { get; private set; }
	    public Action rootAction { get; private set; }

	    public Character ownerCharacter { get; private set; }
        public uint ownerItemID { get; private set; }
        public Monster ownerMonster { get; private set; }
        public MonsterBuffBase ownerMonsterBuff { get; private set; }
        public PartyBuffBase ownerPartyBuff { get; private set; }

        public Character targetCharacter { get; protected set; }
        private Monster _targetMonster;
        /// <summary>
        /// Besides storing the value, the setter adds each new non-null target to
        /// actionSet._beforeTargetMonsterList. Find guards against duplicates, so setting the same
        /// monster twice records it once.
        /// </summary>
        public Monster targetMonster { get { return _targetMonster; } protected set { 
            _targetMonster = value;
            if (_targetMonster != null && actionSet != null &&
                actionSet._beforeTargetMonsterList.Find(monster => monster == _targetMonster) == null)
            {
                actionSet._beforeTargetMonsterList.Add(_targetMonster);
            }
        } }
        /// <summary>
        /// This list is separate from the action set's list. GetMonsterTargets passes it to
        /// List.AddRange for TargetMonsterAllOfBeforeSkillParts, and AddRange throws on null, so
        /// assign it before that target kind is used.
        /// </summary>
        public List<Monster> beforeTargetMonsterList { get; set; }
        public uint targetMonsterID { get; protected set; }
        public Panel targetPanel { get; protected set; }
        public Ingredient targetIngredient { get; protected set; }
        public uint targetIngredientID { get; protected set; }
        public Gold targetGold { get; protected set; }
        public Equipment targetEquipment { get; protected set; }
        public Cookware targetCookware { get; protected set; }
        public Item targetItem { get; protected set; }
        public uint targetItemID { get; protected set; }
        public Stairs targetStairs { get; protected set; }
        public ReturnCircle targetReturnCircle { get; protected set; }
        public BuffBase targetBuff { get; protected set; }
        public uint targetBuffID { get; protected set; }
        public float targetBuffParameter { get; set; }
        /// <summary>
        /// The numbered buff ID and parameter pairs feed only the numbered buff-name and buff-value
        /// tokens in PutSituationMessage.
        /// </summary>
        public uint targetBuffID1 { get; protected set; }
        public float targetBuffParameter1 { get; set; }
        public uint targetBuffID2 { get; protected set; }
        public float targetBuffParameter2 { get; set; }
        public int targetFloor { get; protected set; }

        public DamageParameter damage { get; private set; }
        /// <summary>
        /// This is the party HP at construction, not when the action runs, so it reflects the state
        /// before any of this action's effects.
        /// </summary>
        public int beforeHP { get; private set; }
        public int healPoint { get; protected set; }
        public int healRate { get; protected set; }
        public int addMaxHP { get; protected set; }
        public int addAttack { get; protected set; }
        public int addDefense { get; protected set; }
        public float addHitRate { get; protected set; }
        public float addAvoidance { get; protected set; }
        public float addDamageRate { get; protected set; }
        public int addSkillCharge { get; protected set; }
        public int addSkillStock { get; protected set; }
        public int addPowerUp { get; protected set; }
        public int addComboBonus { get; protected set; }
        public float multiComboBonus { get; protected set; }
        public int relieveBuffParamater { get; protected set; }
	    public int gotSoulNum { get; protected set; }

        public int loopCount { get; protected set; }

	    /// <summary>
	    /// Holds the inputs for one hit. SetDamage resets every field, then the caller adjusts the
	    /// multipliers and flags before IsHit, IsCritical and GetDamage read them. Because
	    /// SetDamage wipes everything, any adjustments made before a second SetDamage call are
	    /// lost.
	    /// </summary>
	    public class DamageParameter
	    {
		    public int damage;
		    public float damageMultiAdd;
		    public float damageMultiMulti;
		    public int damegeAdd;
		    public float damageTotalMulti;
		    public float damageTotalMultiGuard;
		    public bool damage0;		// ダメージ0
		    public float criticalRate;
		    public float hitRate;
		    public bool hitRate0;		// 命中0
		    public float avoidanceRate;
	        public ElementType attackElementType;
	        /// <summary>
	        /// One resistance multiplier per element, indexed by (int)ElementType. SetDamage fills
	        /// each entry with 1, and the monster overload then replaces the entries with table
	        /// values.
	        /// </summary>
	        public ValueFloat[] elementsResist = new ValueFloat[7];
		    /// <summary>
		    /// Every SetDamage call puts this back to 9999; only the four-argument overload leaves
		    /// a lower cap in place.
		    /// </summary>
		    public int damageLimit = 9999;	// SetDamageで指定したダメージ上限

		    // 最終ダメージ
		    public int lastDamage { get; set; }
		    /// <summary>
		    /// Returns the resistance for the current attack element, which is the same factor
		    /// GetDamage multiplies in.
		    /// </summary>
		    public float elementResist {
				get {
					return elementsResist[(int)attackElementType].value;
				}
	        }

		    /// <summary>
		    /// Also caps the damage GetDamage gives at damageLimit.
		    /// </summary>
		    public void SetDamage(int damage,ElementType attackElement,Monster monster,int damageLimit)
		    {
                // The call must come before the assignment. The inner overloads reset damageLimit
                // to 9999, which would otherwise overwrite the cap requested here.
                SetDamage(damage, attackElement, monster);
                this.damageLimit = damageLimit;
		    }

		    public void SetDamage(int damage,ElementType attackElement,Monster monster)
		    {
                // The reset runs first and sets every resistance to 1; the loop then overwrites
                // each slot with the monster's table value. monster must be non-null.
                SetDamage(damage, attackElement);

                // Walks ElementType values from None up to the array length of 7, so the enum
                // values are used directly as array indices.
                for (var type = ElementType.None; (int)type < elementsResist.Length; type++)
                {
                    elementsResist[(int)type].value = MonsterTable.GetElementResistance(monster.GetMonsterID(), type);
                }
		    }

		    public void SetDamage(int damage,ElementType attackElement = ElementType.None)
		    {
			    this.damage = damage;

			    // 計算なしの時は1倍にしてある
			    damageMultiAdd = 1.0f;
			    damageMultiMulti = 1.0f;
			    damegeAdd = 0;
			    damageTotalMulti = 1.0f;
			    damageTotalMultiGuard = 1.0f;
			    damage0 = false;
			    criticalRate = 0;
			    hitRate = 0;
			    hitRate0 = false;
			    avoidanceRate = 0;
                attackElementType = attackElement;

			    for (int i = 0; i < elementsResist.Length; ++i)
			    {
                    // Each slot gets a new ValueFloat of 1, so resistance stays neutral unless a
                    // monster overload replaces it.
                    elementsResist[i] = new ValueFloat(1f);
			    }

			    lastDamage = 0;
			    damageLimit = 9999;
		    }

		    /// <summary>
		    /// Gives non-critical damage with the default cap of 9999; the result is still limited
		    /// by damageLimit.
		    /// </summary>
		    public int GetDamage()
		    {
			    return GetDamage(false);
		    }

		    // 各パラメータを合わせてダメージを取得する
		    public int GetDamage(bool critical,int damageMax = 9999)
		    {
			    // damage0 forces a result of 0 and skips the minimum of 1 that the normal path
			    // applies; lastDamage is still updated.
			    if (damage0)
			    {
				    lastDamage = 0;
			    }
			    else
			    {
				    float dmg = damage;

				    if (critical)
				    {
					    dmg = dmg  * 2f; 
				    }
				    // The guard multiplier is floored at 0.2, so guarding alone can cut damage to
				    // no less than a fifth and never to zero.
				    dmg = (dmg * damageMultiAdd * damageMultiMulti + damegeAdd) * damageTotalMulti * Mathf.Max(damageTotalMultiGuard,0.2f);
				    dmg = dmg * elementsResist[(int)attackElementType].value;

				    // The cast truncates before clamping, so 1.9 becomes 1. The stored value is
				    // what the dealt- and received-damage message tokens show.
				    lastDamage = (int)dmg;

				    // 最低ダメージ1、最大値指定
				    lastDamage = Evlalin.Parameter.MinMax(lastDamage, 1, Mathf.Min(damageMax, damageLimit));
			    }

			    return lastDamage;
		    }

		    // 攻撃が当たるか
		    public bool IsHit(float baseHitRate,float baseAvoidanceRate,float maxAvoidanceRate = 50.0f)
		    {
			    // hitRate0 forces a miss whatever the rates are.
			    if (hitRate0) return false;

			    if(((int)UnityEngine.Random.Range(0,100) + (int)UnityEngine.Random.Range(0,100)) / 2 < baseHitRate + hitRate - Mathf.Min(baseAvoidanceRate + avoidanceRate,maxAvoidanceRate))
			    {
				    return true;
			    }
			    else
			    {
				    return false;
			    }
		    }

		    /// <summary>
		    /// The integer Random.Range(0,100) yields 0–99, so a total rate of 25 is a 25-in-100
		    /// chance. A total of 100 or more always crits, and 0 or less never does.
		    /// </summary>
		    public bool IsCritical(float baseCriticalRate)
		    {
			    if (UnityEngine.Random.Range(0,100) < baseCriticalRate + criticalRate)
			    {
				    return true;
			    }
			    else
			    {
				    return false;
			    }
		    }
	    }

	    /// <summary>
	    /// MemberwiseClone shares every reference (owners, targets, parent, root and actionSet)
	    /// with the original. Only damage is replaced, with a new DamageParameter that has not been
	    /// through SetDamage, so no damage values carry into the copy.
	    /// </summary>
	    public virtual object Clone()
        {
            Action clone = (Action)MemberwiseClone();
            clone.damage = new DamageParameter();
            return clone;
	    }

	    /// <summary>
	    /// These are the defaults for an action with no per-frame work: it never asks for another
	    /// update and reports itself finished at once.
	    /// </summary>
	    public virtual bool Update()
	    {
		    return false;
	    }

	    public virtual bool IsEnd()
	    {
		    return true;
	    }


        /// <summary>
        /// The callbacks below are filters used by the target helpers; each returns true to keep a
        /// candidate.
        /// </summary>
        protected delegate bool CheckFloorPositionTargetCallback(int col, int row);
        public delegate bool CheckPartyTargetCallback(Character character);
        public delegate bool CheckMonsterTargetCallback(Monster monster);
        public delegate bool CheckSquareTargetCallback(FloorPosition square);

	    /// <summary>
	    /// Only RequestCancel sets this flag and nothing clears it, so a cancelled action stays
	    /// cancelled, and so do clones made afterwards.
	    /// </summary>
	    bool _requestedCancel = false;

	    /// <summary>
	    /// Also marks the action as failed, so success reads false after a cancel.
	    /// </summary>
	    public virtual void RequestCancel()
	    {
		    _requestedCancel = true;
		    success = false;
	    }

	    public bool IsCancel()
	    {
		    return _requestedCancel;
	    }

	    /// <summary>
	    /// The constructors set at most one owner, so the check order only matters when none is
	    /// set; that case falls through to PlayerNormalAction.
	    /// </summary>
	    public InterruptSource GetInterruptSource()
	    {
		    if (ownerCharacter != null)
		    {
			    return InterruptSource.CharaSkill;
		    }
            else if (ownerItemID != Defines.InvalidID)
            {
                return InterruptSource.Item;
            }
		    else if (ownerMonster != null)
		    {
			    // A monster action without a parts ID is its normal action rather than a skill.
			    if (partsID == Defines.InvalidID)
			    {
				    return InterruptSource.MonsterNormalAction;
			    }
			    else
			    {
				    return InterruptSource.MonsterSkill;
			    }
		    }
		    else if (ownerMonsterBuff != null)
		    {
			    return ownerMonsterBuff.GetInterruptSource();
		    }
		    else if (ownerPartyBuff != null)
		    {
			    return ownerPartyBuff.GetInterruptSource();
		    }
		    else
		    {
			    return InterruptSource.PlayerNormalAction;
		    }
	    }

	    //---------------------------------------
	    public void PutSituationMessage(CommonProgramText.LogMessage messageIndex)
	    {
		    DungeonCore core = DungeonCore.Instance;
		    PutSituationMessage(core.situationMessageText.GetText((uint)messageIndex));
	    }
	    public void PutExSituationMessage(CommonProgramText.ExLogMessage messageIndex)
	    {
		    DungeonCore core = DungeonCore.Instance;
		    PutSituationMessage(core.exSituationMessageText.GetText((uint)messageIndex));
	    }
	    public void PutSituationMessage()
	    {
		    // Uses the template at index 0 of this action's parts entry.
		    PutSituationMessage(0);
	    }
	    /// <summary>
	    /// Picks the parts table by the kind of ID that partsID is. For any other ID kind, text
	    /// stays empty and an empty string is still passed on and posted.
	    /// </summary>
	    public void PutSituationMessage(int messageIndex)
	    {
		    string text = string.Empty;

            switch (ConvertID.GetIDType(partsID))
			{
            case IDType.CharaSkillPartsID:
				text = CharaSkillPartsTable.GetSituationMessage(partsID,messageIndex);
				break;
            case IDType.MonsterSkillPartsID:
				text = MonsterSkillPartsTable.GetSituationMessage(partsID,messageIndex);
				break;
            case IDType.PartyBuffPartsID:
				text = PartyBuffPartsTable.GetSituationMessage(partsID,messageIndex);
				break;
            case IDType.MonsterBuffPartsID:
				text = MonsterBuffPartsTable.GetSituationMessage(partsID,messageIndex);
				break;
			}

			PutSituationMessage(text);
	    }

	    /// <summary>
	    /// Copies the template piece by piece: the literal text before each bracketed token is
	    /// kept, the token is replaced by its value, and the tail after the last token is appended.
	    /// Example: "A[x]B" with an unrecognised [x] stays "A[x]B". A recognised token whose source
	    /// is not set yields "AB", because str stays null.
	    /// </summary>
	    public void PutSituationMessage(string message)
	    {
		    DungeonCore core = DungeonCore.Instance;

		    // ストーリー用コードを取得
		    MatchCollection matches = Regex.Matches(message,@"\[[^\]]+\]", RegexOptions.Multiline);

		    string newText = string.Empty;
		    int lastMatchEnd = 0;
			foreach(Match m in matches)
			{
				// m.Index - lastMatchEnd is the length of the literal text between the previous
				// token and this one.
				newText += message.Substring(lastMatchEnd, m.Index - lastMatchEnd);

				// If str is still null after the switch, nothing is appended, so a token with no
				// available value disappears from the output.
				string str = null;

				switch(m.Value)
				{
				case "[取得食材名]":
				case "[ドロップ食材名]":
				case "[消去食材名]":
					if (targetIngredient != null)
					{
						str = IngredientTable.GetName(targetIngredient.GetIngredientID());
					}
					break;
				case "[奪われた食材名]":
					if (targetIngredientID != Defines.InvalidID)
					{
						str = IngredientTable.GetName(targetIngredientID);
					}
					break;
				case "[取得ゴールド金額]":
					if (targetGold != null)
					{
						int gold = targetGold.GetGold();
						str = gold.ToString();
					}
					break;
				case "[取得装備品名]":
				case "[ドロップ装備品名]":
					if (targetEquipment != null)
					{
						str = EquipmentTable.GetName(targetEquipment.GetEquipmentID());
					}
					break;
				case "[取得調理器具名]":
					if (targetCookware != null)
					{
						str = CookwareTable.GetName(targetCookware.GetCookwareID());
					}
					break;
				case "[対象アイテム名]":
				case "[取得アイテム名]":
				case "[ドロップアイテム名]":
				case "[消去アイテム名]":
					// An explicit item ID takes priority over the item object.
					if (targetItemID != Defines.InvalidID)
					{
						str = ItemTable.GetName(targetItemID);
					}
					else if (targetItem != null)
					{
						str = ItemTable.GetName(targetItem.GetItemID());
					}
					break;
				case "[使用アイテム名]":
					if (ownerItemID != Defines.InvalidID)
					{
						str = ItemTable.GetName(ownerItemID);
					}
					break;
				case "[擬態食材名]":
					if (targetMonster != null && targetMonster.GetMimicryIngredientID() != Defines.InvalidID)
					{
						str = IngredientTable.GetName(targetMonster.GetMimicryIngredientID());
					}
					break;
				case "[擬態アイテム名]":
					if (targetMonster != null && targetMonster.GetMimicryItemID() != Defines.InvalidID)
					{
						str = ItemTable.GetName(targetMonster.GetMimicryItemID());
					}
					break;
				case "[出現モンスター名]":
				case "[対象モンスター名]":
					// An explicit monster ID takes priority over the targetMonster object.
					if (targetMonsterID != Defines.InvalidID)
					{
						str = MonsterTable.GetName(targetMonsterID);
					}
					else if (targetMonster != null)
					{
						str = MonsterTable.GetName(targetMonster.GetMonsterID());
					}
					break;
				case "[行動モンスター名]":
				case "[使用モンスター名]":
					// The monster buff's host monster takes priority over ownerMonster;
					// hostMonster must be set when a monster buff owns the action.
					if (ownerMonsterBuff != null)
					{
						str = MonsterTable.GetName(ownerMonsterBuff.hostMonster.GetMonsterID());
					}
					else if (ownerMonster)
					{
						str = MonsterTable.GetName(ownerMonster.GetMonsterID());
					}
					break;
				case "[対象キャラクター名]":
				case "[パワーアップキャラクター名]":
					if (targetCharacter != null)
					{
						str = CharaTable.GetName(targetCharacter.GetCharaID());
					}
					break;
				case "[使用キャラクター名]":
					if (ownerCharacter != null)
					{
						str = CharaTable.GetName(ownerCharacter.GetCharaID());
					}
					break;
				case "[発動スキル名]":
					if (ownerCharacter != null)
					{
						str = CharaSkillTable.GetName(ownerCharacter.GetSkillID());
					}
					break;
				case "[対象スキル名]":
					if (targetCharacter != null)
					{
						str = CharaSkillTable.GetName(targetCharacter.GetSkillID());
					}
					break;
				case "[発動オートスキル名]":
				case "[発動追加効果名]":
				case "[発動ソース名]":
				case "[発動装備品名]":
					if (ownerPartyBuff != null)
					{
						// A party buff that comes from equipment shows the equipment's name; any
						// other party buff shows its own name.
						if (ownerPartyBuff.hostEquipmentID == Defines.InvalidID)
						{
							str = ownerPartyBuff.GetName();
						}
						else 
						{
							str = EquipmentTable.GetName(ownerPartyBuff.hostEquipmentID);
						}
					}
					else if (ownerMonsterBuff != null)
					{
						str = ownerMonsterBuff.GetName();
					}
					break;
				case "[発動回数]":
				case "[パネル配置枚数]":
				case "[パネル透明化枚数]":
					str = this.loopCount.ToString();
					break;
				case "[発動追加効果効果値]":
					if (ownerPartyBuff != null)
					{
						str = ownerPartyBuff.parameter.ToString();
					}
					else if (ownerMonsterBuff != null)
					{
						str = ownerMonsterBuff.parameter.ToString();
					}
					break;
				case "[発動モンスキル名]":
					//	ここでは情報が足らない為、別途プログラム側で置き換える
					break;
				case "[与ダメージ値]":
				case "[被ダメージ値]":
					// Uses lastDamage, so GetDamage must have run before the message is put. Dealt
					// and received damage share this one value.
					str = damage.lastDamage.ToString();
					break;
				case "[取得ソウル数]":
				case "[タクティカルボーナス獲得ソウル数]":
					str = gotSoulNum.ToString();
					break;
				case "[到達フロア階数]":
					str = targetFloor.ToString();
					break;
				case "[属性名]":
					if (damage.attackElementType == ElementType.None)
					{
						str = string.Empty;
					}
					else
					{
						// Fills a fixed elementText entry with the element's name as its argument;
						// ElementType.None gives empty text instead.
						str = core.elementText.GetText(7u, false, core.elementText.GetText((uint)damage.attackElementType));
					}
					break;
				case "[付与された追加効果名]":
				case "[付与した追加効果名]":
				case "[対象追加効果名]":
					// A buff object takes priority over targetBuffID.
					if (targetBuff != null)
					{
						str = targetBuff.GetName();
					}
					else if (targetBuffID != Defines.InvalidID)
					{
						str = BuffBase.GetName(targetBuffID);
					}
					break;
				case "[対象追加効果効果値]":
					if (targetBuff != null)
					{
						str = targetBuff.parameter.ToString();
					}
					break;
				case "[追加効果加算値]":
				case "[追加効果軽減値]":
					str = relieveBuffParamater.ToString();
					break;
				case "[付与した追加効果名1]":
					if (targetBuffID1 != Defines.InvalidID)
					{
						str = BuffBase.GetName(targetBuffID1);
					}
					break;
				case "[付与した追加効果効果値1]":
					str = targetBuffParameter1.ToString();
					break;
				case "[付与した追加効果名2]":
					if (targetBuffID2 != Defines.InvalidID)
					{
						str = BuffBase.GetName(targetBuffID2);
					}
					break;
				case "[付与した追加効果効果値2]":
					str = targetBuffParameter2.ToString();
					break;
				case "[パーティHP回復値]":
				case "[パーティHP設定値]":
				case "[モンスターHP回復値]":
					str = healPoint.ToString();
					break;
				case "[フロアコンプリート回復割合]":
					str = healRate.ToString();
					break;
				case "[キャラクター最大HP増加値]":
					str = addMaxHP.ToString();
					break;
				case "[キャラクター攻撃力増加値]":
				case "[キャラクター攻撃力減少値]":
				case "[モンスター攻撃力増加値]":
				case "[モンスター攻撃力減少値]":
					str = addAttack.ToString();
					break;
				case "[キャラクター防御力増加値]":
				case "[キャラクター防御力減少値]":
					str = addDefense.ToString();
					break;
				case "[キャラクター命中率増加値]":
				case "[キャラクター命中率減少値]":
				case "[モンスター命中率増加値]":
				case "[モンスター命中率減少値]":
					str = addHitRate.ToString();
					break;
				case "[キャラクター回避率増加値]":
				case "[キャラクター回避率減少値]":
				case "[モンスター回避率増加値]":
				case "[モンスター回避率減少値]":
					str = addAvoidance.ToString();
					break;
				case "[通常攻撃加算ダメージ割合]":
					str = addDamageRate.ToString();
					break;
				case "[スキルチャージ増加値]":
				case "[スキルチャージ減少値]":
					str = addSkillCharge.ToString();
					break;
				case "[スキルストック増加値]":
				case "[スキルストック減少値]":
					str = addSkillStock.ToString();
					break;
				case "[パワーアップ増加値]":
				case "[パワーアップ減少値]":
					str = addPowerUp.ToString();
					break;
				case "[コンボボーナス加算値]":
				case "[コンボボーナス消費値]":
					str = addComboBonus.ToString();
					break;
				case "[コンボボーナス倍率値]":
					str = multiComboBonus.ToString();
					break;
				case "[パーティ攻撃力]":
					// Read live from the player when the message is put, not stored on the action.
					str = core.player.GetAttack().ToString();
					break;
				case "[効果変数1]":
				{
					// Only actions that are also BuffPartsBase have parameters; for any other
					// action this token is dropped. The parameter index must exist in that array.
					BuffPartsBase buff = this as BuffPartsBase;
					if (buff != null)
					{
						str = buff.parameters[0].ToString();
					}
				}
					break;
				case "[効果変数2]":
				{
					BuffPartsBase buff = this as BuffPartsBase;
					if (buff != null)
					{
						str = buff.parameters[1].ToString();
					}
				}
					break;
				case "[効果変数3]":
				{
					BuffPartsBase buff = this as BuffPartsBase;
					if (buff != null)
					{
						str = buff.parameters[2].ToString();
					}
				}
					break;
				case "[効果変数4]":
				{
					BuffPartsBase buff = this as BuffPartsBase;
					if (buff != null)
					{
						str = buff.parameters[3].ToString();
					}
				}
					break;
				default:
					// Unrecognised tokens are copied back unchanged, brackets included.
					str = m.Value;
					break;
				}

				if (str != null)
				{
					newText += str;
				}

				// Moves past the token so the next literal slice starts after its closing bracket.
				lastMatchEnd = m.Index + m.Length;
			}
			// Appends everything after the last token, or the whole message when there were no
			// tokens.
			newText += message.Substring(lastMatchEnd);

		    core.AddSituationMessage(newText);
	    }

	    //-------------------------------------------

	    // スキルターゲット範囲を取得する
	    public static Character[] GetPartyTargetCharacters( PartyTarget partyTarget, Character playCharacter = null, CheckPartyTargetCallback check = null, bool removeInvalid = true )
	    {
            DungeonCore core = DungeonCore.Instance;

		    List<Character> targetList = new List<Character>();

		    // スキルターゲット範囲を取得
		    switch( partyTarget )
		    {
		    case PartyTarget.SkillPlayer:			// スキル発動プレイヤー自身
			    targetList.Add( playCharacter );
			    break;
		    case PartyTarget.ExceptPlayer:			// スキル発動プレイヤー以外
			    // List.Remove drops only the first matching entry.
			    targetList.AddRange( core.characters );
			    targetList.Remove( playCharacter);
			    break;
		    case PartyTarget.PlayerSidePlayer:	// 左隣、右隣のプレイヤー
                // Neighbours wrap around the party. With four characters, index 0 gets index 3 on
                // the left and index 1 on the right, and index 3 gets 2 and 0. With a single
                // character both sides resolve to that character, so it is listed twice.
                if (playCharacter.GetPartyCharaIndex() >= 1)
                {
                    targetList.Add(core.characters[playCharacter.GetPartyCharaIndex() - 1]);
                }
                else
                {
                    targetList.Add(core.characters[core.characters.Length - 1]);
                }

                if (playCharacter.GetPartyCharaIndex() < core.characters.Length - 1)
                {
                    targetList.Add(core.characters[playCharacter.GetPartyCharaIndex() + 1]);
                }
                else
                {
                    targetList.Add(core.characters[0]);
                }
			    break;
		    case PartyTarget.RundomOne:			// ランダムで1体
		    case PartyTarget.All:					// パーティ全体
			    targetList.AddRange( core.characters );
			    break;

	        // ダブルスキル用の指定
		    case PartyTarget.PlayerRightPlayer:
                if (playCharacter.GetPartyCharaIndex() < core.characters.Length - 1)
                {
                    targetList.Add(core.characters[playCharacter.GetPartyCharaIndex() + 1]);
                }
                else
                {
                    targetList.Add(core.characters[0]);
                }
			    break;
		    case PartyTarget.PlayerLeftPlayer:
                if( playCharacter.GetPartyCharaIndex() >= 1 )
			    {
                    targetList.Add( core.characters[ playCharacter.GetPartyCharaIndex() - 1 ] );
			    }
			    else
			    {
                    targetList.Add( core.characters[core.characters.Length - 1] );
			    }
			    break;
		    }

		    // 不正リストから除外
            if (removeInvalid)
            {
                // Removes characters whose ID is Defines.InvalidID; this runs before check, so
                // check never sees them.
                targetList.RemoveAll(IsInvalid);
            }

		    // チェック関数
		    if( check != null )
		    {
			    targetList.RemoveAll(character => check( character ) == false);
		    }

		    switch( partyTarget )
		    {
		    case PartyTarget.SkillPlayer:
            case PartyTarget.ExceptPlayer:
            case PartyTarget.PlayerSidePlayer:
            case PartyTarget.PlayerRightPlayer:
            case PartyTarget.PlayerLeftPlayer:
			    break;
		    case PartyTarget.RundomOne:								// ランダムで1人が対象
			    // An empty list stays empty rather than failing.
			    if(targetList.Count > 0)
			    {
                    Character character = targetList[UnityEngine.Random.Range(0, targetList.Count)];
				    targetList.Clear();
                    targetList.Add(character);
			    }
			    break;
		    case PartyTarget.All:										// パーティ全体が対象
			    break;
		    }

		    return targetList.ToArray();
	    }

		/// <summary>
		/// An instance method, because the owner-based kinds read this action's owner fields.
		/// Candidates are gathered and filtered by check; for the random kinds, one is then picked
		/// from what remains.
		/// </summary>
		public Monster[] GetMonsterTargets(MonsterTarget monsterTarget, CheckMonsterTargetCallback check = null)
		{
			DungeonCore core = DungeonCore.Instance;

			List<Monster> targetList = new List<Monster>();

			switch (monsterTarget)
			{
			// フロア上の見えるモンスター全員
			case MonsterTarget.VisibleAll:
			case MonsterTarget.RandomVisibleOne:
				targetList.AddRange(core.monsterManager.GetLocatableTargetObjects());
				break;
			// 使用者(自身)
			case MonsterTarget.SkillPlayer:
				if (ownerMonster != null)
				{
					targetList.Add(ownerMonster);
				}
				else if (ownerMonsterBuff != null && ownerMonsterBuff.hostMonster != null)
				{
					targetList.Add(ownerMonsterBuff.hostMonster);
				}
				break;
			// タイミング(プレイヤーから直接攻撃を受けたとき)を受けたモンスター
			case MonsterTarget.TimingTarget:
				break;
			// 使用者以外
			case MonsterTarget.ExceptPlayer:
			case MonsterTarget.RandomExceptPlayerOne:
				// owner stays null when the action has neither an owning monster nor a hosted
				// monster buff; the filter then excludes no monster.
				Monster owner = null;
				if (ownerMonster != null)
				{
					owner = ownerMonster;
				}
				else if (ownerMonsterBuff != null && ownerMonsterBuff.hostMonster != null)
				{
					owner = ownerMonsterBuff.hostMonster;
				}
				targetList.AddRange(core.monsterManager.GetLocatableTargetObjects(monster => monster != owner));
				break;
			// スキルのパーツシーケンスが始まる前のターゲット
			case MonsterTarget.TargetMonsterAllOfBeforeSkillParts:
				targetList.AddRange(beforeTargetMonsterList);
				break;
			}

			// チェック関数
			if( check != null )
			{
                targetList.RemoveAll(monster => check(monster) == false);
			}

			switch( monsterTarget )
			{
			case MonsterTarget.VisibleAll:
				break;
			case MonsterTarget.RandomVisibleOne:
			case MonsterTarget.RandomExceptPlayerOne:
				if(targetList.Count > 0)
				{
					Monster monster = targetList[UnityEngine.Random.Range(0, targetList.Count)];
					targetList.Clear();
					targetList.Add(monster);
				}
				break;
			case MonsterTarget.SkillPlayer:
			case MonsterTarget.TimingTarget:
			case MonsterTarget.ExceptPlayer:
            case MonsterTarget.TargetMonsterAllOfBeforeSkillParts:
				break;
			}

			return targetList.ToArray();
		}

		/// <summary>
		/// Squares come from two sources: predicate scans of the 5×6 board through
		/// GetAllFloorPosition, or object lists whose col and row become FloorPosition values.
		/// Squares holding a fixed panel are then removed in every case before check runs, so check
		/// never sees them.
		/// </summary>
		public FloorPosition[] GetSquareTargets(SquareTarget squareTarget, CheckSquareTargetCallback check = null)
		{
            DungeonCore core = DungeonCore.Instance;

            List<FloorPosition> targetList = new List<FloorPosition>();

            FloorObject[] targetArray = null;

            switch (squareTarget)
            {
            case SquareTarget.All:
                targetList.AddRange(GetAllFloorPosition());
                break;

            /**-選出した対象の座標パネルにある、パネルやアイテムを操作できます。-**/
            case SquareTarget.Monster:
                targetArray = core.monsterManager.GetLocatableObjects();
                break;
            case SquareTarget.StairsOrReturnCircle:
                targetList.AddRange(GetAllFloorPosition((int col, int row) => { 
                    return core.stairsManager[col,row] != null || core.returnCircleManager[col,row] != null; 
                }));
                break;
            case SquareTarget.Item:
                targetArray = core.itemManager.GetLocatableObjects();
                break;
            case SquareTarget.Ingredient:
                targetArray = core.ingredientManager.GetLocatableObjects();
                break;
            case SquareTarget.Gold:
                targetArray = core.goldManager.GetLocatableObjects();
                break;

            /**-モンスターがいるパネルを操作できます。-**/
            case SquareTarget.SameMonster:
                // Keeps squares of monsters that share the owner's monster ID. With a monster-buff
                // owner, hostMonster is read without a null check, so it must be set.
                uint monsterID = Defines.InvalidID;
                // ベースに所有してるモンスター
                if (ownerMonster != null)
                {
                    monsterID = ownerMonster.GetMonsterID();
                }
                else if (ownerMonsterBuff != null)
                {
                    monsterID = ownerMonsterBuff.hostMonster.GetMonsterID();
                }
                targetArray = core.monsterManager.GetLocatableObjects(monster => (monster.GetMonsterID() == monsterID));
                break;
            case SquareTarget.NoMonster:
                targetList.AddRange(GetAllFloorPosition((int col, int row) =>
                {
                    return core.monsterManager[col, row] == null;
                }));
                break;

            /**-その他のパネル-**/
            case SquareTarget.Stairs:
                targetList.AddRange(GetAllFloorPosition((int col, int row) =>
                {
                    return core.stairsManager[col, row] != null;
                }));
                break;
            case SquareTarget.ReturnCircle:
                targetList.AddRange(GetAllFloorPosition((int col, int row) =>
                {
                    return core.returnCircleManager[col, row] != null;
                }));
                break;
            case SquareTarget.Empty:
                targetList.AddRange(GetAllFloorPosition((int col, int row) =>
                {
                    return (core.floorManager.GetFloorObjectType(col, row) == Defines.FloorObjectManagerType.None);
                }));
                break;
            case SquareTarget.FeverMonster:
                // Keeps monsters whose debuff list holds a buff with this fixed ID.
                targetArray = core.monsterManager.GetLocatableObjects(monster =>
                {
                    return monster.debuffList.Find(buff => buff.buffID == 1400006u) != null; 
                });
                break;
            }

            // Only the object-based kinds set targetArray; the scan-based kinds fill targetList
            // directly and leave it null.
            if (targetArray != null)
            {
                foreach (var item in targetArray)
                {
                    targetList.Add(new FloorPosition(item.col, item.row));
                }
            }

            // フロア固定オブジェクトを除外
            targetList.RemoveAll(square => core.fixedPanelManager[square.col, square.row] != null);

            // チェック関数
            if (check != null)
            {
                targetList.RemoveAll(square => check(square) == false);
            }

			return targetList.ToArray();
		}

        private static bool IsInvalid(Character character)
        {
            return character.GetCharaID() == Defines.InvalidID;
        }

        /// <summary>
        /// Returns true when every value equals baseValue. An empty dictionary also gives true,
        /// because the loop never runs. Example: {a:3, b:3} is true for 3 and false for 4.
        /// </summary>
        protected static bool IsSameValue<KeyType>(Dictionary<KeyType, int> list, int baseValue)
        {
            foreach (var value in list.Values)
            {
                if (baseValue != value)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Scans rows 0–5 in the outer loop and columns 0–4 in the inner loop, so results come in
        /// row order: (0,0), (1,0) … (4,0), (0,1) and so on, 30 squares at most.
        /// </summary>
        protected static FloorPosition[] GetAllFloorPosition(CheckFloorPositionTargetCallback check = null)
        {
            List<FloorPosition> list = new List<FloorPosition>();

            for (int row = 0; row < 6; ++row)
            {
                for (int col = 0; col < 5; ++col)
                {
                    if (check == null || check(col,row))
                    {
                            list.Add(new FloorPosition(col, row));
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// comparisonNum is the left operand. OrOver is true when parameter is at least
        /// comparisonNum, and Over when parameter is greater. Example: with comparisonNum 3 and
        /// parameter 3, OrOver is true and Over is false. Ignore always passes, and a condition
        /// outside the listed ones fails.
        /// </summary>
        protected static bool CheckComparisonCondition(NumComparisonCondition comparison,float comparisonNum, float parameter)
        {
            switch (comparison)
            {
            case NumComparisonCondition.Ignore:
                return true;
            case NumComparisonCondition.Equal:
                return comparisonNum == parameter;
            case NumComparisonCondition.NotEqual:
                return comparisonNum != parameter;
            case NumComparisonCondition.OrOver:
                return comparisonNum <= parameter;
            case NumComparisonCondition.OrLess:
                return comparisonNum >= parameter;
            case NumComparisonCondition.Over:
                return comparisonNum < parameter;
            case NumComparisonCondition.Less:
                return comparisonNum > parameter;
            }

            return false;
        }
    }
}
