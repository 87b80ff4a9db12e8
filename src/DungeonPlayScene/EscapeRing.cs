/*
 * Handles an escape by setting the charged-escape-ring local notification and queuing a
 * ChangeScene with the Escape result, finishing in a single Update.
 */
using MinoType;

namespace DungeonPlayScene
{
	/// <summary>
	/// 帰り道へ移動
	/// </summary>
	public class EscapeRing: SystemActionBase
	{
		//------------------------------
		// インスタンス
		//------------------------------
		/// <summary>
		/// インスタンスの初期化
		/// </summary>
		public EscapeRing()
		{
			// Starts past TimingEscapeRingBefore, so that state's empty branch is not run.
			_state = State.EscapeRing;
		}
		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialise()
		{
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		public override bool Update()
		{
			switch( _state )
			{
				case State.TimingEscapeRingBefore:
					// イベントは未設置
					break;
				
				case State.EscapeRing:
					Game.Utility.Plugin.SetLocalNotification( global::MinoType.LocalNotificationType.ChargedEscapeRing );

					// ChangeScene does the release, logging and network work; this action only
					// hands over to it.
					ActionManager.Add( new ChangeScene( Game.DungeonResult.Escape ) );
					
					_state = State.End;
					break;
			}
			
			return true;
		}
		/// <summary>
		/// 終了しているかどうか
		/// </summary>
		/// <returns></returns>
		public override bool IsEnd()
		{
			return (_state == State.End);
		}
		
		#region フィールド
		protected enum State
		{
			TimingEscapeRingBefore = 0,
			EscapeRing,
			End,
		}
		
		protected State _state;
		#endregion
	}
}
