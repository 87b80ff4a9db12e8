/*
 * Finishes a floor clear. It queues GetFloorObject and fires the ClearBefore interrupt. During
 * tutorials it may first send tutorial progress or the tutorial end flag to the server, retrying
 * each send until its callback reports success. The Clear step then updates DungeonCounter
 * statistics about the monsters left on the floor and queues ChangeScene with the Clear result.
 * Network callbacks set _state, so Update returns false in the two wait states.
 */
using MinoType;

namespace DungeonPlayScene
{
	/// <summary>
	/// 帰り道へ移動
	/// </summary>
	public class Clear: SystemActionBase
	{
		//------------------------------
		// インスタンス
		//------------------------------
		/// <summary>
		/// インスタンスの初期化
		/// </summary>
		public Clear()
		{
			_state = State.GetFloorObject;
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
			DungeonCore core = DungeonCore.Instance;
			
			switch( _state )
			{
				case State.GetFloorObject:
					// Queued on the first update; the tutorial checks follow on the next one.
					ActionManager.Add( new GetFloorObject() );
					
					_state = State.TimingClearBefore;
					break;
				
				case State.TimingClearBefore:

					InterruptManager.Interrupt( InterruptSource.PlayerNormalAction, InterruptTiming.ClearBefore, this );
					
					// Defaults to Clear; only a tutorial dungeon can choose a network step first.
					State nextState = State.Clear;
					if( core.IsTutorial() == true )
					{
						uint dungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
						// The first-tutorial check comes before the DungeonCombo one, so at most
						// one of the two sends happens per clear.
						if( Backup.BackupData.userInfo.IsTutorialEnd( TutorialType.First ) == false )
						{
							if( dungeonID == Game.Defines.DungeonIDFirstTutorial )
							{
								nextState = State.SendTutorialProgress;
							}
						}
						else if( Backup.BackupData.userInfo.IsTutorialEnd( TutorialType.DungeonCombo ) == false )
						{
							if( dungeonID == 1700001u )
							{
								// The end flag is set locally now so that GetTutorialEndBitFlag
								// includes it in the request; it is saved only after the server
								// confirms.
								Backup.BackupData.userInfo.SetTutorialEnd( TutorialType.DungeonCombo, true );
								nextState = State.SendTutorialEnd;
							}
						}
					}
					_state = nextState;
					break;
				
				case State.SendTutorialProgress:
					Network.NetworkCommand.RequestUserTutorialProgressUpdate reqData1 = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
					reqData1.tutorialProgress = (int)MinoType.TutorialProgress.GotoGacha;
					Game.GameNetworkRequestSet.SetTutorialProgress( this.ResponseTutorialIsSuccessCallback, reqData1, Game.GameNetworkManager.ConnectingWindowType.Mask );
					_state = State.SendTutorialProgressWait;
					break;

				case State.SendTutorialProgressWait:
					return false;
				
				case State.SendTutorialEnd:
					Network.NetworkCommand.RequestUserTutorialEndflagUpdate reqData2 = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
					reqData2.tutorialEndFlag = Backup.BackupData.userInfo.GetTutorialEndBitFlag();
					Game.GameNetworkRequestSet.UpdateTutorialEndflag( this.ResponseTutorialEndIsSuccessCallback, reqData2, Game.GameNetworkManager.ConnectingWindowType.Mask );
					_state = State.SendTutorialEndWait;
					break;
					
				case State.SendTutorialEndWait:
					return false;
				
				case State.Clear:
					// Non-summoned monsters still on the floor; when none remain, the down-stair
					// nobody floor count is incremented.
					Monster[] boss = core.monsterManager.GetLocatableObjects( monster => !monster.summoned );
					if( boss.Length == 0 )
					{
						DungeonCounter.AddDownStairNobodyFloorCount();
					}
					// A full kill is counted only when no monster at all is left and the floor
					// data defined a valid boss or at least one monster, so an empty floor does
					// not count.
					if ( core.monsterManager.GetLocatableObjectCount() == 0)
					{
						Game.GameNetworkCommand.ResponseUserDungeonHierarchyFloorData floorData = PlayData.DungeonData.GetFloorData( PlayData.DungeonData.GetCurrentFloor() );
						if ( ( floorData._bossMonster != null && floorData._bossMonster._monsterID.value != Game.Defines.InvalidID ) ||
						     ( floorData._monsters != null && floorData._monsters.Length > 0 ) )
						{
							DungeonCounter.AddKillFloorAllMonsterCount();
						}
					}

					ActionManager.Add( new ChangeScene( Game.DungeonResult.Clear ) );
					
					_state = State.End;
					break;
			}
			
			return true;
		}
		private void ResponseTutorialIsSuccessCallback( bool success )
		{
			if( success )
			{
				// Local progress is set to GotoGacha and saved only if it still reads
				// DungeonFloar2Start in the first tutorial dungeon; otherwise success simply moves
				// on to Clear.
				if( Backup.BackupData.userInfo.GetTutorialProgress() == MinoType.TutorialProgress.DungeonFloar2Start )
				{
					uint dungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
					if( dungeonID == Game.Defines.DungeonIDFirstTutorial )
					{
						// 初チュートリアルなので成功してしまう。
						Game.Utility.Plugin.RemoveLocalNotification( global::MinoType.LocalNotificationType.PlayingDungeon );
						Game.Utility.Plugin.SetLocalNotification( global::MinoType.LocalNotificationType.UnPlayedGacha );
						
						Backup.BackupData.userInfo.SetTutorialProgress( (int)MinoType.TutorialProgress.GotoGacha );
						Backup.BackupData.userInfo.Save();
					}
				}
				
				_state = State.Clear;
			}
			else
			{
				// Failure sends the progress request again on the next Update.
				_state = State.SendTutorialProgress;
			}
		}
		private void ResponseTutorialEndIsSuccessCallback( bool success )
		{
			if( success )
			{
				Game.Utility.Plugin.RemoveLocalNotification( global::MinoType.LocalNotificationType.UnStartedNewDungeon );
				Game.Utility.Plugin.SetLocalNotification( global::MinoType.LocalNotificationType.UnCooked );
				
				// Persists the DungeonCombo end flag set in TimingClearBefore.
				Backup.BackupData.userInfo.Save();
				_state = State.Clear;
			}
			else
			{
				// Failure sends the end flag again.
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
			GetFloorObject,
			TimingClearBefore,
			SendTutorialProgress,
			SendTutorialProgressWait,
			SendTutorialEnd,
			SendTutorialEndWait,
			Clear,
			End,
		}
		protected State _state;
		#endregion
	}
}
