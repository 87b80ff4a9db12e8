/*
 * Notice window for a newly learned auto skill. SetInfo puts the skill and level into one balloon,
 * and OK closes with result 0. A sound effect plays on the first Update that finds the window
 * open.
 */
using UnityEngine;
using PlayData;
using Evlalin;

namespace Game.Prefab
{
	public class WindowRestaurantEatAutoSkillLearning : Evlalin.Window 
	{
		#region Object Property
		[Tooltip("スキルバルーン")]															[Header("●Object Property")]
		[SerializeField] private BalloonCharaAutoSkill				_componentCharaAutoSkill;
		[Tooltip("")]
		[SerializeField] private ProgramText						_componentProgramText;
		#endregion

		#region Field
		/// <summary>
		/// Set once the sound has played and never reset in this class, so the sound plays once per
		/// instance.
		/// </summary>
		[System.NonSerialized] private bool _isComplatePlaySE = false;
		#endregion

		#region UI用
		/// <summary>
		/// ボタン[OK]が押された
		/// </summary>
		public void PushButtonOKCallback()
		{
			Evlalin.Debug.Log ("PushButton[Yes]Callback");
			_manager.CloseWindow( 0 );
		}
		#endregion

		/// <summary>
		/// スキル情報設定
		/// </summary>
		/// <param name="charaSkillID">variable description.</param>
		/// <param name="level">variable description.</param>
		public void SetInfo ( uint charaSkillID, int level )
		{
			_componentCharaAutoSkill.SetParameter( charaSkillID, level );
		}

		// Use this for initialization
		protected override void Start () 
		{
			base.Start();
		}

		// Update is called once per frame
		protected override void Update ()
		{
			base.Update();

			// Waiting for IsOpen ties the sound to the window actually being open, not to its
			// creation.
			if( !_isComplatePlaySE &&
				IsOpen() )
			{
				_isComplatePlaySE = true;
				Evlalin.SoundManager.PlaySE( "SE_TOWN_COMMON_NOTICE_HAPPY" );
			}
		}
	}
}
