/*
 * Debug scene for trying dungeon effects. Start fills a scroll grid with one row per effect name.
 * Update steps through one idle frame, then sound preloading, then waits for the load to finish.
 * After that, each tap or left click plays the selected effect at the pointer.
 */
using Evlalin;
using UnityEngine;


namespace DebugDungeonPlayEffectScene
{
	public class Root : Game.SceneRoot
	{
		// Inspector
		public DebugDungeonEffectManager _effectManager;

		public UIScrollView _effectList;
		public UIGrid _effectGrid;
		public EffectListItem _effectListItemPrefab;

		//--------------------------------------------------------------------
		#region Private Variables
		enum State
		{
			Wait,
			LoadSound,
			LoadSoundWait,
			/// <summary>
			/// Once reached, Update stays in this state; no transition leaves it.
			/// </summary>
			Update,
		}
		
		State _state;
		string _selectedEffectName;
		#endregion
		//--------------------------------------------------------------------
		#region method
		protected override void Awake()
		{
			base.Awake();
			// Runs before the base class's later setup so this scene keeps a fixed frame rate.
			FrameRateController.EnableVariableFrameRate( false );
			SceneManager.GetInstance().SetSkipDisableForceFrameRate( true );
		}

		protected override void Start()
		{
			base.Start();

			string[] effectNames = _effectManager.GetEffectNames();
			foreach( var effectName in effectNames )
			{
				var obj = GameObject.Instantiate( _effectListItemPrefab.gameObject ) as GameObject;
				var effectListItem = obj.GetComponent< EffectListItem >();
				effectListItem.SetItem( effectName, OnSelectListItem );
				effectListItem.transform.SetParent( _effectGrid.transform, false );
			}

			// Rows are parented after instantiation, so the grid and scroll view are laid out
			// again once all are added.
			_effectGrid.Reposition();
			_effectList.ResetPosition();
		}
		
		protected override void Update()
		{
			switch( _state )
			{
			case State.Wait:
				_state = State.LoadSound;
				break;

			case State.LoadSound:

				_effectManager.LoadEffectSound();
				_state = State.LoadSoundWait;
				break;

			case State.LoadSoundWait:
				if( _effectManager.IsLoadingEffectSound() == false )
				{
					_state = State.Update;
				}
				break;

			case State.Update:
				string effectName = null;
				Vector3 position = Vector3.zero;
				// Touch input takes precedence; the mouse is checked only when no finger is down.
				if( Input.touchCount > 0 )
				{
					foreach( Touch touch in Input.touches )
					{   
						// With several touches beginning in one frame, the last one in
						// Input.touches sets the position.
						if( touch.phase == TouchPhase.Began ) {
							effectName = _selectedEffectName;
							position = new Vector3( touch.position.x, touch.position.y );
						}
					}
				}
				else if( Input.GetMouseButtonDown( 0 ) )
				{ 
					effectName = _selectedEffectName;
					position = Input.mousePosition;
				}

				// Stays null until a row is selected, so taps before any selection play nothing.
				if( effectName != null )
				{
					// Integer division moves the origin to screen center: on 1280×720, a tap at
					// (640, 360) becomes (0, 0), and an odd width of 1281 subtracts 640.
					position.x -= Screen.width  / 2;
					position.y -= Screen.height / 2;
					_effectManager.Play( effectName, transform.TransformPoint( position ) );
				}
				break;
			}
		}
		
		private void OnSelectListItem( string effectName )
		{
			_selectedEffectName = effectName;
		}
		#endregion
	}
}
