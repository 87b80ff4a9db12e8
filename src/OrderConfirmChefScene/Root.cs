/*
 * Reveals a batch of order results through a state machine over Step that Update runs each frame.
 * Bells drop and lift, the current bell signals its rarity, then the character card opens with
 * name, line, voice and rarity effects. A white fade then loops back to the next bell.
 * TouchReactionAdvance jumps to SkipPoint steps or moves on from a shown card, and
 * AnimeEventBellSign and AnimeEventBellFlash leave the waits that Update keeps idle.
 * UpdateCurrentCharaInfo and StartLoadNextCharaAtlas prepare each result, and the loader callbacks
 * fill the atlas buffer.
 */
using UnityEngine;

namespace OrderConfirmChefScene
{
	public class Root : Game.SceneRoot
	{
		/// <summary>
		/// Order matters: TouchReactionAdvance tests the range SceneIn_Start..BellFall_Wait, and
		/// the animation-event handlers compare _step numerically, so inserting or reordering
		/// members changes what those checks cover. Update moves between neighbours with _step++
		/// and jumps over the SkipPoint members, which only TouchReactionAdvance selects.
		/// </summary>
		enum Step
		{
			Fadein,
			SceneIn_Start	,
			SceneIn_Wait	,			
			BellFall_Wait	,
			SkipPoint_01	,
			BellPicup_Wait	,
			SkipPoint_02	,
			BellSigh_Start	,
			BellSigh_Wait	,			
			SkipPoint_03	,
			BellExpose_Start,
			BellRing_Wait	,	
			SkipPoint_04	,
			CharaIn_Start	,
			CharaIn_Wait	,	
			Serifin_Wait	,
			CharaIn_End		,
			SkipPoint_05	,
			Chara_TouchWait_Start,			
			Chara_TouchWait_BeforeWait,
			Chara_TouchWait,
			CharaWhiteFadeOut_Start,
			CharaWhiteFadeOut_Wait_ObjectReset,
			CharaWhiteFadeOut_End,
			Bell_NextSetup,
			Fadeout,
		}

		/// <summary>
		/// Indexed by _currentIndex when the white fade ends, which is only after
		/// Chara_TouchWait_Start has raised the index to at least 1, so the empty entry 0 is never
		/// played; with 10 results, the first loop back plays entry 1.
		/// </summary>
		private readonly string[] BellWaitAnimeNames =
		{  
			"", 

			"Bell_All_B_09_Wait" ,
			"Bell_All_B_08_Wait" ,
			"Bell_All_B_07_Wait" ,
			"Bell_All_B_06_Wait" ,				
			"Bell_All_B_05_Wait" ,
			"Bell_All_B_04_Wait" ,
			"Bell_All_B_03_Wait" ,
			"Bell_All_B_02_Wait" ,				
			"Bell_All_B_01_Wait" ,
		};

		/// <summary>
		/// Used by SkipPoint_02 for multi-result runs, indexed by _currentIndex in 0..9, so it
		/// covers at most ten bells.
		/// </summary>
		private readonly string[] BellSkipTenAnimeNames =
		{  
			"Bell_All_B_01_Up_Wait" ,
			"Bell_All_B_02_Up_Wait" ,
			"Bell_All_B_03_Up_Wait" ,
			"Bell_All_B_04_Up_Wait" ,	
			"Bell_All_B_05_Up_Wait" ,
			"Bell_All_B_06_Up_Wait" ,
			"Bell_All_B_07_Up_Wait" ,
			"Bell_All_B_08_Up_Wait" ,	
			"Bell_All_B_09_Up_Wait" ,
			"Bell_All_B_10_Up_Wait" ,
		};

		/// <summary>
		/// Single-result counterpart used by SkipPoint_02 when _charaNum is 1.
		/// </summary>
		private readonly string BellSkipOneAnimeName = "Bell_All_A_Up_Wait" ;

		/// <summary>
		/// Seconds CharaIn_Start waits for a missing atlas, counted from the latest
		/// StartLoadNextCharaAtlas, before showing the card without it.
		/// </summary>
		private const float	charaAtlasLoadTime = 0.5f;
		private const Game.Utility.CharaVoice.VoiceType voiceType = Game.Utility.CharaVoice.VoiceType.Gacha;

		public GameObject	_gameObjectMiddleBellAll 	;
		public GameObject	_gameObjectMiddleBellEffect	;
		public UISprite[]	_spriteSolches;

		public Animator		_animatorBellAll			;
		public Animator		_animatorBellOne		;
		public Animator[]	_animatorBellTens;		

		public GameObject[]	_gameObjectBellTens;
		public GameObject[]	_gameObjectCoverTens;

		public Animator		_animatorBellEffect			;

		public ParticleSystem	_particleBellOpen1;
		public ParticleSystem   _particleBellOpen2;

		public GameObject _gameObjectBellRarity2;
		public GameObject _gameObjectBellRarity3;
		public GameObject _gameObjectBellRarity4;
		public GameObject _gameObjectBellRarity5;

		public GameObject _gameObjectBellLight2;
		public GameObject _gameObjectBellLight3;
		public GameObject _gameObjectBellLight4;
		public GameObject _gameObjectBellLight5;

		public GameObject _gameObjectBellCircleS2;
		public GameObject _gameObjectBellCircleS3;
		public GameObject _gameObjectBellCircleS4;
		public GameObject _gameObjectBellCircleS5;
		public GameObject _gameObjectBellCircleL2;
		public GameObject _gameObjectBellCircleL3;
		public GameObject _gameObjectBellCircleL4;
		public GameObject _gameObjectBellCircleL5;

		public Animator 	_animatorWhiteFade			;

		public GameObject 	_gameObjectMiddleChara		;

		public Animator		_animatorOpenCharacter		;

		public Animator		_animatorSerif				;
		public Animator		_animatorNewMark			;
		public Animator		_animatorTouchMark			;

		public UISprite		_spriteCharaBody			;
		public UISprite		_spriteCharaShadow			;
		public UISprite		_spriteCharaEffect			;

		public UILabel		_labelName					;
		public UILabel		_labelNickName				;
		public UILabel		_labelSerif					;

		public GameObject	_gameObjectParticleCharaOpenRarity2;
		public GameObject	_gameObjectParticleCharaOpenRarity3;
		public GameObject	_gameObjectParticleCharaOpenRarity4;
		public GameObject	_gameObjectParticleCharaOpenRarity5;

		public GameObject _gameObjectCharaBGRarity2;
		public GameObject _gameObjectCharaBGRarity3;
		public GameObject _gameObjectCharaBGRarity4;
		public GameObject _gameObjectCharaBGRarity5;

		public GameObject _gameObjectCharaShine4;
		public GameObject _gameObjectCharaShine5;

		/// <summary>
		/// Delay after each card is in place before a touch can advance; 0 means none.
		/// </summary>
		public float	_charaFixAfterWaitSecond = 0.0f;
		/// <summary>
		/// Minimum seconds between accepted touches; the first four skip jumps reset the timer.
		/// </summary>
		public float	_skipWaitTime = 0.0f;

		[SerializeField]
		private Game.Prefab.GachaStopper _stopper = null;

		/// <summary>
		/// Current Step held as an int so it can be advanced with ++ and compared by order.
		/// </summary>
		int	_step;

		/// <summary>
		/// Parallel arrays from the gacha info, one entry per result, both indexed by
		/// _currentIndex.
		/// </summary>
		uint[]				_resultCharaManagementIDs;
		bool[]				_isNews;
		/// <summary>
		/// Result count, taken from the ID array or, with _useDebug on, from _charaNumDebug.
		/// </summary>
		int					_charaNum;

		/// <summary>
		/// Starts at 0 for the first bell; Chara_TouchWait_Start raises it while the card is still
		/// shown, so from then on it runs one ahead and equals _charaNum once the last card is up.
		/// </summary>
		int					_currentIndex;
		uint				_currentCharaID;
		MinoType.CharaRarity _currentRarity;
		bool				_currentIsNew;

		/// <summary>
		/// Cleared by StartLoadNextCharaAtlas and set by LoadCharaTextureEndCallback; null in
		/// CharaIn_Start means the load has not finished.
		/// </summary>
		UIAtlas				_atlasNextCharaBuffer;
		/// <summary>
		/// Stays InvalidID until the first PlayCurrentVoice; StopCurrentVoice checks it.
		/// </summary>
		uint				_currentVoiceCharaID = Game.Defines.InvalidID;

		float				_charaFixAfterWaitTimer;

		float				_charaAtlasLoadTimer;
		/// <summary>
		/// Graphic ID of the newest atlas request, used to drop callbacks for older ones.
		/// </summary>
		uint				_charaGraphicIDLoading;

		/// <summary>
		/// Lets CharaIn_Start restart a missing atlas load only once per scene, since nothing sets
		/// it back to false.
		/// </summary>
		bool				_isReloadedCharaGraphic;

		float 				_skipWaitTimer;

		public bool	_useDebug = false;
		public MinoType.CharaRarity _rarityDebug = MinoType.CharaRarity.Rare5;
		public int					_charaNumDebug = 10;

		/// <summary>
		/// Passed every frame to ChangeBGMVolume; the type array holds one default-valued element,
		/// the ID array one entry per result.
		/// </summary>
		private Game.Utility.CharaVoice.VoiceType[] _voiceTypesForBGM = null;
		private uint[] _charaIDsForBGM = null;


		protected override void Awake()
		{
			base.Awake();

			//ガチャガチャインシーン
			_animatorBellAll.enabled = false;
			_gameObjectMiddleChara.SetActive(false);

			//ガチャ結果取得
			_resultCharaManagementIDs = PlayData.MenuData.GetGachaInfo().GetResultCharaManagementIDs();
			_isNews = PlayData.MenuData.GetGachaInfo().GetIsNews();
			_charaNum = _resultCharaManagementIDs.Length;
			_currentIndex = 0;

			// Debug mode replaces only the count; the ID and new-flag arrays still come from the
			// gacha info.
			if(_useDebug)
			{
				_charaNum = _charaNumDebug;
			}

			//1連ガチャの場合はアニメーターを取り替える
			if( 1 == _charaNum )
			{
				// With one result, slot 0 holds the single-bell animator, so later
				// _animatorBellTens[_currentIndex] calls with index 0 drive it.
				_animatorBellTens[0] = _animatorBellOne;
			}

			//呼び鈴ガチャの不要objectを非表示
			for( int i = 0; i < 10; i++ )
			{
				// Assumes ten bell and cover slots; with 3 results, slots 3 to 9 are hidden.
				if(i >= _charaNum)
				{
					_gameObjectBellTens[i].SetActive(false);
					_gameObjectCoverTens[i].SetActive(false);
				}
			}

			//ベルの数
			_animatorBellAll.GetComponent<AnimeEventBellAll>().SetBellNum(_charaNum);

			//一人目の情報取得
			UpdateCurrentCharaInfo();

			//ベルのレア度設定
			_animatorBellEffect.GetComponent<AnimeEventBellEffect>().SetRarity(_currentRarity);
		
			//次のキャラのアトラス読み込み
			StartLoadNextCharaAtlas(_currentCharaID);


			// Cleared here so CharaIn_Start may retry the first atlas once if it is still missing.
			_isReloadedCharaGraphic = false;
			//画像読み込み
			{
				// When GetTexture returns an atlas at once, the callback is invoked here as well,
				// so both paths assign the sprites the same way.
				UIAtlas atlas = Game.TextureLoader<Game.SolcheLargeTextureLoader>.GetTexture(
					(uint)Backup.BackupData.GetUserInfo().GetSolcheType(), 
					new Game.TextureLoader<Game.SolcheLargeTextureLoader>.LoadTextureEndCallback(LoadSolcheTextureEndCallback), true);
				if(null != atlas)
				{
					LoadSolcheTextureEndCallback(atlas, (uint)Backup.BackupData.GetUserInfo().GetSolcheType());
				}
			}
		}

		protected override void Start()
		{
			base.Start();

			// スタ王関係
			var gachaInfo = PlayData.MenuData.GetGachaInfo();

			// A stopper count of -1 or the tutorial gacha hides the stopper; otherwise the premium
			// or standard-and-event type is shown with the before count and the limit.
			if(gachaInfo.stopperCountAfter == -1)
			{
				_stopper.SetActive(false);
			}
			else if(gachaInfo.currentGachaID == Game.Defines.GachaIDTutorial)
			{
				_stopper.SetActive(false);
			}
			else if(gachaInfo.currentGachaType == MinoType.GachaType.Premium)
			{
				_stopper.SetActive(true);
				_stopper.SetParameter(Game.Prefab.GachaStopper.Type.Premium, gachaInfo.stopperCountBefore, gachaInfo.stopperLimit);
			}
			else
			{
				_stopper.SetActive(true);
				_stopper.SetParameter(Game.Prefab.GachaStopper.Type.StandardAndEvent, gachaInfo.stopperCountBefore, gachaInfo.stopperLimit);
			}


			// One character ID per result, used only for the BGM volume call at the end of Update.
			_voiceTypesForBGM = new Game.Utility.CharaVoice.VoiceType[1];
			_charaIDsForBGM = new uint[_resultCharaManagementIDs.Length];
			for(int i = 0; i < _resultCharaManagementIDs.Length; i++)
			{
				var chara = Game.Character.CreateFromManagementChara(_resultCharaManagementIDs[i]);
				_charaIDsForBGM[i] = chara.charaID;
			}

		}


		protected override void Update()
		{
			base.Update();
			// Counts every frame whatever the step, and is checked in TouchReactionAdvance.
			_skipWaitTimer += Time.deltaTime;
			switch((Step)_step)
			{
			case Step.Fadein:
				// Waits for the scene-change fade before the bells are enabled.
				if(Evlalin.SceneManager.GetInstance().IsSceneChangeFade() == false) _step++;
				break;
				
			case Step.SceneIn_Start:
				//ミドルオブジェクト表示
				_animatorBellAll.enabled = true;
				
				//アニメーション切り替え
				_animatorBellAll.SetInteger("bellNum", _charaNum);
				
				//シーンIN
				_animatorBellAll.GetAnimatorTransitionInfo(0);
				_step++;
				break;
				
			case Step.SceneIn_Wait:
				if(Evlalin.Utility.AnimatorIsPlaying(_animatorBellAll, "Scene_In") == false)
				{
					_step++;
				}
				break;
				
			case Step.BellFall_Wait:
				//落ちた
				if(Evlalin.Utility.AnimatorIsPlaying(_animatorBellAll, "Bell_A_In") ||
				   Evlalin.Utility.AnimatorIsPlaying(_animatorBellAll, "Bell_B_In"))
				{
				}
				else
				{
					// Jumps over SkipPoint_01, which is reached only through a touch.
					_step = (int)Step.BellPicup_Wait;
				}
				break;
				
			case Step.SkipPoint_01:
				//ガチャガチャを最後まで持ち上げる
				if(1==_charaNum)
					_animatorBellAll.Play("Bell_A_Up");
				else
					_animatorBellAll.Play("Bell_All_B_01_Up");
				//ベルのオブジェクトを全て非表示
				_animatorBellAll.GetComponent<AnimeEventBellAll>().HideAll();
				
				_step = (int)Step.BellPicup_Wait;
				break;
				
			// Waits until the bell-all animator stops playing; this is also the loop-back target,
			// where the next bell's wait clip has just started.
			case Step.BellPicup_Wait:
				if(Evlalin.Utility.AnimatorIsPlaying(_animatorBellAll))
				{
				}
				else
				{
					_step = (int)Step.BellSigh_Start;
				}
				break;
				
			case Step.SkipPoint_02:
				// Jumps to the lifted pose; for multi-result runs the clip is picked by
				// _currentIndex.
				if(1==_charaNum)
					_animatorBellAll.Play(BellSkipOneAnimeName);
				else
					_animatorBellAll.Play(BellSkipTenAnimeNames[_currentIndex]);
				_animatorBellAll.GetComponent<AnimeEventBellAll>().SkipPickup();
				
				_step = (int)Step.BellSigh_Start;
				break;
				
			// Rare5 and Rare4 get their own sign clip on the current bell; every other rarity
			// shares the normal one.
			case Step.BellSigh_Start:
				switch(_currentRarity)
				{
				case MinoType.CharaRarity.Rare5:
					_animatorBellTens[_currentIndex].Play("Bell_Open_Sign_Rare5");
					break;
				case MinoType.CharaRarity.Rare4:
					_animatorBellTens[_currentIndex].Play("Bell_Open_Sign_Rare4");
					break;
				default:
					_animatorBellTens[_currentIndex].Play("Bell_Open_Sign_Normal");
					break;
				}
				_particleBellOpen1.gameObject.SetActive(true);
				_particleBellOpen2.gameObject.SetActive(true);
				
				_particleBellOpen1.Play();
				_particleBellOpen2.Play();
				
				//サイン
				Evlalin.SoundManager.PlaySE("SE_TOWN_GACHA_BELL_LIGHT");
				
				_step++;
				break;
				
			// Idle: AnimeEventBellSign moves on to BellExpose_Start, a touch to SkipPoint_03.
			case Step.BellSigh_Wait:
				break;
				
			case Step.SkipPoint_03:
				//鐘の箱開くのを飛ばす
				_animatorBellTens[_currentIndex].Play("Bell_Open_Hidden");
				
				//Particle非表示
				_particleBellOpen1.Stop();
				_particleBellOpen2.Stop();
				
				SetBellObjects();
				_gameObjectMiddleBellEffect.SetActive(true);
				_animatorBellEffect.Play("Rarity_Bell_Ring");
				_step = (int)Step.BellRing_Wait;
				break;
				
			case Step.BellExpose_Start:
				// Shows only the bell parts for the current rarity before the open effect.
				SetBellObjects();
				_gameObjectMiddleBellEffect.SetActive(true);
				_animatorBellEffect.Play("Rarity_Bell_Open");
				_step++;
				break;
				
			// Idle: AnimeEventBellFlash moves on to CharaIn_Start, a touch to SkipPoint_03 or
			// SkipPoint_04.
			case Step.BellRing_Wait:
				break;
				
			case Step.SkipPoint_04:
				//ベルを飛ばす
				_animatorBellEffect.Play("Rarity_Bell_Hidden");
				_animatorWhiteFade.gameObject.SetActive(false);
				_step = (int)Step.CharaIn_Start;
				break;
				
				
			case Step.CharaIn_Start:
				//リソース読み込み待ち(たまに邪魔)
				_charaAtlasLoadTimer += Time.deltaTime;
				// Waits while a voice is loading; if the atlas is missing, the load restarts once,
				// which also resets the timer, then waits for charaAtlasLoadTime. Example: a
				// missing atlas on the first frame restarts the load, and the card appears about
				// 0.5 s later without it unless the atlas arrives first.
				if(Game.Utility.CharaVoice.IsLoading()) break;
				if(null == _atlasNextCharaBuffer)
				{
					if(_isReloadedCharaGraphic == false)
					{
						_isReloadedCharaGraphic = true;
						StartLoadNextCharaAtlas(_currentCharaID);
					}
					if(_charaAtlasLoadTimer < charaAtlasLoadTime) break;
				}
				
				//アトラス入れ替え
				if(null != _atlasNextCharaBuffer)
				{
					// Body, shadow and effect sprites all use the atlas's first sprite.
					_spriteCharaBody.atlas = _atlasNextCharaBuffer;
					_spriteCharaBody.spriteName = _atlasNextCharaBuffer.spriteList[0].name;
					_spriteCharaShadow.atlas = _atlasNextCharaBuffer;
					_spriteCharaShadow.spriteName = _atlasNextCharaBuffer.spriteList[0].name;
					_spriteCharaEffect.atlas = _atlasNextCharaBuffer;
					_spriteCharaEffect.spriteName = _atlasNextCharaBuffer.spriteList[0].name;
				}
				else
				{
					// Reached only after the timeout with no atlas, so the sprites get a null
					// atlas.
					_spriteCharaBody.atlas = _atlasNextCharaBuffer;
					_spriteCharaShadow.atlas = _atlasNextCharaBuffer;
					_spriteCharaEffect.atlas = _atlasNextCharaBuffer;
				}
				
				//テキスト更新
				_labelNickName.text = Table.CharaTable.GetNickName(_currentCharaID);
				_labelName.text = Table.CharaTable.GetName(_currentCharaID);
				// Characters without a gacha line get empty text, which later sends CharaIn_Wait
				// straight to CharaIn_End.
				if(Table.CharaTable.IsEnableWordGacha(_currentCharaID))
				{
					_labelSerif.text = Table.CharaTable.GetWordGacha(_currentCharaID);
				}
				else
				{
					_labelSerif.text = string.Empty;
				}
				
				//ミドルオブジェクト切り替え
				_gameObjectMiddleBellAll.SetActive(false);
				_gameObjectMiddleBellEffect.SetActive(false);
				_gameObjectMiddleChara.SetActive(true);
				
				//アニメーション状態リセット
				_animatorSerif.Play("Serif_Hidden");
				_animatorNewMark.Play("New_Hidden");
				_animatorTouchMark.Play("Touch_Hidden");
				
				//OpenChara再生
				_animatorOpenCharacter.GetComponent<AnimeEventCharacterOpen>().SetRarity(_currentRarity);
				_animatorOpenCharacter.Play("Caracter_Open_Scene_In");
				// The animator parameter is the rarity enum value plus one.
				_animatorOpenCharacter.SetInteger("rarity", (int)_currentRarity + 1);
				
				//演出背景用ObjectOn
				_gameObjectCharaBGRarity2.SetActive(false);
				_gameObjectCharaBGRarity3.SetActive(false);
				_gameObjectCharaBGRarity4.SetActive(false);
				_gameObjectCharaBGRarity5.SetActive(false);
				_gameObjectParticleCharaOpenRarity2.SetActive(false);
				_gameObjectParticleCharaOpenRarity3.SetActive(false);
				_gameObjectParticleCharaOpenRarity4.SetActive(false);
				_gameObjectParticleCharaOpenRarity5.SetActive(false);
				_gameObjectCharaShine4.SetActive(false);
				_gameObjectCharaShine5.SetActive(false);
				
				switch(_currentRarity)
				{
				case MinoType.CharaRarity.Rare2:
					_gameObjectCharaBGRarity2.SetActive(true);
					_gameObjectParticleCharaOpenRarity2.SetActive(true);
					break;
				case MinoType.CharaRarity.Rare3:
					_gameObjectCharaBGRarity3.SetActive(true);
					_gameObjectParticleCharaOpenRarity3.SetActive(true);
					break;
				case MinoType.CharaRarity.Rare4:
					_gameObjectCharaBGRarity4.SetActive(true);
					_gameObjectParticleCharaOpenRarity4.SetActive(true);
					_gameObjectCharaShine4.SetActive(true);
					break;
				case MinoType.CharaRarity.Rare5:
					_gameObjectCharaBGRarity5.SetActive(true);
					_gameObjectParticleCharaOpenRarity5.SetActive(true);
					_gameObjectCharaShine5.SetActive(true);
					break;
				}
				
				_step++;
				break;
				
			case Step.CharaIn_Wait:
				if(Evlalin.Utility.AnimatorIsPlaying(_animatorOpenCharacter		, "Caracter_Open_Scene_In", 1.5f) ||
				   Evlalin.Utility.AnimatorIsPlaying(_animatorOpenCharacter		, "Caracter_Open_Rare2_In", 1.0f) ||
				   Evlalin.Utility.AnimatorIsPlaying(_animatorOpenCharacter		, "Caracter_Open_Rare3_In", 1.0f) ||
				   Evlalin.Utility.AnimatorIsPlaying(_animatorOpenCharacter		, "Caracter_Open_Rare4_In", 1.0f) ||
				   Evlalin.Utility.AnimatorIsPlaying(_animatorOpenCharacter		, "Caracter_Open_Rare5_In", 1.0f))
				{
				}
				else
				{
					// Voice and line start only after every intro clip has stopped playing.
					PlayCurrentVoice(_currentCharaID);
					//Particle非表示
					_animatorBellEffect.Play("Rarity_Bell_Hidden");
					
					if(0 < _labelSerif.text.Length)
					{
						//SerifIn出す
						_animatorSerif.Play("Serif_In");
						_step = (int)Step.Serifin_Wait;
					}
					else
					{
						_step = (int)Step.CharaIn_End;
					}
				}
				break;
				
			case Step.Serifin_Wait:
				if(Evlalin.Utility.AnimatorIsPlaying(_animatorSerif, "Serif_In"))
				{
				}
				else
				{
					_step++;
				}
				break;
				
			case Step.CharaIn_End:
				// The new mark appears only for results flagged new, and always in debug mode.
				if(_currentIsNew)
				{
					_animatorNewMark.Play("New_In");
				}
				_animatorTouchMark.Play("Touch_In");
				_step = (int)Step.Chara_TouchWait_Start;
				break;
				
			// Sets each overlay to its steady state and calls SkipCharacterFix, ending in the same
			// Chara_TouchWait_Start as the normal path.
			case Step.SkipPoint_05:
				//アニメーション飛ばし
				switch(_currentRarity)
				{
				case MinoType.CharaRarity.Rare2:
					_animatorOpenCharacter.Play("Caracter_Open_Rare2_Wait");
					break;
				case MinoType.CharaRarity.Rare3:
					_animatorOpenCharacter.Play("Caracter_Open_Rare3_Wait");
					break;
				case MinoType.CharaRarity.Rare4:
					_animatorOpenCharacter.Play("Caracter_Open_Rare4_Wait");
					break;
				case MinoType.CharaRarity.Rare5:
					_animatorOpenCharacter.Play("Caracter_Open_Rare5_Wait");
					break;
				}
				//Particle非表示
				_animatorBellEffect.Play("Rarity_Bell_Hidden");
				if(0 < _labelSerif.text.Length)
				{
					_animatorSerif.Play("Serif_Wait");
				}
				if(_currentIsNew)
				{
					_animatorNewMark.Play("New_Wait");
				}
				_animatorTouchMark.Play("Touch_Wait");
				PlayCurrentVoice(_currentCharaID);
				
				_animatorOpenCharacter.GetComponent<AnimeEventCharacterOpen>().SkipCharacterFix();
				
				_step = (int)Step.Chara_TouchWait_Start;
				break;
				
				
			// Prepares the next result while this card is shown; after the last one,
			// UpdateCurrentCharaInfo returns false and keeps the current values, so the same
			// character's atlas and voice are requested again.
			case Step.Chara_TouchWait_Start:
				//次のキャラの情報取得
				++ _currentIndex;
				UpdateCurrentCharaInfo();
				StartLoadNextCharaAtlas(_currentCharaID);
				
				//次へタッチ可能
				_step++;
				
				//テキストフェードタイマーリセット
				_charaFixAfterWaitTimer = 0.0f;
				break;
				
			case Step.Chara_TouchWait_BeforeWait:
				_charaFixAfterWaitTimer += Time.deltaTime;
				// Holds until _charaFixAfterWaitSecond has passed; touches in this step do
				// nothing.
				if(_charaFixAfterWaitTimer < _charaFixAfterWaitSecond) break;
				_step++;
				break;
				
			// Left only through TouchReactionAdvance, to the white fade or, after the last card,
			// to the scene change.
			case Step.Chara_TouchWait:
				//何もしない
				break;
				
			case Step.CharaWhiteFadeOut_Start:
				//白フェードアウト開始
				_animatorWhiteFade.gameObject.SetActive(true);
				_animatorWhiteFade.Play("Mask_In");
				_step++;
				break;
				
			case Step.CharaWhiteFadeOut_Wait_ObjectReset:
				// Once the mask clip ends, overlays are reset behind the white screen.
				if(Evlalin.Utility.AnimatorIsPlaying(_animatorWhiteFade))
				{
				}
				else
				{
					//テキストをリセット
					_animatorSerif.Play("Serif_Hidden");
					_animatorNewMark.Play("New_Hidden");
					_animatorTouchMark.Play("Touch_Hidden");
					
					_animatorOpenCharacter.Play("Caracter_Open_Hidden");
					_step++;
				}
				break;
				
			case Step.CharaWhiteFadeOut_End:
				//ミドルオブジェクト切り替え
				_gameObjectMiddleBellAll.SetActive(true);
				_gameObjectMiddleChara.SetActive(false);
				
				// _currentRarity and _currentIndex already refer to the next result, set in
				// Chara_TouchWait_Start.
				_animatorBellEffect.GetComponent<AnimeEventBellEffect>().SetRarity(_currentRarity);
				
				//白フェード終了
				_animatorWhiteFade.Play("Mask_Out");
				
				//アニメーション状態リセット
				_animatorBellAll.Play(BellWaitAnimeNames[_currentIndex]);
				
				//次のキャラへ
				_step = (int)Step.BellPicup_Wait;
				break;
				
			case Step.Fadeout:
				//出来ることなし
				break;
			}

			// Runs every frame regardless of step.
			Game.Utility.CharaVoice.ChangeBGMVolume(_charaIDsForBGM, _voiceTypesForBGM);
		}

		/// <summary>
		/// Maps a touch to the skip for the current step, then, if a card is waiting, advances:
		/// with _currentIndex equal to _charaNum (10 of 10, say) it stops the voice and loads
		/// OrderResultScene, otherwise it starts the white fade. Touches sooner than _skipWaitTime
		/// after the last reset are ignored; the CharaIn_Wait skip does not reset the timer.
		/// </summary>
		public void TouchReactionAdvance()
		{
			if(_skipWaitTimer < _skipWaitTime) return;
			
			//ガチャガチャ持ち上げスキップ
			if(Step.SceneIn_Start <= (Step)_step && (Step)_step <= Step.BellFall_Wait) 
			{
				_skipWaitTimer = 0.0f;
				_step = (int)Step.SkipPoint_01;
			}
			//ガチャガチャスキップ出現後スキップ
			else if((Step)_step == Step.BellPicup_Wait)
			{
				_skipWaitTimer = 0.0f;
				_step = (int)Step.SkipPoint_02;
			}
			//鐘効果音スキップ
			else if((Step)_step == Step.BellSigh_Wait ||
			        ((Step)_step == Step.BellRing_Wait && Evlalin.Utility.AnimatorIsStatus(_animatorBellEffect, "Rarity_Bell_Open")))
			{
				_skipWaitTimer = 0.0f;
				_step = (int)Step.SkipPoint_03;
			}
			//鐘出現スキップ
			else if((Step)_step == Step.BellRing_Wait)
			{
				_skipWaitTimer = 0.0f;
				_step = (int)Step.SkipPoint_04;
			}
			//キャラ演出飛ばしてキャラ出現状態に移行
			else if(_step == (int)Step.CharaIn_Wait)
			{
				_step = (int)Step.SkipPoint_05;
			}
			
			//ボイス停止
			if(_step == (int)Step.Chara_TouchWait)
			{
				// The skip chain above never selects Chara_TouchWait, so this runs only for a
				// touch made in that step.
				if(_currentIndex == _charaNum)
				{
					StopCurrentVoice();
					Evlalin.SceneManager.GetInstance().SetFadeoutSE(true);
					Evlalin.SceneManager.GetInstance().ChangeScene("OrderResultScene");
					_step = (int)Step.Fadeout;
				}
				else
				{
					_step = (int)Step.CharaWhiteFadeOut_Start;
				}
			}
		}

		/// <summary>
		/// Ends the reveal at any step, stopping a started voice first.
		/// </summary>
		public void OnClickButtonSkip()
		{
			StopCurrentVoice();
			Evlalin.SceneManager.GetInstance().SetFadeoutSE(true);
			Evlalin.SceneManager.GetInstance().ChangeScene("OrderResultScene");
		}

		/// <summary>
		/// Ignored past BellExpose_Start, so a late event cannot move the sequence back.
		/// </summary>
		public void AnimeEventBellSign()
		{
			if(_step > (int)Step.BellExpose_Start) return;
			_step = (int)Step.BellExpose_Start;
		}
		
		/// <summary>
		/// Ignored past CharaIn_Start; otherwise starts the card and plays the mask-out clip.
		/// </summary>
		public void AnimeEventBellFlash()
		{
			if(_step > (int)Step.CharaIn_Start) return;
			_step = (int)Step.CharaIn_Start;
			_animatorWhiteFade.Play("Mask_Out");
		}

		/// <summary>
		/// Reads ID, rarity and new flag for _currentIndex from backup data and the chara table;
		/// returns false and changes nothing once the index is past the end. Debug mode forces the
		/// debug rarity and the new flag.
		/// </summary>
		bool UpdateCurrentCharaInfo()
		{
			if(_currentIndex >= _charaNum) return false;

			Backup.BackupData.MyCharaInfo.MyChara mychara;
			Backup.BackupData.myCharaInfo.GetMyChara(_resultCharaManagementIDs[_currentIndex], out mychara);

			_currentCharaID = mychara.charaID.value;
			_currentRarity = Table.CharaTable.GetCharaRarity(mychara.charaID.value);
			_currentIsNew = _isNews[_currentIndex];
			
			if(_useDebug)
			{
				_currentRarity = _rarityDebug;
				_currentIsNew = true;
			}

			return true;
		}
		
		/// <summary>
		/// Clears the buffer and timer, records the requested graphic ID, and starts the body
		/// texture and gacha voice loads; an atlas returned at once goes through the callback
		/// immediately.
		/// </summary>
		void StartLoadNextCharaAtlas(uint charaID)
		{
			_atlasNextCharaBuffer = null;
			
			//次のキャラ絵読み込み
			_charaAtlasLoadTimer = 0.0f;
			_charaGraphicIDLoading = Table.CharaTable.GetCharaGraphicID(charaID);
			UIAtlas atlas = Game.TextureLoader<Game.BodyTextureLoader>.GetTexture(_charaGraphicIDLoading, new Game.TextureLoader<Game.BodyTextureLoader>.LoadTextureEndCallback(LoadCharaTextureEndCallback), true);
			if(null != atlas)
			{
				LoadCharaTextureEndCallback(atlas, _charaGraphicIDLoading);
			}
			Game.Utility.CharaVoice.Load(charaID, Game.Utility.CharaVoice.VoiceType.Gacha);
		}

		/// <summary>
		/// Keeps only the atlas for the latest request, so an earlier load finishing late cannot
		/// replace it.
		/// </summary>
		public void LoadCharaTextureEndCallback(UIAtlas atlas, uint tableID)
		{
			if(_charaGraphicIDLoading == tableID)
			{
				_atlasNextCharaBuffer = atlas;
			}
		}

		/// <summary>
		/// Needs at least two solche sprites; both take whatever atlas arrives.
		/// </summary>
		public void LoadSolcheTextureEndCallback(UIAtlas atlas, uint tableID)
		{
            _spriteSolches[0].atlas = atlas;
            _spriteSolches[1].atlas = atlas;
		}

		/// <summary>
		/// Turns every bell rarity, light and circle object off, then on for _currentRarity only;
		/// other rarities leave all off.
		/// </summary>
		void SetBellObjects()
		{
			_gameObjectBellRarity2.SetActive(false);
			_gameObjectBellRarity3.SetActive(false);
			_gameObjectBellRarity4.SetActive(false);
			_gameObjectBellRarity5.SetActive(false);
			
			_gameObjectBellLight2.SetActive(false);
			_gameObjectBellLight3.SetActive(false);
			_gameObjectBellLight4.SetActive(false);
			_gameObjectBellLight5.SetActive(false);
			
			_gameObjectBellCircleS2.SetActive(false);
			_gameObjectBellCircleS3.SetActive(false);
			_gameObjectBellCircleS4.SetActive(false);
			_gameObjectBellCircleS5.SetActive(false);
			_gameObjectBellCircleL2.SetActive(false);
			_gameObjectBellCircleL3.SetActive(false);
			_gameObjectBellCircleL4.SetActive(false);
			_gameObjectBellCircleL5.SetActive(false);
			
			switch(_currentRarity)
			{
			case MinoType.CharaRarity.Rare2:
				_gameObjectBellRarity2.SetActive(true);
				_gameObjectBellLight2.SetActive(true);
				_gameObjectBellCircleS2.SetActive(true);
				_gameObjectBellCircleL2.SetActive(true);
				break;
			case MinoType.CharaRarity.Rare3:
				_gameObjectBellRarity3.SetActive(true);
				_gameObjectBellLight3.SetActive(true);
				_gameObjectBellCircleS3.SetActive(true);
				_gameObjectBellCircleL3.SetActive(true);
				break;
			case MinoType.CharaRarity.Rare4:
				_gameObjectBellRarity4.SetActive(true);
				_gameObjectBellLight4.SetActive(true);
				_gameObjectBellCircleS4.SetActive(true);
				_gameObjectBellCircleL4.SetActive(true);
				break;
			case MinoType.CharaRarity.Rare5:
				_gameObjectBellRarity5.SetActive(true);
				_gameObjectBellLight5.SetActive(true);
				_gameObjectBellCircleS5.SetActive(true);
				_gameObjectBellCircleL5.SetActive(true);
				break;
			}
		}

		/// <summary>
		/// Records the ID so StopCurrentVoice can stop this voice.
		/// </summary>
		void PlayCurrentVoice(uint charaID)
		{
			_currentVoiceCharaID = charaID;
			Game.Utility.CharaVoice.Play(_currentVoiceCharaID, Game.Utility.CharaVoice.VoiceType.Gacha);
		}

		void StopCurrentVoice()
		{
			// Skips the stop when no voice has been played yet.
			if( _currentVoiceCharaID != Game.Defines.InvalidID )
			{
				Game.Utility.CharaVoice.Stop(_currentVoiceCharaID, Game.Utility.CharaVoice.VoiceType.Gacha);
			}
		}
	}
}
