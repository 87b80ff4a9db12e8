/*
 * Steps through the recipe-unlock pages one window at a time. SetParameter binds the child window
 * manager, builds the Context (which unlocks and saves the recipes), and arms the sequence. Update
 * acts only while this window is in Wait: it opens a WindowRestaurantRecipeUnlock for the current
 * page and waits. Each child close calls Context.Next, which opens the next window if another page
 * exists; otherwise this window closes with index 0.
 */
using UnityEngine;
using Evlalin;
using MinoType;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowRestaurantRecipeUnlockManager : Window
	{
		public enum WindowType
		{
			UnlockFood,
		}

		private enum Sequence
		{
			OpenUnlockWindow,
			WaitUnlockWindow,
			Close,
			End,

			Max,
		}

		//--------------------------------------------------------------------------------------
		// [ SerializeField ]
		//--------------------------------------------------------------------------------------
		[SerializeField]	private WindowManager _windowManager;
		//--------------------------------------------------------------------------------------
		// [ private ]
		//--------------------------------------------------------------------------------------
		private Sequence _sequence = Sequence.Max;

		/// <summary>
		/// Built once with the window; SetParameter reinitializes it for each run.
		/// </summary>
		private WindowRestaurantRecipeUnlock.Context context = new WindowRestaurantRecipeUnlock.Context();

		protected override void Update(  )
		{
			base.Update();

			if( _state == WindowState.Wait )
			{
				switch( _sequence )
				{
					case Sequence.OpenUnlockWindow:
					{
						WindowRestaurantRecipeUnlock window = (WindowRestaurantRecipeUnlock)_windowManager.ShowWindow( (int)WindowType.UnlockFood );

						window.SetParameter( context );

						_sequence = Sequence.WaitUnlockWindow;
					}
					break;

					case Sequence.WaitUnlockWindow:
					{}
					break;

					case Sequence.Close:
					{
						_manager.CloseWindow( 0 );
						// Moving to End stops the close from being issued again.
						_sequence = Sequence.End;
					}
					break;

					case Sequence.End:
					{}
					break;
				}
			}
		}

		//--------------------------------------------------------------------------------------
		// [ public function ]
		//--------------------------------------------------------------------------------------
		public void WindowReactionFunction( int buttonIndex )
		{
			Debug.Log( "call WindowReactionFunction : buttonIndex" + buttonIndex );
		}

		// ウインドウコールバック
		public void WindowCloseReactionFunction( int buttonIndex )
		{
			Debug.Log( "call WindowCloseReactionFunction : buttonIndex" + buttonIndex );

			// The child's button index is ignored; only whether pages remain decides what happens
			// next.
			if( context.Next() )
			{
				_sequence = Sequence.OpenUnlockWindow;
			}
			else
			{
				_sequence = Sequence.Close;
			}
		}

		private void Initialize()
		{
			InitializePileUpManager( _windowManager );
		}

		public void SetParameter( int rank, bool bNormal, bool bEvent )
		{
			Initialize();

			context.Initialize( rank, bNormal, bEvent );

			_sequence = Sequence.OpenUnlockWindow;
		}
	}
}
