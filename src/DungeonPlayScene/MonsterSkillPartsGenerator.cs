/*
 * Maps each monster skill part ID to its concrete class. Generate builds a new instance for an ID,
 * while two static lookup tables return per-class effect resources and buff lists without creating
 * one. The supported IDs are 1100000 through 1100025, 26 in all, and the same set appears in the
 * switch and in both dictionaries, so a new part has to be added in all three places. Unknown IDs
 * make every public method return null rather than throw. The tables are filled once, in the
 * static constructor, before any static member is first used.
 */
using System.Collections.Generic;
using DungeonPlayScene;

namespace DungeonPlayScene
{
	public class MonsterSkillPartsGenerator
	{
		/// <summary>
		/// Parameterless delegate shapes matching each part class's static GetEffectResourceData
		/// and GetUseBuffData, so the tables can hold those method groups directly.
		/// </summary>
		private delegate Action.EffectResourceData[] GetEffectResourceDataFunc();
		private delegate uint[] GetUseBuffDataFunc();

		/// <summary>
		/// Keyed by part ID; the dictionaries are written only inside the static constructor and
		/// only read afterwards.
		/// </summary>
		private static readonly Dictionary<uint, GetEffectResourceDataFunc> getEffectResourceFuncs;
		private static readonly Dictionary<uint, GetUseBuffDataFunc> getUseBuffFuncs;

		/// <summary>
		/// Dictionary.Add throws on a repeated key, so listing an ID twice here makes the type
		/// initializer fail, and every later use of this class then throws
		/// TypeInitializationException.
		/// </summary>
		static MonsterSkillPartsGenerator()
		{
			getEffectResourceFuncs = new Dictionary<uint, GetEffectResourceDataFunc>();
			getUseBuffFuncs = new Dictionary<uint, GetUseBuffDataFunc>();
			// Each value is a static method group, so no part instance is created when the table
			// is built or queried.
			getEffectResourceFuncs.Add(1100000, MonsterSkillParts_1100000.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100001, MonsterSkillParts_1100001.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100002, MonsterSkillParts_1100002.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100003, MonsterSkillParts_1100003.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100004, MonsterSkillParts_1100004.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100005, MonsterSkillParts_1100005.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100006, MonsterSkillParts_1100006.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100007, MonsterSkillParts_1100007.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100008, MonsterSkillParts_1100008.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100009, MonsterSkillParts_1100009.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100010, MonsterSkillParts_1100010.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100011, MonsterSkillParts_1100011.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100012, MonsterSkillParts_1100012.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100013, MonsterSkillParts_1100013.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100014, MonsterSkillParts_1100014.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100015, MonsterSkillParts_1100015.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100016, MonsterSkillParts_1100016.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100017, MonsterSkillParts_1100017.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100018, MonsterSkillParts_1100018.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100019, MonsterSkillParts_1100019.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100020, MonsterSkillParts_1100020.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100021, MonsterSkillParts_1100021.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100022, MonsterSkillParts_1100022.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100023, MonsterSkillParts_1100023.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100024, MonsterSkillParts_1100024.GetEffectResourceData);
			getEffectResourceFuncs.Add(1100025, MonsterSkillParts_1100025.GetEffectResourceData);
			// Buff lookups use exactly the same 26 IDs as the effect resource table above.
			getUseBuffFuncs.Add(1100000, MonsterSkillParts_1100000.GetUseBuffData);
			getUseBuffFuncs.Add(1100001, MonsterSkillParts_1100001.GetUseBuffData);
			getUseBuffFuncs.Add(1100002, MonsterSkillParts_1100002.GetUseBuffData);
			getUseBuffFuncs.Add(1100003, MonsterSkillParts_1100003.GetUseBuffData);
			getUseBuffFuncs.Add(1100004, MonsterSkillParts_1100004.GetUseBuffData);
			getUseBuffFuncs.Add(1100005, MonsterSkillParts_1100005.GetUseBuffData);
			getUseBuffFuncs.Add(1100006, MonsterSkillParts_1100006.GetUseBuffData);
			getUseBuffFuncs.Add(1100007, MonsterSkillParts_1100007.GetUseBuffData);
			getUseBuffFuncs.Add(1100008, MonsterSkillParts_1100008.GetUseBuffData);
			getUseBuffFuncs.Add(1100009, MonsterSkillParts_1100009.GetUseBuffData);
			getUseBuffFuncs.Add(1100010, MonsterSkillParts_1100010.GetUseBuffData);
			getUseBuffFuncs.Add(1100011, MonsterSkillParts_1100011.GetUseBuffData);
			getUseBuffFuncs.Add(1100012, MonsterSkillParts_1100012.GetUseBuffData);
			getUseBuffFuncs.Add(1100013, MonsterSkillParts_1100013.GetUseBuffData);
			getUseBuffFuncs.Add(1100014, MonsterSkillParts_1100014.GetUseBuffData);
			getUseBuffFuncs.Add(1100015, MonsterSkillParts_1100015.GetUseBuffData);
			getUseBuffFuncs.Add(1100016, MonsterSkillParts_1100016.GetUseBuffData);
			getUseBuffFuncs.Add(1100017, MonsterSkillParts_1100017.GetUseBuffData);
			getUseBuffFuncs.Add(1100018, MonsterSkillParts_1100018.GetUseBuffData);
			getUseBuffFuncs.Add(1100019, MonsterSkillParts_1100019.GetUseBuffData);
			getUseBuffFuncs.Add(1100020, MonsterSkillParts_1100020.GetUseBuffData);
			getUseBuffFuncs.Add(1100021, MonsterSkillParts_1100021.GetUseBuffData);
			getUseBuffFuncs.Add(1100022, MonsterSkillParts_1100022.GetUseBuffData);
			getUseBuffFuncs.Add(1100023, MonsterSkillParts_1100023.GetUseBuffData);
			getUseBuffFuncs.Add(1100024, MonsterSkillParts_1100024.GetUseBuffData);
			getUseBuffFuncs.Add(1100025, MonsterSkillParts_1100025.GetUseBuffData);
		}

		/// <summary>
		/// Creates a fresh part object on every call, passing the ID, the raw parameters and the
		/// owning monster straight to its constructor. For example, Generate(1100024, p, m) returns
		/// a MonsterSkillParts_1100024. An ID outside 1100000 to 1100025 matches no case and
		/// returns null, so callers must check the result.
		/// </summary>
		public static MonsterSkillParts Generate(uint charaSkillPartsID, float[] parameters, Monster monster)
		{
			MonsterSkillParts ret = null;
			switch(charaSkillPartsID)
			{
				case 1100000:
					ret = new MonsterSkillParts_1100000(charaSkillPartsID, parameters, monster);
					break;
				case 1100001:
					ret = new MonsterSkillParts_1100001(charaSkillPartsID, parameters, monster);
					break;
				case 1100002:
					ret = new MonsterSkillParts_1100002(charaSkillPartsID, parameters, monster);
					break;
				case 1100003:
					ret = new MonsterSkillParts_1100003(charaSkillPartsID, parameters, monster);
					break;
				case 1100004:
					ret = new MonsterSkillParts_1100004(charaSkillPartsID, parameters, monster);
					break;
				case 1100005:
					ret = new MonsterSkillParts_1100005(charaSkillPartsID, parameters, monster);
					break;
				case 1100006:
					ret = new MonsterSkillParts_1100006(charaSkillPartsID, parameters, monster);
					break;
				case 1100007:
					ret = new MonsterSkillParts_1100007(charaSkillPartsID, parameters, monster);
					break;
				case 1100008:
					ret = new MonsterSkillParts_1100008(charaSkillPartsID, parameters, monster);
					break;
				case 1100009:
					ret = new MonsterSkillParts_1100009(charaSkillPartsID, parameters, monster);
					break;
				case 1100010:
					ret = new MonsterSkillParts_1100010(charaSkillPartsID, parameters, monster);
					break;
				case 1100011:
					ret = new MonsterSkillParts_1100011(charaSkillPartsID, parameters, monster);
					break;
				case 1100012:
					ret = new MonsterSkillParts_1100012(charaSkillPartsID, parameters, monster);
					break;
				case 1100013:
					ret = new MonsterSkillParts_1100013(charaSkillPartsID, parameters, monster);
					break;
				case 1100014:
					ret = new MonsterSkillParts_1100014(charaSkillPartsID, parameters, monster);
					break;
				case 1100015:
					ret = new MonsterSkillParts_1100015(charaSkillPartsID, parameters, monster);
					break;
				case 1100016:
					ret = new MonsterSkillParts_1100016(charaSkillPartsID, parameters, monster);
					break;
				case 1100017:
					ret = new MonsterSkillParts_1100017(charaSkillPartsID, parameters, monster);
					break;
				case 1100018:
					ret = new MonsterSkillParts_1100018(charaSkillPartsID, parameters, monster);
					break;
				case 1100019:
					ret = new MonsterSkillParts_1100019(charaSkillPartsID, parameters, monster);
					break;
				case 1100020:
					ret = new MonsterSkillParts_1100020(charaSkillPartsID, parameters, monster);
					break;
				case 1100021:
					ret = new MonsterSkillParts_1100021(charaSkillPartsID, parameters, monster);
					break;
				case 1100022:
					ret = new MonsterSkillParts_1100022(charaSkillPartsID, parameters, monster);
					break;
				case 1100023:
					ret = new MonsterSkillParts_1100023(charaSkillPartsID, parameters, monster);
					break;
				case 1100024:
					ret = new MonsterSkillParts_1100024(charaSkillPartsID, parameters, monster);
					break;
				case 1100025:
					ret = new MonsterSkillParts_1100025(charaSkillPartsID, parameters, monster);
					break;
			}
			return ret;
		}

		/// <summary>
		/// Looks the ID up with TryGetValue and calls the stored static method. For the part
		/// classes shown here, that method returns the class's static readonly array, so every
		/// caller gets the same array instance and should not modify it. An unregistered ID returns
		/// null, which is distinct from the empty array returned by parts that need no resources,
		/// such as 1100023.
		/// </summary>
		public static Action.EffectResourceData[] GetSkillEffectResourceData(uint monsterSkillPartsID)
		{
			GetEffectResourceDataFunc func;
			if(getEffectResourceFuncs.TryGetValue(monsterSkillPartsID, out func))
			{
				return func();
			}
			return null;
		}

		/// <summary>
		/// Same lookup pattern for buff IDs: null means the part ID is unknown, whereas a
		/// registered part with no buffs yields an empty array.
		/// </summary>
		public static uint[] GetSkillUseBuffData(uint monsterSkillPartsID)
		{
			GetUseBuffDataFunc func;
			if(getUseBuffFuncs.TryGetValue(monsterSkillPartsID, out func))
			{
				return func();
			}
			return null;
		}
	}
}
