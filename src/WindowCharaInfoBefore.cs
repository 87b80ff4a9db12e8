/*
 * Shows a character's profile window. SetInfo fills the labels from the character tables, starts
 * the body image load, builds a rarity star object and prepares the voice tables. Update's Boot
 * step enables the buttons and plays the gacha voice once the window is open, the atlas is loaded
 * and no voice is loading. Buttons open a zoom window or a line window through a local window
 * manager, passing the voice tables along. While no child window is open, or after zoom was
 * opened, Update keeps recomputing the music volume from those tables.
 */
using UnityEngine;
using Evlalin;
using Game;
using Table;
using Game.Utility;

/// <summary>
/// キャラ情報ウインドウ
/// </summary>
public class WindowCharaInfoBefore : Window
{
	/// <summary>
	/// 更新シーケンス
	/// </summary>
	private enum Sequense
	{
		Boot,							// 起動
		Polling,						// ポーリング

		Max
	}

	/// <summary>
	/// 各種ウインドウの一覧
	/// </summary>
	private enum TypeWindow
	{
		Zoom,			// キャラズーム
		Serif,			// セリフ
		
		Max
	}

	/// <summary>
	/// キャラの状態
	/// </summary>
	[SerializeField]
	private UILabel					_labelCharaDegree;					// キャラの階級
	[SerializeField]
	private UILabel					_labelCharaName;					// キャラの名前
	[SerializeField]
	private UISprite				_spriteCharaBody;					// キャラの立ち絵を表示するスプライト
	[SerializeField]
	private UISprite				_spriteLoading;						// ローディング用スプライト

	/// <summary>
	/// 詳細情報
	/// </summary>
	[SerializeField]
	private UILabel					_labelStatue;						// 容姿や身体の状態など
	[SerializeField]
	private UILabel					_labelSkillName;					// スキル名
	[SerializeField]
	private UILabel					_labelCharaSexType;					// 性別
	[SerializeField]
	private UILabel					_labelCharaAge;						// 年齢
	[SerializeField]
	private UILabel					_labelCharaBirthDay;				// 誕生日
	[SerializeField]
	private UILabel					_labelCharaBloodType;				// 血液型

	/// <summary>
	/// レアリティ
	/// </summary>
	[SerializeField]
	private UnityEngine.GameObject	_rootRarityStar;					// Prefabをペアレンとするためのオブジェクト
	[SerializeField]
	private UnityEngine.GameObject	_prefabRarityStar;					// 生成するプレファブ
	[SerializeField]
	private UnityEngine.Vector2		_posRarityStart = new Vector2();	// レアリティ表示位置
	[SerializeField]
	private UISprite				_spriteRarityBase;					// レアリティベース
	[SerializeField]
	private UnityEngine.GameObject	_rootEffectRarityStar;
	[SerializeField]
	private UnityEngine.GameObject	_rootEffectRainbowRarity;

	/// <summary>
	/// キャラのボタン
	/// </summary>
	[SerializeField]
	private UIButton				_buttonSerifSkill;					// セリフ
	[SerializeField]
	private UIButton				_buttonSerifCooking;				// セリフ
	[SerializeField]
	private UIButton				_buttonSerifGacha;					// セリフ
	[SerializeField]
	private UIButton				_buttonZoom;						// ズーム
	[SerializeField]
	private UIButton				_buttonClose;						// 閉じる

	/// <summary>
	/// ウインドウ情報
	/// </summary>
	[SerializeField]
	private Evlalin.WindowManager	_windowManager;
	[SerializeField]
	private UnityEngine.GameObject	_rootSerifInfo;

	/// <summary>
	/// ボイス情報
	/// </summary>
	[SerializeField]
	private UILabel		_labelVoiceActor;

	/// <summary>
	/// Both stay null when the character has no voice, which skips every music volume call in
	/// Update.
	/// </summary>
	private uint[] _tableVoiceCharacterID;					// 反映するためのキャラID
	private CharaVoice.VoiceType[] _tableVoiceType;			// 反映するためのIDボイスタイプ

	/// <summary>
	/// 非公開情報
	/// </summary>
	private Sequense			_sequense;						// シーケンス
	private uint				_charaID = Defines.InvalidID;	// キャラクターのID
    private UIAtlas				_atlasCharaBody;				// ロードしたキャラのアトラス
	/// <summary>
	/// Set only in ComplateLoadAtlasCallback; the Boot step waits for it.
	/// </summary>
	private bool				_isComplateLoadAtlas;			// アトラスのロード完了フラグ
	private UnityEngine.GameObject _gameObjectRarityStar;		// レアリティスターのゲームオブジェクト
	/// <summary>
	/// Set when the zoom window opens and cleared in Polling once the local manager reports its
	/// window closed.
	/// </summary>
	private bool				_isOpenedZoom;					// ズーム可能か判別

	/// <summary>
	/// レアリティ表示レリーフの設定情報
	/// </summary>
	private readonly string[] _nameBaseRarity = new string[]
	{
		"Chara_Base_Black",
		"Chara_Base_Black",
		"Chara_Base_Copper",
		"Chara_Base_Silver",
		"Chara_Base_Gold",
		"Chara_Base_Rainbow"
	};

	/// <summary>
	/// 各種ウインドウを表示する際の処理
	/// </summary>
	private void CommonProcessShowWindow(WindowCharaWords.TypeSerif type)
	{
		// The result is cast with as and used without a check, so the Serif slot of the local
		// manager must hold a WindowCharaWords.
		var window = _windowManager.ShowWindow((int)TypeWindow.Serif) as WindowCharaWords;
		window.SetInfo(_charaID, type, _tableVoiceCharacterID, _tableVoiceType);
	}

	/// <summary>
	/// スキルボタン押した際に受け取るレスポンス
	/// </summary>
	public void ResponsePushButtonSerifSkill()
	{
		CommonProcessShowWindow(WindowCharaWords.TypeSerif.Skill);
	}

	/// <summary>
	/// 料理ボタン押した際に受け取るレスポンス
	/// </summary>
	public void ResponsePushButtonSerifCooking()
	{
		CommonProcessShowWindow(WindowCharaWords.TypeSerif.Cooking);
	}

	/// <summary>
	/// ガチャボタン押した際に受け取るレスポンス
	/// </summary>
	public void ResponsePushButtonSerifGacha()
	{
		CommonProcessShowWindow(WindowCharaWords.TypeSerif.Gacha);
	}

	/// <summary>
	/// ボタンの有効状態を設定する
	/// </summary>
	private void SetEnableButtones(bool enable)
	{
		// Disabled from Start until Boot completes, so no line or zoom window can open before the
		// image and voices are ready.
		_buttonZoom.enabled = enable;
		_buttonSerifSkill.enabled = enable;
		_buttonSerifCooking.enabled = enable;
		_buttonSerifGacha.enabled = enable;
		_buttonClose.enabled = enable;
	}

	/// <summary>
	/// キャラアトラス読み込み完了コールバック
	/// </summary>
	private void ComplateLoadAtlasCallback(UIAtlas atlas, uint tableID)
	{
		// The atlas is kept for the zoom window, which shows the same first sprite; the atlas
		// needs at least one sprite.
		_atlasCharaBody = atlas;	// アトラスの情報を取得
		_spriteCharaBody.atlas = atlas;
		_spriteCharaBody.spriteName = atlas.spriteList[0].name;
		_isComplateLoadAtlas = true;		// ロード完了フラグを立てる
		_spriteLoading.gameObject.SetActive(false);
	}

	/// <summary>
	/// レアリティを設定する
	/// </summary>
	/// <param name="rarityNum"></param>
	private void SetRarity(MinoType.CharaRarity rarityNum)
	{
		// レアリティ用ベースを設定
		_spriteRarityBase.spriteName = _nameBaseRarity[(int)rarityNum];

		// 動的に生成したオブジェクトに合せて星の数を設定する
		var obj = _gameObjectRarityStar.GetComponent<Game.Prefab.CharaRarityStar>();
		// Needs the star object created in SetInfo. The base sprite uses _nameBaseRarity at the
		// same index, where 0 and 1 share the black base. Index 4 turns on the sparkle effect,
		// index 5 turns on both sparkle and rainbow, and lower indices neither.
		obj.SetRarity(rarityNum, Game.Prefab.CharaRarityStar.Pivot.Left);

		// 星が輝くエフェクト
		_rootEffectRarityStar.SetActive((4 <= (int)rarityNum) ? true : false);

		// 星が虹色に輝くエフェクト
		_rootEffectRainbowRarity.SetActive((5 <= (int)rarityNum) ? true : false);
	}

	/// <summary>
	/// ズームボタン押した際に受け取るレスポンス
	/// </summary>
	public void ResponsePushButtonZoomCallback()
	{
		// Setting _isOpenedZoom keeps Update recomputing the music volume while the zoom window is
		// shown.
		var window = _windowManager.ShowWindow((int)TypeWindow.Zoom) as Game.Prefab.WindowHelperCharaZoom;	// ズームウィンドウを開く
		window._spriteChara.atlas = _atlasCharaBody;
		window._spriteChara.spriteName = _atlasCharaBody.spriteList[0].name;
		_isOpenedZoom = true;
	}

	/// <summary>
	/// 閉じるボタン押したとき
	/// </summary>
	public void ResponsePushButtonCloseCallback()
	{
		// Closes first; only then is a gacha voice that is still playing stopped and the music
		// volume recomputed.
		_manager.CloseWindow(0);	// ウィンドウ操作は即時閉じる

		// ボイスが再生されていれば停止する
		if(CharaVoice.IsPlay(_charaID, CharaVoice.VoiceType.Gacha))
		{
			// 停止し、BGMを反映する
			CharaVoice.Stop(_charaID, CharaVoice.VoiceType.Gacha);
			CharaVoice.ChangeBGMVolume(_tableVoiceCharacterID, _tableVoiceType);
		}
	}

    /// <summary>
    /// ウインドウの情報を設定
    /// </summary>
    public void SetInfo(uint charaID)
    {
		// Kept for the voice checks in Update and in the close handler.
		_charaID = charaID;

		MinoType.CharaRarity rarityNum = Table.CharaTable.GetCharaRarity(charaID);	// キャラのレアリティを取得
        _labelCharaDegree.text		= Table.CharaTable.GetNickName(charaID);		// 称号
        _labelCharaName.text		= Table.CharaTable.GetName(charaID);			// 名前
		_labelStatue.text			= Table.CharaTable.GetText(charaID);			// 容姿や身体の状態など

		// スキル関連
		uint charaSkillID			= Table.CharaTable.GetCharaSkillID(charaID);	// キャラスキルID
		_labelSkillName.text		= Table.CharaSkillTable.GetName(charaSkillID);	// スキル名

		// キャラの情報
		_labelCharaSexType.text		= Table.CharaTable.GetSex(charaID);				// 性別
		_labelCharaAge.text			= Table.CharaTable.GetAge(charaID);				// 年齢
		_labelCharaBirthDay.text	= Table.CharaTable.GetBirthDay(charaID);		// 誕生日
		_labelCharaBloodType.text	= Table.CharaTable.GetBloodType(charaID);		// 血液型

        uint textureID				= Table.CharaTable.GetCharaGraphicID(charaID);	// テクスチャID取得
        // After starting the async load, the cache is asked. A cached atlas is applied here at
        // once; otherwise _isComplateLoadAtlas stays false and Boot waits for
        // ComplateLoadAtlasCallback to run.
        TextureLoader<BodyTextureLoader>.LoadAsyncTexture(textureID, true);			// ロードをかける
		UIAtlas atlas				= TextureLoader<BodyTextureLoader>.GetTexture(textureID, ComplateLoadAtlasCallback, true);		// キャッシュからの読み込み

        if(atlas != null)
        {
			ComplateLoadAtlasCallback(atlas, charaID);	// キャッシュから読み込まれたのでコールバックを呼ぶ
        }

        // プレファブからレアリティ生成
        var obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(_prefabRarityStar);
		Evlalin.Debug.Assert(obj);
		// Each SetInfo call instantiates a new star object under the rarity root; only the latest
		// is kept in this field.
		_gameObjectRarityStar = obj;
		_gameObjectRarityStar.layer = _rootRarityStar.layer;
		_gameObjectRarityStar.transform.parent = _rootRarityStar.transform;
		_gameObjectRarityStar.transform.localScale = _rootRarityStar.transform.localScale;

		// レイヤー更新
		UnityEngine.Transform[] arrayBeforeEnforceTransform = _gameObjectRarityStar.GetComponentsInChildren<UnityEngine.Transform>(true);
		// Every object in the star hierarchy is given the root's layer.
		foreach(var before in arrayBeforeEnforceTransform)
		{
			before.gameObject.layer = _rootRarityStar.gameObject.layer;
			UnityEngine.Transform[] arrayAfterEnforceTransform = before.GetComponentsInChildren<UnityEngine.Transform>(true);
			foreach(var after in arrayAfterEnforceTransform)
			{
				after.gameObject.layer = _rootRarityStar.gameObject.layer;
			}
		}

		// Placed at the serialized start position in the root's local space.
		_gameObjectRarityStar.transform.localPosition = (UnityEngine.Vector3)_posRarityStart;

		// レアリティを設定する
		SetRarity(rarityNum);

		// セリフのボタン周りの処理
		if(Table.CharaTable.GetWordGacha(charaID) == "0")
		{
			// A gacha line of "0" hides the gacha button and moves the other two buttons to x =
			// -55 and x = 55.
			_buttonSerifGacha.gameObject.SetActive(false);

			UnityEngine.Vector2 posLeft = (UnityEngine.Vector2)_buttonSerifSkill.transform.localPosition;
			posLeft.x = -55;
			_buttonSerifSkill.transform.localPosition = posLeft;

			UnityEngine.Vector2 posRight = (UnityEngine.Vector2)_buttonSerifCooking.transform.localPosition;
			posRight.x = 55;
			_buttonSerifCooking.transform.localPosition = posRight;
		}

		// セリフの有無を調べる
		bool isExistVoice = Table.CharaTable.IsExistVoiceCook(charaID) || Table.CharaTable.IsExistVoiceGacha(charaID) || Table.CharaTable.IsExistVoiceSkill(charaID);
		// The line section is shown if any of the three voices exists.
		_rootSerifInfo.SetActive(isExistVoice);

		// ボイスがあれば各情報を作成する
		if(isExistVoice)
		{
			// ボイスIDテーブルを用意する
			_tableVoiceCharacterID = new uint[]
			{
				charaID
			};

			// ボイスタイプを取得する
			bool isExistVoiceGacha = Table.CharaTable.IsExistVoiceGacha(charaID);
			// The type table starts with Gacha only when a gacha voice exists, but all three voice
			// kinds are loaded either way.
			if(isExistVoiceGacha)
			{
				_tableVoiceType = new CharaVoice.VoiceType[]
				{
					CharaVoice.VoiceType.Gacha,
					CharaVoice.VoiceType.Skill,
					CharaVoice.VoiceType.Cook
				};
			}
			else
			{
				_tableVoiceType = new CharaVoice.VoiceType[]
				{
					CharaVoice.VoiceType.Skill,
					CharaVoice.VoiceType.Cook
				};
			}
			
			// Voiceのロードを行う
			CharaVoice.Load(charaID, CharaVoice.VoiceType.Gacha);
			CharaVoice.Load(charaID, CharaVoice.VoiceType.Skill);
			CharaVoice.Load(charaID, CharaVoice.VoiceType.Cook);
			Evlalin.Debug.Log ("[CharaInfoController] Exist Voice And VoiceActor");

			// ボイス情報を表示する
			_labelVoiceActor.text = Table.UniqueCharaTable.GetVoiceActorName(Table.CharaTable.GetUniqueCharaID(charaID));
		}
    }


	/// <summary>
	/// ウインドウのStart関数
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// ウインドウマネージャー初期化
		_windowManager.Initialize(_manager);

		// ボタンを不活性状態にする
		SetEnableButtones(false);
	}

	/// <summary>
	/// ウインドウのUpdate関数
	/// </summary>
	protected override void Update()
	{
		base.Update();
		
		switch(_sequense)
        {
		case Sequense.Boot:
			// All three conditions must hold in the same frame; the buttons are then enabled once,
			// and Polling takes over.
			if(_manager.IsOpenWindow() && _isComplateLoadAtlas && !CharaVoice.IsLoading())
			{
				SetEnableButtones(true);
				_sequense = Sequense.Polling;

				// ガチャセリフが存在すれば再生を行う
				if(Table.CharaTable.IsExistVoiceGacha(_charaID))
				{
					// ボイス再生
					CharaVoice.Play(_charaID, CharaVoice.VoiceType.Gacha);
				}
			}
			break;
		case Sequense.Polling:
			{
				if(_windowManager.IsCloseWindow())
				{
					_isOpenedZoom = false;
				}
			}
			break;
		}

		// ウインドウ操作中は音量下げ状態を維持する
		if((_tableVoiceCharacterID != null) && (_tableVoiceType != null))
		{
			// Recomputed every frame while no child window is open, or after zoom was opened.
			// While a line window is open, that window's own Update does this instead.
			if(!_windowManager.IsOpenWindow() || _isOpenedZoom)
			{
				CharaVoice.ChangeBGMVolume(_tableVoiceCharacterID, _tableVoiceType);
			}
		}
	}
	/// <summary>
	/// ウィンドウのAndroidBackKey関数
	/// </summary>
	protected override void OnAndroidBackKey()
	{
		ResponsePushButtonCloseCallback();

		// The back key closes like the close button and also plays a cancel sound.
		Evlalin.SoundManager.PlaySE("SE_UICOMMON_CANCEL_01");
	}
}
