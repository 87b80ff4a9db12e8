///
/// PanelDesign.cs
/// ダンジョンプレイシーンの床デザイン管理
///
using UnityEngine;
using System.Collections.Generic;
using Evlalin;

namespace DungeonPlayScene
{
	/// <summary>
	/// パネルデザインを管理
	/// </summary>
	public class PanelDesign : MonoBehaviour
	{
		/// <summary>
		/// パネルリソースのクラス
		/// </summary>
		public class PanelResource
		{
			/// <summary>
			/// Cache key and the design name used to build asset paths.
			/// </summary>
			public string		_designName;
			public UIAtlas		_atlas;
			public GameObject	_effectPrefab;
			public PanelResource()
			{
				_designName = null;
				_atlas = null;
				_effectPrefab = null;
			}
		};

		public PanelManager		_panelManager;
		public EffectController	_panelBrokenController;

		public string	_atlasPath;
		public string	_effectPrefabPath;

		/// <summary>
		/// 床のデザインの名前リスト
		/// </summary>
		private Dictionary<string, string>	_designeNameList = null;

		/// <summary>
		/// パネルリソースクラスのディクショナリ
		/// </summary>
		private Dictionary<string, PanelResource>	_panelResources = null;
		/// <summary>
		/// True only after a load has finished and the previous bundle list has been unloaded. It
		/// is false while loading and after Release.
		/// </summary>
		private bool	_initialized = false;
		/// <summary>
		/// _unloadList holds the bundle paths of the last finished load. _nextUnloadList holds
		/// those of the load in progress, and OnAssetUnloaded promotes it.
		/// </summary>
		private AssetBundleUnloadList	_unloadList;
		private AssetBundleUnloadList	_nextUnloadList;
		/// <summary>
		/// 初期化したかを取得する。
		/// </summary>
		/// <returns>初期化したか.</returns>
		public bool	IsInitialized()
		{
			return _initialized;
		}
		/// <summary>
		/// 初期化する
		/// </summary>
		/// <param name="designNames">Design names.</param>
		public virtual void Initialize( string[] designNames )
		{
			// Cleared first so IsInitialized reports false until this load and the following
			// unload both complete.
			_initialized = false;
			_designeNameList = DeduplicationDesignNameList( designNames );
			if ( _panelResources == null )
			{
				_panelResources = new Dictionary<string, PanelResource>();
			}
			// 再利用可能なら再利用
			Dictionary<string, PanelResource>	releasePanelResources = new Dictionary<string, PanelResource>(_panelResources);
			foreach( string designName in _designeNameList.Values )
			{
				string		name = designName;
				if( _panelResources.ContainsKey( name ) )
				{
					releasePanelResources.Remove( designName );
				}
			}
			foreach( string designName in releasePanelResources.Keys )
			{
				_panelResources.Remove( designName );
			}
			// アセット読み込み
			_nextUnloadList = StartLoadingAsset();
		}
		/// <summary>
		/// 解放する.
		/// </summary>
		public void	Release()
		{
			// Unloads the current bundle list. Because no load is pending, OnAssetUnloaded then
			// finds _nextUnloadList null and sets _initialized to false.
			StartUnloadingAsset();
		}
		/// <summary>
		/// 指定された名前の重複を取り除く
		/// </summary>
		/// <returns>The deduplication design name list.</returns>
		/// <param name="designNames">Design names.</param>
		private Dictionary<string, string>	DeduplicationDesignNameList( string[] designNames )
		{
			// Key and value are the same string, so the dictionary only serves to drop repeats;
			// e.g. {"A","B","A"} yields the entries A and B.
			Dictionary<string, string>	deduplicationNames = new Dictionary<string, string>();
			foreach( string name in designNames )
			{
				string	processName = name;
				if( deduplicationNames.ContainsKey( processName ) )
				{
					continue;
				}
				deduplicationNames.Add( processName, name );
			}
			return deduplicationNames;
		}
		private AssetBundleUnloadList	StartLoadingAsset()
		{
			AssetBundleUnloadList	unloadList = AssetBundleUnloadList.MakeAssetBundleUnloadListComponent();
			AssetBundleLoadList	loadList = AssetBundleLoadList.MakeAssetBundleLoadListComponent();
			foreach( KeyValuePair<string, string> nameData in _designeNameList )
			{
				string		name = nameData.Value;
				string		workName = name;
				
				// Builds the bundle key from the design name. E.g. _atlasPath "Panel" and name
				// "Cave" give "assets/resources/Panel/CaveAtlas", which is then lowercased.
				string atlasPath = "assets/resources/" + _atlasPath + "/" + workName + "Atlas";
				loadList.AddList( atlasPath.ToLower(), AssetBundleLoadTask.Priority.Priority1 );
				// The same lowercased paths go on the unload list, so these bundles can be freed
				// after the assets are taken from them.
				unloadList.AddList( atlasPath.ToLower() );

				string effectPrefabPath = "assets/resources/" + _effectPrefabPath + "/" + workName + "Effect";
				loadList.AddList( effectPrefabPath.ToLower(), AssetBundleLoadTask.Priority.Priority1 );
				unloadList.AddList( effectPrefabPath.ToLower() );
			}
			loadList.SetListWorkCompleteCallback( OnAssetLoaded );
			loadList.StartLoading();
			return unloadList;
		}
		private void OnAssetLoaded()
		{
			// 既に解放されているか
			if( _designeNameList == null )
			{
				// The name list is cleared at the end of each successful run and by nothing else
				// here, so a null list means this load's names were already handled.
				return;
			}
			// 読み込み
			foreach( string name in _designeNameList.Values )
			{
				PanelResource	resource = null;
				// 既に読み込み済みか
				if( _panelResources.TryGetValue( name, out resource ) && resource._atlas != null && resource._effectPrefab != null )
				{
					continue;
				}
				if( resource == null )
				{
					resource = new PanelResource();
					resource._designName = name;
					_panelResources.Add( name, resource );
				}
				if( resource._atlas == null )
				{
					string resourcePath;
					// Loads by the non-lowercased path without the "assets/resources/" prefix,
					// adding ".prefab".
					GameObject atlasObject = Game.Utility.Asset.Load<GameObject>( _atlasPath + "/" + name + "Atlas", ".prefab", out resourcePath );
					if( atlasObject != null )
					{
						UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
						if( atlas != null )
						{
							resource._atlas = atlas;
							// Every atlas loaded here is pushed to all panels with sprite "block".
							// When several designs load in one pass, the last one processed in the
							// loop is what the panels end up showing.
							_panelManager.SetTexture( atlas, "block" );
						}
					}
				}
				if( resource._effectPrefab == null )
				{
					string resourcePath;
					GameObject	prefab = Game.Utility.Asset.Load<GameObject>( _effectPrefabPath + "/" + name + "Effect", ".prefab", out resourcePath );
					if( prefab != null )
					{
						resource._effectPrefab = prefab;
						EffectBase effect = prefab.GetComponent<EffectBase>();
						if( effect != null )
						{
							// Replaces the panel-broken effect with this design's effect. As with
							// the atlas, the last design processed wins.
							_panelBrokenController.ChangeEffect( prefab.GetComponent<EffectBase>() );
						}
					}
				}
			}
			// Marks this request as consumed, then unloads the bundles from the previous load.
			_designeNameList = null;
			StartUnloadingAsset();
		}
		private void StartUnloadingAsset()
		{
			// On the first load there is no previous list, so the completion step runs
			// immediately.
			if( _unloadList != null )
			{
				_unloadList.SetListWorkCompleteCallback( OnAssetUnloaded );
				_unloadList.StartUnload();
			}
			else
			{
				OnAssetUnloaded();
			}
		}
		void OnAssetUnloaded()
		{
			// The bundles of the load that just finished become the ones a later unload will free.
			_unloadList = _nextUnloadList;
			_nextUnloadList = null;
			// After a load, the promoted list is non-null and the design counts as initialized;
			// after Release it is null.
			if( _unloadList != null )
			{
				_initialized = true;
			}
			else
			{
				_initialized = false;
			}
		}
	}
}
