/*
 * Groups Animators into indexed sets (State), each a list of Info entries that pair an Animator
 * with its entry clip name. The manager drives a whole set at once: play, poll for completion,
 * jump to the end, show or hide, or destroy renderer materials. _playIndex remembers the set last
 * started by PlayEntryAll or SetSkipAll, so that SetSkipAll can first finish that set before
 * jumping a new one to its end.
 */
using System;
using UnityEngine;

namespace RestaurantEatScene
{
	public class AnimationManager : MonoBehaviour
	{
		[Serializable] public class State
		{
			[Serializable] public class Info
			{
				public Animator _animator;					//!< エントリー演出のアニメータ
				public string _nameEntryAnime;				//!< エントリー演出のアニメーション名

				public void PlayEntry()
				{
					_animator.gameObject.SetActive(true);
					_animator.Play(_nameEntryAnime);
				}

				public bool IsPlayEnd()
				{
					// Reads layer 0's normalizedTime; a value of 1 or more means at least one full
					// pass of the current state.
					return (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f);
				}

				public void SetSkip()
				{
					_animator.gameObject.SetActive(true);
					// A normalized start time of 1.0 puts the clip at its last frame, so the end
					// pose shows at once.
					_animator.Play(_nameEntryAnime, 0, 1.0f);
				}

				public void SetVisible(bool bVisible)
				{
					_animator.gameObject.SetActive(bVisible);
					// Speed 0 freezes the animator whether it is shown or hidden; nothing in this
					// class sets the speed back.
					_animator.speed = 0.0f;
				}

				public void Destroy()
				{
					Renderer renderer = _animator.gameObject.GetComponent<Renderer>();
					if( renderer != null ){
						// Only materials on the animator's own GameObject Renderer are destroyed;
						// renderers on child objects are not touched.
						for( int tableIndex = 0 ; tableIndex < renderer.materials.Length ; ++tableIndex ){
							UnityEngine.Object.DestroyImmediate( renderer.materials[tableIndex] );
						}
					}
				}
			}

			public Info[] _infoTable;						//!< 管理しているアニメータ群情報

			public void PlayEntryAll()
			{
				foreach( var info in _infoTable )
				{
					info.PlayEntry();
				}
			}

			public bool IsPlayEndAll()
			{
				foreach( var info in _infoTable )
				{
					if( info.IsPlayEnd() == false )
					{
						// Returns on the first unfinished animator, so an empty table counts as
						// finished.
						return false;
					}
				}

				return true;
			}

			public void SetSkipAll()
			{
				foreach( var info in _infoTable )
				{
					info.SetSkip();
				}
			}

			public void SetVisibleAll(bool bVisible)
			{
				foreach( var info in _infoTable )
				{
					info.SetVisible( bVisible );
				}
			}

			public void DestroyAll()
			{
				for( int tableIndex = 0 ; tableIndex < _infoTable.Length ; ++tableIndex ){
					_infoTable[tableIndex].Destroy();
				}
			}
		}

		[SerializeField] public State[] _animatorTable;					//!< 管理しているアニメータ情報
		/// <summary>
		/// -1 means no set has been started yet, which lets SetSkipAll skip its first step.
		/// </summary>
		[NonSerialized] private int _playIndex = -1;					//!< 再生しているアニメータテーブルのインデックス

		public void PlayEntryAll(int index)
		{
			_playIndex = index;
			_animatorTable[_playIndex].PlayEntryAll();
		}

		public bool IsPlayEndAll(int index)
		{
			return _animatorTable[index].IsPlayEndAll();
		}

		public void SetSkipAll(int index)
		{
			// A previously started set that is still running is jumped to its end first, so it
			// does not stay frozen mid-clip.
			if( _playIndex >= 0 && IsPlayEndAll(_playIndex) == false )
			{
				_animatorTable[_playIndex].SetSkipAll();
			}

			_playIndex = index;
			_animatorTable[index].SetSkipAll();
		}

		public void SetVisibleAll(int index, bool bVisible)
		{
			_animatorTable[index].SetVisibleAll(bVisible);
		}

		public void DestroyAll()
		{
			for( int tableIndex = 0 ; tableIndex < _animatorTable.Length ; ++tableIndex ){
				// Null sets are skipped here, but the other methods index the table without such a
				// check.
				if( _animatorTable[tableIndex] != null ){
					_animatorTable[tableIndex].DestroyAll();
				}
			}
		}

		void Start()
		{

		}

		void Update()
		{

		}
	}
}
