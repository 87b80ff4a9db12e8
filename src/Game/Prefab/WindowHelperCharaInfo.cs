/*
 * Holds the scene references for the character info window and builds its equipment and auto-skill
 * icon slots. Awake takes the second WindowManager component on the same object and creates one
 * icon per slot from the prefabs. It registers each icon with CharaEquipments or CharaAutoSkills
 * and blanks it with InvalidID, so the loop helpers that set balloon messages and offsets can only
 * run after Awake. Button callbacks play sound effects only when SoundEnable is true, and Awake
 * turns it off. The back-from-zoom callback closes through the first WindowManager, while
 * long-press releases close windows 0 and 1 of the second.
 */
using UnityEngine;
using Game.Utility;

namespace Game.Prefab
{
	/// <summary>
	/// Needs at least two Evlalin.WindowManager components on the same GameObject: index 0 is
	/// closed by the zoom back callback and index 1 is kept in _windowManager.
	/// </summary>
	public class WindowHelperCharaInfo : MonoBehaviour {
		// 基本パラメータ
		// "ボタン"
		[Header("●Button Property")]
		[Tooltip("もどるボタン")]
		[SerializeField]public UIButton _buttonBack = null;
		[Tooltip("ズームボタン")]
		[SerializeField]public UIButton _buttonZoom = null;
		[Tooltip("ロックボタン")]
		[SerializeField]public UIButton _buttonLock = null;

		[Tooltip("限界解放前ボタン")]
		[SerializeField]public UIButton _buttonBeforeLimitBreak = null;

		[Tooltip("セリフ[スキル]ボタン")]
		[SerializeField]public UIButton _buttonSerifSkill = null;
		[Tooltip("セリフ[調理]ボタン")]
		[SerializeField]public UIButton _buttonSerifCooking = null;
		[Tooltip("セリフ[ガチャ]ボタン")]
		[SerializeField]public UIButton _buttonSerifGacha = null;
		[Tooltip("セリフボタンルート")]
		[SerializeField]public GameObject _rootSerifButtones = null;

		// "キャラクター"
		[Header("●Character Property")]
		[Tooltip("キャラクター立ち絵")]
		[SerializeField]public UISprite _spriteChara = null;
		[Tooltip("読み込み中")]
		[SerializeField]public UISprite _spriteLoading = null;
		[Tooltip("通り名ラベル")]
		[SerializeField]public UILabel _labelNickName = null;
		[Tooltip("通り名ラベル")]
		[SerializeField]public UILabel _labelCharaName = null;

		// ２枚目のページ左側（戦闘タブ）
		// "ステータス"
		[Header("●Battle Tab Property")]
		[Tooltip("攻撃力値ラベル")]
		[SerializeField]public UILabel _labelAttackNum = null;
		[Tooltip("防御力値ラベル")]
		[SerializeField]public UILabel _labelDefenceNum = null;
		[Tooltip("HP値ラベル")]
		[SerializeField]public UILabel _labelHPNum = null;
		// "スキル"
		[Tooltip("スキル名ラベル")]
		[SerializeField]public UILabel _labelSkillName = null;
		[Tooltip("スキルテキストラベル")]
		[SerializeField]public UILabel _labelSkillText = null;
		[Tooltip("スキル成長タイプラベル")]
		[SerializeField]public UILabel _labelSkillGrowthType = null;
		[Tooltip("チャージ数ラベル")]
		[SerializeField]public UILabel _labelChargeNum = null;
		[Tooltip("スキルカテゴリのスプライト")]
		[SerializeField]public UISprite _spriteSkillCategory = null;
		[Tooltip("")]
		[SerializeField]public UIToggle _toggleBattleTab = null;

		// ２枚目のページ右側（調理タブ）
		// "ステータス"
		[Header("●Cooking Tab Property")]
		[Tooltip("腕前値ラベル")]
		[SerializeField]public UILabel _labelCookingNum = null;
		[Tooltip("調理数ラベル")]
		[SerializeField]public UILabel _labelCookingTimesNum = null;
		[Tooltip("独創性値ラベル")]
		[SerializeField]public UILabel _labelOriginalityNum = null;
		// "調理"
		[Tooltip("料理名ラベル")]
		[SerializeField]public UILabel _labelArousalCook = null;
		[Tooltip("成長限界ラベル")]
		[SerializeField]public UILabel _labelMaxExperience = null;
		[Tooltip("料理スプライト")]
		[SerializeField]public SpriteFood _spriteArousalCook = null;
		[Tooltip("料理スプライトベース")]
		[SerializeField]public UISprite _spriteBaseArousalCook = null;
		[SerializeField]public UILabel[] _labelCookParameter;

		[Tooltip("得意栄養素スプライト")]
		[SerializeField]public UISprite _spriteGoodNutrientType = null;
		[Tooltip("得意栄養素ラベル")]
		[SerializeField]public UILabel _labelGoodNutrientType = null;
		[Tooltip("解放食材保有数")]
		[SerializeField]public UILabel _labelHaveReleaseIngredient = null;
		[Tooltip("解放食材必要数")]
		[SerializeField]public UILabel _labelNeedReleaseIngredient = null;
		[Tooltip("解放食材必要数")]
		[SerializeField]public UILabel _labelReleaseFoodName = null;

		// ２枚目のページ左側（人物タブ）
		// "人物"
		[Header("●Parson Tab Property")]
		[Tooltip("人物テキストラベル")]
		[SerializeField]public UILabel _labelParsonText = null;
		[Tooltip("性別ラベル")]
		[SerializeField]public UILabel _labelSexType = null;
		[Tooltip("血液型ラベル")]
		[SerializeField]public UILabel _labelBloodType = null;
		[Tooltip("年齢ラベル")]
		[SerializeField]public UILabel _labelAge = null;
		[Tooltip("誕生日ラベル")]
		[SerializeField]public UILabel _labelBirthDay = null;
		[Tooltip("キャラステータスオブジェクト")]
		[SerializeField]public UISprite _spriteParsonStatus = null;
		[Tooltip("キャラ情報オブジェクト")]
		[SerializeField]public UISprite _spriteParsonInfo = null;

		[Tooltip("性別タイトル")]
		[SerializeField]public UISprite _spriteSexTitle = null;
		[Tooltip("血液型タイトル")]
		[SerializeField]public UISprite _spriteBloodTitle = null;
		[Tooltip("年齢タイトル")]
		[SerializeField]public UISprite _spriteAgeTitle = null;
		[Tooltip("誕生日タイトル")]
		[SerializeField]public UISprite _spriteBirthDayTitle = null;
		[Tooltip("性別ベース")]
		[SerializeField]public UISprite _spriteSexBase = null;
		[Tooltip("血液型ベース")]
		[SerializeField]public UISprite _spriteBloodBase = null;
		[Tooltip("年齢ベース")]
		[SerializeField]public UISprite _spriteAgeBase = null;
		[Tooltip("誕生日ベース")]
		[SerializeField]public UISprite _spriteBirthDayBase = null;
		[Tooltip("所持してないスプライト")]
		[SerializeField]public UISprite _spriteNotHave = null;

		// "土台"
		[Header("●Rerity Base Property")]
		[Tooltip("レアリティ土台のオブジェクト（左）")]
		[SerializeField]public UISprite _spriteRerityBaseLight = null;
		[Tooltip("レアリティ土台のオブジェクト（右）")]
		[SerializeField]public UISprite _spriteRerityBaseRight = null;
		[Tooltip("レアリティ土台のスプライト名")]
		[SerializeField]public string[] _nameRerityBaseTbl = null;

		// "枠"
		[Header("●Rerity Frame Property")]
		[Tooltip("レアリティフレームのオブジェクト（左）")]
		[SerializeField]public UISprite _spriteRerityFrameLight = null;
		[Tooltip("レアリティフレームのオブジェクト（右）")]
		[SerializeField]public UISprite _spriteRerityFrameRight = null;
		[Tooltip("レアリティフレームのスプライト名")]
		[Space(10)]
		[SerializeField]public string[] _nameRerityFrameTbl = null;

		// "エフェクト"
		[Header("●Rerity Effect Property")]
		[Tooltip("レアリティエフェクトのルート")]
		[SerializeField]public GameObject _objectRerityRoot = null;
		[Tooltip("パーティクルオブジェクト")]
		[SerializeField]public GameObject _objectParticleRainbow = null;
		[Tooltip("パーティクルオブジェクト")]
		[SerializeField]public UIUnityRenderer _partcleRenderer = null;

		// 装備品
		[Header("●Equipment Property")]
		[Tooltip("装備品アイコンのプレハブ")]
		[SerializeField]public GameObject _prefabEquipment = null;
		[Tooltip("装備品アイコンの管理コンポーネント")]
		[SerializeField]public CharaEquipments _componentCharaEquipments = null;
		/// <summary>
		/// Filled in Awake with one IconEquipment per equipment slot and null until then, so the
		/// equipment loop methods depend on Awake having run.
		/// </summary>
		[System.NonSerializedAttribute]public IconEquipment[] _componentEquipmentTable = null;
		[Tooltip("装備品アイコンのオブジェクト")]
		[SerializeField]public GameObject[] _objectEquipmentTbl = null;
		/// <summary>
		/// Only x and y come from here; Awake keeps each icon's z scale from the prefab.
		/// </summary>
		[Tooltip("装備品アイコンのスケール")]
		[SerializeField]public Vector2 _scaleEquipmentIcon = new Vector2(1.0f, 1.0f);

		// オートスキル
		[Header("●Auto Skill Property")]
		[Tooltip("オートスキルアイコンのプレハブ")]
		[SerializeField]public GameObject _prefabAutoSkill = null;
		[Tooltip("オートスキルアイコンの管理コンポーネント")]
		[SerializeField]public CharaAutoSkills _componentCharaAutoSkills = null;
		/// <summary>
		/// Filled in Awake with one IconCharaAutoSkill per auto-skill slot and read by the
		/// auto-skill message and offset loops.
		/// </summary>
		[System.NonSerializedAttribute]public IconCharaAutoSkill[] _componentAutoSkillTbl = null;
		[Tooltip("オートスキルアイコンのオブジェクト")]
		[SerializeField]public GameObject[] _objectAutoSkillTbl = null;

		// ボイス
		[Header("●Voice Property")]
		[Tooltip("ボイス関連オブジェクトのルート")]
		[SerializeField]public GameObject _rootObjectVoice = null;
		[Tooltip("CV")]
		[SerializeField]public UILabel _labelVoiceActor = null;

		// ズームレイヤー関連
		public UIPanel PanelCharaZoom{ get; set; }

		/// <summary>
		/// Set in Awake to the second WindowManager component and initialized there; the long-press
		/// release callbacks close its windows 0 and 1.
		/// </summary>
		[System.NonSerializedAttribute]public Evlalin.WindowManager _windowManager = null;

		/// <summary>
		/// Mirrors the lock toggle; written by SetLock and by PushButtonLockCallback after the
		/// player toggles it.
		/// </summary>
		public bool _isLock;
		/// <summary>
		/// Set to true by the battle tab callback; nothing in this class resets it.
		/// </summary>
		public bool _isChangeBattleTab;

		/// <summary>
		/// Gates every sound effect in the button callbacks; because Awake sets it false, the
		/// callbacks stay silent until a caller turns it on.
		/// </summary>
		public bool SoundEnable{ get; set; }

		/// <summary>
		/// Pushes the state into the lock button's UIToggle and _isLock together, without playing
		/// any sound.
		/// </summary>
		public void SetLock( bool isLock, bool onlyDisp = false )
		{
			UIToggle uiToggle = _buttonLock.GetComponent<UIToggle>();
			uiToggle.value = isLock;
			_isLock = isLock;
		}


		/// <summary>
		/// Reads uiToggle.value as the new state: true plays the select sound and false the cancel
		/// sound, and in both cases the value is copied to _isLock. If the button has no UIToggle,
		/// nothing happens.
		/// </summary>
		public void PushButtonLockCallback()
		{
			UIToggle uiToggle = _buttonLock.GetComponent<UIToggle>();
			if( uiToggle )
			{
				if( uiToggle.value )
				{
					// 決定SEの再生
					if( SoundEnable )
						Evlalin.SoundManager.PlaySE("SE_UICOMMON_SELECT_01");
				}
				else
				{
					// キャンセルSEの再生
					if( SoundEnable )
						Evlalin.SoundManager.PlaySE("SE_UICOMMON_CANCEL_01");
				}

				_isLock = uiToggle.value;
			}
		}

		/// <summary>
		/// Plays the same sound as the cooking and person tabs; only this tab also sets
		/// _isChangeBattleTab, inside the same SoundEnable check.
		/// </summary>
		public void PushButtonTabBattleCallback()
		{
			// 決定SEの再生
			if( SoundEnable )
			{
				Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
				_isChangeBattleTab = true;
			}
		}

		public void PushButtonTabCookingCallback()
		{
			// 決定SEの再生
			if( SoundEnable )
			{
				Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
			}
		}

		public void PushButtonTabParsonCallback()
		{
			// 決定SEの再生
			if( SoundEnable )
			{
				Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
			}
		}

		/// <summary>
		/// Forwards the target GameObject and the open and close method names to every equipment
		/// icon, so they report to that object; the table must already be filled by Awake.
		/// </summary>
		public void SetMessageParameterForEquipment( GameObject gameObject, string openMethodName, string closeMethodName )
		{
			foreach( IconEquipment iconEquipment in _componentEquipmentTable )
			{
				iconEquipment.SetMessageParameter( gameObject, openMethodName, closeMethodName );
			}
		}

		/// <summary>
		/// Does the same as the equipment version for each auto-skill icon.
		/// </summary>
		public void SetMessageParameterForAutoSkill( GameObject gameObject, string openMethodName, string closeMethodName )
		{
			foreach( IconCharaAutoSkill iconCharaAutoSkill in _componentAutoSkillTbl )
			{
				iconCharaAutoSkill.SetMessageParameter( gameObject, openMethodName, closeMethodName );
			}
		}

		/// <summary>
		/// Shifts the balloon of each equipment icon by offsetY; the auto-skill version below does
		/// the same for its icons.
		/// </summary>
		public void SetOffsetForEquipment( float offsetY )
		{
			foreach( IconEquipment iconEquipment in _componentEquipmentTable )
			{
				iconEquipment.SetOffsetToBalloon( offsetY );
			}
		}

		public void SetOffsetForAutoSkill( float offsetY )
		{
			foreach( IconCharaAutoSkill iconCharaAutoSkill in _componentAutoSkillTbl )
			{
				iconCharaAutoSkill.SetOffsetToBalloon( offsetY );
			}
		}


		#region callbacks
		/// <summary>
		/// Drops the zoom panel reference, then closes window 0 of the first WindowManager
		/// component rather than _windowManager.
		/// </summary>
		public void PushButtonCharaZoomBackCallback()
		{
			PanelCharaZoom = null;
			GetComponents<Evlalin.WindowManager>()[0].CloseWindow(0);
		}

		/// <summary>
		/// Closes window 0 of _windowManager when a long press on an equipment icon ends; the
		/// auto-skill version closes window 1.
		/// </summary>
		public void ReleaseLongPressEquipmentCallback()
		{
			_windowManager.CloseWindow(0);
		}

		public void ReleaseLongPressAutoSkillCallback()
		{
			_windowManager.CloseWindow(1);
		}
		#endregion

		void Awake()
		{
			SoundEnable = false;	// 自分でリセットかける

			// Index 1 requires at least two WindowManager components on this object; Initialize is
			// given null.
			_windowManager = GetComponents<Evlalin.WindowManager>()[1];
			_windowManager.Initialize( null );

			_componentEquipmentTable = new IconEquipment[Defines.CharacterEquipmentSlotNum];
			_componentAutoSkillTbl = new IconCharaAutoSkill[Defines.CharacterAutoSkillSlotNum];

			// Creates one icon per slot, registers it with CharaEquipments by slot index and
			// scales it. It then clears the slot with category None and InvalidID so the slot
			// starts empty.
			for( int i = 0; i < Defines.CharacterEquipmentSlotNum; i++ )
			{
				GameObject gameObject = Instantiate(_prefabEquipment) as GameObject;
				Evlalin.Debug.Assert( gameObject );
				_componentEquipmentTable[i] = gameObject.GetComponent<IconEquipment>();
				_componentCharaEquipments.SetIcon( i, _componentEquipmentTable[i] );
				gameObject.transform.localScale = new Vector3( _scaleEquipmentIcon.x, _scaleEquipmentIcon.y, _prefabEquipment.transform.localScale.z );
				_componentCharaEquipments.Set(	i, MinoType.EquipmentCategory.None, Defines.InvalidID, Defines.InvalidID, null );
			}

			// Follows the same pattern for auto-skills, except that SetIcon also takes an ID, here
			// InvalidID, and no scale is applied.
			for( int i = 0; i < Defines.CharacterAutoSkillSlotNum; i++ )
			{
				GameObject gameObject = Instantiate(_prefabAutoSkill) as GameObject;
				Evlalin.Debug.Assert( gameObject );
				_componentAutoSkillTbl[i] = gameObject.GetComponent<IconCharaAutoSkill>();
				_componentCharaAutoSkills.SetIcon( i, Defines.InvalidID, _componentAutoSkillTbl[i] );
				_componentCharaAutoSkills.Set(	i, Defines.InvalidID, Defines.InvalidID, null );
			}
		}

		// Use this for initialization
		void Start ()
		{
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
