/*
 * A gold drop on the grid. SetGold stores the amount and writes it into the label through the
 * program-text formatter. Appear shows the drop with its tween and sound, a tap raises Taped with
 * the object, and long presses add nothing to the base hooks.
 */
using Evlalin;
using Game;
using System;
using UnityEngine;

namespace DungeonPlayScene
{
	public class Gold : FloorObject
	{
		#region Delegate
		public delegate void TapEventHandler( Gold gold );
		#endregion

		#region Field
		public UILabel _goldLabel;

		public GameObject _appearTweenObject;

		public event TapEventHandler Taped;

		int _gold;

		BundleTween _appearBundleTween;
		#endregion

		#region Unity Method
		protected override void Awake() {

			base.Awake();

			_appearBundleTween = new BundleTween( _appearTweenObject );
		}

		protected override void Start() {
			base.Start();
		}

		protected override void Update() {
			base.Update();
		}
		#endregion

		#region Public Method
		public void SetGold( int gold ) {
			DungeonCore core = DungeonCore.Instance;
			_gold = gold;
			// The amount is passed to GetText as a formatting argument, so the label is rewritten
			// on every SetGold call.
			_goldLabel.text = core.programText.GetText( 7u, false, _gold );
		}

		public int GetGold() {
			return _gold;
		}

		public void Appear() {
			SetVisible( true );
			_appearBundleTween.Play();
			SoundManager.PlaySE( "SE_DUNGEON_MONSTER_DROP_FOODSTUFF" );
		}
		#endregion

		#region FloorObject Method
		protected override void OnTap() {
			base.OnTap();

			if ( Taped != null ) {
				Taped( this );
			}

		}

		protected override void OnLongPressStart() {
			base.OnLongPressStart();
		}

		protected override void OnLongPressRelease() {
			base.OnLongPressRelease();
		}
		#endregion
	}
}
