/*
 * Tracks one counter's progress as an ID, a goal and a current count. Initialize sets all three,
 * and each SetData overload takes one kind of event (a finished dungeon, an own dish, a shared
 * dish, a batch of honoraria). Each call looks up the counter's type in Table.CounterTable and
 * adds only what that type counts. So the same event data can be passed to every counter. The
 * static party helpers read at most Defines.PartyMyCharaNum slots and skip empty ones, and the
 * rules on party size, equipment and rarity go through them. Until Initialize runs, the ID is
 * Defines.InvalidID.
 */
using System.Collections.Generic;
using MinoType;

namespace Game
{
	/// <summary>
	/// Progress of one counter of the counter table (a dungeon mission or a Solche request): the
	/// count so far toward a goal. SetData adds what a finished dungeon, a meal or a share brings
	/// to the counter's type; CounterTable's data column 0 names the target (monster, ingredient,
	/// food, floor …) of the types that have one, and a value of the kind that the type does not
	/// count is left as it is.
	/// </summary>
	public class Counter
	{
		/// <summary>
		/// What one dungeon run did, gathered when the run ends.
		/// </summary>
		public class DungeonEndData
		{
			public uint				areaID;
			public uint				dungeonID;
			/// <summary>
			/// The party in slot order. GetPartyCharacters reads only the first
			/// Defines.PartyMyCharaNum entries and skips null entries and entries whose charaID is
			/// Defines.InvalidID.
			/// </summary>
			public List<Character>	characters			= new List<Character>();
			public List<uint>		clearFloorIDs		= new List<uint>();
			/// <summary>
			/// One entry per kill, so an ID may repeat. KillMonster adds the list length, and
			/// KillTargetMonster counts the repeats of the target: {4, 9, 4} with target 4 adds 2.
			/// </summary>
			public List<uint>		killMonsterIDs		= new List<uint>();
			public List<uint>		useSkillIDs			= new List<uint>();
			public List<uint>		useItemIDs			= new List<uint>();
			/// <summary>
			/// Normal and high-quality pickups are kept in separate lists. GetIngredient and
			/// GetTargetIngredient add both lists, while GetHQIngredient adds only the high-quality
			/// one.
			/// </summary>
			public List<uint>		getIngredientIDs	= new List<uint>();
			public List<uint>		getHQIngredientIDs	= new List<uint>();
			/// <summary>
			/// These totals for the run are added to the counter as they are by the types that
			/// share their names.
			/// </summary>
			public int				oneAttackKillMonsterCount;
			public int				killFloorAllMonsterCount;
			public int				panelOpenCount;
			public int				getFloorCompeteBonusCount;
			public int				getTacticalBonusCount;
			public int				useResurrectionNostrumCount;
			public int				downStairNobodyFloorCount;
			/// <summary>
			/// A long, like _nowCount, so AttackDamage adds the run's damage without narrowing it.
			/// </summary>
			public long				attackDamage;
			public long				totalDamage;
			public int				getSoulNum;
			public int				getGoldInDungeon;
			/// <summary>
			/// The highest floor number reached in the run. ReachFloor compares it with the target,
			/// and DungeonMaxReachFloorNo keeps the largest value over all runs.
			/// </summary>
			public int				maxReachFloorNo;
		}

		/// <summary>
		/// One dish cooked and eaten in the own restaurant.
		/// </summary>
		public class FoodEatData
		{
			public uint			foodID;
			public uint			cookManagementCharaID;
			public uint			eatManagementCharaID;
			/// <summary>
			/// Defines.InvalidID when no cookware was used; CookWithCookWare counts only other
			/// values.
			/// </summary>
			public uint			useCookwareID;
			/// <summary>
			/// A target ingredient counts if it is in either this list or the high-quality one, and
			/// one dish adds at most 1 however often the ingredient appears.
			/// </summary>
			public List<uint>	useIngredientIDs	= new List<uint>();
			public List<uint>	useHQIngredientIDs	= new List<uint>();
		}

		/// <summary>
		/// One shared dish of another player eaten.
		/// </summary>
		public class ShareFoodEatData
		{
			public uint foodID;
			public uint eatManagementCharaID;
		}

		/// <summary>
		/// The honoraria received for the own shared dishes, per dish.
		/// </summary>
		public class MyShareHonorariumData
		{
			public class FoodInfo
			{
				public uint	_foodID;
				/// <summary>
				/// Added in full to the honorarium counters for each entry that passes the type
				/// check.
				/// </summary>
				public int	_honorariumNum;
			}

			public List<FoodInfo> foodInfos = new List<FoodInfo>();
		}

		/// <summary>
		/// The row key into Table.CounterTable for both the type and the target. It is
		/// Defines.InvalidID after Clear.
		/// </summary>
		private uint _counterID;
		private long _goalCount;
		/// <summary>
		/// A long, so sums of damage or gold over many runs fit. Only Initialize, Clear,
		/// ResetNowCount and the SetData overloads write it.
		/// </summary>
		private long _nowCount;

		public Counter()
		{
			Clear();
		}

		public void Clear()
		{
			// The constructor runs this too, so a new Counter holds Defines.InvalidID and zero
			// counts until Initialize is called.
			_counterID = Defines.InvalidID;
			_goalCount = 0;
			_nowCount = 0;
		}

		/// <summary>
		/// Takes the current count as given, so progress that was stored elsewhere goes on from
		/// that value instead of from zero.
		/// </summary>
		public void Initialize( uint counterID, long goalCount, long nowCount )
		{
			_counterID = counterID;
			_goalCount = goalCount;
			_nowCount = nowCount;
		}

		public uint CounterID()		{ return _counterID; }
		public long GetNowCount()	{ return _nowCount; }
		public long GetGoalCount()	{ return _goalCount; }
		/// <summary>
		/// Uses &gt;=, so a count past the goal still reads as clear and a goal of 0 is clear at
		/// once. With goal 10, a count of 10 or 12 gives true and 9 gives false.
		/// </summary>
		public bool IsClear()		{ return _nowCount >= _goalCount; }
		/// <summary>
		/// Keeps the ID and the goal, so the same counter starts again toward the same goal.
		/// </summary>
		public void ResetNowCount()	{ _nowCount = 0; }

		private CounterType GetCounterType()
		{
			// The type is looked up on each call and not stored, so it always matches the current
			// _counterID.
			return Table.CounterTable.GetCounterType( _counterID );
		}

		/// <summary>
		/// The target that the counter table names for this counter (data column 0).
		/// </summary>
		private uint GetTarget()
		{
			// Cast to uint so it compares directly with the uint IDs, floor numbers and party
			// sizes it is checked against.
			return (uint)Table.CounterTable.GetData( _counterID, 0 );
		}

		/// <summary>
		/// A linear count of exact matches. An empty list gives 0, and {5, 7, 5} with target 5
		/// gives 2.
		/// </summary>
		private static int CountID( List<uint> ids, uint targetID )
		{
			int count = 0;
			foreach( uint id in ids )
			{
				if( id == targetID ) { count++; }
			}
			return count;
		}

		public void SetData( DungeonEndData data, DungeonResult dungeonResult )
		{
			// The types that need a cleared run test this flag; all other types count runs with
			// any result.
			bool clear = ( dungeonResult == DungeonResult.Clear );
			switch( GetCounterType() )
			{
			case CounterType.KillMonster:				_nowCount += data.killMonsterIDs.Count; break;
			case CounterType.KillTargetMonster:			_nowCount += CountID( data.killMonsterIDs, GetTarget() ); break;
			case CounterType.KillFloorAllMonster:		_nowCount += data.killFloorAllMonsterCount; break;
			case CounterType.OneAttackKillMonster:		_nowCount += data.oneAttackKillMonsterCount; break;
			case CounterType.OpenPanel:					_nowCount += data.panelOpenCount; break;
			case CounterType.UseSkill:					_nowCount += data.useSkillIDs.Count; break;
			case CounterType.UseItem:					_nowCount += data.useItemIDs.Count; break;
			// Adds 1 for each cleared run in which no item was used, whatever the run's other
			// numbers.
			case CounterType.NotUseItemClear:			if( clear && data.useItemIDs.Count == 0 ) { _nowCount++; } break;
			case CounterType.GetFloorCompeteBonus:		_nowCount += data.getFloorCompeteBonusCount; break;
			case CounterType.GetTacticalBonus:			_nowCount += data.getTacticalBonusCount; break;
			// Adds 1 per run, not the floor count. With target 10, reaching floor 12 adds 1 and
			// reaching floor 8 adds nothing.
			case CounterType.ReachFloor:				if( data.maxReachFloorNo >= GetTarget() ) { _nowCount++; } break;
			// Here the target is a floor ID looked up among the cleared floors. ReachFloor, by
			// contrast, compares floor numbers.
			case CounterType.ReachTargetDungeonFloor:	if( data.clearFloorIDs.Contains( GetTarget() ) ) { _nowCount++; } break;
			case CounterType.GetIngredient:				_nowCount += data.getIngredientIDs.Count + data.getHQIngredientIDs.Count; break;
			case CounterType.GetTargetIngredient:		_nowCount += CountID( data.getIngredientIDs, GetTarget() ) + CountID( data.getHQIngredientIDs, GetTarget() ); break;
			case CounterType.GetHQIngredient:			_nowCount += data.getHQIngredientIDs.Count; break;
			case CounterType.AttackDamage:				_nowCount += data.attackDamage; break;
			case CounterType.GetSoul:					_nowCount += data.getSoulNum; break;
			// Both types fall through to the same line and add the gold gained in the dungeon.
			case CounterType.GetGold:
			case CounterType.GetGoldInDungeon:			_nowCount += data.getGoldInDungeon; break;
			// The party size leaves out empty slots. A cleared run with 2 characters and target 3
			// counts; one with 4 characters does not.
			case CounterType.UnderPeople:				if( clear && GetPartyCharaNum( data ) <= GetTarget() ) { _nowCount++; } break;
			case CounterType.UnderPeopleAndSameWepon:
				{
					EquipmentCategory[] categorys = GetPartyEquipmentCategory( data );
					// True only when there is at least one category and all of them equal the
					// first. A party with no worn equipment therefore never counts.
					bool same = categorys.Length > 0 && System.Array.TrueForAll( categorys, c => c == categorys[0] );
					if( clear && same && GetPartyCharaNum( data ) <= GetTarget() ) { _nowCount++; }
				}
				break;
			// Compares the highest rarity in the party, cast to uint, with the target, so one
			// character of enough rarity is sufficient.
			case CounterType.OverRarity:				if( clear && (uint)GetPartyMaxCharaRarity( data ) >= GetTarget() ) { _nowCount++; } break;
			case CounterType.NotUseResurrectionNostrum:	if( clear && data.useResurrectionNostrumCount == 0 ) { _nowCount++; } break;
			case CounterType.DungeonClear:				if( clear ) { _nowCount++; } break;
			// Keeps the best floor instead of a sum. With a count of 8, a run to floor 5 leaves 8
			// and a run to floor 11 sets 11.
			case CounterType.DungeonMaxReachFloorNo:	if( data.maxReachFloorNo > _nowCount ) { _nowCount = data.maxReachFloorNo; } break;
			// Counts every run, cleared or not.
			case CounterType.DungeonPlay:				_nowCount++; break;
			}
		}

		/// <summary>
		/// The cook and eat types share each case, because one own dish is both cooked and eaten in
		/// this event.
		/// </summary>
		public void SetData( FoodEatData data )
		{
			switch( GetCounterType() )
			{
			case CounterType.CookFood:
			case CounterType.EatFood:					_nowCount++; break;
			case CounterType.CookTargetFood:
			case CounterType.EatTargetFood:				if( data.foodID == GetTarget() ) { _nowCount++; } break;
			case CounterType.CookWithTargetIngrediet:
			// Searches the normal list and then the high-quality list, and adds at most 1 per
			// dish.
			case CounterType.EatWithTargetIngredient:	if( data.useIngredientIDs.Contains( GetTarget() ) || data.useHQIngredientIDs.Contains( GetTarget() ) ) { _nowCount++; } break;
			case CounterType.CookWithHQIngredient:		if( data.useHQIngredientIDs.Count > 0 ) { _nowCount++; } break;
			case CounterType.CookWithCookWare:			if( data.useCookwareID != Defines.InvalidID ) { _nowCount++; } break;
			}
		}

		/// <summary>
		/// Only the eat types count here, since the dish came from another player; the cook types
		/// stay as they are.
		/// </summary>
		public void SetData( ShareFoodEatData data )
		{
			switch( GetCounterType() )
			{
			case CounterType.EatFood:					_nowCount++; break;
			case CounterType.EatTargetFood:				if( data.foodID == GetTarget() ) { _nowCount++; } break;
			}
		}

		/// <summary>
		/// The switch sits inside the loop, so each entry is tested on its own. Entries (food 3, 2)
		/// and (food 4, 5) add 7 to ReceiveHonorarium, and with target 3 they add 2 to
		/// ReceiveHonorariumTargetFood. An empty list changes nothing.
		/// </summary>
		public void SetData( MyShareHonorariumData data )
		{
			foreach( MyShareHonorariumData.FoodInfo foodInfo in data.foodInfos )
			{
				switch( GetCounterType() )
				{
				case CounterType.ReceiveHonorarium:				_nowCount += foodInfo._honorariumNum; break;
				case CounterType.ReceiveHonorariumTargetFood:	if( foodInfo._foodID == GetTarget() ) { _nowCount += foodInfo._honorariumNum; } break;
				}
			}
		}

		/// <summary>
		/// The party's characters without the helper (the last one).
		/// </summary>
		private static List<Character> GetPartyCharacters( DungeonEndData data )
		{
			List<Character> characters = new List<Character>();
			// Both bounds apply: entries past Defines.PartyMyCharaNum are never read, and a
			// shorter list just ends early.
			for( int i = 0; i < data.characters.Count && i < Defines.PartyMyCharaNum; i++ )
			{
				// Empty slots are skipped, so the result can hold fewer characters than there are
				// slots.
				if( data.characters[i] != null && data.characters[i].charaID != Defines.InvalidID )
				{
					characters.Add( data.characters[i] );
				}
			}
			return characters;
		}

		public static int GetPartyCharaNum( DungeonEndData data )
		{
			return GetPartyCharacters( data ).Count;
		}

		/// <summary>
		/// The categories of the party characters' equipment, in party order.
		/// </summary>
		public static EquipmentCategory[] GetPartyEquipmentCategory( DungeonEndData data )
		{
			List<EquipmentCategory> categorys = new List<EquipmentCategory>();
			foreach( Character character in GetPartyCharacters( data ) )
			{
				// A character with no equipment list adds no categories and does not fail.
				if( character.equipmentInfos == null ) { continue; }
				foreach( var equipmentInfo in character.equipmentInfos )
				{
					// Equipment slots holding Defines.InvalidID are left out, so only worn
					// equipment takes part in the same-category test.
					if( equipmentInfo.equipmentID.value != Defines.InvalidID )
					{
						categorys.Add( Table.EquipmentTable.GetEquipmentCategory( equipmentInfo.equipmentID.value ) );
					}
				}
			}
			return categorys.ToArray();
		}

		public static CharaRarity GetPartyMaxCharaRarity( DungeonEndData data )
		{
			// Starts at Rare1 and relies on the enum order for the comparison, so an empty party
			// returns Rare1.
			CharaRarity maxRarity = CharaRarity.Rare1;
			foreach( Character character in GetPartyCharacters( data ) )
			{
				CharaRarity rarity = Table.CharaTable.GetCharaRarity( character.charaID );
				if( rarity > maxRarity ) { maxRarity = rarity; }
			}
			return maxRarity;
		}
	}
}
