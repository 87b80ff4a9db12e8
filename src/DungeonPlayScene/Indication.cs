/*
 * A grid marker whose sprite reflects a level from 1 to 4; level 0 maps to an empty sprite name,
 * and the marker adds no input handling of its own.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class Indication : FloorObject
	{
		#region Field
		public UISprite _indicationSprite;

		int _level;
		#endregion

		#region Property
		public int level { get { return ( _level ); } }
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
		public void SetIndicationLevel( int level ) {

			string[] SpriteName = { string.Empty,
									"color_1",
									"color_2",
									"color_3",
									"color_4" };

			// Levels above 4 are capped, so 6 stores level 4 and shows color_4.
			if ( level > 4 ) {
				level = 4;
			}


			_level = level;

			_indicationSprite.spriteName = SpriteName[ (int)_level ];

		}
		#endregion
	}
}
