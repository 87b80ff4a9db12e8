/*
 * Groups many small enums directly under the namespace, one per screen, tutorial or category, each
 * listing Txt-numbered identifiers (a few use plain words) whose values are written out as their
 * positions, counting up from 0 in declaration order and ending with Max. Max therefore equals the
 * number of members before it, so it can bound a loop or size an array indexed by the enum.
 * Because every value is explicit, adding a member mid-list means renumbering all later members
 * and Max by hand; otherwise two names share a value and Max no longer matches the count, which
 * also changes what any stored integer refers to.
 */
namespace CommonProgramText
{
        /// <summary>
        /// A single identifier at 0 makes Max 1; this one-member shape repeats for several screens
        /// below, such as BalloonEquipment and ExLogMessage.
        /// </summary>
        public enum BalloonCharaAutoSkill
        {
            Txt66000 = 0,
            Max = 1,
        }
        
        public enum BalloonEquipment
        {
            Txt66200 = 0,
            Max = 1,
        }
        
        /// <summary>
        /// Four entries take values 0 to 3, so a table indexed by this enum and sized by Max holds
        /// exactly four items.
        /// </summary>
        public enum BloodGroup
        {
            Txt80800 = 0,
            Txt80801 = 1,
            Txt80802 = 2,
            Txt80803 = 3,
            Max = 4,
        }
        
        /// <summary>
        /// The identifier suffix jumps from 82405 to 82500 while values simply continue, so
        /// Txt82500 is 6 and Txt82505 is 11; the digits in a name cannot be used to compute its
        /// value.
        /// </summary>
        public enum CookingCategory
        {
            Txt82400 = 0,
            Txt82401 = 1,
            Txt82402 = 2,
            Txt82403 = 3,
            Txt82404 = 4,
            Txt82405 = 5,
            Txt82500 = 6,
            Txt82501 = 7,
            Txt82502 = 8,
            Txt82503 = 9,
            Txt82504 = 10,
            Txt82505 = 11,
            Max = 12,
        }
        
        /// <summary>
        /// Nine entries, 0 through 8, with Max at 9; adding a tenth means giving it 9 and moving
        /// Max to 10.
        /// </summary>
        public enum DateDisplay
        {
            Txt82800 = 0,
            Txt82801 = 1,
            Txt82802 = 2,
            Txt82803 = 3,
            Txt82804 = 4,
            Txt82805 = 5,
            Txt82806 = 6,
            Txt82807 = 7,
            Txt82808 = 8,
            Max = 9,
        }
        
        public enum DungeonAreaSelectSceneTutorial
        {
            Txt50060 = 0,
            Max = 1,
        }
        
        /// <summary>
        /// Suffixes step by two (50500, 50502) while values step by one, so Txt50502 is 1.
        /// </summary>
        public enum DungeonAreaSelectScene_02Tutorial
        {
            Txt50500 = 0,
            Txt50502 = 1,
            Max = 2,
        }
        
        public enum DungeonAreaSelectScene_03Tutorial
        {
            Txt54000 = 0,
            Txt54002 = 1,
            Txt54004 = 2,
            Txt54006 = 3,
            Max = 4,
        }
        
        /// <summary>
        /// A single entry, Txt10504 at 0; Max at 1 makes any Max-sized array one element long.
        /// </summary>
        public enum DungeonEventSelectScene
        {
            Txt10504 = 0,
            Max = 1,
        }
        
        public enum DungeonHelperSelectSceneTutorial
        {
            Txt50140 = 0,
            Max = 1,
        }
        
        public enum DungeonMemberSelectSceneTutorial
        {
            Txt50100 = 0,
            Txt50120 = 1,
            Max = 2,
        }
        
        /// <summary>
        /// The largest tutorial set here, with 27 entries; the 590xx identifiers follow the 50xxx
        /// run at values 23 to 26, so appending at the end keeps every earlier value stable,
        /// whereas inserting a member before Txt50170 would push it from 3 to 4 and Max from 27 to
        /// 28.
        /// </summary>
        public enum DungeonPlayScene_01Tutorial
        {
            Txt50160 = 0,
            Txt50162 = 1,
            Txt50164 = 2,
            Txt50170 = 3,
            Txt50180 = 4,
            Txt50182 = 5,
            Txt50240 = 6,
            Txt50260 = 7,
            Txt50280 = 8,
            Txt50290 = 9,
            Txt50292 = 10,
            Txt50300 = 11,
            Txt50320 = 12,
            Txt50340 = 13,
            Txt50380 = 14,
            Txt50382 = 15,
            Txt50384 = 16,
            Txt50400 = 17,
            Txt50420 = 18,
            Txt50440 = 19,
            Txt50442 = 20,
            Txt50444 = 21,
            Txt50460 = 22,
            Txt59000 = 23,
            Txt59002 = 24,
            Txt59004 = 25,
            Txt59005 = 26,
            Max = 27,
        }
        
        /// <summary>
        /// Txt52002, Txt52003 and Txt52004 are 1, 2 and 3, and the 591xx entries close the list at
        /// 14 to 16 before Max at 17.
        /// </summary>
        public enum DungeonPlayScene_02Tutorial
        {
            Txt52000 = 0,
            Txt52002 = 1,
            Txt52003 = 2,
            Txt52004 = 3,
            Txt52020 = 4,
            Txt52040 = 5,
            Txt52060 = 6,
            Txt52080 = 7,
            Txt52100 = 8,
            Txt52102 = 9,
            Txt52104 = 10,
            Txt52120 = 11,
            Txt52140 = 12,
            Txt52142 = 13,
            Txt59114 = 14,
            Txt59116 = 15,
            Txt59118 = 16,
            Max = 17,
        }
        
        public enum DungeonStageSelectSceneTutorial
        {
            Txt50080 = 0,
            Max = 1,
        }
        
        public enum DungeonStageSelectScene_02Tutorial
        {
            Txt52160 = 0,
            Txt52162 = 1,
            Max = 2,
        }
        
        /// <summary>
        /// Txt81210 sits at 7 right after Txt81206 at 6; the gap in suffixes leaves no gap in
        /// values.
        /// </summary>
        public enum ElementCategory
        {
            Txt81200 = 0,
            Txt81201 = 1,
            Txt81202 = 2,
            Txt81203 = 3,
            Txt81204 = 4,
            Txt81205 = 5,
            Txt81206 = 6,
            Txt81210 = 7,
            Max = 8,
        }
        
        public enum EquipmentCategory
        {
            Txt81000 = 0,
            Txt81001 = 1,
            Txt81002 = 2,
            Txt81003 = 3,
            Txt81004 = 4,
            Txt81005 = 5,
            Txt81006 = 6,
            Txt81007 = 7,
            Txt81008 = 8,
            Txt81009 = 9,
            Txt81010 = 10,
            Max = 11,
        }
        
        public enum ExLogMessage
        {
            Txt90501 = 0,
            Max = 1,
        }
        
        public enum GoodNutrientType
        {
            Txt80200 = 0,
            Txt80201 = 1,
            Txt80202 = 2,
            Txt80203 = 3,
            Max = 4,
        }
        
        /// <summary>
        /// Txt73400 and Txt73402 are 0 and 1, so the skipped suffix 73401 has no member and no
        /// value.
        /// </summary>
        public enum Icon_Ingredient
        {
            Txt73400 = 0,
            Txt73402 = 1,
            Max = 2,
        }
        
        public enum IngredientQuality
        {
            Txt86000 = 0,
            Txt86001 = 1,
            Max = 2,
        }
        
        /// <summary>
        /// Two runs, 87001 to 87011 at 0 to 10 and 87101 to 87107 at 11 to 17, share one contiguous
        /// range ending at Max 18.
        /// </summary>
        public enum LocalNotification
        {
            Txt87001 = 0,
            Txt87002 = 1,
            Txt87003 = 2,
            Txt87004 = 3,
            Txt87005 = 4,
            Txt87006 = 5,
            Txt87007 = 6,
            Txt87008 = 7,
            Txt87009 = 8,
            Txt87010 = 9,
            Txt87011 = 10,
            Txt87101 = 11,
            Txt87102 = 12,
            Txt87103 = 13,
            Txt87104 = 14,
            Txt87105 = 15,
            Txt87106 = 16,
            Txt87107 = 17,
            Max = 18,
        }
        
        /// <summary>
        /// Declaration order, not suffix order, sets each value: Txt90024 is 3 and Txt90025 is 4,
        /// ahead of Txt90003 at 5, and Txt90041 is 13. Sorting these members by name would renumber
        /// most of them and alter the meaning of any stored value; a new member takes the next
        /// value, 50, and Max moves to 51.
        /// </summary>
        public enum LogMessage
        {
            Txt90000 = 0,
            Txt90001 = 1,
            Txt90002 = 2,
            Txt90024 = 3,
            Txt90025 = 4,
            Txt90003 = 5,
            Txt90004 = 6,
            Txt90049 = 7,
            Txt90050 = 8,
            Txt90051 = 9,
            Txt90005 = 10,
            Txt90006 = 11,
            Txt90007 = 12,
            Txt90041 = 13,
            Txt90008 = 14,
            Txt90023 = 15,
            Txt90009 = 16,
            Txt90010 = 17,
            Txt90034 = 18,
            Txt90035 = 19,
            Txt90012 = 20,
            Txt90013 = 21,
            Txt90014 = 22,
            Txt90015 = 23,
            Txt90016 = 24,
            Txt90017 = 25,
            Txt90040 = 26,
            Txt90018 = 27,
            Txt90027 = 28,
            Txt90019 = 29,
            Txt90030 = 30,
            Txt90031 = 31,
            Txt90032 = 32,
            Txt90020 = 33,
            Txt90021 = 34,
            Txt90022 = 35,
            Txt90028 = 36,
            Txt90029 = 37,
            Txt90033 = 38,
            Txt90036 = 39,
            Txt90037 = 40,
            Txt90038 = 41,
            Txt90039 = 42,
            Txt90042 = 43,
            Txt90048 = 44,
            Txt90043 = 45,
            Txt90044 = 46,
            Txt90045 = 47,
            Txt90046 = 48,
            Txt90047 = 49,
            Max = 50,
        }
        
        /// <summary>
        /// Txt01401 at 0 and Txt01402 at 1; the leading zero belongs to the name only.
        /// </summary>
        public enum LoginScene
        {
            Txt01401 = 0,
            Txt01402 = 1,
            Max = 2,
        }
        
        /// <summary>
        /// Fourteen entries, 0 to 13, with Max at 14.
        /// </summary>
        public enum LuckyBonusType
        {
            Txt82000 = 0,
            Txt82001 = 1,
            Txt82002 = 2,
            Txt82003 = 3,
            Txt82004 = 4,
            Txt82005 = 5,
            Txt82006 = 6,
            Txt82007 = 7,
            Txt82008 = 8,
            Txt82009 = 9,
            Txt82010 = 10,
            Txt82011 = 11,
            Txt82012 = 12,
            Txt82013 = 13,
            Max = 14,
        }
        
        public enum MainSceneTutorial
        {
            Txt50580 = 0,
            Txt50582 = 1,
            Max = 2,
        }
        
        public enum MenuHelpScene
        {
            Txt60101 = 0,
            Txt60102 = 1,
            Txt60103 = 2,
            Txt60104 = 3,
            Txt60105 = 4,
            Max = 5,
        }
        
        public enum MenuTipsScene
        {
            Txt60600 = 0,
            Max = 1,
        }
        
        /// <summary>
        /// Entries 0 to 13 give the same fourteen-slot layout as LuckyBonusType.
        /// </summary>
        public enum MissonType
        {
            Txt81800 = 0,
            Txt81801 = 1,
            Txt81802 = 2,
            Txt81803 = 3,
            Txt81804 = 4,
            Txt81805 = 5,
            Txt81806 = 6,
            Txt81807 = 7,
            Txt81808 = 8,
            Txt81809 = 9,
            Txt81810 = 10,
            Txt81811 = 11,
            Txt81812 = 12,
            Txt81813 = 13,
            Max = 14,
        }
        
        public enum MonsterCategory
        {
            Txt81400 = 0,
            Txt81401 = 1,
            Txt81402 = 2,
            Txt81403 = 3,
            Txt81404 = 4,
            Max = 5,
        }
        
        /// <summary>
        /// Suffixes skip 70005, 70006, 70030 and 70031, yet values stay contiguous: Txt70007 is 4
        /// and Txt70032 is 27, giving 35 entries before Max.
        /// </summary>
        public enum NetworkError
        {
            Txt70001 = 0,
            Txt70002 = 1,
            Txt70003 = 2,
            Txt70004 = 3,
            Txt70007 = 4,
            Txt70008 = 5,
            Txt70009 = 6,
            Txt70010 = 7,
            Txt70011 = 8,
            Txt70012 = 9,
            Txt70013 = 10,
            Txt70014 = 11,
            Txt70015 = 12,
            Txt70016 = 13,
            Txt70017 = 14,
            Txt70018 = 15,
            Txt70019 = 16,
            Txt70020 = 17,
            Txt70021 = 18,
            Txt70022 = 19,
            Txt70023 = 20,
            Txt70024 = 21,
            Txt70025 = 22,
            Txt70026 = 23,
            Txt70027 = 24,
            Txt70028 = 25,
            Txt70029 = 26,
            Txt70032 = 27,
            Txt70033 = 28,
            Txt70034 = 29,
            Txt70035 = 30,
            Txt70036 = 31,
            Txt70037 = 32,
            Txt70038 = 33,
            Txt70039 = 34,
            Max = 35,
        }
        
        /// <summary>
        /// Three entries, 0 to 2, beside GoodNutrientType above, which has four.
        /// </summary>
        public enum NutrientType
        {
            Txt80000 = 0,
            Txt80001 = 1,
            Txt80002 = 2,
            Max = 3,
        }
        
        /// <summary>
        /// Txt50007 at 4 breaks the even-suffix pattern but not the value sequence, which stays 0
        /// to 8.
        /// </summary>
        public enum OpeningTutorial
        {
            Txt50000 = 0,
            Txt50002 = 1,
            Txt50004 = 2,
            Txt50006 = 3,
            Txt50007 = 4,
            Txt50008 = 5,
            Txt50010 = 6,
            Txt50012 = 7,
            Txt50014 = 8,
            Max = 9,
        }
        
        public enum OrderResultSceneTutorial
        {
            Txt50540 = 0,
            Max = 1,
        }
        
        public enum OrderTopScene_01Tutorial
        {
            Txt50520 = 0,
            Txt50522 = 1,
            Max = 2,
        }
        
        public enum OrderTopScene_02Tutorial
        {
            Txt50560 = 0,
            Txt50562 = 1,
            Max = 2,
        }
        
        /// <summary>
        /// Two identifiers, 0 and 1, with Max at 2.
        /// </summary>
        public enum Other
        {
            Txt20003 = 0,
            Txt20010 = 1,
            Max = 2,
        }
        
        /// <summary>
        /// Seven entries 0 to 6; Txt53640 is the last at 6.
        /// </summary>
        public enum PartyFormSceneTutorial
        {
            Txt53600 = 0,
            Txt53620 = 1,
            Txt53622 = 2,
            Txt53624 = 3,
            Txt53630 = 4,
            Txt53632 = 5,
            Txt53640 = 6,
            Max = 7,
        }
        
        public enum RankingTopSceneTutorial
        {
            Txt53400 = 0,
            Txt53402 = 1,
            Txt53420 = 2,
            Txt53422 = 3,
            Txt53424 = 4,
            Txt53426 = 5,
            Max = 6,
        }
        
        /// <summary>
        /// Seven entries 0 to 6 end with Max at 7.
        /// </summary>
        public enum RecipeCategory
        {
            Txt83000 = 0,
            Txt83001 = 1,
            Txt83002 = 2,
            Txt83003 = 3,
            Txt83004 = 4,
            Txt83005 = 5,
            Txt83006 = 6,
            Max = 7,
        }
        
        public enum RestaurantChefSelectSceneTutorial
        {
            Txt51040 = 0,
            Txt51041 = 1,
            Txt51042 = 2,
            Max = 3,
        }
        
        public enum RestaurantEatSceneTutorial
        {
            Txt51080 = 0,
            Txt51082 = 1,
            Txt51084 = 2,
            Txt51086 = 3,
            Max = 4,
        }
        
        public enum RestaurantEatScene_02Tutorial
        {
            Txt53800 = 0,
            Txt53802 = 1,
            Txt53804 = 2,
            Txt53806 = 3,
            Max = 4,
        }
        
        public enum RestaurantFoodSelectScene_02Tutorial
        {
            Txt51100 = 0,
            Max = 1,
        }
        
        public enum RestaurantFoodSelectScene_03Tutorial
        {
            Txt53200 = 0,
            Txt53202 = 1,
            Txt53204 = 2,
            Txt53220 = 3,
            Max = 4,
        }
        
        /// <summary>
        /// Txt51068 follows Txt51062 directly at 2, with Max at 3.
        /// </summary>
        public enum RestaurantIngredientSelectSceneTutorial
        {
            Txt51060 = 0,
            Txt51062 = 1,
            Txt51068 = 2,
            Max = 3,
        }
        
        public enum RestaurantShareSceneTutorial
        {
            Txt53000 = 0,
            Txt53002 = 1,
            Txt53004 = 2,
            Max = 3,
        }
        
        public enum RestaurantTopSceneTutorial
        {
            Txt51000 = 0,
            Txt51002 = 1,
            Txt51004 = 2,
            Max = 3,
        }
        
        /// <summary>
        /// Txt63241 to Txt63243 take 3 to 5, before Txt63210 at 6, while Txt63240 comes later at
        /// 10; lookups must go by the member, since the suffix order does not match the values.
        /// </summary>
        public enum RootMenu
        {
            Txt63202 = 0,
            Txt63203 = 1,
            Txt63204 = 2,
            Txt63241 = 3,
            Txt63242 = 4,
            Txt63243 = 5,
            Txt63210 = 6,
            Txt63211 = 7,
            Txt63220 = 8,
            Txt63230 = 9,
            Txt63240 = 10,
            Txt63260 = 11,
            Txt63261 = 12,
            Txt63262 = 13,
            Txt63263 = 14,
            Txt63264 = 15,
            Txt63265 = 16,
            Txt63266 = 17,
            Txt63267 = 18,
            Txt63268 = 19,
            Max = 20,
        }
        
        /// <summary>
        /// Unlike its neighbours these members use plain words, yet follow the same rule: Low 0,
        /// High 1, S 2, A 3, Max 4.
        /// </summary>
        public enum SkillGrowthType
        {
            Low = 0,
            High = 1,
            S = 2,
            A = 3,
            Max = 4,
        }
        
        /// <summary>
        /// Gold is the only unit, so Max is 1.
        /// </summary>
        public enum Unit
        {
            Gold = 0,
            Max = 1,
        }
        
        /// <summary>
        /// Txt16086 is 21, placed between Txt16059 at 20 and Txt16060 at 22; the 34 entries run 0
        /// to 33, so Max is 34.
        /// </summary>
        public enum Window_Common
        {
            Txt01225 = 0,
            Txt01226 = 1,
            Txt01301 = 2,
            Txt01302 = 3,
            Txt01303 = 4,
            Txt01304 = 5,
            Txt02011 = 6,
            Txt02012 = 7,
            Txt07268 = 8,
            Txt07269 = 9,
            Txt12210 = 10,
            Txt12211 = 11,
            Txt12220 = 12,
            Txt12221 = 13,
            Txt13019 = 14,
            Txt13020 = 15,
            Txt13021 = 16,
            Txt14003 = 17,
            Txt14004 = 18,
            Txt16058 = 19,
            Txt16059 = 20,
            Txt16086 = 21,
            Txt16060 = 22,
            Txt16061 = 23,
            Txt16078 = 24,
            Txt16079 = 25,
            Txt16083 = 26,
            Txt16084 = 27,
            Txt24030 = 28,
            Txt24031 = 29,
            Txt24032 = 30,
            Txt24033 = 31,
            Txt29539 = 32,
            Txt29540 = 33,
            Max = 34,
        }
}
