/*
 * Notice window for an auto skill power-up. One skill ID is shown twice, at its level before and
 * after, and OK closes the window with result 0. The ProgramText passed to SetInfo is only kept in
 * a public field.
 */
using UnityEngine;
using PlayData;
using Evlalin;

namespace Game.Prefab
{
	public class WindowRestaurantEatAutoSkillPowerup : Evlalin.Window 
	{
		#region Object Property
		[Header("●Object Property")]
		[Tooltip("強化前スキル")][SerializeField] private BalloonCharaAutoSkill _componentCharaSkillBefore	= null;
		[Tooltip("強化後スキル")][SerializeField] private BalloonCharaAutoSkill _componentCharaSkillAfter		= null;

		[System.NonSerialized] public ProgramText _componentProgramText;
		#endregion

		#region API
		/// <summary>
		/// スキル情報のセット
		/// </summary>
		/// <param name="charaSkillID">variable description.</param>
		/// <param name="beforeSkillLevel">variable description.</param>
		/// <param name="afterSkillLevel">variable description.</param>
		/// <param name="programText">variable description.</param>
		public void SetInfo( uint charaSkillID, int beforeSkillLevel, int afterSkillLevel, ProgramText programText)
		{
			// Example: SetInfo(id, 2, 3, text) shows the same skill at level 2 in the before
			// balloon and level 3 in the after balloon.
			_componentCharaSkillBefore.SetParameter( charaSkillID, beforeSkillLevel );
			_componentCharaSkillAfter.SetParameter( charaSkillID, afterSkillLevel );
			_componentProgramText = programText;
		}
		#endregion

		#region UI用
		/// <summary>
		/// ボタン[OK]が押された
		/// </summary>
		public void PushButtonOKCallback()
		{
			Evlalin.Debug.Log ("PushButton[OK]Callback");
			_manager.CloseWindow( 0 );
		}
		#endregion

		#region Callback/MonoBehaviourMethods
		// Use this for initialization
		protected override void Start () 
		{
			base.Start();
		}
		
		// Update is called once per frame
		protected override void Update ()
		{
			base.Update();
		}
		#endregion
	}
}
