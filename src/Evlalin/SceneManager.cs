/*
 * Keeps a singleton stack of scenes as a doubly linked chain of SceneNode objects, rooted at
 * ApplicationScene, with _currentNode as the top. LoadNewScene pushes a node, ChangeScene replaces
 * the top, ReleaseRequest pops, and the BackSceneStack, BackSceneStackByName and AddSceneforStack
 * methods splice nodes in or out below the top without moving it. Each request that reaches
 * ChangeStart fades out BGM and SE, then builds a "fadeController" GameObject whose
 * SceneChangeFade targets the new top scene. While that fade is held, the push, replace,
 * base-level and insert requests return without doing anything. SceneChangeInternal loads the top
 * scene. A helper MonoBehaviour fills the scene-to-BGM table from a CSV in an asset bundle.
 */
namespace Evlalin
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.SceneManagement;

	public class SceneManager
	{
		#region (private)メンバ変数
		/// <summary>
		/// Root of the chain, made once in the constructor and never reassigned, so
		/// IsExistSceneInStack always starts its walk here.
		/// </summary>
		private SceneNode _sceneNode;					// シーン管理用変数。シーン遷移前に現在の状態を退避するに利用します
		/// <summary>
		/// Top of the stack; every transition moves this first, and ChangeStart then reads its name
		/// as the fade target and the BGM lookup key.
		/// </summary>
		private SceneNode _currentNode;					// 現在のシーンノード
		/// <summary>
		/// Only SetSceneChangeFade changes this; ChangeStart uses its own bFadeFlg parameter, not
		/// this flag.
		/// </summary>
		private bool _isFade = false;					// フェードイン・アウトの種類をフラグで切り替える
		/// <summary>
		/// ChangeStart sets this back to false on each transition; only SetSceneFadeInStart sets it
		/// to true.
		/// </summary>
		private bool _isSceneFadeInStart = false;		// シーンのフェードインが開始されたかどうか

		private const string applicationScene = "ApplicationScene";
		private const float bgmFadeTime = 0.2f;

		private SceneLoader _sceneLoader;

		/// <summary>
		/// The root menu flags are plain storage here; no method in this class reads them.
		/// </summary>
		private bool _loadedRootMenu;					// ルートメニューがロードされているかどうか
		private bool _rsvRootMenuRelease;				// ルートメニューの解放予約

		/// <summary>
		/// A value of 0 means "use FadeController.GetDefaultFadeTime()" in BGMFadeOut and
		/// SEFadeOut; ChangeStart does not reset it, so it stays in effect until ClearFadeOutTime
		/// is called.
		/// </summary>
		private float _timeNextFadeOut;					// 次のシーン遷移でのフェードアウト時間
		private float _timeNextFadeIn;					// 次のシーン遷移でのフェードイン時間

		/// <summary>
		/// One-shot: ChangeStart copies it into the fade and then sets it back to false.
		/// </summary>
		private bool _isDispTIPS;						// 次のシーン遷移でTIPS表示を行うかどうか
		/// <summary>
		/// One-shot: SEFadeOut clears it as soon as it is used, so each SE fade needs a new
		/// SetFadeoutSE(true).
		/// </summary>
		private bool _isFadeoutSEAuto;					// シーン遷移時にSEをフェードアウトするかどうか

		// 現在のシーンで読み込んだサウンドのリストです
		private SoundLoadInfoList _soundListCurrentScene = null;

		// シーン遷移中のフェード変数
		private SceneChangeFade _sceneChangeFade = null;

		private UnityEngine.GameObject _objLoading;
		private LoadingAdditiveScene.Root _loadingClass;

		private UnityEngine.GameObject _objRsvDisposeFade;

		private bool _skipDisableForceFrameRate = false;		// 強制フレームレートの解除をスキップする

		/// <summary>
		/// One-shot like _isDispTIPS; ChangeStart sets it back to black after copying it.
		/// </summary>
		private Color _fadeColor = Color.black;			// 次のシーン遷移でのフェード色
		private bool _isChangeBGMAuto = true;			// シーン遷移時のBGM自動変更

		// シーン名ーＢＧＭの連想配列
		private Dictionary<string, string> _SceneBGMDictionary = new Dictionary<string, string>();

		private bool _showLoading = true;				// ローディングを表示するかどうか
	#endregion

		/************************************************************/
		// コンストラクタ.
		private SceneManager()
		{
			// The root has no parent, so IsBaseLevel is false for it and true for its direct
			// children.
			_sceneNode = new SceneNode(applicationScene);
			_currentNode = _sceneNode;

			_isFade = false;
		}

		/// <summary>
		/// Created eagerly in the static initializer; because the constructor is private,
		/// GetInstance is the only way to reach the object.
		/// </summary>
		private static SceneManager _sceneManager = new SceneManager();		// 実体（クラス内部からのみアクセス可能）
		
		/// <summary>
		/// シーンマネージャー取得
		/// </summary>
		public static SceneManager GetInstance()
		{
			return _sceneManager;
		}

		/// <summary>
		/// 現在のシーン名を取得する
		/// </summary>
		/// <returns></returns>
		public string GetCurrentSceneName()
		{
			return _currentNode._sceneName;
		}

		/// <summary>
		/// シーンのフェードインが開始されたかどうかを取得
		/// </summary>
		public bool IsSceneFadeInStart()
		{
			return _isSceneFadeInStart;
		}

		/// <summary>
		/// シーンのフェードインが開始されたかどうかを設定
		/// </summary>
		public void SetSceneFadeInStart()
		{
			_isSceneFadeInStart = true;
		}

		/// <summary>
		/// シーン遷移後にフェードインするかどうか
		/// </summary>
		/// <param name="flg">true: フェードイン / false: 即時</param>
		public void SetSceneChangeFade(bool flg)
		{
			_isFade = flg;
		}

		/// <summary>
		/// シーン遷移後にフェードインするかどうか
		/// </summary>
		public bool IsSceneChangeFade()
		{
			return _isFade;
		}

		/// <summary>
		/// シーンのロードが完了したかどうか
		/// </summary>
		public bool IsLoadLevelEnd()
		{
			// While no loader is held, the load counts as finished.
			if (_sceneLoader == null)
			{
				return true;				// シーンロードを行っていない時はtrueを返す
			}
			return GetInstance()._sceneLoader.IsLoadEnd();
		}



		// ルートメニュー以下は、特別な処理を行っています

		/// <summary>
		/// ルートメニューがロードされているかどうか
		/// </summary>
		public bool IsRootMenuLoaded()
		{
			return _loadedRootMenu;
		}

		/// <summary>
		/// ルートメニューがロードされているかどうかを設定
		/// </summary>
		public void SetRootMenuLoaded(bool flg)
		{
			_loadedRootMenu = flg;
		}

		/// <summary>
		/// ルートメニューの解放予約があるかどうか
		/// </summary>
		public bool IsRootMenuReleaseReserve()
		{
			return _rsvRootMenuRelease;
		}

		/// <summary>
		/// ルートメニュー解放予約状態の設定
		/// </summary>
		public void SetRootMenuReleaseReserve(bool flg)
		{
			_rsvRootMenuRelease = flg;
		}



		/// <summary>
		/// 次のシーン遷移でのフェードアウト時間の取得
		/// </summary>
		public float GetNextFadeOutTime()
		{
			return _timeNextFadeOut;
		}

		/// <summary>
		/// 次のシーン遷移でのフェードアウト時間の設定
		/// </summary>
		public void SetNextFadeOutTime(float time)
		{
			_timeNextFadeOut = time;
		}

		/// <summary>
		/// フェードアウト時間のクリア
		/// </summary>
		public void ClearFadeOutTime()
		{
			_timeNextFadeOut = 0f;
		}

		/// <summary>
		/// 次のシーン遷移でのフェードイン時間の取得
		/// </summary>
		public float GetNextFadeInTime()
		{
			return _timeNextFadeIn;
		}

		/// <summary>
		/// 次のシーン遷移でのフェードイン時間の設定
		/// </summary>
		public void SetNextFadeInTime(float time)
		{
			_timeNextFadeIn = time;
		}

		/// <summary>
		/// 次のシーン遷移でのフェード色を設定する
		/// </summary>
		public void SetNextFadeColor(Color color)
		{
			_fadeColor = color;
		}

		/// <summary>
		/// 次のシーン遷移でTIPS表示を行う
		/// </summary>
		public void SetNextLoadingTypeTIPS()
		{
			_isDispTIPS = true;
		}

		/// <summary>
		/// フェードイン時間のクリア
		/// </summary>
		public void ClearFadeInTime()
		{
			_timeNextFadeIn = 0f;
		}

		/// <summary>
		/// 予約していたフェード解除を実行する
		/// </summary>
		public void DestroyRservedDisposeFade()
		{
			if (_objRsvDisposeFade != null)
			{
				// This destroys the fade object that BackToLoginScene detached from
				// _sceneChangeFade.
				Object.Destroy(_objRsvDisposeFade);
			}
		}

		/// <summary>
		/// 次のシーンで使用するサウンドを設定します
		/// </summary>
		/// <param name="set">サウンドリスト</param>
		public void SetSoundLoadInfoList4Load(SoundLoadInfoList set)
		{
			_soundListCurrentScene = set;
		}

		/// <summary>
		/// 遷移中のシーンで使用しているサウンドを取得します
		/// </summary>
		/// <returns>サウンドリスト</returns>
		public SoundLoadInfoList GetSoundLoadInfoList4Release()
		{
			return _soundListCurrentScene;
		}

		/// <summary>
		/// 現在のシーンで使用されるBGMを取得
		/// </summary>
		/// <param name="sceneName">シーン名</param>
		/// <returns>サウンドラベル</returns>
		public string GetSceneBGM(string sceneName = null)
		{
			// A null argument means the current top scene; GetSceneBGM() with top "X" returns X's
			// table label, or null if X has no row.
			if (sceneName == null)
			{
				sceneName = _currentNode._sceneName;
			}

			if (sceneName == null || _SceneBGMDictionary.ContainsKey(sceneName) == false)
			{
				return null;
			}
			return _SceneBGMDictionary[sceneName];
		}

		/// <summary>
		/// シーン遷移時のBGM自動変更を設定
		/// </summary>
		/// <param name="set">設定</param>
		public void SetChangeBGMAuto(bool set)
		{
			_isChangeBGMAuto = set;
		}

		/// <summary>
		/// シーン遷移時のBGM自動変更を設定
		/// </summary>
		/// <returns>設定</returns>
		public bool IsChangeBGMAuto()
		{
			return _isChangeBGMAuto;
		}

		/// <summary>
		/// ローディングの初期化が行われているかを要求します
		/// </summary>
		/// <returns>初期化されている場合はtrue</returns>
		public bool IsLoadingInitialize()
		{
			// Unity's overloaded != also treats a destroyed GameObject as null, so this turns
			// false once the loading object is destroyed.
			if (_objLoading != null)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 現在ローディングが表示されているかを要求します
		/// </summary>
		/// <returns>ローディングが表示されている場合はtrue</returns>
		public bool IsShowLoading()
		{
			return _showLoading;
		}

		/// <summary>
		/// ローディングの表示を設定します
		/// </summary>
		/// <param name="flag">ローディングを表示するかどうか</param>
		public void SetShowLoading(bool flag)
		{
			_showLoading = flag;
		}

		/// <summary>
		/// ローディングオブジェクトを設定します
		/// </summary>
		/// <param name="obj">ローディングオブジェクト</param>
		public void SetupLoadingObj(GameObject obj)
		{
			_objLoading = obj;
			// GetComponent returns null when the object lacks the component, which is why
			// BackToLoginScene and ResetParametersForBackToLoginScene null-check _loadingClass.
			_loadingClass = obj.GetComponent<LoadingAdditiveScene.Root>();
		}

		/// <summary>
		/// ローディングオブジェクトのクラスを取得
		/// </summary>
		/// <returns>ローディングクラス</returns>
		public LoadingAdditiveScene.Root GetLoadingClass()
		{
			return _loadingClass;
		}

		/// <summary>
		/// シーン遷移時のSE自動変更を設定
		/// </summary>
		/// <param name="flag">Seを変更する:true/しない:false</param>
		public void SetFadeoutSE(bool flag)
		{
			_isFadeoutSEAuto = flag;
		}

		/// <summary>
		/// シーンの遷移前に呼び出す
		/// </summary>
		public void ScenePreDestroy()
		{
			// Only the root objects of the active scene are visited; each one that carries
			// Game.SceneRoot gets PreDestroy, and the rest are skipped.
			Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
			GameObject[] objs = scene.GetRootGameObjects();

			foreach (GameObject node in objs)
			{
				Game.SceneRoot root = (Game.SceneRoot)node.GetComponent<Game.SceneRoot>();
				if (root == null)
				{
					continue;
				}

				root.PreDestroy();
			}
		}

		/// <summary>
		/// シーンの遷移
		/// </summary>
		public void SceneChangeInternal()
		{
			// ApplicationScene goes straight to Unity's LoadScene, which by default closes the
			// other loaded scenes; every other scene goes through a new "sceneLoader" GameObject
			// that holds a SceneLoader.
			if (_currentNode._sceneName == applicationScene)
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene(_currentNode._sceneName);
				return;
			}

			// GameObject作成
			GameObject loaderObj = new GameObject("sceneLoader");

			SceneLoader loaderClass = loaderObj.AddComponent<SceneLoader>();
			loaderClass.SetParameter(_currentNode._sceneName, false);
		}

		/// <summary>
		/// 新シーン開始リクエスト（現在のシーンの上に積む）
		/// </summary>
		public void LoadNewScene(string sceneName, bool bFadeFlg = true, bool bBgmChangeAuto = true)
		{
			// フェードオブジェクトが存在する場合は遷移しない
			if (_sceneChangeFade != null)
			{
				return;
			}

			// シーン管理変数にスタックする
			SceneNode node = new SceneNode(sceneName);
			// This is a push: for example, App→Home followed by LoadNewScene("Shop") gives
			// App→Home→Shop, with Shop as the current node.
			_currentNode._childNode = node;
			_currentNode._childNode._parentNode = _currentNode;
			_currentNode = node;

			// ChangeStart runs after _currentNode moves, so the fade target and the BGM check use
			// the new scene.
			ChangeStart(bFadeFlg, bBgmChangeAuto);

			// 統計用にログを吐く
			SystemLog.FinishCountSceneStayTime();
			SystemLog.StartCountSceneStayTime(sceneName);
		}

		/// <summary>
		/// 新シーン開始リクエスト（現在のシーンは破棄される）
		/// </summary>
		public void ChangeScene(string sceneName, bool bFadeFlg = true, bool bBgmChangeAuto = true)
		{
			// フェードオブジェクトが存在する場合は遷移しない
			if (_sceneChangeFade != null)
			{
				return;
			}

			// シーン管理変数にスタックする
			SceneNode node = new SceneNode(sceneName);
			// This replaces the top, so the current node must have a parent: for example,
			// App→Home→Shop followed by ChangeScene("Gacha") gives App→Home→Gacha. The old node
			// keeps its own links but can no longer be reached from the root.
			_currentNode = _currentNode._parentNode;
			_currentNode._childNode = node;
			node._parentNode = _currentNode;

			_currentNode = _currentNode._childNode;

			ChangeStart(bFadeFlg, bBgmChangeAuto);

			// 統計用にログを吐く
			SystemLog.FinishCountSceneStayTime();
			SystemLog.StartCountSceneStayTime(sceneName);
		}

		/// <summary>
		/// シーン解放で戻る
		/// </summary>
		public void ReleaseRequest(bool bFadeFlg = true, bool bBgmChangeAuto = true)
		{
			// シーン管理変数から除去する
			_currentNode = _currentNode._parentNode;
			// This pops the top: App→Home→Shop becomes App→Home. The stay-time log then restarts
			// with the parent's name.
			_currentNode._childNode = null;
			ChangeStart(bFadeFlg, bBgmChangeAuto);

			// 統計用にログを吐く
			SystemLog.FinishCountSceneStayTime();
			SystemLog.StartCountSceneStayTime(_currentNode._sceneName);
		}

		/// <summary>
		/// 新シーン開始リクエスト（ApplicationSceneに戻ってから遷移を行う）
		/// </summary>
		public void LoadNewSceneOnBaseLevel(string sceneName, bool bFadeFlg = true, bool bBgmChangeAuto = true)
		{
			// フェードオブジェクトが存在する場合は遷移しない
			if (_sceneChangeFade != null)
			{
				return;
			}

			// ベースシーンに戻る
			while (GetCurrentSceneName() != applicationScene)
			{
				_currentNode = _currentNode._parentNode;
				_currentNode._childNode = null;
			}

			LoadNewScene(sceneName, bFadeFlg, bBgmChangeAuto);
		}

		/// <summary>
		/// ログインシーンに強制遷移
		/// </summary>
		public void BackToLoginScene()
		{
			// An active fade does not block this request. Its object is kept in _objRsvDisposeFade
			// for DestroyRservedDisposeFade, and the field is cleared so that LoadNewScene's guard
			// lets the push through.
			if (_sceneChangeFade != null)
			{
				// 予約解除する
				_objRsvDisposeFade = _sceneChangeFade.gameObject;
				_sceneChangeFade = null;
			}

			// ベースシーンに戻る
			while (GetCurrentSceneName() != applicationScene)
			{
				_currentNode = _currentNode._parentNode;
				_currentNode._childNode = null;
			}

			// ローディングウィンドウを閉じる
			if (_loadingClass != null && _loadingClass.IsShowWindow())
			{
				_loadingClass.CloseConnecting(_loadingClass.GetDispType());
				_loadingClass.CloseLoading(_loadingClass.GetDispType());
			}

			// 状態をリセット
			ResetParametersForBackToLoginScene();

			// A 0.01 fade-out makes the BGM and SE fades almost instant. The value stays in effect
			// for later transitions until ClearFadeOutTime is called.
			GetInstance().SetNextFadeOutTime(0.01f);
			GetInstance().SetShowLoading(false);

			// This uses the defaults, so the fade and automatic BGM change are on.
			LoadNewScene("LoginScene");
		}

		/// <summary>
		/// BackToLoginScene時に各種パラメータをリセットする
		/// </summary>
		private void ResetParametersForBackToLoginScene()
		{
			if (_loadingClass != null)
			{
				_loadingClass.ClearBannerAtlas();
			}
		}

		/// <summary>
		/// ベースレベル（インゲームに関与するパスのみ）
		/// </summary>
		public bool IsBaseLevel(SceneNode node = null)
		{
			// A null argument checks the current node; the result is true only when the node's
			// direct parent is ApplicationScene, so the root itself is false.
			if (node == null)
			{
				node = _currentNode;
			}
			
			if (node._parentNode == null)
			{
				return false;
			}

			if (node._parentNode._sceneName == applicationScene)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// シーンスタックを1段減らす（親ノードから管理系を除去する）
		/// </summary>
		public void BackSceneStack(int step = 1)
		{
			// Each pass removes the current node's parent by linking the grandparent straight to
			// the current node. For example, App→Home→Shop→Detail with step 1 gives
			// App→Home→Detail. The loop stops early at base level, and a negative step keeps
			// removing until base level.
			for (; step != 0; step--)
			{
				if (IsBaseLevel())
				{
					step = 0;
					break;
				}

				SceneNode parentNode = _currentNode._parentNode;
				SceneNode backNode = parentNode._parentNode;

				backNode._childNode = _currentNode;
				_currentNode._parentNode = backNode;
			}
		}

		/// <summary>
		/// シーンスタックを戻すのに必要なステップ数を取得【重い処理】
		/// </summary>
		public int GetSceneStackNum(string sceneName)
		{
			// Counts ancestors from the parent upward until the named scene or the base-level node
			// is reached, then takes off one. For App→Home→Shop→Detail with the name "Home": Shop
			// gives step 1 and no match; Home gives step 2, which is base level; 2−1 = 1, and
			// BackSceneStack(1) then leaves Home directly under Detail.
			int step = 1;
			SceneNode backNode = _currentNode._parentNode;
			while (IsBaseLevel(backNode) == false)
			{
				// 指定したシーンがスタック内に存在する
				if (backNode._sceneName == sceneName)
				{
					break;
				}

				backNode = backNode._parentNode;
				step ++;
			}
			step--;

			return step;
		}

		/// <summary>
		/// シーン指定でbackScene
		/// </summary>
		public void BackSceneStackByName(string scenename)
		{
			// Removes parents one at a time until the named scene is the direct parent or the
			// current node is at base level. For App→Home→Shop→Detail with "Home", only Shop is
			// removed.
			while (IsBaseLevel() == false)
			{
				SceneNode parentNode = _currentNode._parentNode;
				string parentSceneName = parentNode._sceneName;
				if (parentSceneName == scenename)
				{
					break;
				}

				parentNode._parentNode._childNode = _currentNode;
				_currentNode._parentNode = parentNode._parentNode;
			}
		}

		/// <summary>
		/// 指定したシーンがスタックに存在するかチェック
		/// </summary>
		public bool IsExistSceneInStack(string sceneName)
		{
			// Walks child links from the root, so nodes that were spliced out no longer count,
			// while ApplicationScene and the current node both do.
			SceneNode node = _sceneNode;
			while (true)
			{
				if( node._sceneName == sceneName)
				{
					return true;
				}

				if (node._childNode == null)
				{
					break;
				}

				node = node._childNode;
			}

			return false;
		}

		/// <summary>
		/// シーンスタックを1段増やす（親ノードに管理系を追加する）
		/// </summary>
		public void AddSceneforStack(string sceneName)
		{
			// フェードオブジェクトが存在する場合は遷移しない
			if (_sceneChangeFade != null)
			{
				return;
			}

			// Inserts the new node between the current node and its parent, and the current node
			// stays on top. For example, App→Home→Detail followed by AddSceneforStack("Shop")
			// gives App→Home→Shop→Detail. The current node needs a parent.
			SceneNode node = new SceneNode(sceneName);

			_currentNode._parentNode._childNode = node;
			node._parentNode = _currentNode._parentNode;

			_currentNode._parentNode = node;
			node._childNode = _currentNode;
		}

		/// <summary>
		/// シーン名ーＢＧＭの連想配列読み込み
		/// </summary>
		public void InitializeSceneBGMList()
		{
			// Filled once: ApplicationScene runs again after a release down to it, and a second fill adds every key again.
			if (_SceneBGMDictionary.Count > 0) return;
			// The coroutine needs a MonoBehaviour, so a throwaway GameObject hosts it. The
			// dictionary is passed by reference, so rows are added straight into this field.
			GameObject gobj = new GameObject("sceneBGMListLoader");
			SceneBGMDictionaryLoader runner = gobj.AddComponent<SceneBGMDictionaryLoader>();
			runner.StartLoad(_SceneBGMDictionary);
		}

		/// <summary>
		/// シーンChange開始時の処理
		/// </summary>
		/// <param name="bFadeFlg">切り替え時にフェードを使用するか</param>
		/// <param name="bBgmChangeAuto">切り替え時にBGMを変更するか</param>
		private void ChangeStart(bool bFadeFlg, bool bBgmChangeAuto)
		{
			// bgm変更
			_isChangeBGMAuto = bBgmChangeAuto;
			// BGMFadeOut reads _isChangeBGMAuto, which was just set, and _currentNode, which
			// already holds the destination. SEFadeOut runs on its own flag.
			BGMFadeOut();
			SEFadeOut();

			// GameObject作成（フェードオブジェクト）
			GameObject fadeObj = new GameObject("fadeController");
			FadeController fadeManager = fadeObj.AddComponent<FadeController>();

			// GameObject作成（シーン
			_sceneChangeFade = fadeObj.AddComponent<SceneChangeFade>();
			_sceneChangeFade._bFade = bFadeFlg;
			_sceneChangeFade._fadeController = fadeManager;
			_sceneChangeFade._targetSceneName = _currentNode._sceneName;
			_sceneChangeFade._fadeColor = _fadeColor;
			_sceneChangeFade._isDispTIPS = _isDispTIPS;

			// The one-shot settings are reset here; the fade times are not.
			_fadeColor = Color.black;
			_isDispTIPS = false;
			_isSceneFadeInStart = false;
		}

		/// <summary>
		/// 遷移先のBGMが再生中でなければBGMをフェードアウトする
		/// </summary>
		private void BGMFadeOut()
		{
			if (_isChangeBGMAuto == false)
			{
				return;
			}

			// No fade happens when auto-change is off, the destination has no row, or its label is
			// empty.
			if (_currentNode == null || _SceneBGMDictionary.ContainsKey(_currentNode._sceneName) == false)
			{
				return;
			}

			string soundLabel = _SceneBGMDictionary[_currentNode._sceneName];
			if (string.IsNullOrEmpty(soundLabel))
			{
				return;
			}

			// 同じBGMが再生中の場合はそのまま
			if (SoundManager.IsPlayBGM(soundLabel))
			{
				return;
			}

			// A stored fade-out time of 0 falls back to the default: with SetNextFadeOutTime(0.5f)
			// the BGM fades over 0.5, otherwise over FadeController.GetDefaultFadeTime().
			if (GetNextFadeOutTime() != 0f)
			{
				SoundManager.FadeoutBGM(GetNextFadeOutTime());
			}
			else
			{
				SoundManager.FadeoutBGM(FadeController.GetDefaultFadeTime());
			}
		}

		/// <summary>
		/// SEをすべてフェードアウトする
		/// </summary>
		private void SEFadeOut()
		{
			if (_isFadeoutSEAuto == false)
			{
				return;
			}

			// The flag is cleared before fading, so only this one transition fades the SE.
			_isFadeoutSEAuto = false;

			if (GetNextFadeOutTime() != 0f)
			{
				SoundManager.FadeoutSEAll(GetNextFadeOutTime());
			}
			else
			{
				SoundManager.FadeoutSEAll(FadeController.GetDefaultFadeTime());
			}
		}

		/// <summary>
		/// 強制フレームレートの解除をスキップするかを設定
		/// </summary>
		public void SetSkipDisableForceFrameRate(bool bSkip)
		{
			_skipDisableForceFrameRate = bSkip;
		}

		/// <summary>
		/// 強制フレームレートの解除をスキップするかを取得
		/// </summary>
		public bool IsSkipDisableForceFrameRate()
		{
			return _skipDisableForceFrameRate;
		}

		//----------------------------------------------------------------
		//　シーンスタック管理用のノードクラス
		//----------------------------------------------------------------
		public class SceneNode
		{
			/// <summary>
			/// A new node starts unlinked; the callers set the parent and child links.
			/// </summary>
			public SceneNode(string name)
			{
				_sceneName = name;
				_parentNode = null;
				_childNode = null;
			}


			// シーン名
			public string _sceneName { get; private set; }

			// 親のSceneNode“スタックされている一段前のシーン“
			public SceneNode _parentNode { get; set; }

			// 子SceneNode“スタックされている次のシーン
			public SceneNode _childNode { get; set; }

		}

		/// <summary>
		/// シーンに紐づいたBGMを取得する
		/// </summary>
		private class SceneBGMDictionaryLoader : MonoBehaviour
		{
			/// <summary>
			/// This is the same dictionary object as the manager's field, so added rows appear
			/// there directly.
			/// </summary>
			private Dictionary<string, string> _SceneBGMDictionary;

			/// <summary>
			/// シーンに紐づいたBGMを取得する
			/// </summary>
			public void StartLoad(Dictionary<string, string> dictionary)
			{
				_SceneBGMDictionary = dictionary;
				StartCoroutine(InitializeSceneBGMDictionary());
			}

			private IEnumerator InitializeSceneBGMDictionary()
			{
				Debug.Log("[SceneManager] InitializeSceneBGMDictionary Start");

				// The path is the table folder plus "SceneBGMTable", made lowercase before the
				// bundle is requested and looked up.
				string path = SoundManager.GetTableFolderPath() + "SceneBGMTable";
				path = path.ToLower();

				AssetBundleManager.StartLoadingAssetBundle(path);
				// Waits one frame after the load starts before polling.
				yield return null;

				string errorAssetname;
				LoadedAssetBundle loadedAssetBundle;
				while (true)
				{
					// Polls once per frame until the bundle is present. A non-null error name ends
					// the coroutine and leaves the dictionary empty.
					loadedAssetBundle = AssetBundleManager.GetLoadedAssetBundle(path, out errorAssetname);
					if (loadedAssetBundle != null)
					{
						break;
					}
					if (errorAssetname != null)
					{
						yield break;
					}

					yield return null;
				}

				TextAsset m_textAsset = (TextAsset)loadedAssetBundle.GetAssetBundle().LoadAsset<TextAsset>("SceneBGMTable");
				if (m_textAsset == null)
				{
					yield break;
				}
				string[][] csv = CSV.ReadCSV(m_textAsset);
				if (csv == null)
				{
					yield break;
				}

				// Column 0 of each row is the scene name and column 1 is the BGM label. A row with
				// fewer than two cells throws IndexOutOfRangeException, and a repeated scene name
				// makes Dictionary.Add throw ArgumentException.
				for (int i = 0; i < csv.Length; i++)
				{
					int column = 0;

					string SceneName = csv[i][column]; 
					column++;

					string SoundLabel = csv[i][column];
					column++;

					_SceneBGMDictionary.Add(SceneName, SoundLabel);
				}

				AssetBundleManager.UnloadAssetBundle("assets/resources/sound/tabledata/SceneBGMTable", false);

				Debug.Log("[SceneManager] InitializeSceneBGMDictionary End");

				// Only this component is destroyed, once the table is filled; the host GameObject
				// is not.
				Object.Destroy(this);

				yield break;
			}
		}
	}
}
