/*
 * Computes restaurant cooking results. It works out each dish's nutrient experience from the
 * food's table experience plus bonuses for the cook's cooking arts, specialties, matching nutrient
 * type, high-quality ingredients, cookware and spice. It also picks the best cook character and
 * cookware, builds the food-eat request for the server, applies a successful response to local
 * backup data, and checks whether an eating character's nutrients reach the level cap.
 * CreateSendCookDataForMostResult drives the request side through GetCookingMaxNum,
 * GetCookCharaManagementID and GetMostPowerCookware. ResponseSuccessAfterUpdate then subtracts the
 * same ingredient, cookware and spice counts that the request carried. The class keeps no fields
 * of its own; all shared state lives in the static backup, play-data and table classes.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using Table;
using Backup;
using MinoType;
using System;
using Game.GameNetworkCommand;


using System.Text;
using System.Security.Cryptography;

using System.IO;

using Debug = Evlalin.Debug;


/// <summary>
/// レストラン計算ロジック.
/// </summary>
/// <remarks>レストランでの経験値計算ロジック.
///         計算処理はなるべくこのクラス内で行い、
///         表示側のロジックからはこのクラスを呼び出す.
/// </remarks>
namespace Game.Utility
{
    public class RestaurantCalculate
    {
        /// <summary>
        /// Bit flags for which nutrients have reached their cap, with Meat 1, Fish 2 and Vegetable
        /// 4; the check methods OR them into an int, so 7 (AllMax) means all three and 5 means meat
        /// and vegetable only.
        /// </summary>
        public enum FlagNutrientMaxCheck
        {
            Meat = (1 << 0),
            Fish = (1 << 1),
            Vegetable = (1 << 2),

            AllMax = Meat | Fish | Vegetable,
        }

        /// <summary>
        /// Restaurant Input Data.
        /// </summary>
        public struct SetCalclateInfo
        {
            public int cookNum;
            public int useCookWareNum;
            public int spiceNum;

            public IngredientInfo[] ingredientInfo;

            /// <summary>
            /// Initialize structure.
            /// </summary>
            /// <param name="ingredientTypeNum">食材の種類数.</param>
            public void Initialize(int ingredientTypeNum)
            {
                // Resets the counts to zero and replaces any previous ingredient array, so data
                // from an earlier calculation does not carry over.
                this.cookNum = 0;
                this.useCookWareNum = 0;
                this.spiceNum = 0;
                // One default entry per ingredient type; each entry's ID and counts stay at their
                // defaults until a caller fills them.
                this.ingredientInfo = new IngredientInfo[ingredientTypeNum];
            }

            public struct IngredientInfo
            {
                public ValueUInt ingredientID;
                public int baseNeedNormalNum;
                public int useHighQualityNum;
            }
        }

        /// <summary>
        /// Created struct.
        /// </summary>
        public class FinaleNutrientExperience
        {
            /// <summary>
            /// Stays InvalidID after Initialize until CalclateGetNutrient sets it once the dish
            /// loop has finished.
            /// </summary>
            public uint _foodID;
            /// <summary>
            /// Per-dish main and sub experience after the cook-dependent bonuses (arts, specialty,
            /// nutrient type) but before the per-dish high-quality, cookware and spice bonuses.
            /// </summary>
            public int _baseNutrient;
            public int _subNutrient;
            /// <summary>
            /// Sums of every dish's final main and sub values; _displayAllNutrient is set to the
            /// same main sum.
            /// </summary>
            public int _totalNutrientNum;
            public int _totalSubNutrientNum;
            public int _displayAllNutrient;

            /// <summary>
            /// Contains quality.
            /// </summary>
            public List<FoodExperient> _foodNutrinetTable;

            /// <summary>
            /// Balance (Cooking arts)
            /// </summary>
            public int _cookingArtsBonus;

            /// <summary>
            /// Cook specialty?
            /// </summary>
            public int _goodArtsBonus;

            /// <summary>
            /// Same type good food bonus.
            /// </summary>
            public int _nutrientTypeBonus;

            /// <summary>
            /// The list is created only by Initialize, so Add throws a NullReferenceException on an
            /// instance that has not been initialized.
            /// </summary>
            public FinaleNutrientExperience()
            { }

            /// <summary>
            /// 構造体初期化.
            /// </summary>
            public void Initialize()
            {
                // Every bonus field is reset here because CalclateGetNutrient only assigns the
                // nutrient-type bonus when the types match.
                _foodID = Defines.InvalidID;
                _totalNutrientNum = 0;
                _totalSubNutrientNum = 0;
                _cookingArtsBonus = 0;
                _goodArtsBonus = 0;
                _nutrientTypeBonus = 0;

                _foodNutrinetTable = new List<FoodExperient>();
            }

            public void Add(FoodExperient foodData)
            {
                // Dishes are appended in cook order, so list index i is dish i of the loop in
                // CalclateGetNutrient.
                _foodNutrinetTable.Add(foodData);   
            }

            /// <summary>
            /// 料理1つ分の経験値データ.
            /// </summary>
            public struct FoodExperient
            {
                /// <summary>
                /// Resulting quality.
                /// </summary>
                public int quality;

                /// <summary>
                /// 上質な材料による増加分.
                /// </summary>
                public int ingredientHQBonus;

                /// <summary>
                /// 特別な食材の使用による増加分.
                /// </summary>
                public int specialIngredientBonus;
                
                /// <summary>
                /// 調味料による増加分.
                /// </summary>
                public int spiceBonus;

                /// <summary>
                /// 調理器具による増加分.
                /// </summary>
                public int cookwareBonus;

                /// <summary>
                /// 独自性による増加分.
                /// </summary>
                public int originalityBonus;
            }
        }

        /// <summary>
        /// Result of GetMostPowerCookware: the chosen cookware ID and how many pieces of it to use;
        /// id stays InvalidID and num 0 when no owned cookware matches the food.
        /// </summary>
        private struct MostPowerSelectCookware
        {
            public uint id;
            public int num;

            public void Initialize()
            {
                id = Defines.InvalidID;
                num = 0;
            }
        }
        
        public struct BeforeLevelUpInfo
        {
            public Character character;
            public int addNutrientMeat;
            public int addNutrientFish;
            public int addNutrientVegeta;
        }

        #region common

        #region calc base value.

        /// <summary>
        /// Set cooking ware bonus.
        /// </summary>
        /// <returns></returns>
        /// <param name="baseExperience">Base experience.</param>
        /// <param name="cookWarePower">調理器具の力(数値*0.01)</param>
        static private double InnerCalculateCookWareBonus(int baseExperience, int cookWarePower)
        {
            // The power is a percentage of the base: base 100 with power 30 gives 100 * 0.30 =
            // 30.0.
            return baseExperience * (0.01 * cookWarePower);
        }

        static private int CalculateCookWareBonus(int baseExperience, int cookWarePower)
        {
            // Floor truncates the fraction, so base 33 with power 30 gives 9.9, which becomes 9.
            return (int)Math.Floor(InnerCalculateCookWareBonus(baseExperience, cookWarePower));
        }


        static private double InnerCalculateHighQualityBonus(int baseExeperience, int numUseIngredientHQ)
        {
            // Each high-quality ingredient adds 5% of the base, capped at 100% from 20 ingredients
            // on; for example, 3 HQ on base 100 gives 15, and 25 HQ on base 100 gives 100.
            return Math.Min(1, 0.05 * numUseIngredientHQ) * baseExeperience;
        }

        static private int CalculateHighQualityBonus(int baseExeperience, int numUseIngredientHQ)
        {
            return (int)Math.Floor(InnerCalculateHighQualityBonus(baseExeperience, numUseIngredientHQ));
        }


        static private double InnerCalculateCookingArtsBonus(int baseExeperience, Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookingArtsInfo)
        {
            // The GetNumCookingTequnique value scales the bonus linearly up to 3000, where the
            // bonus equals the base; for example, 1500 on base 80 gives 0.5 * 80 = 40.
            return baseExeperience * Math.Min(1, (cookingArtsInfo.GetNumCookingTequnique() / 3000.0));
        }

        static private int CalculateCookingArtsBonus(int baseExeperience, Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookingArtsInfo)
        {
            return (int)Math.Floor(InnerCalculateCookingArtsBonus(baseExeperience, cookingArtsInfo));
        }


        static private double InnerCalculateSpecialtiesBonus(int baseExeperience, MinoType.CookCategory[] cookCategoryTable, Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookingArtsInfo)
        {
            // Sums the character's skill value for each of the food's categories; a category
            // without a case here adds nothing but still counts in the divisor below.
            int specialitiesValue = 0;

            for (int i = 0; i < cookCategoryTable.Length; ++i)
            {
                CookCategory category = cookCategoryTable[i];
                switch(category)
                {
                case CookCategory.Bake:
                    specialitiesValue += cookingArtsInfo.bake.value;
                    break;

                case CookCategory.Boil:
                    specialitiesValue += cookingArtsInfo.boil.value;
                    break;

                case CookCategory.Mix:
                    specialitiesValue += cookingArtsInfo.mix.value;
                    break;

                case CookCategory.Fry:
                    // The Fry category reads the field named fly.
                    specialitiesValue += cookingArtsInfo.fly.value;
                    break;

                case CookCategory.Setout:
                    specialitiesValue += cookingArtsInfo.setout.value;
                    break;

                case CookCategory.Simmer:
                    specialitiesValue += cookingArtsInfo.simmer.value;
                    break;
                }
            }

            // Averages the summed skill over the category count and divides by 1000, capped at 1;
            // for example, two categories with 600 and 400 on base 50 give 1000 / 2000 = 0.5, so
            // 25.
            return baseExeperience * Math.Min(1, (specialitiesValue / (1000.0 * cookCategoryTable.Length)));
        }

        static private int CalculateSpecialtiesBonus(int baseExeperience, MinoType.CookCategory[] cookCategoryTable, Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookingArtsInfo)
        {
            return (int)Math.Floor(InnerCalculateSpecialtiesBonus(baseExeperience, cookCategoryTable, cookingArtsInfo));
        }


        static private double InnerCalculateGoodNutrientBonus(int baseExeperience)
        {
            // Adds a flat tenth of the base; for example, base 120 gives 12.
            return baseExeperience * (double)0.1f;
        }

        static private int CalculateGoodNutrientBonus(int baseExeperience)
        {
            return (int)Math.Floor(InnerCalculateGoodNutrientBonus(baseExeperience));
        }

        /// <summary>
        /// Calculate quality food.
        /// </summary>
        /// <param name="cookingCharacterManageID">調理キャラの管理ID</param>
        /// <param name="foodID">Certain food.</param>
        /// <param name="cookNum">Number of cooked.</param>
        /// <param name="baseNeedIngredientNum">Required ingredient.</param>
        /// <param name="ingredientHQNum">Number of high quality.</param>
        /// <param name="cookWare">Using cook ware.</param>
        /// <param name="useCookWareNum">Number of use.</param>
        /// <param name="spiceNum">Number of spice.</param>
        /// <returns>Nutrient result.</returns>
        static public FinaleNutrientExperience CalclateGetNutrient(ValueUInt cookingCharacterManageID, ValueUInt foodID, 
                                                                   int cookNum, int baseNeedIngredientNum, int ingredientHQNum,
                                                                   Backup.BackupData.MyCookwareInfo.MyCookware cookWare, int useCookWareNum,
                                                                   int spiceNum)
        {
            // Check character.
            uint cookCharacterID = cookingCharacterManageID.value;
            // The cook's cooking arts and character ID drive all the bonuses below.
            Character calcCharacter = Character.CreateFromManagementChara(cookCharacterID);

            // Sub experience is a fifth of the base in integer division (103 gives 20), or 0 when
            // the food's good nutrient type is Balance.
            int baseTotalExp = Table.FoodTable.GetExp(foodID.value);
            // Balance
            int baseTotalSubExp = Table.FoodTable.GetGoodNutrientType(foodID.value) == GoodNutrientType.Balance ? 0 : (baseTotalExp / 5);


            // Running sums over all dishes, which end up in the totals of the result.
            int resultTotalExp = 0;
            int resultTotalSubExp = 0;

            // Check same gootNutrientType.
            var isSameCharaParamType = Table.FoodTable.GetGoodNutrientType(foodID.value) == Table.CharaTable.GetCookParameter(calcCharacter.charaID)._goodNutrientType;
            
            // Get cook ware.
            int useCookWareResult = 0;
            int useCookWareRate = 0;
            CookwareRarity cookwareRarity;
            bool isUseCookWare = false;
            // Cookware counts only with a valid ID and a positive count; otherwise the rate stays
            // 0 and no dish gets a cookware bonus.
            if (cookWare.cookwareID.value != Defines.InvalidID && useCookWareNum > 0)
            {
                isUseCookWare = true;
                useCookWareResult = useCookWareNum;

                cookwareRarity = Table.CookwareTable.GetCookwareRarity(cookWare.cookwareID.value);
                useCookWareRate = Table.CookwareRarityTable.GetCookParameter(cookwareRarity);
            }

            FinaleNutrientExperience finaleNutrientExperience = new FinaleNutrientExperience();
            // Initialize must run before the loop's Add calls because it creates the dish list.
            finaleNutrientExperience.Initialize();

            // 料理1個分の基礎値.
            int baseExp = baseTotalExp;
            int baseSubExp = baseTotalSubExp;

            // 調理法のボーナス値を付与.
            {

                // The category count sizes the array passed to the specialty bonus, which divides
                // by that count.
                int cookCategoryNum = Table.FoodTable.GetCookCategoryNum(foodID.value);

                // 調理技術は栄養価に影響する.
                finaleNutrientExperience._cookingArtsBonus = (int)CalculateCookingArtsBonus(baseTotalExp, calcCharacter.cookingArtsInfo);
                // Each bonus is computed from the untouched table values baseTotalExp and
                // baseTotalSubExp, not from the running totals, so bonuses add up without
                // compounding.
                baseExp += finaleNutrientExperience._cookingArtsBonus;
                baseSubExp += (int)CalculateCookingArtsBonus(baseTotalSubExp, calcCharacter.cookingArtsInfo);

                // 得意な調理法のボーナス.
                CookCategory[] cookCategoryType = new CookCategory[cookCategoryNum];
                for (int i = 0; i < cookCategoryNum; ++i)
                {
                    cookCategoryType[i] = Table.FoodTable.GetCookCategory(foodID.value, i);
                }
                // Example: base 100 and sub 20, with half arts (50 and 10), half specialty (50 and
                // 10) and a matching nutrient type (10 and 2), give baseExp 210 and baseSubExp 42.
                finaleNutrientExperience._goodArtsBonus = (int)CalculateSpecialtiesBonus(baseTotalExp, cookCategoryType, calcCharacter.cookingArtsInfo);
                baseExp += finaleNutrientExperience._goodArtsBonus;
                baseSubExp += CalculateSpecialtiesBonus(baseTotalSubExp, cookCategoryType, calcCharacter.cookingArtsInfo);


                // 栄養素ボーナスの経験補正.
                if (isSameCharaParamType)
                {
                    // Applied only when the food's good nutrient type equals the cook character's
                    // good nutrient type.
                    finaleNutrientExperience._nutrientTypeBonus = CalculateGoodNutrientBonus(baseTotalExp);
                    baseExp += finaleNutrientExperience._nutrientTypeBonus;
                    baseSubExp += (int)CalculateGoodNutrientBonus(baseTotalSubExp);
                }

                // Stored before the per-dish loop, so these fields exclude the high-quality,
                // cookware and spice bonuses.
                finaleNutrientExperience._baseNutrient = baseExp;
                finaleNutrientExperience._subNutrient = baseSubExp;

                Debug.Log(string.Format("<RestaurantCalculate> totalExp[{0}]/subExp[{1}]/cookingArtsBonus[{2}]/goodArtsBonus[{3}]/typeBonus[{4}]",
                    baseExp, baseSubExp, 
                    finaleNutrientExperience._cookingArtsBonus, finaleNutrientExperience._goodArtsBonus, finaleNutrientExperience._nutrientTypeBonus));
            }


            // Each pass builds one dish from the shared base values and uses up part of the
            // high-quality, cookware and spice counts, so earlier dishes are served first; a
            // cookNum of 0 leaves the list empty and the totals at 0.
            for (int i = 0; i < cookNum; ++i)
            {
                FinaleNutrientExperience.FoodExperient foodNutrient = new FinaleNutrientExperience.FoodExperient();

                // ベース経験をコピー.
                int resultExp = baseExp;
                int resultSubExp = baseSubExp;

                // 使用する上質食材の数.
                int useHighQualityAmount = 0;
                // Each dish takes up to the recipe's needed count of high-quality ingredients from
                // the remaining pool; for example, need 3, pool 7 and three dishes give 3, 3 and
                // 1.
                if (ingredientHQNum >= baseNeedIngredientNum)
                {
                    useHighQualityAmount = baseNeedIngredientNum;
                    ingredientHQNum -= useHighQualityAmount;
                }
                else if (ingredientHQNum > 0)
                {
                    useHighQualityAmount = ingredientHQNum;
                    ingredientHQNum = 0;
                }

                // 上質食材による増加分を取得.
                foodNutrient.specialIngredientBonus = CalculateHighQualityBonus(baseTotalExp, useHighQualityAmount);
                // The high-quality bonus also uses the table base values, so it is the same for
                // every dish that gets the same number of high-quality ingredients.
                resultExp += foodNutrient.specialIngredientBonus;
                resultSubExp += CalculateHighQualityBonus(baseTotalSubExp, useHighQualityAmount);

                // 料理器具の経験補正.
                if (isUseCookWare && useCookWareResult > 0)
                {
                    // Only the first useCookWareNum dishes get the cookware bonus, one piece of
                    // cookware per dish.
                    foodNutrient.cookwareBonus = CalculateCookWareBonus(baseTotalExp, useCookWareRate);
                    resultExp += foodNutrient.cookwareBonus;
                    resultSubExp += CalculateCookWareBonus(baseTotalSubExp, useCookWareRate);

                    useCookWareResult--;
                }

                // 調味料の経験補正.
                if (spiceNum > 0)
                {
                    // The spice multiplies the accumulated result, including the high-quality and
                    // cookware bonuses, by 1.2 and truncates it; for example, 215 becomes 258, so
                    // spiceBonus is 43.
                    int resultExpSpiceBefore = resultExp;

                    // Only the first spiceNum dishes are seasoned, because the counter drops by
                    // one per dish.
                    resultExp = (int)(resultExp * 1.2f);
                    foodNutrient.spiceBonus = resultExp - resultExpSpiceBefore;

                    resultSubExp = (int)(resultSubExp * 1.2f);

                    spiceNum--;
                }

                // Sub experience counts double in quality; for example, main 258 and sub 52 give
                // 258 + 104 = 362.
                foodNutrient.quality = resultExp + (resultSubExp * 2);
                foodNutrient.originalityBonus = 0;  // 実需として使われていないフラグ変数.

                finaleNutrientExperience.Add(foodNutrient);

                Debug.Log(string.Format("Food Nutrient [{0}] = base={1}/sub={2}x2={3}/quality={4}", 
                    i, resultExp, resultSubExp, resultSubExp * 2, foodNutrient.quality));

                // 出力合計取得.
                resultTotalExp += resultExp;
                // The sums collect each dish's final values, including its spice, cookware and
                // high-quality bonuses.
                resultTotalSubExp += resultSubExp;


            }

            // Assigned after the loop, so the food ID and totals are set even when no dish was
            // made.
            finaleNutrientExperience._foodID = foodID.value;
            finaleNutrientExperience._totalNutrientNum = resultTotalExp;
            finaleNutrientExperience._totalSubNutrientNum = resultTotalSubExp;

            // Magnification.
            finaleNutrientExperience._displayAllNutrient = resultTotalExp;

            return finaleNutrientExperience;
        }


        /// <summary>
        /// レストランの売上が上限に達する日時を、ローカルプッシュ用に取得する.
        /// </summary>
        /// <returns>ローカルプッシュの日時.</returns>
        static public DateTime GetLocalPushDateTime(int earnGold = 0)
        {
            // Uses the server-based current time as the start of the countdown.
            DateTime nowTime = GameNetworkManager.GetNowTime();

            // レストランランクから獲得上限と基本獲得量を取得.
            var resRank = Backup.BackupData.restaurantInfo.rank.value; // 現在のランク取得.
            // Room left before the earnings cap of the current restaurant rank, after the gold
            // already earned.
            int spaceGold = Table.RestaurantRankTable.GetEarnGoldMax(resRank) - earnGold;
            int basePoint = Table.RestaurantRankTable.GetBaseEarnEarning(resRank);

            // Counts 15-minute intervals, each earning the base amount, less one interval; for
            // example, cap 1000, earned 200 and base 50 give 800 / 50 = 16, minus 1 = 15
            // intervals, which is 225 minutes.
            TimeSpan remaindTime = new TimeSpan(0, (spaceGold / basePoint - 1) * 15, 0);
            DateTime returnTime = nowTime + remaindTime;

            return returnTime;
        }
        
        // 調理回数は最大10回、材料が足りない場合は作れる回数が最大回数.
        static public int GetCookingMaxNum(uint foodID, bool useHQ = true)
        {
            // Any ID that ConvertID does not classify as a food ID yields zero servings.
            if (ConvertID.GetIDType(foodID) != IDType.FoodID)
            {
                return 0;
            }

            // Upper bound on servings; the recipe loop below can only lower it.
            int cookingMax = 10;    // 調理回数.

            var ingredientData = BackupData.GetMyIngredientInfo();
            int allRecipeNum = FoodTable.GetRecipeNum(foodID);

            for (int i = 0; i < allRecipeNum; ++i)
            {
                FoodTable.RecipeInfo recipeInfo = FoodTable.GetRecipeInfo(foodID, i);

                var ingredientID = recipeInfo._ingredientID.value;
                int needNum = recipeInfo._num.value;
                int normalNum = ingredientData.GetMyIngredientNumNormal(ingredientID);
                // With useHQ off, high-quality stock is ignored, so only normal ingredients count
                // toward servings.
                int hqNum = useHQ ? ingredientData.GetMyIngredientNumHQ(ingredientID) : 0; // 上質食材の所持数.
                // Servings this ingredient allows, in integer division; for example, need 2 with 3
                // normal and 2 HQ gives 5 / 2 = 2.
                int calcNum = (normalNum + hqNum) / needNum;


                // 作れる回数の少ない方を採用.
                if (calcNum < cookingMax)
                {
                    // The scarcest ingredient sets the limit for the whole recipe; a food with no
                    // recipe entries stays at 10.
                    cookingMax = calcNum;
                }
            }

            if (cookingMax >= 10)
            {
                cookingMax = 10;
            }

            return cookingMax;
        }

        static private MostPowerSelectCookware GetMostPowerCookware(uint foodID, int cookNum)
        {
            MostPowerSelectCookware result = new MostPowerSelectCookware();
            // Starts as InvalidID with count 0, which the caller reads as "no cookware".
            result.Initialize();

            int cookCategoryNum = Table.FoodTable.GetCookCategoryNum(foodID);
            // 最大3種類まで.
            CookCategory[] cookCategoryId = new CookCategory[3];
            for (int i = 0; i < 3; ++i)
            {
                if (i < cookCategoryNum)
                {
                    cookCategoryId[i] = FoodTable.GetCookCategory(foodID, i);
                }
                else
                {
                    cookCategoryId[i] = CookCategory.None;
                }
            }



            // 所持している料理道具から最高経験値になるものを選ぶ.
            uint resultCookwareID = Defines.InvalidID;
            int resultGetNum = 0;
            int resultMaxBonus = 0;
            // Checks every owned cookware slot against every category of the food and keeps the
            // one with the highest rate times count.
            foreach (var myCookware in BackupData.myCookwareInfo.slots)
            {
                System.Collections.Generic.KeyValuePair<ValueUInt, Backup.BackupData.MyCookwareInfo.MyCookware> data = myCookware;
                uint checkCookwaveID = data.Value.cookwareID.value;
                int checkCookwareNum = data.Value.number.value;


                // 道具がない場合はスキップ.
                if (checkCookwaveID == Defines.InvalidID || checkCookwareNum == 0)
                {
                    // Empty slots and zero counts cannot be used.
                    continue;
                }

                for (int j = 0; j < cookCategoryNum; ++j)
                {
                    // 調理法がない場合は終了.
                    if (cookCategoryId[j] == CookCategory.None)
                    {
                        // A None slot means the food has no more categories, so the inner search
                        // stops.
                        break;
                    }

                    // その料理の調理方法と道具の調理方法が合致すれば、そのツールを使えばいいとする.
                    if (cookCategoryId[j] == Table.CookwareTable.GetCookwareCategory(checkCookwaveID))
                    {
                        // 道具のレアリティ取得.
                        var cookwareRarity = Table.CookwareTable.GetCookwareRarity(checkCookwaveID);
                        // The rarity decides the percentage power that CalclateGetNutrient later
                        // applies per dish.
                        int calcCookWareRate = Table.CookwareRarityTable.GetCookParameter(cookwareRarity);

                        // No more pieces than dishes are used, because each dish uses at most one.
                        int useCookWareNum = checkCookwareNum > cookNum ? cookNum : checkCookwareNum;

                        // Score is power times pieces used; for example, rate 20 with 3 pieces
                        // (60) beats rate 50 with 1 piece (50).
                        int MaxCheckCalc = calcCookWareRate * useCookWareNum;

                        // A strictly greater comparison keeps the earlier slot on a tie and never
                        // picks a score of 0.
                        if (MaxCheckCalc > resultMaxBonus)
                        {
                            resultGetNum = useCookWareNum;
                            resultCookwareID = checkCookwaveID;
                            resultMaxBonus = MaxCheckCalc;
                        }

                    }
                }
            }

            // With no match the initialized InvalidID and 0 are returned.
            if (resultCookwareID != Defines.InvalidID)
            {
                result.id = resultCookwareID;
                result.num = resultGetNum;
            }


            return result;
        }

        /// <summary>
        /// Calculate most Meter character.
        /// </summary>
        /// <returns>character ManagementID.</returns>
        /// <param name="foodID">Select food.</param>
        static public uint GetCookCharaManagementID(uint foodID)
        {
            // get Experience.
            int BaseFoodExp = Table.FoodTable.GetExp(foodID);
            // get Cook Category. (Max3)
            var cookCategoryNum = Table.FoodTable.GetCookCategoryNum(foodID);
            // The food's categories are read once and shared by every character's specialty
            // calculation.
            MinoType.CookCategory[] cookCategory = new MinoType.CookCategory[cookCategoryNum];
            for (int i = 0; i < cookCategory.Length; ++i)
            {
                cookCategory[i] = Table.FoodTable.GetCookCategory(foodID, i);
            }

            // calc all character.
            var myCharaData = Backup.BackupData.myCharaInfo;

            // Best candidate so far; maxResult starts at 0, so a character scoring 0 can be chosen
            // only through the tie rules below.
            uint resultID = Defines.InvalidID;
            double maxResult = 0;
            int maxCookCount = 0;
            foreach (var chara in myCharaData.slots)
            {
                // Character ID && Character managementID
                var checkID = chara.Value.managementCharaID.value;
                var charaID = chara.Value.charaID.value;
                var cookCount = chara.Value.cookingArtsInfo.cookingCount.value;

                //  Get character's bonus(cooking arts)
                double charaPoint = 0;
                // Uses the unfloored double bonuses, so characters that would tie after rounding
                // can still be told apart.
                charaPoint = InnerCalculateCookingArtsBonus(BaseFoodExp, chara.Value.cookingArtsInfo);
                //  Get character's bonus(Specility)
                charaPoint += InnerCalculateSpecialtiesBonus(Table.FoodTable.GetExp(foodID), cookCategory, chara.Value.cookingArtsInfo);
                // Get character's bonus(GoodNutrientType)
                bool isSame = Table.FoodTable.GetGoodNutrientType(foodID)
                                   == Table.CharaTable.GetCookParameter(charaID)._goodNutrientType;
                if (isSame)
                {
                    charaPoint += InnerCalculateGoodNutrientBonus(BaseFoodExp);
                }

                bool isUpdate = false;
                // A higher score wins. On an equal score, a higher cooking count wins; failing
                // that, a smaller management ID wins whatever its count.
                if (charaPoint > maxResult)
                {
                    isUpdate = true;
                }
                else if (charaPoint == maxResult)
                {
                    if (cookCount > maxCookCount)
                    {
                        Debug.Log("more than cookCount");
                        isUpdate = true;
                    }
                    else if (checkID < resultID)
                    {
                        Debug.Log("more than small managementID");
                        isUpdate = true;
                    }
                }


                // save max
                if (isUpdate)
                {
                    // Stores the winner's score and cooking count for comparison with the
                    // characters that follow.
                    resultID = checkID;
                    maxResult = charaPoint;
                    maxCookCount = cookCount;
                    Debug.Log(string.Format("updateMID={0}, updateMaxResult={1}", resultID, maxResult));
                }

            }
            Debug.Log(string.Format("[GetCookCharaManagementID] managementID={0}, maxResult={1}", resultID, maxResult));


            return resultID;
        }

        /// <summary>
        /// Request user restaurant food eat.
        /// </summary>
        /// <returns>Filled this structure request.</returns>
        /// <seealso cref="Network.NetworkCommand.RequestUserRestaurantFoodEat"/>
        static public Network.NetworkCommand.RequestUserRestaurantFoodEat CreateSendCookDataForMostResult(uint foodID, bool useIngredientHQ, bool useCookware, bool useSpice, bool createSingle)
        {
            //　調理回数取得.
            int cookNum = GetCookingMaxNum(foodID, useIngredientHQ);

            // If ingredients are not enough, retry with HQ ingredients.
            if (cookNum == 0)
            {
                // Retries with high-quality ingredients counted; if servings are still 0 the
                // method returns null, and callers must handle that.
                useIngredientHQ = true;

                cookNum = GetCookingMaxNum(foodID, useIngredientHQ);
                if (cookNum == 0)
                {
                    return null;
                }
            }


            // 単品作成時は1回.
            if (createSingle)
            {
                // Single mode caps the count at one serving after the availability check, so it
                // still needs at least one full set of ingredients.
                cookNum = 1;
            }

            var sendData = new Network.NetworkCommand.RequestUserRestaurantFoodEat();
            sendData.foodID = foodID;
            sendData.cookingNum = cookNum;
            // The cook is the highest-scoring owned character; the eater is whoever the restaurant
            // info already holds.
            sendData.cookMCharaID = GetCookCharaManagementID(foodID);
            sendData.eatMCharaID = BackupData.restaurantInfo.eatManagementCharaID.value;

            // 使用調理器具.
            MostPowerSelectCookware mostCookware = GetMostPowerCookware(foodID, cookNum);
            // The best cookware is still computed when cookware is off, because its count drives
            // the log loop below.
            if (useCookware)
            {
                if (mostCookware.id != Defines.InvalidID && mostCookware.num > 0)
                {
                    sendData.useCookwareID = mostCookware.id;
                    sendData.useCookwareNum = mostCookware.num;
                }
                else
                {
                    sendData.useCookwareID = Defines.InvalidID;
                    sendData.useCookwareNum = 0;
                }
            }
            else
            {
                sendData.useCookwareID = Defines.InvalidID;
                sendData.useCookwareNum = 0;
            }

            // 調味料を使うかどうか.
            var useSpiceNum = PlayData.MenuData.userPropertyInfo.GetSpices();
            // Uses no more spice than there are dishes and no more than the player owns; for
            // example, 5 dishes and 3 spices give 3.
            if (useSpice && useSpiceNum > 0)
            {
                sendData.useTasteSpiceID = PlayData.MenuData.userPropertyInfo.goodsSpicesID.value;
                sendData.useTasteSpiceNum = cookNum > useSpiceNum ? useSpiceNum : cookNum;
            }
            else
            {
                sendData.useTasteSpiceID = Defines.InvalidID;
                sendData.useTasteSpiceNum = 0;
            }

            // 食材データ作成.
            Backup.BackupData.MyIngredientInfo ingredientData = Backup.BackupData.GetMyIngredientInfo();

            var ingredientNum = Table.FoodTable.GetRecipeNum(foodID);
            // One entry per recipe ingredient, in recipe order; ResponseSuccessAfterUpdate relies
            // on the same order.
            sendData.ingredientDatas = new Network.NetworkCommand.RequestUserRestaurantFoodEatIngredientData[ingredientNum];
            for (int i = 0; i < ingredientNum; ++i)
            {
                FoodTable.RecipeInfo recipeInfo = FoodTable.GetRecipeInfo(foodID, i);

                // Total need across all servings; for example, 2 per dish over 3 dishes gives 6.
                var needIngredientNum             = recipeInfo._num.value * sendData.cookingNum;
                // 上質食材の所持数.
                var changeHighQualityIngredientNum = useIngredientHQ ? ingredientData.GetMyIngredientNumHQ((uint)recipeInfo._ingredientID.value) : 0;
                

                sendData.ingredientDatas[i] = new Network.NetworkCommand.RequestUserRestaurantFoodEatIngredientData();
                sendData.ingredientDatas[i].ingredientID            = recipeInfo._ingredientID.value;
                // Uses high-quality stock first, up to the total need; normal ingredients cover
                // the rest.
                sendData.ingredientDatas[i].useSpecialIngredientNum = changeHighQualityIngredientNum >= needIngredientNum ? needIngredientNum : changeHighQualityIngredientNum;
            }

            // Local countdowns for building the per-dish log, so the request's own counts are not
            // changed.
            int useCookwareNumTmp = mostCookware.num;

            int[] useIngredientNum = new int[ingredientNum]; // 上質食材の消費量.
            for (int i = 0; i < ingredientNum; ++i)
            {
                useIngredientNum[i] = sendData.ingredientDatas[i].useSpecialIngredientNum;
            }



            // Queues one log entry per dish, handing out the high-quality ingredients to dishes in
            // order.
            for (int i = 0; i < cookNum; ++i)
            {
                // set log data.
                var foodLogData = new Counter.FoodEatData();

                foodLogData.foodID = foodID;
                foodLogData.cookManagementCharaID = sendData.cookMCharaID;
                foodLogData.eatManagementCharaID = BackupData.restaurantInfo.eatManagementCharaID.value;
                // Only the first mostCookware.num dishes log cookware; when cookware is off,
                // useCookwareID is InvalidID, so every entry logs InvalidID.
                foodLogData.useCookwareID = useCookwareNumTmp > 0 ? sendData.useCookwareID : Defines.InvalidID;


                for (int j = 0; j < ingredientNum; ++j)
                {
                    FoodTable.RecipeInfo recipeInfo = FoodTable.GetRecipeInfo(foodID, j);
                    var needNum = recipeInfo._num.value; 
                    var useNum = useIngredientNum[j];

                    // Normal ingredient used.
                    if (needNum - useNum > 0)
                    {
                        // Normal use is logged when the remaining high-quality count is below one
                        // dish's need; for example, need 2 with 3 HQ over two dishes logs HQ only
                        // for dish 1, then both normal and HQ for dish 2.
                        foodLogData.useIngredientIDs.Add(recipeInfo._ingredientID.value);
                    }

                    // useHQIngredient
                    if (useNum > 0)
                    {
                        foodLogData.useHQIngredientIDs.Add(recipeInfo._ingredientID.value);
                        // Each dish takes one dish's need from the remaining high-quality count,
                        // clamped at 0, so later dishes see what is left.
                        useIngredientNum[j] -= needNum;
                        if (useIngredientNum[j] < 0)
                        {
                            useIngredientNum[j] = 0;
                        }
                    }
                }




                // add log list.
                PlayData.SolcheRequestData.SetCounterData(foodLogData);

                // tool use down.
                if (useCookwareNumTmp > 0)
                {
                    --useCookwareNumTmp;
                }

            }


            // Collects all the log data queued above into the request.
            sendData.solcheRequestDatas = PlayData.SolcheRequestData.GetRequestUserRestaurantFoodEatSolcheRequestData();

            return sendData;
        }

        /// <summary>
        /// Response (user/restaurant/food/eat).
        /// </summary>
        /// <remarks>サーバーからの応答を受けて、ローカルデータを更新する.
        /// </remarks>
        /// <param name="receiveData">response data.</param>
        /// <param name="sendedData">送信したデータ. cost resource.</param>
        /// <seealso cref="Network.NetworkCommand.ResponseUserRestaurantFoodEat"/>
        static public void ResponseSuccessAfterUpdate(ResponseUserRestaurantFoodEat receiveData, Network.NetworkCommand.RequestUserRestaurantFoodEat sendedData)
        {
            // The restaurant menu data is edited below and written back with SetRestaurantInfo
            // before the saves.
            var setData = PlayData.MenuData.GetRestaurantInfo();
            var setMyIngredient = Backup.BackupData.GetMyIngredientInfo();

            {

                // Takes the cook and eater from what was sent, not from the response.
                Backup.BackupData.restaurantInfo.cookManagementCharaID.value = sendedData.cookMCharaID;
                Backup.BackupData.restaurantInfo.eatManagementCharaID.value = sendedData.eatMCharaID;

                setData.SetInfoForEatScene(Backup.BackupData.restaurantInfo.eatManagementCharaID.value, receiveData);

                // Cook used.
                // 使った道具、調味料、調理数.
                setData.cookingFoodNum.value = sendedData.cookingNum;
                setData.selectCookingWareID.value = sendedData.useCookwareID;
                setData.useCookingWareNum.value = sendedData.useCookwareNum;
                setData.useSpicesNum.value = sendedData.useTasteSpiceNum;

                var ingredientSpecialNum = Table.FoodTable.GetRecipeNum(sendedData.foodID);
                for (int i = 0; i < ingredientSpecialNum; ++i)
                {
                    Table.FoodTable.RecipeInfo recipeInfo = FoodTable.GetRecipeInfo(sendedData.foodID, i);

                    // Assumes hqIngredients has at least as many entries as the recipe has
                    // ingredients, indexed in recipe order.
                    setData.hqIngredients[i].ingredientID.value = recipeInfo._ingredientID.value;
                    setData.hqIngredients[i].num.value = sendedData.ingredientDatas[i].useSpecialIngredientNum;

                    var needIngredientNum = recipeInfo._num.value * sendedData.cookingNum;
                    
                    // 上質食材消費.
                    var maxHQIngredientNum = setMyIngredient.GetMyIngredientNumHQ((uint)recipeInfo._ingredientID.value);
                    // New high-quality stock is the owned count minus the HQ used in the request.
                    var resultHQ = maxHQIngredientNum - sendedData.ingredientDatas[i].useSpecialIngredientNum;

                    // 通常食材消費.
                    var restIngredientNum = needIngredientNum - sendedData.ingredientDatas[i].useSpecialIngredientNum;
                    var maxIngredientNum = setMyIngredient.GetMyIngredientNumNormal((uint)recipeInfo._ingredientID.value);
                    // New normal stock is owned minus the part of the total need that HQ did not
                    // cover; for example, need 6 with 4 HQ used and 5 normal owned leaves 3.
                    var result = maxIngredientNum - restIngredientNum;


                    // Both counts are read before either is written, so the two subtractions do
                    // not affect each other.
                    Backup.BackupData.GetMyIngredientInfo().SetMyIngredientNumNormal((uint)recipeInfo._ingredientID.value, result);
                    Backup.BackupData.GetMyIngredientInfo().SetMyIngredientNumHQ((uint)recipeInfo._ingredientID.value, resultHQ);
                }

                // Subtracts only when cookware was sent with a positive count, using the ID just
                // stored in the menu data.
                if (sendedData.useCookwareID != Defines.InvalidID && sendedData.useCookwareNum > 0)
                {
                    //  道具消費.
                    var downCount = Backup.BackupData.myCookwareInfo.GetMyCookwareNum(setData.selectCookingWareID.value) - sendedData.useCookwareNum;
                    Backup.BackupData.myCookwareInfo.SetMyCookwareNum(setData.selectCookingWareID.value, downCount);

                }

                //  調味料消費.
                PlayData.MenuData.userPropertyInfo.SetSpices(PlayData.MenuData.userPropertyInfo.GetSpices() - sendedData.useTasteSpiceNum);


                // clear material select. (Not yet eat.)
                setData.selectIngredientInfo.Reset();

                // 食事後は食材選択画面へ戻る.
                setData.eatPreSceneType = PlayData.MenuData.RestaurantInfo.EatPreSceneType.Ingredient;

                // The doubled-nutrient flag is set only when the current lucky bonus type is
                // CookingFoodNutrient.
                setData.isEnableNutrientDoubleFromLuckyBonus = Table.LuckyBonusTable.GetLuckyBonusType(PlayData.MenuData.GetMainInfo().luckyBonus) == LuckyBonusType.CookingFoodNutrient;

                PlayData.MenuData.SetRestaurantInfo(setData);
                // Persists the changed character, user, restaurant, ingredient and cookware data
                // after the menu data has been written back.
                Backup.BackupData.GetMyCharaInfo().Save();
                Backup.BackupData.GetUserInfo().Save();
                Backup.BackupData.restaurantInfo.Save();

                // Cook used.
                Backup.BackupData.GetMyIngredientInfo().Save();
                Backup.BackupData.myCookwareInfo.Save();
            }

        }

        /// <summary>
        /// 栄養素が上限に達しているか調べる.
        /// 7なら3種類すべて上限値.
        /// </summary>
        /// <returns>The nutrient max.</returns>
        /// <param name="eatManagementID">Eat management identifier.</param>
        static public int CheckNutrientMax(uint eatManagementID)
        {
            Character eatCharacter = Character.CreateFromManagementChara(eatManagementID);

            

            // Returns -1 when no character exists for the management ID, which is outside the flag
            // range of 0 to 7.
            if (eatCharacter == null)
            {
                return -1;
            }

            return CheckNutrientMax(eatCharacter);
        }

        /// <summary>
        /// 栄養素が上限に達しているか調べる.
        /// 7なら3種類すべて上限値.
        /// </summary>
        /// <returns>The nutrient max.</returns>
        /// <param name="eatCharacter">Eat character.</param>
        static public int CheckNutrientMax(Character eatCharacter)
        {
            // A character already at max level is reported as AllMax without looking at its
            // nutrients.
            int maxLevel = Table.CharaTable.GetMaxLevel(eatCharacter.charaID);

            if (eatCharacter.level == maxLevel)
            {
                return (int)FlagNutrientMaxCheck.AllMax;  // max over
            }

            // 最大レベル直前までの累計経験値を取得.
            int nextMaxLevelExp = Table.CharaGrowthTypeExpTable.GetTotalEXP(Table.CharaTable.GetCharaGrowthType(eatCharacter.charaID), maxLevel - 1);   // -1 is MaxLevel exp is "MaxLevel", "MaxLevel - 1" exp is next check data.

            // next class up exp value.
            BackupData.NutrientInfo currentNutrinets = eatCharacter.nutrientInfo;
            // Each nutrient is compared with the total EXP needed to reach the level just below
            // max.
            return CoreProcessCheckNutrientMax(ref currentNutrinets, nextMaxLevelExp);
        }

        static public int CheckNutrientMax(ref BackupData.NutrientInfo nutrient, int totalExp)
        {

            return CoreProcessCheckNutrientMax(ref nutrient, totalExp);
        }

        /// <summary>
        /// Sets a bit for each nutrient at or above the threshold; for example, meat 500, fish 300
        /// and vegetable 600 against 500 give 1 | 4 = 5.
        /// </summary>
        static private int CoreProcessCheckNutrientMax(ref BackupData.NutrientInfo nutrient, int totalExp)
        {            
            var returnFlag = 0;
                      
            if (nutrient.meat.value >= totalExp)
            {
                returnFlag |= (int)FlagNutrientMaxCheck.Meat;
            }
            if (nutrient.fish.value >= totalExp)
            {
                returnFlag |= (int)FlagNutrientMaxCheck.Fish;
            }
            if (nutrient.vegetable.value >= totalExp)
            {
                returnFlag |= (int)FlagNutrientMaxCheck.Vegetable;
            }

            return returnFlag;
        }

        /// <summary>
        /// 料理を食べた場合に栄養素が上限に達するか調べる.
        /// </summary>
        /// <returns>-1:キャラなし.</returns>
        /// <param name="eatManagementID">Sample.</param>
        /// <param name="foodID">Sample.</param>
        /// <param name="nutrient">Sample.</param>
        static public int IsNutrientMaxForEat(uint eatManagementID, uint foodID, int nutrient)
        {

            Character eatCharacter = Character.CreateFromManagementChara(eatManagementID);

            if (eatCharacter == null)
            {
                // -1 means there is no character for the management ID.
                return -1;
            }


            return 0;
        }

        /// <summary>
        /// 料理を食べた場合に栄養素が上限に達するか調べる.
        /// </summary>
        /// <param name="eatCharacter">Sample.</param>
        /// <param name="foodID">Sample.</param>
        /// <param name="nutrient">Sample.</param>
        static public int IsNutrientMaxForEat(Character eatCharacter, uint foodID, int nutrient)
        {
            // Integer division, so 53 gives 10 to each non-favored nutrient.
            var anotherNutrient = nutrient / 5; // 得意以外の栄養素は1/5.

            int maxLevel = Table.CharaTable.GetMaxLevel(eatCharacter.charaID);
            if (eatCharacter.level == maxLevel)
            {
                // Max-level characters report AllMax whatever the food.
                return (int)FlagNutrientMaxCheck.AllMax;  // max over
            }

            // 最大レベル直前のキャラ以外は対象外.
            if (eatCharacter.level < maxLevel - 1)
            {
                // Characters more than one level below max always return 0, so only the level just
                // below max is checked.
                return 0;
            }


            GoodNutrientType nutrientType = Table.FoodTable.GetGoodNutrientType(foodID);
            
            // The current flags use the threshold for level max - 1, while the projection below
            // compares against the total EXP for max level itself.
            var beforeCheckResult = CheckNutrientMax(eatCharacter);
                        
            // 最大レベルまでの累計経験値を取得.
            int nextMaxLevelExp = Table.CharaGrowthTypeExpTable.GetTotalEXP(Table.CharaTable.GetCharaGrowthType(eatCharacter.charaID), maxLevel);   

            // Starts from the current flags and tests only the bits that are still clear; a
            // nutrient type outside the switch keeps the current flags unchanged.
            var checkResult = beforeCheckResult;

            switch (nutrientType)
            {
            // Meat food adds the full amount to meat and a fifth to fish and vegetable; for
            // example, amount 100, meat 900 and fish 950 against 1000 set Meat, but fish reaches
            // only 970.
            case GoodNutrientType.Meat:
                {
                    var isNowMeatMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Meat;
                    if (isNowMeatMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.meat.value + nutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Meat;
                        }
                    }

                    var isNowFishMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Fish;
                    if (isNowFishMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.fish.value + anotherNutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Fish;
                        }
                    }

                    var isNowVegeMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Vegetable;
                    if (isNowVegeMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.vegetable.value + anotherNutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Vegetable;
                        }
                    }
                }
                break;

            // Fish food adds the full amount to fish and a fifth to meat and vegetable.
            case GoodNutrientType.Fish:
                {
                    var isNowFishMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Fish;
                    if (isNowFishMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.fish.value + nutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Fish;
                        }
                    }

                    var isNowMeatMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Meat;
                    if (isNowMeatMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.meat.value + anotherNutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Meat;
                        }
                    }

                    var isNowVegeMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Vegetable;
                    if (isNowVegeMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.vegetable.value + anotherNutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Vegetable;
                        }
                    }
                }
                break;

            // Vegeta food adds the full amount to vegetable and a fifth to meat and fish.
            case GoodNutrientType.Vegeta:
                {
                    var isNowVegeMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Vegetable;
                    if (isNowVegeMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.vegetable.value + nutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Vegetable;
                        }
                    }

                    var isNowMeatMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Meat;
                    if (isNowMeatMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.meat.value + anotherNutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Meat;
                        }
                    }

                    var isNowFishMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Fish;
                    if (isNowFishMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.fish.value + anotherNutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Fish;
                        }
                    }
                }
                break;

            // Balance food adds the full amount to all three nutrients, not a fifth.
            case GoodNutrientType.Balance:
                {
                    var isNowMeatMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Meat;
                    if (isNowMeatMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.meat.value + nutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Meat;
                        }
                    }

                    var isNowFishMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Fish;
                    if (isNowFishMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.fish.value + nutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Fish;
                        }
                    }

                    var isNowVegeMax = beforeCheckResult & (int)FlagNutrientMaxCheck.Vegetable;
                    if (isNowVegeMax == 0)
                    {
                        var currentNutrinets = eatCharacter.nutrientInfo;
                        if (currentNutrinets.vegetable.value + nutrient >= nextMaxLevelExp)
                        {
                            checkResult |= (int)FlagNutrientMaxCheck.Vegetable;
                        }
                    }
                }
                break;

            }


            return checkResult;
        }

        static public bool IsRaiseFlag(int nowFlag, FlagNutrientMaxCheck checkFlag)
        {
            // True when any bit of checkFlag is set, so checking AllMax succeeds when even one
            // nutrient is flagged; for example, flag 5 checked for Fish gives 0, which is false.
            var result = (nowFlag & (int)checkFlag);
            return result > 0;
        }
        #endregion


        public static void Test()
        {
            // Treats the data path itself as a file to open and hash.
            var data = Application.dataPath;
             
            Debug.Log("data path [" + data + "]");

            // Opens the file read-only; both using blocks close the reader and the stream when
            // they exit.
            using(FileStream fileStream = new FileStream(data, FileMode.Open, System.IO.FileAccess.Read))
            {
                using (BinaryReader binaryReader=new BinaryReader(fileStream))
                {
                    Debug.Log("apk size [" + fileStream.Length.ToString() + "]");
                    // Reads the whole file into memory at once; the cast to int limits the length
                    // to int range.
                    var buf = binaryReader.ReadBytes((int)fileStream.Length);

                    MD5CryptoServiceProvider md5csp = new MD5CryptoServiceProvider();
                    var hash_value = md5csp.ComputeHash(buf);

                    // Logs the raw 16-byte digest decoded as UTF-8 text rather than as hex digits.
                    Debug.Log("result = " + Encoding.UTF8.GetString(hash_value));
                }
            }
        }
        #endregion
    }
}
