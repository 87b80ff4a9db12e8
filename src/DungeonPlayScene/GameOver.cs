/*
 * Handles player death by firing the GameOverBefore interrupt. On the floor tied to the Dungeon2_2
 * tutorial it also marks the DungeonCombo tutorial finished, saves, and sends the end-flag
 * bitfield to the server, retrying until the send succeeds. It then queues ChangeScene with the
 * GameOver result and ends.
 */
namespace DungeonPlayScene
{
	/// <summary>
	/// ゲームオーバー(死亡)
	/// </summary>
	public class GameOver: SystemActionBase
	{
		//------------------------------
		// インスタンス
		//------------------------------
		/// <summary>
		/// インスタンスの初期化
		/// </summary>
		public GameOver()
		{
			_state = State.Log;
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
				case State.Log:
					// Log does nothing but advance to the interrupt step.
					_state = State.TimingGameOverBefore;
					break;
					
				case State.TimingGameOverBefore:
					InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GameOverBefore, this );

					if( DungeonCore.GetTutorialType( PlayData.DungeonData.GetCurrentFloor() ) == Tutorial.TutorialType.Dungeon2_2 )
					{
						// The flag is set and saved locally before the request, so the bitfield
						// sent already includes it.
						Backup.BackupData.userInfo.SetTutorialEnd( MinoType.TutorialType.DungeonCombo, true );
						Backup.BackupData.userInfo.Save();
						_state = State.SendTutorialEnd;
					}
					else
					{
						_state = State.GameOver;
					}
					break;
				
				case State.SendTutorialEnd:
					Network.NetworkCommand.RequestUserTutorialEndflagUpdate reqData2 = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
					reqData2.tutorialEndFlag = Backup.BackupData.userInfo.GetTutorialEndBitFlag();
					Game.GameNetworkRequestSet.UpdateTutorialEndflag( this.ResponseTutorialEndIsSuccessCallback, reqData2, Game.GameNetworkManager.ConnectingWindowType.Mask );
					_state = State.SendTutorialEndWait;
					break;
					
				case State.SendTutorialEndWait:
					// Left only through ResponseTutorialEndIsSuccessCallback.
					return false;
				
				case State.GameOver:
					
					// ChangeScene handles release and saving; for a GameOver result it skips the
					// server calls.
					ActionManager.Add( new ChangeScene( Game.DungeonResult.GameOver ) );
					
					_state = State.End;
					break;
			}
			
			return true;
		}
		
		private void ResponseTutorialEndIsSuccessCallback( bool success )
		{
			// On success the notifications are swapped and the machine moves to GameOver; on
			// failure it returns to SendTutorialEnd to send again.
			if( success )
			{
				Game.Utility.Plugin.RemoveLocalNotification( global::MinoType.LocalNotificationType.UnStartedNewDungeon );
				Game.Utility.Plugin.SetLocalNotification( global::MinoType.LocalNotificationType.UnCooked );
				_state = State.GameOver;
			}
			else
			{
				_state = State.SendTutorialEnd;
			}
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
			Log,
			TimingGameOverBefore,
			SendTutorialEnd,
			SendTutorialEndWait,
			GameOver,
			End,
		}
		protected State _state;
		#endregion
	}
}
