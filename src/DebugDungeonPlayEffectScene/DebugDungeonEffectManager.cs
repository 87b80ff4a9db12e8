/*
 * Builds a name-keyed set of effect controllers for a debug viewer and plays effects by name.
 * Awake makes one child EffectController per inspector-assigned effect and per GameObject under
 * Resources/Prefab/SkillEffect that carries an EffectBase. Callers list the names, play one at a
 * position, poll whether any is still running, and preload every SE label the effects declare.
 */
using Evlalin;
using UnityEngine;

namespace DebugDungeonPlayEffectScene
{
	public class DebugDungeonEffectManager : MonoBehaviour 
	{
		public DungeonPlayScene.EffectBase[] _staticEffects;
		//--------------------------------------------------------------------
		#region Private Variables
		private System.Collections.Generic.Dictionary< string, DungeonPlayScene.EffectController > _effectControllers;
		#endregion
		//--------------------------------------------------------------------
		#region method
		protected virtual void Awake()
		{
			// These are loaded before the dictionary is built, but they are added only after the
			// static effects.
			GameObject[] prefabs = Resources.LoadAll<GameObject>( "Prefab/SkillEffect" );
			_effectControllers = new System.Collections.Generic.Dictionary< string, DungeonPlayScene.EffectController >();

			// static
			foreach( var staticEffect in _staticEffects )
			{
				if( staticEffect == null ) { continue; }
				
				var obj = new GameObject( staticEffect.name );
				obj.transform.SetParent( this.transform, false );
				
				DungeonPlayScene.EffectController effectController = obj.AddComponent< DungeonPlayScene.EffectController >();
				effectController._effectBasePrefab = staticEffect;
				effectController._effectMax = 5;
				effectController._effectRootTransform = effectController.transform;
				// Dictionary.Add throws on a repeated key, so a static effect and a resource
				// prefab with the same name stop Awake partway.
				_effectControllers.Add( staticEffect.name, effectController );
			}
			// dynamic
			foreach( var prefab in prefabs )
			{
				var effectPrefabBase = prefab.GetComponent< DungeonPlayScene.EffectBase >();
				if( effectPrefabBase == null ) { continue; }

				var obj = new GameObject( prefab.name );
				obj.transform.SetParent( this.transform, false );

				DungeonPlayScene.EffectController effectController = obj.AddComponent< DungeonPlayScene.EffectController >();
				effectController._effectBasePrefab = effectPrefabBase;
				effectController._effectMax = 5;
				effectController._effectRootTransform = effectController.transform;
				_effectControllers.Add( prefab.name, effectController );
			}
		}
		
		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}

		public void Initialize()
		{
		}

		public string[] GetEffectNames()
		{
			string[] effectNames = new string[ _effectControllers.Count ];
			// Keys come out in the dictionary's enumeration order, which is not sorted.
			_effectControllers.Keys.CopyTo( effectNames, 0 );
			return effectNames;
		}

		public DungeonPlayScene.EffectBase Play( string effectName, Vector3 position )
		{
			DungeonPlayScene.EffectController effectController;
			// Unknown names return null rather than throwing.
			if( _effectControllers.TryGetValue( effectName, out effectController ) == false ) { return null; }

			DungeonPlayScene.EffectBase effectBase = effectController.Play( position, 0 );

			return effectBase;
		}

		public bool IsPlaying()
		{
			// 子エフェクトの更新を待つ
			foreach( var effectController in _effectControllers.Values )
			{
				// Returns as soon as any single controller reports it is still playing.
				if( effectController.IsPlaying() ) { return true; }
			}
			return false;
		}

		public void LoadEffectSound()
		{
			// エフェクト
			SoundLoadInfoList loadSoundList = new SoundLoadInfoList();
			foreach( var effectController in _effectControllers.Values )
			{
				if( effectController._effectBasePrefab._playSEInfos == null ) { continue; }
				
				foreach( var info in effectController._effectBasePrefab._playSEInfos )
				{
					// Labels shared by several effects are added once per occurrence.
					loadSoundList.Add( new SoundManager.LoadInfo( info.seLabel, true ) );
				}
			}
			SoundManager.LoadSoundData( loadSoundList );
		}

		public bool IsLoadingEffectSound()
		{
			// エフェクト
			return Evlalin.SoundManager.IsLoadingPriorityHight();
		}
		#endregion
	}
}
