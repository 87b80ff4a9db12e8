/*
 * Static helpers. They check the current state of an Animator's base layer and apply a setting
 * recursively to a GameObject and all its descendants. They also count and convert line breaks,
 * and map between half-width and full-width ASCII letters, digits and space through two lookup
 * tables. Two helpers measure or cut text by assigning it to a UILabel and reading back the
 * label's computed height or processed text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using P31RestKit;
using Network;
using static Network.NetworkCommand;
using Game;

namespace Evlalin
{
	/// <summary>
	/// ユーティリティ機能保持クラス
	/// </summary>
	public class Utility
	{
		/// <summary>
		/// アニメの再生中情報を取得
		/// </summary>
		public static bool AnimatorIsPlaying(Animator animator, float playRange = 1.0f)
		{
			if(animator == null) { return false; }
			// The integer part of normalizedTime counts completed loops, so with the default
			// playRange of 1.0 a state counts as playing only until its first pass ends; a looping
			// state then reports false.
			if( animator.GetCurrentAnimatorStateInfo(0).normalizedTime < playRange) { return true; }

			return false;
		}

		/// <summary>
		/// 名前を指定したアニメの再生中情報を取得
		/// </summary>
		public static bool AnimatorIsPlaying(Animator animator, string animeName, float playRange = 1.0f)
		{
			if(animator == null) { return false; }
			if(animeName == string.Empty || animeName.Length == 0) { return false; }

			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
			if( stateInfo.IsName(animeName) &&
				stateInfo.normalizedTime < playRange
			){
				return true;
			}
			return false;
		}

		/// <summary>
		/// 名前を指定したアニメのステータスを取得
		/// </summary>
		public static bool AnimatorIsStatus(Animator animator, string animeName, float playRange = 1.0f)
		{
			if(animator == null) { return false; }
			if(animeName == string.Empty || animeName.Length == 0) { return false; }

			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
			// True as long as the named state is current, whatever its progress.
			if( stateInfo.IsName(animeName) )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// レイヤーの変更
		/// </summary>
		public static void SetLayerChildrenAll(GameObject gameobject, int layer)
		{
			gameobject.layer = layer;
			foreach(Transform child in gameobject.transform)
			{
				// Recursion visits every descendant depth-first, so the whole hierarchy ends up on
				// one layer, and objects are changed whether or not they have components.
				SetLayerChildrenAll(child.gameObject, layer);
			}
		}

		/// <summary>
		/// BoxCollider有効化設定
		/// </summary>
		public static void SetBoxColliderEnableChildrenAll(GameObject gameobject, bool enable)
		{
			BoxCollider box =  gameobject.GetComponent<BoxCollider>();
			if(box){
				box.enabled = enable;
			}
			foreach(Transform child in gameobject.transform)
			{
				SetBoxColliderEnableChildrenAll(child.gameObject, enable);
			}
		}

		/// <summary>
		/// UIWidgetHasChange
		/// </summary>
		public static void SetParentHasChangeChildrenAll(GameObject gameobject)
		{
			UIWidget uiWidget =  gameobject.GetComponent<UIWidget>();
			if(uiWidget){
				uiWidget.ParentHasChanged();
			}
			foreach(Transform child in gameobject.transform)
			{
				SetParentHasChangeChildrenAll(child.gameObject);
			}
		}

		/// <summary>
		/// 文字列中の改行の数を取得
		/// </summary>
		public static int GetIndentionCount(string text)
		{
			int total = text.Length;
			// Counts only newline characters by the length removed; a, newline, b, newline, c has
			// length 5 and 3 after removal, giving 2. A carriage return plus newline counts as
			// one.
			int noLine = text.Replace("\n", string.Empty).Length;
			return (total - noLine);
		}

		/// <summary>
		/// 文字列中の'\' + 'n'を改行へ変換
		/// </summary>
		public static string ActivateLineCode(string text)
		{
			// The verbatim literal matches a backslash followed by the letter n, as typed in data,
			// and replaces each such pair with a real newline.
			return (text.Replace(@"\n", "\n"));
		}

		/// <summary>
		/// ラベルへセットした文字列の行数を取得
		/// </summary>
		public static int GetLabelLineNum(UILabel label, string text)
		{
			if(label == null) { return 0; }
			if(text == string.Empty) { return 0; }
			
			label.text = text;
			// Assigning the text makes the label recompute its height, and integer division by
			// fontSize gives the line count; height 72 with fontSize 24 gives 3. The label keeps
			// the new text.
			return (label.height / label.fontSize);
		}

		/// <summary>
		/// 文字列を半角に変換する
		/// </summary>
		public static string ConvertNarrow(string text)
		{
			string ret = string.Empty;
			char widthChar;
			foreach(char narrowChar in text)
			{
				// Characters not in the table are copied unchanged.
				if(widthToNarrow.TryGetValue(narrowChar, out widthChar))
				{
					ret += widthChar;
				}else{
					ret += narrowChar;
				}
			}
			return ret;
		}

		/// <summary>
		/// 文字列を全角に変換する
		/// </summary>
		public static string ConvertWidth(string text)
		{
			string ret = string.Empty;
			char narrowChar;
			foreach(char widthChar in text)
			{
				if(narrowToWidth.TryGetValue(widthChar, out narrowChar))
				{
					ret += narrowChar;
				}else{
					ret += widthChar;
				}
			}
			return ret;
		}

		/// <summary>
		/// 文字列を指定行数でカットする
		/// </summary>
		/// <param name="text">元文字列</param>
		/// <param name="leaveLine">残し行数</param>
		/// <returns>カットされた文字列</returns>
		public static string CutStringLine(string text, int leaveLine = 3, bool addDots = true)
		{
			if(text == string.Empty)	{ return string.Empty; }
			// Line count is breaks plus one, so text already within the limit is returned as is;
			// three lines with leaveLine 3 stay unchanged.
			if(Utility.GetIndentionCount(text) + 1 <= leaveLine)	{ return text; }

			// 指定行数の場所を取得
			string line = "\n";
			int lineIndex = 0;
			for(int i=0; i<leaveLine; ++i)
			{
				// Each pass finds the next newline after the previous one, so after leaveLine
				// passes lineIndex is the break that ends line leaveLine. The first search starts
				// at index 1, so a newline at index 0 is not counted.
				lineIndex = text.IndexOf(line, lineIndex + line.Length, System.StringComparison.Ordinal);
			}
			if(addDots){
				// The ellipsis replaces the last kept character. For lines ab, cd and ef with
				// leaveLine 2, the second break is at index 5, giving ab, a newline, c and the
				// ellipsis.
				text = text.Substring(0,lineIndex - 1) + "…";
			}else{
				text = text.Substring(0,lineIndex);
			}
			return text;
		}

		/// <summary>
		/// 文字列をラベルの表示範囲でカットする
		/// </summary>
		/// <param name="text">元文字列</param>
		/// <returns>カットされた文字列</returns>
		public static string CutStringLine(UILabel label, string text, bool addDots = true)
		{
			if(text == string.Empty)	{ return string.Empty; }
			
			// 一時的にラベルのテキストを変更 -> カットテキストを取得 -> 元テキストを戻す
			string formerText = label.text;

			label.text = text;
			// When the label's processed form differs from the assigned text, that processed form
			// becomes the result. The original label text is restored afterwards either way.
			if( label.text != label.processedText )
			{
				text = label.processedText;
				if(addDots){
					// As in the line-based overload, the last shown character is replaced by the
					// ellipsis, not added to.
					text = text.Substring(0, text.Length - 1) + "…";
				}
			}
			label.text = formerText;

			return text;
		}

		// 半角→全角に変換するディレクトリ定義
		private static readonly Dictionary<char,char> narrowToWidth = new Dictionary<char,char>()
			{
					{ '1', '１' }, { '2', '２' }, { '3', '３' }, { '4', '４' }, { '5', '５' },
					{ '6', '６' }, { '7', '７' }, { '8', '８' }, { '9', '９' }, { '0', '０' },

					{ 'a', 'ａ' }, { 'b', 'ｂ' }, { 'c', 'ｃ' }, { 'd', 'ｄ' }, { 'e', 'ｅ' }, { 'f', 'ｆ' }, { 'g', 'ｇ' },
					{ 'h', 'ｈ' }, { 'i', 'ｉ' }, { 'j', 'ｊ' }, { 'k', 'ｋ' }, { 'l', 'ｌ' }, { 'm', 'ｍ' }, { 'n', 'ｎ' },
					{ 'o', 'ｏ' }, { 'p', 'ｐ' }, { 'q', 'ｑ' }, { 'r', 'ｒ' }, { 's', 'ｓ' }, { 't', 'ｔ' }, { 'u', 'ｕ' },
					{ 'v', 'ｖ' }, { 'w', 'ｗ' }, { 'x', 'ｘ' }, { 'y', 'ｙ' }, { 'z', 'ｚ' },

					{ 'A', 'Ａ' }, { 'B', 'Ｂ' }, { 'C', 'Ｃ' }, { 'D', 'Ｄ' }, { 'E', 'Ｅ' }, { 'F', 'Ｆ' }, { 'G', 'Ｇ' },
					{ 'H', 'Ｈ' }, { 'I', 'Ｉ' }, { 'J', 'Ｊ' }, { 'K', 'Ｋ' }, { 'L', 'Ｌ' }, { 'M', 'Ｍ' }, { 'N', 'Ｎ' },
					{ 'O', 'Ｏ' }, { 'P', 'Ｐ' }, { 'Q', 'Ｑ' }, { 'R', 'Ｒ' }, { 'S', 'Ｓ' }, { 'T', 'Ｔ' }, { 'U', 'Ｕ' },
					{ 'V', 'Ｖ' }, { 'W', 'Ｗ' }, { 'X', 'Ｘ' }, { 'Y', 'Ｙ' }, { 'Z', 'Ｚ' },
					{ ' ', '　' },
			};

		// 全角→半角に変換するディレクトリ定義
		private static readonly Dictionary<char,char> widthToNarrow = new Dictionary<char,char>()
			{
					{ '１', '1' }, { '２', '2' }, { '３', '3' }, { '４', '4' }, { '５', '5' },
					{ '６', '6' }, { '７', '7' }, { '８', '8' }, { '９', '9' }, { '０', '0' },

					{ 'ａ', 'a' }, { 'ｂ', 'b' }, { 'ｃ', 'c' }, { 'ｄ', 'd' }, { 'ｅ', 'e' }, { 'ｆ', 'f' }, { 'ｇ', 'g' },
					{ 'ｈ', 'h' }, { 'ｉ', 'i' }, { 'ｊ', 'j' }, { 'ｋ', 'k' }, { 'ｌ', 'l' }, { 'ｍ', 'm' }, { 'ｎ', 'n' },
					{ 'ｏ', 'o' }, { 'ｐ', 'p' }, { 'ｑ', 'q' }, { 'ｒ', 'r' }, { 'ｓ', 's' }, { 'ｔ', 't' }, { 'ｕ', 'u' },
					{ 'ｖ', 'v' }, { 'ｗ', 'w' }, { 'ｘ', 'x' }, { 'ｙ', 'y' }, { 'ｚ', 'z' },

					{ 'Ａ', 'A' }, { 'Ｂ', 'B' }, { 'Ｃ', 'C' }, { 'Ｄ', 'D' }, { 'Ｅ', 'E' }, { 'Ｆ', 'F' }, { 'Ｇ', 'G' },
					{ 'Ｈ', 'H' }, { 'Ｉ', 'I' }, { 'Ｊ', 'J' }, { 'Ｋ', 'K' }, { 'Ｌ', 'L' }, { 'Ｍ', 'M' }, { 'Ｎ', 'N' },
					{ 'Ｏ', 'O' }, { 'Ｐ', 'P' }, { 'Ｑ', 'Q' }, { 'Ｒ', 'R' }, { 'Ｓ', 'S' }, { 'Ｔ', 'T' }, { 'Ｕ', 'U' },
					{ 'Ｖ', 'V' }, { 'Ｗ', 'W' }, { 'Ｘ', 'X' }, { 'Ｙ', 'Y' }, { 'Ｚ', 'Z' },
					{ '　', ' ' },
			};
	}
}
