/*
 * Tears down dungeon play and moves to the result scene, one state step per Update call. Effects
 * and panel design are released and floor stay time is logged first. Clear and Escape then send
 * the play log and a dungeon-exit request; other results save the process backup and skip the
 * network. Network callbacks move _state on, so Update returns false while it waits for them. The
 * last steps wait for both effect managers to finish releasing, record the result and request the
 * scene change.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// ダンジョンの情報の開放とシーン遷移
	/// </summary>
	public class ChangeScene: SystemActionBase
	{
		//------------------------------
		// インスタンス
		//------------------------------
		protected State _state = State.Release;
		
		/// <summary>
		/// インスタンスの初期化
		/// </summary>
		public ChangeScene( Game.DungeonResult dungeonResult )
		{
			_dungeonResult = dungeonResult;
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
				case State.Release:
					core.charaSkillEffectManager.Release();
					core.floorSkillEffectManager.Release();
					core.panelDesign.Release();
				
					core.dungeonPlayLog.AddCountStayFloorTime( PlayData.DungeonData.GetCurrentFloor(), core.GetFloorStayTime() );
					
					// Only Clear and Escape report to the server; any other result, such as
					// GameOver, goes straight to ReleaseWait.
					if( _dungeonResult == Game.DungeonResult.Clear || _dungeonResult == Game.DungeonResult.Escape )
					{
						_state = State.SendSystemLog;
					}
					else
					{
						// 本当はデータ解放した後に保存したほうがいいのだけれど、スクショとってやりたいので・・・
						Backup.BackupData.dungeonProcessInfo.Save();
						
						_state = State.ReleaseWait;
					}
					break;
					
				case State.SendSystemLog:
					uint id = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
					// Trial dungeons call the success callback directly, so _state becomes
					// SendExitProgress with no log send and no wait state.
					if ( Table.DungeonTable.GetDungeonType( id ) == global::MinoType.DungeonType.Trial )
					{
						// トライアルは送信しない
						this.ResponseIsSystemLogSuccessCallback( true );
					}
					else
					{
						Evlalin.SystemLog.SendDungeonLog( core.dungeonPlayLog, this.ResponseIsSystemLogSuccessCallback );
						_state = State.SendSystemLogWait;
					}
					break;
					
				// Left only through ResponseIsSystemLogSuccessCallback.
				case State.SendSystemLogWait:
					return false;
				
				case State.SendExitProgress:
					Network.NetworkCommand.RequestUserDungeonExit requestData = global::Game.Utility.DungeonExit.CreateRequestUserData( _dungeonResult );
					// ResponseExitDungeonCallback handles the reply. EndGameNetworkCallback moves
					// on to ReleaseWait, which is the only way out of SendExitProgressWait.
					Game.GameNetworkRequestSet.ExitDungeon(this.ResponseExitDungeonCallback, requestData, Game.GameNetworkManager.ConnectingWindowType.Mask, this.EndGameNetworkCallback);
					_state = State.SendExitProgressWait;
					break;
					
				case State.SendExitProgressWait:
					// 受信待ち
					return false;
				
				case State.ReleaseWait:
					// Both effect managers must report not initialised before the scene changes;
					// until then this step returns false and is checked again on each Update.
					if( core.charaSkillEffectManager.IsInitialized() == false && core.floorSkillEffectManager.IsInitialized() == false )
					{
						_state = State.ChangeScene;
					}
					else
					{
						return false;
					}
					break;
				
				case State.ChangeScene:
					PlayData.DungeonData.SetDungeonResult( _dungeonResult );
					Evlalin.SceneManager.GetInstance().SetNextLoadingTypeTIPS();
					Evlalin.SceneManager.GetInstance().ChangeScene( "DungeonResultScene", true, true );
					_state = State.ChangeSceneWait;
					break;
				
				// Stays here returning false once the load has been requested.
				case State.ChangeSceneWait:
					return false;
				
				case State.End:
					return true;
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
		#region ButtonEvent
		/// <summary>
		/// ダンジョン途中で中止した時の処理
		/// </summary>
		private void ResponseExitDungeonCallback( Game.GameNetworkCommand.ResponseUserDungeonExit dungeonResult )
		{
			// The in-progress flag is cleared and the server reply stored only for Clear or
			// Escape.
			if( _dungeonResult == Game.DungeonResult.Clear || _dungeonResult == Game.DungeonResult.Escape )
			{
				Backup.BackupData.dungeonProcessInfo.progress = false;
				Game.Utility.DungeonExit.SaveResponseData( dungeonResult );
			}
		}
		/// <summary>
		/// ネットワークで中止した時の処理
		/// </summary>
		private void EndGameNetworkCallback()
		{
			_state = State.ReleaseWait;
		}
		#endregion
		/// <summary>
		/// システムログを送信完了のコールバック
		/// </summary>
		/// <param name="success">成功かどうか</param>
		private void ResponseIsSystemLogSuccessCallback( bool success )
		{
			// A failed send returns to SendSystemLog, so the log is sent again on the next Update
			// until it succeeds.
			if( success )
			{
				_state = State.SendExitProgress;
			}
			else
			{
				_state = State.SendSystemLog;
			}
		}
		
		#region フィールド
		protected enum State
		{
			Release,
			SendSystemLog,
			SendSystemLogWait,
			SendExitProgress,
			SendExitProgressWait,
			ReleaseWait,
			ChangeScene,
			ChangeSceneWait,
			End,
		}
		
		protected Game.DungeonResult _dungeonResult;
		
		protected bool _playLogSuccess;
		#endregion
	}
} // DungeonPlayScene
