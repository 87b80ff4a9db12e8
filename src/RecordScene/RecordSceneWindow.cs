/*
 * Sorts and shows the character, food and monster lists of the record screen. Each dropdown class
 * builds ItemData entries that hold their sort keys, then overrides Sort to reorder the inherited
 * _masterItemData by _currentSortType. After sorting, Sort writes optionType and optionValue onto
 * every entry. The ListItem components keep a reference to their entry and read those two fields
 * in UpdateOptionParameter to choose which label or icon to show, so a row reflects a new sort
 * only after Sort has run and the row has been refreshed. IconMonster loads monster icons through
 * Game.IconTextureLoader.
 */
namespace RecordScene
{
    /// <summary>
    /// Character list. The two overrides use _masterItemData and _currentSortType, which this class
    /// does not declare and so takes from DropdownListBase.
    /// </summary>
    public class DropdownListChara : DropdownListBase<DropdownListChara.ItemData>
    {
        /// <summary>
        /// Cast to int, these values are stored in _currentSortType and in each item's optionType.
        /// Max comes after every real type, and a Max or unknown value reaches the default
        /// branches: index order in CompareItemData and InvalidValue in Sort.
        /// </summary>
        public enum SortType
        {
            Rarity,
            Level,
            Hp,
            Attack,
            Defence,
            EquipmentWeapon,
            EquipmentArmor,
            Name,
            Technique,
            Originality,
            NutrientInfo,

            Max,
        }

        /// <summary>
        /// Holds one character made from table data at its maximum level, with its sort keys. The
        /// level, hp, attack and originality getters read the Game.Character or cooking arts
        /// object. The other getters return the copies stored by the constructor.
        /// </summary>
        public class ItemData
        {
            /// <summary>
            /// Marks "no value". A weapon or armor category equal to it sorts after every real
            /// category, and an optionValue equal to it hides the numeric label in ListItemChara.
            /// </summary>
            public const int InvalidValue = -1;

            private Game.Character _chara = null;
            private Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo _cookingArtsInfo = null;
            private int _index = -1;
            private Evlalin.ValueInt _rarity = new Evlalin.ValueInt(0);
            private Evlalin.ValueInt _level = new Evlalin.ValueInt(0);
            private Evlalin.ValueInt _hp = new Evlalin.ValueInt(0);
            private Evlalin.ValueInt _attack = new Evlalin.ValueInt(0);
            private Evlalin.ValueInt _defence = new Evlalin.ValueInt(0);
            private Evlalin.ValueInt _weaponCategory = new Evlalin.ValueInt(InvalidValue);
            private Evlalin.ValueInt _armorCategory = new Evlalin.ValueInt(InvalidValue);
            private Evlalin.ValueInt _technique = new Evlalin.ValueInt(0);
            private Evlalin.ValueInt _nutrient = new Evlalin.ValueInt(0);
            private string _name = string.Empty;

            /// <summary>
            /// When false, ListItemChara shows the question mark, turns off the icon collider and
            /// hides every option parameter.
            /// </summary>
            private bool _bHave = false;
            private int _optionType = InvalidValue;
            private int _optionValue = InvalidValue;
            /// <summary>
            /// The row bound to this entry. This class never assigns it.
            /// </summary>
            private ListItemChara _linkListItem = null;

            /// <summary>
            /// The level is set to the table maximum before any stat is copied, so the stored
            /// values are those the Character reports after that assignment.
            /// </summary>
            public ItemData(int index, uint charaID, bool bHave)
            {
                _chara = Game.Character.CreateFromTable(charaID);
                _chara.level = Table.CharaTable.GetMaxLevel(_chara.charaID);
                _cookingArtsInfo = _chara.cookingArtsInfo;

                _index = index;
                // Kept as int so that CompareByRarity can subtract one value from another.
                _rarity.value = (int)Table.CharaTable.GetCharaRarity(_chara.charaID);
                _level.value = _chara.level;
                _hp.value = _chara.maxHPBase;
                _attack.value = _chara.attackBase;
                _defence.value = _chara.defenceBase;
                _technique.value = _cookingArtsInfo.GetNumCookingTequnique();
                // Stored as int. ListItemChara turns it back into an enum with
                // ConvertGoodNutrientType to build the sprite name.
                _nutrient.value = (int)Table.CharaTable.GetCookParameter(charaID)._goodNutrientType;
                // The kana reading is stored, so the Name sort orders by this reading string.
                _name = Table.CharaTable.GetKana(_chara.charaID);

                // Either category may be InvalidValue. CompareByWeapon and CompareByArmor place
                // such entries last.
                _weaponCategory.value = Game.Utility.DropdownListSort.ItemData.GetWeaponCategory(_chara.charaID);
                _armorCategory.value = Game.Utility.DropdownListSort.ItemData.GetArmorCategory(_chara.charaID);

                _bHave = bHave;
            }

            public int index { get { return _index; } }

            public uint charaID { get { return _chara.charaID; } }
            public int rarity { get { return _rarity.value; } }
            public int level { get { return _chara.level; } }
            public int hp { get { return _chara.maxHPBase; } }
            public int attack { get { return _chara.attackBase; } }
            public int defence { get { return _defence.value; } }
            public int weaponCategory { get { return _weaponCategory.value; } }
            public int armorCategory { get { return _armorCategory.value; } }
            public int technique { get { return _technique.value; } }
            public int originality { get { return _cookingArtsInfo.originality.value; } }
            public int nutrient { get { return _nutrient.value; } }
            public string name { get { return _name; } }
            public bool bHave { get { return _bHave; } }

            /// <summary>
            /// Written by Sort and read by ListItemChara.SetOptionParameter. Until Sort runs, both
            /// keep InvalidValue, and such a row shows no parameter.
            /// </summary>
            public int optionType
            {
                get { return _optionType; }
                set { _optionType = value; }
            }
            public int optionValue
            {
                get { return _optionValue; }
                set { _optionValue = value; }
            }

            public Game.Character chara { get { return _chara; } }
            public ListItemChara linkListItem
            {
                get { return _linkListItem; }
                set { _linkListItem = value; }
            }
        }

        /// <summary>
        /// Returns the character sort type saved in Backup.BackupData.recordInfo.
        /// </summary>
        protected override int GetDefaultSortType()
        {
            return Backup.BackupData.recordInfo.GetSortTypeChara();
        }

        /// <summary>
        /// Sorts in place and then marks every entry with the current mode and the value its row
        /// should show. Rarity, Level and Name take the default branch, which gives InvalidValue.
        /// The level is not shown as a number: ListItemChara checks for optionType Level and turns
        /// on the level label instead.
        /// </summary>
        protected override void Sort()
        {
            _masterItemData.Sort(CompareItemData);

            // The value getter is chosen once here rather than once for each item inside the loop.
            System.Func<ItemData, int> getOptionValue;
            switch ((SortType)_currentSortType)
            {
                case SortType.Hp:
                    getOptionValue = item => item.hp;
                    break;
                case SortType.Attack:
                    getOptionValue = item => item.attack;
                    break;
                case SortType.Defence:
                    getOptionValue = item => item.defence;
                    break;
                case SortType.EquipmentWeapon:
                    getOptionValue = item => item.weaponCategory;
                    break;
                case SortType.EquipmentArmor:
                    getOptionValue = item => item.armorCategory;
                    break;
                case SortType.Technique:
                    getOptionValue = item => item.technique;
                    break;
                case SortType.Originality:
                    getOptionValue = item => item.originality;
                    break;
                case SortType.NutrientInfo:
                    getOptionValue = item => item.nutrient;
                    break;
                default:
                    getOptionValue = item => ItemData.InvalidValue;
                    break;
            }

            // This runs after the sort, but it writes to every entry, so the order does not affect
            // the result.
            _masterItemData.ForEach(item =>
            {
                item.optionType = _currentSortType;
                item.optionValue = getOptionValue(item);
            });
        }

        // 評価関数群
        // a < b なら -1
        // a = b なら 0
        // a > b なら 1
        private int CompareItemData(ItemData a, ItemData b)
        {
            // Each mode compares by one key and breaks a tie by index. List<T>.Sort is not stable,
            // so the index tie-break keeps equal keys in a fixed order. Example: two rarity-5
            // characters with indices 3 and 7 give CompareByRarity 0, then CompareByIndex gives 3
            // - 7 = -4, so index 3 comes first. The helpers return any signed difference, not just
            // -1, 0 or 1, and Sort uses only the sign.
            int result = 0;

            switch ((SortType)_currentSortType)
            {
                case SortType.Rarity:
                    {
                        result = CompareByRarity(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                case SortType.Level:
                    {
                        result = CompareByLevel(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                case SortType.Hp:
                    {
                        result = CompareByHP(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                case SortType.Attack:
                    {
                        result = CompareByAttack(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                case SortType.Defence:
                    {
                        result = CompareByDefence(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                case SortType.EquipmentWeapon:
                    {
                        result = CompareByWeapon(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                case SortType.EquipmentArmor:
                    {
                        result = CompareByArmor(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                case SortType.Name:
                    {
                        result = CompareByName(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                case SortType.Technique:
                    {
                        result = CompareByTechnique(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                case SortType.Originality:
                    {
                        result = CompareByOriginality(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                case SortType.NutrientInfo:
                    {
                        result = CompareByNutrient(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                // Max and any other value outside the enum fall back to plain index order.
                default:
                    {
                        result = CompareByIndex(a, b);
                    }
                    break;
            }

            return result;
        }

        // 共通
        private int CompareByIndex(ItemData a, ItemData b)
        {
            // Ascending index, which is the order in which the entries were created.
            return a.index - b.index;
        }
        private int CompareByRarity(ItemData a, ItemData b)
        {
            // b minus a gives descending order. Example: rarity 5 against 3 gives 3 - 5 = -2, so
            // the rarity-5 entry comes first. Level, HP, attack, defence, technique and
            // originality follow the same pattern.
            return b.rarity - a.rarity;
        }
        private int CompareByLevel(ItemData a, ItemData b)
        {
            return b.level - a.level;
        }
        private int CompareByHP(ItemData a, ItemData b)
        {
            return b.hp - a.hp;
        }
        private int CompareByAttack(ItemData a, ItemData b)
        {
            return b.attack - a.attack;
        }
        private int CompareByDefence(ItemData a, ItemData b)
        {
            return b.defence - a.defence;
        }
        /// <summary>
        /// Ascending category with InvalidValue last. Without the two InvalidValue checks, -1 would
        /// sort before category 0. Example: a = -1, b = 2 returns 1, so b comes first. a = 1, b = 3
        /// returns -2. Equal categories, including two InvalidValue entries, return 0 and are
        /// ordered by index.
        /// </summary>
        protected int CompareByWeapon(ItemData a, ItemData b)
        {
            int a_category = a.weaponCategory;
            int b_category = b.weaponCategory;

            if (a_category == b_category)
            {
                return 0;
            }

            if (a_category == ItemData.InvalidValue)
            {
                return 1;
            }
            else if (b_category == ItemData.InvalidValue)
            {
                return -1;
            }

            return a_category - b_category;
        }
        /// <summary>
        /// Same rule as CompareByWeapon, applied to the armor category.
        /// </summary>
        protected int CompareByArmor(ItemData a, ItemData b)
        {
            int a_category = a.armorCategory;
            int b_category = b.armorCategory;

            if (a_category == b_category)
            {
                return 0;
            }

            if (a_category == ItemData.InvalidValue)
            {
                return 1;
            }
            else if (b_category == ItemData.InvalidValue)
            {
                return -1;
            }

            return a_category - b_category;
        }
        private int CompareByTechnique(ItemData a, ItemData b)
        {
            return b.technique - a.technique;
        }
        private int CompareByOriginality(ItemData a, ItemData b)
        {
            return b.originality - a.originality;
        }
        /// <summary>
        /// Unlike the stat keys, nutrient sorts in ascending order of its int value.
        /// </summary>
        private int CompareByNutrient(ItemData a, ItemData b)
        {
            return a.nutrient - b.nutrient;
        }
        private int CompareByName(ItemData a, ItemData b)
        {
            // string.CompareTo without arguments uses culture-sensitive comparison under the
            // current culture.
            return a.name.CompareTo(b.name);
        }
    }

    /// <summary>
    /// Food list, with two modes: order by index, or by nutrient group with index breaking ties.
    /// </summary>
    public class DropdownListFood : DropdownListBase<DropdownListFood.ItemData>
    {
        public enum SortType
        {
            Appearance,
            NutrientInfo,

            Max,
        }

        public class ItemData
        {
            /// <summary>
            /// The order of these values must match spriteNameIconNutrientTable in ListItemFood,
            /// which is indexed by this value. For example, Release is 4 and gives "Release". A
            /// value added here needs an entry added there.
            /// </summary>
            public enum RecordNutrientType
            {
                Meat,
                Fish,
                Vegeta,
                Balance,
                Release,

                Max,
            }
            public const int InvalidValue = -1;

            private int _index = InvalidValue;
            private Evlalin.ValueUInt _foodID = new Evlalin.ValueUInt(Game.Defines.InvalidID);
            private Evlalin.ValueInt _nutrientType = new Evlalin.ValueInt(0);

            private int _optionType = InvalidValue;
            private int _optionValue = InvalidValue;
            /// <summary>
            /// A public field that the code shown here never reads or writes.
            /// </summary>
            public ListItemFood _linkedItemFood = null;

            /// <summary>
            /// A permitted food is put in Release whatever its nutrient type. Any other food maps
            /// its GoodNutrientType to the value with the same name. Other types trigger the assert
            /// and keep the starting value 0, which is Meat.
            /// </summary>
            public ItemData(int index, uint foodID)
            {
                _index = index;
                _foodID.value = foodID;

                if (Table.FoodTable.IsPermitFood(foodID) == true)
                {
                    _nutrientType.value = (int)RecordNutrientType.Release;
                }
                else switch (Table.FoodTable.GetGoodNutrientType(foodID))
                    {
                        case MinoType.GoodNutrientType.Meat:
                            {
                                _nutrientType.value = (int)RecordNutrientType.Meat;
                            }
                            break;
                        case MinoType.GoodNutrientType.Fish:
                            {
                                _nutrientType.value = (int)RecordNutrientType.Fish;
                            }
                            break;
                        case MinoType.GoodNutrientType.Vegeta:
                            {
                                _nutrientType.value = (int)RecordNutrientType.Vegeta;
                            }
                            break;
                        case MinoType.GoodNutrientType.Balance:
                            {
                                _nutrientType.value = (int)RecordNutrientType.Balance;

                            }
                            break;
                        default:
                            {
                                Evlalin.Debug.Assert(false);
                            }
                            break;
                    }
            }

            public int index { get { return _index; } }

            public uint foodID { get { return _foodID.value; } }
            public int nutrient { get { return _nutrientType.value; } }

            public int optionType
            {
                get { return _optionType; }
                set { _optionType = value; }
            }
            public int optionValue
            {
                get { return _optionValue; }
                set { _optionValue = value; }
            }
        }

        /// <summary>
        /// Returns the food sort type saved in Backup.BackupData.recordInfo.
        /// </summary>
        protected override int GetDefaultSortType()
        {
            return Backup.BackupData.recordInfo.GetSortTypeFood();
        }

        /// <summary>
        /// Sorting by nutrient in ascending order puts Meat, Fish, Vegeta and Balance first and
        /// Release (4) last. ListItemFood reads only optionType, so the optionValue written here is
        /// not used by that row.
        /// </summary>
        protected override void Sort()
        {
            _masterItemData.Sort(CompareItemData);

            bool showNutrient = ((SortType)_currentSortType == SortType.NutrientInfo);
            _masterItemData.ForEach(item =>
            {
                item.optionType = _currentSortType;
                item.optionValue = showNutrient ? item.nutrient : ItemData.InvalidValue;
            });
        }

        private int CompareItemData(ItemData a, ItemData b)
        {
            int result = 0;

            switch ((SortType)_currentSortType)
            {
                // In Appearance mode the order is purely by index.
                case SortType.Appearance:
                    {
                        result = CompareByIndex(a, b);
                    }
                    break;
                case SortType.NutrientInfo:
                    {
                        result = CompareByNutrient(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                default:
                    {
                        result = CompareByIndex(a, b);
                    }
                    break;
            }

            return result;
        }

        // 共通
        private int CompareByIndex(ItemData a, ItemData b)
        {
            return a.index - b.index;
        }
        private int CompareByNutrient(ItemData a, ItemData b)
        {
            return a.nutrient - b.nutrient;
        }
    }

    /// <summary>
    /// Monster list, with three modes: index, name or nutrient, each breaking ties by index.
    /// </summary>
    public class DropdownListMonster : DropdownListBase<DropdownListMonster.ItemData>
    {
        public enum SortType
        {
            Appearance,
            Name,
            NutrientInfo,

            Max,
        }

        public class ItemData
        {
            public const int InvalidValue = -1;

            private int _index = InvalidValue;
            private Evlalin.ValueUInt _monsterID = new Evlalin.ValueUInt(Game.Defines.InvalidID);
            private Evlalin.ValueInt _nutrient = new Evlalin.ValueInt(0);
            private string _name = string.Empty;

            private int _optionType = InvalidValue;
            private int _optionValue = InvalidValue;
            private ListItemMonster _linkListItem = null;

            // 栄養タイプを持たないモンスター
            private static readonly uint[] nutrientExceptionIDs = new uint[]
            {
                910913u,
                910925u,
            };
            /// <summary>
            /// A List copy of the ID array. GetNutrient calls Contains on it, a linear search over
            /// the IDs listed.
            /// </summary>
            private static readonly System.Collections.Generic.List<uint> nutrientExceptionIDList = new System.Collections.Generic.List<uint>(nutrientExceptionIDs);

            /// <summary>
            /// Nutrient and name are both read once, when the entry is created.
            /// </summary>
            public ItemData(int index, uint monsterID)
            {
                _index = index;
                _monsterID.value = monsterID;
                _nutrient.value = GetNutrient(monsterID);
                _name = Table.MonsterTable.GetName(monsterID);
            }

            /// <summary>
            /// Returns 4 for the listed IDs and for monsters that drop no ingredient. Otherwise it
            /// returns the nutrient type of the first drop. ListItemMonster shows the nutrient icon
            /// only for values below 4, and the ascending nutrient sort places these entries after
            /// the lower values.
            /// </summary>
            private int GetNutrient(uint monsterID)
            {
                if (nutrientExceptionIDList.Contains(monsterID))
                {
                    return 4;
                }

                uint[] ingredientIDs = Table.MonsterTable.GetDropIngredientIDs(monsterID);
                if (ingredientIDs.Length == 0)
                {
                    return 4;
                }

                // Only the first drop ingredient decides the monster's nutrient. Later drops are
                // ignored.
                return (int)Table.IngredientTable.GetGoodNutrientType(ingredientIDs[0]);
            }

            public int index { get { return _index; } }

            public uint monsterID { get { return _monsterID.value; } }
            public int nutrient { get { return _nutrient.value; } }
            public string name { get { return _name; } }

            public int optionType
            {
                get { return _optionType; }
                set { _optionType = value; }
            }
            public int optionValue
            {
                get { return _optionValue; }
                set { _optionValue = value; }
            }
            public ListItemMonster linkListItem
            {
                get { return _linkListItem; }
                set { _linkListItem = value; }
            }
        }

        protected override int GetDefaultSortType()
        {
            return Backup.BackupData.recordInfo.GetSortTypeMonster();
        }

        /// <summary>
        /// Monster rows never show a numeric parameter, so optionValue is always InvalidValue.
        /// optionType is still written because ListItemMonster uses it to turn the nutrient icon on
        /// or off.
        /// </summary>
        protected override void Sort()
        {
            _masterItemData.Sort(CompareItemData);

            _masterItemData.ForEach(item =>
            {
                item.optionType = _currentSortType;
                item.optionValue = ItemData.InvalidValue;
            });
        }

        // 評価関数群
        // a < b なら -1
        // a = b なら 0
        // a > b なら 1
        private int CompareItemData(ItemData a, ItemData b)
        {
            int result = 0;

            switch ((SortType)_currentSortType)
            {
                case SortType.Appearance:
                    {
                        result = CompareByIndex(a, b);
                    }
                    break;
                // Sorts by name with string.CompareTo, breaking ties by index.
                case SortType.Name:
                    {
                        result = CompareByName(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                case SortType.NutrientInfo:
                    {
                        result = CompareByNutrient(a, b);
                        result = (result == 0) ? CompareByIndex(a, b) : result;
                    }
                    break;
                default:
                    {
                        result = CompareByIndex(a, b);
                    }
                    break;
            }

            return result;
        }

        // 共通
        public static int CompareByIndex(ItemData a, ItemData b)
        {
            return a.index - b.index;
        }
        private int CompareByNutrient(ItemData a, ItemData b)
        {
            return a.nutrient - b.nutrient;
        }
        private int CompareByName(ItemData a, ItemData b)
        {
            return a.name.CompareTo(b.name);
        }
    }

    /// <summary>
    /// _isDelay selects the loader: GetTextureDelay when true, GetTexture when false.
    /// </summary>
    public class IconMonster : Game.Prefab.IconBase
    {
        /// <summary>アイコン情報取得待ちを行うか</summary>
        [UnityEngine.SerializeField]
        private bool _isDelay = false;


        /// <summary>
        /// Forwards to the three-argument overload with Game.Defines.InvalidID as the middle
        /// argument.
        /// </summary>
        public void SetParamater(uint tableID, int[] options)
        {
            SetParamater(tableID, Game.Defines.InvalidID, options);
        }

        /// <summary>
        /// Both loaders receive SetTexture as a callback, so the sprite can be set again when the
        /// loader calls it back. The atlas returned here is whatever the loader gives at call time.
        /// </summary>
        protected override UIAtlas GetAtlas(uint tableID)
        {
            var atlas = _isDelay
                ? Game.IconTextureLoader.GetTextureDelay(tableID, SetTexture, true)
                : Game.IconTextureLoader.GetTexture(tableID, SetTexture, true);
            return atlas;
        }

        // テーブルIDをもとにアイコンスプライト名を取得する
        protected override string GetSpriteName(uint tableID)
        {
            // The monster's graphic ID is turned into a string and "icon" is appended to form the
            // sprite name inside the atlas.
            return Table.ConvertID.ToString(Table.MonsterTable.GetMonsterGraphicID(tableID)) + "icon";
        }
        /// <summary>
        /// A callback whose tableID no longer matches _tableID is ignored. An icon switched to
        /// another monster before a load finishes therefore keeps the newer monster's sprite.
        /// </summary>
        private void SetTexture(UIAtlas atlas, uint tableID)
        {
            if (_tableID.value == tableID)
            {
                _spriteIcon.atlas = atlas;
                _spriteIcon.spriteName = GetSpriteName(_tableID.value);
            }
        }


        /// <summary>プロパティのイベント取得</summary>
        /// <param name="property">プロパティ</param>
        private void ReactionReleaseButtonRelease(int property)
        {
            ReactionLongPress(property);
        }

        /// <summary>
        /// Type has only UserOptionStart = 0, so user options begin at offset 0 and the generated
        /// array is just a copy of them.
        /// </summary>
        public static class Options
        {
            private enum Type
            {
                UserOptionStart = 0,
            };
            /// <summary>
            /// A null argument gives an empty array. Example: Generate(new[] { 7 }) returns a new
            /// array { 7 }, which is not the array passed in.
            /// </summary>
            public static int[] Generate(int[] userOptions = null)
            {
                int userOptionLength = (userOptions == null) ? default(int) : userOptions.Length;

                int[] options = new int[0 + userOptionLength];
                for (int i = 0; i < userOptionLength; ++i) options[0 + i] = userOptions[i];
                return options;
            }

            /// <summary>生成時のオプションからユーザーオプションを取り出す</summary>
            /// <remarks>生成時のオプションの内、ユーザー引数は生成時からの相対位置で指定するので、最終的にか扱いにくいため、絶対位置指定に変換する</remarks>
            public static int GetUserOption(int[] options, int index)
            {
                Evlalin.Debug.Assert(options != null);
                if (options == null) return default(int);
                if (options.Length < default(int)) return default(int);
                return options[0 + index];
            }
        };
    }

    /// <summary>
    /// One row of the character list. Set binds an ItemData to the row, and UpdateOptionParameter
    /// redraws the sort-dependent parameter from that same entry.
    /// </summary>
    public class ListItemChara : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private Game.Prefab.IconChara _chara = null;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject _charaFaceSprite = null;
        [UnityEngine.SerializeField]
        private UnityEngine.BoxCollider _charaIconCollider = null;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject _charaQuestion = null;
        [UnityEngine.SerializeField]
        private Game.Utility.LabelCharaLevel _level = null;
        [UnityEngine.SerializeField]
        private UISprite _nutrientIcon = null;
        [UnityEngine.SerializeField]
        private UILabel _sortParameter = null;
        [UnityEngine.SerializeField]
        private UISprite _equipmentParameter = null;

        /// <summary>
        /// Kept so that UpdateOptionParameter can redraw after a re-sort without Set being called
        /// again.
        /// </summary>
        private DropdownListChara.ItemData _itemData = null;

        // 初期化
        public void Set(DropdownListChara.ItemData data)
        {
            // The entry's index is the single user option given to the character icon.
            int[] userOption = new int[]
            {
                data.index,
            };

            _itemData = data;

            // ************************ 反映 ************************
            // レベル
            _level.Set(_itemData.charaID, _itemData.level);
            // キャラアイコン
            _chara.SetChara(_itemData.charaID, Game.Prefab.IconChara.Options.Generate(false, userOption));
            // 栄養タイプアイコン
            _nutrientIcon.spriteName = "Nutrient_" + MinoType.ConvertGoodNutrientType.Convert(_itemData.nutrient).ToString();
            // "入手状態"
            _charaFaceSprite.SetActive(_itemData.bHave);
            // "未入手状態"
            _charaQuestion.SetActive(!_itemData.bHave);
            _charaIconCollider.enabled = _itemData.bHave;   //キャラを保持していない場合は詳細を出さない

            // オションパラメータ
            SetOptionParameter(_itemData);
        }

        /// <summary>オプションパラメーター情報を更新</summary>
        public void UpdateOptionParameter()
        {
            SetOptionParameter(_itemData);
        }

        /// <summary>オプションのパラメーター設定</summary>
        /// <param name="data">設定するデータ</param>
        private void SetOptionParameter(DropdownListChara.ItemData data)
        {
            // The checks run in a fixed order. A row the player does not own hides everything. For
            // an owned row, the optionType checks for weapon, armor, nutrient and level come
            // first. Then an optionValue of InvalidValue hides everything, and any other value is
            // shown as text. Example: in the Hp sort with hp 1234, the label shows "1234" and both
            // icons are hidden. Rarity and Name sorts have optionValue -1, so nothing is shown.
            if (data.bHave)
            {
                //装備ジャンル（武器の種類）
                if (data.optionType == (int)DropdownListChara.SortType.EquipmentWeapon)
                {
                    // The int category is cast to EquipmentCategory. Any value the cast turns into
                    // None hides the equipment icon.
                    SetParameterEquipmentIcon((MinoType.EquipmentCategory)(data.weaponCategory));
                    SetParameterText(string.Empty);
                    _nutrientIcon.gameObject.SetActive(false);
                    _level.gameObject.SetActive(false);
                }
                //装備ジャンル（防具の種類）
                else if (data.optionType == (int)DropdownListChara.SortType.EquipmentArmor)
                {
                    SetParameterEquipmentIcon((MinoType.EquipmentCategory)(data.armorCategory));
                    SetParameterText(string.Empty);
                    _nutrientIcon.gameObject.SetActive(false);
                    _level.gameObject.SetActive(false);
                }
                //栄養
                else if (data.optionType == (int)DropdownListChara.SortType.NutrientInfo)
                {
                    // Only the nutrient icon is shown. Its sprite was already set in Set.
                    SetParameterEquipmentIcon(MinoType.EquipmentCategory.None);
                    SetParameterText(string.Empty);
                    _nutrientIcon.gameObject.SetActive(true);
                    _level.gameObject.SetActive(false);
                }
                //レベル
                else if (data.optionType == (int)DropdownListChara.SortType.Level)
                {
                    SetParameterEquipmentIcon(MinoType.EquipmentCategory.None);
                    SetParameterText(string.Empty);
                    _nutrientIcon.gameObject.SetActive(false);
                    _level.gameObject.SetActive(true);
                }
                //数値を持たないもの
                else if (data.optionValue == DropdownListChara.ItemData.InvalidValue)
                {
                    SetParameterEquipmentIcon(MinoType.EquipmentCategory.None);
                    SetParameterText(string.Empty);
                    _nutrientIcon.gameObject.SetActive(false);
                    _level.gameObject.SetActive(false);
                }
                //数値を持つもの
                else
                {
                    SetParameterEquipmentIcon(MinoType.EquipmentCategory.None);
                    SetParameterText(data.optionValue.ToString());
                    _nutrientIcon.gameObject.SetActive(false);
                    _level.gameObject.SetActive(false);
                }
            }
            else
            {
                // 数値とアイコンを0にしてクリアする。
                SetParameterEquipmentIcon(MinoType.EquipmentCategory.None);
                SetParameterText(string.Empty);
                _nutrientIcon.gameObject.SetActive(false);
                _level.gameObject.SetActive(false);
            }
        }

        /// <summary>オプションのパラメーターのテキスト設定</summary>
        /// <param name="text">設定するデータ</param>
        private void SetParameterText(string text)
        {
            // The label's parent GameObject is switched on or off, so everything under that parent
            // hides together with the text. An empty or null string hides it.
            if (string.IsNullOrEmpty(text))
            {
                _sortParameter.gameObject.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                _sortParameter.gameObject.transform.parent.gameObject.SetActive(true);
                _sortParameter.text = text;
            }
        }

        /// <summary>
        /// The sprite name is "EQPtype" plus the enum name. None hides the icon.
        /// </summary>
        private void SetParameterEquipmentIcon(MinoType.EquipmentCategory category)
        {
            if (category == MinoType.EquipmentCategory.None)
            {
                _equipmentParameter.gameObject.SetActive(false);
            }
            else
            {
                _equipmentParameter.gameObject.SetActive(true);
                _equipmentParameter.spriteName = "EQPtype" + category.ToString();
            }
        }
    }

    /// <summary>
    /// One row of the food list. It draws the food sprite and, in NutrientInfo mode, the nutrient
    /// icon from spriteNameIconNutrientTable.
    /// </summary>
    public class ListItemFood : UnityEngine.MonoBehaviour
    {
        public delegate void EventOpenWindow(uint foodID);


        [UnityEngine.SerializeField]
        private Game.Utility.SpriteFood _spriteFood = null;
        [UnityEngine.SerializeField]
        private UISprite _spriteIconNutrientType = null;

        /// <summary>
        /// Indexed by RecordNutrientType, so the order of its five entries must follow that enum.
        /// </summary>
        private readonly string[] spriteNameIconNutrientTable = new string[]{
            "Nutrient_Meat",
            "Nutrient_Fish",
            "Nutrient_Vegeta",
            "Nutrient_Balance",
            "Release",
        };

        /// <summary>
        /// Set does not assign this field. _foodID and UpdateOptionParameter both dereference it,
        /// so it must be assigned before either is used.
        /// </summary>
        public DropdownListFood.ItemData _linkedMasterData = null;                  // アイテムデータ
        /// <summary>
        /// The callback ResponseReleaseIcon invokes with this row's food ID.
        /// </summary>
        public EventOpenWindow _eventOpenWindow = null;                             // 開放ボタン押された時のコールバック


        public uint _foodID { get { return _linkedMasterData.foodID; } }


        /// <summary>料理開放ボタン</summary>
        public void ResponseReleaseIcon()
        {
            // When no callback has been registered, pressing the button does nothing.
            if (_eventOpenWindow != null)
            {
                _eventOpenWindow(_foodID);
            }
        }

        /// <summary>
        /// Sets only the sprite and the callback. The data passed in is not stored in
        /// _linkedMasterData.
        /// </summary>
        public void Set(DropdownListFood.ItemData data, EventOpenWindow eventMethod)
        {
            _spriteFood.SetSprite(data.foodID);
            _eventOpenWindow = eventMethod;
        }

        /// <summary>オプションパラメーター情報を更新</summary>
        public void UpdateOptionParameter()
        {
            SetOptionParameter(_linkedMasterData);
        }

        /// <summary>オプションのパラメーター設定</summary>
        /// <param name="data">設定するデータ</param>
        private void SetOptionParameter(DropdownListFood.ItemData data)
        {
            // Any optionType other than these two cases, including the starting -1, leaves the
            // icon as it was.
            switch (data.optionType)
            {
                //料理タイプアイコンの非表示
                case (int)DropdownListFood.SortType.Appearance:
                    _spriteIconNutrientType.gameObject.SetActive(false);
                    break;
                //料理タイプアイコンの表示
                case (int)DropdownListFood.SortType.NutrientInfo:
                    _spriteIconNutrientType.gameObject.SetActive(true);
                    // Example: a permitted food has nutrient 4 (Release) and gets the sprite
                    // "Release". Meat (0) gets "Nutrient_Meat".
                    _spriteIconNutrientType.spriteName = spriteNameIconNutrientTable[data.nutrient];
                    break;
            }
        }
    }

    /// <summary>
    /// One row of the monster list. It shows the monster icon and, in NutrientInfo mode, the
    /// nutrient icon.
    /// </summary>
    public class ListItemMonster : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private IconMonster _iconMonster = null;
        [UnityEngine.SerializeField]
        private UISprite _nutrientIcon = null;

        /// <summary>
        /// Kept so that UpdateOptionParameter can redraw after a re-sort without Set being called
        /// again.
        /// </summary>
        private DropdownListMonster.ItemData _itemData = null;

        public void Set(DropdownListMonster.ItemData data)
        {
            // The entry's index is the single user option given to IconMonster.
            int[] userOption = new int[]
            {
                data.index,
            };

            _itemData = data;

            // モンスターアイコン
            _iconMonster.SetParamater(data.monsterID
                , IconMonster.Options.Generate(userOption));
            // 栄養アイコン
            if (_itemData.nutrient < 4)
            {
                _nutrientIcon.spriteName = "Nutrient_"
                + MinoType.ConvertGoodNutrientType.Convert(_itemData.nutrient).ToString();
            }
        }

        /// <summary>オプションパラメーター情報を更新</summary>
        public void UpdateOptionParameter()
        {
            SetOptionParameter(_itemData);
        }

        /// <summary>オプションのパラメーター設定</summary>
        /// <param name="data">設定するデータ</param>
        private void SetOptionParameter(DropdownListMonster.ItemData data)
        {
            // Shows the icon only in NutrientInfo mode and only when the nutrient is below 4. The
            // nutrient is read from _itemData rather than data. When called through
            // UpdateOptionParameter, both refer to the same entry.
            if (data.optionType == (int)DropdownListMonster.SortType.NutrientInfo)
            {
                if (_itemData.nutrient < 4)
                {
                    _nutrientIcon.gameObject.SetActive(true);
                }
                else
                {
                    _nutrientIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                _nutrientIcon.gameObject.SetActive(false);
            }
        }
    }
}
