/*
 * Maps a numeric skill-part ID to the code behind that part. Three lookup tables of static
 * functions return, for an ID, its parameter floats, its effect resource list and its buff ID
 * list. Two switch-based factories build the matching CharaSkillParts subclass for an ID, one for
 * a Character and one for an item ID. The static constructor fills the tables once, and nothing
 * here writes to them afterwards. The level-based Generate overload first runs the parameter
 * function and then passes its float array, with the raw table rows, to the character factory.
 * Every lookup and factory returns null for an ID it does not know, so callers get null instead of
 * an exception.
 */
namespace DungeonPlayScene
{
	/// <summary>
	/// The class holds no instance state; every member is static, and each part's behaviour lives
	/// in the CharaSkillParts_&lt;ID&gt; classes it dispatches to. The shown tables and switches
	/// cover 400000 to 400098, and 400039 is the one value in that range that builds nothing. To
	/// add a part ID here you must touch five places: one Add in each of the three tables and one
	/// case in each of the two factories. If you leave out any one of them, that ID resolves in
	/// some paths and comes back null in others.
	/// </summary>
	public class CharaSkillPartsGenerator
	{
		/// <summary>
		/// Every per-ID GetParameters method must match this signature to be stored in
		/// getParametersFuncs. It turns the table rows for a part, the current level, the level cap
		/// and soulBoostNum into the float array that the part constructors take. A per-ID method
		/// with another parameter list or return type fails the method-group conversion in the
		/// static constructor at compile time, not at run time.
		/// </summary>
		private delegate float[] GetParametersFunc(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum);
		/// <summary>
		/// Signature for the per-ID GetEffectResourceData methods. It takes no arguments, so it has
		/// no level, character or item to work from. The effect resources it reports are therefore
		/// chosen by the part ID alone, not by the state of one particular use.
		/// </summary>
		private delegate Action.EffectResourceData[] GetEffectResourceDataFunc();
		/// <summary>
		/// Signature for the per-ID GetUseBuffData methods, which return a uint array. Like the
		/// effect-resource delegate it takes nothing, so what it returns can depend only on which
		/// ID's function is called.
		/// </summary>
		private delegate uint[] GetUseBuffDataFunc();

		/// <summary>
		/// Maps part ID to parameter function. The readonly modifier only stops the field from
		/// being reassigned; the dictionary itself can still change. Only the static constructor
		/// adds to it, and the class has no method to register or remove entries, so the key set is
		/// fixed once the type is initialised.
		/// </summary>
		private static readonly System.Collections.Generic.Dictionary<uint, GetParametersFunc> getParametersFuncs;
		/// <summary>
		/// Maps part ID to effect-resource function, and is read only by
		/// GetSkillEffectResourceData. Its keys are exactly those of getParametersFuncs, added in
		/// the same order.
		/// </summary>
		private static readonly System.Collections.Generic.Dictionary<uint, GetEffectResourceDataFunc> getEffectResourceFuncs;
		/// <summary>
		/// Maps part ID to buff function, and is read only by GetSkillUseBuffData. Its key set
		/// equals that of the other two tables, so an ID resolves in all three or in none.
		/// </summary>
		private static readonly System.Collections.Generic.Dictionary<uint, GetUseBuffDataFunc> getUseBuffFuncs;

		/// <summary>
		/// Runs once, before the first access to any static member of the class, so all three
		/// tables are complete before any Generate or Get call reads them. Dictionary.Add throws
		/// ArgumentException when the key is already present. A repeated ID on any of these lines
		/// would make this constructor throw, and the runtime then raises
		/// TypeInitializationException on every later use of the class, not only for the repeated
		/// ID.
		/// </summary>
		static CharaSkillPartsGenerator()
		{
			// The three tables must exist before the Add blocks below run. The blocks can be
			// reordered among themselves, because each writes to its own dictionary and none reads
			// another.
			getParametersFuncs = new System.Collections.Generic.Dictionary<uint, GetParametersFunc>();
			getEffectResourceFuncs = new System.Collections.Generic.Dictionary<uint, GetEffectResourceDataFunc>();
			getUseBuffFuncs = new System.Collections.Generic.Dictionary<uint, GetUseBuffDataFunc>();
			// Parameter functions are registered for 98 IDs: 400000 to 400038 (39 keys) and 400040
			// to 400098 (59 keys). Each line converts a static method group into a
			// GetParametersFunc delegate. Trace: GetParameters(400005, rows, 3, 10, 0) finds the
			// delegate added for 400005 and returns whatever CharaSkillParts_400005.GetParameters
			// builds from those four arguments.
			getParametersFuncs.Add(400000, CharaSkillParts_400000.GetParameters);
			getParametersFuncs.Add(400001, CharaSkillParts_400001.GetParameters);
			getParametersFuncs.Add(400002, CharaSkillParts_400002.GetParameters);
			getParametersFuncs.Add(400003, CharaSkillParts_400003.GetParameters);
			getParametersFuncs.Add(400004, CharaSkillParts_400004.GetParameters);
			getParametersFuncs.Add(400005, CharaSkillParts_400005.GetParameters);
			getParametersFuncs.Add(400006, CharaSkillParts_400006.GetParameters);
			getParametersFuncs.Add(400007, CharaSkillParts_400007.GetParameters);
			getParametersFuncs.Add(400008, CharaSkillParts_400008.GetParameters);
			getParametersFuncs.Add(400009, CharaSkillParts_400009.GetParameters);
			getParametersFuncs.Add(400010, CharaSkillParts_400010.GetParameters);
			getParametersFuncs.Add(400011, CharaSkillParts_400011.GetParameters);
			getParametersFuncs.Add(400012, CharaSkillParts_400012.GetParameters);
			getParametersFuncs.Add(400013, CharaSkillParts_400013.GetParameters);
			getParametersFuncs.Add(400014, CharaSkillParts_400014.GetParameters);
			getParametersFuncs.Add(400015, CharaSkillParts_400015.GetParameters);
			getParametersFuncs.Add(400016, CharaSkillParts_400016.GetParameters);
			getParametersFuncs.Add(400017, CharaSkillParts_400017.GetParameters);
			getParametersFuncs.Add(400018, CharaSkillParts_400018.GetParameters);
			// This is the last key before the break in the sequence; the next line jumps from
			// 400019 style stepping straight past 400039.
			getParametersFuncs.Add(400019, CharaSkillParts_400019.GetParameters);
			getParametersFuncs.Add(400020, CharaSkillParts_400020.GetParameters);
			getParametersFuncs.Add(400021, CharaSkillParts_400021.GetParameters);
			getParametersFuncs.Add(400022, CharaSkillParts_400022.GetParameters);
			getParametersFuncs.Add(400023, CharaSkillParts_400023.GetParameters);
			getParametersFuncs.Add(400024, CharaSkillParts_400024.GetParameters);
			getParametersFuncs.Add(400025, CharaSkillParts_400025.GetParameters);
			getParametersFuncs.Add(400026, CharaSkillParts_400026.GetParameters);
			getParametersFuncs.Add(400027, CharaSkillParts_400027.GetParameters);
			getParametersFuncs.Add(400028, CharaSkillParts_400028.GetParameters);
			getParametersFuncs.Add(400029, CharaSkillParts_400029.GetParameters);
			getParametersFuncs.Add(400030, CharaSkillParts_400030.GetParameters);
			getParametersFuncs.Add(400031, CharaSkillParts_400031.GetParameters);
			getParametersFuncs.Add(400032, CharaSkillParts_400032.GetParameters);
			getParametersFuncs.Add(400033, CharaSkillParts_400033.GetParameters);
			getParametersFuncs.Add(400034, CharaSkillParts_400034.GetParameters);
			getParametersFuncs.Add(400035, CharaSkillParts_400035.GetParameters);
			getParametersFuncs.Add(400036, CharaSkillParts_400036.GetParameters);
			getParametersFuncs.Add(400037, CharaSkillParts_400037.GetParameters);
			getParametersFuncs.Add(400038, CharaSkillParts_400038.GetParameters);
			// The keys go from 400038 straight to 400040. With no 400039 key,
			// GetParameters(400039, ...) takes the not-found branch and returns null, which
			// matches the empty case 400039 in both Generate switches.
			getParametersFuncs.Add(400040, CharaSkillParts_400040.GetParameters);
			getParametersFuncs.Add(400041, CharaSkillParts_400041.GetParameters);
			getParametersFuncs.Add(400042, CharaSkillParts_400042.GetParameters);
			getParametersFuncs.Add(400043, CharaSkillParts_400043.GetParameters);
			getParametersFuncs.Add(400044, CharaSkillParts_400044.GetParameters);
			getParametersFuncs.Add(400045, CharaSkillParts_400045.GetParameters);
			getParametersFuncs.Add(400046, CharaSkillParts_400046.GetParameters);
			getParametersFuncs.Add(400047, CharaSkillParts_400047.GetParameters);
			getParametersFuncs.Add(400048, CharaSkillParts_400048.GetParameters);
			getParametersFuncs.Add(400049, CharaSkillParts_400049.GetParameters);
			getParametersFuncs.Add(400050, CharaSkillParts_400050.GetParameters);
			getParametersFuncs.Add(400051, CharaSkillParts_400051.GetParameters);
			getParametersFuncs.Add(400052, CharaSkillParts_400052.GetParameters);
			getParametersFuncs.Add(400053, CharaSkillParts_400053.GetParameters);
			getParametersFuncs.Add(400054, CharaSkillParts_400054.GetParameters);
			getParametersFuncs.Add(400055, CharaSkillParts_400055.GetParameters);
			getParametersFuncs.Add(400056, CharaSkillParts_400056.GetParameters);
			getParametersFuncs.Add(400057, CharaSkillParts_400057.GetParameters);
			getParametersFuncs.Add(400058, CharaSkillParts_400058.GetParameters);
			getParametersFuncs.Add(400059, CharaSkillParts_400059.GetParameters);
			getParametersFuncs.Add(400060, CharaSkillParts_400060.GetParameters);
			getParametersFuncs.Add(400061, CharaSkillParts_400061.GetParameters);
			getParametersFuncs.Add(400062, CharaSkillParts_400062.GetParameters);
			getParametersFuncs.Add(400063, CharaSkillParts_400063.GetParameters);
			getParametersFuncs.Add(400064, CharaSkillParts_400064.GetParameters);
			getParametersFuncs.Add(400065, CharaSkillParts_400065.GetParameters);
			getParametersFuncs.Add(400066, CharaSkillParts_400066.GetParameters);
			getParametersFuncs.Add(400067, CharaSkillParts_400067.GetParameters);
			getParametersFuncs.Add(400068, CharaSkillParts_400068.GetParameters);
			getParametersFuncs.Add(400069, CharaSkillParts_400069.GetParameters);
			getParametersFuncs.Add(400070, CharaSkillParts_400070.GetParameters);
			getParametersFuncs.Add(400071, CharaSkillParts_400071.GetParameters);
			getParametersFuncs.Add(400072, CharaSkillParts_400072.GetParameters);
			getParametersFuncs.Add(400073, CharaSkillParts_400073.GetParameters);
			getParametersFuncs.Add(400074, CharaSkillParts_400074.GetParameters);
			getParametersFuncs.Add(400075, CharaSkillParts_400075.GetParameters);
			getParametersFuncs.Add(400076, CharaSkillParts_400076.GetParameters);
			getParametersFuncs.Add(400077, CharaSkillParts_400077.GetParameters);
			getParametersFuncs.Add(400078, CharaSkillParts_400078.GetParameters);
			getParametersFuncs.Add(400079, CharaSkillParts_400079.GetParameters);
			// Keys from 400040 on continue one apart up to 400098. Any ID above 400098 or below
			// 400000 also misses the table and gets null from GetParameters.
			getParametersFuncs.Add(400080, CharaSkillParts_400080.GetParameters);
			getParametersFuncs.Add(400081, CharaSkillParts_400081.GetParameters);
			getParametersFuncs.Add(400082, CharaSkillParts_400082.GetParameters);
			getParametersFuncs.Add(400083, CharaSkillParts_400083.GetParameters);
			getParametersFuncs.Add(400084, CharaSkillParts_400084.GetParameters);
			getParametersFuncs.Add(400085, CharaSkillParts_400085.GetParameters);
			getParametersFuncs.Add(400086, CharaSkillParts_400086.GetParameters);
			getParametersFuncs.Add(400087, CharaSkillParts_400087.GetParameters);
			getParametersFuncs.Add(400088, CharaSkillParts_400088.GetParameters);
			getParametersFuncs.Add(400089, CharaSkillParts_400089.GetParameters);
			getParametersFuncs.Add(400090, CharaSkillParts_400090.GetParameters);
			getParametersFuncs.Add(400091, CharaSkillParts_400091.GetParameters);
			getParametersFuncs.Add(400092, CharaSkillParts_400092.GetParameters);
			getParametersFuncs.Add(400093, CharaSkillParts_400093.GetParameters);
			getParametersFuncs.Add(400094, CharaSkillParts_400094.GetParameters);
			getParametersFuncs.Add(400095, CharaSkillParts_400095.GetParameters);
			getParametersFuncs.Add(400096, CharaSkillParts_400096.GetParameters);
			getParametersFuncs.Add(400097, CharaSkillParts_400097.GetParameters);
			getParametersFuncs.Add(400098, CharaSkillParts_400098.GetParameters);
			// Effect-resource functions are registered for the same 98 IDs, in the same order as
			// the parameter block. GetSkillEffectResourceData for 400039, or for any ID outside
			// these lines, returns null.
			getEffectResourceFuncs.Add(400000, CharaSkillParts_400000.GetEffectResourceData);
			getEffectResourceFuncs.Add(400001, CharaSkillParts_400001.GetEffectResourceData);
			getEffectResourceFuncs.Add(400002, CharaSkillParts_400002.GetEffectResourceData);
			getEffectResourceFuncs.Add(400003, CharaSkillParts_400003.GetEffectResourceData);
			getEffectResourceFuncs.Add(400004, CharaSkillParts_400004.GetEffectResourceData);
			getEffectResourceFuncs.Add(400005, CharaSkillParts_400005.GetEffectResourceData);
			getEffectResourceFuncs.Add(400006, CharaSkillParts_400006.GetEffectResourceData);
			getEffectResourceFuncs.Add(400007, CharaSkillParts_400007.GetEffectResourceData);
			getEffectResourceFuncs.Add(400008, CharaSkillParts_400008.GetEffectResourceData);
			getEffectResourceFuncs.Add(400009, CharaSkillParts_400009.GetEffectResourceData);
			getEffectResourceFuncs.Add(400010, CharaSkillParts_400010.GetEffectResourceData);
			getEffectResourceFuncs.Add(400011, CharaSkillParts_400011.GetEffectResourceData);
			getEffectResourceFuncs.Add(400012, CharaSkillParts_400012.GetEffectResourceData);
			getEffectResourceFuncs.Add(400013, CharaSkillParts_400013.GetEffectResourceData);
			getEffectResourceFuncs.Add(400014, CharaSkillParts_400014.GetEffectResourceData);
			getEffectResourceFuncs.Add(400015, CharaSkillParts_400015.GetEffectResourceData);
			getEffectResourceFuncs.Add(400016, CharaSkillParts_400016.GetEffectResourceData);
			getEffectResourceFuncs.Add(400017, CharaSkillParts_400017.GetEffectResourceData);
			getEffectResourceFuncs.Add(400018, CharaSkillParts_400018.GetEffectResourceData);
			getEffectResourceFuncs.Add(400019, CharaSkillParts_400019.GetEffectResourceData);
			getEffectResourceFuncs.Add(400020, CharaSkillParts_400020.GetEffectResourceData);
			getEffectResourceFuncs.Add(400021, CharaSkillParts_400021.GetEffectResourceData);
			getEffectResourceFuncs.Add(400022, CharaSkillParts_400022.GetEffectResourceData);
			getEffectResourceFuncs.Add(400023, CharaSkillParts_400023.GetEffectResourceData);
			getEffectResourceFuncs.Add(400024, CharaSkillParts_400024.GetEffectResourceData);
			getEffectResourceFuncs.Add(400025, CharaSkillParts_400025.GetEffectResourceData);
			getEffectResourceFuncs.Add(400026, CharaSkillParts_400026.GetEffectResourceData);
			getEffectResourceFuncs.Add(400027, CharaSkillParts_400027.GetEffectResourceData);
			getEffectResourceFuncs.Add(400028, CharaSkillParts_400028.GetEffectResourceData);
			getEffectResourceFuncs.Add(400029, CharaSkillParts_400029.GetEffectResourceData);
			getEffectResourceFuncs.Add(400030, CharaSkillParts_400030.GetEffectResourceData);
			getEffectResourceFuncs.Add(400031, CharaSkillParts_400031.GetEffectResourceData);
			getEffectResourceFuncs.Add(400032, CharaSkillParts_400032.GetEffectResourceData);
			getEffectResourceFuncs.Add(400033, CharaSkillParts_400033.GetEffectResourceData);
			getEffectResourceFuncs.Add(400034, CharaSkillParts_400034.GetEffectResourceData);
			getEffectResourceFuncs.Add(400035, CharaSkillParts_400035.GetEffectResourceData);
			getEffectResourceFuncs.Add(400036, CharaSkillParts_400036.GetEffectResourceData);
			getEffectResourceFuncs.Add(400037, CharaSkillParts_400037.GetEffectResourceData);
			getEffectResourceFuncs.Add(400038, CharaSkillParts_400038.GetEffectResourceData);
			// This block skips 400039 at the same point, so the effect table stays aligned key for
			// key with the parameter table.
			getEffectResourceFuncs.Add(400040, CharaSkillParts_400040.GetEffectResourceData);
			getEffectResourceFuncs.Add(400041, CharaSkillParts_400041.GetEffectResourceData);
			getEffectResourceFuncs.Add(400042, CharaSkillParts_400042.GetEffectResourceData);
			getEffectResourceFuncs.Add(400043, CharaSkillParts_400043.GetEffectResourceData);
			getEffectResourceFuncs.Add(400044, CharaSkillParts_400044.GetEffectResourceData);
			getEffectResourceFuncs.Add(400045, CharaSkillParts_400045.GetEffectResourceData);
			getEffectResourceFuncs.Add(400046, CharaSkillParts_400046.GetEffectResourceData);
			getEffectResourceFuncs.Add(400047, CharaSkillParts_400047.GetEffectResourceData);
			getEffectResourceFuncs.Add(400048, CharaSkillParts_400048.GetEffectResourceData);
			getEffectResourceFuncs.Add(400049, CharaSkillParts_400049.GetEffectResourceData);
			getEffectResourceFuncs.Add(400050, CharaSkillParts_400050.GetEffectResourceData);
			getEffectResourceFuncs.Add(400051, CharaSkillParts_400051.GetEffectResourceData);
			getEffectResourceFuncs.Add(400052, CharaSkillParts_400052.GetEffectResourceData);
			getEffectResourceFuncs.Add(400053, CharaSkillParts_400053.GetEffectResourceData);
			getEffectResourceFuncs.Add(400054, CharaSkillParts_400054.GetEffectResourceData);
			getEffectResourceFuncs.Add(400055, CharaSkillParts_400055.GetEffectResourceData);
			getEffectResourceFuncs.Add(400056, CharaSkillParts_400056.GetEffectResourceData);
			getEffectResourceFuncs.Add(400057, CharaSkillParts_400057.GetEffectResourceData);
			getEffectResourceFuncs.Add(400058, CharaSkillParts_400058.GetEffectResourceData);
			getEffectResourceFuncs.Add(400059, CharaSkillParts_400059.GetEffectResourceData);
			getEffectResourceFuncs.Add(400060, CharaSkillParts_400060.GetEffectResourceData);
			getEffectResourceFuncs.Add(400061, CharaSkillParts_400061.GetEffectResourceData);
			getEffectResourceFuncs.Add(400062, CharaSkillParts_400062.GetEffectResourceData);
			getEffectResourceFuncs.Add(400063, CharaSkillParts_400063.GetEffectResourceData);
			getEffectResourceFuncs.Add(400064, CharaSkillParts_400064.GetEffectResourceData);
			getEffectResourceFuncs.Add(400065, CharaSkillParts_400065.GetEffectResourceData);
			getEffectResourceFuncs.Add(400066, CharaSkillParts_400066.GetEffectResourceData);
			getEffectResourceFuncs.Add(400067, CharaSkillParts_400067.GetEffectResourceData);
			getEffectResourceFuncs.Add(400068, CharaSkillParts_400068.GetEffectResourceData);
			getEffectResourceFuncs.Add(400069, CharaSkillParts_400069.GetEffectResourceData);
			getEffectResourceFuncs.Add(400070, CharaSkillParts_400070.GetEffectResourceData);
			getEffectResourceFuncs.Add(400071, CharaSkillParts_400071.GetEffectResourceData);
			getEffectResourceFuncs.Add(400072, CharaSkillParts_400072.GetEffectResourceData);
			getEffectResourceFuncs.Add(400073, CharaSkillParts_400073.GetEffectResourceData);
			getEffectResourceFuncs.Add(400074, CharaSkillParts_400074.GetEffectResourceData);
			getEffectResourceFuncs.Add(400075, CharaSkillParts_400075.GetEffectResourceData);
			getEffectResourceFuncs.Add(400076, CharaSkillParts_400076.GetEffectResourceData);
			getEffectResourceFuncs.Add(400077, CharaSkillParts_400077.GetEffectResourceData);
			getEffectResourceFuncs.Add(400078, CharaSkillParts_400078.GetEffectResourceData);
			getEffectResourceFuncs.Add(400079, CharaSkillParts_400079.GetEffectResourceData);
			getEffectResourceFuncs.Add(400080, CharaSkillParts_400080.GetEffectResourceData);
			getEffectResourceFuncs.Add(400081, CharaSkillParts_400081.GetEffectResourceData);
			getEffectResourceFuncs.Add(400082, CharaSkillParts_400082.GetEffectResourceData);
			getEffectResourceFuncs.Add(400083, CharaSkillParts_400083.GetEffectResourceData);
			getEffectResourceFuncs.Add(400084, CharaSkillParts_400084.GetEffectResourceData);
			getEffectResourceFuncs.Add(400085, CharaSkillParts_400085.GetEffectResourceData);
			getEffectResourceFuncs.Add(400086, CharaSkillParts_400086.GetEffectResourceData);
			getEffectResourceFuncs.Add(400087, CharaSkillParts_400087.GetEffectResourceData);
			getEffectResourceFuncs.Add(400088, CharaSkillParts_400088.GetEffectResourceData);
			getEffectResourceFuncs.Add(400089, CharaSkillParts_400089.GetEffectResourceData);
			getEffectResourceFuncs.Add(400090, CharaSkillParts_400090.GetEffectResourceData);
			getEffectResourceFuncs.Add(400091, CharaSkillParts_400091.GetEffectResourceData);
			getEffectResourceFuncs.Add(400092, CharaSkillParts_400092.GetEffectResourceData);
			getEffectResourceFuncs.Add(400093, CharaSkillParts_400093.GetEffectResourceData);
			getEffectResourceFuncs.Add(400094, CharaSkillParts_400094.GetEffectResourceData);
			getEffectResourceFuncs.Add(400095, CharaSkillParts_400095.GetEffectResourceData);
			getEffectResourceFuncs.Add(400096, CharaSkillParts_400096.GetEffectResourceData);
			getEffectResourceFuncs.Add(400097, CharaSkillParts_400097.GetEffectResourceData);
			getEffectResourceFuncs.Add(400098, CharaSkillParts_400098.GetEffectResourceData);
			// Buff functions are registered for the same 98 IDs again. If an ID were added to one
			// block but not the others, that part could yield parameters while its buff or effect
			// lookup returned null. That null would look exactly like the result for an unknown
			// ID.
			getUseBuffFuncs.Add(400000, CharaSkillParts_400000.GetUseBuffData);
			getUseBuffFuncs.Add(400001, CharaSkillParts_400001.GetUseBuffData);
			getUseBuffFuncs.Add(400002, CharaSkillParts_400002.GetUseBuffData);
			getUseBuffFuncs.Add(400003, CharaSkillParts_400003.GetUseBuffData);
			getUseBuffFuncs.Add(400004, CharaSkillParts_400004.GetUseBuffData);
			getUseBuffFuncs.Add(400005, CharaSkillParts_400005.GetUseBuffData);
			getUseBuffFuncs.Add(400006, CharaSkillParts_400006.GetUseBuffData);
			getUseBuffFuncs.Add(400007, CharaSkillParts_400007.GetUseBuffData);
			getUseBuffFuncs.Add(400008, CharaSkillParts_400008.GetUseBuffData);
			getUseBuffFuncs.Add(400009, CharaSkillParts_400009.GetUseBuffData);
			getUseBuffFuncs.Add(400010, CharaSkillParts_400010.GetUseBuffData);
			getUseBuffFuncs.Add(400011, CharaSkillParts_400011.GetUseBuffData);
			getUseBuffFuncs.Add(400012, CharaSkillParts_400012.GetUseBuffData);
			getUseBuffFuncs.Add(400013, CharaSkillParts_400013.GetUseBuffData);
			getUseBuffFuncs.Add(400014, CharaSkillParts_400014.GetUseBuffData);
			getUseBuffFuncs.Add(400015, CharaSkillParts_400015.GetUseBuffData);
			getUseBuffFuncs.Add(400016, CharaSkillParts_400016.GetUseBuffData);
			getUseBuffFuncs.Add(400017, CharaSkillParts_400017.GetUseBuffData);
			getUseBuffFuncs.Add(400018, CharaSkillParts_400018.GetUseBuffData);
			getUseBuffFuncs.Add(400019, CharaSkillParts_400019.GetUseBuffData);
			getUseBuffFuncs.Add(400020, CharaSkillParts_400020.GetUseBuffData);
			getUseBuffFuncs.Add(400021, CharaSkillParts_400021.GetUseBuffData);
			getUseBuffFuncs.Add(400022, CharaSkillParts_400022.GetUseBuffData);
			getUseBuffFuncs.Add(400023, CharaSkillParts_400023.GetUseBuffData);
			getUseBuffFuncs.Add(400024, CharaSkillParts_400024.GetUseBuffData);
			getUseBuffFuncs.Add(400025, CharaSkillParts_400025.GetUseBuffData);
			getUseBuffFuncs.Add(400026, CharaSkillParts_400026.GetUseBuffData);
			getUseBuffFuncs.Add(400027, CharaSkillParts_400027.GetUseBuffData);
			getUseBuffFuncs.Add(400028, CharaSkillParts_400028.GetUseBuffData);
			getUseBuffFuncs.Add(400029, CharaSkillParts_400029.GetUseBuffData);
			getUseBuffFuncs.Add(400030, CharaSkillParts_400030.GetUseBuffData);
			getUseBuffFuncs.Add(400031, CharaSkillParts_400031.GetUseBuffData);
			getUseBuffFuncs.Add(400032, CharaSkillParts_400032.GetUseBuffData);
			getUseBuffFuncs.Add(400033, CharaSkillParts_400033.GetUseBuffData);
			getUseBuffFuncs.Add(400034, CharaSkillParts_400034.GetUseBuffData);
			getUseBuffFuncs.Add(400035, CharaSkillParts_400035.GetUseBuffData);
			getUseBuffFuncs.Add(400036, CharaSkillParts_400036.GetUseBuffData);
			getUseBuffFuncs.Add(400037, CharaSkillParts_400037.GetUseBuffData);
			getUseBuffFuncs.Add(400038, CharaSkillParts_400038.GetUseBuffData);
			// This block skips 400039 as well, so 400039 appears in none of the three tables.
			getUseBuffFuncs.Add(400040, CharaSkillParts_400040.GetUseBuffData);
			getUseBuffFuncs.Add(400041, CharaSkillParts_400041.GetUseBuffData);
			getUseBuffFuncs.Add(400042, CharaSkillParts_400042.GetUseBuffData);
			getUseBuffFuncs.Add(400043, CharaSkillParts_400043.GetUseBuffData);
			getUseBuffFuncs.Add(400044, CharaSkillParts_400044.GetUseBuffData);
			getUseBuffFuncs.Add(400045, CharaSkillParts_400045.GetUseBuffData);
			getUseBuffFuncs.Add(400046, CharaSkillParts_400046.GetUseBuffData);
			getUseBuffFuncs.Add(400047, CharaSkillParts_400047.GetUseBuffData);
			getUseBuffFuncs.Add(400048, CharaSkillParts_400048.GetUseBuffData);
			getUseBuffFuncs.Add(400049, CharaSkillParts_400049.GetUseBuffData);
			getUseBuffFuncs.Add(400050, CharaSkillParts_400050.GetUseBuffData);
			getUseBuffFuncs.Add(400051, CharaSkillParts_400051.GetUseBuffData);
			getUseBuffFuncs.Add(400052, CharaSkillParts_400052.GetUseBuffData);
			getUseBuffFuncs.Add(400053, CharaSkillParts_400053.GetUseBuffData);
			getUseBuffFuncs.Add(400054, CharaSkillParts_400054.GetUseBuffData);
			getUseBuffFuncs.Add(400055, CharaSkillParts_400055.GetUseBuffData);
			getUseBuffFuncs.Add(400056, CharaSkillParts_400056.GetUseBuffData);
			getUseBuffFuncs.Add(400057, CharaSkillParts_400057.GetUseBuffData);
			getUseBuffFuncs.Add(400058, CharaSkillParts_400058.GetUseBuffData);
			getUseBuffFuncs.Add(400059, CharaSkillParts_400059.GetUseBuffData);
			getUseBuffFuncs.Add(400060, CharaSkillParts_400060.GetUseBuffData);
			getUseBuffFuncs.Add(400061, CharaSkillParts_400061.GetUseBuffData);
			getUseBuffFuncs.Add(400062, CharaSkillParts_400062.GetUseBuffData);
			getUseBuffFuncs.Add(400063, CharaSkillParts_400063.GetUseBuffData);
			getUseBuffFuncs.Add(400064, CharaSkillParts_400064.GetUseBuffData);
			getUseBuffFuncs.Add(400065, CharaSkillParts_400065.GetUseBuffData);
			getUseBuffFuncs.Add(400066, CharaSkillParts_400066.GetUseBuffData);
			getUseBuffFuncs.Add(400067, CharaSkillParts_400067.GetUseBuffData);
			getUseBuffFuncs.Add(400068, CharaSkillParts_400068.GetUseBuffData);
			getUseBuffFuncs.Add(400069, CharaSkillParts_400069.GetUseBuffData);
			getUseBuffFuncs.Add(400070, CharaSkillParts_400070.GetUseBuffData);
			getUseBuffFuncs.Add(400071, CharaSkillParts_400071.GetUseBuffData);
			getUseBuffFuncs.Add(400072, CharaSkillParts_400072.GetUseBuffData);
			getUseBuffFuncs.Add(400073, CharaSkillParts_400073.GetUseBuffData);
			getUseBuffFuncs.Add(400074, CharaSkillParts_400074.GetUseBuffData);
			getUseBuffFuncs.Add(400075, CharaSkillParts_400075.GetUseBuffData);
			getUseBuffFuncs.Add(400076, CharaSkillParts_400076.GetUseBuffData);
			getUseBuffFuncs.Add(400077, CharaSkillParts_400077.GetUseBuffData);
			getUseBuffFuncs.Add(400078, CharaSkillParts_400078.GetUseBuffData);
			getUseBuffFuncs.Add(400079, CharaSkillParts_400079.GetUseBuffData);
			getUseBuffFuncs.Add(400080, CharaSkillParts_400080.GetUseBuffData);
			getUseBuffFuncs.Add(400081, CharaSkillParts_400081.GetUseBuffData);
			getUseBuffFuncs.Add(400082, CharaSkillParts_400082.GetUseBuffData);
			getUseBuffFuncs.Add(400083, CharaSkillParts_400083.GetUseBuffData);
			getUseBuffFuncs.Add(400084, CharaSkillParts_400084.GetUseBuffData);
			getUseBuffFuncs.Add(400085, CharaSkillParts_400085.GetUseBuffData);
			getUseBuffFuncs.Add(400086, CharaSkillParts_400086.GetUseBuffData);
			getUseBuffFuncs.Add(400087, CharaSkillParts_400087.GetUseBuffData);
			getUseBuffFuncs.Add(400088, CharaSkillParts_400088.GetUseBuffData);
			getUseBuffFuncs.Add(400089, CharaSkillParts_400089.GetUseBuffData);
			getUseBuffFuncs.Add(400090, CharaSkillParts_400090.GetUseBuffData);
			getUseBuffFuncs.Add(400091, CharaSkillParts_400091.GetUseBuffData);
			getUseBuffFuncs.Add(400092, CharaSkillParts_400092.GetUseBuffData);
			getUseBuffFuncs.Add(400093, CharaSkillParts_400093.GetUseBuffData);
			getUseBuffFuncs.Add(400094, CharaSkillParts_400094.GetUseBuffData);
			getUseBuffFuncs.Add(400095, CharaSkillParts_400095.GetUseBuffData);
			getUseBuffFuncs.Add(400096, CharaSkillParts_400096.GetUseBuffData);
			getUseBuffFuncs.Add(400097, CharaSkillParts_400097.GetUseBuffData);
			// After this last Add, each table holds 98 entries and the constructor ends. Entries
			// added from here on would still be in place before the first lookup, because lookups
			// can only run once type initialisation has finished.
			getUseBuffFuncs.Add(400098, CharaSkillParts_400098.GetUseBuffData);
		}

		/// <summary>
		/// Level-based entry point. It builds the float array from the table rows with
		/// GetParameters, then forwards to the character factory. The same rows go on as
		/// parametersInfos, so parts 400000, 400078 and 400079 receive both the computed values and
		/// the rows they came from. Trace: for 400012 at level 5 of 10, the registered 400012
		/// function produces the floats, and a CharaSkillParts_400012 is built from them and the
		/// character. For an ID outside the tables, GetParameters yields null, the switch has no
		/// case for it either, and null comes back without any constructor running.
		/// </summary>
		public static CharaSkillParts Generate(uint charaSkillPartsID, Table.CharaSkillTable.SkillPartsParameter[] parameters, int level, int maxLevel, int soulBoostNum, Character character)
		{
			// C# evaluates arguments left to right, so GetParameters runs before the factory call.
			// If a per-ID parameter function throws, creation stops before any part object exists.
			// The forwarded call reorders the inputs: the computed floats go second and the
			// original rows last.
			return Generate(charaSkillPartsID, GetParameters(charaSkillPartsID, parameters, level, maxLevel, soulBoostNum), character, parameters);
		}
		/// <summary>
		/// Factory for a part bound to a Character. It takes floats that have already been
		/// computed, so a caller holding such an array does not repeat the table step. The switch
		/// lists 400000 to 400098 and has no default branch. Any other ID leaves skillParts null,
		/// and the method returns null rather than throwing. Only three cases pass parametersInfos
		/// on; the other constructors never see it, so null rows make no difference to them.
		/// </summary>
		public static CharaSkillParts Generate(uint charaSkillPartsID, float[] parameters, Character character, Table.CharaSkillTable.SkillPartsParameter[] parametersInfos)
		{
			// This stays null whenever no case assigns it, which is the result for 400039 and for
			// every ID the switch does not list.
			CharaSkillParts skillParts = null;
			// The switch matches on the exact uint value. There is no range test, so an ID is
			// built only if it has its own case line below.
			switch (charaSkillPartsID)
			{
				// This is one of three cases, with 400078 and 400079, that also hand the raw rows
				// to the constructor. The rest receive only the ID, the floats and the character.
				// The item factory uses the same three row-taking cases, so a change to this set
				// has to be made in both switches.
				case 400000: skillParts = new CharaSkillParts_400000(charaSkillPartsID, parameters, character, parametersInfos); break;
				// From here on each case passes charaSkillPartsID itself into the constructor, so
				// the part object receives the same ID that selected its class.
				case 400001: skillParts = new CharaSkillParts_400001(charaSkillPartsID, parameters, character); break;
				case 400002: skillParts = new CharaSkillParts_400002(charaSkillPartsID, parameters, character); break;
				case 400003: skillParts = new CharaSkillParts_400003(charaSkillPartsID, parameters, character); break;
				case 400004: skillParts = new CharaSkillParts_400004(charaSkillPartsID, parameters, character); break;
				case 400005: skillParts = new CharaSkillParts_400005(charaSkillPartsID, parameters, character); break;
				case 400006: skillParts = new CharaSkillParts_400006(charaSkillPartsID, parameters, character); break;
				case 400007: skillParts = new CharaSkillParts_400007(charaSkillPartsID, parameters, character); break;
				case 400008: skillParts = new CharaSkillParts_400008(charaSkillPartsID, parameters, character); break;
				case 400009: skillParts = new CharaSkillParts_400009(charaSkillPartsID, parameters, character); break;
				case 400010: skillParts = new CharaSkillParts_400010(charaSkillPartsID, parameters, character); break;
				case 400011: skillParts = new CharaSkillParts_400011(charaSkillPartsID, parameters, character); break;
				case 400012: skillParts = new CharaSkillParts_400012(charaSkillPartsID, parameters, character); break;
				case 400013: skillParts = new CharaSkillParts_400013(charaSkillPartsID, parameters, character); break;
				case 400014: skillParts = new CharaSkillParts_400014(charaSkillPartsID, parameters, character); break;
				case 400015: skillParts = new CharaSkillParts_400015(charaSkillPartsID, parameters, character); break;
				case 400016: skillParts = new CharaSkillParts_400016(charaSkillPartsID, parameters, character); break;
				case 400017: skillParts = new CharaSkillParts_400017(charaSkillPartsID, parameters, character); break;
				case 400018: skillParts = new CharaSkillParts_400018(charaSkillPartsID, parameters, character); break;
				case 400019: skillParts = new CharaSkillParts_400019(charaSkillPartsID, parameters, character); break;
				case 400020: skillParts = new CharaSkillParts_400020(charaSkillPartsID, parameters, character); break;
				case 400021: skillParts = new CharaSkillParts_400021(charaSkillPartsID, parameters, character); break;
				case 400022: skillParts = new CharaSkillParts_400022(charaSkillPartsID, parameters, character); break;
				case 400023: skillParts = new CharaSkillParts_400023(charaSkillPartsID, parameters, character); break;
				case 400024: skillParts = new CharaSkillParts_400024(charaSkillPartsID, parameters, character); break;
				case 400025: skillParts = new CharaSkillParts_400025(charaSkillPartsID, parameters, character); break;
				case 400026: skillParts = new CharaSkillParts_400026(charaSkillPartsID, parameters, character); break;
				case 400027: skillParts = new CharaSkillParts_400027(charaSkillPartsID, parameters, character); break;
				case 400028: skillParts = new CharaSkillParts_400028(charaSkillPartsID, parameters, character); break;
				case 400029: skillParts = new CharaSkillParts_400029(charaSkillPartsID, parameters, character); break;
				case 400030: skillParts = new CharaSkillParts_400030(charaSkillPartsID, parameters, character); break;
				case 400031: skillParts = new CharaSkillParts_400031(charaSkillPartsID, parameters, character); break;
				case 400032: skillParts = new CharaSkillParts_400032(charaSkillPartsID, parameters, character); break;
				case 400033: skillParts = new CharaSkillParts_400033(charaSkillPartsID, parameters, character); break;
				case 400034: skillParts = new CharaSkillParts_400034(charaSkillPartsID, parameters, character); break;
				case 400035: skillParts = new CharaSkillParts_400035(charaSkillPartsID, parameters, character); break;
				case 400036: skillParts = new CharaSkillParts_400036(charaSkillPartsID, parameters, character); break;
				case 400037: skillParts = new CharaSkillParts_400037(charaSkillPartsID, parameters, character); break;
				case 400038: skillParts = new CharaSkillParts_400038(charaSkillPartsID, parameters, character); break;
				// This case builds nothing: 400039 leaves skillParts null and the method returns
				// null, the same as for an ID with no case. None of the three tables holds 400039
				// either, so every path gives the same answer for it.
				case 400039: break;
				case 400040: skillParts = new CharaSkillParts_400040(charaSkillPartsID, parameters, character); break;
				case 400041: skillParts = new CharaSkillParts_400041(charaSkillPartsID, parameters, character); break;
				case 400042: skillParts = new CharaSkillParts_400042(charaSkillPartsID, parameters, character); break;
				case 400043: skillParts = new CharaSkillParts_400043(charaSkillPartsID, parameters, character); break;
				case 400044: skillParts = new CharaSkillParts_400044(charaSkillPartsID, parameters, character); break;
				case 400045: skillParts = new CharaSkillParts_400045(charaSkillPartsID, parameters, character); break;
				case 400046: skillParts = new CharaSkillParts_400046(charaSkillPartsID, parameters, character); break;
				case 400047: skillParts = new CharaSkillParts_400047(charaSkillPartsID, parameters, character); break;
				case 400048: skillParts = new CharaSkillParts_400048(charaSkillPartsID, parameters, character); break;
				case 400049: skillParts = new CharaSkillParts_400049(charaSkillPartsID, parameters, character); break;
				case 400050: skillParts = new CharaSkillParts_400050(charaSkillPartsID, parameters, character); break;
				case 400051: skillParts = new CharaSkillParts_400051(charaSkillPartsID, parameters, character); break;
				case 400052: skillParts = new CharaSkillParts_400052(charaSkillPartsID, parameters, character); break;
				case 400053: skillParts = new CharaSkillParts_400053(charaSkillPartsID, parameters, character); break;
				case 400054: skillParts = new CharaSkillParts_400054(charaSkillPartsID, parameters, character); break;
				case 400055: skillParts = new CharaSkillParts_400055(charaSkillPartsID, parameters, character); break;
				case 400056: skillParts = new CharaSkillParts_400056(charaSkillPartsID, parameters, character); break;
				case 400057: skillParts = new CharaSkillParts_400057(charaSkillPartsID, parameters, character); break;
				case 400058: skillParts = new CharaSkillParts_400058(charaSkillPartsID, parameters, character); break;
				case 400059: skillParts = new CharaSkillParts_400059(charaSkillPartsID, parameters, character); break;
				case 400060: skillParts = new CharaSkillParts_400060(charaSkillPartsID, parameters, character); break;
				case 400061: skillParts = new CharaSkillParts_400061(charaSkillPartsID, parameters, character); break;
				case 400062: skillParts = new CharaSkillParts_400062(charaSkillPartsID, parameters, character); break;
				case 400063: skillParts = new CharaSkillParts_400063(charaSkillPartsID, parameters, character); break;
				case 400064: skillParts = new CharaSkillParts_400064(charaSkillPartsID, parameters, character); break;
				case 400065: skillParts = new CharaSkillParts_400065(charaSkillPartsID, parameters, character); break;
				case 400066: skillParts = new CharaSkillParts_400066(charaSkillPartsID, parameters, character); break;
				case 400067: skillParts = new CharaSkillParts_400067(charaSkillPartsID, parameters, character); break;
				case 400068: skillParts = new CharaSkillParts_400068(charaSkillPartsID, parameters, character); break;
				case 400069: skillParts = new CharaSkillParts_400069(charaSkillPartsID, parameters, character); break;
				case 400070: skillParts = new CharaSkillParts_400070(charaSkillPartsID, parameters, character); break;
				case 400071: skillParts = new CharaSkillParts_400071(charaSkillPartsID, parameters, character); break;
				case 400072: skillParts = new CharaSkillParts_400072(charaSkillPartsID, parameters, character); break;
				case 400073: skillParts = new CharaSkillParts_400073(charaSkillPartsID, parameters, character); break;
				case 400074: skillParts = new CharaSkillParts_400074(charaSkillPartsID, parameters, character); break;
				case 400075: skillParts = new CharaSkillParts_400075(charaSkillPartsID, parameters, character); break;
				case 400076: skillParts = new CharaSkillParts_400076(charaSkillPartsID, parameters, character); break;
				case 400077: skillParts = new CharaSkillParts_400077(charaSkillPartsID, parameters, character); break;
				// Like 400000 and the 400079 case below, this case receives parametersInfos. When
				// it is reached from the level-based overload, those are the same rows the float
				// array was computed from.
				case 400078: skillParts = new CharaSkillParts_400078(charaSkillPartsID, parameters, character, parametersInfos); break;
				case 400079: skillParts = new CharaSkillParts_400079(charaSkillPartsID, parameters, character, parametersInfos); break;
				case 400080: skillParts = new CharaSkillParts_400080(charaSkillPartsID, parameters, character); break;
				case 400081: skillParts = new CharaSkillParts_400081(charaSkillPartsID, parameters, character); break;
				case 400082: skillParts = new CharaSkillParts_400082(charaSkillPartsID, parameters, character); break;
				case 400083: skillParts = new CharaSkillParts_400083(charaSkillPartsID, parameters, character); break;
				case 400084: skillParts = new CharaSkillParts_400084(charaSkillPartsID, parameters, character); break;
				case 400085: skillParts = new CharaSkillParts_400085(charaSkillPartsID, parameters, character); break;
				case 400086: skillParts = new CharaSkillParts_400086(charaSkillPartsID, parameters, character); break;
				case 400087: skillParts = new CharaSkillParts_400087(charaSkillPartsID, parameters, character); break;
				case 400088: skillParts = new CharaSkillParts_400088(charaSkillPartsID, parameters, character); break;
				case 400089: skillParts = new CharaSkillParts_400089(charaSkillPartsID, parameters, character); break;
				case 400090: skillParts = new CharaSkillParts_400090(charaSkillPartsID, parameters, character); break;
				case 400091: skillParts = new CharaSkillParts_400091(charaSkillPartsID, parameters, character); break;
				case 400092: skillParts = new CharaSkillParts_400092(charaSkillPartsID, parameters, character); break;
				case 400093: skillParts = new CharaSkillParts_400093(charaSkillPartsID, parameters, character); break;
				case 400094: skillParts = new CharaSkillParts_400094(charaSkillPartsID, parameters, character); break;
				case 400095: skillParts = new CharaSkillParts_400095(charaSkillPartsID, parameters, character); break;
				case 400096: skillParts = new CharaSkillParts_400096(charaSkillPartsID, parameters, character); break;
				case 400097: skillParts = new CharaSkillParts_400097(charaSkillPartsID, parameters, character); break;
				case 400098: skillParts = new CharaSkillParts_400098(charaSkillPartsID, parameters, character); break;
			}
			// A null return is the only sign that the ID produced no part, so callers need to
			// check for null before using the result.
			return skillParts;
		}
		/// <summary>
		/// Item-based factory. It has the same switch shape, but each part is built from an item ID
		/// instead of a Character. No level calculation runs here, so the caller must supply
		/// finished floats, for example from GetParameters. parametersInfos defaults to null, so a
		/// call that omits it gives 400000, 400078 and 400079 a null rows argument. For the other
		/// IDs the argument is never passed on.
		/// </summary>
		public static CharaSkillParts Generate(uint charaSkillPartsID, float[] parameters, uint itemID, Table.CharaSkillTable.SkillPartsParameter[] parametersInfos = null)
		{
			// As in the character factory, this is still null after the switch for 400039 and for
			// any unlisted ID.
			CharaSkillParts skillParts = null;
			switch (charaSkillPartsID)
			{
				// The row-taking cases here are 400000, 400078 and 400079, the same three as in
				// the character factory. For this case the rows come from the caller's optional
				// argument, not from a level computation.
				case 400000: skillParts = new CharaSkillParts_400000(charaSkillPartsID, parameters, itemID, parametersInfos); break;
				case 400001: skillParts = new CharaSkillParts_400001(charaSkillPartsID, parameters, itemID); break;
				case 400002: skillParts = new CharaSkillParts_400002(charaSkillPartsID, parameters, itemID); break;
				case 400003: skillParts = new CharaSkillParts_400003(charaSkillPartsID, parameters, itemID); break;
				case 400004: skillParts = new CharaSkillParts_400004(charaSkillPartsID, parameters, itemID); break;
				case 400005: skillParts = new CharaSkillParts_400005(charaSkillPartsID, parameters, itemID); break;
				case 400006: skillParts = new CharaSkillParts_400006(charaSkillPartsID, parameters, itemID); break;
				case 400007: skillParts = new CharaSkillParts_400007(charaSkillPartsID, parameters, itemID); break;
				case 400008: skillParts = new CharaSkillParts_400008(charaSkillPartsID, parameters, itemID); break;
				case 400009: skillParts = new CharaSkillParts_400009(charaSkillPartsID, parameters, itemID); break;
				case 400010: skillParts = new CharaSkillParts_400010(charaSkillPartsID, parameters, itemID); break;
				case 400011: skillParts = new CharaSkillParts_400011(charaSkillPartsID, parameters, itemID); break;
				case 400012: skillParts = new CharaSkillParts_400012(charaSkillPartsID, parameters, itemID); break;
				case 400013: skillParts = new CharaSkillParts_400013(charaSkillPartsID, parameters, itemID); break;
				case 400014: skillParts = new CharaSkillParts_400014(charaSkillPartsID, parameters, itemID); break;
				case 400015: skillParts = new CharaSkillParts_400015(charaSkillPartsID, parameters, itemID); break;
				case 400016: skillParts = new CharaSkillParts_400016(charaSkillPartsID, parameters, itemID); break;
				case 400017: skillParts = new CharaSkillParts_400017(charaSkillPartsID, parameters, itemID); break;
				case 400018: skillParts = new CharaSkillParts_400018(charaSkillPartsID, parameters, itemID); break;
				case 400019: skillParts = new CharaSkillParts_400019(charaSkillPartsID, parameters, itemID); break;
				case 400020: skillParts = new CharaSkillParts_400020(charaSkillPartsID, parameters, itemID); break;
				case 400021: skillParts = new CharaSkillParts_400021(charaSkillPartsID, parameters, itemID); break;
				case 400022: skillParts = new CharaSkillParts_400022(charaSkillPartsID, parameters, itemID); break;
				case 400023: skillParts = new CharaSkillParts_400023(charaSkillPartsID, parameters, itemID); break;
				case 400024: skillParts = new CharaSkillParts_400024(charaSkillPartsID, parameters, itemID); break;
				case 400025: skillParts = new CharaSkillParts_400025(charaSkillPartsID, parameters, itemID); break;
				case 400026: skillParts = new CharaSkillParts_400026(charaSkillPartsID, parameters, itemID); break;
				case 400027: skillParts = new CharaSkillParts_400027(charaSkillPartsID, parameters, itemID); break;
				case 400028: skillParts = new CharaSkillParts_400028(charaSkillPartsID, parameters, itemID); break;
				case 400029: skillParts = new CharaSkillParts_400029(charaSkillPartsID, parameters, itemID); break;
				case 400030: skillParts = new CharaSkillParts_400030(charaSkillPartsID, parameters, itemID); break;
				case 400031: skillParts = new CharaSkillParts_400031(charaSkillPartsID, parameters, itemID); break;
				case 400032: skillParts = new CharaSkillParts_400032(charaSkillPartsID, parameters, itemID); break;
				case 400033: skillParts = new CharaSkillParts_400033(charaSkillPartsID, parameters, itemID); break;
				case 400034: skillParts = new CharaSkillParts_400034(charaSkillPartsID, parameters, itemID); break;
				case 400035: skillParts = new CharaSkillParts_400035(charaSkillPartsID, parameters, itemID); break;
				case 400036: skillParts = new CharaSkillParts_400036(charaSkillPartsID, parameters, itemID); break;
				case 400037: skillParts = new CharaSkillParts_400037(charaSkillPartsID, parameters, itemID); break;
				case 400038: skillParts = new CharaSkillParts_400038(charaSkillPartsID, parameters, itemID); break;
				// 400039 again builds nothing, keeping this factory's result for that ID the same
				// as the character factory's and the tables'.
				case 400039: break;
				case 400040: skillParts = new CharaSkillParts_400040(charaSkillPartsID, parameters, itemID); break;
				case 400041: skillParts = new CharaSkillParts_400041(charaSkillPartsID, parameters, itemID); break;
				case 400042: skillParts = new CharaSkillParts_400042(charaSkillPartsID, parameters, itemID); break;
				case 400043: skillParts = new CharaSkillParts_400043(charaSkillPartsID, parameters, itemID); break;
				case 400044: skillParts = new CharaSkillParts_400044(charaSkillPartsID, parameters, itemID); break;
				case 400045: skillParts = new CharaSkillParts_400045(charaSkillPartsID, parameters, itemID); break;
				case 400046: skillParts = new CharaSkillParts_400046(charaSkillPartsID, parameters, itemID); break;
				case 400047: skillParts = new CharaSkillParts_400047(charaSkillPartsID, parameters, itemID); break;
				case 400048: skillParts = new CharaSkillParts_400048(charaSkillPartsID, parameters, itemID); break;
				case 400049: skillParts = new CharaSkillParts_400049(charaSkillPartsID, parameters, itemID); break;
				case 400050: skillParts = new CharaSkillParts_400050(charaSkillPartsID, parameters, itemID); break;
				case 400051: skillParts = new CharaSkillParts_400051(charaSkillPartsID, parameters, itemID); break;
				case 400052: skillParts = new CharaSkillParts_400052(charaSkillPartsID, parameters, itemID); break;
				case 400053: skillParts = new CharaSkillParts_400053(charaSkillPartsID, parameters, itemID); break;
				case 400054: skillParts = new CharaSkillParts_400054(charaSkillPartsID, parameters, itemID); break;
				case 400055: skillParts = new CharaSkillParts_400055(charaSkillPartsID, parameters, itemID); break;
				case 400056: skillParts = new CharaSkillParts_400056(charaSkillPartsID, parameters, itemID); break;
				case 400057: skillParts = new CharaSkillParts_400057(charaSkillPartsID, parameters, itemID); break;
				case 400058: skillParts = new CharaSkillParts_400058(charaSkillPartsID, parameters, itemID); break;
				case 400059: skillParts = new CharaSkillParts_400059(charaSkillPartsID, parameters, itemID); break;
				case 400060: skillParts = new CharaSkillParts_400060(charaSkillPartsID, parameters, itemID); break;
				case 400061: skillParts = new CharaSkillParts_400061(charaSkillPartsID, parameters, itemID); break;
				case 400062: skillParts = new CharaSkillParts_400062(charaSkillPartsID, parameters, itemID); break;
				case 400063: skillParts = new CharaSkillParts_400063(charaSkillPartsID, parameters, itemID); break;
				case 400064: skillParts = new CharaSkillParts_400064(charaSkillPartsID, parameters, itemID); break;
				case 400065: skillParts = new CharaSkillParts_400065(charaSkillPartsID, parameters, itemID); break;
				case 400066: skillParts = new CharaSkillParts_400066(charaSkillPartsID, parameters, itemID); break;
				case 400067: skillParts = new CharaSkillParts_400067(charaSkillPartsID, parameters, itemID); break;
				case 400068: skillParts = new CharaSkillParts_400068(charaSkillPartsID, parameters, itemID); break;
				case 400069: skillParts = new CharaSkillParts_400069(charaSkillPartsID, parameters, itemID); break;
				case 400070: skillParts = new CharaSkillParts_400070(charaSkillPartsID, parameters, itemID); break;
				case 400071: skillParts = new CharaSkillParts_400071(charaSkillPartsID, parameters, itemID); break;
				case 400072: skillParts = new CharaSkillParts_400072(charaSkillPartsID, parameters, itemID); break;
				case 400073: skillParts = new CharaSkillParts_400073(charaSkillPartsID, parameters, itemID); break;
				case 400074: skillParts = new CharaSkillParts_400074(charaSkillPartsID, parameters, itemID); break;
				case 400075: skillParts = new CharaSkillParts_400075(charaSkillPartsID, parameters, itemID); break;
				case 400076: skillParts = new CharaSkillParts_400076(charaSkillPartsID, parameters, itemID); break;
				case 400077: skillParts = new CharaSkillParts_400077(charaSkillPartsID, parameters, itemID); break;
				// This and the 400079 case forward parametersInfos as given. Callers of this
				// overload who rely on these parts using rows must pass them explicitly, because
				// omitting the argument gives null here.
				case 400078: skillParts = new CharaSkillParts_400078(charaSkillPartsID, parameters, itemID, parametersInfos); break;
				case 400079: skillParts = new CharaSkillParts_400079(charaSkillPartsID, parameters, itemID, parametersInfos); break;
				case 400080: skillParts = new CharaSkillParts_400080(charaSkillPartsID, parameters, itemID); break;
				case 400081: skillParts = new CharaSkillParts_400081(charaSkillPartsID, parameters, itemID); break;
				case 400082: skillParts = new CharaSkillParts_400082(charaSkillPartsID, parameters, itemID); break;
				case 400083: skillParts = new CharaSkillParts_400083(charaSkillPartsID, parameters, itemID); break;
				case 400084: skillParts = new CharaSkillParts_400084(charaSkillPartsID, parameters, itemID); break;
				case 400085: skillParts = new CharaSkillParts_400085(charaSkillPartsID, parameters, itemID); break;
				case 400086: skillParts = new CharaSkillParts_400086(charaSkillPartsID, parameters, itemID); break;
				case 400087: skillParts = new CharaSkillParts_400087(charaSkillPartsID, parameters, itemID); break;
				case 400088: skillParts = new CharaSkillParts_400088(charaSkillPartsID, parameters, itemID); break;
				case 400089: skillParts = new CharaSkillParts_400089(charaSkillPartsID, parameters, itemID); break;
				case 400090: skillParts = new CharaSkillParts_400090(charaSkillPartsID, parameters, itemID); break;
				case 400091: skillParts = new CharaSkillParts_400091(charaSkillPartsID, parameters, itemID); break;
				case 400092: skillParts = new CharaSkillParts_400092(charaSkillPartsID, parameters, itemID); break;
				case 400093: skillParts = new CharaSkillParts_400093(charaSkillPartsID, parameters, itemID); break;
				case 400094: skillParts = new CharaSkillParts_400094(charaSkillPartsID, parameters, itemID); break;
				case 400095: skillParts = new CharaSkillParts_400095(charaSkillPartsID, parameters, itemID); break;
				case 400096: skillParts = new CharaSkillParts_400096(charaSkillPartsID, parameters, itemID); break;
				case 400097: skillParts = new CharaSkillParts_400097(charaSkillPartsID, parameters, itemID); break;
				case 400098: skillParts = new CharaSkillParts_400098(charaSkillPartsID, parameters, itemID); break;
			}
			// The same null contract as the character factory holds: null means the ID matched no
			// constructing case.
			return skillParts;
		}

		/// <summary>
		/// Looks up the ID with a single TryGetValue probe. On a hit it invokes the stored function
		/// with the arguments in the order received and returns that function's array unchanged. On
		/// a miss it returns null instead of the KeyNotFoundException the dictionary indexer would
		/// throw. Trace: 400039 gives null, while 400098 gives whatever
		/// CharaSkillParts_400098.GetParameters returns for the given rows, level, maxLevel and
		/// soulBoostNum.
		/// </summary>
		public static float[] GetParameters(uint charaSkillPartsID, Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel,int soulBoostNum)
		{
			GetParametersFunc getParameterFunc;
			// TryGetValue sets getParameterFunc only on a hit; on a miss it leaves the delegate at
			// its default, and the else branch makes sure it is never invoked.
			if (getParametersFuncs.TryGetValue(charaSkillPartsID, out getParameterFunc))
				return getParameterFunc(parametersInfo, level, maxLevel, soulBoostNum);
			else
				return null;
		}
		/// <summary>
		/// Uses the same probe-then-invoke pattern as GetParameters, but on the effect-resource
		/// table. The stored function runs again on every call and nothing is cached here, so each
		/// call returns whatever the per-ID function produces at that time. Null means the ID is
		/// not registered.
		/// </summary>
		public static Action.EffectResourceData[] GetSkillEffectResourceData(uint charaSkillPartsID)
		{
			// This local has the same name as in GetParameters, but it holds a
			// GetEffectResourceDataFunc taken from getEffectResourceFuncs.
			GetEffectResourceDataFunc getParameterFunc;
			if (getEffectResourceFuncs.TryGetValue(charaSkillPartsID, out getParameterFunc))
				return getParameterFunc();
			else
				return null;
		}
		/// <summary>
		/// Uses the same pattern on the buff table. The delegate takes no arguments, so repeated
		/// calls with one ID invoke the same function with no input. Null signals an unregistered
		/// ID such as 400039 or anything outside 400000 to 400098.
		/// </summary>
		public static uint[] GetSkillUseBuffData(uint charaSkillPartsID)
		{
			GetUseBuffDataFunc getParameterFunc;
			// A hit calls the per-ID GetUseBuffData and passes its uint array straight back. A
			// miss falls to the else branch and returns null.
			if (getUseBuffFuncs.TryGetValue(charaSkillPartsID, out getParameterFunc))
				return getParameterFunc();
			else
				return null;
		}
	}
}
