/*
 * Parses CSV text into a jagged array with one string array per row. Text comes from a Resources
 * path, a TextAsset or a raw string. Lines are split by regex, and a line is joined with the
 * following lines while its double quotes are unbalanced. Each field is trimmed and unquoted, and
 * escaped "\r" and "\n" sequences are expanded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Evlalin
{
	public class CSV
	{
		public static string[][] ReadCSV(string filepath)
		{
			string text = OpenTextFile(filepath);
			return CsvToArrayList(text);
		}

		public static string[][] ReadCSV(TextAsset textAsset)
		{
			string text = textAsset.text;
			return CsvToArrayList(text);
		}

		public static string[][] ReadCSVRawText(string rawText)
		{
			return CsvToArrayList(rawText);
		}

		///テキストファイルを開く
		///置く場所:Resources
		///引数は拡張子抜き
		///　ex)ABC.ogg　→　ABC
		private static string OpenTextFile(string filepath)
		{
			string retText = string.Empty;

			// With no matching resource, mytxt is null and reading .text throws.
			TextAsset mytxt	= Resources.Load<TextAsset>(filepath);
			retText			= mytxt.text;

			return retText;
		}

		///.CSVをパースして配列にして返します
		///
		///CSVファイル例)
		///------------------
		///#インデックス,属性,あんこ,チョコ
		///100,タマゴ,1,0
		///101,ミルク,1,1
		///102,アズキ,2,1
		///------------------
		///
		///戻り値
		///[0] = ["#インデックス","属性","あんこ","チョコ"],
		///[1] = ["100","タマゴ","1","0"],
		///[2] = ["101","ミルク","1","1"],
		///[3] = ["102","アズキ","2","1"]

		private static string[][] CsvToArrayList(string csvText)
		{
			List<string[]> wkSArray = new List<string[]>();

			//空行対策
			csvText = csvText.Trim (new char[]{ '\r', '\n' });

			//正規表現で行末の改行も含めて一行を取り出す
			Regex regex_1 = new Regex("^.*(?:\\n|$)", RegexOptions.Multiline);

			//正規表現で値を取り出す
			Regex regex_2 = new Regex("\\s*(\"(?:[^\"]|\"\")*\"|[^,]*)\\s*,");

			for (Match match_1 = regex_1.Match(csvText); match_1.Success; match_1 = match_1.NextMatch())
			{
				string tmpLineText = match_1.Value;

				//ダブルクォートが閉じていない場合は次の行を連結する
				while (CountString(tmpLineText, "\"") % 2 == 1)
				{
					match_1 = match_1.NextMatch();
					if (!match_1.Success)
					{
						throw new System.ApplicationException("不正なCSV");
					}
					tmpLineText += match_1.Value;
				}

				//行末の改行を除き、末尾に,を付ける
				tmpLineText = tmpLineText.TrimEnd(new char[]{ '\r', '\n' });
				// The field regex matches values that end with a comma, so one is appended to
				// capture the last field.
				tmpLineText += ",";
				List<string> wkStrArray = new List<string>();

				for (Match match_2 = regex_2.Match(tmpLineText); match_2.Success; match_2 = match_2.NextMatch())
				{
					string wkVal = match_2.Groups[1].Value;

					// 全角空白を除去
					wkVal	= wkVal.Trim();

					// Example: the line a,"b,""c""",d yields the three fields a, b,"c" and d.
					if (wkVal.StartsWith("\"") && wkVal.EndsWith("\""))
					{
						wkVal = wkVal.Substring(1, wkVal.Length -2);
						wkVal = wkVal.Replace("\"\"", "\"");
					}

					// These replace the two-character sequences backslash-r and backslash-n with
					// real CR and LF characters.
					wkVal	= wkVal.Replace ("\\r", "\r");
					wkVal	= wkVal.Replace ("\\n", "\n");
					
					wkStrArray.Add(wkVal);
				}
				wkSArray.Add(wkStrArray.ToArray());
			}
			return wkSArray.ToArray();
		}
		
		private static int CountString(string strInput, string strFind)
		{
			int intCnt = 0;
			// The search restarts one character after each hit, so a multi-character pattern can
			// be counted overlapping.
			for (int idx = strInput.IndexOf(strFind, System.StringComparison.Ordinal); idx > -1; idx = strInput.IndexOf(strFind, idx + 1, System.StringComparison.Ordinal))
			{
				intCnt++;
			}
			return intCnt;
		}
	}
}
