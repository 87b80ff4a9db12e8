/*
 * Lets the player pick which equipped auto skill slot a new skill replaces. SetInfo shows the new
 * skill, fills one icon per occupied slot, and greys and disables the confirm button. PushIcon
 * records the chosen icon and its slot, and the next Update re-enables the button. Confirming
 * closes with ConfirmChange and, when a target object and method are set, sends a SendData with
 * the chosen skill's ID, level and slot. The other buttons and the back key close with NotSelect.
 */
using UnityEngine;
using PlayData;
using Evlalin;

namespace Game.Prefab
{
	public class WindowRestaurantEatAutoSkillSelect : Evlalin.Window 
	{
		#region Enum
		/// <summary>
		/// ボタンの返却（テーブル的扱い)
		/// </summary>
		public enum PushButtonIndex
		{
			/// <summary>
			/// Both the not-select button and the cancel button close with NotSelect.
			/// </summary>
			NotSelect,		// 変更しない
			ConfirmChange,	// この内容で変更する
			Cancel,			// キャンセル
			Max
		}

		/// <summary>
		/// Sent through SendMessage. skillSlot is the slot index that PushIcon found for the chosen
		/// icon.
		/// </summary>
		public struct SendData
		{
			public uint skillID;
			public int skillLevel;
			public int skillSlot;
		}

		#endregion

		#region Object Property
		[Tooltip("")]									[Header("●Object Header")]
		[SerializeField] private BalloonCharaAutoSkill _componentNewCharaSkill	= null;
		[Tooltip("")]
		[SerializeField] private IconCharaAutoSkill[]	_componentHaveCharaAutoSkillTbl;
		[System.NonSerialized] public ProgramText		_componentProgramText;
		[Tooltip("")]
		[SerializeField] private WindowManager			_balloonManager			= null;
		[Tooltip("")]
		[SerializeField] private GameObject				_objectCursor			= null;
		[Tooltip("")]
		[SerializeField] private BoxCollider			_buttonCollider			= null;
		[Tooltip("")]
		[SerializeField] private UISprite				_buttonSprite			= null;
		[Tooltip("")]
		[SerializeField] private UILabel[]				_labelSkillLevel;
		#endregion

		#region Field
		[System.NonSerialized] public IconCharaAutoSkill	_selectedSkill		= null;
		/// <summary>
		/// -1 means no slot chosen since the last SetInfo.
		/// </summary>
		[System.NonSerialized] public int					_selectIndex		= -1;
		[System.NonSerialized] private bool					_isSelectAutoSkill	= false;
		/// <summary>
		/// When both this object and a non-empty method name are set, confirming sends SendData to
		/// it.
		/// </summary>
		[System.NonSerialized] public GameObject			_sendMessageObject	= null;
		[System.NonSerialized] public string				_sendMessageMethod	= null;
		[System.NonSerialized] private bool	_isComplatePlaySE	= false;
		#endregion
		#region API
		/// <summary>
		/// バルーンオープン
		/// </summary>
		public void OpenBalloonSkillInfo( IconBase.ParameterForBalloon param ) {
			// Balloon index 0 is expected to be a BalloonCharaAutoSkill. The level is decoded from
			// the icon's options.
			BalloonCharaAutoSkill		balloonAutoSkill = _balloonManager.ShowWindow( 0 ) as BalloonCharaAutoSkill;
			balloonAutoSkill.SetPosition( param._worldPosX, param._worldPosY );
			balloonAutoSkill.SetParameter( param._tableID, IconCharaAutoSkill.Options.GetLevel(param._options) );
		}

		/// <summary>
		/// バルーンクローズ
		/// </summary>
		public void CloseBalloonSkillInfo()
		{
			_balloonManager.CloseWindow( 0 );
		}
		#endregion

		#region UI用
		/// <summary>
		/// ボタン[変更しない][キャンセル]押下
		/// </summary>
		public void PushButtonNotSelectOrCancel()
		{
			Evlalin.Debug.Log ("PushButtonNotSelectOrCancel");
			_manager.CloseWindow((int)PushButtonIndex.NotSelect); // ボタン[変更しない][キャンセル]押下で終了
		}
		protected override void OnAndroidBackKey () {
			PushButtonNotSelectOrCancel();
		}

		/// <summary>
		/// ボタン[この内容で変更する]押下
		/// </summary>
		public void PushButtonConfirmChangeCallback()
		{
			Evlalin.Debug.Log ("PushButtonConfirmChangeCallback");

			// The window closes first, and the result is sent to the caller afterwards.
			_manager.CloseWindow((int)PushButtonIndex.ConfirmChange); // ボタン[この内容で変更する]押下で終了

			// 選択した内容を、呼び出し元へ返す
			if(_sendMessageObject != null &&
				_sendMessageMethod.Length > 0 )
			{
				// オートスキル情報作成
				IconBase.Parameter	param	= _selectedSkill.GetParameter();
				SendData			data;
				data.skillID	= param._tableID;
				data.skillLevel	= IconCharaAutoSkill.Options.GetLevel( param._options );
				data.skillSlot	= _selectIndex;

				_sendMessageObject.SendMessage( _sendMessageMethod, data );
			}
		}
		
		/// <summary>
		/// [アイコンが]押下された
		/// </summary>
		public void PushIcon( IconCharaAutoSkill select )
		{
			_objectCursor.SetActive(true);
			_objectCursor.transform.localPosition = new Vector3( select.transform.localPosition.x,
																 _objectCursor.transform.localPosition.y );

			_selectedSkill	= select;
			// An icon that isn't in the slot table leaves _selectIndex at its previous value.
			for( int i=0; i<Defines.CharacterAutoSkillSlotNum; i++ ) {
				if( select == _componentHaveCharaAutoSkillTbl[i] ) {
					_selectIndex	= i;
					break;
				}
			}

			_isSelectAutoSkill = true;
		}

		public void SetInfo( uint newSkillID, int newSkillLevel, Character character, ProgramText programText, bool isFirstOpen)
		{
			_componentProgramText	= programText;

			_componentNewCharaSkill.SetParameter( newSkillID, newSkillLevel );

			int	count	= 0;
			for( int i=0; i<Defines.CharacterAutoSkillSlotNum; i++ ) {
				IconCharaAutoSkill	target	= _componentHaveCharaAutoSkillTbl[i];
				// Empty slots are cleared and hidden, so only occupied slots can be tapped.
				if( character.autoSkillInfo[i].autoSkillID.value != Defines.InvalidID ) {
					target.gameObject.SetActive(true);
					target.SetParamater( character.autoSkillInfo[i].autoSkillID.value,
										 IconCharaAutoSkill.Options.Generate( character.autoSkillInfo[i].level.value, null ) );
					count++;
					// スキルレベル
					_labelSkillLevel[i].gameObject.SetActive(character.autoSkillInfo[i].level.value > 0);
					_labelSkillLevel[i].text	= character.autoSkillInfo[i].level.value.ToString();
				}
				else {
					target.SetEmpty();
					target.gameObject.SetActive(false);
				}
			}

			// Each SetInfo clears the selection, so a reused window starts with nothing chosen and
			// confirm disabled.
			_objectCursor.SetActive(false);
			_isSelectAutoSkill	= false;
			_selectedSkill		= null;
			_selectIndex		= -1;
			_buttonSprite.color	= new Color( .5f, .5f, .5f, 1f );
			_buttonCollider.enabled		= false;

			// When isFirstOpen is false the flag starts true, so the notice sound is skipped.
			_isComplatePlaySE	= !isFirstOpen;
		}
		#endregion

		// Use this for initialization
		protected override void Start () 
		{
			base.Start();

			// The scene root must be copied before Initialize so balloons open under the same
			// scene.
			_balloonManager._sceneRoot	= _manager._sceneRoot;
			_balloonManager.Initialize(null);
		}
		
		// Update is called once per frame
		protected override void Update ()
		{
			base.Update();

			if( !_isComplatePlaySE &&
				IsOpen() )
			{
				_isComplatePlaySE = true;
				Evlalin.SoundManager.PlaySE( "SE_TOWN_COMMON_NOTICE_HAPPY" );
			}

			// オートスキル状態画面が非表示なら
			// ここでオートスキル状態画面ボタン判定ON
			if( _isSelectAutoSkill )
			{
				_buttonCollider.enabled		= true;
				_buttonSprite.color			= new Color( 1f, 1f, 1f, 1f );
			}
		}
	}
}
