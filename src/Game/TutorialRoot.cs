/*
 * Runs a step-based 2D tutorial overlay laid over the current scene. LoadScene starts several
 * loads: an additive tutorial scene, the character atlas, a position-data prefab, program-text and
 * layout-text bundles, and sound effects. Setup is then polled until IsSetuped sees every expected
 * piece, and it wires up the instantiated prefab, window manager and colliders as each piece
 * arrives. After StartTutorial, Update calls the subclass's UpdateCore every frame, and subclasses
 * move forward with AdvanceStep, which reports each new step through a callback. The static
 * override flag mirrors whether any blocking collider is enabled, and the static sound list is
 * kept across instances when a continued load is requested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Evlalin;
using Game.Prefab;
using MinoType;
using Backup;

namespace Game
{
	/// <summary>
	/// Subclasses supply GetModeName, which names the bundles, prefab and text assets, and
	/// UpdateCore, which holds the per-frame step logic once the tutorial is active.
	/// </summary>
	public abstract class TutorialRoot : MonoBehaviour
	{													// チュートリアルの基底クラス
		/// <summary>
		/// Joined with the lowercased mode name to form the position-data bundle name, e.g. a mode
		/// name "Battle" gives "assets/resources/prefab/tutorial/battle".
		/// </summary>
		public const string posPrefabFolder = "assets/resources/prefab/tutorial/";
		/// <summary>
		/// The program-text bundle is loaded and unloaded under this fixed name; the per-mode name
		/// built from the folder and footer only records that text is expected.
		/// </summary>
		public const string programTextAssetBundleName = "assets/resources/programtext";
		public const string programTextDataFolder = "assets/resources/programtext/";
		/// <summary>
		/// Also appended to the unlowered mode name to form the asset path inside the bundle,
		/// loaded with a ".bytes" extension.
		/// </summary>
		public const string programTextDataNameFooter = "tutorial_jp";
		/// <summary>
		/// Like the program text, the layout bundle uses this fixed name, and its asset path is
		/// "layouttext/" plus the mode name plus the footer, with a ".csv" extension.
		/// </summary>
		public const string layoutTextAssetBundleName = "assets/resources/layouttext";
		public const string layoutTextDataFolder = "assets/resources/layouttext/";
		public const string layoutTextDataNameFooter = "tutoriallayout";

		private const string tutorialSceneName = "TutorialAdditiveScene";
		private const string tutorialRootObjectName = "TutorialAdditive";
		/// <summary>
		/// _step starts here, so the AdvanceStep call inside StartTutorial produces step 0 as the
		/// first reported step.
		/// </summary>
		protected const int stepBeforeStart = -1;
		public SceneRoot _sceneRoot;
		private GameObject _tutorialObj = null;
		private TutorialAdditiveScene.Root _tutorialSceneClass = null;
		private GameObject _gameObjectPositionDataPrefab = null;
		private GameObject _gameObjectPositionDataRoot = null;
		private WindowManager _windowManager = null;
		private UIAtlas _atlasSolche = null;
		private ProgramText _programText = null;
		private TextAsset _programTextAsset = null;
		private TextAsset _layoutTextAsset = null;
		private SolcheType _solcheType = 0;
		private SolchePositionType _solchePositionType = 0;
		/// <summary>
		/// Set only by StartTutorial; until then Update skips UpdateCore and AdvanceStep does
		/// nothing.
		/// </summary>
		private bool _active = false;
		private int _mode = 0;
		private int _step = stepBeforeStart;
		/// <summary>
		/// These three names also act as flags: an empty string means the asset is not expected, so
		/// IsSetuped does not wait for it and OnDestroy does not unload it.
		/// </summary>
		private string _assetbundleNamePositionDataPrefab = string.Empty;
		private string _assetbundleNameProgramText = string.Empty;
		private string _assetbundleNameLayoutText = string.Empty;
		/// <summary>
		/// Copied from _isContinue in OnDestroy, so the next instance skips loading the sound
		/// effects that were kept.
		/// </summary>
		private static bool _isContinued = false;
		private bool _isLoadedSound = false;
		/// <summary>
		/// Static so the loaded list outlives one instance; it is set to null when an instance is
		/// destroyed without continuing.
		/// </summary>
		private static SoundLoadInfoList _soundLoadInfoList = new SoundLoadInfoList();
		private AdvancedStepCallback _callbackAdvancedStep = null;
		private bool _windowIsActive = false;
		/// <summary>
		/// Collider states captured by ShowWindow just before it disables the colliders, and
		/// restored by ClosedWindowReaction.
		/// </summary>
		private bool _colliderFurrScreenIsActiveBack4Window = false;
		private bool _colliderRedFrameOutsideIsActiveBack4Window = false;
		/// <summary>
		/// Set by SetObjectsPosition depending on which children the current step defines; the
		/// matching fade helpers return early while their flag is false.
		/// </summary>
		private bool _isEnablePositionDataSolche = false;
		private bool _isEnablePositionDataMaskHole = false;
		private bool _isEnablePositionDataRedFrame = false;
		private bool _isEnablePositionDataFinger = false;
		/// <summary>
		/// Lets Update notice the frame on which the finger fade-out animation stops playing.
		/// </summary>
		private bool _isFadeoutingFinger = false;
		private static bool _isContinue = false;
		private MaskHoleType _maskHoleType = MaskHoleType.Square;
		/// <summary>
		/// Static so other code can query it through IsOverRideControll; LoadScene forces it true,
		/// and CheckOverRideControll later recomputes it from the collider states.
		/// </summary>
		private static bool _isOverRideControll = false;

		public static bool IsOverRideControll()
		{
			return _isOverRideControll;
		}

		/// <summary>
		/// Falls back to a SceneRoot on the same GameObject when none was assigned; Setup uses it
		/// to receive the layout text.
		/// </summary>
		protected virtual void Awake()
		{
			if(_sceneRoot == null) _sceneRoot = gameObject.GetComponent<SceneRoot>();
		}

		/// <summary>
		/// Clears the override flag, keeps the sounds when a continued load was requested, and
		/// unloads only bundles whose names are still non-empty.
		/// </summary>
		protected virtual void OnDestroy()
		{
			_isOverRideControll = false;
			if(!_isContinue){
				SoundManager.UnLoadSoundData(_soundLoadInfoList);
				_soundLoadInfoList = null;
			}
			if(!string.IsNullOrEmpty(_assetbundleNamePositionDataPrefab)) AssetBundleManager.UnloadAssetBundle(_assetbundleNamePositionDataPrefab);
			if(!string.IsNullOrEmpty(_assetbundleNameProgramText)) AssetBundleManager.UnloadAssetBundle(programTextAssetBundleName);
			if(!string.IsNullOrEmpty(_assetbundleNameLayoutText)) AssetBundleManager.UnloadAssetBundle(layoutTextAssetBundleName);
			// Must come after the unload check above, since the next instance reads _isContinued
			// to decide whether to load the sounds again.
			_isContinued = _isContinue;
		}

		/// <summary>
		/// Nothing happens until setup is complete. UpdateCore runs before the touch flag is
		/// cleared, so a subclass sees each touch during exactly one frame.
		/// </summary>
		protected virtual void Update()
		{
			/////// 初期化

			if(!IsSetuped()) return;

			/////// ステップ進行

			if(_active) UpdateCore();

			/////// 入力リセット

			_tutorialSceneClass._isTouched = false;

			/////// Finger

			if(_isFadeoutingFinger)
			{
				// Second half of a two-frame check: once the fade-out recorded earlier has stopped
				// playing, the attention marker returns and the touch marker hides.
				if(!IsPlayingFadeoutFinger())
				{
					_tutorialSceneClass._gameObjectTargetAttention.SetActive(true);
					_tutorialSceneClass._gameObjectTargetTouch.SetActive(false);
					_isFadeoutingFinger = false;
				}
			}
			else
			{
				// First half: records that the finger fade-out has begun, so the branch above can
				// react when it ends.
				if(IsPlayingFadeoutFinger())
					_isFadeoutingFinger = true;
			}
		}

		/// <summary>
		/// The mode and continue flag must be stored before the coroutine starts, because
		/// LoadSceneAsync reads both to build asset names and choose the texture and sound loading.
		/// </summary>
		public void LoadScene(bool isContinue = false, int mode = 0)
		{
			_isOverRideControll = true;
			_isContinue = isContinue;
			_mode = mode;
			StartCoroutine(LoadSceneAsync());
		}

		/// <summary>
		/// Contains no waits before its final yield break, so every load request is issued while
		/// StartCoroutine runs; Setup later checks whether each one has finished.
		/// </summary>
		public IEnumerator LoadSceneAsync()
		{
			////// ソルチェのテクスチャロードStart

			_solcheType = BackupData.userInfo.GetSolcheType();
			// The atlas may be returned at once, in which case the callback is invoked directly
			// here; otherwise LoadTextureEndCallback receives it later.
			var atlasSolche = TextureLoader<SolcheLargeTextureLoader>.GetTexture((uint)_solcheType, LoadTextureEndCallback, !_isContinue);
			if (atlasSolche) LoadTextureEndCallback(atlasSolche, (uint)_solcheType);

			////// 次のシーンをバックグラウンドでロード

			GameObject gameObject = new GameObject("sceneLoader");
			// Loads the additive tutorial scene; Setup then finds the object named by
			// tutorialRootObjectName inside it.
			SceneLoader SLScript = gameObject.AddComponent<SceneLoader>();
			SLScript.SetParameter(tutorialSceneName, true);

			////// ジオメトリ生成情報のアセンブリロード

			_assetbundleNamePositionDataPrefab = posPrefabFolder + GetModeName().ToLower();
			// When the bundle is absent, an empty GameObject is assigned as the prefab so
			// IsSetuped does not wait on it, and the name is cleared so OnDestroy skips the
			// unload.
			if(AssetBundleManager.ContainsAssetBundle(_assetbundleNamePositionDataPrefab))
			{
				AssetBundleManager.StartLoadingAssetBundle(_assetbundleNamePositionDataPrefab);
			}
			else
			{
				Evlalin.Debug.Log("[TutorialRoot] SetupError (not found " + _assetbundleNamePositionDataPrefab + " )");
				_gameObjectPositionDataPrefab = new GameObject();
				_assetbundleNamePositionDataPrefab = string.Empty;
			}
			
			////// テキスト情報のアセンブリロード

			_assetbundleNameProgramText = programTextDataFolder + GetModeName().ToLower() + programTextDataNameFooter;
			// Checks the fixed program-text bundle; when it is absent, clearing the per-mode name
			// lets setup finish without program text.
			if(AssetBundleManager.ContainsAssetBundle(programTextAssetBundleName))
			{
				AssetBundleManager.StartLoadingAssetBundle(programTextAssetBundleName);
			}
			else
			{
				Evlalin.Debug.Log("[TutorialRoot] SetupError (not found assets/resources/programtext )");
				_assetbundleNameProgramText = string.Empty;
			}

			////// レイアウトテキスト情報のアセンブリロード

			_assetbundleNameLayoutText = layoutTextDataFolder + GetModeName().ToLower() + layoutTextDataNameFooter;
			// Same rule as the program text: when the layout bundle is missing, the tutorial
			// proceeds without layout text.
			if(AssetBundleManager.ContainsAssetBundle(layoutTextAssetBundleName))
			{
				AssetBundleManager.StartLoadingAssetBundle(layoutTextAssetBundleName);
			}
			else
			{
				Evlalin.Debug.Log("[TutorialRoot]  (not found assets/resources/layouttext )");
				_assetbundleNameLayoutText = string.Empty;
			}

			////// 効果音ロードStart

			if(!_isContinued)
			{
				SoundManager.LoadInfoListMaker listMaker = new SoundManager.LoadInfoListMaker();
				listMaker.Add("SE_DUNGEON_TUTORIAL_SOLCHE_ENTRY", true);
				listMaker.Add("SE_DUNGEON_TUTORIAL_FEED_PAGE", true);
				listMaker.Add("ME_DUNGEON_TUTORIAL_PROGRESS", true);
				_soundLoadInfoList = listMaker.GetAndFix();
				SoundManager.LoadSoundData(_soundLoadInfoList);
			}
			yield break;
		}

		/// <summary>
		/// tableID is not used; storing the atlas is what lets Setup build the 2D objects.
		/// </summary>
		public void LoadTextureEndCallback(UIAtlas atlas, uint tableID)
		{
			_atlasSolche = atlas;
		}

		/// <summary>
		/// Program text counts as ready only once the ProgramText component exists, not merely its
		/// asset; layout text counts as ready once its asset is loaded.
		/// </summary>
		public bool IsSetuped()
		{
			if(_tutorialObj == null) return false;
			if(_tutorialSceneClass == null) return false;
			if(_gameObjectPositionDataPrefab == null) return false;
			if(!string.IsNullOrEmpty(_assetbundleNameProgramText) && _programText == null) return false;
			if(!string.IsNullOrEmpty(_assetbundleNameLayoutText) && _layoutTextAsset == null) return false;
			if(!_isLoadedSound) return false;
			return true;
		}


		/// <summary>
		/// Meant to be called repeatedly until it returns true. Each block is guarded so later
		/// calls only do the work that is still missing.
		/// </summary>
		public bool Setup(bool tutorialColliderIsActive = true)
		{
			///// チュートリアルのルートを探す

			_tutorialObj = GameObject.Find(tutorialRootObjectName);

			///// ジオメトリ生成情報のプレハブを取得

			if(!_gameObjectPositionDataPrefab)
			{
				string assetPath = null;
				// Returns null while the bundle is still loading, leaving the prefab null so that
				// a later call tries again.
				LoadedAssetBundle assetBundle = AssetBundleManager.GetLoadedAssetBundle(_assetbundleNamePositionDataPrefab, out assetPath);
				if(assetBundle != null) _gameObjectPositionDataPrefab = assetBundle.GetAssetBundle().LoadAsset<GameObject>(GetModeName());
			}

			///// テキスト情報のテキストデータを取得

			if(!_programText && !string.IsNullOrEmpty(_assetbundleNameProgramText))
			{
				string assetPath = null;
				LoadedAssetBundle assetBundle = AssetBundleManager.GetLoadedAssetBundle(programTextAssetBundleName, out assetPath);
				if(assetBundle != null)
				{
					// The asset path uses the mode name without lowercasing. If the asset is
					// missing, the bundle is unloaded and the name cleared so the tutorial runs
					// without text.
					_programTextAsset = Game.Utility.Asset.Load<TextAsset>(programTextAssetBundleName, "programtext/" + GetModeName() + programTextDataNameFooter, ".bytes", out assetPath);
					if(_programTextAsset == null)
					{
						// テキストが取得できなかったのでテキストなしで進める
						AssetBundleManager.UnloadAssetBundle(programTextAssetBundleName);
						_assetbundleNameProgramText = string.Empty;
					}
				}
			}

			///// レイアウトテキスト情報のテキストデータを取得

			if(!_layoutTextAsset && !string.IsNullOrEmpty(_assetbundleNameLayoutText))
			{
				string assetPath = null;
				LoadedAssetBundle assetBundle = AssetBundleManager.GetLoadedAssetBundle(layoutTextAssetBundleName, out assetPath);
				if(assetBundle != null)
				{
					_layoutTextAsset = Game.Utility.Asset.Load<TextAsset>(layoutTextAssetBundleName, "layouttext/" + GetModeName() + layoutTextDataNameFooter, ".csv", out assetPath);
					if(_layoutTextAsset != null)
					{
						// Hands the layout text to the SceneRoot, when one is present, as a
						// one-element array.
						if(_sceneRoot) _sceneRoot.LoadLayoutText(new TextAsset[]{_layoutTextAsset});
					}
					else
					{
						// Clearing the name stops IsSetuped from waiting for layout text that will
						// not arrive.
						_assetbundleNameLayoutText = string.Empty;	// テキストが取得できなかったのでレイアウト生成しない
					}
				}
			}

			///// ２Ｄチュートリアルオブジェクトを生成

			if(_tutorialObj && _gameObjectPositionDataPrefab && _atlasSolche && !_tutorialSceneClass)
			{
				// Runs once: it needs the tutorial root, the prefab and the atlas, and afterwards
				// the non-null scene class keeps this block from running again.
				_tutorialSceneClass = _tutorialObj.GetComponent<TutorialAdditiveScene.Root>();										///// チュートリアルのシーンクラス

				// The prefab copy goes under the tutorial scene root; its children, named by step
				// number, are read by SetObjectsPosition and the Override methods.
				GameObject GOtemp = (GameObject)Instantiate(_gameObjectPositionDataPrefab);
				GOtemp.transform.parent = _tutorialSceneClass.gameObject.transform;
				_gameObjectPositionDataRoot = GOtemp;
				
				///// ウィンドウマネージャの初期化

				_windowManager = _gameObjectPositionDataRoot.GetComponent<WindowManager>();
				// The window manager is optional; without it ShowWindow returns at once.
				if(_windowManager != null)
				{
					// ここでウィンドウマネージャの初期化とウィンドウのプレファブを登録します
					_windowManager._sceneRoot = gameObject.GetComponent<UIRoot>();
					_windowManager._reactionTarget = gameObject;
					// The manager calls back by this method name on this GameObject, so renaming
					// ClosedWindowReaction breaks closing windows.
					_windowManager._closeReactionFunctionName = "ClosedWindowReaction";
					_windowManager.Initialize(null);
				}
				
				///// ソルチェのテクスチャをセット

				_tutorialSceneClass._spriteSolcheS.atlas = _atlasSolche;											///// ソルチェの画像

				///// コライダをアクティブ状態にする

				SetAllBarrierColliderActive(tutorialColliderIsActive);
			}

			///// プログラムテキストを取得

			if(!string.IsNullOrEmpty(_assetbundleNameProgramText) && _programTextAsset && _tutorialObj && !_programText)
			{
				// Added only after both the tutorial root and the text asset exist; this component
				// is what IsSetuped waits for.
				_programText = _tutorialObj.AddComponent<ProgramText>();
				_programText._asset = _programTextAsset;
				_programText.Load(_programTextAsset);
			}

			///// 効果音ロードEnd

			if(!_isLoadedSound)
			{
				// Sounds count as loaded once SoundManager reports no high-priority loading, which
				// also covers continued runs that started no load.
				if(!SoundManager.IsLoadingPriorityHight())
				{
					_isLoadedSound = true;
				}
			}
			return IsSetuped();
		}

		public void SetCallbackAdvancedStep(AdvancedStepCallback callback)
		{
			_callbackAdvancedStep = callback;
		}
		
		/// <summary>
		/// Needs setup to have succeeded, since it touches the scene class. Enabling all colliders
		/// also sets the override flag, and resetting to -1 before advancing makes the callback
		/// report step 0.
		/// </summary>
		public void StartTutorial()
		{
			_active = true;
			
			///// インプットリセット

			_tutorialSceneClass._isTouched = false;
			
			///// コライダを有効にする

			SetAllBarrierColliderActive(true);

			_step = stepBeforeStart;
			AdvanceStep();
		}
		
		/// <summary>
		/// Each call adds one to the step, e.g. two calls after StartTutorial report steps 1 and 2;
		/// calls made before StartTutorial are ignored.
		/// </summary>
		public void AdvanceStep()
		{
			if(!_active) return;
			
			_step++;
			if(_callbackAdvancedStep != null) _callbackAdvancedStep(_mode, _step);
		}

		protected abstract string GetModeName();
		protected abstract void UpdateCore();
		
		/// <summary>
		/// Restores the collider states saved by ShowWindow, then recomputes the override flag.
		/// </summary>
		public void ClosedWindowReaction()			///// ウインドウが閉じた時の処理
		{
			_windowIsActive = false;

			SetSkipButtonActive(_colliderFurrScreenIsActiveBack4Window);

			foreach(BoxCollider bc in _tutorialSceneClass._boxColliderRedframeOuts)
				bc.enabled = _colliderRedFrameOutsideIsActiveBack4Window;
			CheckOverRideControll();
		}
		
		protected int GetMode(){
			return _mode;
		}
		
		protected int GetStep(){
			return _step;
		}
		
		/// <summary>
		/// Plays the page sound on every call while the flag is set, so calling it twice in one
		/// frame plays it twice.
		/// </summary>
		protected bool IsTouched()				///// 入力があったか調べる
		{
			if(_tutorialSceneClass._isTouched) SoundManager.PlaySE("SE_DUNGEON_TUTORIAL_FEED_PAGE");
			return _tutorialSceneClass._isTouched;
		}

		protected bool WindowIsActive()				///// ウィンドウがアクティブ状態か調べる
		{
			return _windowIsActive;
		}

		///// for Change Object/////

		protected void SetSolchePositionType(SolchePositionType solchePositionType)
		{
			///// ソルチェの位置タイプを設定

			_solchePositionType = solchePositionType;

			// SmallStep shows the step panel and SmallSymple hides it; both make the character
			// visible.
			switch(_solchePositionType)
			{
				case SolchePositionType.SmallSymple:
					SetActiveSolcheSmallStep(false);
					_tutorialSceneClass._gameObjectSolcheS.SetActive(true);
					break;
				case SolchePositionType.SmallStep:
					SetActiveSolcheSmallStep(true);
					_tutorialSceneClass._gameObjectSolcheS.SetActive(true);
					break;
			}
		}

		/// <summary>
		/// Moves the speech balloon to y -2 when the step panel is shown and to y +26 when it is
		/// hidden, keeping x and z.
		/// </summary>
		private void SetActiveSolcheSmallStep(bool active)
		{
			Vector3 localPosition = _tutorialSceneClass._gameObjectBalloonS.transform.localPosition;
			if(active)
			{
				_tutorialSceneClass._gameObjectStep.SetActive(true);
				localPosition.y = -2f;
			}
			else
			{
				_tutorialSceneClass._gameObjectStep.SetActive(false);
				localPosition.y = +26f;
			}
			_tutorialSceneClass._gameObjectBalloonS.transform.localPosition = localPosition;
		}

		///// for 2Dチュートリアル/////

		protected void SetSolcheText(uint textID)
		{
			if(_programText == null)	return;

			string text = _programText.GetText(textID);
			// A text whose GetIndentionCount is zero goes to the first balloon label, any other
			// text to the second, and only the label used stays visible.
			if(Evlalin.Utility.GetIndentionCount(text) == 0)
			{
				_tutorialSceneClass._labelBalloonS_1.text = text;	///// ソルチェの吹き出し
				_tutorialSceneClass._labelBalloonS_1.gameObject.SetActive(true);
				_tutorialSceneClass._labelBalloonS_2.gameObject.SetActive(false);
			}
			else
			{
				_tutorialSceneClass._labelBalloonS_2.text = text;	///// ソルチェの吹き出し
				_tutorialSceneClass._labelBalloonS_1.gameObject.SetActive(false);
				_tutorialSceneClass._labelBalloonS_2.gameObject.SetActive(true);
			}
		}
		
		public void SetSolcheSmallStepMax(int solcheTextStepMax)
		{
			_tutorialSceneClass._labelSolcheSStepTotal.text = solcheTextStepMax.ToString();	///// ソルチェのセリフステップ数
		}
		
		/// <summary>
		/// The step number is written even without program text; the title is set only when text is
		/// loaded.
		/// </summary>
		public void SetSolcheSmallStep(int solcheTextStep, uint textID)
		{		
			_tutorialSceneClass._labelSolcheSStepNow.text = solcheTextStep.ToString();	///// ソルチェのセリフステップNO

			if(_programText == null)	return;
			_tutorialSceneClass._labelSolcheSStepTitle.text = _programText.GetText(textID);	///// ソルチェのセリフステップタイトル
		}

		/// <summary>
		/// Starts the step tween with the progress sound; IsPlaySolcheSmallStep lets a subclass
		/// wait for the tween to finish.
		/// </summary>
		public void PlaySolcheSmallStepAnimation()
		{
			_tutorialSceneClass._tweenSolcheSStep.Play();
			SoundManager.PlaySE("ME_DUNGEON_TUTORIAL_PROGRESS");
		}

		public bool IsPlaySolcheSmallStep()
		{
			return _tutorialSceneClass._tweenSolcheSStep.IsPlaying();
		}

		protected void SetSolcheEmotionType(SolcheEmotionType solcheEmotinoType)
		{
			// Maps the five emotions, in enum order, to sprite names Solche_00 through Solche_04.
			switch(solcheEmotinoType)
			{
				case SolcheEmotionType.Normal:							///// ソルチェの表情
					_tutorialSceneClass._spriteSolcheS.spriteName = "Solche_00";
					break;
				case SolcheEmotionType.Smile:							///// ソルチェの表情
					_tutorialSceneClass._spriteSolcheS.spriteName = "Solche_01";
					break;
				case SolcheEmotionType.Vaunt:							///// ソルチェの表情
					_tutorialSceneClass._spriteSolcheS.spriteName = "Solche_02";
					break;
				case SolcheEmotionType.Surprise:						///// ソルチェの表情
					_tutorialSceneClass._spriteSolcheS.spriteName = "Solche_03";
					break;
				case SolcheEmotionType.Trouble:							///// ソルチェの表情
					_tutorialSceneClass._spriteSolcheS.spriteName = "Solche_04";
					break;
			}
		}

		protected void SetMaskHoleType(MaskHoleType maskHoleType)
		{
		}

		/// <summary>
		/// Changing any collider goes through CheckOverRideControll so that the static override
		/// flag matches the collider states.
		/// </summary>
		protected void SetSkipButtonActive(bool active)				///// スキップボタンのコライダ
		{
			SetColliderCore(ColliderType.FullScreen, active);
			CheckOverRideControll();
		}

		protected void SetRedFrameOutsideColliderActive(bool active)	///// 赤枠外側のコライダ
		{
			SetColliderCore(ColliderType.RedFrame, active);
			CheckOverRideControll();
		}

		protected void SetAllBarrierColliderActive(bool active)				///// バリアのコライダすべて
		{
			// Walks the enum values below Max, which are FullScreen and RedFrame.
			for(int i=0;i<(int)ColliderType.Max;i++) SetColliderCore((ColliderType)i, active);
			CheckOverRideControll();
		}

		///// for ジオメトリ生成情報 /////

		private void OverrideGameObjectPosition(uint StepNum, string goName, GameObject overrideObject)
		{
			// Step children are named by the decimal step number, e.g. step 3 looks up a child
			// named "3"; a missing step is logged, while a missing named child is silently
			// skipped.
			Transform stepTransform = _gameObjectPositionDataRoot.transform.FindChild(StepNum.ToString());
			if(stepTransform == null)
			{
				Evlalin.Debug.Log("[TutorialRoot] " + StepNum.ToString() + " Step Object is not found.");
				return;
			}

			var stepObject = stepTransform.gameObject;
			
			Transform childTransform = stepObject.transform.FindChild(goName);
			
			// Only the local position is copied, so this takes effect when SetObjectsPosition is
			// later called for that step.
			if(childTransform != null) childTransform.localPosition = overrideObject.transform.localPosition;
		}
		
		protected void OverrideSolchePosition(uint StepNum, GameObject overrideObject){
			OverrideGameObjectPosition(StepNum, "Solche", overrideObject);
		}
		
		protected void OverrideMaskPosition(uint StepNum, GameObject overrideObject){
			OverrideGameObjectPosition(StepNum, "Mask", overrideObject);
		}
		
		protected void OverrideRedFramePosition(uint StepNum, GameObject overrideObject){
			OverrideGameObjectPosition(StepNum, "Redframe", overrideObject);
		}

		/// <summary>
		/// Reads the Mask, Solche and Redframe children of the step object. Their presence resets
		/// the enable flags each call, which decides whether the fade helpers act for this step.
		/// </summary>
		protected void SetObjectsPosition(uint StepNum)				///// ジオメトリ生成情報を配置する
		{
			var stepTransform = _gameObjectPositionDataRoot.transform.FindChild(StepNum.ToString());
			if(stepTransform == null)
			{
				Evlalin.Debug.Log("[TutorialRoot] " + StepNum.ToString() + " Step Object is not found.");
				return;
			}

			var stepObject = stepTransform.gameObject;
			
			Transform maskTransform = stepObject.transform.FindChild("Mask");
			Transform solcheTransform = stepObject.transform.FindChild("Solche");
			Transform redframeTransform = stepObject.transform.FindChild("Redframe");
			
			/// MaskHole
			_isEnablePositionDataMaskHole = maskTransform != null ? true : false;
			if(_isEnablePositionDataMaskHole)
			{
				var maskObject = maskTransform.gameObject;
				var maskWidget = maskObject.GetComponent<UIWidget>();
				switch(_maskHoleType)
				{
					case MaskHoleType.Square:
						_tutorialSceneClass._gameObjectMaskHoleSquare.transform.localPosition = maskObject.transform.localPosition;
						// The widget's size is truncated to whole units before it is applied to
						// the square mask hole.
						if(maskWidget != null)_tutorialSceneClass._gameObjectMaskHoleSquare.GetComponent<UIWidget>().SetDimensions((int)maskWidget.localSize.x,(int)maskWidget.localSize.y);	
						break;
					case MaskHoleType.Circle:
						break;
					default: break;
				}
			}
			
			/// 入力対象
			_isEnablePositionDataSolche = solcheTransform != null ? true : false;
			if(_isEnablePositionDataSolche)
			{
				var solcheObject = solcheTransform.gameObject;
				_tutorialSceneClass._gameObjectSolcheS.transform.localPosition = solcheObject.transform.localPosition; /// ソルチェ
			}
			
			_isEnablePositionDataRedFrame = redframeTransform != null ? true : false;
			if(_isEnablePositionDataRedFrame)
			{
				var redframeObject = redframeTransform.gameObject;
				var redframeWidget = redframeObject.GetComponent<UIWidget>();
				_tutorialSceneClass._gameObjectTargetRedframe.transform.localPosition = redframeObject.transform.localPosition;	/// 対象
				if(redframeWidget != null)_tutorialSceneClass._spriteTargetRedframe.SetDimensions((int)redframeWidget.localSize.x,(int)redframeWidget.localSize.y);
				
				/// 指の位置
				Transform fingerTransForm = redframeTransform.FindChild("Finger");
				// The finger flag is recomputed only inside this Redframe branch, because Finger
				// is looked up as a child of Redframe.
				_isEnablePositionDataFinger = fingerTransForm != null ? true : false;
				if(_isEnablePositionDataFinger)
				{
					var fingerObject = fingerTransForm.gameObject;
					var fingerWidget = fingerObject.GetComponent<UIWidget>();
					// Finger is nested under Redframe, so its offsets are added, e.g. a Redframe
					// at (100,50) and a Finger at (20,-30) give (120,20).
					_tutorialSceneClass._gameObjectTargetFinger.transform.localPosition = redframeObject.transform.localPosition + fingerObject.transform.localPosition;
					if(fingerWidget != null)
					{
						_tutorialSceneClass._gameObjectTargetFinger.GetComponent<UIWidget>().SetDimensions((int)fingerWidget.localSize.x,(int)fingerWidget.localSize.y);
						_tutorialSceneClass._gameObjectTargetFinger.transform.localScale = fingerWidget.transform.localScale;
					}
				}
			}
		}

		/// <summary>
		/// Shows window 0, fills it in when it is a common tutorial window, then saves and disables
		/// the colliders beneath it so that only the window takes input.
		/// </summary>
		protected void ShowWindow(uint StepNum)			///// ウィンドウ表示
		{
			if(_windowManager == null) return;
			
			_windowIsActive = true;							///// ウィンドウをアクティブにする

			var window = _windowManager.ShowWindow(0);
			var windowCommonTutorial = window as WindowTutorialCommon;

			if(windowCommonTutorial != null) windowCommonTutorial.SetContent(StepNum, _atlasSolche);

			/// ウィンドウの下にある物のコライダ設定

			_colliderFurrScreenIsActiveBack4Window = _tutorialSceneClass._boxColliderSkip.enabled;
			SetSkipButtonActive(false);

			foreach(BoxCollider bc in _tutorialSceneClass._boxColliderRedframeOuts)
			{
				// The saved value is overwritten on each pass, so it ends up as the state of the
				// last collider in the list, or keeps its old value when the list is empty.
				_colliderRedFrameOutsideIsActiveBack4Window = bc.enabled;
				bc.enabled = false;
			}
		}

		///// for Playアニメーション /////

		protected void FadeInSolche()
		{
			// Returns early when the current step defines no Solche child; the entry sound plays
			// only when the animation starts.
			if(!_isEnablePositionDataSolche) return;		/// 入力対象が未設定の時は出来ない
			_tutorialSceneClass._animatorSolcheS.Play("Solche_S_In");	///// ソルチェのフェードイン_S
			SoundManager.PlaySE("SE_DUNGEON_TUTORIAL_SOLCHE_ENTRY");
		}

		protected void FadeOutSolche()
		{
			if(!_isEnablePositionDataSolche) return;		/// 入力対象が未設定の時は出来ない
			_tutorialSceneClass._animatorSolcheS.Play("Solche_S_Out");	///// ソルチェのフェードアウト_S
		}

		protected bool IsPlayingSolche()
		{
			// Reports true while either the fade-in or the fade-out state is playing, so a
			// subclass can wait for both directions.
			if(Evlalin.Utility.AnimatorIsPlaying(_tutorialSceneClass._animatorSolcheS, "Solche_S_In")) return true;		/// ソルチェのフェードイン_S
			if(Evlalin.Utility.AnimatorIsPlaying(_tutorialSceneClass._animatorSolcheS, "Solche_S_Out")) return true;		/// ソルチェのフェードアウト_S
			return false;
		}

		protected void FadeInMask()
		{
			_tutorialSceneClass._animatorMaskRoot.Play("Redframe_Mask_In");				///// 赤枠のマスクのフェードイン
		}
		protected void FadeOutMask()
		{
			_tutorialSceneClass._animatorMaskRoot.Play("Redframe_Mask_Hidden");			///// 赤枠のマスクのフェードアウト
		}

		protected bool IsPlayingMask()
		{
			// Only the fade-in is checked; the hidden state is not treated as playing.
			if(Evlalin.Utility.AnimatorIsPlaying(_tutorialSceneClass._animatorMaskRoot, "Redframe_Mask_In")) return true;
			return false;
		}

		protected void WaitMaskHole(bool active)
		{
		}
		
		protected void FadeInMaskHole()
		{
		}
		
		protected void FadeOutMaskHole()
		{
		}
		
		protected bool IsPlayingMaskHole()
		{
			return false;
		}

		protected void FadeInRedFrame()
		{
			if(!_isEnablePositionDataRedFrame) return;		/// 入力対象が未設定の時は出来ない
			_tutorialSceneClass._animatorTargetRedframe.Play("Redframe_Frame_In");		///// 赤枠のフェードイン
			// The red frame fade-in also shows the square mask hole, and FadeOutRedFrame hides it
			// again.
			_tutorialSceneClass._gameObjectMaskHoleSquare.SetActive(true);
		}
		protected void FadeOutRedFrame()
		{
			if(!_isEnablePositionDataRedFrame) return;		/// 入力対象が未設定の時は出来ない
			_tutorialSceneClass._animatorTargetRedframe.Play("Redframe_Frame_Out");		///// 赤枠のフェードアウト
			_tutorialSceneClass._gameObjectMaskHoleSquare.SetActive(false);
		}

		protected bool IsPlayingRedFrame()
		{
			if(Evlalin.Utility.AnimatorIsPlaying(_tutorialSceneClass._animatorTargetRedframe, "Redframe_Frame_In")) return true;	/// 赤枠のフェードイン
			if(Evlalin.Utility.AnimatorIsPlaying(_tutorialSceneClass._animatorTargetRedframe, "Redframe_Frame_Out")) return true;	/// 赤枠のフェードアウト
			return false;
		}

		/// <summary>
		/// Swaps the attention marker for the touch marker and clears the fade-out flag, so Update
		/// starts tracking the next fade-out afresh.
		/// </summary>
		protected void FadeInFinger()
		{
			if(!_isEnablePositionDataFinger) return;		/// 入力対象が未設定の時は出来ない
			_tutorialSceneClass._gameObjectTargetAttention.SetActive(false);
			_tutorialSceneClass._gameObjectTargetTouch.SetActive(true);
			_isFadeoutingFinger = false;
			_tutorialSceneClass._animatorTargetFinger.Play("Redframe_Finger_In");		///// 指 フェードイン
		}
		protected void FadeOutFinger()
		{
			if(!_isEnablePositionDataFinger) return;		/// 入力対象が未設定の時は出来ない
			_tutorialSceneClass._animatorTargetFinger.Play("Redframe_Finger_Out");		///// 指 フェードアウト
		}

		protected bool IsPlayingFinger()
		{
			if(Evlalin.Utility.AnimatorIsPlaying(_tutorialSceneClass._animatorTargetFinger, "Redframe_Finger_In")) return true;		/// 指 フェードイン
			if(Evlalin.Utility.AnimatorIsPlaying(_tutorialSceneClass._animatorTargetFinger, "Redframe_Finger_Out")) return true;	/// 指 フェードアウト
			return false;
		}

		/// <summary>
		/// Update polls this every frame to restore the attention marker after the finger fades
		/// out.
		/// </summary>
		public bool IsPlayingFadeoutFinger()						///// 指がフェードアウト中かどうか
		{
			if(Evlalin.Utility.AnimatorIsPlaying(_tutorialSceneClass._animatorTargetFinger, "Redframe_Finger_Out")) return true;	/// 指 フェードアウト
			return false;
		}

		protected void FadeInTouchMark()
		{
			_tutorialSceneClass._animatorTouchMark.Play("Touch_Mark_In");	///// フェードイン
		}
		protected void FadeOutTouchMark()
		{
			_tutorialSceneClass._animatorTouchMark.Play("Touch_Mark_Out");	///// フェードアウト

		}

		protected bool IsPlayingTouchMark()
		{
			if(Evlalin.Utility.AnimatorIsPlaying(_tutorialSceneClass._animatorTouchMark, "Touch_Mark_In")) return true;		/// フェードイン
			if(Evlalin.Utility.AnimatorIsPlaying(_tutorialSceneClass._animatorTouchMark, "Touch_Mark_Out")) return true;	/// フェードアウト
			return false;
		}

		/// <summary>
		/// Max serves as the count for the loop in SetAllBarrierColliderActive, so new collider
		/// kinds must be added before it.
		/// </summary>
		public enum ColliderType{
			FullScreen,
			RedFrame,
			Max,
		}
		
		/// <summary>
		/// RedFrame toggles every collider in the outside list together, and FullScreen toggles the
		/// skip collider.
		/// </summary>
		private void SetColliderCore(ColliderType type, bool active)
		{
			switch(type)
			{
				case ColliderType.RedFrame:
					foreach(BoxCollider bc in _tutorialSceneClass._boxColliderRedframeOuts)
					{
						bc.enabled = active;
					}
					break;
				case ColliderType.FullScreen:
					_tutorialSceneClass._boxColliderSkip.enabled = active;
					break;
				default: break;
			}
		}

		/// <summary>
		/// The flag is true when the skip collider or any red-frame-outside collider is enabled,
		/// and false only when all of them are disabled.
		/// </summary>
		private void CheckOverRideControll()
		{
			bool willBreak = false;
			willBreak |= _tutorialSceneClass._boxColliderSkip.enabled;
			foreach(BoxCollider box in _tutorialSceneClass._boxColliderRedframeOuts)
			{
				willBreak |= box.enabled;
			}
			_isOverRideControll = willBreak;
		}

		///// for Enum

		public enum SolchePositionType
		{
			SmallSymple,
			SmallStep,
		}

		public enum SolcheEmotionType
		{
			Normal,		/// 通常
			Smile,		/// 笑顔
			Vaunt,		/// ドヤ顔
			Surprise,	/// おどろき
			Trouble,	/// はてな
		}

		public enum MaskHoleType
		{
			Circle,
			Square,
		}

		///// 進行コールバック
				
		public delegate void AdvancedStepCallback(int mode, int step);
	}
}
