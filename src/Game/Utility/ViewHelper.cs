/*
 * Fills a helper-character panel from one HelperCharaInfo record and keeps its last-login label
 * current. Set copies the record into labels, icons, rarity stars, skill and stat text, auto-skill
 * and equipment slots, the friend mark and the solche sprite. It builds a Character from the same
 * record to get the skill charge count and battle parameters. It then stores the login time and
 * calls SetLoginTime, which writes relative-time text and picks a refresh interval. Update does
 * nothing until Set has run, then calls SetLoginTime again each time that interval has passed in
 * real time. SetSelectObject toggles a separate group of objects and does not depend on Set.
 */
using Evlalin;
using Backup;
using Table;
using MinoType;
using Game.Prefab;
using System;
using UnityEngine;

namespace Game.Utility
{
    //助っ人表示用
    public class ViewHelper : MonoBehaviour
    {
        /// <summary>
        /// Login time of the shown helper; SetLoginTime measures the relative text and the refresh
        /// interval against it.
        /// </summary>
        DateTime _lastLoginTime;
        /// <summary>
        /// Value of realtimeSinceStartup when the login label was last written; Update measures
        /// elapsed time from here.
        /// </summary>
        float _startTime;
        /// <summary>
        /// Seconds that must pass after _startTime before Update rewrites the login label, either
        /// 59 or 3599.
        /// </summary>
        float _refreshTime; 
        /// <summary>
        /// Stays false until Set finishes, so Update never formats a login time that was not
        /// assigned.
        /// </summary>
        bool _bSetData = false;

        [Tooltip("ユーザー名表示用")]
        [SerializeField]
        public UILabel _labelName;
        [Tooltip("ログイン時間表示用")]
        [SerializeField]
        public UILabel _labelLoginTime;
        [Tooltip("キャラクタアイコン")]
        [SerializeField]
        public IconChara _iconChara;
        [Tooltip("レアリティ表示用Prefab")]
        [SerializeField]
        public GameObject _rarityStar;
        [Tooltip("キャラクタレベル表示スクリプト")]
        [SerializeField]
        public LabelCharaLevel _scriptCharaLavel;
        [Tooltip("スキル名")]
        [SerializeField]
        public UILabel _labelSkillName;
        [Tooltip("チャージカウント")]
        [SerializeField]
        public UILabel _labelChargeCount;
        [Tooltip("スキル詳細メッセージ")]
        [SerializeField]
        public UILabel _labelSkillText;
        //2014/12/21：必殺技成長タイプ
        [SerializeField]
        [Tooltip("スキル成長種類")]
        public UILabel _labelSkillType;
        [Tooltip("攻撃力")]
        [SerializeField]
        public UILabel _labelParamAttack;
        [Tooltip("防御力")]
        [SerializeField]
        public UILabel _labelParamDefense;
        [Tooltip("ＨＰ")]
        [SerializeField]
        public UILabel _labelParamHp;
        [Tooltip("キャラクタオートスキル一括管理スクリプト")]
        [SerializeField]
        public CharaAutoSkills _charaAutoSkill;
        [Tooltip("装備品一括管理スクリプト")]
        [SerializeField]
        public CharaEquipments _equipment;
        //キャラ必殺技成長タイプ文字列
        public ProgramText _programText;
        public ProgramText _programTextDate;
        [Tooltip("レストランランク")]
        [SerializeField]
        public UILabel _labelRestaurantRank;
        [Tooltip("選択ソルシェ")]
        [SerializeField]
        public UISprite _spriteSolche;

        [Header("●助っ人画面専用")]
        public ReleaseButton _releaseButton;
        public ReleaseButton _buttonCharaIcon;
        public UISprite _spriteFriendMark;
        public BoxCollider _boxCollider;
        public GameObject[] _selectObjects;
        [NonSerialized]
        public int _makeIndex = -1;

        //キャラ必殺技成長タイプ文字列テーブル
        readonly uint[] growthIndexTable = new uint[]{
            0,
            1
        };

        void Start()
		{
		}

        /// <summary>
        /// Reads everything from helperData and the tables; bRealFriend and bGroup only affect
        /// which friend mark sprite is chosen.
        /// </summary>
        public void Set(Backup.BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo helperData, DateTime nowTime, bool bRealFriend = false, bool bGroup = false)
        {
            uint charaID = helperData.charaID.value;
            // Default character icon options, built with false, are used for every helper shown
            // here.
            int[] iconOption = IconChara.Options.Generate(false);

            // Built once so the skill charge count and the battle parameters below come from the
            // same derived character.
            Character BackupCharacter = Character.CreateFromHelperCharaInfo(helperData);

            _labelName.text = helperData.playerName;
            this._iconChara.SetChara(charaID, iconOption);
            CharaRarity rare = Table.CharaTable.GetCharaRarity(charaID);
            this._rarityStar.GetComponent<CharaRarityStar>().SetRarity(rare, CharaRarityStar.Pivot.Center);
            _scriptCharaLavel.Set(charaID, helperData.level.value);

            // The friend mark is optional. Its sprite follows a fixed precedence: real friend,
            // then follow flag, then group, then guest. A followed helper passed with bRealFriend
            // true shows the friend mark, not the follow mark.
            if (_spriteFriendMark != null)
            {
                if (bRealFriend)
                {
                    _spriteFriendMark.spriteName = "helper_select_mark_friend";
                }
                else if (helperData.followFlag)
                {
                    _spriteFriendMark.spriteName = "helper_select_mark_follow";
                }
                else if (bGroup)
                {
                    _spriteFriendMark.spriteName = "helper_select_mark_group";
                }
                else
                {
                    _spriteFriendMark.spriteName = "helper_select_mark_guest";
                }
            }

            // The time must be stored before SetLoginTime, which reads it and also restarts the
            // refresh timer for Update.
            _lastLoginTime = helperData.lastLoginTime;
            SetLoginTime();

            uint skillID = Table.CharaTable.GetCharaSkillID(charaID);
            _labelSkillName.text = Table.CharaSkillTable.GetName(skillID);
            // The skill text is generated at the helper's level, against the character's max
            // level, and then passed through CutStringLine together with the label that will show
            // it.
            _labelSkillText.text = Evlalin.Utility.CutStringLine(_labelSkillText, Table.CharaSkillTable.GetText(skillID, helperData.level.value, Table.CharaTable.GetMaxLevel(charaID), 0), true);
            _labelChargeCount.text = BackupCharacter.levelSkillChargeTime.ToString();

            //成長タイプ取得
            SkillGrowthType growthType = Table.CharaSkillTable.GetSkillGrowthType(skillID);

            //必殺技成長タイプ表示更新
            if (_programText)
            {
                // growthIndexTable is indexed by the growth type's integer value; entries 0 and 1
                // map to text indices 0 and 1 of _programText.
                _labelSkillType.text = _programText.GetText(growthIndexTable[(int)growthType]);
                // The skill type label must carry a SkillGrowthTypeText component, since
                // GetComponent's result is used directly.
                _labelSkillType.GetComponent<SkillGrowthTypeText>().SetSkillGrowthType(growthType);
            }

            //パラメータを取得
            Table.CharaTable.BattleParameter BChar = BackupCharacter.GetBattleParameter();
            this._labelParamAttack.text = BChar._attack.value.ToString();
            this._labelParamDefense.text = BChar._deffence.value.ToString();
            this._labelParamHp.text =BChar._maxHP.value.ToString();

            // Each auto-skill entry i fills slot i with options built from that entry's level.
            int sCount = helperData.autoSkillInfo.Length;
			for(int i = 0; i < helperData.autoSkillInfo.Length; ++i) {
                int[] autoSkillOption = Game.Prefab.IconCharaAutoSkill.Options.Generate(helperData.autoSkillInfo[i].level.value);
				this._charaAutoSkill.Set(i, charaID, i < sCount ? helperData.autoSkillInfo[i].autoSkillID.value : Defines.InvalidID, autoSkillOption);
			}
				
			// Number of equipment categories the character defines. Slots at or past it get
			// EquipmentCategory.None; with 3 categories and 4 entries, slot 3 is None.
			int max = Table.CharaTable.GetEquipmentCategoryNum(charaID);
			for (int i = 0; i < helperData.equipmentInfo.Length; ++i) 
			{
                int[] equipmentOption = Game.Prefab.IconEquipment.Options.Generate(false, helperData.equipmentInfo[i].qualityValue.value);
				this._equipment.Set(i, i < max ? Table.CharaTable.GetEquipmentCategory(charaID, i) : EquipmentCategory.None, helperData.equipmentInfo[i].equipmentID.value, Defines.InvalidID, equipmentOption);
			}

            if (_labelRestaurantRank)
            {
                _labelRestaurantRank.text = helperData.restaurantRank.value.ToString();
            }

            // Only Meat, Fish and Vegeta set a sprite; any other value leaves the previous sprite
            // name in place.
            if (_spriteSolche)
            {
                switch ((SolcheType)helperData.solcheType.value)
                {
                case SolcheType.Meat:
                    _spriteSolche.spriteName = "Solche_Meat";
                    break;
                case SolcheType.Fish:
                    _spriteSolche.spriteName = "Solche_Fish";
                    break;
                case SolcheType.Vegeta:
                    _spriteSolche.spriteName = "Solche_Vegeta";
                    break;
                }
            }

            // From here on Update starts refreshing the login label.
            _bSetData = true;
        }

        //表示切り替えを行う
        public void SetSelectObject(bool bSelect)
        {
            // Every object in _selectObjects gets the same active state.
            foreach(var obj in _selectObjects)
            {
                obj.SetActive(bSelect);
            }
        }

        public void Update()
        {
            //更新処理を行わない
            if(_bSetData == false) {
                return;
            }

            // Refreshes once the elapsed real time exceeds _refreshTime. With _refreshTime 59, a
            // refresh happens on the first frame more than 59 seconds after the last write.
            if (_refreshTime < UnityEngine.Time.realtimeSinceStartup - _startTime)
            {
                SetLoginTime();
            }
        }

        void SetLoginTime()
        {
            // The relative text is formatted from the network clock's current time, not from the
            // nowTime passed to Set.
            _labelLoginTime.text = DateTimeToString.GetPastRelativeString(GameNetworkManager.GetNowTime(), _lastLoginTime, _programTextDate);

            // The timer restarts on every write, so the interval counts from this refresh, not
            // from when Set ran.
            _startTime = UnityEngine.Time.realtimeSinceStartup;

            //時間なら１秒１分おきに更新、それ以上なら１分１時間おきに更新
            if( (GameNetworkManager.GetNowTime()- _lastLoginTime).TotalMinutes < 60)
            {
                // Login under 60 minutes ago: 30 minutes ago gives a rewrite roughly every 59
                // seconds.
                _refreshTime = 59f;
            }
            else
            {
                // 60 * 60 - 1 = 3599 seconds. A login 2 hours ago is rewritten about once an hour.
                _refreshTime = 60 * 60 - 1;
            }
        }
    }
}
