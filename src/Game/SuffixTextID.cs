/*
 * Maps each MinoType.SuffixType to a head text ID and a bottom text ID through two tables indexed
 * by the enum's integer value, then resolves those IDs to strings. TextID.Max marks an entry that
 * has no text.
 */
using System;
using UnityEngine;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game
{
	[System.Serializable]
	public class SuffixTextID{
		/// <summary>
		/// Entries must stay in SuffixType order. Only the Suffix_I slot has a real ID, so
		/// GetHeadText returns null for every other type.
		/// </summary>
		private static readonly uint[] headTextID = new uint[]{
			(uint)ProgramText.TextID.Max,
			(uint)ProgramText.TextID.HeadI,		// Suffix_I
			(uint)ProgramText.TextID.Max,		// Suffix_A
			(uint)ProgramText.TextID.Max,		// Suffix_IO
			(uint)ProgramText.TextID.Max,		// Suffix_AO
			(uint)ProgramText.TextID.Max,		// Suffix_IU
			(uint)ProgramText.TextID.Max,		// Suffix_OU
			(uint)ProgramText.TextID.Max,		// Suffix_N
			(uint)ProgramText.TextID.Max,		// Suffix_NG
		};

		/// <summary>
		/// Every slot holds a real ID, so GetBottomText returns text for each listed type.
		/// </summary>
		private static readonly uint[] bottomTextID = new uint[]{
			(uint)ProgramText.TextID.BottomAndU,
			(uint)ProgramText.TextID.BottomI,			// Suffix_I
			(uint)ProgramText.TextID.BottomA,			// Suffix_A
			(uint)ProgramText.TextID.BottomOExtend,		// Suffix_IO
			(uint)ProgramText.TextID.BottomAOExtend,	// Suffix_AO
			(uint)ProgramText.TextID.BottomUExtend,		// Suffix_IU
			(uint)ProgramText.TextID.BottomOUExtend,	// Suffix_OU
			(uint)ProgramText.TextID.BottomN,			// Suffix_N
			(uint)ProgramText.TextID.BottomNG,			// Suffix_NG
		};

		public static uint GetHeadID(MinoType.SuffixType type){
			// The assert checks only the upper bound before indexing.
			Debug.Assert((int)type < headTextID.Length);
			return headTextID[(int)type];
		}

		public static uint GetBottomID(MinoType.SuffixType type){
			Debug.Assert((int)type < bottomTextID.Length);
			return bottomTextID[(int)type];
		}

		public static string GetHeadText(ProgramText programText, MinoType.SuffixType type){
			uint textID = GetHeadID(type);
			// A Max entry, such as the head ID for Suffix_A, fails this test and yields null.
			if (textID < (uint)ProgramText.TextID.Max) {
				return programText.GetText(textID, false);
			}
			return null;
		}

		public static string GetBottomText(ProgramText programText, MinoType.SuffixType type){
			uint textID = GetBottomID(type);
			if (textID < (uint)ProgramText.TextID.Max) {
				return programText.GetText(textID, false);
			}
			return null;
		}
	}
}
