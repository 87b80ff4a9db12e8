/*
 * Unity singleton that loads sound clips by label and plays them in four categories: BGM with an
 * intro source and a loop source per slot and crossfades, a pool of sixteen SE entries kept in
 * priority order, one ME track and one voice track. Awake starts loading a label-table bundle, and
 * Update polls until its CSV rows are parsed into LabelInfo entries. LoadSoundData then
 * reference-counts each requested label per category and fills the clips through the LoadAsyncClip
 * coroutine. Initialize must be called before Update's per-category updates run, because it
 * creates the AudioSources and play-state objects they use. Each frame the Update methods advance
 * delays and fades and rewrite every source volume from GetCalculatedVolume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Evlalin
{
    /// <summary>
    /// Public members are static and reach state through Instance. Most of them dereference arrays
    /// and dictionary entries that Initialize creates, so Initialize must run after the instance
    /// exists and before anything is loaded or played.
    /// </summary>
    public class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
        //=====================================================
        /// <summary> このラベルが呼びだされたらBGM停止 </summary>
        const string bgmlabelStop = "BGM_STOP";
        /// <summary> ボリュームの最大値 </summary>
        const float volumeMax = 256;
        /// <summary> BGM再生可能数 </summary>
        const int bgmPlayMax = 2;
        /// <summary> SE再生可能数 </summary>
        const int sePlayMax = 16;
        /// <summary>SEの優先度の最大値</summary>
        const int priorityMax = 4;
        /// <summary> SEの優先度の最小値 </summary>
        const int priorityMin = 0;
        /// <summary> ME再生時にBGM＆SEにかけるボリュームの割合 </summary>
        const float reduceByMEVolume = 0;
        /// <summary> BGMの切り替え時のデフォルトのフェード時間（秒） </summary>
        const float bgmChangeFadeTimeDefault = 1f;

        /// <summary> 「assets/resources/」より深い階層 </summary>
        public const string audioFolder = "assets/resources/sound/";

        /// <summary> 「assets/resources/」より深い階層 </summary>
        public const string audioTableFolder = "assets/resources/sound/tabledata/";

        /// <summary>
        /// Used both as the file part of the label-table bundle path and as the name of the
        /// TextAsset loaded from that bundle.
        /// </summary>
        private const string labelTabelLabel = "soundlabeltable";

        /// <summary>
        /// LoadAsyncClip makes sure this bundle is loaded before it loads any clip. SE and ME clips
        /// whose label is not flagged isVoice are read from it.
        /// </summary>
        public const string audioAssetbundleSE = "assets/resources/sound/se";
        /// <summary>
        /// Bundle that LoadAsyncClip reads for labels flagged isVoice. LoadAsyncClip checks whether
        /// it is loaded but does not start loading it.
        /// </summary>
        public const string audioAssetbundleVoice = "assets/resources/sound/voice";

        /// <summary>
        /// Asset-name prefixes that are combined with the file name, lowercased, and passed with
        /// the bundle path to Game.Utility.Asset.Load.
        /// </summary>
        public const string audioSEAssetNameFolder = "sound/se/";
        public const string audioVoiceAssetNameFolder = "sound/voice/";

        /// <summary> ラベルつき音声データ </summary>
        public struct LabelInfo
        {
            /// <summary>
            /// Indexes _audioDataDictionarys and the other per-category arrays, so it has to be
            /// below SoundType.Max when it is used for a lookup.
            /// </summary>
            public SoundType soundType;
            public string audioFileName;
            /// <summary>
            /// An empty value means there is no loop file. A non-empty value makes BGM load a
            /// separate loop clip, and makes SE, ME and voice load only this file and treat the
            /// sound as looping.
            /// </summary>
            public string loopAudioFileName;
            /// <summary>
            /// Table volume on the 0–256 scale that GetCalculatedVolume divides by volumeMax.
            /// </summary>
            public int volume;
            /// <summary>
            /// Ordering value that PlaySECore uses when the caller passes -1.
            /// </summary>
            public int priority;
            /// <summary>
            /// MakeSoundLabellTable sets this when the label starts with VOICE. LoadAsyncClip uses
            /// it to choose the voice bundle and asset folder.
            /// </summary>
            public bool isVoice;
            public bool isAssetBundle;

            /// <summary>
            /// soundType stays at SoundType.Max and isVoice at false, so both must be set before a
            /// value built this way is used for category lookups.
            /// </summary>
            public LabelInfo(string audioFileName, string loopAudioFileName, int volume, int priority, bool isAssetBundle)
            {
                this.soundType = SoundType.Max;
                this.audioFileName = audioFileName;
                this.loopAudioFileName = loopAudioFileName;
                this.volume = volume;
                this.priority = priority;
                this.isVoice = false;
                this.isAssetBundle = isAssetBundle;
            }

            /// <summary>
            /// Looping depends only on whether a loop file name is present; there is no separate
            /// flag. PlayME and PlaySECore copy this result into their _isLoop fields.
            /// </summary>
            public bool IsHaveLoopAudio()
            {
                return (loopAudioFileName.Length != 0);
            }
        }

        /// <summary> ロードに必要な情報 </summary>
        public struct LoadInfo
        {
            //! ロード対象のラベル文字列
            public string label;
            //! 優先ロードかどうか
            public bool bPriorityHigh;

            public LoadInfo(string label, bool bPriorityHigh)
            {
                this.label = label;
                this.bPriorityHigh = bPriorityHigh;
            }
        }
        
        /// <summary> 読込済みの音声情報 </summary>
        private struct AudioData
        {
            /// <summary> 単発再生用 </summary>
            public AudioClip onceClip;
            /// <summary> ループ再生用 </summary>
            public AudioClip loopClip;
            /// <summary> データのラベル情報 </summary>
            public LabelInfo info;
            /// <summary> リクエスト数 </summary>
            private int requestNum;

            /// <summary>
            /// Starts with one request, which matches the LoadSoundData call that creates the
            /// entry. The clips stay null until LoadAsyncClip fills them in.
            /// </summary>
            public AudioData(AudioClip onceClip, AudioClip loopClip, LabelInfo info)
            {
                this.onceClip = onceClip;
                this.loopClip = loopClip;
                this.info = info;
                this.requestNum = 1;
            }

            /// <summary>
            /// Prefers the loop clip. SE, ME and voice entries hold only one of the two clips. A
            /// BGM entry can hold both, and PlayBGMCore reads those fields directly instead of
            /// calling this.
            /// </summary>
            public AudioClip GetClip()
            {
                if (loopClip != null)
                {
                    return loopClip;
                }
                else
                {
                    return onceClip;
                }
            }

            /// <summary>
            /// AudioData is a struct, so this changes only the copy it is called on. Callers read
            /// the entry out of the dictionary, call this, and store the copy back.
            /// </summary>
            public void AddRequest()
            {
                requestNum++;
            }

            /// <summary>
            /// Returns whether requests remain. For an entry requested by two lists, the first
            /// release returns true and the second returns false; UnLoadSoundData removes the entry
            /// at that point.
            /// </summary>
            public bool ReleaseRequest()
            {
                requestNum--;
                return IsRequested();
            }

            public bool IsRequested()
            {
                return (requestNum > 0);
            }
        };

        /// <summary> BGMの再生情報 </summary>
        private class BGMPlayData
        {
            /// <summary>
            /// Keys of _audioSources. Intro plays the one-shot clip, and Loop is scheduled to start
            /// when the intro ends.
            /// </summary>
            public enum SourceSlot
            {
                Intro,
                Loop,
            };

            /// <summary>
            /// Initialize creates one AudioSource per SourceSlot here; the field is null until
            /// then.
            /// </summary>
            public Dictionary<BGMPlayData.SourceSlot, AudioSource> _audioSources;
            /// <summary>
            /// Label this slot last started. It is kept after playback ends, so IsPlayBGM also
            /// checks each source's isPlaying.
            /// </summary>
            public string _label;
            /// <summary>
            /// Label volume on the 0–256 scale. Every frame it is combined with _fadeVolume.
            /// </summary>
            public int _volume;
            /// <summary>
            /// Fade multiplier from 0 to 1. UpdateBGM advances it and multiplies it into the volume
            /// of every source in this slot.
            /// </summary>
            public float _fadeVolume;
            public FadeType _fadeType;
            /// <summary>
            /// Seconds elapsed in the current fade. UpdateBGM derives _fadeVolume from the ratio of
            /// this value to _fadeTimeMax.
            /// </summary>
            public float _fadeTime;
            public float _fadeTimeMax;

            public BGMPlayData()
            {
                this._audioSources = null;
                this._label = string.Empty;
                this._volume = (int)volumeMax;
                this._fadeVolume = 1.0f;
                this._fadeType = FadeType.None;
                this._fadeTime = 0.0f;
                this._fadeTimeMax = 0.0f;
            }
        }

        /// <summary> SEの再生情報 </summary>
        private class SEPlayData
        {
            //! SE用AudioSource
            public AudioSource _audioSource;
            //! 再生中の音声ラベル
            public string _label;
            //! 音量
            public int _volume;
            //! 現在のフェード音量
            public float _fadeVolume;
            //! フェード状態
            public FadeType _fadeType;
            //! フェード経過時間
            public float _fadeTime;
            //! フェード時間最大値
            public float _fadeTimeMax;
            //! 再生の優先度
            public int _priority;
            //! このクラスの管理して再生しているか
            public bool _isPlaying;
            //! 直近で再生されたか
            public bool _isPlayedNow;
            //! ループ再生か
            public bool _isLoop;
            //! ボイスかどうか
            public bool _isVoice;
            //! ボイスとして再生されたかどうか
            public bool _isTitleCall;

            /// <summary>
            /// Pool entries are built once in Initialize and reused. PlaySECore overwrites the
            /// label, priority, volume, fade and flags each time it picks an entry. _isPlaying is
            /// false both when the entry is paused and when it is stopped. It differs from the
            /// AudioSource's own isPlaying, and UpdateSE compares the two to detect that a clip has
            /// ended.
            /// </summary>
            public SEPlayData()
            {
                this._audioSource = null;
                this._label = string.Empty;
                this._volume = (int)volumeMax;
                this._fadeVolume = 1.0f;
                this._fadeType = FadeType.None;
                this._fadeTime = 0.0f;
                this._fadeTimeMax = 0.0f;
                this._priority = 0;
                this._isPlaying = false;
                this._isPlayedNow = false;
                this._isLoop = false;
                this._isVoice = false;
                this._isTitleCall = false;
            }
        }

        /// <summary> SEのウェイト情報 </summary>
        private class SEWaitData
        {
            //! 遅延時間指定された音声ラベル
            public string _label;
            //! 優先度
            public int _priority;
            //! 遅延時間
            public float _delay;
            //! 遅延カウント停止中か
            public bool _isPause;
            //! 遅延カウンタ
            private float _delayFrameCounter;

            /// <summary>
            /// The delay is in seconds. PlaySE creates a wait entry only when the delay is not
            /// zero.
            /// </summary>
            public SEWaitData(string label, int priority, float delay)
            {
                Debug.Assert(delay >= 0.0f);
                this._label = label;
                this._priority = priority;
                this._delay = delay;
                this._delayFrameCounter = 0.0f;
                this._isPause = false;
            }

            /// <summary>
            /// UpdateSE calls this once per frame. It returns true on the first frame the
            /// accumulated time exceeds _delay; a paused entry neither advances nor fires. For
            /// example, a delay of 0.25 s at 0.1 s per frame accumulates 0.1, 0.2 and 0.3, so it
            /// fires on the third frame.
            /// </summary>
            public bool AdvanceDelay()
            {
                if (_isPause)
                {
                    return false;
                }

                _delayFrameCounter += Time.deltaTime;
                if (_delayFrameCounter > _delay)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary> MEの再生情報 </summary>
        private class MEPlayData
        {
            //! AudioSource
            public AudioSource _audioSource;
            //! 再生中の音声ラベル
            public string _label;
            //! 音量
            public float _volume;
            //! 一時停止中か
            public bool _isPlaying;
            //! ループするか
            public bool _isLoop;

            /// <summary>
            /// _volume starts at volumeMax and PlayME replaces it with the label volume. A
            /// non-empty label with _isPlaying false is what IsPauseME reports as paused.
            /// </summary>
            public MEPlayData()
            {
                this._audioSource = null;
                this._label = string.Empty;
                this._volume = volumeMax;
                this._isPlaying = false;
                this._isLoop = false;
            }
        }

        /// <summary> ボイスの再生情報 </summary>
        private class VoicePlayData
        {
            //! AudioSource
            public AudioSource _audioSource;
            //! 再生中の音声ラベル
            public string _label;
            //! 音量
            public float _volume;
            //! 一時停止中か
            public bool _isPlaying;

            /// <summary>
            /// Same layout as the ME data but without looping. PlayVoice sets _volume from the
            /// label, and IsPauseVoice reads _isPlaying together with _label.
            /// </summary>
            public VoicePlayData()
            {
                this._audioSource = null;
                this._label = string.Empty;
                this._volume = volumeMax;
                this._isPlaying = false;
            }
        }

        /// <summary> デバック用のフェードクラス </summary>
        private class TemporarilyFade
        {
            /// <summary>
            /// _time is the fade length in frames and _count is the number of frames done. A _time
            /// of 0 means no fade is running.
            /// </summary>
            int _time;
            int _count;
            /// <summary>
            /// _volume is the current multiplier, which Update moves linearly from _start to _end.
            /// </summary>
            float _volume = 1.0f;
            float _start = 1.0f;
            float _end = 1.0f;
            public TemporarilyFade() { Initialize(); }
            public void Initialize()
            {
                _volume = 1.0f;
                _start = 1.0f;
                _end = 1.0f;
                _time = 0;
                _count = 0;
            }

            public float volume
            {
                get { return _volume; }
            }

            /// <summary>
            /// UpdateBGM runs this once per frame for each category. For example, SetFade(0.5, 10)
            /// starting from 1.0 gives 1 + (0.5 - 1) × 4/10 = 0.8 after four calls and 0.5 after
            /// ten. At that point _time and _count reset and the volume stays at 0.5.
            /// </summary>
            public void Update()
            {
                if (_time > 0)
                {
                    _count++;
                    _volume = _start + (_end - _start) * (float)_count / (float)_time;
                    if (_count >= _time)
                    {
                        _time = 0;
                        _count = 0;
                    }
                }
            }

            public bool IsFade()
            {
                return (_time != 0) ? true : false;
            }

            /// <summary>
            /// The fade starts from the current volume, so starting a new fade during another one
            /// continues without a jump. Targets outside 0..1 are ignored. A frame count of 0 sets
            /// the endpoints but leaves _time at 0, so the volume does not change.
            /// </summary>
            public void SetFade(float targetVolume, int frame)
            {
                if ((targetVolume < 0.0f) || (targetVolume > 1.0f))
                {
                    return;
                }
                _start = _volume;
                _end = targetVolume;
                _time = frame;
                _count = 0;
            }
        }

        /// <summary> ロード情報リスト生成クラス </summary>
        public class LoadInfoListMaker
        {
            public LoadInfoListMaker()
            {

            }

            //! ロード情報追加
            public void Add(string soundLabel, bool bPriorityHigh = false)
            {
                // Once GetAndFix has handed the list out, further Add calls are ignored.
                if (_fixed)
                {
                    return;
                }

                LoadInfo loadInfo = new LoadInfo(soundLabel, bPriorityHigh);
                _loadoInfoList.Add(loadInfo);
            }

            //! リストの取得と同時にロードシーンでの編集機能を打ち切る
            public SoundLoadInfoList GetAndFix()
            {
                // Returns the maker's own list object, so every call returns the same instance.
                _fixed = true;
                return _loadoInfoList;
            }

            bool _fixed = false;
            SoundLoadInfoList _loadoInfoList = new SoundLoadInfoList();
        };

        /// <summary> BGM/SEのフェード状態 </summary>
        public enum FadeType
        {
            None = 0,   //<! 何もしてない
            In,         //<! フェードイン中
            Out,        //<! フェードアウト中
        };

        //=====================================================
        private float _masterVolume = 1f;
        /// <summary>
        /// Per-category multipliers from the settings, indexed by SoundType. Initialize sets them
        /// all to 1.
        /// </summary>
        private float[] _categoryVolumes = new float[(int)SoundType.Max];
        /// <summary>
        /// Normally 1. It is set to reduceByMEVolume while an ME plays, and set back to 1 when the
        /// ME stops, is paused or finishes.
        /// </summary>
        private float _reduceByMEVolume = 1.0f;

        /// <summary> デバック用のフェード情報 </summary>
        private TemporarilyFade[] _temporarilyFades;

        /// <summary> SE遅延通知情報 </summary>
        private List<SEWaitData> _seWaitList = new List<SEWaitData>();
        /// <summary> SE再生中の情報リスト </summary>
        private List<SEPlayData> _sePlayList = new List<SEPlayData>();

        /// <summary> BGM 再生中の情報リスト </summary>
        private BGMPlayData[] _bgmPlayDatas;
        /// <summary> SE再生中の情報リスト </summary>
        private SEPlayData[] _sePlayDatas;
        /// <summary> ME再生中の情報リスト </summary>
        private MEPlayData _mePlayData;
        /// <summary> Voce再生中の情報リスト </summary>
        private VoicePlayData _voicePlayData;

        /// <summary> Instanceを使用できるかをしめすフラグ </summary>
        private bool _isInitialized = false;


        /// <summary>
        /// Lowercased name of the load list being built. MakeSoundLoadInfoList uses it as both the
        /// bundle path suffix and the asset name.
        /// </summary>
        private static string _soundDataLabelCurrent = null;
        /// <summary>
        /// Result of the last MakeSoundLoadInfoList that completed. GetSoundLoadInfoList returns
        /// null instead while a new list is being built.
        /// </summary>
        private static SoundLoadInfoList _audioLoadInfoListCurrent = null;

        /// <summary> ラベル情報辞書 </summary>
        private Dictionary<string, LabelInfo> _labelDataDictionary = new Dictionary<string, LabelInfo>();
        /// <summary> 読込済みの音声辞書 </summary>
        private Dictionary<string, AudioData>[] _audioDataDictionarys = new Dictionary<string, AudioData>[(int)SoundType.Max];

        /// <summary> ラベルテーブルを持っているかどうか </summary>
        private bool _isHaveLabelTable = false;

        /// <summary> ロード優先フェーズのFlag </summary>
        private int _loadingPriorityHighNum = 0;
        /// <summary> ロード中のFlag </summary>
        private int _loadingNum = 0;

        /// <summary>
        /// LoadSoundLoadInfoList sets this and MakeSoundLoadInfoList clears it when it finishes.
        /// While it is true, Update retries the build every frame.
        /// </summary>
        private static bool _makeingAudioLoadInfoList = false;


        /// <summary>
        /// Only resets the flag and starts the label-table bundle load. Initialize is a separate
        /// call and must also run before Update uses the play data.
        /// </summary>
        public void Awake()
        {
            // Keeps this GameObject, and the AudioSource components that Initialize adds to it,
            // alive across scene loads.
            DontDestroyOnLoad( gameObject );

            _isInitialized = false;

            LoadSoundLabellTable();
        }


        // Use this for initialization
        private void Start()
        {

        }


        // Update is called once per frame
        private void Update()
        {
            // The table bundle loads asynchronously, so this polls every frame until
            // MakeSoundLabellTable finds the bundle and sets _isHaveLabelTable.
            if( !_isHaveLabelTable )
            {
                MakeSoundLabellTable();
            }

            if (_makeingAudioLoadInfoList)
            {
                MakeSoundLoadInfoList();
            }

            // UpdateBGM runs first and also steps every category's TemporarilyFade. The SE, ME and
            // voice updates that follow therefore use this frame's temporary volume.
            UpdateBGM();
            UpdateSE();
            UpdateME();
            UpdateVoice();
        }


        public static bool IsInitialized()
        {
            return Instance._isInitialized;
        }


        //! Instance生成時に作成してる物はこちらで
        public static void Initialize()
        {
            // Each call adds 22 AudioSource components to this GameObject: four for the two BGM
            // slots, sixteen for SE, one for ME and one for voice.
            SoundManager instance = SoundManager.Instance;

            // Creates one loaded-audio dictionary per category. LoadSoundData and every Play
            // method index into these.
            for (int i = 0; i < (int)SoundType.Max; i++)
            {
                instance._audioDataDictionarys[i] = new Dictionary<string, AudioData>();
            }

            for (int i = 0; i < (int)SoundType.Max; i++)
            {
                instance._categoryVolumes[i] = 1.0f;
            }

            instance._bgmPlayDatas = new BGMPlayData[bgmPlayMax];
            for (int i = 0; i < bgmPlayMax; i++)
            {
                BGMPlayData playData = new BGMPlayData();
                instance._bgmPlayDatas[i] = playData;
                playData._audioSources = new Dictionary<BGMPlayData.SourceSlot, AudioSource>();
                // Adds one source for each SourceSlot value, so the Intro and Loop keys that
                // PlayBGMCore reads exist in every slot.
                foreach (BGMPlayData.SourceSlot slot in System.Enum.GetValues(typeof(BGMPlayData.SourceSlot)))
                {
                    playData._audioSources.Add(slot, instance.gameObject.AddComponent<AudioSource>());
                }
            }
            instance._sePlayDatas = new SEPlayData[sePlayMax];
            for (int i = 0; i < sePlayMax; i++)
            {
                SEPlayData playData = new SEPlayData();
                instance._sePlayDatas[i] = playData;
                playData._audioSource = instance.gameObject.AddComponent<AudioSource>();
            }
            instance._mePlayData = new MEPlayData();
            instance._mePlayData._audioSource = instance.gameObject.AddComponent<AudioSource>();

            instance._voicePlayData = new VoicePlayData();
            instance._voicePlayData._audioSource = instance.gameObject.AddComponent<AudioSource>();

            instance._temporarilyFades = new TemporarilyFade[(int)SoundType.Max];
            for (int i = 0; i < (int)SoundType.Max; i++ )
            {
                instance._temporarilyFades[i] = new TemporarilyFade();
            }

            // Set last, so IsInitialized reports true only after every array and object above has
            // been created.
            instance._isInitialized = true;
        }


        /// <summary>
        /// Asynchronous: this only starts the bundle load and raises _makeingAudioLoadInfoList.
        /// Update then calls MakeSoundLoadInfoList every frame until the list is built. Callers
        /// poll IsLoadingSoundLoadInfoList or GetSoundLoadInfoList for the result.
        /// </summary>
        public static void LoadSoundLoadInfoList(string soundDataLabel)
        {
            Debug.Log("[SoundManager] MakeSoundLoadInfoList Start " + soundDataLabel);
            
            string path = audioTableFolder + soundDataLabel;
            path = path.ToLower();

            // If no such bundle exists, nothing starts and the flag keeps its value, so
            // GetSoundLoadInfoList keeps returning the previous list.
            if (AssetBundleManager.ContainsAssetBundle(path))
            {
                AssetBundleManager.StartLoadingAssetBundle(path);
                _soundDataLabelCurrent = soundDataLabel.ToLower();
                _makeingAudioLoadInfoList = true;
            }
        }


        public static bool IsLoadingSoundLoadInfoList()
        {
            return _makeingAudioLoadInfoList;
        }


        public static SoundLoadInfoList GetSoundLoadInfoList()
        {
            if (_makeingAudioLoadInfoList)
            {
                return null;
            }
            return _audioLoadInfoListCurrent;
        }


        //! サウンドデータ読み込み、イベント登録まで一緒にやるとき用(非同期)
        public static void LoadSoundListAndSoundAsync(string soundDataLabel)
        {
            // Runs the bundle read, CSV parse, label-table wait and LoadSoundData as a coroutine
            // on this instance. It leaves _audioLoadInfoListCurrent untouched.
            SoundManager instance = SoundManager.Instance;
            instance.StartCoroutine(LoadSoundListAndSound(soundDataLabel));
        }


        /// <summary>
        /// Registers every known label from the list in its category dictionary before any clip
        /// loads. It then loads the new labels on a single LoadAsyncClip coroutine, high-priority
        /// entries first.
        /// </summary>
        public static void LoadSoundData(SoundLoadInfoList audioLoadInfoList)
        {
            SoundManager instance = SoundManager.Instance;

            Debug.Log("[SoundManager] LoadSoundData");

            if (audioLoadInfoList == null)
            {
                Debug.Log("[SoundManager] AudioList == null ");
                return;
            }

            SoundLoadInfoList loadListHigh = new SoundLoadInfoList();
            SoundLoadInfoList loadListLow = new SoundLoadInfoList();

            foreach (LoadInfo loadInfo in audioLoadInfoList)
            {
                // Labels missing from the label table are skipped, so the table must already be
                // parsed. LoadSoundListAndSound waits for that before calling here.
                if (loadInfo.label == null || !instance._labelDataDictionary.ContainsKey(loadInfo.label))
                {
                    Debug.Log("[SoundManager] cant load \"" + loadInfo.label + "\" ( label not found ) ");
                    continue;
                }

                LabelInfo li = instance._labelDataDictionary[loadInfo.label];
                Dictionary<string, AudioData> audioDataDictionary = instance._audioDataDictionarys[(int)li.soundType];

                if ((loadInfo.label != null) && audioDataDictionary.ContainsKey(loadInfo.label))
                {
                    // 音声データ読み込み済みの音声はデータのリクエスト数を数える
                    var audioData = audioDataDictionary[loadInfo.label];
                    audioData.AddRequest();
                    audioDataDictionary[loadInfo.label] = audioData;
                }
                else
                {
                    // 音声データ読み込み中リストに情報追加
                    AudioData audioData = new AudioData(null, null, li);
                    // An entry with null clips and one request is stored now. A second request for
                    // the same label before loading finishes therefore only raises the count.
                    // Playing the label in the meantime finds the entry but gets a null clip, and
                    // that play is logged and dropped.
                    audioDataDictionary.Add(loadInfo.label, audioData);

                    if (loadInfo.bPriorityHigh)
                    {
                        loadListHigh.Add(loadInfo);
                    }
                    else
                    {
                        loadListLow.Add(loadInfo);
                    }
                }
            }

            // Each call that starts a coroutine raises both counters once. LoadAsyncClip lowers
            // the high-priority counter after its first list and the total counter at the end. For
            // example, two overlapping loads make _loadingNum 2, and IsLoading stays true until
            // both coroutines finish.
            if (loadListHigh.Count > 0 || loadListLow.Count > 0)
            {
                // 音声データ読み込み
                instance._loadingNum++;
                instance._loadingPriorityHighNum++;
                instance.StartCoroutine(instance.LoadAsyncClip(loadListHigh, loadListLow));
            }
        }

        /// <summary>
        /// True while any LoadAsyncClip coroutine started by LoadSoundData is still running.
        /// </summary>
        public static bool IsLoading()
        {
            return SoundManager.Instance._loadingNum > 0;
        }

        /// <summary>
        /// True while some LoadAsyncClip coroutine has not yet finished its high-priority list.
        /// </summary>
        public static bool IsLoadingPriorityHight()
        {
            return SoundManager.Instance._loadingPriorityHighNum > 0;
        }

        //! 読み込んだ際のSoundLoadInfoListデータから解放
        //! spawn読み込みしたノードをdestroyする前に呼ばれなければならない
        public static void UnLoadSoundData(SoundLoadInfoList audioLoadInfoList)
        {
            // Mirror of LoadSoundData: passing the same list drops one request per label. An entry
            // is removed only when its count reaches zero.
            SoundManager instance = SoundManager.Instance;

            if (audioLoadInfoList == null)
            {
                return;
            }

            foreach (LoadInfo loadInfo in audioLoadInfoList)
            {
                if (loadInfo.label == null || !instance._labelDataDictionary.ContainsKey(loadInfo.label))
                {
                    continue;
                }

                LabelInfo li = instance._labelDataDictionary[loadInfo.label];
                Dictionary<string, AudioData> audioDataDictionary = instance._audioDataDictionarys[(int)li.soundType];

                if ((loadInfo.label != null) && audioDataDictionary.ContainsKey(loadInfo.label))
                {
                    AudioData audioData = audioDataDictionary[loadInfo.label];
                    // The decremented copy is written back before the check, because the struct
                    // was copied out of the dictionary.
                    bool isRequested = audioData.ReleaseRequest();
                    audioDataDictionary[loadInfo.label] = audioData;

                    if (isRequested)
                    {
                        continue;
                    }

                    // Removing the entry drops its clip references. A LoadAsyncClip still running
                    // for this label will find the key gone and discard what it loads.
                    audioDataDictionary.Remove(loadInfo.label);
                }
            }
        }


        /// <summary>
        /// Clears every category regardless of request counts, so later UnLoadSoundData calls for
        /// those lists find nothing to release.
        /// </summary>
        public static void UnLoadSoundDataAll()
        {
            SoundManager instance = SoundManager.Instance;

            for (int i = 0; i < (int)SoundType.Max; ++i)
            {
                instance._audioDataDictionarys[i].Clear();
            }
        }
        
        //! テーブルデータ格納フォルダのパス取得
        public static string GetTableFolderPath()
        {
            return audioTableFolder;
        }


        #region BGM操作

        /// <summary>
        /// BGM再生
        /// </summary>
        /// <param name="label">再生するBGMのラベル</param>
        public static void PlayBGM(string label, float delay = 0.0f)
        {
            // Hard switch: stops the BGM and starts the label in a free slot with no fade. The
            // delay is in seconds and is passed to PlayDelayed.
            SoundManager instance = SoundManager.Instance;

            // The stop label stops the current BGM and plays nothing.
            if (label == bgmlabelStop)
            {
                // ラベルが停止指定ラベルだったら
                StopBGM();
                return;
            }

            // A label can be played only after LoadSoundData has registered it in the BGM
            // dictionary.
            if ((label == null) || !instance._audioDataDictionarys[(int)SoundType.BGM].ContainsKey(label))
            {
                Debug.Log("[SoundManager] play cancel \"" + label + "\" ( data cant found ) ");
                return;
            }

            // StopBGM stops only sources whose isPlaying is true. A slot paused by PauseBGM is
            // therefore left as it is, and PlayBGMCore takes its resume branch for it.
            StopBGM();
            PlayBGMCore(label, delay, 0.0f);
        }

        /// <summary>
        /// クロスフェードつきBGM再生
        /// </summary>
        /// <param name="label">再生するBGMのラベル</param>
        public static void PlayBGMCrossfade(string label, float fadeTime = bgmChangeFadeTimeDefault)
        {
            // Fades the current BGM out and the label in over fadeTime seconds, using the second
            // slot.
            SoundManager instance = SoundManager.Instance;

            if ((label == null) || !instance._audioDataDictionarys[(int)SoundType.BGM].ContainsKey(label))
            {
                Debug.Log("[SoundManager] play cancel \"" + label + "\" ( data cant found ) ");
                return;
            }

            foreach (BGMPlayData i in instance._bgmPlayDatas)
            {
                // A slot that is still fading out from an earlier crossfade is cut off at once.
                // With only two slots, this frees a slot for PlayBGMCore.
                switch (i._fadeType)
                {
                    // 前に鳴らしていた曲がフェードアウト途中ならば、
                    case FadeType.Out:
                    {
                        foreach (AudioSource j in i._audioSources.Values)
                        {
                            if ((j != null) && j.isPlaying)
                            {
                                j.Stop();
                            }
                        }
                        i._fadeType = FadeType.None;
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }

                // If the requested label is already audible in a slot, the call returns without
                // restarting or fading it.
                if (i._label != label)
                {
                    continue;
                }

                // すでに今から再生するBGMが鳴っているならば、何もしない
                foreach (AudioSource j in i._audioSources.Values)
                {
                    if ((j != null) && j.isPlaying)
                    {
                        return;
                    }
                }
            }

            // The order matters. FadeoutBGM marks the currently playing slot as fading out.
            // PlayBGMCore then skips that still-playing slot and starts the new label with a
            // fade-in of the same length.
            FadeoutBGM(fadeTime);
            PlayBGMCore(label, 0.0f, fadeTime);
        }

        /// <summary>
        /// BGM停止
        /// </summary>
        public static void StopBGM()
        {
            // Stops sources immediately but leaves fade state and labels unchanged. Paused sources
            // are not isPlaying, so they stay paused.
            SoundManager instance = SoundManager.Instance;

            // 全部再生終わってても全部AudioSource止めに行く
            foreach (BGMPlayData playData in instance._bgmPlayDatas)
            {
                foreach (AudioSource audioSource in playData._audioSources.Values)
                {
                    if (audioSource.isPlaying)
                    {
                        audioSource.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// BGM再生中かどうか
        /// </summary>
        public static bool IsPlayBGM(string label = null)
        {
            // A null label matches any slot. Slots that are fading out are ignored, so during a
            // crossfade only the incoming label counts as playing.
            SoundManager instance = SoundManager.Instance;

            foreach (BGMPlayData playData in instance._bgmPlayDatas)
            {
                if ((playData._label == label) || (label == null))
                {
                    if (playData._fadeType != FadeType.Out)
                    {
                        foreach (AudioSource audioSource in playData._audioSources.Values)
                        {
                            if (audioSource.isPlaying)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 再生中のBGMをフェードアウト
        /// </summary>
        public static void FadeoutBGM(float fadeTime)
        {
            // Marks every slot that has a playing source as fading out. UpdateBGM then lowers
            // _fadeVolume and stops the slot's sources when the fade completes.
            SoundManager instance = SoundManager.Instance;

            foreach (BGMPlayData playData in instance._bgmPlayDatas)
            {
                foreach (AudioSource audioSource in playData._audioSources.Values)
                {
                    if (audioSource.isPlaying)
                    {
                        if (playData._fadeType == FadeType.In)
                        {
                            // For a slot that is still fading in, the elapsed time is rescaled
                            // from the remaining fade-in. For example, a 2 s fade-in at 0.5 s
                            // elapsed with a new fadeTime of 1 s gives (2 - 0.5) × 1 / 2 = 0.75 s.
                            playData._fadeTime = (playData._fadeTimeMax - playData._fadeTime) * fadeTime / playData._fadeTimeMax;
                        }
                        else
                        {
                            playData._fadeTime = 0.0f;
                        }
                        playData._fadeType = FadeType.Out;
                        playData._fadeTimeMax = fadeTime;
                        // Reset to 1 here; the next UpdateBGM recomputes it from _fadeTime and
                        // _fadeTimeMax.
                        playData._fadeVolume = 1.0f;
                    }
                }
            }
        }

        /// <summary>
        /// BGM一時停止
        /// </summary>
        public static void PauseBGM()
        {
            // A source that reports isPlaying at time 0 has been scheduled by PlayDelayed but has
            // not started yet, such as a loop source waiting for its intro. It is stopped rather
            // than paused, and PlayBGMCore's resume branch schedules it again after the paused
            // source.
            SoundManager instance = SoundManager.Instance;

            // 再生中はポーズ
            // 再生前はストップ
            foreach (BGMPlayData playData in instance._bgmPlayDatas)
            {
                foreach (AudioSource audioSource in playData._audioSources.Values)
                {
                    if (audioSource.isPlaying)
                    {
                        if (audioSource.time != 0.0f)
                        {
                            audioSource.Pause();
                        }
                        else
                        {
                            audioSource.Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// BGM再生中に一時停止中かどうか
        /// </summary>
        public static bool IsPauseBGM()
        {
            // Reports a pause when any source has stopped playing but kept a non-zero time, which
            // is the state PauseBGM leaves behind.
            SoundManager instance = SoundManager.Instance;

            foreach (BGMPlayData playData in instance._bgmPlayDatas)
            {
                foreach (AudioSource audioSource in playData._audioSources.Values)
                {
                    if ((audioSource != null) && !audioSource.isPlaying && (audioSource.time != 0.0f))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// BGMボリュームの調整
        /// </summary>
        /// <param name="volume">0~255で指定</param>
        public static void SetVolumeBGM(int volume, string label = null)
        {
            // A null label applies to every slot, and an empty label does nothing. The source
            // volume set here leaves out _fadeVolume. UpdateBGM recomputes it with the fade on the
            // next frame, so the lasting effect is the stored _volume.
            SoundManager instance = SoundManager.Instance;

            if (label != null && label.Length == 0)
            {
                return;
            }

            foreach (BGMPlayData playData in instance._bgmPlayDatas)
            {
                if (label != null && playData._label != label)
                {
                    continue;
                }
                playData._volume = volume;
                foreach (AudioSource audioSource in playData._audioSources.Values)
                {
                    if (audioSource != null)
                    {
                        audioSource.volume = GetCalculatedVolume(volume, SoundType.BGM);
                    }
                }
            }
        }

        /// <summary>
        /// BGM一時的に音量調整
        /// </summary>
        /// <param name="volume">0~1で指定</param>
        public static void FadeBGMTemporarily(float volume, int frame)
        {
            // Frame-counted multiplier on the BGM category, stepped by TemporarilyFade. Targets
            // outside 0..1 are ignored.
            SoundManager instance = SoundManager.Instance;
            instance._temporarilyFades[(int)SoundType.BGM].SetFade(volume, frame);
        }

        public static bool IsFadingBGMTemporarily()
        {
            SoundManager instance = SoundManager.Instance;
            return instance._temporarilyFades[(int)SoundType.BGM].IsFade();
        }

        public static float GetFadingBGMTemporarily()
        {
            SoundManager instance = SoundManager.Instance;
            return instance._temporarilyFades[(int)SoundType.BGM].volume;
        }
        #endregion

        #region SE操作

        /// <summary>
        /// SE再生
        /// </summary>
        /// <param name="label">再生するSEのラベル</param>
        public static void PlaySE(string label, float delay = 0, int priority = -1)
        {
            // The delay is in seconds. A delay of 0 plays at once through PlaySECore; any other
            // value is queued and fired by UpdateSE. A priority of -1 means the label's table
            // priority is used.
            SoundManager instance = SoundManager.Instance;

            if (delay == 0)
            {
                PlaySECore(label, priority);
            }
            else
            {
                var wait = new SEWaitData(label, priority, delay);
                instance._seWaitList.Add(wait);
            }
        }

        /// <summary>
        /// SE再生
        /// </summary>
        /// <param name="label">再生するSEのラベル</param>
        public static void PlaySETitleCall(string label, int priority = -1)
        {
            // Looks the label up in the SE dictionary like PlaySE does, but flags the pool entry
            // so its volume follows the VOICE category setting instead of SE.
            SoundManager instance = SoundManager.Instance;

            PlaySECore(label, priority, true);
        }

        public static void PlaySEFrameDelay(string label, float delay, int priority = -1)
        {
            // Converts frames to seconds at 60 frames per second, so a delay of 30 frames becomes
            // 0.5 s.
            PlaySE(label, delay / 60.0f, priority);
        }

        /// <summary>
        /// 再生中のSEを停止
        /// </summary>
        /// <param name="label">停止するSEのラベル</param>
        public static void StopSE(string label, bool bForceStop = false)
        {
            // Handles every active entry with the label. With bForceStop, each entry is stopped
            // and removed, so searching again with skip at 0 finds the next one. Otherwise entries
            // stay in the list while they fade, so skip moves past each one already handled.
            int skip = 0;
            while (true)
            {
                SEPlayData playData = GetPlayDataSE(label, skip);
                if (playData == null)
                {
                    break;
                }

                if (bForceStop)
                {
                    StopSECore(playData);
                }
                else
                {
                    // A 0.01 s fade-out, which UpdateSE ends once the elapsed time reaches that
                    // length.
                    FadeoutSECore(playData, 0.01f);
                    ++skip;
                }
            }
        }

        /// <summary>
        /// 再生中のSEを全て停止
        /// </summary>
        public static void StopSEAll()
        {
            // Stops only the entries in the active list and empties it. Delayed SEs still queued
            // in _seWaitList fire later.
            SoundManager instance = SoundManager.Instance;

            foreach (SEPlayData playData in instance._sePlayList)
            {
                playData._audioSource.Stop();
                playData._isPlaying = false;
                playData._label = string.Empty;
            }
            instance._sePlayList.Clear();
        }

        /// <summary>
        /// SE再生中かどうか
        /// </summary>
        /// <param name="label">問い合わせたいSEのラベル</param>
        public static bool IsPlaySE(string label)
        {
            // Scans the whole pool, where stopped entries have an empty label, and also the delay
            // queue. Paused SEs and delayed SEs that have not fired yet both count as playing.
            SoundManager instance = SoundManager.Instance;

            foreach (SEPlayData i in instance._sePlayDatas)
            {
                if (i._label == label)
                {
                    return true;
                }
            }

            foreach (SEWaitData i in instance._seWaitList)
            {
                if (i._label == label)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// SE一時停止
        /// </summary>
        /// <param name="label">停止するSEのラベル</param>
        /// <param name="bPause">停止or登場</param>
        public static void PauseSE(string label, bool bPause)
        {
            // Pausing clears _isPlaying so that UpdateSE does not treat the paused source as
            // finished. Resuming restarts only entries whose _isPlaying is false. Delayed SEs with
            // this label have their countdown frozen or released the same way.
            SoundManager instance = SoundManager.Instance;

            foreach (SEPlayData i in instance._sePlayDatas)
            {
                if (i._label != label)
                {
                    continue;
                }

                if (bPause)
                {
                    i._audioSource.Pause();
                    i._isPlaying = false;
                }
                else if (!i._isPlaying)
                {
                    i._audioSource.Play();
                    i._isPlaying = true;
                }
            }

            foreach (SEWaitData i in instance._seWaitList)
            {
                if (i._label != label)
                {
                    continue;
                }
                i._isPause = bPause;
            }

            DumpPlayDataSE();
        }

        /// <summary>
        /// SE全て一時停止
        /// </summary>
        /// <param name="bPause">停止or登場</param>
        public static void PauseSEAll(bool bPause)
        {
            // Same as PauseSE, applied to every active entry and every queued delay.
            SoundManager instance = SoundManager.Instance;

            foreach (SEPlayData i in instance._sePlayList)
            {
                if (bPause)
                {
                    i._audioSource.Pause();
                    i._isPlaying = false;
                }
                else if (!i._isPlaying)
                {
                    i._audioSource.Play();
                    i._isPlaying = true;
                }
            }

            foreach (SEWaitData i in instance._seWaitList)
            {
                i._isPause = bPause;
            }
        }

        /// <summary>
        /// SE一時停止の確認
        /// </summary>
        /// <param name="label">問い合わせるSEのラベル</param>
        public static bool IsPauseSE(string label)
        {
            // Checks the first active entry with the label. It returns false when no such entry
            // exists, and true when that entry is paused.
            SEPlayData playData = GetPlayDataSE(label);
            return IsPauseSECore(playData);
        }

        /// <summary>
        /// SEボリュームの調整
        /// </summary>
        /// <param name="volume">0~255で指定</param>
        public static void SetVolumeSE(int volume, string label = "")
        {
            SoundManager instance = SoundManager.Instance;

            // An empty label, the default, does nothing. UpdateSE reapplies the stored _volume
            // with the fade factor every frame.
            if (label.Length == 0)
            {
                return;
            }

            foreach (SEPlayData playData in instance._sePlayList)
            {
                if (playData._label == label)
                {
                    playData._volume = volume;
                    playData._audioSource.volume = GetCalculatedVolume(volume, SoundType.SE);
                }
            }
        }

        /// <summary>
        /// Starts a fade-out on every active entry with the label. UpdateSE stops each entry when
        /// its fade completes.
        /// </summary>
        public static void FadeoutSE(string label, float fadeTime)
        {
            SoundManager instance = SoundManager.Instance;

            foreach (SEPlayData i in instance._sePlayList)
            {
                if (i._label == label)
                {
                    FadeoutSECore(i, fadeTime);
                }
            }
        }

        public static void FadeoutSEAll(float fadeTime)
        {
            SoundManager instance = SoundManager.Instance;

            foreach (SEPlayData i in instance._sePlayList)
            {
                FadeoutSECore(i, fadeTime);
            }
        }

        #endregion

        #region デバッグ機能

        /// <summary>
        /// デバック用、SEを一時的にフェードさせるAPI
        /// </summary>
        /// <param name="volume">0~1で指定</param>
        public static void FadeSETemporarily(float volume, int frame)
        {
            // The same frame-counted multiplier as FadeBGMTemporarily, applied to the SE category.
            SoundManager instance = SoundManager.Instance;
            instance._temporarilyFades[(int)SoundType.SE].SetFade(volume, frame);
        }

        /// <summary>
        /// デバック用、SE一時的にフェード中かどうかの
        /// </summary>
        public static bool IsFadingSETemporarily()
        {
            SoundManager instance = SoundManager.Instance;
            return instance._temporarilyFades[(int)SoundType.SE].IsFade();
        }

        /// <summary>
        /// デバック用、SE一時的にフェード中のフェード割合
        /// </summary>
        public static float GetFadingSETemporarily()
        {
            SoundManager instance = SoundManager.Instance;
            return instance._temporarilyFades[(int)SoundType.SE].volume;
        }

        #endregion

        #region ME操作
        /// <summary>
        /// ME再生
        /// </summary>
        /// <param name="label">再生するMEのラベル</param>
        public static void PlayME(string label)
        {
            // There is a single ME source. Starting an ME stops the current one, plays the new
            // clip from the start, and switches BGM and SE to the reduceByMEVolume factor.
            SoundManager instance = SoundManager.Instance;

            if ((label == null) || !instance._audioDataDictionarys[(int)SoundType.ME].ContainsKey(label))
            {
                Debug.Log("[SoundManager] play cancel \"" + label + "\" ( data cant found ) ");
                return;
            }

            // The entry exists as soon as the label is requested, but GetClip stays null until
            // LoadAsyncClip has finished with it.
            AudioClip audioClip = instance._audioDataDictionarys[(int)SoundType.ME][label].GetClip();
            LabelInfo labelInfo = instance._audioDataDictionarys[(int)SoundType.ME][label].info;

            if (audioClip == null)
            {
                Debug.Log("[SoundManager] cancel PlayME \"" + label + "\"  ( clip not found )");
                return;
            }

            if (IsPlayingME())
            {
                StopME();
            }

            instance._mePlayData._isPlaying = true;
            instance._mePlayData._label = label;
            instance._mePlayData._volume = labelInfo.volume;
            instance._mePlayData._isLoop = labelInfo.IsHaveLoopAudio();
            instance._mePlayData._audioSource.time = 0.0f;
            instance._mePlayData._audioSource.clip = audioClip;
            instance._mePlayData._audioSource.volume = GetCalculatedVolume(labelInfo.volume, SoundType.ME);
            instance._mePlayData._audioSource.Play();

            // ReSettingVolumeAll pushes the new factor to every BGM and SE source at once, instead
            // of waiting for their per-frame updates.
            instance._reduceByMEVolume = reduceByMEVolume;
            ReSettingVolumeAll();
        }

        /// <summary>
        /// ME停止
        /// </summary>
        public static void StopME(string label = "")
        {
            SoundManager instance = SoundManager.Instance;

            // An empty label acts on whichever ME is current. A non-empty label must match it, or
            // the call does nothing. The other ME and voice methods follow the same rule.
            if (label.Length != 0)
                if (label != instance._mePlayData._label)
                    return;

            instance._mePlayData._isPlaying = false;
            // StopME clears the label to null, while UpdateME clears it to an empty string.
            // IsPauseME uses IsNullOrEmpty, so both count as not paused.
            instance._mePlayData._label = null;
            instance._mePlayData._audioSource.Stop();

            // Restores full BGM and SE level and applies it immediately.
            instance._reduceByMEVolume = 1.0f;
            ReSettingVolumeAll();
        }

        /// <summary>
        /// ME一時停止
        /// </summary>
        /// <param name="bPause">停止or登場</param>
        public static void PauseME(bool bPause, string label = "")
        {
            SoundManager instance = SoundManager.Instance;

            if (label.Length != 0)
                if (label != instance._mePlayData._label)
                    return;

            // Pausing lifts the ME ducking and resuming applies it again, so BGM and SE can be
            // heard while the ME is paused.
            if (bPause)
            {
                instance._mePlayData._isPlaying = false;
                instance._mePlayData._audioSource.Pause();

                instance._reduceByMEVolume = 1.0f;
            }
            else
            {
                instance._mePlayData._isPlaying = true;
                instance._mePlayData._audioSource.Play();

                instance._reduceByMEVolume = reduceByMEVolume;
            }
            ReSettingVolumeAll();
        }

        /// <summary>
        /// ME一時停止の確認
        /// </summary>
        public static bool IsPauseME(string label = "")
        {
            SoundManager instance = SoundManager.Instance;

            if (label.Length != 0)
                if (label != instance._mePlayData._label)
                    return false;

            // Paused means a label is still set while _isPlaying is off. After StopME or a natural
            // end the label is cleared, so this reports false.
            if (!string.IsNullOrEmpty(instance._mePlayData._label) && !instance._mePlayData._isPlaying)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ME再生中かどうか
        /// </summary>
        public static bool IsPlayingME(string label = "")
        {
            SoundManager instance = SoundManager.Instance;

            if (label.Length != 0)
                if (label != instance._mePlayData._label)
                    return false;

            // Reads the AudioSource itself, so a paused ME reports false here.
            return instance._mePlayData._audioSource.isPlaying;
        }

        /// <summary>
        /// MEボリュームの調整
        /// </summary>
        /// <param name="volume">0~255で指定</param>
        public static void SetVolumeME(int volume, string label = "")
        {
            SoundManager instance = SoundManager.Instance;

            if (label.Length != 0)
                if (label != instance._mePlayData._label)
                    return;

            // UpdateME recomputes the source volume from _volume every frame, so this value is
            // what persists.
            instance._mePlayData._volume = volume;
            instance._mePlayData._audioSource.volume = GetCalculatedVolume(volume, SoundType.ME);
        }

        /// <summary>
        /// ME一時的に音量調整
        /// </summary>
        /// <param name="volume">0~1で指定</param>
        public static void FadeMETemporarily(float volume, int frame)
        {
            SoundManager instance = SoundManager.Instance;
            instance._temporarilyFades[(int)SoundType.ME].SetFade(volume, frame);
        }

        public static bool IsFadingMETemporarily()
        {
            SoundManager instance = SoundManager.Instance;
            return instance._temporarilyFades[(int)SoundType.ME].IsFade();
        }

        public static float GetFadingMETemporarily()
        {
            SoundManager instance = SoundManager.Instance;
            return instance._temporarilyFades[(int)SoundType.ME].volume;
        }
        #endregion


        #region Voice操作
        /// <summary>
        /// Voice再生
        /// </summary>
        /// <param name="label">再生するVoiceのラベル</param>
        public static void PlayVoice(string label)
        {
            SoundManager instance = SoundManager.Instance;

            // One voice source, like ME, but without ducking. The ReSettingVolumeAll call in
            // PlayVoice only refreshes volumes.
            if ((label == null) || !instance._audioDataDictionarys[(int)SoundType.VOICE].ContainsKey(label))
            {
                Debug.Log("[SoundManager] play cancel \"" + label + "\" ( data cant found ) ");
                return;
            }

            AudioClip audioClip = instance._audioDataDictionarys[(int)SoundType.VOICE][label].GetClip();
            LabelInfo labelInfo = instance._audioDataDictionarys[(int)SoundType.VOICE][label].info;

            if (audioClip == null)
            {
                Debug.Log("[SoundManager] cancel PlayVoice \"" + label + "\"  ( clip not found )");
                return;
            }

            // Starting a new voice stops the current one first, so only one voice is audible at a
            // time.
            if (IsPlayingVoice())
            {
                StopVoice();
            }

            instance._voicePlayData._isPlaying = true;
            instance._voicePlayData._label = label;
            instance._voicePlayData._volume = labelInfo.volume;
            instance._voicePlayData._audioSource.time = 0.0f;
            instance._voicePlayData._audioSource.clip = audioClip;
            instance._voicePlayData._audioSource.volume = GetCalculatedVolume(labelInfo.volume, SoundType.VOICE);
            instance._voicePlayData._audioSource.Play();
            
            ReSettingVolumeAll();
        }

        /// <summary>
        /// Voice停止
        /// </summary>
        public static void StopVoice(string label = "")
        {
            SoundManager instance = SoundManager.Instance;

            if (label.Length != 0)
                if (label != instance._voicePlayData._label)
                    return;

            instance._voicePlayData._isPlaying = false;
            // Cleared to null here and to an empty string by UpdateVoice. IsPauseVoice treats both
            // as no voice.
            instance._voicePlayData._label = null;
            instance._voicePlayData._audioSource.Stop();

            ReSettingVolumeAll();
        }

        /// <summary>
        /// Voice一時停止
        /// </summary>
        /// <param name="bPause">停止or登場</param>
        public static void PauseVoice(bool bPause, string label = "")
        {
            SoundManager instance = SoundManager.Instance;

            if (label.Length != 0)
                if (label != instance._voicePlayData._label)
                    return;

            if (bPause)
            {
                instance._voicePlayData._isPlaying = false;
                instance._voicePlayData._audioSource.Pause();
            }
            else
            {
                instance._voicePlayData._isPlaying = true;
                instance._voicePlayData._audioSource.Play();
            }
            ReSettingVolumeAll();
        }

        /// <summary>
        /// Voice一時停止の確認
        /// </summary>
        public static bool IsPauseVoice(string label = "")
        {
            SoundManager instance = SoundManager.Instance;

            if (label.Length != 0)
                if (label != instance._voicePlayData._label)
                    return false;

            if (!string.IsNullOrEmpty(instance._voicePlayData._label) && !instance._voicePlayData._isPlaying)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Voice再生中かどうか
        /// </summary>
        public static bool IsPlayingVoice(string label = "")
        {
            SoundManager instance = SoundManager.Instance;

            if (label.Length != 0)
                if (label != instance._voicePlayData._label)
                    return false;

            return instance._voicePlayData._audioSource.isPlaying;
        }

        /// <summary>
        /// Voiceボリュームの調整
        /// </summary>
        /// <param name="volume">0~255で指定</param>
        public static void SetVolumeVoice(int volume, string label = "")
        {
            SoundManager instance = SoundManager.Instance;

            if (label.Length != 0)
                if (label != instance._voicePlayData._label)
                    return;

            instance._voicePlayData._volume = volume;
            instance._voicePlayData._audioSource.volume = GetCalculatedVolume(volume, SoundType.VOICE);
        }

        #endregion

        /// <summary>
        /// 設定からのマスターボリューム設定
        /// </summary>
        /// <param name="volume">0~1で指定</param>
        public static void SetMasterVolumeForSetting(float volume)
        {
            // Out-of-range values are ignored rather than clamped; for example, 1.2 leaves the old
            // master volume in place. Sources pick up the new value on their next per-frame
            // update.
            if ((volume < 0.0f) || (volume > 1.0f))
            {
                return;
            }

            SoundManager instance = SoundManager.Instance;
            instance._masterVolume = volume;
        }

        /// <summary>
        /// 設定からのサウンドタイプ別ボリューム設定
        /// </summary>
        /// <param name="volume">0~1で指定</param>
        public static void SetCategoryVolumeForSetting(SoundType soundType, float volume)
        {
            if ((volume < 0.0f) || (volume > 1.0f))
            {
                return;
            }

            // SoundType.Max and above are rejected because they would index past the end of
            // _categoryVolumes.
            if (soundType >= SoundType.Max)
            {
                return;
            }

            SoundManager instance = SoundManager.Instance;
            instance._categoryVolumes[(int)soundType] = volume;
        }

        public static float GetCategoryVolumeForSetting(SoundType soundType)
        {
            // Returns 0 for out-of-range types instead of indexing the array.
            if (soundType >= SoundType.Max)
            {
                return 0.0f;
            }

            SoundManager instance = SoundManager.Instance;
            return instance._categoryVolumes[(int)soundType];
        }

        /// <summary>
        /// ラベルテーブルの取得
        /// </summary>
        private void LoadSoundLabellTable()
        {
            Debug.Log("[SoundManager] InitializeSoundLabelTable Start");
            // Starts the asynchronous load. MakeSoundLabellTable, polled from Update, parses the
            // result.
            AssetBundleManager.StartLoadingAssetBundle(audioTableFolder + labelTabelLabel);
        }


        /// <summary>
        /// Returns without doing anything until the bundle is loaded. Each CSV row holds a label, a
        /// SoundType number, a file, a loop file, a priority and a volume, in that order. int.Parse
        /// throws on a non-numeric cell, and Dictionary.Add throws on a repeated label.
        /// </summary>
        private void MakeSoundLabellTable()
        {
            string errorAssetBundle = null;
            LoadedAssetBundle table = AssetBundleManager.GetLoadedAssetBundle(audioTableFolder + labelTabelLabel, out errorAssetBundle);
            if (table == null)
            {
                return;
            }

            TextAsset ta = table.GetAssetBundle().LoadAsset<TextAsset>(labelTabelLabel);
            var soundDataList = CSV.ReadCSV(ta);

            for (int line = 0; line < soundDataList.Length; line++)
            {
                LabelInfo info = new LabelInfo();

                int index = 0;
                //ラベル
                string label = soundDataList[line][index];
                index++;
                //音データの種類
                info.soundType = (SoundType)int.Parse(soundDataList[line][index]);
                index++;
                //オーディオファイル名
                info.audioFileName = soundDataList[line][index];
                index++;
                //ループオーディオファイル名
                info.loopAudioFileName = soundDataList[line][index];
                index++;
                //優先度
                info.priority = int.Parse(soundDataList[line][index]);
                index++;
                //ボリューム
                info.volume = int.Parse(soundDataList[line][index]);
                index++;

                // Labels that begin with VOICE are loaded from the voice bundle and the voice
                // asset folder.
                info.isVoice = label.StartsWith("VOICE");
                info.isAssetBundle = true;
                _labelDataDictionary.Add(label, info);
            }
            // The table bundle is released after parsing. Setting _isHaveLabelTable then stops
            // Update from calling this again.
            AssetBundleManager.UnloadAssetBundle(audioTableFolder + labelTabelLabel, false);

            _isHaveLabelTable = true;

            Debug.Log("[SoundManager] InitializeSoundLabelTable End");
        }


        /// <summary>
        /// Polled from Update while _makeingAudioLoadInfoList is set. Each row is a label followed
        /// by a priority flag, and only the value 1 marks high priority. The flag is cleared only
        /// after a complete parse, so a missing bundle or a null CSV makes Update try again on the
        /// next frame.
        /// </summary>
        private static void MakeSoundLoadInfoList()
        {
            string errorAssetBundle = null;
            LoadedAssetBundle table = AssetBundleManager.GetLoadedAssetBundle(audioTableFolder + _soundDataLabelCurrent, out errorAssetBundle);
            if (table == null)
            {
                return;
            }

            TextAsset ta = table.GetAssetBundle().LoadAsset<TextAsset>(_soundDataLabelCurrent);
            var csvLoadInfoList = CSV.ReadCSV(ta);

            if( csvLoadInfoList == null )
            {
                return;
            }

            // 全てのシーンに関する読み込みたい音声ラベルがはいてる
            _audioLoadInfoListCurrent = new SoundLoadInfoList();

            for (int line = 0; line < csvLoadInfoList.Length; line++)
            {
                LoadInfo loadInfo = new LoadInfo();
                int index = 0;

                // ラベル
                loadInfo.label = csvLoadInfoList[line][index];
                index++;

                // 優先フラグ
                loadInfo.bPriorityHigh = (int.Parse(csvLoadInfoList[line][index]) == 1);
                index++;

                _audioLoadInfoListCurrent.Add(loadInfo);
            }

            AssetBundleManager.UnloadAssetBundle(audioTableFolder + _soundDataLabelCurrent, false);
            Debug.Log("[SoundManager] MakeSoundLoadInfoList End");

            _makeingAudioLoadInfoList = false;
        }


        /// <summary>
        /// Coroutine version of the list load that does not use Update polling. It waits for the
        /// bundle, parses rows the same way, waits for the label table and then calls
        /// LoadSoundData. A missing bundle, load error, missing TextAsset or null CSV ends it
        /// without loading any sounds.
        /// </summary>
        private static IEnumerator LoadSoundListAndSound(string soundDataLabel)
        {
            Debug.Log("[SoundManager] LoadSoundListAndSound Start");
            
            // ロード開始
            string path = audioTableFolder + soundDataLabel;
            path = path.ToLower();

            if( AssetBundleManager.ContainsAssetBundle(path) )
            {
                AssetBundleManager.StartLoadingAssetBundle(path);
            }
            else
            {
                yield break;
            }
            
            // バンドルデータ取得
            yield return null;
            string errorAssetBundle = null;
            LoadedAssetBundle loadedAssetBundle;
            while (true)
            {
                loadedAssetBundle = AssetBundleManager.GetLoadedAssetBundle(path, out errorAssetBundle);
                if (loadedAssetBundle != null)
                {
                    break;
                }

                // エラーならビルドで入れ忘れてるだけの可能性がある
                if (errorAssetBundle != null)
                {
                    yield break;
                }

                yield return null;
            }

            // データ取得
            TextAsset textAsset = loadedAssetBundle.GetAssetBundle().LoadAsset<TextAsset>(soundDataLabel);
            if (textAsset == null)
            {
                yield break;
            }

            var csv = CSV.ReadCSV(textAsset);
            if (csv == null)
            {
                yield break;
            }

            SoundLoadInfoList audioLoadInfoList = new SoundLoadInfoList();

            for (int line = 0; line < csv.Length; ++line)
            {
                LoadInfo loadInfo = new LoadInfo();
                int element = 0;

                // ラベル
                loadInfo.label = csv[line][element];
                element++;
                // 優先フラグ
                loadInfo.bPriorityHigh = (int.Parse(csv[line][element]) == 1);
                element++;

                audioLoadInfoList.Add(loadInfo);
            }

            AssetBundleManager.UnloadAssetBundle(path, false);
            Debug.Log("[SoundManager] LoadSoundListAndSound to LoadSoundData");

            // LoadSoundData drops labels that are absent from the label table, so loading has to
            // wait until the table is parsed.
            while (!Instance._isHaveLabelTable)
            {
                // ラベルテーブル読み込み終わるまで待ち
                yield return null;
            }

            LoadSoundData(audioLoadInfoList);
        }

        /// <summary>
        /// Fills in the entries that LoadSoundData created. Clips are loaded one at a time,
        /// yielding while bundles load. Each result is written back only if its label is still in
        /// the dictionary.
        /// </summary>
        private IEnumerator LoadAsyncClip(SoundLoadInfoList loadInfoListPriorityHigh, SoundLoadInfoList loadInfoListPriorityLow)
        {
            Debug.Log("[SoundManager] LoadAsyncClip Start");
            AudioClip onceClip = null;
            AudioClip loopClip = null;

            // The high-priority list is handled first, and _loadingPriorityHighNum drops once that
            // first list is done.
            SoundLoadInfoList[] loadInfoLists = new SoundLoadInfoList[2] { loadInfoListPriorityHigh, loadInfoListPriorityLow };

            string errorAssetBundle = null;

            // The SE bundle has to be loaded before any clip. If it reports an error, both
            // counters are lowered and nothing is loaded, so the entries keep their null clips.
            if (AssetBundleManager.GetLoadedAssetBundle(audioAssetbundleSE, out errorAssetBundle) == null)
            {
                AssetBundleManager.StartLoadingAssetBundle(audioAssetbundleSE);

                yield return null;

                // ロードの待ち
                while (AssetBundleManager.GetLoadedAssetBundle(audioAssetbundleSE, out errorAssetBundle) == null)
                {
                    // エラーならビルドで入れ忘れてるだけの可能性がある
                    if (errorAssetBundle != null)
                    {
                        _loadingPriorityHighNum--;
                        _loadingNum--;
                        yield break;
                    }

                    yield return null;
                }
            }
            // 読込終了したらここに来る

            for (int i = 0; i < loadInfoLists.Length; ++i)
            {
                SoundLoadInfoList loadInfoList = loadInfoLists[i];
                if (loadInfoList == null)
                    continue;
                
                foreach (LoadInfo loadInfo in loadInfoList)
                {
                    if (loadInfo.label == null || !_labelDataDictionary.ContainsKey(loadInfo.label))
                    {
                        Debug.Log("[SoundManager] cant load \"" + loadInfo.label + "\" ( label not found ) ");
                        continue;
                    }

                    LabelInfo li = _labelDataDictionary[loadInfo.label];
                    Dictionary<string, AudioData> audioDataDictionary = _audioDataDictionarys[(int)li.soundType];

                    // Reset for each label, so a clip from the previous label is never written
                    // into this one.
                    onceClip = null;
                    loopClip = null;
                    
                    switch (li.soundType)
                    {
                        // BGM clips come from their own per-file bundles under audioFolder, the
                        // loop file first and then the intro file. Each bundle is unloaded right
                        // after its clip is taken.
                        case SoundType.BGM:
                            //! ロードあとで実与
                            if (li.loopAudioFileName.Length != 0)
                            {
                                if (li.isAssetBundle)
                                {
                                    string path = audioFolder + li.loopAudioFileName;
                                    path = path.ToLower();
                                    errorAssetBundle = null;

                                    if (AssetBundleManager.ContainsAssetBundle(path))
                                    {
                                        AssetBundleManager.StartLoadingAssetBundle(path);
                                        yield return null;

                                        // Waits until the bundle is ready. An error breaks out of
                                        // the wait, the lookup that follows finds no bundle, and
                                        // the clip stays null.
                                        while (AssetBundleManager.GetLoadedAssetBundle(path, out errorAssetBundle) == null)
                                        {
                                            if (errorAssetBundle != null)
                                            {
                                                break;
                                            }
                                            yield return 0;
                                        }

                                        LoadedAssetBundle table = AssetBundleManager.GetLoadedAssetBundle(path, out errorAssetBundle);
                                        if (table != null)
                                        {
                                            loopClip = table.LoadAsset<AudioClip>(li.loopAudioFileName.ToLower());
                                        }

                                        AssetBundleManager.UnloadAssetBundle(path, false);
                                    }
                                }
                                else
                                {
                                    ResourceRequest resReq = Resources.LoadAsync<AudioClip>(audioFolder + li.loopAudioFileName);
                                    while (!resReq.isDone)
                                    {
                                        yield return 0;
                                    }
                                    loopClip = resReq.asset as AudioClip;
                                }

                                if (loopClip == null)
                                {
                                    Debug.Log("[SoundManager] cant read \"" + li.loopAudioFileName + "\" ( resource not found )");
                                }
                            }
                            //! ロードあとで実与
                            if (li.audioFileName.Length != 0)
                            {
                                if (li.isAssetBundle)
                                {
                                    string path = audioFolder + li.audioFileName;
                                    path = path.ToLower();
                                    errorAssetBundle = null;

                                    if (AssetBundleManager.ContainsAssetBundle(path))
                                    {
                                        AssetBundleManager.StartLoadingAssetBundle(path);
                                        yield return null;

                                        while (AssetBundleManager.GetLoadedAssetBundle(path, out errorAssetBundle) == null)
                                        {
                                            if (errorAssetBundle != null)
                                            {
                                                break;
                                            }
                                            yield return 0;
                                        }

                                        LoadedAssetBundle table = AssetBundleManager.GetLoadedAssetBundle(path, out errorAssetBundle);
                                        if (table != null)
                                        {
                                            onceClip = table.LoadAsset<AudioClip>(li.audioFileName.ToLower());
                                        }
                                        AssetBundleManager.UnloadAssetBundle(path, false);
                                    }
                                }
                                else
                                {
                                    ResourceRequest resReq = Resources.LoadAsync<AudioClip>(audioFolder + li.audioFileName);
                                    while (!resReq.isDone)
                                    {
                                        yield return 0;
                                    }
                                    onceClip = resReq.asset as AudioClip;
                                }
                                        
                                if (onceClip == null)
                                {
                                    Debug.Log("[SoundManager] cant read \"" + li.audioFileName + "\" ( resource not found )");
                                }
                            }
                            // Both clips are written, whether null or not, as long as the entry
                            // still exists.
                            if( loadInfo.label != null && audioDataDictionary.ContainsKey( loadInfo.label ) )
                            {
                                AudioData audioData = audioDataDictionary[loadInfo.label];
                                audioData.loopClip = loopClip;
                                audioData.onceClip = onceClip;
                                audioDataDictionary[loadInfo.label] = audioData;
                            }
                            break;

                        case SoundType.SE:
                        case SoundType.ME:
                        case SoundType.VOICE:
                            AudioClip loadAudioClip = null;
                            
                            string fileName;
                            // SE, ME and voice keep a single clip: the loop file if there is one,
                            // otherwise the one-shot file.
                            if (li.IsHaveLoopAudio())
                            {
                                fileName = li.loopAudioFileName;
                            }
                            else
                            {
                                fileName = li.audioFileName;
                            }

                            if (li.isAssetBundle)
                            {
                                string path;
                                if( li.isVoice )
                                {
                                    path = audioVoiceAssetNameFolder + fileName;
                                }
                                else
                                {
                                    path = audioSEAssetNameFolder + fileName;
                                }
                                path = path.ToLower();
                                errorAssetBundle = null;

                                LoadedAssetBundle loadedAssetBundle;
                                if (li.isVoice)
                                {
                                    loadedAssetBundle = AssetBundleManager.GetLoadedAssetBundle(audioAssetbundleVoice, out errorAssetBundle);
                                }
                                else
                                {
                                    loadedAssetBundle = AssetBundleManager.GetLoadedAssetBundle(audioAssetbundleSE, out errorAssetBundle);
                                }

                                // If the bundle is not loaded and an error is reported, the
                                // continue skips this label. Without an error, the coroutine waits
                                // one frame and carries on with no clip.
                                if (loadedAssetBundle != null)
                                {
                                    if ( li.isVoice )
                                    {
                                        loadAudioClip = Game.Utility.Asset.Load<AudioClip>(audioAssetbundleVoice, path, ".wav", out errorAssetBundle);
                                    }
                                    else
                                    {
                                        loadAudioClip = Game.Utility.Asset.Load<AudioClip>(audioAssetbundleSE, path, ".wav", out errorAssetBundle);
                                    }
                                }
                                else
                                {
                                    if (errorAssetBundle != null)
                                    {
                                        continue;
                                    }
                                    yield return 0;
                                }
                            }
                            else
                            {
                                ResourceRequest resReq;
                                if (li.isVoice)
                                {
                                    resReq = Resources.LoadAsync<AudioClip>("assets/resources/sound/Voice/" + fileName);
                                }
                                else
                                {
                                    resReq = Resources.LoadAsync<AudioClip>("assets/resources/sound/SE/" + fileName);
                                }
                                while (!resReq.isDone)
                                {
                                    yield return 0;
                                }
                                loadAudioClip = resReq.asset as AudioClip;
                            }

                            // The loaded clip goes to loopClip or onceClip to match the file
                            // chosen above, so GetClip returns it in either case.
                            if (loadInfo.label != null && audioDataDictionary.ContainsKey(loadInfo.label))
                            {
                                if (li.IsHaveLoopAudio())
                                {
                                    loopClip = loadAudioClip;
                                }
                                else
                                {
                                    onceClip = loadAudioClip;
                                }

                                // Unity objects convert to false when null, so the result is
                                // stored only when a clip was actually loaded.
                                if (loopClip || onceClip)
                                {
                                    AudioData audioData = audioDataDictionary[loadInfo.label];
                                    audioData.loopClip = loopClip;
                                    audioData.onceClip = onceClip;
                                    audioDataDictionary[loadInfo.label] = audioData;
                                }
                                else
                                {
                                    Debug.Log("[SoundManager] cant read \"" + li.audioFileName + "\" \"" + li.loopAudioFileName + "\" ( resource not found )");
                                }
                            }
                            break;
                    }
                }

                if (i == 0)
                {
                    _loadingPriorityHighNum--;
                }
            }

            _loadingNum--;

            Debug.Log("[SoundManager] LoadAsyncClip End");
            DumpLoadSound();
           
            yield break;
        }

        /// <summary>
        /// Steps every category's TemporarilyFade once per frame. It then advances each slot's fade
        /// by Time.deltaTime and sets every source volume to the computed BGM volume times
        /// _fadeVolume.
        /// </summary>
        private void UpdateBGM()
        {
            for (int i = 0; i < (int)SoundType.Max; i++ )
            {
                _temporarilyFades[i].Update();
            }

            foreach (BGMPlayData playData in _bgmPlayDatas)
            {
                switch (playData._fadeType)
                {
                    case FadeType.In:
                    {
                        playData._fadeTime += Time.deltaTime;
                        // For example, a 1 s fade-in at 0.25 s per frame gives 0.25, 0.5 and 0.75,
                        // then clamps at 1 and ends the fade.
                        playData._fadeVolume = (playData._fadeTime / playData._fadeTimeMax);
                        if (playData._fadeTime >= playData._fadeTimeMax)
                        {
                            playData._fadeTime = playData._fadeTimeMax;
                            playData._fadeType = FadeType.None;
                            playData._fadeVolume = 1.0f;
                        }
                        break;
                    }

                    case FadeType.Out:
                    {
                        playData._fadeTime += Time.deltaTime;
                        playData._fadeVolume = 1.0f - (playData._fadeTime / playData._fadeTimeMax);
                        if (playData._fadeTime >= playData._fadeTimeMax)
                        {
                            playData._fadeTime = playData._fadeTimeMax;
                            playData._fadeType = FadeType.None;
                            playData._fadeVolume = 0.0f;

                            // A finished fade-out stops both sources of the slot, but the slot's
                            // label stays set.
                            foreach (AudioSource audioSource in playData._audioSources.Values)
                            {
                                if (audioSource != null)
                                {
                                    audioSource.Stop();
                                }
                            }
                        }
                        break;
                    }

                    default:
                    {
                        break;
                    }
                }

                foreach (AudioSource audioSource in playData._audioSources.Values)
                {
                    if (audioSource != null)
                    {
                        audioSource.volume = GetCalculatedVolume(playData._volume, SoundType.BGM) * playData._fadeVolume;
                    }
                }
            }
        }

        /// <summary>
        /// Fires any delayed SEs that are due first. It then walks the active list backwards,
        /// because StopSECore removes entries during the loop.
        /// </summary>
        private void UpdateSE()
        {
            // Walking backwards means RemoveAt does not shift entries that have not been visited
            // yet.
            for (int i = (_seWaitList.Count - 1); i >= 0; --i)
            {
                SEWaitData waitData = _seWaitList[i];
                if (!waitData.AdvanceDelay())
                {
                    continue;
                }

                PlaySECore(waitData._label, waitData._priority);
                _seWaitList.RemoveAt(i);
            }

            for (int i = (_sePlayList.Count - 1); i >= 0; --i)
            {
                SEPlayData playData = _sePlayList[i];

                // Cleared every frame, so PlaySECore's same-label check rejects repeats only
                // within a single frame.
                playData._isPlayedNow = false;
                // _isPlaying still set while the source has stopped means the clip reached its
                // end. Looping entries restart from 0; other entries are stopped and removed.
                // Paused entries have _isPlaying off and are left alone.
                if (playData._isPlaying && !playData._audioSource.isPlaying)
                {
                    if (playData._isLoop)
                    {
                        playData._audioSource.time = 0f;
                        playData._audioSource.Play();
                    }
                    else
                    {
                        StopSECore(playData);
                    }
                }

                switch (playData._fadeType)
                {
                    case FadeType.Out:
                    {
                        // The finish check runs before the time advances, so the entry stops on
                        // the frame after the elapsed time first reaches the fade length. For
                        // example, a 0.5 s fade at 0.1 s per frame gives about 0.8, 0.6, 0.4, 0.2
                        // and 0 over five frames and stops on the sixth.
                        if (playData._fadeTime >= playData._fadeTimeMax)
                        {
                            playData._fadeTime = playData._fadeTimeMax;
                            playData._fadeType = FadeType.None;
                            playData._fadeVolume = 0.0f;
                            StopSECore(playData);
                        }
                        else
                        {
                            playData._fadeTime += Time.deltaTime;
                            playData._fadeVolume = 1.0f - (playData._fadeTime / playData._fadeTimeMax);
                        }
                        break;
                    }

                    default:
                    {
                        break;
                    }
                }

                // Title-call entries use the VOICE category every frame. ReSettingVolumeAll
                // applies the SE category to every entry until this line overwrites it.
                if (playData._isTitleCall)
                {
                    playData._audioSource.volume = GetCalculatedVolume(playData._volume, SoundType.VOICE) * playData._fadeVolume;
                }
                else
                {
                    playData._audioSource.volume = GetCalculatedVolume(playData._volume, SoundType.SE) * playData._fadeVolume;
                }
            }
        }

        /// <summary>
        /// Detects the end of the ME by _isPlaying being set while the source has stopped. A
        /// looping ME restarts from 0. Otherwise its state is cleared and the BGM and SE ducking is
        /// lifted.
        /// </summary>
        private void UpdateME()
        {
            if (_mePlayData._isPlaying && !_mePlayData._audioSource.isPlaying)
            {
                if (_mePlayData._isLoop)
                {
                    _mePlayData._audioSource.time = 0f;
                    _mePlayData._audioSource.Play();
                }
                else
                {
                    _mePlayData._isPlaying = false;
                    _mePlayData._label = string.Empty;
                    _reduceByMEVolume = 1.0f;
                    ReSettingVolumeAll();
                }
            }
            // Recomputed every frame, so master, category and temporary-fade changes take effect
            // without a separate call.
            _mePlayData._audioSource.volume = GetCalculatedVolume(_mePlayData._volume, SoundType.ME);
        }

        /// <summary>
        /// Same end detection as UpdateME but without looping or ducking. When the voice ends, its
        /// label is cleared so IsPauseVoice reports false.
        /// </summary>
        private void UpdateVoice()
        {
            if (_voicePlayData._isPlaying && !_voicePlayData._audioSource.isPlaying)
            {
                _voicePlayData._isPlaying = false;
                _voicePlayData._label = string.Empty;
                ReSettingVolumeAll();
            }
            _voicePlayData._audioSource.volume = GetCalculatedVolume(_voicePlayData._volume, SoundType.VOICE);
        }

        /// <summary>
        /// Returns the (skipNum+1)-th active entry with the label, in list order, or null if there
        /// is none. For example, a skipNum of 1 returns the second match.
        /// </summary>
        private static SEPlayData GetPlayDataSE(string label, int skipNum = 0)
        {
            SoundManager instance = SoundManager.Instance;
            int skip = 0;
            foreach (SEPlayData playData in instance._sePlayList)
            {
                if (label == playData._label)
                {
                    if (skip < skipNum)
                    {
                        ++skip;
                    }
                    else
                    {
                        return playData;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Picks a slot, then either starts the label from the beginning or resumes a paused slot.
        /// </summary>
        private static void PlayBGMCore(string label, float delay, float fadeTime)
        {
            SoundManager instance = SoundManager.Instance;

            BGMPlayData playingData = null;
            bool isPlayDataChanged = false;

            // Slots that have a playing source are skipped. A slot with a stopped source that
            // still holds a clip at a non-zero time, as a pause leaves it, is taken at once and
            // switches to resume mode. Otherwise the last idle slot scanned is used; for example,
            // slot 0 fading out with slot 1 idle gives slot 1.
            foreach (BGMPlayData playData in instance._bgmPlayDatas)
            {
                bool isPlaying = false;

                foreach (AudioSource audioSource in playData._audioSources.Values)
                {
                    if (audioSource.isPlaying)
                    {
                        isPlaying = true;
                        break;
                    }
                    else if ((audioSource.clip != null) && (audioSource.time != 0.0f))
                    {
                        isPlayDataChanged = true;
                        break;
                    }
                }

                if (isPlaying)
                {
                    continue;
                }

                playingData = playData;
                if (isPlayDataChanged)
                {
                    break;
                }
            }
            if (!isPlayDataChanged)
            {
                var baseData = instance._audioDataDictionarys[(int)SoundType.BGM][label];
                LabelInfo labelInfo = baseData.info;
                AudioClip onceClip = baseData.onceClip;
                AudioClip loopClip = baseData.loopClip;
                float playTime = delay;

                // Unity objects convert to false when null. If neither clip is loaded, nothing
                // starts and the slot is left unchanged.
                if (!onceClip && !loopClip)
                {
                    Debug.Log("[SoundManager] cancel PlayBGM \"" + label + "\"  ( clip not found )");
                    return;
                }

                {
                    if (onceClip != null)
                    {
                        AudioSource loopSource = playingData._audioSources[BGMPlayData.SourceSlot.Intro];
                        loopSource.clip = onceClip;
                        loopSource.volume = GetCalculatedVolume(labelInfo.volume, SoundType.BGM);
                        loopSource.loop = false;
                        // The intro is scheduled after the delay, and the loop source after the
                        // delay plus the intro length, so the loop starts when the intro ends. For
                        // example, a 0.5 s delay and a 12 s intro start the loop at 12.5 s.
                        loopSource.PlayDelayed(playTime);
                        playTime += onceClip.length;
                    }
                }

                {
                    if (loopClip != null)
                    {
                        AudioSource loopSource = playingData._audioSources[BGMPlayData.SourceSlot.Loop];
                        loopSource.clip = loopClip;
                        loopSource.volume = GetCalculatedVolume(labelInfo.volume, SoundType.BGM);
                        loopSource.loop = true;
                        loopSource.PlayDelayed(playTime);
                    }
                }

                playingData._label = label;
                playingData._volume = labelInfo.volume;
                playingData._fadeType = FadeType.None;
                playingData._fadeVolume = 1.0f;
                // With a fade time, the slot starts silent and UpdateBGM raises _fadeVolume to 1
                // over fadeTime seconds.
                if (fadeTime > 0.0f)
                {
                    playingData._fadeType = FadeType.In;
                    playingData._fadeTime = 0.0f;
                    playingData._fadeTimeMax = fadeTime;
                    playingData._fadeVolume = 0.0f;
                }
            }
            else
            {
                // Resume branch: it uses whatever clips the paused slot holds, and label and
                // fadeTime are not read here.
                float playTime = delay;
                bool isPlayed = false;

                foreach (AudioSource audioSource in playingData._audioSources.Values)
                {
                    if (audioSource.isPlaying)
                    {
                        continue;
                    }
                    if (audioSource.clip == null)
                    {
                        continue;
                    }
                    // Sources at time 0 are skipped until a paused source has been resumed. After
                    // that, each further source is scheduled to start when the previous source's
                    // remaining time runs out. For example, an intro paused at 4 s of 12 s resumes
                    // now, and the loop is scheduled to start 8 s later.
                    if (!isPlayed && (audioSource.time == 0.0f))
                    {
                        continue;
                    }

                    audioSource.PlayDelayed(playTime);
                    playTime += (audioSource.clip.length - audioSource.time);
                    isPlayed = true;
                }
            }
        }

        /// <summary>
        /// Keeps _sePlayList ordered by ascending _priority number, and evicts an entry when all
        /// sixteen pool entries are busy.
        /// </summary>
        private static void PlaySECore(string label, int priority, bool isTitleCall = false)
        {
            SoundManager instance = SoundManager.Instance;

            if ((label == null) || !instance._audioDataDictionarys[(int)SoundType.SE].ContainsKey(label))
            {
                Debug.Log("[SoundManager] play cancel \"" + label + "\" ( label cant found ) ");
                return;
            }

            // A label is in the dictionary once it has been requested, but GetClip returns null
            // until LoadAsyncClip finishes. That case is logged and dropped below.
            AudioClip audioClip = instance._audioDataDictionarys[(int)SoundType.SE][label].GetClip();
            LabelInfo labelInfo = instance._audioDataDictionarys[(int)SoundType.SE][label].info;

            int index = -1;

            // 優先度の低いSEがリストの後ろにいるので途中でチェックを中断できない
            int indexPriority = 0;  // 優先度の優先再生可能なindex
            int indexPausing = -1;  // 一時停止中のindex

            // A priority of -1 means the table priority is used.
            if (priority == -1)
            {
                priority = (int)labelInfo.priority;
            }

            if (audioClip == null)
            {
                Debug.Log("[SoundManager] cancel PlaySE \"" + label + "\"  ( clip not found )");
                return;
            }

            // 再生データリスト精査
            for (int i = 0; i < instance._sePlayList.Count; ++i)
            {
                SEPlayData playData = instance._sePlayList[i];

                // Puaseしてるデータあったか
                if (IsPauseSECore(playData))
                {
                    // After the loop this holds the index of the last paused entry in the list.
                    indexPausing = i;
                }

                // 指定の優先度ならその優先度の再生データたち
                if (priority > playData._priority)
                {
                    // Ends just past the last entry with a smaller priority number, which is where
                    // the new entry is inserted in the sorted list. For example, priorities [1, 2,
                    // 2, 4] and a new 2 give index 1, so the new entry goes before the existing
                    // 2s.
                    indexPriority = i + 1;
                }

                // 同ラベル再生データは
                if (playData._label == label)
                {
                    // その場で行われただった場合は排除
                    if (playData._isPlayedNow)
                    {
                        // A second request for a label that was already started this frame is
                        // ignored.
                        return;
                    }
                }
            }

            // 再生数Maxなら
            if (instance._sePlayList.Count >= sePlayMax)
            {
                // once再生中からにしたい
                // Playingタグがあるやつがloop再生中
                if (indexPausing == -1)
                {
                    //指定がなかった場合は再生リストの最後
                    indexPausing = (instance._sePlayList.Count - 1);
                }

                // PAUSEしているデータが優先度指定の中に含まれていたら(PausingなどがあればindexPausing == indexPriority == 0なる場合がある)
                if ((indexPausing <= indexPriority) && (indexPriority != 0))
                {
                    // With the pool full, the eviction candidate is the last paused entry or, if
                    // there is none, the last list entry, which has the largest priority number.
                    // Removing it shifts later entries down, so the insert index moves back by one
                    // when the candidate sits at or before it.
                    indexPriority--;
                }

                // Playingが優先度指定のものより優先度が高かったら失敗
                if (instance._sePlayList[indexPausing]._isPlaying && (priority > instance._sePlayList[indexPausing]._priority))
                {
                    // If the candidate is playing and its priority number is smaller than the new
                    // one's, the new SE gives up. For example, when every entry is playing and the
                    // largest number is 3, a new 4 is refused while a new 3 evicts the candidate.
                    Debug.Log("[SoundManager] cancel PlaySE \"" + label + "\"  ( over playMAX [" + sePlayMax.ToString() + "] )");
                    DumpPlayDataSE();
                    return;
                }

                // その他は止める
                Debug.Log("[SoundManager] force StopSE \"" + instance._sePlayList[indexPausing]._label + "\"  ( over playMAX [" + sePlayMax.ToString() + "] )new play " + label);
                // Force-stops every active entry that shares the candidate's label, not just the
                // candidate, which can free more than one pool entry.
                StopSE(instance._sePlayList[indexPausing]._label, true);

                DumpPlayDataSE();
            }
            // 再生停止中の情報を使って再生開始
            for (int i = 0; i < instance._sePlayDatas.Length; i++)
            {
                SEPlayData playData = instance._sePlayDatas[i];
                // The first pool entry that is not in the active list is free to use.
                if (instance._sePlayList.Contains( playData ) )
                {
                    continue;
                }
                index = i;
                break;
            }

            instance._sePlayDatas[index]._isPlaying = true;

            // Marks the entry as started this frame for the duplicate check above; UpdateSE clears
            // the flag.
            instance._sePlayDatas[index]._isPlayedNow = true;

            instance._sePlayDatas[index]._label = label;
            instance._sePlayDatas[index]._priority = priority;
            instance._sePlayDatas[index]._volume = labelInfo.volume;

            instance._sePlayDatas[index]._fadeType = FadeType.None;
            instance._sePlayDatas[index]._fadeVolume = 1.0f;
            
            instance._sePlayDatas[index]._isLoop = labelInfo.IsHaveLoopAudio();
            instance._sePlayDatas[index]._isVoice = labelInfo.isVoice;

            instance._sePlayDatas[index]._audioSource.time = 0.0f;
            instance._sePlayDatas[index]._audioSource.clip = audioClip;
            if (isTitleCall)
            {
                instance._sePlayDatas[index]._audioSource.volume = GetCalculatedVolume(labelInfo.volume, SoundType.VOICE);
                instance._sePlayDatas[index]._isTitleCall = true;
            }
            else
            {
                instance._sePlayDatas[index]._audioSource.volume = GetCalculatedVolume(labelInfo.volume, SoundType.SE);
                instance._sePlayDatas[index]._isTitleCall = false;
            }
            // Inserted at its priority position before Play, so UpdateSE and the next PlaySECore
            // see it in order.
            instance._sePlayList.Insert(indexPriority, instance._sePlayDatas[index]);
            instance._sePlayDatas[index]._audioSource.Play();
        }

        /// <summary>
        /// Clearing the label keeps IsPlaySE from matching the stopped pool entry, and removing it
        /// from the list frees it for PlaySECore.
        /// </summary>
        private static void StopSECore(SEPlayData playData)
        {
            SoundManager instance = SoundManager.Instance;

            playData._audioSource.Stop();
            playData._isPlaying = false;
            playData._label = string.Empty;
            instance._sePlayList.Remove(playData);
        }

        /// <summary>
        /// Acts on entries that are playing by either flag, so an entry that is paused by both
        /// flags is left unchanged. UpdateSE carries out the fade and stops the entry when it ends.
        /// </summary>
        private static void FadeoutSECore(SEPlayData playData, float fadeTime)
        {
            if (playData._isPlaying || playData._audioSource.isPlaying)
            {
                if (playData._fadeType == FadeType.In)
                {
                    // Same rescaling as the BGM fade-out: the elapsed time comes from the
                    // remaining part of a fade-in, scaled to the new length.
                    playData._fadeTime = (playData._fadeTimeMax - playData._fadeTime) * fadeTime / playData._fadeTimeMax;
                }
                else
                {
                    playData._fadeTime = 0.0f;
                }

                playData._fadeType = FadeType.Out;
                playData._fadeTimeMax = fadeTime;
                playData._fadeVolume = 1.0f;
            }
        }

        /// <summary>
        /// A null entry counts as not paused. Any entry with _isPlaying off counts as paused.
        /// </summary>
        private static bool IsPauseSECore(SEPlayData playData)
        {
            if ((playData != null) && !playData._isPlaying)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// The result is the label volume divided by 256, times the master volume, the category
        /// volume and the temporary fade. The ME ducking factor applies to BGM and SE only. For
        /// example, volume 192, master 1, BGM category 0.5, no ME and fade 1 give 0.375, and while
        /// an ME plays the BGM becomes 0 because reduceByMEVolume is 0. Unknown types return 1.
        /// </summary>
        private static float GetCalculatedVolume(float volume, SoundType soundType)
        {
            SoundManager instance = SoundManager.Instance;

            switch (soundType)
            {
                case SoundType.BGM:
                    return (volume / volumeMax * 
                        instance._masterVolume * 
                        instance._categoryVolumes[(int)SoundType.BGM] * 
                        instance._reduceByMEVolume *
                        instance._temporarilyFades[(int)soundType].volume);
                case SoundType.SE:
                    return (volume / volumeMax * 
                        instance._masterVolume * 
                        instance._categoryVolumes[(int)SoundType.SE] * 
                        instance._reduceByMEVolume *
                        instance._temporarilyFades[(int)soundType].volume);
                case SoundType.ME:
                    return (volume / volumeMax * 
                        instance._masterVolume * 
                        instance._categoryVolumes[(int)SoundType.ME] *
                        instance._temporarilyFades[(int)soundType].volume);
                case SoundType.VOICE:
                    return (volume / volumeMax *
                        instance._masterVolume *
                        instance._categoryVolumes[(int)SoundType.VOICE] *
                        instance._temporarilyFades[(int)soundType].volume);
            }

            return 1.0f;
        }
        
        //! 再生データの再計算を行わせる
        private static void ReSettingVolumeAll()
        {
            // Applies volume changes to every source at once. BGM keeps its fade multiplier, and
            // all SE entries use the SE category. The per-frame updates overwrite these values on
            // the next frame.
            SoundManager instance = SoundManager.Instance;

            // BGMの再計算
            foreach (BGMPlayData playData in instance._bgmPlayDatas)
            {
                foreach (AudioSource audioSource in playData._audioSources.Values)
                {
                    if (audioSource != null)
                    {
                        audioSource.volume = GetCalculatedVolume(playData._volume, SoundType.BGM) * playData._fadeVolume;
                    }
                }
            }

            // SEの再計算
            foreach (SEPlayData playData in instance._sePlayList)
            {
                playData._audioSource.volume = GetCalculatedVolume(playData._volume, SoundType.SE) * playData._fadeVolume;
            }

            // MEの再計算
            instance._mePlayData._audioSource.volume = GetCalculatedVolume(instance._mePlayData._volume, SoundType.ME);

            // Voiceの再計算
            instance._voicePlayData._audioSource.volume = GetCalculatedVolume(instance._voicePlayData._volume, SoundType.VOICE);
        }

        public static void DumpPlayDataSE()
        {
        }
        
        public static void DumpLoadSound()
        {
        }
    }
}
