/*
 * Confirmation dialog for the player's birth year and month, read from two labels. Yes turns
 * full-width digits into ASCII, parses and checks the values, and sends them as year-month text. A
 * successful send is followed by reading the age data back, storing it and raising the tutorial
 * progress, after which the window closes with Complete. A rejected value or a failed send closes
 * with Error; these closes keep the mask, and only No lets it fade.
 */
using UnityEngine;
using System;
using Evlalin;
using static Network.NetworkCommand;

namespace Game
{
	namespace Prefab
	{
		public class WindowTitleConfirmationBirth : Window
		{
			public enum ReplyType
			{
				NO,
				Complete,
				Kids,
				Error,
			}

			public UILabel _labelBirthYear;
			public UILabel _labelBirthMonth;

			protected Animator _animatorMask;

			protected override void Start()
			{
				base.Start();
			}

			public void SetBirthDay( string year, string month, Animator mask = null )
			{
				_labelBirthYear.text = year;
				_labelBirthMonth.text = month;
				_animatorMask = mask;
			}

			/// <summary>
			/// Accepts months 1 to 12 and years from 1900 to the year of the last server connection
			/// time; in that year a month later than the current one is rejected. A failed parse
			/// leaves 0 and so fails here.
			/// </summary>
			public bool BirthIsCorrect( int year, int month )
			{
				if( month < 1 || month > 12 )
				{
					return false;
				}
				if( year < 1900 )
				{
					return false;
				}
				DateTime now = GameNetworkManager.Instance.GetLastConnectingTime();
				if( year > now.Year )
				{
					return false;
				}

				if( year == now.Year && month > now.Month )
				{
					return false;
				}
				return true;
			}

			//YYYY-MMの形
			public string MakeBridgeBirthYearMonth( int year, int month )
			{
				// D4 and D2 pad with zeros, so year 5 and month 7 give "0005-07".
				return year.ToString( "D4" ) + "-" + month.ToString( "D2" );
			}

			//Yes動作
			public void OnButtonReactionYes()
			{
				string yearText = _labelBirthYear.text;
				string monthText = _labelBirthMonth.text;

				string[] replaceText = new string[]
				{
					"０",
					"１",
					"２",
					"３",
					"４",
					"５",
					"６",
					"７",
					"８",
					"９",
				};

				// Entry i of the table is replaced with the digit i, so each full-width digit maps
				// to its ASCII form.
				for( int i = 0; i < replaceText.Length; i++ )
				{
					yearText = yearText.Replace( replaceText[i], i.ToString() );
					monthText = monthText.Replace( replaceText[i], i.ToString() );
				}

				int year = 0;
				int month = 0;

				//int.TryParseに失敗した場合は値そのものは変更されない
				int.TryParse( yearText, out year );
				int.TryParse( monthText, out month );

				//エラーチェックを行う
				if( !BirthIsCorrect( year, month ) )
				{
					//規定値外で表示もかえない
					CloseWindow( ReplyType.Error, true );
					return;
				}

				//日を省いて初回登録日に登録する
				RequestUserSystemBirth request = new RequestUserSystemBirth();
				request.birthYearMonth = MakeBridgeBirthYearMonth( year, month );

				GameNetworkRequestSet.SetUserBirth( ResponseIsSuccessCallback, request, GameNetworkManager.ConnectingWindowType.Mask );
			}

			public void OnButtonReactionNo()
			{
				CloseWindow( ReplyType.NO );
			}

			public void ResponseIsSuccessCallback( bool success )
			{
				if( success )
				{
					//生年月日・課金額取得
					Network.NetworkCommand.RequestUserSystemGet request = new Network.NetworkCommand.RequestUserSystemGet();
					// Only the age data is requested.
					request.getAgeDataFlag = true;
					request.getMoneyDataFlag = false;
					request.getDeviceDataFlag = false;
					GameNetworkRequestSet.GetUserData( ResponseGetUserDataCallback, request, GameNetworkManager.ConnectingWindowType.Mask );
				}
				else
				{
					CloseWindow( ReplyType.Error, true );
				}
			}

			//生年月日と課金額を取得
			private void ResponseGetUserDataCallback( GameNetworkCommand.ResponseUserSystemGet userData )
			{
				//値を確定したのでデータに記録する
				PlayData.MenuData.userPropertyInfo.SetAge( userData._cesaLimitAge.value, userData._birthYearMonth );

				//誕生日チュートリアル
				Network.NetworkCommand.RequestUserTutorialProgressUpdate request = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
				// Server progress is set to 2; the local count goes up and the window closes in
				// EndGameNetworkCallback.
				request.tutorialProgress = 2;
				GameNetworkRequestSet.SetTutorialProgress( ResponseSetTutorialProgressIsSuccessCallback, request, GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback );
			}

			/// <summary>
			/// Left empty; the local progress update happens in EndGameNetworkCallback.
			/// </summary>
			public void ResponseSetTutorialProgressIsSuccessCallback( bool success )
			{

			}

			public void EndGameNetworkCallback()
			{
				Backup.BackupData.userInfo.AddTutorialProgress( 1 );
				Backup.BackupData.userInfo.Save();

				CloseWindow( ReplyType.Complete, true );
			}

			public void CloseWindow( ReplyType type, bool keepMask = false )
			{
				// Same fade rule as the title dialog base: Mask_out plays only for a given, still
				// visible mask when keepMask is false.
				if( !keepMask && _animatorMask )
				{
					if( _animatorMask.GetComponent<UIWidget>().color.a > 0 )
					{
						_animatorMask.Play( "Mask_out" );
					}
				}

				_manager.CloseWindow( ( int )type );
			}
		}
	}
}
