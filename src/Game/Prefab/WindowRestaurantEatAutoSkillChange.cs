/*
 * Yes/No/Cancel dialog that shows an auto skill before and after a change in two balloons. The
 * caller fills both balloons and stores a ProgramText through SetInfo. It then receives, as the
 * close result, the ReturnPushButton value of the button pressed. The Android back key counts as
 * Cancel.
 */
using UnityEngine;
using PlayData;
using Evlalin;

namespace Game.Prefab
{
	public class WindowRestaurantEatAutoSkillChange : Evlalin.Window 
	{
		#region Enum
		/// <summary>
		/// ボタンの返却（テーブル的扱い)
		/// </summary>
		public enum ReturnPushButton
		{
			Yes,			// はい
			No,				// いいえ
			Cancel,			// キャンセル
			Max
		}

		#endregion

		#region Object Property
		[Header("●Object Property")]
		[Tooltip("変更前スキル")][SerializeField] private BalloonCharaAutoSkill _componentCharaSkillBefore	= null;
		[Tooltip("変更後スキル")][SerializeField] private BalloonCharaAutoSkill _componentCharaSkillAfter	= null;

		[System.NonSerialized] public ProgramText _componentProgramText;

		#endregion
		#region API
		/// <summary>
		/// スキル情報のセット
		/// </summary>
		/// <param name="beforeCharaSkillID">variable description.</param>
		/// <param name="beforeSkillLevel">variable description.</param>
		/// <param name="afterCharaSkillID">variable description.</param>
		/// <param name="afterSkillLevel">variable description.</param>
		/// <param name="programText">variable description.</param>
		public void SetInfo( uint beforeCharaSkillID, int beforeSkillLevel,
							 uint afterCharaSkillID, int afterSkillLevel, ProgramText programText)
		{
			_componentCharaSkillBefore.SetParameter( beforeCharaSkillID, beforeSkillLevel );
			_componentCharaSkillAfter.SetParameter( afterCharaSkillID, afterSkillLevel );
			// Only stored here, in a public field.
			_componentProgramText = programText;
		}
		#endregion

		#region UI用
		/// <summary>
		/// ボタン[はい]が押された
		/// </summary>
		public void PushButtonYesCallback()
		{
			Evlalin.Debug.Log ("PushButton[Yes]Callback");
			_manager.CloseWindow( (int)ReturnPushButton.Yes );
		}

		/// <summary>
		/// ボタン[いいえ]が押された
		/// </summary>
		public void PushButtonNoCallback()
		{
			Evlalin.Debug.Log ("PushButton[No]Callback");
			_manager.CloseWindow( (int)ReturnPushButton.No );
		}

		/// <summary>
		/// ボタン[キャンセル]が押された
		/// </summary>
		public void PushButtonCancelCallback()
		{
			Evlalin.Debug.Log ("PushButton[Cancel]Callback");
			_manager.CloseWindow( (int)ReturnPushButton.Cancel );
		}

		#endregion

		#region Callback/MonoBehaviourMethods
		protected override void OnAndroidBackKey () {
			PushButtonCancelCallback();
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
		}
		#endregion
	}
}
