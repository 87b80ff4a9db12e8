/*
 * Builds a horizontally scrolling set of pages in Awake by cloning a master character slot into a
 * master page and then cloning that page. It tracks which page the center-on-child component has
 * centered. Each page change runs through OnCenterCallback, which updates the attack, defence and
 * HP labels, the title, the arrow buttons and any registered ChangingPageCallback. It also
 * disables the palette drag items until OnCenterFinishedCallbck turns them back on. A default page
 * reserved by Initialize is applied by the next Update, and PreDestroy removes the center handlers
 * that Awake added.
 */
using System.Collections.Generic;

using UnityEngine;

using Evlalin;
using Game;
using Game.Utility;

using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class PartySet : MonoBehaviour
	{
		/// <summary>
		/// Returned by PartySetPageBase.GetPageType. Only Party pages show the total label and go
		/// into the party request, and the first Profile page supplies the profile request.
		/// </summary>
		public enum PageType
		{
			Profile,
			Party,
			EatChara,
			RestaurantChef,
			None,
		}

		/// <summary>
		/// Called from OnCenterCallback with the newly centered page object and its index in
		/// _pageList, but only when that index differs from the previous one.
		/// </summary>
		public delegate void ChangingPageCallback( GameObject currentObject, int currentPageIdx );

		/// <summary>
		/// Sentinel for no reserved page. Because it is also Initialize's default argument, calling
		/// Initialize() with no argument reserves nothing.
		/// </summary>
		public const int emptyReserveDefaultPage = -1;

		[SerializeField] protected ProgramText			_programText;
		[SerializeField] protected UILabel				_parameterAttack;
		[SerializeField] protected UILabel				_parameterDefence;
		[SerializeField] protected UILabel				_paramaterHP;
		[SerializeField] protected UILabel				_parameterTxtTotal;
		[SerializeField] protected UILabel				_parameterTxtOnly;
		[SerializeField] protected GameObject			_scrollView;
		[SerializeField] protected GameObject			_content;
		[SerializeField] protected UICenterOnChild		_centerOnChild;
		[SerializeField] protected GameObject			_buttonArrowL;
		[SerializeField] protected GameObject			_buttonArrowR;
		[SerializeField] protected GameObject			_masterPage;
		[SerializeField] protected GameObject			_masterCharacterSlot;
		[SerializeField] protected string				_seLabelSwipe = string.Empty;
		[SerializeField] protected PartySetTitleText	_partySetTitleText;
		[SerializeField] protected Indicator			_indicator;

		protected UIGrid							_contentGrid;
		protected UIScrollView						_scrollViewComponent;
		protected List<Transform>					_pageList;
		protected ChangingPageCallback				_callbackChangingPage;
		protected PartySetPageBase[]				_partySetPages;
		/// <summary>
		/// Remembered so UpdateForceCurrentPage can reapply it to the current page after
		/// refreshing.
		/// </summary>
		protected PartySetUtility.OptionParameter	_lastOptionParameter = PartySetUtility.OptionParameter.None;
		/// <summary>
		/// Set when a drag starts and cleared only when the swipe sound actually plays, so the
		/// sound needs a drag to have begun.
		/// </summary>
		protected bool								_isPlaySlideSE;
		protected int								_reserveDefaultPage = emptyReserveDefaultPage;
		/// <summary>
		/// Index into _pageList of the centered page, or -1 when none is known. Resetting it to -1
		/// keeps the next center callback from being discarded as unchanged.
		/// </summary>
		protected int								_currentPage = -1;
		/// <summary>
		/// LockScroll only toggles the scroll view when it was enabled at Awake, so a scroll view
		/// that starts disabled stays disabled.
		/// </summary>
		protected bool								_isDefaultScrollViewEnabled = true;
		/// <summary>
		/// Drag items that were enabled at Awake; they are switched off while a page is centering.
		/// </summary>
		protected PartyFormPaletteDragItem[]		_usingDragItems;

		/// <summary>
		/// Returns the shared static, which holds the ProgramText of the most recently awakened
		/// instance rather than necessarily this one's.
		/// </summary>
		public ProgramText staticProgramText { get { return _staticProgramText; } }

		protected static ProgramText _staticProgramText = null;

		#region unity event

		/// <summary>
		/// Clears the shared reference even if a later instance has since replaced it.
		/// </summary>
		protected virtual void OnDestroy()
		{
			_staticProgramText = null;
		}

		protected virtual void Awake()
		{
			_staticProgramText = _programText;

			_currentPage = -1;
			_contentGrid             = _content.GetComponent< UIGrid >();
			_scrollViewComponent     = _scrollView.GetComponent< UIScrollView >();
			_scrollViewComponent.onDragStarted += OnDragStarted;
			_isDefaultScrollViewEnabled = _scrollViewComponent.enabled;

			_callbackChangingPage    = null;
			_isPlaySlideSE           = false;

			// The labels show zero until a page is centered.
			SetAttack( 0 );
			SetDefence( 0 );
			SetHP( 0 );

			// create charactor slots
			if( _masterCharacterSlot != null )
			{
				// Starts at 1 because the master slot already counts as one, so the master page
				// ends with Defines.PartyMyCharaNum slots before any page is cloned. Every clone
				// therefore carries the full set of slots.
				for( int i=1 ; i<Defines.PartyMyCharaNum ; i++ )
				{
					var charaObj = Instantiate( _masterCharacterSlot );
					charaObj.transform.SetParent( _masterPage.transform, false );
				}
				_masterPage.GetComponent< UIGrid >().Reposition();
			}

			// create slots
			if( _masterPage != null )
			{
				// Same pattern: the master page plus PartyCharacterSetNum - 1 clones. With 3, for
				// example, two copies are made and the grid holds three pages.
				for( int i=1 ; i<Defines.PartyCharacterSetNum ; i++ )
				{
					var go = Instantiate( _masterPage );
					go.transform.SetParent( _content.transform, false );
				}
				_contentGrid.Reposition();
			}

			// The grid's child order defines every page index used in this class, and
			// _partySetPages is kept parallel to this list.
			_pageList = _contentGrid.GetChildList();

			_partySetPages = new PartySetPageBase[ _pageList.Count ];
			for( int i=0 ; i<_pageList.Count ; i++ )
			{
				_partySetPages[ i ] = _pageList[i].gameObject.GetComponent< PartySetPageBase >();
				Debug.Assert( _partySetPages[ i ] != null );

				_partySetPages[ i ].GetCharaSlotComponents();
			}

			var tmpDragItem = new List< PartyFormPaletteDragItem >();
			// Without includeInactive, inactive objects are skipped, and the loop below also drops
			// disabled components. Only these items are toggled later.
			var arrayDragItem = base.gameObject.GetComponentsInChildren< PartyFormPaletteDragItem >();
			foreach( var dragitem in arrayDragItem )
			{
				if( dragitem.enabled )
				{
					tmpDragItem.Add( dragitem );
				}
			}
			_usingDragItems = tmpDragItem.ToArray();

			if( _indicator != null )
			{
				_indicator.Initialize();
			}

			if( _partySetTitleText )
			{
				_partySetTitleText.Initialize( _pageList.Count );
			}

			// Resets the scroll position after the grid has been repositioned with all the clones.
			_scrollViewComponent.ResetPosition();
			_reserveDefaultPage = emptyReserveDefaultPage;

			_centerOnChild.onCenter += OnCenterCallback;
			_centerOnChild.onFinished += OnCenterFinishedCallbck;
		}

		protected virtual void Start()
		{
			// The title stays hidden until the first center callback turns it on.
			if( _partySetTitleText != null )
			{
				_partySetTitleText.gameObject.SetActive( false );
			}
		}
		
		protected virtual void Update()
		{
			// SetPage always clears the reservation, so a reserved page is applied once, on the
			// first Update after Initialize.
			if( _reserveDefaultPage != emptyReserveDefaultPage )
			{
				SetPage( _reserveDefaultPage );
			}
		}

		#endregion

		/// <summary>
		/// Reserves the page to show and passes each page its own index through
		/// SetInvalidCharaSlots.
		/// </summary>
		public void Initialize( int defaultPage = emptyReserveDefaultPage )
		{
			_reserveDefaultPage = defaultPage;

			for( int i=0 ; i<_partySetPages.Length ; i++ )
			{
				var page = _partySetPages[ i ];
				page.SetInvalidCharaSlots( i );
			}
		}

		/// <summary>
		/// Clamps the index: with 5 pages, -3 becomes 0 and 7 becomes 4. The spring strength is
		/// raised to 1000 only for this CenterOn call and then restored, and _currentPage is reset
		/// so the callback treats even the same page as a change.
		/// </summary>
		public void SetPage( int page )
		{
			if( page < 0 )
			{
				page = 0;
			}
			else if( page >= _pageList.Count )
			{
				page = _pageList.Count - 1;
			}

			var backupSpringStrength = _centerOnChild.springStrength;
			_centerOnChild.springStrength = 1000f;
			_currentPage = -1;
			_centerOnChild.CenterOn( _pageList[ page ].transform );
			_centerOnChild.springStrength = backupSpringStrength;
			
			_reserveDefaultPage = emptyReserveDefaultPage;
		}

		/// <summary>
		/// Wraps by one page count: with 5 pages, -1 becomes 4 and 5 becomes 0.
		/// </summary>
		public void MovePage( int page )
		{
			if( page < 0 )
			{
				page += _pageList.Count;
			}
			else if( page >= _pageList.Count )
			{
				page -= _pageList.Count;
			}

			_centerOnChild.CenterOn( _pageList[ page ].transform );
		}

		public void OnClickButtonArrowL()
		{
			MovePage( _currentPage - 1 );
		}

		public void OnClickButtonArrowR()
		{
			MovePage( _currentPage + 1 );
		}

		public void OnDragStarted()
		{
			_isPlaySlideSE = true;
		}

		/// <summary>
		/// Ignores objects that are not pages and repeated centering on the current page. Otherwise
		/// it plays the sound, records the index, then updates the title, arrows and labels before
		/// notifying listeners and disabling the drag items.
		/// </summary>
		public void OnCenterCallback( GameObject centeredObject )
		{
			if( centeredObject == null )
			{
				Debug.LogWarning( "[OnCenter] input parameter is null." );
				return;
			}
			
			int currentPage = _pageList.IndexOf( centeredObject.transform );
			if( currentPage == -1 )
			{
				return;
			}
			if( currentPage == _currentPage )
			{
				return;
			}
			
			// Plays only after a drag has started and when a sound label is set.
			if( _isPlaySlideSE && _seLabelSwipe.Length > 0 )
			{
				SoundManager.PlaySE( _seLabelSwipe );
				_isPlaySlideSE = false;
			}

			_currentPage = currentPage;
			
			if( _partySetTitleText != null )
			{
				_partySetTitleText.gameObject.SetActive( true );
				_partySetTitleText.SetPartySetNum( _currentPage );
			}

			_buttonArrowL.SetActive( true );
			_buttonArrowR.SetActive( true );
			// A single page hides both arrows.
			if( _pageList.Count == 1 )
			{
				_buttonArrowL.SetActive( false );
				_buttonArrowR.SetActive( false );
			}

			var page = centeredObject.GetComponent< PartySetPageBase >();
			// A centered object without a page component shows zeros and the plain label.
			if( page == null )
			{
				SetAttack( 0 );
				SetDefence( 0 );
				SetHP( 0 );

				if( _parameterTxtOnly != null )
				{
					_parameterTxtOnly.gameObject.SetActive( true );
				}
				if( _parameterTxtTotal != null )
				{
					_parameterTxtTotal.gameObject.SetActive( false );
				}
			}
			else
			{
				SetAttack( page.GetAttack() );
				SetDefence( page.GetDefence() );
				SetHP( page.GetHP() );

				if( page.GetPageType() == PageType.Party )
				{
					if( _parameterTxtOnly != null )
					{
						_parameterTxtOnly.gameObject.SetActive( false );
					}
					if( _parameterTxtTotal != null )
					{
						_parameterTxtTotal.gameObject.SetActive( true );
					}
				}
				else
				{
					if( _parameterTxtOnly != null )
					{
						_parameterTxtOnly.gameObject.SetActive( true );
					}
					if( _parameterTxtTotal != null )
					{
						_parameterTxtTotal.gameObject.SetActive( false );
					}
				}
			}

			if( _callbackChangingPage != null )
			{
				_callbackChangingPage( centeredObject, _currentPage );
			}

			// DraggableItemを無効化
			for( int i=0 ; i<_usingDragItems.Length ; i++ )
			{
				_usingDragItems[ i ].enabled = false;
			}
		}

		public void OnCenterFinishedCallbck()
		{
			// DraggableItemを有効化
			for( int i=0 ; i<_usingDragItems.Length ; i++ )
			{
				_usingDragItems[ i ].enabled = true;
			}
		}
		
		/// <summary>
		/// Re-runs the page-change logic for the current page, for example to refresh the labels
		/// after its data changed. The index is reset first so the unchanged-page check does not
		/// stop it, and the last option parameter is then reapplied. Does nothing before any page
		/// has been centered.
		/// </summary>
		public void UpdateForceCurrentPage()
		{
			if( _currentPage == -1 )
			{
				return;
			}
			var pageObject = _pageList[ _currentPage ].gameObject;
			_currentPage = -1;
			OnCenterCallback( pageObject );
			OnCenterFinishedCallbck();
			GetCurrentPages().UpdateOptionParameter( _lastOptionParameter );
		}

		public void UpdateOptionParameter( PartySetUtility.OptionParameter optionParameter )
		{
			// Before Awake there are no pages, and the last parameter is not recorded.
			if( _pageList != null )
			{
				for( int i=0 ; i<_partySetPages.Length ; i++ )
				{
					var page = _partySetPages[ i ];
					page.UpdateOptionParameter( optionParameter );
				}

				_lastOptionParameter = optionParameter;
			}
		}

		public virtual void SetAttack( int value )
		{
			_parameterAttack.text = value.ToString();
		}

		public virtual void SetDefence( int value )
		{
			_parameterDefence.text = value.ToString();
		}

		public virtual void SetHP( int value )
		{
			_paramaterHP.text = value.ToString();
		}

		public PartySetPageBase[] GetPartySetPages()
		{
			return _partySetPages;
		}

		/// <summary>
		/// Returns null before Awake or while no page is centered.
		/// </summary>
		public PartySetPageBase GetCurrentPages()
		{
			if( _partySetPages == null )
			{
				return null;
			}

			if( _currentPage == -1 )
			{
				return null;
			}

			return _partySetPages[ _currentPage ];
		}
		
		public int GetCurrentPageIdx()
		{
			return _currentPage;
		}

		public int GetCurrentPageCharaNum()
		{
			return _partySetPages[ _currentPage ].GetCharaNum();
		}

		/// <summary>
		/// The delegate is multicast, so adding the same callback twice calls it twice.
		/// </summary>
		public void AddChangingPageCallback( ChangingPageCallback callback )
		{
			_callbackChangingPage += callback;
		}
		
		public bool IsInCurrentPartyChara( uint managementCharaID )
		{
			if( GetCurrentPages() == null )
			{
				return false;
			}
			return GetCurrentPages().IsInPartyChara( managementCharaID );
		}

		public bool IsInCurrentPartyEquipment( uint managementEquipmentID )
		{
			if( GetCurrentPages() == null )
			{
				return false;
			}
			return GetCurrentPages().IsInPartyEquipment( managementEquipmentID );
		}
		
		/// <summary>
		/// True if any page holds the character; the loop checks every page even after a match.
		/// </summary>
		public bool IsInPartyChara( uint managementCharaID )
		{
			bool bInParty = false;
			for( int i=0 ; i<_partySetPages.Length ; i++ )
			{
				var pages = _partySetPages[ i ];
				bInParty = ( pages.IsInPartyChara( managementCharaID ) ? true : bInParty );
			}
			return bInParty;
		}

		public bool IsInPartyEquipment( uint managementEquipmentID )
		{
			bool bInParty = false;
			for( int i=0 ; i<_partySetPages.Length ; i++ )
			{
				var pages = _partySetPages[ i ];
				bInParty = ( pages.IsInPartyEquipment( managementEquipmentID ) ? true : bInParty );
			}
			return bInParty;
		}

		/// <summary>
		/// Packs the party pages into the request in page order, starting at index 0. Each Party
		/// page is cast to PartySetPage, and the assert expects exactly PartyCharacterSetNum of
		/// them.
		/// </summary>
		public Network.NetworkCommand.RequestUserPartyListUpdate GetNetworkDataParty()
		{
			int partySetIndex = 0;
			var data = new Network.NetworkCommand.RequestUserPartyListUpdate();
			data.partySetDatas = new Network.NetworkCommand.RequestUserPartyListUpdatePartySetData[ Defines.PartyCharacterSetNum ];
			for( int i=0 ; i<_partySetPages.Length ; i++ )
			{
				var page = _partySetPages[ i ];
				if( page.GetPageType() != PageType.Party )
				{
					continue;
				}
				
				var pageParty = page as PartySetPage;
				data.partySetDatas[ partySetIndex ] = pageParty.GetNetworkData();
				partySetIndex++;
			}
			Debug.Assert( partySetIndex == Defines.PartyCharacterSetNum );
			return data;
		}

		/// <summary>
		/// Returns the data of the first Profile page; if there is none, it asserts and returns
		/// null.
		/// </summary>
		public Network.NetworkCommand.RequestUserProfileCharaUpdate GetNetworkDataProfile()
		{
			for( int i=0 ; i<_partySetPages.Length ; i++ )
			{
				var page = _partySetPages[ i ];
				if( page.GetPageType() != PageType.Profile )
				{
					continue;
				}
				
				var pageProfile = page as PartySetProfilePage;
				return pageProfile.GetNetworkData();
			}

			Debug.Assert( false );
			return null;
		}

		public void LockScroll( bool bLock )
		{
			if( _isDefaultScrollViewEnabled )
			{
				_scrollViewComponent.enabled = ( bLock == false );
			}
		}
		
		public bool IsChangedName()
		{
			if( _partySetTitleText == null )
			{
				return false;
			}
			return _partySetTitleText.IsChangedPartySetName();
		}
		
		/// <summary>
		/// Undoes the onCenter and onFinished subscriptions made in Awake and lets the indicator
		/// clean up.
		/// </summary>
		public virtual void PreDestroy()
		{
			_centerOnChild.onCenter -= OnCenterCallback;
			_centerOnChild.onFinished -= OnCenterFinishedCallbck;
			
			if( _indicator != null )
			{
				_indicator.PreDestroy();
			}
		}
		
	}
}
