/*
 * Shows newly unlocked recipes in a normal or event layout, with up to five recipes per page.
 * Context gathers the recipes that the given rank unlocks and the player lacks, records them as
 * owned, and saves at once. It then splits them into pages, normal pages first and event pages
 * after. The manager opens this window once per page through SetParameter, which builds one unit
 * per recipe from a template into the layout's grid. OK or Next closes the window with the
 * matching ButtonType index.
 */
using System.Collections.Generic;
using UnityEngine;
using Evlalin;
using MinoType;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowRestaurantRecipeUnlock : Window
	{
		public enum ButtonType
		{
			OK,
			Next,
			Max,
		}

		public class Context
		{
			/// <summary>
			/// One recipe list with its own page cursor; a Unit that is never initialized keeps
			/// maxPage 0 and adds no pages.
			/// </summary>
			private class Unit
			{
				private uint[]				_unlockRecipes;
				private int					_maxPage;
				private int					_curPage;

				public Unit()
				{
					_unlockRecipes = null;
					_maxPage = 0;
					_curPage = 0;
				}

				public void Initialize( uint[] recipes )
				{
					_unlockRecipes = recipes;
					// The page count rounds up: 7 recipes give (7 + 4) / 5 = 2 pages.
					_maxPage = (_unlockRecipes.Length + InPageNumMax - 1) / InPageNumMax;
					_curPage = 0;

					// 開放
					for( int i = 0; i < _unlockRecipes.Length; ++i )
					{
						// Recipes are added to the owned-food data here, when the context is
						// built, before any page is shown.
						Backup.BackupData.foodInfo.AddFoodID( _unlockRecipes[ i ] );
					}
				}

				public uint[] GetCurrentUnlockRecipes()
				{
					int start = _curPage * InPageNumMax;
					// The last page holds the remainder: with 7 recipes, page 1 starts at index 5
					// and holds min(2, 5) = 2.
					int length = Mathf.Min( _unlockRecipes.Length - start, InPageNumMax );

					uint[] currents = new uint[ length ];

					for( int i = 0; i < length; ++i )
					{
						currents[ i ] = _unlockRecipes[ start + i ];
					}

					return currents;
				}

				public bool IsContinue()
				{
					// True until the cursor reaches the last page.
					bool result = (_curPage + 1) == _maxPage ? false : true;

					return result;
				}

				public bool Next()
				{
					if( IsContinue() )
					{
						++_curPage;

						return true;
					}

					return false;
				}

				public int maxPage
				{
					get
					{
						return _maxPage;
					}
				}
			}

			/// <summary>
			/// Total pages across both units; _curPage counts from 0 through the normal pages and
			/// then the event pages.
			/// </summary>
			private int										_maxPage; 

			private int										_curPage; 

			private Unit									_normalUnit;
			private Unit									_eventUnit;

			public Context()
			{
				_maxPage = 0;

				_curPage = 0;

				_normalUnit = new Unit();
				_eventUnit = new Unit();
			}

			/// <summary>
			/// Lists table foods whose unlock rank is at most rank. It skips premium-exchange and
			/// event categories, skips ChallengeDungeon2 unless bChallengeDungeon is set, and skips
			/// foods already owned.
			/// </summary>
			public static List<uint> GetUnlockTargetNormalRecipeList( int rank, bool bChallengeDungeon = false )
			{
				List<uint> normalFoods = new List<uint>();
				int foodMax = Table.FoodTable.GetSize();
				Backup.BackupData.FoodInfo foodInfo = Backup.BackupData.foodInfo;

				for( int i = 0; i < foodMax; ++i)
				{
					uint foodID = Table.FoodTable.GetID((uint)i);

					FoodCategory	foodCategory = Table.FoodTable.GetFoodCategory(foodID);
					int unlockRank = Table.FoodTable.GetRestaurantRank(foodID);

					if( unlockRank > rank						){	continue;	}
					if( foodCategory == FoodCategory.ExchangePremiumPoint	){	continue;	}
					if( foodCategory == FoodCategory.Event					){	continue;	}
					// 始めはダンジョン解禁のみ
					if( !bChallengeDungeon && foodCategory == FoodCategory.ChallengeDungeon2 ){	continue;}
					if( foodInfo.IsExistFoodID( foodID )						){	continue;	}

					normalFoods.Add( foodID );
				}

				return normalFoods;
			}

			/// <summary>
			/// Lists the foods of each currently cookable event whose unlock rank is at most rank
			/// and that are not yet owned.
			/// </summary>
			public static List<uint> GetUnlockTargetEventRecipeList( int rank )
			{
				List<uint> eventFoods = new List<uint>();

				Backup.BackupData.FoodInfo foodInfo = Backup.BackupData.foodInfo;
				List<uint> eventList = PlayData.EventData.GetCanCookEventList();
				for( int i = 0; i < eventList.Count; ++i )
				{
					List<uint> foodList = PlayData.EventData.GetEventFoodList(eventList[ i ]);
					for( int j = 0; j < foodList.Count; ++j)
					{
						uint foodID = foodList[ j ];

						int unlockRank = Table.FoodTable.GetRestaurantRank(foodID);
						if( unlockRank > rank				){	continue;	}
						if( foodInfo.IsExistFoodID(foodID)		){	continue;	}

						eventFoods.Add( foodID );
					}
				}

				return eventFoods;
			}

			public void Initialize( int rank, bool bNormal, bool bEvent )
			{
				// Both lists are always built, but only the flagged ones are unlocked and paged.
				List<uint> normalFoods = GetUnlockTargetNormalRecipeList( rank );
				List<uint> eventFoods = GetUnlockTargetEventRecipeList( rank );

				if( bNormal )
				{
					_normalUnit.Initialize( normalFoods.ToArray() );
				}
				if( bEvent )
				{
					_eventUnit.Initialize( eventFoods.ToArray() );
				}

				_maxPage = _normalUnit.maxPage + _eventUnit.maxPage;
				_curPage = 0;

				// Owned foods are saved once, after both units have added theirs.
				Backup.BackupData.foodInfo.Save();
				Backup.BackupData.recordInfo.Save();
			}

			public bool IsContinue()
			{
				bool result = (_curPage + 1) == _maxPage ? false : true;

				return result;
			}

			public bool Next()
			{
				if( IsContinue() )
				{
					++_curPage;

					// With 2 normal pages and 1 event page, moving to page 1 advances the normal
					// unit. Moving to page 2 advances neither unit, since the event unit already
					// sits on its first page. Later pages advance the event unit.
					if( _curPage < _normalUnit.maxPage )
					{
						_normalUnit.Next();
					}
					else if( _curPage > _normalUnit.maxPage )
					{
						_eventUnit.Next();
					}

					return true;
				}

				return false;
			}

			public bool IsEventRecipes()
			{
				// 最後にならない限り通常レシピ表記させる
				if( _eventUnit.maxPage == 0	){	return false;	}

				// From the first page past the normal pages, the event unit supplies the recipes;
				// with no event pages, the normal unit is always chosen.
				return ( _curPage >= _normalUnit.maxPage ) ? true : false;
			}

			public uint[] GetRecipes()
			{
				if( IsEventRecipes() )
				{
					return _eventUnit.GetCurrentUnlockRecipes();
				}

				return _normalUnit.GetCurrentUnlockRecipes();
			}

		}

		/// <summary>
		/// Serializable holder so the inspector can fill in the layout's objects; there is one
		/// instance for each layout.
		/// </summary>
		[System.Serializable]
		private class TypeController
		{
			public GameObject	_base;
			public UISprite		_frame;
			public UIGrid		_grid;
			public GameObject	_buttonOK;
			public GameObject	_buttonNext;

			private GameObject	_masterFood;

			public void Initialize( GameObject masterFood )
			{
				_masterFood = masterFood;

				SetVisible( false );
			}

			public void SetVisible( bool visible )
			{
				_base.SetActive(visible);
			}

			public void Set( uint[] recipes, bool bContinue )
			{
				for( int i = 0; i < recipes.Length; ++i)
				{
					// Each recipe gets its own copy of the template, parented to the grid and
					// given the template's layer; Reposition then lays the copies out.
					GameObject _unit =  ( GameObject )Instantiate( _masterFood );

					RestaurantRecipeUnlockUnit unit = _unit.gameObject.GetComponent<RestaurantRecipeUnlockUnit>();

					_unit.transform.SetParent(_grid.gameObject.transform, false );
					Evlalin.Utility.SetLayerChildrenAll( _unit,_masterFood.layer);
					unit.Set( recipes[ i ] );
				}

				_grid.Reposition();

				int[] frameSize = new int[]{
					580,
					705,
					830,
					955,
					1080,
				};

				// The frame height grows with the recipe count, with one table entry for each
				// count from 1 to 5.
				_frame.height = frameSize[ recipes.Length - 1 ];

				// Next shows while more pages remain; OK shows on the last page.
				_buttonOK.gameObject.SetActive( !bContinue );
				_buttonNext.gameObject.SetActive( bContinue );
			}
		}

		/// <summary>
		/// Recipes per page; Unit uses it for paging, and it matches the five frame heights.
		/// </summary>
		private const int InPageNumMax = 5;

		[SerializeField]	private GameObject _masterFood;

		private bool _playSE;

		[SerializeField]	private TypeController _typeNormal = new TypeController();
		[SerializeField]	private TypeController _typeEvent = new TypeController();

		protected override void Awake(  )
		{
			Debug.Assert( _masterFood != null ); 

			base.Awake();
		}

		protected override void Update(  )
		{
			base.Update();

			// The notice sound plays on the first Update in Wait after SetParameter, then the flag
			// stops it.
			if( _state == WindowState.Wait && _playSE )
			{
				Evlalin.SoundManager.PlaySE( "SE_TOWN_COMMON_NOTICE_HAPPY" );
				_playSE = false;
			}
		}

		//--------------------------------------------------------------------------------------
		// [ Public function ]
		//--------------------------------------------------------------------------------------
		public void SetParameter( Context context )
		{
			_playSE = true;

			_typeNormal.Initialize( _masterFood );
			_typeEvent.Initialize( _masterFood );

			// The context picks the layout for the current page, and only that layout is filled
			// and shown.
			if( context.IsEventRecipes() )
			{
				_typeNormal.SetVisible( false );
				_typeEvent.SetVisible( true );
				_typeEvent.Set( context.GetRecipes(), context.IsContinue() );
			}
			else
			{
				_typeEvent.SetVisible( false );
				_typeNormal.SetVisible( true );
				_typeNormal.Set( context.GetRecipes(), context.IsContinue() );
			}

			// The template is hidden only after the copies are made, so it does not show among
			// them.
			_masterFood.SetActive( false );
		}

		//--------------------------------------------------------------------------------------
		// [ public function ]
		//--------------------------------------------------------------------------------------
		public void OnClickButtonOK()
		{
			// OK closes with index 0 and Next with index 1.
			_manager.CloseWindow(  (int)ButtonType.OK );
		}

		public void OnClickButtonNext()
		{
			_manager.CloseWindow(  (int)ButtonType.Next );
		}
	}
}
