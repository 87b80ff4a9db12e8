/*
 * Plays an area's prologue, epilogue or side story as paged typewriter text over a background,
 * then leaves for the next scene. Start picks the story and the caller flow from the menu data and
 * launches InitializeAsync, which loads the background, requests one text bundle per numbered page
 * file, reads the label's effect color from a CSV and then sets _isInitialized. Update runs a step
 * machine. SetData waits for the bundles and that flag, splits the pages into _parsedTextLines and
 * starts the fade. Touches through OnPress drive FadeIn, PollingText and Waiting, and the end of
 * the pages leads to an optional server update and the scene change.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using System.Globalization;
using UnityEngine;
using Evlalin;
using Game;
using Game.Prefab;
using Game.Utility;

namespace DungeonAreaProlugueScene
{
	public class Root : Game.SceneRoot
	{

		/// <summary>
		/// Area used in place of the selected dungeon's area when that ID is InvalidID; the
		/// background area is then looked up from the table as well.
		/// </summary>
		[SerializeField]
		uint _dummyAreaId;
		[SerializeField]
		GameObject _buttonMenu;
		[SerializeField]
		UISprite _spriteMenu;
		[SerializeField]
		UISprite _spriteEvent;
		[SerializeField]
		GameObject _buttonFoward;
		[SerializeField]
		GameObject _buttonTouch;
		[SerializeField]
		UILabel _textMain;
		[SerializeField]
		TypewriterEffectCustom _textEffectTypewriter;
		[SerializeField]
		GameObject _objectBg;
		[SerializeField]
		UISprite _objectBgSprite;

		readonly string textFilePath = "Text/";
		readonly string textColorFilePath = "Csv/DungeonBg/";

		[System.NonSerialized]
		string[] _parsedTextLines;
		[System.NonSerialized]
		int _parsedTextLinesIndex;
		/// <summary>
		/// After InitializeAsync this is one past the last page file found, e.g. pages 01 to 03
		/// give 4, and SetData reads pages 1 to _textPage-1.
		/// </summary>
		int _textPage;

		UnityEngine.Animator _animatorFowardButton;

		/// <summary>
		/// Animator speed given to the background when the screen is touched during the fade-in, so
		/// 4 plays Bg_In four times as fast.
		/// </summary>
		[SerializeField]
		float _bgSkipSpeed = 4.0f;

		/// <summary>
		/// Set by InitializeAsync once the color CSV is handled, also after a load error; SetData
		/// does not move on before it is true.
		/// </summary>
		public bool _isInitialized = false;

		/// <summary>
		/// Characters that, when they end a line, put two spaces at the start of that line in the
		/// parsed page.
		/// </summary>
		public List<char> addSpaceCharLists = new List<char>();

		[SerializeField]
		StepStatus _stepStatus = StepStatus.FadeIn;
		StoryType _storyType = StoryType.Prologue;
		[System.NonSerialized]
		SceneType _sceneType = SceneType.ElseScene;

		uint _areaID = Defines.InvalidID;
		uint _bgAreaID = Defines.InvalidID;

		enum SceneType
		{
			DungeonAreaSelectScene,
			ElseScene,
		}

		enum StoryType
		{
			Prologue,
			Epilogue,
			SideStory,
		}

		/// <summary>
		/// Update's back-key check compares these values as numbers, so FadeIn, PollingText and
		/// Waiting must stay adjacent and in this order.
		/// </summary>
		enum StepStatus
		{
			SetData,
			FadeIn,
			PollingText,
			Waiting,
			NetworkStart,
			Networking,
			ChangeScene,
			FadeOut,
		}

		protected override void Awake()
		{
			base.Awake();

			_animatorFowardButton = _buttonFoward.GetComponent<UnityEngine.Animator>();
		}


		protected override void Start()
		{
			base.Start();

			_areaID = PlayData.MenuData.GetSelectAreaDungeon().areaID;
			_bgAreaID = PlayData.MenuData.GetSelectAreaDungeon().backgroundAreaID;

			_sceneType = SceneType.ElseScene;
			// Scene types not listed here keep ElseScene and Prologue.
			switch (PlayData.MenuData.GetAreaPrologueInfo().sceneType)
			{
				case PlayData.MenuData.AreaPrologueInfo.SceneType.AreaFirstVisit:
					_sceneType = SceneType.DungeonAreaSelectScene;
					_storyType = StoryType.Prologue;
					break;
				case PlayData.MenuData.AreaPrologueInfo.SceneType.DungeonAfter:
					_sceneType = SceneType.DungeonAreaSelectScene;
					_storyType = StoryType.Epilogue;
					break;
				case PlayData.MenuData.AreaPrologueInfo.SceneType.RecordViewPrologue:
				case PlayData.MenuData.AreaPrologueInfo.SceneType.VisitFromDungeonSelect:
					_sceneType = SceneType.ElseScene;
					_storyType = StoryType.Prologue;
					break;
				case PlayData.MenuData.AreaPrologueInfo.SceneType.RecordViewEpiLogue:
					_sceneType = SceneType.ElseScene;
					_storyType = StoryType.Epilogue;
					break;
				case PlayData.MenuData.AreaPrologueInfo.SceneType.RecordViewMainStory:
					_sceneType = SceneType.ElseScene;
					_storyType = StoryType.SideStory;
					break;
			}

			// The page-back button is shown only outside the area select flow; inside that flow
			// the player cannot step back.
			if (_sceneType == SceneType.DungeonAreaSelectScene)
			{
				_buttonFoward.SetActive(false);
			}
			else
			{
				_buttonFoward.SetActive(true);
			}

			_buttonMenu.SetActive(false);
			_textMain.text = string.Empty;
			_textEffectTypewriter.enabled = false;
			_stepStatus = StepStatus.SetData;
			_objectBg.SetActive(false);

			StartCoroutine(InitializeAsync());
		}

		/// <summary>
		/// Runs as a coroutine beside Update, which stays in SetData until this finishes.
		/// UICamera.fallThrough sends NGUI events that hit no collider to this object, which is how
		/// screen touches reach OnPress.
		/// </summary>
		IEnumerator InitializeAsync()
		{
			//タッチを受け付けない間
			UICamera.fallThrough = this.gameObject;

			// 戦闘背景の設定
			if (_areaID == Defines.InvalidID)
			{
				_areaID = Table.AreaTable.GetID(_dummyAreaId);
				_bgAreaID = Table.AreaTable.GetBGAreaID(_areaID);
			}
			
			// テクスチャ先行読み込み
			yield return LoadBG();

			// ファイルの数だけループ
			string textFileNamePre = GetTextNamePre();
			string errorText = null;
			_textPage = 1;
			// Probes page files 01, 02 and so on in order. With prefix P, page 3 is Text/P03,
			// whose bundle name is assets/resources/text/p03 after lowercasing; bundles that are
			// already loaded are not requested again.
			while (true)
			{					
				string fileName = textFilePath + textFileNamePre + _textPage.ToString("00");
				string assetBundleName = "Assets/Resources/" + fileName;
				assetBundleName = assetBundleName.ToLower();

				if(AssetBundleManager.ContainsAssetBundle(assetBundleName))
				{
					if(AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out errorText) == null) 
					{
						AssetBundleManager.LoadAssetBundleUnit(assetBundleName);
					}
				}
				else
				{
					// The first missing number ends the scan, so a page after a gap is never
					// shown.
					break;
				}

				_textPage++;
			}

			// 色設定も先読み込み
			string fileNameCsv = GetTextColorName();
			string filePathCsv = "Assets/Resources/" + textColorFilePath + fileNameCsv;
			filePathCsv = filePathCsv.ToLower();
			// The color CSV bundle is only requested here; the loop below polls for it.
			AssetBundleManager.StartLoadingAssetBundle(filePathCsv);

			// タイミングを遅らせる
			yield return null;

			// 読み込みチェック
			string error = null;
			LoadedAssetBundle bundle = null;
			// This polls each frame until the color CSV bundle loads. If it fails, the default
			// color is kept and initialization finishes.
			while (true)
			{
				bundle = AssetBundleManager.GetLoadedAssetBundle(filePathCsv, out error);
				if (bundle != null)
				{
					break;
				}

				if (error != null)
				{
					Evlalin.Debug.Assert(error == null, "AssetBundle Load Error.");
					_isInitialized = true;
					yield break;
				}

				yield return null;
			}

			// CSV取得
			TextAsset loadCsv = bundle.GetAssetBundle().LoadAsset<TextAsset>(fileNameCsv + ".csv");
			string[][] csv = CSV.ReadCSV(loadCsv);
			AssetBundleManager.UnloadAssetBundle(filePathCsv);

			// 色を設定
			int colorHexNum = int.Parse(csv[0][0], NumberStyles.HexNumber);
			byte r = (byte)((colorHexNum >> 24) & 0xFF);
			byte g = (byte)((colorHexNum >> 16) & 0xFF);
			byte b = (byte)((colorHexNum >> 8) & 0xFF);
			byte a = (byte)(colorHexNum & 0xFF);
			_textMain.effectColor = new Color32(r, g, b, a);

			_isInitialized = true;
		}

		/// <summary>
		/// Side stories share one text set, GamePrologueText; prologues and epilogues use the area
		/// ID as prefix.
		/// </summary>
		private string GetTextNamePre()
		{
			switch (_storyType)
			{
				case StoryType.Prologue:
					return Table.ConvertID.ToString(_areaID) + "PrologueText";
				case StoryType.Epilogue:
					return Table.ConvertID.ToString(_areaID) + "EpilogueText";
				default:
					return "GamePrologueText";
			}
		}

		/// <summary>
		/// Epilogues reuse the area's prologue color file.
		/// </summary>
		private string GetTextColorName()
		{
			switch (_storyType)
			{
				case StoryType.Prologue:
				case StoryType.Epilogue:
					return Table.ConvertID.ToString(_areaID) + "PrologueTextColor";
				default:
					return "GamePrologueTextColor";
			}
		}

		/// <summary>
		/// Prologues and epilogues load the area background synchronously and leave the sprite as
		/// it is when no background area is set; side stories load the title background atlas
		/// asynchronously.
		/// </summary>
		IEnumerator LoadBG()
		{
			switch (_storyType)
			{
				case StoryType.Prologue:
				case StoryType.Epilogue:
					if (_bgAreaID != Defines.InvalidID)
					{
						_objectBgSprite.atlas = TextureLoader<AreaBGTextureLoader>.LoadSyncTexture(_bgAreaID);
						_objectBgSprite.spriteName = AreaBGTextureLoader.GetSpriteName(_bgAreaID);
					}
					break;

				default:
					yield return LoadASyncTexture("Atlas/TitleBG/TitleBG", "TitleBG");
					break;
			}
		}

		/// <summary>
		/// Loads an atlas prefab from an asset bundle, polling once per frame until it is loaded,
		/// and assigns it with the given sprite name. On a load error it logs and returns without
		/// touching the sprite; an empty path sets the atlas to null.
		/// </summary>
		private IEnumerator LoadASyncTexture(string filePath, string spriteName)
		{
			UIAtlas atlas;

			if (filePath != string.Empty)
			{
				filePath = "Assets/Resources/" + filePath;

				// asset bundle読み込みの前準備.
				string errorText = null;
				LoadedAssetBundle bundle;

				AssetBundleManager.StartLoadingAssetBundle(filePath);
				yield return 0;

				// asset bundleのロード完了待ち
				while ((bundle = AssetBundleManager.GetLoadedAssetBundle(filePath.ToLower(), out errorText)) == null)
				{
					if (errorText != null)
					{
						Evlalin.Debug.Log("LoadAsyncTexture Error:" + filePath + " : " + errorText);
						yield break;
					}

					yield return 0;
				}

				GameObject obj = bundle.LoadAsset<GameObject>(filePath + ".prefab");
				atlas = obj.GetComponent<UIAtlas>();
				AssetBundleManager.UnloadAssetBundle(filePath.ToLower());

			}
			else
			{
				atlas = null;
			}

			_objectBgSprite.atlas = atlas;
			_objectBgSprite.spriteName = spriteName;
		}


		protected override void Update()
		{
			base.Update();

			// The Android back key acts only in ElseScene and only from FadeIn to Waiting, where
			// it skips the remaining pages straight to the scene change.
			if ((int)_stepStatus >= (int)StepStatus.FadeIn && (int)_stepStatus <= (int)StepStatus.Waiting && IsPushedAndroidBackKey())
			{
				if (_sceneType == SceneType.ElseScene)
				{
					OnClickButtonMenu();
				}
			}

			switch (_stepStatus)
			{
				// Checks each frame that every page bundle found by InitializeAsync is loaded and
				// that initialization has finished.
				case StepStatus.SetData:
					{
						bool isRelatedLoadFinish = true;
						string textNamePre = GetTextNamePre();
						string errorText = null;

						isRelatedLoadFinish = true;
						for (int index = 1; index < _textPage; index++)
						{
							string fileName = textFilePath + textNamePre + index.ToString("00");
							string assetBundleName = "Assets/Resources/" + fileName;
							assetBundleName = assetBundleName.ToLower();

							LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out errorText);
							isRelatedLoadFinish &= bundle != null;
						}

						if (isRelatedLoadFinish && _isInitialized)
						{
							_parsedTextLinesIndex = 0;
							List<string> parsedTextLines = new List<string>();

							// Each page's text is read once, and its bundle is unloaded right
							// after.
							for (int index = 1; index < _textPage; index++)
							{
								string fileName = textFilePath + textNamePre + index.ToString("00");
								TextAsset loadedTextAsset = Asset.Load<TextAsset>(fileName, ".txt", out errorText);
								string text = loadedTextAsset.text;
								parsedTextLines.Add(text);

								string assetBundleName = "Assets/Resources/" + fileName;
								assetBundleName = assetBundleName.ToLower();
								AssetBundleManager.UnloadAssetBundle(assetBundleName);
							}


							_parsedTextLines = new string[parsedTextLines.Count];

							// Rebuilds each page line by line after dropping carriage returns. A
							// line whose last character is in addSpaceCharLists gets two spaces in
							// front, so with 'b' in the list "ab\ncd" becomes "  ab\ncd". The scan
							// starts at the second character, so a page of one character or none
							// leaves its entry null.
							for(int index = 0; index < parsedTextLines.Count; ++index)
							{
								int startIndex = 0;
								string parsedText = parsedTextLines[index];
								parsedText = parsedText.Replace("\r", string.Empty);

								for (int textIndex = 1; textIndex < parsedText.Length; textIndex++)
								{
									if (parsedText[textIndex] == '\n' || textIndex == parsedText.Length - 1)
									{
										if (parsedText[textIndex] == '\n' && this.addSpaceCharLists.Contains(parsedText[textIndex - 1])
											|| textIndex == parsedText.Length - 1 && this.addSpaceCharLists.Contains(parsedText[textIndex]))
										{
											_parsedTextLines[index] += "  ";
										}

										for (int i = startIndex; i <= textIndex; i++)
										{
											_parsedTextLines[index] += parsedText[i];
										}
										startIndex = textIndex + 1;
									}
								}
							}
						
							// The menu button is shown only outside the area select flow; for a
							// visit from the dungeon select it shows the event sprite instead of
							// the menu sprite.
							switch (_sceneType)
							{
								case SceneType.DungeonAreaSelectScene:
									break;
								case SceneType.ElseScene:
									if (PlayData.MenuData.GetAreaPrologueInfo().sceneType == PlayData.MenuData.AreaPrologueInfo.SceneType.VisitFromDungeonSelect)
									{
										_spriteMenu.gameObject.SetActive(false);
										_spriteEvent.gameObject.SetActive(true);
									}
									else
									{
										_spriteMenu.gameObject.SetActive(true);
										_spriteEvent.gameObject.SetActive(false);
									}
									_buttonMenu.SetActive(true);
									break;
							}

							// The scene fade-in starts only once every page is ready, and the
							// background appears with it.
							SceneManager.GetInstance().SetSceneFadeInStart();
							_stepStatus = StepStatus.FadeIn;
							_objectBg.SetActive(true);
						}
						break;
					}

				case StepStatus.FadeIn:
					{
						// The first page is set up once both the scene fade and the background's
						// Bg_In animation have finished; a touch during this step speeds up Bg_In.
						if (!SceneManager.GetInstance().IsSceneChangeFade()
							&& !Evlalin.Utility.AnimatorIsPlaying(_objectBg.GetComponent<UnityEngine.Animator>(), "Bg_In", 1f))
						{
							SetupPage();
						}
						break;
					}

				case StepStatus.PollingText:
					break;

				case StepStatus.Waiting:
					break;

				// Only the area select flow reports the finished prologue to the server, with the
				// area ID and the prologue flag set to true, and then waits in Networking for the
				// callback. Other flows go straight to the scene change.
				case StepStatus.NetworkStart:
					if (_sceneType == SceneType.DungeonAreaSelectScene)
					{
						_stepStatus = StepStatus.Networking;
						Network.NetworkCommand.RequestUserAreaPrologueUpdate _requestPrologue =
							new Network.NetworkCommand.RequestUserAreaPrologueUpdate();
						_requestPrologue.areaID = _areaID;
						_requestPrologue.prologueFlag = true;
						GameNetworkRequestSet.EndAreaPrologue(ResponseIsSuccessCallback, _requestPrologue);
					}
					else
					{
						_stepStatus = StepStatus.ChangeScene;
					}
					break;

				case StepStatus.Networking:
					break;

				// ChangeScene also sets FadeOut, so this step runs once and FadeOut then idles.
				case StepStatus.ChangeScene:
					ChangeScene();
					_stepStatus = StepStatus.FadeOut;
					break;

				case StepStatus.FadeOut:
					break;
			}
		}

		/// <summary>
		/// Shows page _parsedTextLinesIndex from its start: the previous typewriter run is
		/// finished, then restarted on the new text. On the first page the page-back button plays
		/// out and its colliders are turned off; on later pages it plays in with colliders on, each
		/// only when its animator is in the opposite state, so repeated calls don't replay it.
		/// </summary>
		void SetupPage()
		{
			_textEffectTypewriter.Finish();
			_textMain.text = _parsedTextLines[_parsedTextLinesIndex];
			_textEffectTypewriter.enabled = true;
			_textEffectTypewriter.UseFastSpeed(false);
			_textEffectTypewriter.ResetToBeginning();

			// 進むボタンの処理
			if (_parsedTextLinesIndex == 0)	// 最初のテキスト
			{
				// ボタンを出さない
				if (Evlalin.Utility.AnimatorIsStatus(_animatorFowardButton, "Button_Forward_In")
					|| Evlalin.Utility.AnimatorIsStatus(_animatorFowardButton, "Button_Forward_Wait"))
				{
					_animatorFowardButton.Play("Button_Forward_Out");
					Evlalin.Utility.SetBoxColliderEnableChildrenAll(_animatorFowardButton.gameObject, false);
				}
			}
			else
			{
				// ボタンを出す
				if (Evlalin.Utility.AnimatorIsStatus(_animatorFowardButton, "Button_Forward_Out")
					|| Evlalin.Utility.AnimatorIsStatus(_animatorFowardButton, "Button_Forward_Hidden"))
				{
					_animatorFowardButton.Play("Button_Forward_In");
					Evlalin.Utility.SetBoxColliderEnableChildrenAll(_animatorFowardButton.gameObject, true);
				}
			}

			_stepStatus = StepStatus.PollingText;
		}

		/// <summary>
		/// Picks the next scene from the menu data's prologue scene type. A first visit goes on to
		/// stage select. After a dungeon, the stack returns to area select if it holds that scene,
		/// or else unwinds to ApplicationScene and opens area select. Record views and visits from
		/// dungeon select release this scene. Any other type changes no scene.
		/// </summary>
		void ChangeScene()
		{
			SceneManager smanager = Evlalin.SceneManager.GetInstance();
			smanager.SetFadeoutSE(true);
			switch (PlayData.MenuData.GetAreaPrologueInfo().sceneType)
			{
				case PlayData.MenuData.AreaPrologueInfo.SceneType.AreaFirstVisit:
					smanager.ChangeScene("DungeonStageSelectScene");
					break;
				case PlayData.MenuData.AreaPrologueInfo.SceneType.DungeonAfter:
					if (smanager.IsExistSceneInStack("DungeonAreaSelectScene"))
					{
						smanager.BackSceneStackByName("DungeonAreaSelectScene");
						smanager.ReleaseRequest(true, true);
					}
					else
					{
						smanager.BackSceneStackByName("ApplicationScene");
						smanager.ChangeScene("DungeonAreaSelectScene");
					}
					break;
				case PlayData.MenuData.AreaPrologueInfo.SceneType.RecordViewPrologue:
				case PlayData.MenuData.AreaPrologueInfo.SceneType.RecordViewEpiLogue:
				case PlayData.MenuData.AreaPrologueInfo.SceneType.RecordViewMainStory:
				case PlayData.MenuData.AreaPrologueInfo.SceneType.VisitFromDungeonSelect:
					smanager.ReleaseRequest(true, true);
					break;
			}
			_stepStatus = StepStatus.FadeOut;
			
			//明示的にnullを設定しないと真っ暗のScreenを押下するとエラーになるここではなく
			//次のシーンの初期化時にnullを入れてはならないかと思ったが大丈夫っぽいので

			UICamera.fallThrough = null;							
		}

		/// <summary>
		/// Moves from typing to waiting and shows the touch mark; calls during any other step are
		/// ignored.
		/// </summary>
		public void FinishTypewriteEffect()
		{
			if (_stepStatus == StepStatus.PollingText)
			{
				_buttonTouch.GetComponent<UnityEngine.Animator>().Play("Touch_Mark_In");
				_stepStatus = StepStatus.Waiting;
			}
		}

		/// <summary>
		/// One touch does one thing per step: it speeds up the background fade-in, skips the
		/// typewriter ahead, or advances a page. Advancing past the last page, e.g. from index 2 to
		/// 3 with three pages, goes to NetworkStart instead of setting up a page.
		/// </summary>
		public void TouchScreenPress()
		{
			if (this._stepStatus == StepStatus.FadeIn)
			{
				UnityEngine.Animator animator = this._objectBg.GetComponent<UnityEngine.Animator>();
				animator.speed = _bgSkipSpeed;
			}
			else if (this._stepStatus == StepStatus.PollingText)
			{
				_textEffectTypewriter.SetUseBlockSkip(true);
			}
			else if (this._stepStatus == StepStatus.Waiting)
			{
				SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
				_parsedTextLinesIndex++;

				if (_parsedTextLinesIndex == _parsedTextLines.Length)
				{
					_stepStatus = StepStatus.NetworkStart;
				}
				else
				{
					SetupPage();
				}
				_buttonTouch.GetComponent<UnityEngine.Animator>().Play("Touch_Mark_Out");
			}
		}

		public void TouchScreenRelease()
		{
			if (this._stepStatus == StepStatus.PollingText)
			{
			}
		}

		/// <summary>
		/// NGUI press message; through fallThrough it also arrives for touches that hit no
		/// collider.
		/// </summary>
		void OnPress(bool pressed)
		{
			if (pressed)
			{
				TouchScreenPress();
			}
			else
			{
				TouchScreenRelease();
			}
		}

		/// <summary>
		/// True only on Android, and only in the frame Escape goes down.
		/// </summary>
		public bool IsPushedAndroidBackKey()
		{
			if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android)
				return false;

			if (!(Input.GetKeyDown (KeyCode.Escape)))
				return false;

			return true;
		}

		#region NGUIからの呼び出し

		/// <summary>
		/// Skips the remaining pages and any server update, and leaves the scene on the next
		/// Update.
		/// </summary>
		public void OnClickButtonMenu()
		{
			_stepStatus = StepStatus.ChangeScene;
		}
		/// <summary>
		/// Steps back one page and types it again from the start.
		/// </summary>
		public void OnClickButtonForward()
		{
			_parsedTextLinesIndex--;
			SetupPage();
			_buttonTouch.GetComponent<UnityEngine.Animator>().Play("Touch_Mark_Out");
		}
		#endregion

		/// <summary>
		/// 00137 冒険の途中からやると進行状態がおかしくなる
		/// </summary>
		public void ResponseIsSuccessCallback(bool success)
		{
			// The success flag is not checked, so the scene moves on after any response.
			_stepStatus = StepStatus.ChangeScene;
		}
	}

}
