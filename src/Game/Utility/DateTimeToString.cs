/// <summary>
/// DateTime→文字列変換
/// </summary>
using System;
using Evlalin;

namespace Game.Utility
{
	/// <summary>
	/// Static helpers that turn the gap between two DateTime values into short relative text built
	/// from the date display text table; the instance constructor holds no state.
	/// </summary>
	public class DateTimeToString
	{
		public DateTimeToString(){}

		/// <summary>
		/// Text ids of the date display text table (CommonProgramText.DateDisplay) passed in.
		/// </summary>
		public static class TextType
		{
			/// <summary>
			/// These ids are passed to ProgramText.GetText and must match the rows of the date
			/// display table, so renumbering them changes which word appears.
			/// </summary>
			public const uint COMMON_DATETIME_MINUTE		= 0;	// 分
			public const uint COMMON_DATETIME_HOUR		= 1;	// 時間
			public const uint COMMON_DATETIME_DAY			= 2;	// 日
			public const uint COMMON_DATETIME_PAST		= 3;	// 前
			public const uint COMMON_DATETIME_NATU_AFTER	= 4;	// あと
		}

		/// <summary>
		/// 過去の時間を「◯分前」の様に文字列で取得
		/// </summary>
		/// <returns>The past relative string.</returns>
		/// <param name="now">Now.</param>
		/// <param name="past">Past.</param>
		/// <param name="programText">テキストテーブル</param>
		public static string GetPastRelativeString( DateTime now, DateTime past, ProgramText programText )
		{
			// A past that is later than now makes the span negative, so it falls into the first
			// branch and still reads as 1 minute ago.
			TimeSpan ts = now - past;

			string stringPast    = programText.GetText( TextType.COMMON_DATETIME_PAST, false );
			// The past word is appended to every unit, so each result reads as number, unit, then
			// the past word.
			string stringMinutes = programText.GetText( TextType.COMMON_DATETIME_MINUTE, false ) + stringPast;
			string stringHours   = programText.GetText( TextType.COMMON_DATETIME_HOUR, false ) + stringPast;
			string stringDays    = programText.GetText( TextType.COMMON_DATETIME_DAY, false ) + stringPast;

			// 過去
			if( ts.TotalMinutes < 1.0 ) return "1" + stringMinutes;
			// Values are truncated, not rounded: 59.9 minutes gives 59.
			if( ts.TotalMinutes < 60.0 ) return ( (int) ts.TotalMinutes ).ToString() + stringMinutes;
			// From 60 minutes up to just under 24 hours the text is in hours; 90 minutes gives 1
			// hour.
			if( ts.TotalDays < 1.0 ) return ( (int) ts.TotalHours ).ToString() + stringHours;
			if( ts.TotalDays < 100.0 )  return ( (int) ts.TotalDays ).ToString() + stringDays;

			// Spans of 100 days or more are capped at 99 days.
			return "99" + stringDays;
		}

		/// <summary>
		/// 未来の時間を「あと◯分」の様に文字列で取得
		/// </summary>
		/// <returns>The future relative string.</returns>
		/// <param name="now">Now.</param>
		/// <param name="future">Future.</param>
		/// <param name="programText">テキストテーブル</param>
		public static string GetFutureRelativeString( DateTime now, DateTime future, ProgramText programText )
		{
			string			stringAfter;
			string			stringSum;
			string			stringUnit;
			// The parts are joined as the after word, then the number, then the unit.
			GetFutureRelativeString( now, future, programText, out stringAfter, out stringSum, out stringUnit );
			return	stringAfter + stringSum + stringUnit;
		}


		/// <summary>
		/// Splits the future text into the after word, the number and the unit so callers can lay
		/// them out separately; numbers are truncated as in the past version.
		/// </summary>
		public static void	GetFutureRelativeString( DateTime now, DateTime future, ProgramText programText, out string stringAfter, out string stringSum, out string stringUnit )
		{
			TimeSpan	ts = future - now;

			stringAfter = programText.GetText( TextType.COMMON_DATETIME_NATU_AFTER, false );

			string stringMinutes = programText.GetText( TextType.COMMON_DATETIME_MINUTE, false );
			string stringHours   = programText.GetText( TextType.COMMON_DATETIME_HOUR, false );
			string stringDays    = programText.GetText( TextType.COMMON_DATETIME_DAY, false );

			// あと
			if( ts.TotalMinutes < 1.0 )
			{
				// Anything under a minute, including a future time that has already passed, shows
				// as 1 minute.
				stringUnit = stringMinutes;
				stringSum  = "1";
			}
			else
			if( ts.TotalMinutes < 60.0 )
			{
				stringUnit = stringMinutes;
				stringSum  = ( (int) ts.TotalMinutes ).ToString();
			}
			else
			if( ts.TotalHours < 48.0 )
			{
				stringUnit = stringHours;
				stringSum  = ( (int) ts.TotalHours ).ToString();
			}
			else
			if( ts.TotalDays < 100.0 )
			{
				stringUnit = stringDays;
				stringSum  = ( (int) ts.TotalDays ).ToString() ;
			}
			else
			{
				stringUnit = stringDays;
				stringSum  = ( (int) ts.TotalDays ).ToString() ;
			}
		}
	}	// class
}	// namespace
