/*
 * Maps party-buff part IDs to their PartyBuffParts_<ID> classes in three parallel places. A switch
 * in Generate builds instances. Two static delegate dictionaries, filled once in the static
 * constructor, read a class's effect resource data and its used-buff ID list without creating an
 * instance. All three cover IDs 800000 to 800057 with the same four gaps (800004, 800017, 800021,
 * 800028), and for those nothing is built and null comes back. Adding a part means one new case
 * and one Add in each dictionary; if any of them is missed, that path returns null while the
 * others still work.
 */
using System;
using System.Collections.Generic;
using DungeonPlayScene;

namespace DungeonPlayScene
{
    public class PartyBuffPartsGenerator
    {
        /// <summary>
        /// Matches the static parameterless GetEffectResourceData on each part class, so that data
        /// can be read by ID without building a part.
        /// </summary>
        private delegate Action.EffectResourceData[] GetEffectResourceDataFunc();
        /// <summary>
        /// Matches each part class's static GetUseBuffData, which returns buff IDs as uint values.
        /// </summary>
        private delegate uint[] GetUseBuffDataFunc();
        
        /// <summary>
        /// The reference is readonly, and the contents are added only in the static constructor.
        /// All callers share this one table.
        /// </summary>
        private static readonly Dictionary<uint, GetEffectResourceDataFunc> getEffectResourceFuncs = new Dictionary<uint, GetEffectResourceDataFunc>();
        /// <summary>
        /// Uses the same keys as getEffectResourceFuncs. The two tables are filled separately, so a
        /// key added to one must be added to the other by hand.
        /// </summary>
        private static readonly Dictionary<uint, GetUseBuffDataFunc>        getUseBuffFuncs = new Dictionary<uint, GetUseBuffDataFunc>();

        #region EffectResourceDataと使用するバフが削除された時のIDリスト取得用コード

        /// <summary>
        /// Runs once, before the first use of any static member of this class, Generate included.
        /// Dictionary.Add throws on a duplicate key, so listing an ID twice makes this constructor
        /// fail, and every later use of the class then throws TypeInitializationException.
        /// </summary>
        static PartyBuffPartsGenerator()
        {
            // Each value is a method group converted to the delegate type. The part class must
            // therefore have a static parameterless method with a matching return type, or this
            // line does not compile.
            getEffectResourceFuncs.Add(800000, PartyBuffParts_800000.GetEffectResourceData);
            getEffectResourceFuncs.Add(800001, PartyBuffParts_800001.GetEffectResourceData);
            getEffectResourceFuncs.Add(800002, PartyBuffParts_800002.GetEffectResourceData);
            getEffectResourceFuncs.Add(800003, PartyBuffParts_800003.GetEffectResourceData);

            // 800004 is skipped, matching the case in Generate that builds nothing for it.
            getEffectResourceFuncs.Add(800005, PartyBuffParts_800005.GetEffectResourceData);

            getEffectResourceFuncs.Add(800006, PartyBuffParts_800006.GetEffectResourceData);
            getEffectResourceFuncs.Add(800007, PartyBuffParts_800007.GetEffectResourceData);
            getEffectResourceFuncs.Add(800008, PartyBuffParts_800008.GetEffectResourceData);

            getEffectResourceFuncs.Add(800009, PartyBuffParts_800009.GetEffectResourceData);
            getEffectResourceFuncs.Add(800010, PartyBuffParts_800010.GetEffectResourceData);

            getEffectResourceFuncs.Add(800011, PartyBuffParts_800011.GetEffectResourceData);
            getEffectResourceFuncs.Add(800012, PartyBuffParts_800012.GetEffectResourceData);

            getEffectResourceFuncs.Add(800013, PartyBuffParts_800013.GetEffectResourceData);
            getEffectResourceFuncs.Add(800014, PartyBuffParts_800014.GetEffectResourceData);
            getEffectResourceFuncs.Add(800015, PartyBuffParts_800015.GetEffectResourceData);
            getEffectResourceFuncs.Add(800016, PartyBuffParts_800016.GetEffectResourceData);

            // 800017 has no entry, so GetBuffEffectResourceData(800017) finds no key and returns
            // null.
            getEffectResourceFuncs.Add(800018, PartyBuffParts_800018.GetEffectResourceData);
            getEffectResourceFuncs.Add(800019, PartyBuffParts_800019.GetEffectResourceData);
            getEffectResourceFuncs.Add(800020, PartyBuffParts_800020.GetEffectResourceData);

            // 800021 is also absent, in line with the empty case in Generate.
            getEffectResourceFuncs.Add(800022, PartyBuffParts_800022.GetEffectResourceData);
            getEffectResourceFuncs.Add(800023, PartyBuffParts_800023.GetEffectResourceData);
            getEffectResourceFuncs.Add(800024, PartyBuffParts_800024.GetEffectResourceData);
            getEffectResourceFuncs.Add(800025, PartyBuffParts_800025.GetEffectResourceData);

            getEffectResourceFuncs.Add(800026, PartyBuffParts_800026.GetEffectResourceData);
            getEffectResourceFuncs.Add(800027, PartyBuffParts_800027.GetEffectResourceData);

            // 800028 is absent too, so both lookups and Generate give null for it.
            getEffectResourceFuncs.Add(800029, PartyBuffParts_800029.GetEffectResourceData);
            getEffectResourceFuncs.Add(800030, PartyBuffParts_800030.GetEffectResourceData);
            getEffectResourceFuncs.Add(800031, PartyBuffParts_800031.GetEffectResourceData);
            getEffectResourceFuncs.Add(800032, PartyBuffParts_800032.GetEffectResourceData);
            getEffectResourceFuncs.Add(800033, PartyBuffParts_800033.GetEffectResourceData);
            getEffectResourceFuncs.Add(800034, PartyBuffParts_800034.GetEffectResourceData);
            getEffectResourceFuncs.Add(800035, PartyBuffParts_800035.GetEffectResourceData);
            getEffectResourceFuncs.Add(800036, PartyBuffParts_800036.GetEffectResourceData);
            getEffectResourceFuncs.Add(800037, PartyBuffParts_800037.GetEffectResourceData);
            getEffectResourceFuncs.Add(800038, PartyBuffParts_800038.GetEffectResourceData);
            getEffectResourceFuncs.Add(800039, PartyBuffParts_800039.GetEffectResourceData);
            getEffectResourceFuncs.Add(800040, PartyBuffParts_800040.GetEffectResourceData);
            getEffectResourceFuncs.Add(800041, PartyBuffParts_800041.GetEffectResourceData);
            getEffectResourceFuncs.Add(800042, PartyBuffParts_800042.GetEffectResourceData);
            getEffectResourceFuncs.Add(800043, PartyBuffParts_800043.GetEffectResourceData);
            getEffectResourceFuncs.Add(800044, PartyBuffParts_800044.GetEffectResourceData);
            getEffectResourceFuncs.Add(800045, PartyBuffParts_800045.GetEffectResourceData);
            getEffectResourceFuncs.Add(800046, PartyBuffParts_800046.GetEffectResourceData);
            getEffectResourceFuncs.Add(800047, PartyBuffParts_800047.GetEffectResourceData);
            getEffectResourceFuncs.Add(800048, PartyBuffParts_800048.GetEffectResourceData);
            getEffectResourceFuncs.Add(800049, PartyBuffParts_800049.GetEffectResourceData);
            getEffectResourceFuncs.Add(800050, PartyBuffParts_800050.GetEffectResourceData);
            getEffectResourceFuncs.Add(800051, PartyBuffParts_800051.GetEffectResourceData);
            getEffectResourceFuncs.Add(800052, PartyBuffParts_800052.GetEffectResourceData);
            getEffectResourceFuncs.Add(800053, PartyBuffParts_800053.GetEffectResourceData);
            getEffectResourceFuncs.Add(800054, PartyBuffParts_800054.GetEffectResourceData);
            getEffectResourceFuncs.Add(800055, PartyBuffParts_800055.GetEffectResourceData);
            getEffectResourceFuncs.Add(800056, PartyBuffParts_800056.GetEffectResourceData);
            // This is the last effect entry. The use-buff table below must list the same IDs.
            getEffectResourceFuncs.Add(800057, PartyBuffParts_800057.GetEffectResourceData);

            // Registered in the same ID order as the effect table, with the same four IDs left
            // out.
            getUseBuffFuncs.Add(800000, PartyBuffParts_800000.GetUseBuffData);
            getUseBuffFuncs.Add(800001, PartyBuffParts_800001.GetUseBuffData);
            getUseBuffFuncs.Add(800002, PartyBuffParts_800002.GetUseBuffData);
            getUseBuffFuncs.Add(800003, PartyBuffParts_800003.GetUseBuffData);
            // 800004 is skipped here, as in the effect table.
            getUseBuffFuncs.Add(800005, PartyBuffParts_800005.GetUseBuffData);
            getUseBuffFuncs.Add(800006, PartyBuffParts_800006.GetUseBuffData);
            getUseBuffFuncs.Add(800007, PartyBuffParts_800007.GetUseBuffData);
            getUseBuffFuncs.Add(800008, PartyBuffParts_800008.GetUseBuffData);
            getUseBuffFuncs.Add(800009, PartyBuffParts_800009.GetUseBuffData);
            getUseBuffFuncs.Add(800010, PartyBuffParts_800010.GetUseBuffData);
            getUseBuffFuncs.Add(800011, PartyBuffParts_800011.GetUseBuffData);
            getUseBuffFuncs.Add(800012, PartyBuffParts_800012.GetUseBuffData);
            getUseBuffFuncs.Add(800013, PartyBuffParts_800013.GetUseBuffData);
            getUseBuffFuncs.Add(800014, PartyBuffParts_800014.GetUseBuffData);
            getUseBuffFuncs.Add(800015, PartyBuffParts_800015.GetUseBuffData);
            getUseBuffFuncs.Add(800016, PartyBuffParts_800016.GetUseBuffData);
            // 800017 is skipped, matching its missing effect entry.
            getUseBuffFuncs.Add(800018, PartyBuffParts_800018.GetUseBuffData);
            getUseBuffFuncs.Add(800019, PartyBuffParts_800019.GetUseBuffData);
            getUseBuffFuncs.Add(800020, PartyBuffParts_800020.GetUseBuffData);
            // 800021 is skipped, matching its missing effect entry.
            getUseBuffFuncs.Add(800022, PartyBuffParts_800022.GetUseBuffData);
            getUseBuffFuncs.Add(800023, PartyBuffParts_800023.GetUseBuffData);
            getUseBuffFuncs.Add(800024, PartyBuffParts_800024.GetUseBuffData);
            getUseBuffFuncs.Add(800025, PartyBuffParts_800025.GetUseBuffData);
            getUseBuffFuncs.Add(800026, PartyBuffParts_800026.GetUseBuffData);
            getUseBuffFuncs.Add(800027, PartyBuffParts_800027.GetUseBuffData);
            // 800028 is skipped, matching its missing effect entry.
            getUseBuffFuncs.Add(800029, PartyBuffParts_800029.GetUseBuffData);
            getUseBuffFuncs.Add(800030, PartyBuffParts_800030.GetUseBuffData);
            getUseBuffFuncs.Add(800031, PartyBuffParts_800031.GetUseBuffData);
            getUseBuffFuncs.Add(800032, PartyBuffParts_800032.GetUseBuffData);
            getUseBuffFuncs.Add(800033, PartyBuffParts_800033.GetUseBuffData);
            getUseBuffFuncs.Add(800034, PartyBuffParts_800034.GetUseBuffData);
            getUseBuffFuncs.Add(800035, PartyBuffParts_800035.GetUseBuffData);
            getUseBuffFuncs.Add(800036, PartyBuffParts_800036.GetUseBuffData);
            getUseBuffFuncs.Add(800037, PartyBuffParts_800037.GetUseBuffData);
            getUseBuffFuncs.Add(800038, PartyBuffParts_800038.GetUseBuffData);
            getUseBuffFuncs.Add(800039, PartyBuffParts_800039.GetUseBuffData);
            getUseBuffFuncs.Add(800040, PartyBuffParts_800040.GetUseBuffData);
            getUseBuffFuncs.Add(800041, PartyBuffParts_800041.GetUseBuffData);
            getUseBuffFuncs.Add(800042, PartyBuffParts_800042.GetUseBuffData);
            getUseBuffFuncs.Add(800043, PartyBuffParts_800043.GetUseBuffData);
            getUseBuffFuncs.Add(800044, PartyBuffParts_800044.GetUseBuffData);
            getUseBuffFuncs.Add(800045, PartyBuffParts_800045.GetUseBuffData);
            getUseBuffFuncs.Add(800046, PartyBuffParts_800046.GetUseBuffData);
            getUseBuffFuncs.Add(800047, PartyBuffParts_800047.GetUseBuffData);
            getUseBuffFuncs.Add(800048, PartyBuffParts_800048.GetUseBuffData);
            getUseBuffFuncs.Add(800049, PartyBuffParts_800049.GetUseBuffData);
            getUseBuffFuncs.Add(800050, PartyBuffParts_800050.GetUseBuffData);
            getUseBuffFuncs.Add(800051, PartyBuffParts_800051.GetUseBuffData);
            getUseBuffFuncs.Add(800052, PartyBuffParts_800052.GetUseBuffData);
            getUseBuffFuncs.Add(800053, PartyBuffParts_800053.GetUseBuffData);
            getUseBuffFuncs.Add(800054, PartyBuffParts_800054.GetUseBuffData);
            getUseBuffFuncs.Add(800055, PartyBuffParts_800055.GetUseBuffData);
            getUseBuffFuncs.Add(800056, PartyBuffParts_800056.GetUseBuffData);
            // This is the last use-buff entry. A new ID past 800057 needs an Add here, an Add in
            // the effect table and a case in Generate.
            getUseBuffFuncs.Add(800057, PartyBuffParts_800057.GetUseBuffData);
        }
        #endregion
        
        /// <summary>
        /// Builds a new part for the ID and passes buffPartsID, parameters, interruptedAction and
        /// owner to its constructor unchanged, so any checks on them happen in each part class. It
        /// returns null for 800004 and 800021 and for any ID not listed, such as 800017, 800028 or
        /// 900000, so callers must handle null. It does not read the dictionaries, so a registered
        /// ID and a buildable ID can drift apart.
        /// </summary>
        public static BuffPartsBase Generate(uint buffPartsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
        {
            // Stays null unless a case assigns it. The empty cases and default return this null.
            BuffPartsBase retblock = null;
            switch (buffPartsID)
            {
            // Example: buffPartsID 800000 constructs PartyBuffParts_800000 and also passes 800000
            // in as that part's own ID.
            case 800000: retblock = new PartyBuffParts_800000(buffPartsID, parameters, interruptedAction, owner); break;
            case 800001: retblock = new PartyBuffParts_800001(buffPartsID, parameters, interruptedAction, owner); break;
            case 800002: retblock = new PartyBuffParts_800002(buffPartsID, parameters, interruptedAction, owner); break;
            case 800003: retblock = new PartyBuffParts_800003(buffPartsID, parameters, interruptedAction, owner); break;
            // Breaks with retblock still null, so no part object is created for this ID.
            case 800004:
                // テストスキルなので使われません
                break;
            case 800005: retblock = new PartyBuffParts_800005(buffPartsID, parameters, interruptedAction, owner); break;
            case 800006: retblock = new PartyBuffParts_800006(buffPartsID, parameters, interruptedAction, owner); break;
            case 800007: retblock = new PartyBuffParts_800007(buffPartsID, parameters, interruptedAction, owner); break;
            case 800008: retblock = new PartyBuffParts_800008(buffPartsID, parameters, interruptedAction, owner); break;
            case 800009: retblock = new PartyBuffParts_800009(buffPartsID, parameters, interruptedAction, owner); break;
            case 800010: retblock = new PartyBuffParts_800010(buffPartsID, parameters, interruptedAction, owner); break;
            case 800011: retblock = new PartyBuffParts_800011(buffPartsID, parameters, interruptedAction, owner); break;
            case 800012: retblock = new PartyBuffParts_800012(buffPartsID, parameters, interruptedAction, owner); break;
            case 800013: retblock = new PartyBuffParts_800013(buffPartsID, parameters, interruptedAction, owner); break;
            case 800014: retblock = new PartyBuffParts_800014(buffPartsID, parameters, interruptedAction, owner); break;
            case 800015: retblock = new PartyBuffParts_800015(buffPartsID, parameters, interruptedAction, owner); break;
            case 800016: retblock = new PartyBuffParts_800016(buffPartsID, parameters, interruptedAction, owner); break;
            // 800017はモンスター吹き飛ばし
            case 800018: retblock = new PartyBuffParts_800018(buffPartsID, parameters, interruptedAction, owner); break;
            // Each case creates a fresh instance on every call. Two calls with the same ID give
            // two separate parts.
            case 800019: retblock = new PartyBuffParts_800019(buffPartsID, parameters, interruptedAction, owner); break;
            case 800020: retblock = new PartyBuffParts_800020(buffPartsID, parameters, interruptedAction, owner); break;
            // Also leaves retblock null, the same as the 800004 case.
            case 800021:
                // サポーターのスキルなので未実装
                break;
            case 800022: retblock = new PartyBuffParts_800022(buffPartsID, parameters, interruptedAction, owner); break;
            case 800023: retblock = new PartyBuffParts_800023(buffPartsID, parameters, interruptedAction, owner); break;
            case 800024: retblock = new PartyBuffParts_800024(buffPartsID, parameters, interruptedAction, owner); break;
            case 800025: retblock = new PartyBuffParts_800025(buffPartsID, parameters, interruptedAction, owner); break;
            case 800026: retblock = new PartyBuffParts_800026(buffPartsID, parameters, interruptedAction, owner); break;
            case 800027: retblock = new PartyBuffParts_800027(buffPartsID, parameters, interruptedAction, owner); break;
            // 800028はモンスター状態解除
            case 800029: retblock = new PartyBuffParts_800029(buffPartsID, parameters, interruptedAction, owner); break;
            case 800030: retblock = new PartyBuffParts_800030(buffPartsID, parameters, interruptedAction, owner); break;
            case 800031: retblock = new PartyBuffParts_800031(buffPartsID, parameters, interruptedAction, owner); break;
            case 800032: retblock = new PartyBuffParts_800032(buffPartsID, parameters, interruptedAction, owner); break;
            case 800033: retblock = new PartyBuffParts_800033(buffPartsID, parameters, interruptedAction, owner); break;
            case 800034: retblock = new PartyBuffParts_800034(buffPartsID, parameters, interruptedAction, owner); break;
            case 800035: retblock = new PartyBuffParts_800035(buffPartsID, parameters, interruptedAction, owner); break;
            case 800036: retblock = new PartyBuffParts_800036(buffPartsID, parameters, interruptedAction, owner); break;
            case 800037: retblock = new PartyBuffParts_800037(buffPartsID, parameters, interruptedAction, owner); break;
            case 800038: retblock = new PartyBuffParts_800038(buffPartsID, parameters, interruptedAction, owner); break;
            case 800039: retblock = new PartyBuffParts_800039(buffPartsID, parameters, interruptedAction, owner); break;
            case 800040: retblock = new PartyBuffParts_800040(buffPartsID, parameters, interruptedAction, owner); break;
            case 800041: retblock = new PartyBuffParts_800041(buffPartsID, parameters, interruptedAction, owner); break;
            case 800042: retblock = new PartyBuffParts_800042(buffPartsID, parameters, interruptedAction, owner); break;
            case 800043: retblock = new PartyBuffParts_800043(buffPartsID, parameters, interruptedAction, owner); break;
            case 800044: retblock = new PartyBuffParts_800044(buffPartsID, parameters, interruptedAction, owner); break;
            case 800045: retblock = new PartyBuffParts_800045(buffPartsID, parameters, interruptedAction, owner); break;
            case 800046: retblock = new PartyBuffParts_800046(buffPartsID, parameters, interruptedAction, owner); break;
            case 800047: retblock = new PartyBuffParts_800047(buffPartsID, parameters, interruptedAction, owner); break;
            case 800048: retblock = new PartyBuffParts_800048(buffPartsID, parameters, interruptedAction, owner); break;
            case 800049: retblock = new PartyBuffParts_800049(buffPartsID, parameters, interruptedAction, owner); break;
            case 800050: retblock = new PartyBuffParts_800050(buffPartsID, parameters, interruptedAction, owner); break;
            case 800051: retblock = new PartyBuffParts_800051(buffPartsID, parameters, interruptedAction, owner); break;
            case 800052: retblock = new PartyBuffParts_800052(buffPartsID, parameters, interruptedAction, owner); break;
            case 800053: retblock = new PartyBuffParts_800053(buffPartsID, parameters, interruptedAction, owner); break;
            case 800054: retblock = new PartyBuffParts_800054(buffPartsID, parameters, interruptedAction, owner); break;
            case 800055: retblock = new PartyBuffParts_800055(buffPartsID, parameters, interruptedAction, owner); break;
            case 800056: retblock = new PartyBuffParts_800056(buffPartsID, parameters, interruptedAction, owner); break;
            case 800057: retblock = new PartyBuffParts_800057(buffPartsID, parameters, interruptedAction, owner); break;
            // Any other ID, including 800017 and 800028 noted above, leaves retblock null.
            default: break;
            }
            // Returns either the new part as a BuffPartsBase or null. No exception is thrown for
            // an unknown ID.
            return retblock;
        }

        /// <summary>
        /// Looks up the ID with TryGetValue instead of the indexer, so an unregistered ID gives
        /// null rather than a KeyNotFoundException. For a registered ID the delegate is invoked on
        /// every call, so the result is whatever the part class's static method returns at that
        /// moment.
        /// </summary>
        public static Action.EffectResourceData[] GetBuffEffectResourceData(uint buffPartsID)
        {
            GetEffectResourceDataFunc effectResourceDataFunc;
            if (getEffectResourceFuncs.TryGetValue(buffPartsID, out effectResourceDataFunc))
            {
                // Example: 800030 invokes PartyBuffParts_800030.GetEffectResourceData and returns
                // its array directly.
                return effectResourceDataFunc();
            }
            else
            {
                // Null here means the ID is not registered, which is not the same as a registered
                // part that returns an empty array.
                return null;
            }
        }

        /// <summary>
        /// Follows the same lookup pattern as GetBuffEffectResourceData, but over getUseBuffFuncs.
        /// The tables are filled separately, so an ID can be found here and missing there, or the
        /// reverse, if they drift.
        /// </summary>
        public static uint[] GetBuffUseBuffData(uint buffPartsID)
        {
            GetUseBuffDataFunc useBuffDataFunc;
            if (getUseBuffFuncs.TryGetValue(buffPartsID, out useBuffDataFunc))
            {
                // Example: 800057 invokes PartyBuffParts_800057.GetUseBuffData and returns its
                // uint array directly.
                return useBuffDataFunc();
            }
            else
            {
                // Reached for the four gap IDs and for anything outside 800000 to 800057, such as
                // 800004 or 900000.
                return null;
            }
        }
    }
}
