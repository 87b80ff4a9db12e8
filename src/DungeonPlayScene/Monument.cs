/*
 * Places and manages monuments on the dungeon floor grid. FloorObjectGenerator builds objects from
 * type-keyed prefabs, puts them in a grid of 6 rows by 5 columns, keeps a count of placed objects,
 * and destroys any object that is replaced or removed. Monument loads its icon texture, registers
 * its table-driven auto skills, tracks whether it has appeared, checks interrupt conditions
 * against floor and party state, and plays sounds when it is discovered or lit; the lighting call
 * comes through MonumentLightAnimationEvent. MonumentManager fills the prefab map from serialized
 * pairs and attaches its tap handlers to every monument.
 */
using System;

using System.Collections.Generic;
using UnityEngine;
using Evlalin;
using MinoType;
using Table;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
    /// <summary>
    /// モニュメント点灯アニメーションイベント制御クラス
    /// </summary>
    public class MonumentLightAnimationEvent : MonoBehaviour
    {
        public interface IAnimationEventListener
        {
            void OnLightMonument();
        }

        /// <summary>
        /// Set by SetEventListener. While it is null, LightEvent does nothing.
        /// </summary>
        private IAnimationEventListener _animeEventListener;

        /// <summary>
        /// アニメーションイベントリスナーをセットする
        /// </summary>
        /// <param name="listener"></param>
        public void SetEventListener(IAnimationEventListener listener)
        {
            this._animeEventListener = listener;
        }

        // MonoBehaviour styles
        private void Start()
        {
        }

        // MonoBehaviour styles
        private void Update()
        {
        }

        /// <summary>
        /// Forwards to the registered listener. A Monument listener plays its light sound effect.
        /// </summary>
        public void LightEvent()
        {
            if (this._animeEventListener != null)
            {
                this._animeEventListener.OnLightMonument();
            }
        }
    }

    /// <summary>
    /// パネル生成クラス
    /// </summary>
    public class FloorObjectGenerator<T> : FloorObjectManager<T> where T : FloorObject
    {
        /// <summary>
        /// パネルのプレハブ
        /// </summary>
		protected Dictionary<uint, GameObject> _floorObjectPrefabs = new Dictionary<uint, GameObject>();

        // MonoBehaviour styles
        protected virtual void Awake()
        {
            // Each of the six rows gets five cells, so col must be 0 to 4 and row must be 0 to 5
            // in Locate and Remove.
            for( int row = 0; row < 6; ++row )
                this._floorObjects[row] = new T[5];
        }

        /// <summary>
        /// フロアオブジェクトを配置する
        /// </summary>
        ///<param name="col">列</param>
        /// <param name="row">行</param>
        /// <returns>配置したオブジェクト</returns>
        public virtual T Locate(uint type, int col, int row)
        {
            // Create returns null for an unknown type, and Locate then returns null without
            // touching the grid or the count.
            T floorObject = this.Create(type, col, row);
            if (floorObject == null)
                return null;

            // Initialize runs before placement, so a Monument's summoned and appeared flags are
            // reset here.
            floorObject.Initialize();

            // Any object already at this cell is removed first, so the count stays right.
            this.Remove(this._floorObjects[row][col]);
            this._floorObjects[row][col] = floorObject;
            // The count rises by one here and falls by one on each successful Remove, so it tracks
            // the number of filled cells.
            this._locatableObjectCount++;
            floorObject.SetVisible(true);

            floorObject.col = col;
            floorObject.row = row;
            // The position comes from the grid cell and is local to _rootTransform, the parent
            // that Create sets.
            floorObject.transform.localPosition = SquareInfo.GetPosition(col, row);
            floorObject.Reset();

            return floorObject;
        }

        /// <summary>
        /// フロアオブジェクトを生成するのみ
        /// </summary>
        public T Create(uint type, int col, int row)
        {
            GameObject prefab;
            // An unregistered type gives null rather than throwing.
            if (!this._floorObjectPrefabs.TryGetValue(type, out prefab))
                return null; // 存在しないタイプはnull

            /* ここでインスタンスを生成 */
            GameObject instance = GameObject.Instantiate(prefab);
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // new parent instead of its world values.
            instance.transform.SetParent(this._rootTransform, false);

            T floorObject = instance.GetComponent<T>();

            // Objects start hidden, and Locate shows them only once they are placed.
            floorObject.SetVisible(false);

            return floorObject;
        }

        /// <summary>
        /// フロアオブジェクトを取り除く
        /// </summary>
        /// <param name="floorObject">取り除く対象のオブジェクト</param>
        /// <returns>オブジェクトを取り除くことに成功したかどうか</returns>
        public override bool Remove(T floorObject)
        {
            // The method refuses null, and any object that is not the one stored in the cell its
            // own row and col name. An object is therefore counted down at most once.
            if (floorObject == null)
                return false;

            if (this._floorObjects[floorObject.row][floorObject.col] != floorObject)
                return false;

            // OnRemove runs before the object is hidden and destroyed; for a Monument, it deletes
            // its auto skills.
            floorObject.OnRemove();
            floorObject.SetVisible(false);

            this._floorObjects[floorObject.row][floorObject.col] = null;
            --(this._locatableObjectCount);

            // Destroys the GameObject together with its component.
            UnityEngine.Object.Destroy(floorObject.gameObject);

            return true;
        }
    }

    /// <summary>
    /// モニュメント制御クラス
    /// </summary>
    public class Monument : FloorObject, MonumentLightAnimationEvent.IAnimationEventListener
    {
        /// <summary>
        /// タップされたときのイベントハンドラ（デリゲート）宣言
        /// </summary>
        /// <param name="monument">タップされたモニュメント</param>
        public delegate void TapEventHandler(Monument monument);

        private const float baloonOffset = 70f;
        private const float buffViewrPageChangeWait = 2.5f;

        public UISprite _monumentSprite;
        public Animator _animator;

        /// <summary>
        /// This is the table key used by every monument lookup in this class.
        /// </summary>
        private ValueUInt _monumentID;
        private bool _summoned;
        private bool _appeard;
        private UIAtlas _atlas;
        private EffectBase _appearEffect;

        // モニュメントが持つオートスキル
        private List<BuffBase> _autoSkillList = new List<BuffBase>();

        /// <summary>
        /// タップされたときのイベントハンドラ
        /// </summary>
        public event TapEventHandler Taped;

        /// <summary>
        /// 召喚されたモニュメントかどうか
        /// </summary>
        public bool summoned
        {
            get { return this._summoned; }
        }

        /// <summary>
        /// モニュメントの効果種別
        /// </summary>
        public MonumentMeritType meritType
        {
            // The value is read from the table on each access, so it follows the current
            // _monumentID.
            get { return MonumentTable.GetMonumentMeritType(this._monumentID.value); }
        }

        // MonoBehaviour styles
        protected override void Awake()
        {
            base.Awake();
        }

        // MonoBehaviour styles
        protected override void Start()
        {
            base.Start();
        }

        // MonoBehaviour styles
        protected override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            // Locate calls this before placing the object, and SetMonument sets both flags again
            // afterwards.
            this._summoned = false;
            this._appeard = false;
        }

        /// <summary>
        /// モニュメントを設定する
        /// </summary>
        /// <param name="monumentID">モニュメントID</param>
        /// <param name="summoned">召喚されたかどうか</param>
        public void SetMonument(uint monumentID, bool summoned = false)
        {
            // _ready stays false until the icon atlas is available; LoadTextureEndCallback sets it
            // back to true.
            this._ready = false;
            this._monumentID.value = monumentID;
            this._summoned = summoned;
            this._appeard = false;

            // A non-null result is passed to the callback at once. The callback is also given to
            // the loader so it can deliver the atlas later.
            this._atlas = Game.TextureLoader<Game.IconTextureLoader>.GetTexture(this._monumentID.value, this.LoadTextureEndCallback, true);
            if (this._atlas != null)
                this.LoadTextureEndCallback(this._atlas, this._monumentID.value);

            // オートスキルを登録する
            int autoSkillNum = MonumentTable.GetMonsterAutoSkillNum(this._monumentID.value);
            // Creates one MonsterAutoSkill for each table entry of this monument, each linked back
            // to the monument through hostMonument.
            for (int i = 0; i < autoSkillNum; ++i)
            {
                MonsterAutoSkill autoSkill = new MonsterAutoSkill(MonumentTable.GetMonsterAutoSkillID(this._monumentID.value, i), false, false);
                autoSkill.hostMonument = this;
                this._autoSkillList.Add(autoSkill);
            }

            // 常に出現しているモニュメント用のオートスキル
            if (MonumentTable.GetMonumentPlaceType(this._monumentID.value) == MonumentPlaceType.AlwaysAppear)
            {
                // A monument of the always-appear place type gets one extra fixed skill, created
                // with its first flag true, unlike the table skills.
                MonsterAutoSkill alwaysSkill = new MonsterAutoSkill(1200295u, true, false);
                alwaysSkill.hostMonument = this;
                this._autoSkillList.Add(alwaysSkill);
            }
        }

        /// <summary>
        /// モニュメントIDを取得する
        /// </summary>
        public uint GetMonumentID()
        {
            return this._monumentID.value;
        }

        /// <summary>
        /// 表示切替
        /// </summary>
        public override void SetVisible(bool visible)
        {
            // Hiding a monument also clears its appeared flag, so IsAppeared returns false after
            // SetVisible(false).
            if (!visible && this.IsAppeared())
                this.SetAppeared(false);

            base.SetVisible(visible);
        }

        /// <summary>
        /// モニュメントのスキルエフェクトリソースを取得する
        /// </summary>
        public static Action.EffectResourceData[] GetSkillEffectResourceData(uint monumentID)
        {
            List<Action.EffectResourceData> effectResources = new List<Action.EffectResourceData>();

            // Collects the effects of every buff part in the monument's auto skills. It skips
            // invalid part IDs and logs parts that have no effect data.
            foreach (MonsterAutoSkillTable.BuffPartsInfo partsInfo in GetBuffPartsInfos(monumentID))
            {
                if (partsInfo._monsterBuffPartsID.value == Game.Defines.InvalidID)
                    continue;

                Action.EffectResourceData[] partsEffects = MonsterBuffPartsGenerator.GetBuffEffectResourceData(partsInfo._monsterBuffPartsID.value);
                if (partsEffects != null)
                    effectResources.AddRange(partsEffects);
                else
                    Evlalin.Debug.Log("Unsupported chara skill parts :" + ConvertID.ToString(partsInfo._monsterBuffPartsID.value));
            }

            return effectResources.ToArray();
        }

        /// <summary>
        /// モニュメントのバフパーツ情報を取得する
        /// </summary>
        public static MonsterAutoSkillTable.BuffPartsInfo[] GetBuffPartsInfos(uint monumentID)
        {
            List<MonsterAutoSkillTable.BuffPartsInfo> partsInfos = new List<MonsterAutoSkillTable.BuffPartsInfo>();

            // GetAutoSkills has already dropped invalid IDs, so each ID here is looked up in the
            // skill table for its part count and parts.
            foreach (uint autoSkillID in GetAutoSkills(monumentID))
            {
                for (int i = 0; i < MonsterAutoSkillTable.GetBuffPartsNum(autoSkillID); ++i)
                    partsInfos.Add(MonsterAutoSkillTable.GetBuffPartsInfo(autoSkillID, i));
            }

            return partsInfos.ToArray();
        }

        /// <summary>
        /// モニュメントのオートスキルIDを取得する
        /// </summary>
        public static uint[] GetAutoSkills(uint monumentID)
        {
            List<uint> autoSkillIDs = new List<uint>();

            // An invalid monument ID gives an empty array, and so an empty result from both
            // methods above.
            if (monumentID != Game.Defines.InvalidID)
            {
                for (int i = 0; i < MonumentTable.GetMonsterAutoSkillNum(monumentID); ++i)
                {
                    uint autoSkillID = MonumentTable.GetMonsterAutoSkillID(monumentID, i);
                    if (autoSkillID != Game.Defines.InvalidID)
                        autoSkillIDs.Add(autoSkillID);
                }
            }

            return autoSkillIDs.ToArray();
        }

        /// <summary>
        /// 出現させる
        /// </summary>
        public void Appear()
        {
            this.SetVisible(true);
            this.SetAppeared(true);
            // Clearing the effect makes IsAppearing return false right after Appear.
            this._appearEffect = null;
            // Layer -1 with normalized time 0 plays the named state from its beginning, on
            // whichever layer holds it.
            this._animator.Play("Monument_In", -1, 0f);
        }

        /// <summary>
        /// 出現演出中かどうか
        /// </summary>
        public bool IsAppearing()
        {
            // With no appear effect held, the monument is not treated as appearing.
            if (this._appearEffect == null)
                return false;

            return this._appearEffect.IsPlaying();
        }

        /// <summary>
        /// 出現済みフラグを設定する
        /// </summary>
        public void SetAppeared(bool appeard)
        {
            this._appeard = appeard;
        }

        /// <summary>
        /// 出現済みかどうか
        /// </summary>
        public override bool IsAppeared()
        {
            return this._appeard;
        }

        /// <summary>
        /// 召喚する
        /// </summary>
        public void Summon()
        {
            this.Appear();
            // Appear starts the entrance state, and the summon state is then played straight away
            // from its beginning.
            this._animator.Play("Summon", -1, 0f);
        }

        /// <summary>
        /// すべての条件を満たしているかを判定する
        /// </summary>
        protected bool CheckConditions(InterruptCondition[] conditions)
        {
            // Every condition must hold. The first failure returns false, and an empty array
            // returns true.
            foreach (InterruptCondition condition in conditions)
            {
                if (!this.CheckCondition(condition))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 条件を満たしているかを判定する
        /// </summary>
        protected virtual bool CheckCondition(InterruptCondition condition)
        {
            DungeonCore core = DungeonCore.Instance;

            switch (condition)
            {
                case InterruptCondition.None:
                    return true;

                case InterruptCondition.NonMonsterPanelExist:
                    // True when at least one visible placed panel has no monster on its cell. The
                    // next case is the exact opposite.
                    return core.panelManager.GetLocatableVisibleObjects((Panel panel) => { return core.monsterManager[panel.col, panel.row] == null; }).Length > 0;

                case InterruptCondition.NonMonsterPanelNoExist:
                    return core.panelManager.GetLocatableVisibleObjects((Panel panel) => { return core.monsterManager[panel.col, panel.row] == null; }).Length == 0;

                case InterruptCondition.ItemExist:
                    return core.itemManager.GetLocatableVisibleObjects(null).Length > 0;

                case InterruptCondition.OnStairs:
                    // The stair and clear-gate checks look only at this monument's own cell.
                    return core.stairsManager[this.col, this.row] != null;

                case InterruptCondition.NotOnStairs:
                    return core.stairsManager[this.col, this.row] == null;

                case InterruptCondition.OnClearGate:
                    return core.returnCircleManager[this.col, this.row] != null;

                case InterruptCondition.NotOnClearGate:
                    return core.returnCircleManager[this.col, this.row] == null;

                case InterruptCondition.PartyAttachedBuffAir:
                    // The buff and debuff checks look for one fixed ID in the party's buff or
                    // debuff list.
                    return core.player.buffList.Find((BuffBase buff) => { return buff.buffID == 600010u; }) != null;

                case InterruptCondition.PartyNotAttachedBuffAir:
                    return core.player.buffList.Find((BuffBase buff) => { return buff.buffID == 600010u; }) == null;

                case InterruptCondition.PartyAttachedDebuffSleep:
                    return core.player.debuffList.Find((BuffBase buff) => { return buff.buffID == 700001u; }) != null;

                case InterruptCondition.PartyNotAttachedDebuffSleep:
                    return core.player.debuffList.Find((BuffBase buff) => { return buff.buffID == 700001u; }) == null;

                case InterruptCondition.PartyHaveIngredient:
                    // Tests the total number of ingredients rewarded so far in this dungeon run.
                    return Backup.BackupData.dungeonProcessInfo.rewardInfo.GetRewardIngredientsTotalNum() > 0;

                case InterruptCondition.PartyDontHaveIngredient:
                    return Backup.BackupData.dungeonProcessInfo.rewardInfo.GetRewardIngredientsTotalNum() == 0;

                // Any condition not listed counts as not met.
                default:
                    return false;
            }
        }

        /// <summary>
        /// 取り除かれたときの処理
        /// </summary>
        public override void OnRemove()
        {
            // オートスキルを削除する
            while (this._autoSkillList.Count > 0)
            {
                // Deletes from the front until the list is empty, so every registered auto skill,
                // from the table or fixed, is deleted when the monument is removed.
                this._autoSkillList[0].Delete(false);
                this._autoSkillList.RemoveAt(0);
            }
            this._autoSkillList.Clear();
        }

        /// <summary>
        /// タップされたときの処理
        /// </summary>
        protected override void OnTap()
        {
            // The base tap handling runs first, then each subscriber receives this monument.
            base.OnTap();

            if (this.Taped != null)
                this.Taped(this);
        }

        /// <summary>
        /// 長押し開始時の処理
        /// </summary>
        protected override void OnLongPressStart()
        {
            DungeonCore core = DungeonCore.Instance;

            base.OnLongPressStart();

            // The info window opens on a long press only outside the tutorial.
            if (!core.IsTutorial())
                this.ShowInfoWindow();
        }

        /// <summary>
        /// モニュメント情報ウインドウを表示する
        /// </summary>
        public void ShowInfoWindow()
        {
            DungeonCore core = DungeonCore.Instance;

            WindowMonumentInfo window = core.ShowWindow(Defines.WindowType.MonumentInfo) as WindowMonumentInfo;
            window.SetParameter(this._monumentID.value);
        }

        /// <summary>
        /// 長押し解除時の処理
        /// </summary>
        protected override void OnLongPressRelease()
        {
            base.OnLongPressRelease();
        }

        /// <summary>
        /// テクスチャ読み込み完了時の処理
        /// </summary>
        private void LoadTextureEndCallback(UIAtlas atlas, uint tableID)
        {
            // Setting _ready ends the not-ready period that SetMonument started.
            this._atlas = atlas;
            this._ready = true;
        }

        /// <summary>
        /// モニュメント発見時の効果音
        /// </summary>
        public void OnAppearMonument()
        {
            // Merit monuments use the merit discovery sound; any other merit type uses the other
            // sound.
            if (MonumentTable.GetMonumentMeritType(this._monumentID.value) == MonumentMeritType.Merit)
                SoundManager.PlaySE("SE_DUNGEON_PLAYER_DISCOVERY_MONUMENT_M", 0f, -1);
            else
                SoundManager.PlaySE("SE_DUNGEON_PLAYER_DISCOVERY_MONUMENT_D", 0f, -1);
        }

        /// <summary>
        /// モニュメント点灯時の効果音
        /// </summary>
        public void OnLightMonument()
        {
            // Uses the same merit split as the discovery sound, but for the lighting sound.
            if (MonumentTable.GetMonumentMeritType(this._monumentID.value) == MonumentMeritType.Merit)
                SoundManager.PlaySE("SE_DUNGEON_MONUMENT_M_LIGHT", 0f, -1);
            else
                SoundManager.PlaySE("SE_DUNGEON_MONUMENT_D_LIGHT", 0f, -1);
        }
    }

    /// <summary>
    /// フロア上のモニュメントを制御するクラス
    /// </summary>
    public class MonumentManager : FloorObjectGenerator<Monument>
    {
        /// <summary>
        /// モニュメント種別とプレハブの組
        /// </summary>
        [System.Serializable]
        public class TypePrefabPair
        {
            public uint type;
            public GameObject prefab;
        }
        /// <summary>
        /// Filled in the Inspector. Awake copies each pair into the prefab map.
        /// </summary>
        public TypePrefabPair[] _typePrefabPairs;

        /// <summary>
        /// Holds the combined handlers from AddTapedEvent, so monuments placed later also receive
        /// them.
        /// </summary>
        private Monument.TapEventHandler _taped;

        // MonoBehaviour styles
        protected override void Awake()
        {
            // シリアライズしたTypeとprefabのペアをDictionaryに格納する
            for (int i = 0; i < this._typePrefabPairs.Length; ++i)
            {
                // Dictionary.Add throws on a duplicate key, so each type may appear only once in
                // the pairs.
                this._floorObjectPrefabs.Add(this._typePrefabPairs[i].type, this._typePrefabPairs[i].prefab);
            }
            // base.Awake runs after the map is filled and allocates the grid rows.
            base.Awake();
        }

        public override Monument Locate(uint type, int col, int row)
        {
            Monument monument = base.Locate(type, col, row);

            // Attaches the handlers collected by AddTapedEvent so far to the newly placed
            // monument.
            monument.Taped += this._taped;

            return monument;
        }

        public void AddTapedEvent(Monument.TapEventHandler Taped)
        {
            // The handler is stored for later Locate calls. It is also attached now to the
            // monuments from GetUnused and to every occupied grid cell.
            this._taped += Taped;
            foreach (var monument in GetUnused())
                monument.Taped += Taped;

            foreach (var monument_array in this._floorObjects)
            {
                foreach (var monument in monument_array)
                {
                    if (monument != null)
                        monument.Taped += Taped;
                }
            }
        }
    }
}
