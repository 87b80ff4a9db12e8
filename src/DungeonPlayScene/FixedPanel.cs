/*
 * A floor panel that raises Touched as soon as a press goes down, through OnTouch, rather than
 * waiting for a tap. It also carries a beginning flag that callers set and read.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene
{
	public class FixedPanel : FloorObject
	{
		#region Delegate
		public delegate void TouchEventHandler( FixedPanel panel );
		#endregion

		#region Field
		public event TouchEventHandler Touched;

		bool _beginning;
		#endregion

		#region Unity Method
		protected override void Awake() {
			base.Awake();
		}

		protected override void Start() {
			base.Start();
		}

		protected override void Update() {
			base.Update();
		}
		#endregion

		#region Public Method
		/// <summary>
		/// Overridden as empty, so the Reset that Locate calls last leaves the beginning flag as it
		/// was.
		/// </summary>
		public override void Reset() {
		}

		public void SetBeginning( bool beginning ) {
			_beginning = beginning;
		}

		public bool IsBeginning() {
			return _beginning;
		}
		#endregion

		#region FloorObject Method
		protected override void OnTouch() {
			base.OnTouch();

			if ( Touched != null ) {
				Touched( this );
			}
		}
		#endregion
	}

}
