/*
 * Runs the asset download screen: it asks an AssetDownloader whether a download is needed,
 * preloads character body atlases (and, on a First download, a story text bundle), then plays an
 * animated sequence that shows two progress bars while paging through characters. Setup is
 * finished once IsSetuped returns true; StartDownload then moves _step from PreBoot to Setup, and
 * Update advances Setup, Fadein, Downloading, WaitFrame, Fadeout and Completed in that order. Page
 * changes, from the arrow buttons or a 30-second timer, run through a separate CharacterWindowStep
 * sequence that Update ticks every frame, and the colliders stay disabled while a slide animates.
 * Callers learn of the end through the start-fadeout and finished callbacks.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using MinoType;
using Table;
using Evlalin;
using Backup;
using Game;
using Game.Prefab;
using Ionic.Zip;
using LitJson;
using Debug = Evlalin.Debug;

namespace TitleScene
{
	public class AssetDownLoad : MonoBehaviour
	{
		/// <summary>
		/// Number of character slots; it sizes the ID, atlas and indicator arrays and caps the CSV
		/// rows read.
		/// </summary>
		const int characterMax = 5;
		/// <summary>
		/// Seconds spent in WaitFrame after the download ends, summed from Time.deltaTime.
		/// </summary>
		const float frameWait = 1.0f;
		/// <summary>
		/// Seconds of Downloading between automatic page advances.
		/// </summary>
		const float characterAutoChangeTime = 30f;
		/// <summary>
		/// Lowercased and joined with storyTextFilePath to form the story bundle path, while
		/// Asset.Load in Update receives storyTextFilePath as written.
		/// </summary>
		const string assetFilePath = "Assets/Resources/";
		const string storyTextFilePath = "Text/GamePrologueText01";

		public enum DLType
        {
			First,
			Update,
        }

		/// <summary>
		/// Both stored callbacks are invoked with 0.
		/// </summary>
		public delegate void FinishedCallback(int something);
		FinishedCallback _callbackFinish;
		FinishedCallback _callbackStartFadeout;

		/// <summary>
		/// Stored as an int in _step and advanced with ++, so declaration order is run order;
		/// PreBoot has no case in Update, so nothing happens until StartDownload sets Setup.
		/// </summary>
		enum Step
		{
			PreBoot,
			Setup,
			Fadein,
			Downloading,
			WaitFrame,
			Fadeout,

			Completed,
		}

		/// <summary>
		/// Slide_* start the outgoing animation, Fadeout_* wait for it and load the new page,
		/// Fadein waits for the incoming animation and then returns to Wait.
		/// </summary>
		enum CharacterWindowStep
		{
			Wait,
			Slide_L,
			Fadeout_L,
			Slide_R,
			Fadeout_R,
			Fadein,
		}

		int _step = 0;

		DLType _dlType;

		/// <summary>
		/// Current page, from 0 to _characterSelectMax - 1; in First mode the maximum becomes
		/// characterMax + 1 because page 0 is the story page.
		/// </summary>
		int _characterSelectNow = 0;
		int _characterSelectMax = characterMax;
		CharacterWindowStep _characterWindowStep;

		public TextAsset _textAssetCharaID;
		public string _endReaction;
		ValueUInt[] _characterIDs = new ValueUInt[characterMax];
		UIAtlas[] _atlasCharacterBodys = new UIAtlas[characterMax];

		// 決められたスライド時間経過したら順次下をすすめる
		float _characterAutoChangeTimer = 0f;

		// DLが必要かどうかの確認が終わったか
		bool _isFinishedCheckNeedDL = false;
		/// <summary>
		/// Body atlases still outstanding: set to characterMax when loading starts and decremented
		/// once per LoadTextureEndCallback call.
		/// </summary>
		int _numLoadingCharaBodyAtras = 0;

		/// <summary>
		/// True from the story bundle request until Update has read the text; IsSetuped stays false
		/// meanwhile.
		/// </summary>
		bool _isLoadingStoryText = false;

		public UISlider _sliderDLAllBar;
		public UISprite _spriteDLAllBar;
		public UILabel _labelDLAllMax;
		public UILabel _labelDLAllCompleted;
		public UILabel _labelDLAllPercent;

		public UISlider _sliderDLFileBar;
		public UISprite _spriteDLFileBar;
		public UILabel _labelDLFileMax;
		public UILabel _labelDLFileCompleted;

		public Animator _animatorBG;
		public Animator _animatorWindow;
		public GameObject _gameObjectStory; 
		public GameObject _gameObjectCharacter;

		public Animator _animatorTable;
		public GameObject _tweenArrowL;
		public GameObject _tweenArrowR;
		BundleTween _bundleTweenArrowL;
		BundleTween _bundleTweenArrowR;

		public BoxCollider[] _colliderArrows = new BoxCollider[2];
		public CharaRarityStar _charaRarityStar;
		public UISprite _spriteChara;
		public UILabel _labelNickname;
		public UILabel _labelName;
		public UILabel _labelText;
		public BoxCollider _colliderSwipeField;

		public UIGrid _gridIndicator;
		public GameObject _gameObjectIndicatorOn;
		public GameObject[] _gameObjectIndicatorOffs = new GameObject[characterMax];

		public UILabel _labelTitleFirst;
		public UILabel _labelTitleUpdate;
		public UILabel _labelStory;

		// 参照格納
		public AssetDownloader _assetDownloader;
		public Evlalin.ProgramText _programText;

		// 経過時間
		float _timerEndAfterWait = 0f;

		// ダウンロードしたファイル数から進捗バーが更新されてるか判定し小さくならないようにする
		int _completedFileNumOld = 0;
		/// <summary>
		/// Last per-file progress shown, used as a floor until the completed file count changes.
		/// </summary>
		float _totalPercentOld = 0f;

		// ゲーム起動直後の処理
		public void Awake()
        {
			_step = 0;
			// Arrow effects stay hidden until the intro animations in Fadein finish.
			_bundleTweenArrowL = new BundleTween(_tweenArrowL);
			_bundleTweenArrowR = new BundleTween(_tweenArrowR);
			_tweenArrowL.SetActive(false);
			_tweenArrowR.SetActive(false);
		}

		public void SetDLType(DLType dlType)
        {
			_dlType = dlType;
        }

		/// <summary>
		/// ダウンロード要否の確認を開始
		/// </summary>
		public void StartSetup()
        {
			if (!_assetDownloader)
            {
				Debug.Log("[AssetDownLoad] NULL error _assetDownloader -> gameObject.GetComponent<Evlalin.AssetDownloader>()");
				// Falls back to a component on the same GameObject when the field was not
				// assigned.
				_assetDownloader = gameObject.GetComponent<Evlalin.AssetDownloader>();
            }
			if (_assetDownloader)
            {
				_assetDownloader.SetResponseNoticeNeedDownloadCallback(ResponseNoticeNeedDownloadCallback);
				_assetDownloader.StartDownload();
            }
			else
            {
				Debug.Log("[AssetDownLoad] NULL error _assetDownloader");
				// Marks the check finished so IsSetuped can still turn true; IsNeedDownload then
				// returns false and nothing is loaded.
				_isFinishedCheckNeedDL = true;
            }
		}

		public void ResponseNoticeNeedDownloadCallback()
		{
			_isFinishedCheckNeedDL = true;
			// When no download is needed, the atlas counter stays 0 and no story load starts, so
			// IsSetuped becomes true at once.
			if (IsNeedDownload())
            {
				FirstCharaIDLoad();

				// 画像の読み込み開始
				_numLoadingCharaBodyAtras = characterMax;
				for (int i = 0; i < _characterIDs.Length; i++)
                {
					_atlasCharacterBodys[i] = null;
					uint tableID = CharaTable.GetCharaGraphicID(_characterIDs[i].value);
					// GetTexture may deliver through the callback or return the atlas directly;
					// the null check on the slot skips a second LoadTextureEndCallback when the
					// callback already filled it, which would decrement the counter twice.
					UIAtlas atlas = TextureLoader<BodyTextureLoader>.GetTexture(tableID, LoadTextureEndCallback, true);
					if (atlas != null && _atlasCharacterBodys[i] == null)
                    {
						LoadTextureEndCallback(atlas, tableID);
                    }
                }

				if (_dlType == DLType.First)
				{
					// 最初のみストーリーテキストを読み込む
					_characterSelectMax += 1;
					_gameObjectStory.SetActive(true);
					_gameObjectCharacter.SetActive(false);

					string assetBundlePath = assetFilePath.ToLower() + storyTextFilePath.ToLower();
					// Update polls this bundle each frame until it is loaded.
					Evlalin.AssetBundleManager.LoadAssetBundleUnit(assetBundlePath, false);
					_isLoadingStoryText = true;
				}
				else
                {
					// 2周目以降はストーリーを見せない
					_gameObjectIndicatorOffs[_gameObjectIndicatorOffs.Length - 1].SetActive(false);
					_gridIndicator.Reposition();

					_gameObjectStory.SetActive(false);
					_gameObjectCharacter.SetActive(true);
				}
            }
		}

		/// <summary>
		/// Matches by graphic ID, not slot, so every slot whose character uses this graphic
		/// receives the atlas, while the counter drops by one per call.
		/// </summary>
		public void LoadTextureEndCallback(UIAtlas atlas, uint tableID)
        {
			for (int i = 0; i < _characterIDs.Length; i++)
            {
				uint id = CharaTable.GetCharaGraphicID(_characterIDs[i].value);
				if (id == tableID)
                {
					_atlasCharacterBodys[i] = atlas;
				}
			}
			_numLoadingCharaBodyAtras--;
        }
			
		public bool IsSetuped()
        {
			// Ready only when the need check has answered, no body atlas is outstanding and the
			// story text has been read.
			return _isFinishedCheckNeedDL && _numLoadingCharaBodyAtras == 0 && _isLoadingStoryText == false;
        }

		/// <summary>
		/// DLを必要としているか
		/// </summary>
		public bool IsNeedDownload()
		{
			// False with no downloader or once it reports the end; otherwise the downloader
			// decides whether the window is needed.
			if (_assetDownloader == null)
            {
				return false;
            }
			if (_assetDownloader.IsEnd())
            {
				return false;
            }

			return _assetDownloader.IsNeedDownloadWindow();
		}

		public float GetTotalDownloadSize()
        {
			if (_assetDownloader == null)
            {
				return 0f;
			}
			uint sizeByte = _assetDownloader.GetTotalDownloadSize();
			// Bytes to megabytes: 5242880 bytes gives 5.0.
			float sizeMByte = (float)sizeByte / 1024f / 1024f;
			return sizeMByte;
		}

		public DLType GetDLType()
        {
			return _dlType;
        }

		/// <summary>
		/// CSVから表示するキャラクターIDを読み込む
		/// </summary>
		void FirstCharaIDLoad()
        {
			// Reads the first column of each row, at most characterMax rows; with fewer rows the
			// remaining slots keep their previous IDs, and uint.Parse throws on a non-numeric
			// cell.
			string[][] arg = CSV.ReadCSV(_textAssetCharaID);
			for (int i = 0; i < arg.Length && i < characterMax; i++)
            {
				_characterIDs[i].value = uint.Parse(arg[i][0]);
			}
		}

		/// <summary>
		/// バージョン情報の数字を擬似乱数のシードにしてキャラクターを抽選する
		/// 抽選対象数はユーザー情報から取得
		/// </summary>
		void UpdateCharaIDLoad()
		{
			int charaNum = BackupData.userInfo.GetcharaNum();
		
			Regex reg = new Regex("[^0-9]");
			// Keeps only digits of the client version, so "1.2.3" seeds 123 and the same version
			// always draws the same characters.
			int seed = int.Parse(reg.Replace(Setting.GetClientVersion(), string.Empty));
			System.Random r = new System.Random(seed);
			int i = 0;
			while (i < characterMax)
            {
				uint charaID = 0;
				// r.Next(charaNum) yields a table index from 0 to charaNum - 1.
				charaID = CharaTable.GetID((uint)r.Next(charaNum));
				CharaRarity rarity = CharaTable.GetCharaRarity(charaID);
				// Each rejection (Normal or Rare2 rarity, no valid limit-break next ID, a
				// duplicate) redraws without advancing i.
				if (rarity == CharaRarity.Normal || rarity == CharaRarity.Rare2)
                {
					continue;
				}
				uint szNextCharaID = CharaTable.GetLimitBleakNextCharaID(charaID);
				if (!ConvertID.IsValid(szNextCharaID))
				{
					continue;
				}
				// 被ったらガチャを回しなおす
				for (int j = 0; j < i; j++)
				{
					if (_characterIDs[j].value == charaID)
                    {
						charaID = Defines.InvalidID;
					}
                }
				if (!ConvertID.IsIDType(charaID, MinoType.IDType.CharaID))
				{
					continue;
				}
				_characterIDs[i].value = charaID;
				i += 1;
			}
		}
	
		public void SetStartFadeoutCallBack(FinishedCallback callback)
		{
			_callbackStartFadeout = callback;
		}

		public void SetFinishedCallBack(FinishedCallback callback)
        {
			_callbackFinish = callback;
        }

		/// <summary>
		/// 表示を初期化してダウンロード画面の表示を開始する
		/// </summary>
		public void StartDownload()
        {
			// Zeroes the labels and the x scale of both bars, shows the current page, enters Setup
			// and enables input.
			_labelDLAllMax.text = "0";
			_labelDLFileMax.text = "0";
			_labelDLAllCompleted.text = "0";
			_labelDLFileCompleted.text = "0";
			_labelDLAllPercent.text = "0";
			Vector3 scaleAll = new Vector3(0f, _spriteDLAllBar.transform.localScale.y, _spriteDLAllBar.transform.localScale.z);
			_spriteDLAllBar.transform.localScale = scaleAll;
			Vector3 scaleFile = new Vector3(0f, _spriteDLFileBar.transform.localScale.y, _spriteDLFileBar.transform.localScale.z);
			_spriteDLFileBar.transform.localScale = scaleFile;

			SetCharacter(_characterSelectNow);

			_step = 1;
			SetActiveAllCollider(true);
		}

		public void Update()
        {
			if (_assetDownloader == null)
			{
				return;
			}

			// Polled each frame because the bundle request in ResponseNoticeNeedDownloadCallback
			// does not wait for the load.
			if (_isLoadingStoryText)
            {
				bool loaded = true;
				string nameOnly = null;
				string assetBundlePath = assetFilePath.ToLower() + storyTextFilePath.ToLower();
				LoadedAssetBundle loadedAssetBundle = AssetBundleManager.GetLoadedAssetBundle(assetBundlePath, out nameOnly);
				if (loadedAssetBundle == null)
				{
					loaded = false;
				}
				if (loaded)
				{
					// アセットの読み込み
					TextAsset storyText = Game.Utility.Asset.Load<TextAsset>(storyTextFilePath, ".txt", out nameOnly);
					if (storyText != null)
					{
						_labelStory.text = storyText.text;
						_isLoadingStoryText = false;
						// Unloaded only after the text has been copied into the label.
						AssetBundleManager.UnloadAssetBundle(assetBundlePath, false);
					}
				}
			}

			// The character window ticks every frame, whatever step is current.
			UpdateCharacterWindow();
			switch ((Step)_step)
            {
			case Step.Setup:
                {
					// アニメーション開始
					_animatorBG.Play("AssetDL_BG_Mask_in");
					_animatorWindow.Play("Window_in");
					_animatorTable.Play("Table_in");

					if (_dlType == DLType.First)
                    {
						_labelTitleUpdate.text = string.Empty;
					}
					else
                    {
						_labelTitleFirst.text = string.Empty;
					}
					 
					// Setup lasts one frame: it starts the intro animations and blanks the title
					// label not matching the download type.
					_step++;
                }
				break;

			case Step.Fadein:
                {
					// Waits until none of the three intro animations is still playing.
					if (Evlalin.Utility.AnimatorIsPlaying(_animatorWindow, "Window_in") ||
						Evlalin.Utility.AnimatorIsPlaying(_animatorBG, "AssetDL_BG_Mask_in") ||
						Evlalin.Utility.AnimatorIsPlaying(_animatorTable, "Table_in"))
					{
						break;
					}

					// タップ促し矢印エフェクトのスタート
					_tweenArrowL.SetActive(true);
					_tweenArrowR.SetActive(true);
					_bundleTweenArrowL.Play();
					_bundleTweenArrowR.Play();

                    // ダウンロード開始
					_assetDownloader.StartDownloadAssetBundle();
					_step++;
				}
				break;

			case Step.Downloading:
                {
					// ゲージの更新
					UpdateGauge();

					// 一定時間ごとにキャラクター切り替え
					_characterAutoChangeTimer += Time.deltaTime;
					// Auto-advance behaves like the right arrow: wraps past the last page to 0 and
					// slides right.
					if (_characterAutoChangeTimer > characterAutoChangeTime)
					{
						_characterAutoChangeTimer = 0f;
						_characterSelectNow++;
						if (_characterSelectNow >= _characterSelectMax)
						{
							_characterSelectNow = 0;
						}
						// Colliders stay off until the window's Fadein finishes.
						SetActiveAllCollider(false);
						_characterWindowStep = CharacterWindowStep.Slide_R;
					}

                    // ダウンロード結果チェック
                    if (!_assetDownloader.IsEnd())
                    {
                        break;
                    }
					// すべてダウンロード完了のため所持キャラクター数をテーブルの数に更新して保存
					{
						// After a full download the stored character count is set to the table
						// size and saved; UpdateCharaIDLoad draws from this count.
						BackupData.UserInfo userInfo = BackupData.GetUserInfo();
						userInfo.SetcharaNum(CharaTable.GetSize());
						BackupData.SetUserInfo(userInfo);
						BackupData.userInfo.Save();
					}

					SetActiveAllCollider(false);
					SoundManager.PlaySE("SE_TOWN_COMMON_ITEM_GET", 0f, -1);
					_step++;
					// Reset here because WaitFrame measures from the moment the download ended.
					_timerEndAfterWait = 0f;
				}
				break;

			case Step.WaitFrame:
                {
					// ゲージの更新
					UpdateGauge();

					_timerEndAfterWait += Time.deltaTime;
					if (_timerEndAfterWait < frameWait)
                    {
						break;
                    }

					// アニメーション開始
					_animatorBG.Play("AssetDL_BG_Mask_out");
					_animatorWindow.Play("Window_out");
					_animatorTable.Play("Table_out");

					// タップ促し矢印エフェクトの停止
					_bundleTweenArrowL.Stop(0f);
					_bundleTweenArrowR.Stop(0f);
					_tweenArrowL.SetActive(false);
					_tweenArrowR.SetActive(false);

					// 後続のフェードアウト開始コールバック
					if (_callbackStartFadeout != null)
                    {
						// The start-fadeout callback fires as the out animations begin;
						// _callbackFinish fires once they stop.
						_callbackStartFadeout(0);
                    }

					_step++;
				}
				break;

			case Step.Fadeout:
                {
					// アニメの終了待ち
					if (Evlalin.Utility.AnimatorIsPlaying(_animatorWindow) ||
						Evlalin.Utility.AnimatorIsPlaying(_animatorBG) ||
						Evlalin.Utility.AnimatorIsPlaying(_animatorTable))
					{
						break;
					}
					// 後続のフェードアウト完了コールバック
					if (_callbackFinish != null)
                    {
						_callbackFinish(0);
                    }

					SetActiveAllCollider(false);
					_step++;
                }
				break;

			case Step.Completed:
                {
                }
                break;
            }
        }

		// AssetDownload毎フレームのUI更新処理まとめ
		public void UpdateGauge()
        {
			// The overall bar uses bytes, e.g. 2.5 MB of 10 MB gives 0.25 and the label "25.0";
			// the file bar uses the current file's progress, kept from going backwards.
			uint totalSize = _assetDownloader.GetTotalDownloadSize();
			uint downLoadedSize = _assetDownloader.GetProgressDownloadSize();
			float totalNum = _assetDownloader.GetDownloadTotalFileNum();
			float downLoadedNum = _assetDownloader.GetDownloadCompleteFileNum();

			float totalPercent = 0.0f;
			float totalPercentForUpdatedFile = 0.0f;
			if (totalSize != 0)
            {
				// 全体量-byte数でパーセントを出す（重いファイルが１つあるとおかしくなるが仕方ない）
				totalPercent = ((float)downLoadedSize / (float)totalSize);
			}
			if (totalNum != 0)
            {
				totalPercentForUpdatedFile = _assetDownloader.GetDownloadingFileProgress();
			}
			// When the completed count moves, e.g. from 3 to 4, the file bar shows full for that
			// frame and the floor resets to 0, so the next file starts from its own progress.
			if (_completedFileNumOld != (int)downLoadedNum)
            {
				// ダウンロード済みファイル数が変更されたら進捗バーをリセット
				totalPercentForUpdatedFile = 1.0f;
				_totalPercentOld = 0f;
            }
            else
            {
				// 進捗バーが前回より戻らないようにする
				if (totalPercentForUpdatedFile < _totalPercentOld)
				{
					// 大きいファイルの分割ダウンロードが来て描画を戻さないパターン
					totalPercentForUpdatedFile = _totalPercentOld;
				}
				_totalPercentOld = totalPercentForUpdatedFile;
			}
			if (_assetDownloader.IsEnd())
            {
				// Once the downloader reports the end, both bars are forced full whatever the
				// counters say.
				totalPercent = 1.0f;
				totalPercentForUpdatedFile = 1.0f;
			}
			// 次回の更新判定に使う
			_completedFileNumOld = (int)downLoadedNum;
			// リミッタ
			if (totalPercentForUpdatedFile > 1.0f)
			{
				totalPercentForUpdatedFile = 1.0f;
			}
			if (totalPercent > 1.0f)
			{
				totalPercent = 1.0f;
			}

			// 物理ビットで更新（総数）
			Vector3 scaleAll = new Vector3(totalPercent, _spriteDLAllBar.transform.localScale.y, _spriteDLAllBar.transform.localScale.z);
			_spriteDLAllBar.transform.localScale = scaleAll;

			// 物理ビットで更新（略数）
			Vector3 scaleFile = new Vector3(totalPercentForUpdatedFile, _spriteDLFileBar.transform.localScale.y, _spriteDLFileBar.transform.localScale.z);
			_spriteDLFileBar.transform.localScale = scaleFile;

			// 数値更新
			float totalSizeMByte = totalSize  / 1024f / 1024f;
			float aleadyDownloadSize = downLoadedSize / 1024f / 1024f;
			totalPercent = totalPercent * 100f;
			_labelDLAllCompleted.text = aleadyDownloadSize.ToString("F1");
			_labelDLAllMax.text = totalSizeMByte.ToString("F1");
			_labelDLFileCompleted.text = downLoadedNum.ToString();
			_labelDLFileMax.text = totalNum.ToString();
			// Program text entry 2 is the format string and receives the percentage with one
			// decimal.
			_labelDLAllPercent.text = string.Format(_programText.GetText(2, false), totalPercent.ToString("F1"));
		}

		public void UpdateCharacterWindow()
        {
			switch (_characterWindowStep)
            {
			case CharacterWindowStep.Wait:
				break;
			case CharacterWindowStep.Slide_L:
                // Moving left from page 0 wraps to the last page, so this is the case where the
                // story page is being left.
                if (_dlType == DLType.First && 
					_characterSelectNow == _characterSelectMax - 1)
				{
					_animatorWindow.Play("Window_Fadeout_story");
				}
				else
                {
					_animatorWindow.Play("Window_Fadeout_toRight");
				}
				_characterWindowStep = CharacterWindowStep.Fadeout_L;
				break;
			case CharacterWindowStep.Fadeout_L:
				if (Evlalin.Utility.AnimatorIsPlaying(_animatorWindow))
				{
					break;
				}

				// Loads the new page; in First mode page 0 is the story, so the story object
				// replaces the character object.
				SetCharacter(_characterSelectNow);
				if (_dlType == DLType.First && 
					_characterSelectNow == 0)
                {
					_gameObjectStory.SetActive(true);
					_gameObjectCharacter.SetActive(false);
					_animatorWindow.Play("Window_Fadein_story");
                }
                else
                {
					_gameObjectStory.SetActive(false);
					_gameObjectCharacter.SetActive(true);
					_animatorWindow.Play("Window_Fadein_fromLeft");
				}
				_characterWindowStep = CharacterWindowStep.Fadein;
				break;
			case CharacterWindowStep.Slide_R:
				// In First mode, reaching page 1 by moving right means the story page is being
				// left.
				if (_dlType == DLType.First && 
					_characterSelectNow == 1)
                {
					_animatorWindow.Play("Window_Fadeout_story");
				}
				else
				{
					_animatorWindow.Play("Window_Fadeout_toLeft");
				}
				_characterWindowStep = CharacterWindowStep.Fadeout_R;
				break;
			case CharacterWindowStep.Fadeout_R:
				if (Evlalin.Utility.AnimatorIsPlaying(_animatorWindow))
				{
					break;
				}

				SetCharacter(_characterSelectNow);
				if (_dlType == DLType.First &&
					_characterSelectNow == 0)
				{
					_gameObjectStory.SetActive(true);
					_gameObjectCharacter.SetActive(false);
					_animatorWindow.Play("Window_Fadein_story");
                }
                else
                {
					_gameObjectStory.SetActive(false);
					_gameObjectCharacter.SetActive(true);
					_animatorWindow.Play("Window_Fadein_fromRight");
				}
				_characterWindowStep = CharacterWindowStep.Fadein;
				break;

			case CharacterWindowStep.Fadein:
				if (Evlalin.Utility.AnimatorIsPlaying(_animatorWindow))
				{
					break;
				}

				// Input comes back only during Downloading, so after the download ends the
				// colliders stay off.
				if (_step == (int)Step.Downloading)
                {
					SetActiveAllCollider(true);
				}
				_characterWindowStep = CharacterWindowStep.Wait;
				break;
			}
        }

		// 左ボタンを押したら前のページへ
		public void OnButtonLeftReaction()
        {
			// 自動スライド用タイマー初期化
			_characterAutoChangeTimer = 0f;
			_characterSelectNow--;
			if (_characterSelectNow < 0)
            {
				// Wraps from the first page to the last.
				_characterSelectNow = _characterSelectMax - 1;
            }
			SetActiveAllCollider(false);
			_characterWindowStep = CharacterWindowStep.Slide_L;

			SoundManager.PlaySE("SE_UICOMMON_SLIDE_01", 0f, -1);
		}

		// 右ボタンを押したら次のページへ
		public void OnButtonRightReaction()
        {
			// 自動スライド用タイマー初期化
			_characterAutoChangeTimer = 0f;
			_characterSelectNow++;
			if (_characterSelectNow >= _characterSelectMax)
			{
				// Wraps from the last page to the first.
				_characterSelectNow = 0;
			}
			SetActiveAllCollider(false);
			_characterWindowStep = CharacterWindowStep.Slide_R;

			SoundManager.PlaySE("SE_UICOMMON_SLIDE_01", 0f, -1);
		}

		// コライダーのアクティブ設定（連続クリックして更新のタイミングを外すため）
		public void SetActiveAllCollider(bool set)
		{
			// Arrow colliders at indices 0 and 1 plus the swipe field are toggled together.
			_colliderArrows[0].enabled = set;
			_colliderArrows[1].enabled = set;
			_colliderSwipeField.enabled = set;
		}

		// 説明用キャラクターの設定
		public void SetCharacter(int index)
		{
			// インデックスマーカーの更新
			_gameObjectIndicatorOn.transform.localPosition = _gameObjectIndicatorOffs[index].transform.localPosition;
			if (_dlType == DLType.First)
            {
				// In First mode, page 0 is the story, so page 1 shows character slot 0 and page 0
				// gives -1.
				index--;
			}

			Debug.Log("SetCharacter " + index);
			// Returns early for the story page (-1); only the indicator moves.
			if (0 > index || index >= _characterSelectMax)
			{
				return;
			}

			// Hidden first and shown only when the atlas is loaded, using the atlas's first
			// sprite.
			_spriteChara.gameObject.SetActive(false);
			uint tableID = _characterIDs[index].value;
			if (_atlasCharacterBodys[index])
			{
				_spriteChara.atlas = _atlasCharacterBodys[index];
				_spriteChara.spriteName = _atlasCharacterBodys[index].spriteList[0].name;
				_spriteChara.gameObject.SetActive(true);
			}

			// Name, nickname, text and rarity come from the table, even when no atlas is loaded.
			_labelName.text = CharaTable.GetName(tableID);
			_labelNickname.text = CharaTable.GetNickName(tableID);
			_labelText.text = CharaTable.GetText(tableID);
			_charaRarityStar.SetRarity(CharaTable.GetCharaRarity(tableID), CharaRarityStar.Pivot.Left);
		}
	}
}
