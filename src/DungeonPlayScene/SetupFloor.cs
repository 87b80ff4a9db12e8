/*
 * Prepares a dungeon floor in stages, with each Update call advancing at most one step. It loads
 * icon textures, the panel design and, when the floor has one, fixed block placement data from an
 * asset bundle. It then places or resumes the floor, loads floor skill effects and their sounds,
 * and waits until the monster, item, ingredient, cookware and equipment managers report ready.
 * Waiting steps return false and poll again on the next call, while the icon wait is ended by a
 * callback that moves the state forward. The fixed placement data is kept only until the floor is
 * placed.
 */
using UnityEngine;
using Evlalin;
using Game;

namespace DungeonPlayScene
{
	public class SetupFloor : SystemActionBase
	{
		protected enum State
		{
			LoadAssetIcon,
			LoadAssetIconWait,
			LoadAssetPanel,
			LoadAssetPanelWait,
			LoadAssetFixedPanel,
			LoadAssetFixedPanelWait,
			Move,						// 床を配置
			SkillEffectLoad,
			SkillEffectLoadWait,
			InitializeMonsterSkillEffectSoundWait,
			FloorObjectReadyWait,
			End							// 終了
		}

		protected State _state;
		protected Game.GameNetworkCommand.ResponseUserDungeonHierarchyFloorData _floorData;
		protected Tutorial.TutorialType _tutorialType;
		protected float _waitTime;
		/// <summary>
		/// When true, the floor is resumed from backup data instead of being built from the floor
		/// data.
		/// </summary>
		protected bool _dungeonProgressing;
		
		protected string _fixedPanelFilePath = string.Empty;
		protected string _panelAtrasFilePath = string.Empty;
		protected string _panelPrefabFilePath = string.Empty;
		/// <summary>
		/// Parsed fixed block placement; it is null when the floor has none or loading failed, and
		/// it is cleared after the Move step.
		/// </summary>
		protected Game.FixedBlockPlace _fixedBlockPlace;

		/// <summary>
		/// アクションを生成
		/// </summary>
		public SetupFloor(Game.GameNetworkCommand.ResponseUserDungeonHierarchyFloorData floorData, Tutorial.TutorialType tutorialType, bool dungeonProgressing)
		{
			this._state = State.LoadAssetIcon;
			this._floorData = floorData;
			this._tutorialType = tutorialType;
			this._dungeonProgressing = dungeonProgressing;
		}

		/// <summary>
		/// このクラスの初期化
		/// </summary>
		private void Initialise()
		{
		}

		/// <summary>
		/// アクションの更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (this._state) {
			case State.LoadAssetIcon:
				// A positive return means textures are loading and LoadedIconTextureCallback will
				// move the state on; zero or less skips the wait.
				if (DungeonBuilder.InitializeIconTexture(this._floorData, LoadedIconTextureCallback) > 0) {
					this._state = State.LoadAssetIconWait;
				} else {
					this._state = State.LoadAssetPanel;
				}
				break;
				
			case State.LoadAssetIconWait:
				// アイコンのロード待ち。コールバック関数でステップを進める。
				return false;
				
			case State.LoadAssetPanel:
				// The panel design is initialized from the configured panel ID in its string form.
				core.panelDesign.Initialize(new string[] {Table.ConvertID.ToString(core.parameter.panelID)});
				this._state = State.LoadAssetPanelWait;
				break;
				
			case State.LoadAssetPanelWait:
				if (core.panelDesign.IsInitialized()) {
					this._state = State.LoadAssetFixedPanel;
				} else {
					return false;
				}
				break;
				
			case State.LoadAssetFixedPanel:
				// 固定床のロード
				uint fixedBlockPlaceID = this._floorData._fixedBlockPlaceID.value;
				if (fixedBlockPlaceID != Defines.InvalidID) {
					this._fixedPanelFilePath = "Csv/FixedBlockPlace/" + Table.ConvertID.ToString(fixedBlockPlaceID);
					this._state = State.LoadAssetFixedPanelWait;
					
					// Loading starts under a lower-cased assets/resources path, and the next step
					// polls that same path.
					AssetBundleManager.StartLoadingAssetBundle("assets/resources/" + this._fixedPanelFilePath.ToLower());
					return false;
				} else {
					this._state = State.Move;
				}
				break;
				
			case State.LoadAssetFixedPanelWait:
				string error;
				string path = "assets/resources/" + this._fixedPanelFilePath.ToLower();
				LoadedAssetBundle assetBundle = AssetBundleManager.GetLoadedAssetBundle(path, out error);
				// On a load error the floor is set up without fixed panel data.
				if (error != null) {
					Evlalin.Debug.Log("AssetBundleLoadList Error:" + path + " : " + error);
					this._state = State.Move;
				} else if (assetBundle != null) {
					Evlalin.Debug.Log("AssetBundleLoadList load end:" + path + " : " + error);
					TextAsset asset = Game.Utility.Asset.Load<TextAsset>(this._fixedPanelFilePath, ".csv", out error);
					if (asset != null) {
						this._fixedBlockPlace = new FixedBlockPlace();
						this._fixedBlockPlace.Initialize(asset);
						
						AssetBundleManager.UnloadAssetBundle(this._fixedPanelFilePath);
						
						this._state = State.Move;
					}
				}
				// This step returns false on every call, so Move runs no earlier than the next
				// Update.
				return false;
				
			case State.Move:
				if (this._dungeonProgressing) {
					DungeonBuilder.ResumeFloor(Backup.BackupData.dungeonProcessInfo.dungeonContinue);
				}
				// 床設置コードを呼び出す
				else {
					DungeonBuilder.SetupFloor(this._floorData, this._fixedBlockPlace, this._tutorialType);
				}
				// The placement data is only passed to DungeonBuilder.SetupFloor, so it is
				// released once the floor has been placed.
				if (this._fixedBlockPlace != null) {
					this._fixedBlockPlace = null;
				}
				this._state = State.SkillEffectLoad;
				break;
				
			case State.SkillEffectLoad:
				core.LoadFloorSkillEffect(this._floorData);
				this._state = State.SkillEffectLoadWait;
				break;
				
			case State.SkillEffectLoadWait:
				if (core.IsLoadFloorSkillEffect()) {
					// Effect sounds start loading only after the floor skill effects finish, and
					// the next step waits until they are done.
					core.floorSkillEffectManager.LoadEffectSound();
					this._state = State.InitializeMonsterSkillEffectSoundWait;
				} else {
					return false;
				}
				break;
				
			case State.InitializeMonsterSkillEffectSoundWait:
				if (! core.floorSkillEffectManager.IsLoadingEffectSound()) {
					this._state = State.FloorObjectReadyWait;
				} else {
					return false;
				}
				break;
				
			case State.FloorObjectReadyWait:
				// All five object managers must report ready before the action can end.
				if (core.monsterManager.IsReady() && core.itemManager.IsReady() 
					&& core.ingredientManager.IsReady() && core.cookwareManager.IsReady() && core.equipmentManager.IsReady()) {
					this._state = State.End;
				} else {
					return false;
				}
				break;
			}
			
			return true;
		}
		
		/// <summary>
		/// 終了したかを調べる
		/// </summary>
		/// <returns>true:終了した。</returns>
		public override bool IsEnd()
		{
			return this._state == State.End;
		}

		/// <summary>
		/// アイコンのテクスチャのロードが完了したときに呼び出されるコールバック関数
		/// </summary>
		private void LoadedIconTextureCallback()
		{
			// Moves past the icon wait; it is handed to the icon loader and runs once the textures
			// are loaded.
			this._state = State.LoadAssetPanel;
		}
	}
}
