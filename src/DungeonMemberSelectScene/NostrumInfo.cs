/*
 * Shows a count in two labels beside a toggle that selects whether the item is used. Initialize
 * must run before the first frame update, as Update asserts it did. IsUse and IsEnable read the
 * toggle itself, not the stored flag.
 */
using UnityEngine;

namespace DungeonMemberSelectScene
{
	public class NostrumInfo : MonoBehaviour
	{
		private int						_baseNum;
		private bool					_isUse;
		private bool					_isInitialed;
		[SerializeField] private UIToggle			_toggle;
		[SerializeField] private UILabel			_labelActivateNum;
		[SerializeField] private UILabel			_labelDeactivateNum;
		[SerializeField] private GameObject	_offMask;

		// Use this for initialization
		private void Awake()
		{
			//	初期値で初期化
			_baseNum		= 0;
			_isUse			= false;
			_isInitialed	= false;
		}

		// Use this for initialization
		private void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
			// Fails every frame until Initialize has run.
			Evlalin.Debug.Assert( _isInitialed );
		}

		//!	初期化
		public void	Initialize( int baseNum, bool isUse )
		{
			_baseNum	= baseNum;

			//	配置数が0の場合
			if( _baseNum == 0 )
			{
				//	無効に設定
				_toggle.enabled	= false;

				//	表示初期化
				_isUse					= false;
				_labelActivateNum.text	= _baseNum.ToString();
				_labelDeactivateNum.text	= _baseNum.ToString();
			}
			else
			{
				//	有効に設定
				_toggle.enabled	= true;

				//	表示初期化
				_isUse					= isUse;
				_labelActivateNum.text	= _baseNum.ToString();
				_labelDeactivateNum.text	= _baseNum.ToString();
			}

			// With baseNum 0 the toggle is always set off, whatever isUse was.
			_toggle.Set( _isUse );

			//	初期化済み
			_isInitialed	= true;
		}

		//!	ONにした場合は使うに設定済みか
		public bool	IsUse()
		{
			// Reflects any change the player makes after Initialize.
			return	_toggle.value;
		}

		//!	有効か
		public bool	IsEnable()
		{
			return	_toggle.enabled;
		}

		//!	１日１回ダンジョン対応
		public void	SetOnceDayDungeon( bool isOnceDay )
		{
			// Only hides the mask when one is assigned in the Inspector.
			if( _offMask != null )
			{
				//	マスクは非表示
				_offMask.SetActive( false );
			}
		}
	}
}
