/*
 * Shows a tutorial window whose pages are the children of a numbered content node, and flips
 * between them with animated transitions. SetContent fills the page array that SetPage reads, so
 * it has to run before any page turn. The arrow handlers change the page index with wrap-around,
 * disable both arrow colliders and start a step machine. UpdateCharacterWindow advances that
 * machine once per frame: it plays an exit animation, waits for the animator to stop, swaps the
 * visible page, plays an incoming animation, waits again, then re-enables the arrows.
 */
using UnityEngine;

namespace Game.Prefab
{
	public class WindowTutorialCommon : Evlalin.Window
	{
		private enum Step
		{
			Wait,
			Slide_L,
			Fadeout_L,
			Slide_R,
			Fadeout_R,
			Fadein,
		}

		GameObject	_GameObjectContent;
		GameObject[]	_GameObjectPages;

		public BoxCollider[]		_colliderArrows = new BoxCollider[2];

		private Step	_step;

		private int _page;
		private int _pageMax = 1;


		public WindowTutorialCommon()
		{
		}

		protected override void Start()
		{
			base.Start();
		}


		public void SetContent(uint stepNum, UIAtlas atlasSolche)
		{
			// Looks up "Window/Content/<stepNum>", so stepNum 3 selects the child named "3"; each
			// child of that node becomes one page.
			_GameObjectContent = gameObject.transform.FindChild("Window/Content").FindChild(stepNum.ToString()).gameObject;
			if(_GameObjectContent == null)
			{
				Evlalin.Debug.Log("[TutorialWindow] Error Content "+ stepNum.ToString() + " is not found.");
				return;
			}

			//キャラクタ画像を取得
			var solche = gameObject.transform.FindChild("Window/Sprite_Solche");
			if(solche != null)
			{
				solche.gameObject.GetComponent<UISprite>().atlas = atlasSolche;
			}

			//ページ数を取得
			_pageMax = _GameObjectContent.transform.childCount;

			//ここで可変配列の数を洗い制示する
			_GameObjectPages = new GameObject[_pageMax];

			//ページデータを配列に格納する
			for (int i = 0; i < _pageMax; i++) 
			{
				// Pages are stored in child order, so page index i is the i-th child of the
				// content node.
				_GameObjectPages [i] = _GameObjectContent.transform.GetChild (i).gameObject;
			}

			//ページを表示
			SetPage (_page);
		}


		protected override void Update()
		{
			base.Update();

			UpdateCharacterWindow();
		}

		public void UpdateCharacterWindow()
		{
			// Wait does nothing, and the Slide steps only start an animation and move on. The
			// visible page is swapped in a Fadeout step, after the animator reports it has
			// stopped.
			switch( _step )
			{
			case Step.Wait:
				{
					break;
				}
			case Step.Slide_L:
				{
					_animator.Play( "Window_Tutorial_Move_Next" );
					_step = Step.Fadeout_L;
					break;
				}
			case Step.Fadeout_L:
				// The machine stays in this step on every frame the animator is still playing;
				// only after that is the new page shown.
				if( Evlalin.Utility.AnimatorIsPlaying( _animator, 1f ))
				{
					break;
				}
				SetPage( _page );
				_animator.Play( "Window_Tutorial_Incoming_R" );
				_step = Step.Fadein;
				break;
			case Step.Slide_R:
				{
					_animator.Play( "Window_Tutorial_Move_Back" );
					_step = Step.Fadeout_R;
					break;
				}
			case Step.Fadeout_R:
				if( Evlalin.Utility.AnimatorIsPlaying( _animator, 1f ))
				{
					break;
				}
				SetPage( _page );
				_animator.Play( "Window_Tutorial_Incoming_R" );
				_step = Step.Fadein;
				break;
			case Step.Fadein:
				{
					if( Evlalin.Utility.AnimatorIsPlaying( _animator, 1f ))
					{
						break;
					}
					// The button handlers disabled both arrows, so input stays blocked for the
					// whole transition and only returns once the incoming animation ends.
					_colliderArrows[0].enabled = true;
					_colliderArrows[1].enabled = true;
					_step = Step.Wait;
					break;
				}
			}
		}


		public void SetPage(int index)
		{
			// Indices at or past _pageMax are ignored. A negative index matches no page, so every
			// page is hidden.
			if (index >= _pageMax)
				return;

			for (int i = 0; i < _pageMax; i++) 
			{
				if (_GameObjectPages [i] == null) 
				{
					continue;
				}
				if (i == index) 
				{
					_GameObjectPages [i].SetActive (true);
				}
				else 
				{
					_GameObjectPages [i].SetActive (false);
				}
			}
		}

		public void OnButtonLeftReaction()
		{
			// Wraps backwards, so with 3 pages page 0 becomes 2. The index changes now, but the
			// page is only shown later in Fadeout_L.
			_page--;
			if (_page < 0)
				_page = _pageMax - 1;

			_colliderArrows[0].enabled = false;
			_colliderArrows[1].enabled = false;
			_step = Step.Slide_L;
		}

		public void OnButtonRightReaction()
		{
			// Wraps forwards, so page 2 of 3 becomes 0.
			_page++;
			if (_page >= _pageMax)
				_page = 0;

			_colliderArrows[0].enabled = false;
			_colliderArrows[1].enabled = false;
			_step = Step.Slide_R;
		}

		public void OnButtonClose( string buttonName )
		{
			// Closes with result 0 whatever the button; the back key goes through this same path.
			_manager.CloseWindow( 0 );
		}

		protected override void OnAndroidBackKey()
		{
			OnButtonClose(null);
		}
	}
}
