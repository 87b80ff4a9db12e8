/*
 * Shows details for one or more equipment entries, lets the user page through them and, when
 * enabled, toggle a lock flag per entry. SetWindowParamater stores the entries, records their
 * starting lock states and resets the static result arrays. SetWindowParamaterCore draws one
 * entry, and the arrow and swipe callbacks wrap the index around. Input and swiping are enabled
 * only once Update sees the window in the Wait state. On close, the lock states are compared with
 * the recorded ones, the result is published through the static arrays, and the close type is 1 if
 * any lock changed.
 */
using UnityEngine;
using Evlalin;
using Game.Utility;

namespace Game.Prefab
{
	public class WindowEquipmentInfo : Evlalin.Window
	{
		[SerializeField]
		private UILabel	_labelName;

		[SerializeField]
		private UILabel	_labelText;

		[SerializeField]
		private UISprite _spriteParameterType;

		[SerializeField]
		private UILabel	_labelParameter;

		[SerializeField]
		private UISprite _spriteCategory;

		[SerializeField]
		private UILabel	_labelCategory;

		[SerializeField]
		private GameObject	_iconPrefab;

		[SerializeField]
		private GameObject _windowRoot;

		[SerializeField]
		private GameObject _rarityBase;

		[SerializeField]
		private UIToggle _toggle;

		[SerializeField]
		private ProgramText			_programText;

		[SerializeField]
		private ProgramText			_programTextCategory;

		/// <summary>
		/// Maps an EquipmentCategory, cast to int, to a category text index; None uses index 10,
		/// one past the last entry.
		/// </summary>
		readonly uint[] _categoryIndexTbl = {
			0,		// 指重視
			1,		// 小指重視
			2,		// 薬指重視
			3,		// 中指重視
			4,		// 人差指重視
			5,		// 指
			6,		// 魚
			7,		// 野菜
			8,		// 肉
			9,		// スパイス
		};

		/// <summary>
		/// bLocked is the only mutable value, changed by PushButtonLockCallback.
		/// </summary>
		public class Parameter
		{
			private uint _equipmentID;
			private int _qualityValue;
			private bool _bLocked;

			public Parameter(uint id, int qualityValue, bool bLocked)
			{
				_equipmentID = id;
				_qualityValue = qualityValue;
				_bLocked = bLocked;
			}

			public uint equipmentId { get { return _equipmentID; } }

			public int qualityValue { get { return _qualityValue; } }

			public bool bLocked { set { _bLocked = value; } get { return _bLocked; } }
		}

		/// <summary>
		/// False until Update first sees the Wait state; PushButtonLockCallback ignores toggle
		/// changes while it is false.
		/// </summary>
		private bool _bOpenWindow;
		private GameObject _iconObject;
		private bool _bUseLocked;
		private int _currentIndex;
		private Parameter[] _parameters;
		/// <summary>
		/// Lock states recorded by SetWindowParamater, compared with the live ones in
		/// OnClickButton.
		/// </summary>
		private bool[] _isDefLockeds;
		/// <summary>
		/// Static, so the results stay readable after the window closes. Each SetWindowParamater
		/// call replaces the array, and each close fills it.
		/// </summary>
		private static bool[] _isChangedLocks = null;
		/// <summary>
		/// An entry turns true once it has been displayed.
		/// </summary>
		private static bool[] _isLookedEquipments;
		public static bool[] GetIsChangedLocks{ get {return _isChangedLocks;} }
		public static bool[] GetIsLookedEquipments{ get {return _isLookedEquipments;} }
		[SerializeField] private Game.Prefab.WindowUtility.SwipeChanger _swipeChanger = new Game.Prefab.WindowUtility.SwipeChanger();

        public WindowEquipmentInfo() {
        }



		protected override void Awake()
		{
			base.Awake();
			// The icon is created once and reused for every entry shown.
			_iconObject = Instantiate(_iconPrefab) as GameObject;
			_iconObject.transform.parent = _windowRoot.transform;
			// Z scale is 0 on a flat UI icon.
			_iconObject.transform.localScale = new Vector3 (1.1f, 1.1f, 0f);
			_iconObject.transform.localPosition = new Vector3 (185f, 80f, 0f);

			// The collider is disabled so the icon does not take taps.
			_iconObject.GetComponent<BoxCollider>().enabled = false;
		}

		protected override void Start()
		{
			base.Start();
			// Operation stays off, and swiping disabled, until Update sees the window reach Wait.
			_manager.OperationControlWindow(false);
			_swipeChanger.Initialize(ResponseButtonArrowFowardCallback, ResponseButtonArrowReverseCallback);
			_swipeChanger.SetEnable(false);
		}

		protected override void Update()
		{
			base.Update();
			// SetWindowParamater must have run before the Wait state, since _parameters is read
			// here.
			if (_state == WindowState.Wait) {
				if (!_bOpenWindow) {
					_bOpenWindow = true;
					_manager.OperationControlWindow(true);
					// Swiping is enabled only when there is more than one entry to page through.
					_swipeChanger.SetEnable( _parameters.Length > 1 );
				}
				_swipeChanger.Update();
			}
		}

		string GetCategorySpriteName(uint ID)
		{
            return "EQPtype" + Table.EquipmentTable.GetEquipmentCategory(ID).ToString();
		}

		string GetCategoryName(uint ID)
		{
            MinoType.EquipmentCategory category = Table.EquipmentTable.GetEquipmentCategory(ID);

            if (category == MinoType.EquipmentCategory.None)
			{
				// Example: None reads text index 10, since the table has 10 entries.
				return _programTextCategory.GetText( (uint)_categoryIndexTbl.Length );
			}

			// Other categories index the table by their int value, which must be below 10.
			return _programTextCategory.GetText( _categoryIndexTbl[(int)category] );
		}

		string GetTypeSpriteName(uint ID)
		{
            return "Icon_" + Table.EquipmentTable.GetEquipmentType(ID).ToString();
		}

		string GetQualityText(uint ID, int value)
		{
            // The shown value is the table's base value plus qualityValue: base 30 and quality 5
            // format 35 into text 0.
            value += Table.EquipmentTable.GetBaseValue(ID);
			return string.Format(_programText.GetText( (uint)0 ), value);
		}

		string GetBGSpriteName(uint ID)
		{
            var rarity = (int)(Table.EquipmentTable.GetEquipmentRarity(ID));
			// Rarity is one-based and zero-padded: rarity 0 gives "EQPbase001", rarity 2 gives
			// "EQPbase003".
			return string.Format("EQPbase{0:000}", rarity+1);
		}

        /// <summary>
        /// Reads the toggle's new value and stores it on the entry being shown.
        /// </summary>
        public void PushButtonLockCallback()
		{
			if( _bOpenWindow )
			{
				if( _toggle.value )
				{
					SoundManager.PlaySE( "SE_UICOMMON_SELECT_01", 0.0f, -1 );
					_parameters[_currentIndex].bLocked = true;
				}
				else
				{
					SoundManager.PlaySE( "SE_UICOMMON_CANCEL_01", 0.0f, -1 );

					_parameters[_currentIndex].bLocked = false;
				}
			}
		}

		public void SetWindowParamater(uint equipmentID, int qualityValue, bool bUseLock = false, bool bLocked = false)
		{
			// The single-entry overload wraps the entry in a one-element array shown at index 0.
			Parameter[] parameters = new Parameter[1];
			parameters[0] = new Parameter(equipmentID, qualityValue, bLocked);

			SetWindowParamater(parameters, 0, bUseLock);
		}

		public void SetWindowParamater(Parameter[] parameters, int currentSlot, bool bUseLock = false)
		{
			_bUseLocked = bUseLock;
			_parameters = parameters;
			// Clamps to a valid slot, e.g. slot 5 with 3 entries shows index 2. The array must
			// hold at least one entry, or the index ends up out of range.
			_currentIndex = Mathf.Clamp(currentSlot, 0, _parameters.Length-1);
			_isDefLockeds = new bool[_parameters.Length];
			_isChangedLocks = new bool[_parameters.Length];
			_isLookedEquipments = new bool[_parameters.Length];
			for(int i = 0; i < _parameters.Length; ++i) {
				_isDefLockeds[i] = _parameters [i].bLocked;
				_isChangedLocks[i] = false;
				_isLookedEquipments[i] = false;
			}

			SetWindowParamaterCore (
				_parameters [_currentIndex].equipmentId, 
				_parameters [_currentIndex].qualityValue, 
				_bUseLocked, 
				_parameters [_currentIndex].bLocked);
			// The first entry shown counts as viewed.
			_isLookedEquipments[_currentIndex] = true;
		}

		private void SetWindowParamaterCore(uint equipmentID, int qualityValue, bool bUseLock, bool bLocked)
		{
            _labelName.text = Table.EquipmentTable.GetName(equipmentID);
            _labelText.text = Table.EquipmentTable.GetText(equipmentID);
			_spriteCategory.spriteName = GetCategorySpriteName(equipmentID);
			_labelCategory.text = GetCategoryName(equipmentID);
			_spriteParameterType.spriteName = GetTypeSpriteName(equipmentID);
			_labelParameter.text = GetQualityText(equipmentID, qualityValue);

			if(_iconObject != null) {
				IconEquipment icon = _iconObject.GetComponent<IconEquipment>();
				int [] options = IconEquipment.Options.Generate (false, qualityValue);
				icon.SetParamater(equipmentID, options);
			}

			var spriteName = GetBGSpriteName(equipmentID);
			foreach( Transform child in _rarityBase.transform ){
				child.gameObject.GetComponent<UISprite>().spriteName = spriteName;
			}

			// The lock toggle is hidden unless locking is enabled.
			_toggle.gameObject.SetActive(bUseLock);
			// _bOpenWindow is lowered while the toggle is set, so if that fires
			// PushButtonLockCallback it does nothing; the old value is then restored.
			bool bOldOpen = _bOpenWindow;
			_bOpenWindow = false;
			_toggle.value = bLocked;
			_bOpenWindow = bOldOpen;
		}

		public void ResponseButtonArrowFowardCallback()
		{
			// Wraps from the last entry to the first: with 3 entries, index 2 goes to 0.
			_currentIndex++;

			if(_currentIndex >= _parameters.Length) {
				_currentIndex = 0;
			}

			SetWindowParamaterCore (
				_parameters [_currentIndex].equipmentId, 
				_parameters [_currentIndex].qualityValue, 
				_bUseLocked, 
				_parameters [_currentIndex].bLocked);
			_isLookedEquipments[_currentIndex] = true;
			SoundManager.PlaySE( "SE_UICOMMON_SLIDE_01", 0.0f, -1 );
		}

		public void ResponseButtonArrowReverseCallback()
		{
			// Wraps from the first entry to the last: index 0 becomes Length and is then
			// decremented to Length - 1.
			if(_currentIndex == 0) {
				_currentIndex = _parameters.Length;
			}
			_currentIndex--;

			SetWindowParamaterCore (
				_parameters [_currentIndex].equipmentId, 
				_parameters [_currentIndex].qualityValue, 
				_bUseLocked, 
				_parameters [_currentIndex].bLocked);
			_isLookedEquipments[_currentIndex] = true;
			SoundManager.PlaySE( "SE_UICOMMON_SLIDE_01", 0.0f, -1 );
		}

		protected override void OnOpen()
		{
		}

		protected override void OnClose()
		{
			base.OnClose ();
			// Swiping is turned off so input after close is not handled.
			_swipeChanger.SetEnable(false);
		}

		protected override void OnAndroidBackKey()
		{
			OnClickButton ();
		}

		public void OnClickButton()
		{
			int closeType = 0;
			for(int i = 0; i < _parameters.Length; ++i) {
				// XOR marks an entry as changed only if it differs from its recorded state, so
				// locking and then unlocking again counts as unchanged. Any change sets the close
				// type to 1.
				_isChangedLocks [i] = _isDefLockeds [i] ^ _parameters [i].bLocked;
				closeType = _isChangedLocks[i] ? 1 : closeType;
			}

			_manager.CloseWindow(closeType);
		}
	}
}
