/*
 * Maps monster buff-part IDs to their MonsterBuffParts_ classes, for the contiguous block 1500000
 * through 1500066. A static constructor fills two private lookup tables with each class's static
 * GetEffectResourceData and GetUseBuffData methods. Callers can then ask for a part's effect
 * resources, or for the buff IDs it relies on, without creating an instance. Generate builds a
 * live part object through a switch statement, passing the caller's ID, parameter array,
 * interrupted action and owning monster buff straight through. Every public method returns null
 * for an ID it does not know, so callers must check the result.
 */
using System;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	/// <summary>
	/// Holds no instance state; every member is static, and the class only serves as a lookup point
	/// keyed by buff-part ID. Each ID is registered by hand in three places: a switch case, an
	/// effect-resource entry and a use-buff entry. An ID present in one place but missing from
	/// another makes only the missing path return null, with no error.
	/// </summary>
	public class MonsterBuffPartsGenerator
	{
		// エフェクトのリソース一覧を取得する処理をまとめた辞書
		private delegate Action.EffectResourceData[] GetEffectResourceDataFunc();
		/// <summary>
		/// Filled once in the static constructor and only read afterwards. A key here means the
		/// class with the matching suffix exposes a parameterless static GetEffectResourceData. The
		/// values are method groups, so nothing is computed until a lookup invokes them.
		/// </summary>
		private static readonly Dictionary<uint, GetEffectResourceDataFunc> getEffectResourceFuncs = new Dictionary<uint, GetEffectResourceDataFunc>();

		// バフが使用するバフ別の効果を取得する処理をまとめた辞書
		private delegate uint[] GetUseBuffDataFunc();
		/// <summary>
		/// Parallel to getEffectResourceFuncs and filled with the same 67 keys. Each entry returns
		/// the IDs of the buffs that part uses, as a uint array, rather than effect resources.
		/// </summary>
		private static readonly Dictionary<uint, GetUseBuffDataFunc> getUseBuffFuncs = new Dictionary<uint, GetUseBuffDataFunc>();
		

		/// <summary>
		/// Runs once, before the first access to any static member of this class, so both tables
		/// are complete before Generate or either lookup method runs. Dictionary.Add throws on a
		/// duplicate key. A repeated ID here would make the static constructor fail, and every
		/// later access to the class would then throw TypeInitializationException.
		/// </summary>
		static MonsterBuffPartsGenerator()
		{
			// Each line binds an ID to the static method of the class with the same numeric
			// suffix, for example 1500000 to MonsterBuffParts_1500000.GetEffectResourceData. If a
			// key and a class suffix disagree, the lookup silently returns another part's
			// resources.
			getEffectResourceFuncs.Add ( 1500000, MonsterBuffParts_1500000.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500001, MonsterBuffParts_1500001.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500002, MonsterBuffParts_1500002.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500003, MonsterBuffParts_1500003.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500004, MonsterBuffParts_1500004.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500005, MonsterBuffParts_1500005.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500006, MonsterBuffParts_1500006.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500007, MonsterBuffParts_1500007.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500008, MonsterBuffParts_1500008.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500009, MonsterBuffParts_1500009.GetEffectResourceData );

			getEffectResourceFuncs.Add ( 1500010, MonsterBuffParts_1500010.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500011, MonsterBuffParts_1500011.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500012, MonsterBuffParts_1500012.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500013, MonsterBuffParts_1500013.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500014, MonsterBuffParts_1500014.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500015, MonsterBuffParts_1500015.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500016, MonsterBuffParts_1500016.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500017, MonsterBuffParts_1500017.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500018, MonsterBuffParts_1500018.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500019, MonsterBuffParts_1500019.GetEffectResourceData );

			getEffectResourceFuncs.Add ( 1500020, MonsterBuffParts_1500020.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500021, MonsterBuffParts_1500021.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500022, MonsterBuffParts_1500022.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500023, MonsterBuffParts_1500023.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500024, MonsterBuffParts_1500024.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500025, MonsterBuffParts_1500025.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500026, MonsterBuffParts_1500026.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500027, MonsterBuffParts_1500027.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500028, MonsterBuffParts_1500028.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500029, MonsterBuffParts_1500029.GetEffectResourceData );

			getEffectResourceFuncs.Add ( 1500030, MonsterBuffParts_1500030.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500031, MonsterBuffParts_1500031.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500032, MonsterBuffParts_1500032.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500033, MonsterBuffParts_1500033.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500034, MonsterBuffParts_1500034.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500035, MonsterBuffParts_1500035.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500036, MonsterBuffParts_1500036.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500037, MonsterBuffParts_1500037.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500038, MonsterBuffParts_1500038.GetEffectResourceData );
			getEffectResourceFuncs.Add ( 1500039, MonsterBuffParts_1500039.GetEffectResourceData );

			getEffectResourceFuncs.Add(1500040, MonsterBuffParts_1500040.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500041, MonsterBuffParts_1500041.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500042, MonsterBuffParts_1500042.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500043, MonsterBuffParts_1500043.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500044, MonsterBuffParts_1500044.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500045, MonsterBuffParts_1500045.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500046, MonsterBuffParts_1500046.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500047, MonsterBuffParts_1500047.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500048, MonsterBuffParts_1500048.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500049, MonsterBuffParts_1500049.GetEffectResourceData);

			getEffectResourceFuncs.Add(1500050, MonsterBuffParts_1500050.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500051, MonsterBuffParts_1500051.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500052, MonsterBuffParts_1500052.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500053, MonsterBuffParts_1500053.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500054, MonsterBuffParts_1500054.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500055, MonsterBuffParts_1500055.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500056, MonsterBuffParts_1500056.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500057, MonsterBuffParts_1500057.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500058, MonsterBuffParts_1500058.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500059, MonsterBuffParts_1500059.GetEffectResourceData);

			getEffectResourceFuncs.Add(1500060, MonsterBuffParts_1500060.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500061, MonsterBuffParts_1500061.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500062, MonsterBuffParts_1500062.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500063, MonsterBuffParts_1500063.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500064, MonsterBuffParts_1500064.GetEffectResourceData);
			getEffectResourceFuncs.Add(1500065, MonsterBuffParts_1500065.GetEffectResourceData);
			// Last effect-resource entry. The highest registered ID is 1500066, so an ID such as
			// 1500067 fails TryGetValue and yields null.
			getEffectResourceFuncs.Add(1500066, MonsterBuffParts_1500066.GetEffectResourceData);

			// The use-buff registrations repeat the same ID list and the same key-to-suffix
			// pairing as the effect entries above. While the two lists stay identical, any ID with
			// effect data also has use-buff data, and the reverse.
			getUseBuffFuncs.Add ( 1500000, MonsterBuffParts_1500000.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500001, MonsterBuffParts_1500001.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500002, MonsterBuffParts_1500002.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500003, MonsterBuffParts_1500003.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500004, MonsterBuffParts_1500004.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500005, MonsterBuffParts_1500005.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500006, MonsterBuffParts_1500006.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500007, MonsterBuffParts_1500007.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500008, MonsterBuffParts_1500008.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500009, MonsterBuffParts_1500009.GetUseBuffData );

			getUseBuffFuncs.Add ( 1500010, MonsterBuffParts_1500010.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500011, MonsterBuffParts_1500011.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500012, MonsterBuffParts_1500012.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500013, MonsterBuffParts_1500013.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500014, MonsterBuffParts_1500014.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500015, MonsterBuffParts_1500015.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500016, MonsterBuffParts_1500016.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500017, MonsterBuffParts_1500017.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500018, MonsterBuffParts_1500018.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500019, MonsterBuffParts_1500019.GetUseBuffData );

			getUseBuffFuncs.Add ( 1500020, MonsterBuffParts_1500020.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500021, MonsterBuffParts_1500021.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500022, MonsterBuffParts_1500022.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500023, MonsterBuffParts_1500023.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500024, MonsterBuffParts_1500024.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500025, MonsterBuffParts_1500025.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500026, MonsterBuffParts_1500026.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500027, MonsterBuffParts_1500027.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500028, MonsterBuffParts_1500028.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500029, MonsterBuffParts_1500029.GetUseBuffData );

			getUseBuffFuncs.Add ( 1500030, MonsterBuffParts_1500030.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500031, MonsterBuffParts_1500031.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500032, MonsterBuffParts_1500032.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500033, MonsterBuffParts_1500033.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500034, MonsterBuffParts_1500034.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500035, MonsterBuffParts_1500035.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500036, MonsterBuffParts_1500036.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500037, MonsterBuffParts_1500037.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500038, MonsterBuffParts_1500038.GetUseBuffData );
			getUseBuffFuncs.Add ( 1500039, MonsterBuffParts_1500039.GetUseBuffData );

			getUseBuffFuncs.Add(1500040, MonsterBuffParts_1500040.GetUseBuffData);
			getUseBuffFuncs.Add(1500041, MonsterBuffParts_1500041.GetUseBuffData);
			getUseBuffFuncs.Add(1500042, MonsterBuffParts_1500042.GetUseBuffData);
			getUseBuffFuncs.Add(1500043, MonsterBuffParts_1500043.GetUseBuffData);
			getUseBuffFuncs.Add(1500044, MonsterBuffParts_1500044.GetUseBuffData);
			getUseBuffFuncs.Add(1500045, MonsterBuffParts_1500045.GetUseBuffData);
			getUseBuffFuncs.Add(1500046, MonsterBuffParts_1500046.GetUseBuffData);
			getUseBuffFuncs.Add(1500047, MonsterBuffParts_1500047.GetUseBuffData);
			getUseBuffFuncs.Add(1500048, MonsterBuffParts_1500048.GetUseBuffData);
			getUseBuffFuncs.Add(1500049, MonsterBuffParts_1500049.GetUseBuffData);

			getUseBuffFuncs.Add(1500050, MonsterBuffParts_1500050.GetUseBuffData);
			getUseBuffFuncs.Add(1500051, MonsterBuffParts_1500051.GetUseBuffData);
			getUseBuffFuncs.Add(1500052, MonsterBuffParts_1500052.GetUseBuffData);
			getUseBuffFuncs.Add(1500053, MonsterBuffParts_1500053.GetUseBuffData);
			getUseBuffFuncs.Add(1500054, MonsterBuffParts_1500054.GetUseBuffData);
			getUseBuffFuncs.Add(1500055, MonsterBuffParts_1500055.GetUseBuffData);
			getUseBuffFuncs.Add(1500056, MonsterBuffParts_1500056.GetUseBuffData);
			getUseBuffFuncs.Add(1500057, MonsterBuffParts_1500057.GetUseBuffData);
			getUseBuffFuncs.Add(1500058, MonsterBuffParts_1500058.GetUseBuffData);
			getUseBuffFuncs.Add(1500059, MonsterBuffParts_1500059.GetUseBuffData);

			getUseBuffFuncs.Add(1500060, MonsterBuffParts_1500060.GetUseBuffData);
			getUseBuffFuncs.Add(1500061, MonsterBuffParts_1500061.GetUseBuffData);
			getUseBuffFuncs.Add(1500062, MonsterBuffParts_1500062.GetUseBuffData);
			getUseBuffFuncs.Add(1500063, MonsterBuffParts_1500063.GetUseBuffData);
			getUseBuffFuncs.Add(1500064, MonsterBuffParts_1500064.GetUseBuffData);
			getUseBuffFuncs.Add(1500065, MonsterBuffParts_1500065.GetUseBuffData);
			// Final use-buff entry. Its ID matches the last effect entry and the last switch case
			// in Generate, 1500066.
			getUseBuffFuncs.Add(1500066, MonsterBuffParts_1500066.GetUseBuffData);
		}

		/// <summary>
		/// Creates a new buff-part object for buffPartsID, choosing the concrete class by ID and
		/// passing all four arguments unchanged to its constructor. The ID itself is passed along
		/// with the others. Each part's constructor decides how parameters and interruptedAction
		/// are read and whether null is accepted. Each call returns a fresh instance, so two buffs
		/// that use the same part ID get separate objects.
		/// </summary>
		public static BuffPartsBase Generate ( uint buffPartsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
		{
			// Starts as null so that an ID with no matching case reaches the return unchanged.
			BuffPartsBase ret = null;

			// Construction uses a switch rather than the dictionaries because each constructor
			// takes arguments, while the tables only store parameterless static methods. There is
			// no default case. Any ID outside 1500000–1500066, such as 1400000 or 1500067, matches
			// nothing and leaves ret null.
			switch ( buffPartsID )
			{
				// Every case follows this pattern: ID 1500000 constructs MonsterBuffParts_1500000,
				// assigns it to ret through its base type BuffPartsBase, then breaks out of the
				// switch.
				case 1500000: ret = new MonsterBuffParts_1500000 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500001: ret = new MonsterBuffParts_1500001 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500002: ret = new MonsterBuffParts_1500002 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500003: ret = new MonsterBuffParts_1500003 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500004: ret = new MonsterBuffParts_1500004 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500005: ret = new MonsterBuffParts_1500005 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500006: ret = new MonsterBuffParts_1500006 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500007: ret = new MonsterBuffParts_1500007 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500008: ret = new MonsterBuffParts_1500008 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500009: ret = new MonsterBuffParts_1500009 ( buffPartsID, parameters, interruptedAction, owner ); break;

				case 1500010: ret = new MonsterBuffParts_1500010 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500011: ret = new MonsterBuffParts_1500011 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500012: ret = new MonsterBuffParts_1500012 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500013: ret = new MonsterBuffParts_1500013 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500014: ret = new MonsterBuffParts_1500014 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500015: ret = new MonsterBuffParts_1500015 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500016: ret = new MonsterBuffParts_1500016 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500017: ret = new MonsterBuffParts_1500017 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500018: ret = new MonsterBuffParts_1500018 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500019: ret = new MonsterBuffParts_1500019 ( buffPartsID, parameters, interruptedAction, owner ); break;

				case 1500020: ret = new MonsterBuffParts_1500020 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500021: ret = new MonsterBuffParts_1500021 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500022: ret = new MonsterBuffParts_1500022 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500023: ret = new MonsterBuffParts_1500023 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500024: ret = new MonsterBuffParts_1500024 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500025: ret = new MonsterBuffParts_1500025 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500026: ret = new MonsterBuffParts_1500026 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500027: ret = new MonsterBuffParts_1500027 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500028: ret = new MonsterBuffParts_1500028 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500029: ret = new MonsterBuffParts_1500029 ( buffPartsID, parameters, interruptedAction, owner ); break;

				case 1500030: ret = new MonsterBuffParts_1500030 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500031: ret = new MonsterBuffParts_1500031 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500032: ret = new MonsterBuffParts_1500032 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500033: ret = new MonsterBuffParts_1500033 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500034: ret = new MonsterBuffParts_1500034 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500035: ret = new MonsterBuffParts_1500035 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500036: ret = new MonsterBuffParts_1500036 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500037: ret = new MonsterBuffParts_1500037 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500038: ret = new MonsterBuffParts_1500038 ( buffPartsID, parameters, interruptedAction, owner ); break;
				case 1500039: ret = new MonsterBuffParts_1500039 ( buffPartsID, parameters, interruptedAction, owner ); break;

				case 1500040: ret = new MonsterBuffParts_1500040(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500041: ret = new MonsterBuffParts_1500041(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500042: ret = new MonsterBuffParts_1500042(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500043: ret = new MonsterBuffParts_1500043(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500044: ret = new MonsterBuffParts_1500044(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500045: ret = new MonsterBuffParts_1500045(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500046: ret = new MonsterBuffParts_1500046(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500047: ret = new MonsterBuffParts_1500047(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500048: ret = new MonsterBuffParts_1500048(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500049: ret = new MonsterBuffParts_1500049(buffPartsID, parameters, interruptedAction, owner); break;

				case 1500050: ret = new MonsterBuffParts_1500050(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500051: ret = new MonsterBuffParts_1500051(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500052: ret = new MonsterBuffParts_1500052(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500053: ret = new MonsterBuffParts_1500053(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500054: ret = new MonsterBuffParts_1500054(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500055: ret = new MonsterBuffParts_1500055(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500056: ret = new MonsterBuffParts_1500056(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500057: ret = new MonsterBuffParts_1500057(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500058: ret = new MonsterBuffParts_1500058(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500059: ret = new MonsterBuffParts_1500059(buffPartsID, parameters, interruptedAction, owner); break;

				case 1500060: ret = new MonsterBuffParts_1500060(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500061: ret = new MonsterBuffParts_1500061(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500062: ret = new MonsterBuffParts_1500062(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500063: ret = new MonsterBuffParts_1500063(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500064: ret = new MonsterBuffParts_1500064(buffPartsID, parameters, interruptedAction, owner); break;
				case 1500065: ret = new MonsterBuffParts_1500065(buffPartsID, parameters, interruptedAction, owner); break;
				// Highest case. A new part ID needs a case after this one and entries in both
				// tables in the static constructor, all with the same number.
				case 1500066: ret = new MonsterBuffParts_1500066(buffPartsID, parameters, interruptedAction, owner); break;
			}
			
			// Returns either a newly built part or null for an unregistered ID. Callers must
			// null-check before using the result.
			return ret;
		}

		/// <summary>
		/// バッファーが使用するエフェクトのリソースを取得する
		/// </summary>
		/// <param name="buffPartsID"></param>
		/// <returns></returns>
		public static Action.EffectResourceData[] GetBuffEffectResourceData(uint buffPartsID)
		{
			// Receives the stored static method when the ID is registered; otherwise it is left
			// unassigned for use.
			GetEffectResourceDataFunc func;
			// TryGetValue avoids the KeyNotFoundException that an indexer lookup would throw on a
			// missing key. An unknown ID instead leads to the null return below.
			if (getEffectResourceFuncs.TryGetValue(buffPartsID, out func))
			{
				// Invokes the part's static method on every call and returns that method's array
				// directly. This class keeps no copy of the result between calls.
				return func();
			}

			// An unknown ID yields null, not an empty array. Code that loops over the result must
			// check for null first.
			return null;
		}

		/// <summary>
		/// 使用するバフの一覧を取得する
		/// </summary>
		/// <param name="buffPartsID"></param>
		/// <returns></returns>
		public static uint[] GetBuffUseBuffData(uint buffPartsID)
		{
			// Receives the stored use-buff method when the ID is registered.
			GetUseBuffDataFunc func;
			// Same lookup pattern as GetBuffEffectResourceData but against getUseBuffFuncs. The
			// two methods agree on which IDs are known only while the static constructor registers
			// the same keys in both tables.
			if (getUseBuffFuncs.TryGetValue(buffPartsID, out func))
			{
				// Calls the part's static GetUseBuffData and returns its uint array of buff IDs as
				// is, with no filtering or copying here.
				return func();
			}

			// Null for an unregistered ID, distinct from an empty array, which a registered part
			// could return to mean it uses no other buffs.
			return null;
		}
	}
}
