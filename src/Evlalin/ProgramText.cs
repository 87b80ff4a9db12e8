/*
 * Loads a binary message table from a TextAsset when the component wakes and serves its strings by
 * index. The nested Data class parses the header, seeks to the string area and decodes every
 * message up front, so later lookups only index an array. The outer methods guard every lookup
 * against a missing table by logging and returning an empty string or zero.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

namespace Evlalin {
	[AddComponentMenu("Evlalin/ProgramText")]
	public class ProgramText : MonoBehaviour {
		/// <summary>
		/// Text ids of the suffix text table (units after a number), read through SuffixTextID.
		/// </summary>
		public enum TextID {
			HeadI = 0,
			BottomAndU,
			BottomI,
			BottomA,
			BottomOExtend,
			BottomAOExtend,
			BottomUExtend,
			BottomOUExtend,
			BottomN,
			BottomNG,
			Max,
		}

		/// <summary>
		/// Text ids of the dungeon select's text table for the daily key windows.
		/// </summary>
		public enum AudioTextSetting {
			strGetOnceDungeonKeyFailureWindow = 0,
			strGetOnceDungeonKeyFailureWindowError,
			strGetOnceDungeonKeyChangeDayMessage,
			strGetOnceDungeonKeyChangeDayMessageError,
			Max,
		}

		public TextAsset	_asset;
	
		private Data		_data;
		
		// Use this for initialization
		void Awake () {
			Load(_asset);
		}
		
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		}

		public void Load(TextAsset asset) {
			// A null asset leaves any earlier table in place.
			if(asset != null){
				_data = new Data(asset);
			}
		}
		
		public uint GetTextNum() {
			if(_data == null)
			{
				Debug.Log("[ProgramText] data is null. ");
				return 0;
			}

			return _data.GetTextNum();
		}
		
		public string GetText(uint textIndex, bool codeDelete = false) {
			if(_data == null)
			{
				Debug.Log("[ProgramText] data is null. ");
				return string.Empty;
			}

			return _data.GetText(textIndex, codeDelete);
		}
		
		public string GetText(uint textIndex, bool codeDelete, params object[] args) {
			if(_data == null)
			{
				Debug.Log("[ProgramText] data is null. ");
				return string.Empty;
			}

			// The stored text is the format string, so its {0}-style placeholders take args in
			// order.
			return string.Format(_data.GetText(textIndex, codeDelete), args);
		}
		
		private class Data {
			private const int OFFSET_MSGNUM   = 9;
			private const int OFFSET_INFOTOP  = 13;
			private const int OFFSET_DATATOP  = 17;
			
			private const int CIGNATURE_SIZE = 4;
			private const int RSV_SIZE = 2;
			private struct FileHeader
			{
			  public char[] cignature;
			  public uint fileSize;
			  public uint languageIdx;
			  public uint numMessage;
			  public uint infoTableOffset;
			  public uint infoDataHeadOffset;
			  public uint[] rsv;
			}

			private BinaryReader _bin;
			private string[] _data;
			
			private FileHeader _header;
			public Data()
			{
				_header.numMessage = 0;
				_bin = null;
				_data = null;
			}
			
			public Data(TextAsset asset)
			{
				_header.numMessage = 0;
				_bin = null;
				_data = null;
				Load(asset);
			}

			public void Load(TextAsset asset) {
				if(asset == null) {
					_header.numMessage = 0;
				} else {
				  Stream stream;
				  {
					  stream = new MemoryStream(asset.bytes);
					  _bin = new BinaryReader(stream);
				  }
				  
				  _header.cignature = new char[CIGNATURE_SIZE];
				  _header.rsv = new uint[RSV_SIZE];
				  
				  // The header is read as 4 characters followed by seven unsigned 32-bit
				  // little-endian values, in this order; numMessage sizes the array and
				  // infoDataHeadOffset marks where the strings start.
				  _header.cignature = _bin.ReadChars(CIGNATURE_SIZE);
				  _header.fileSize = _bin.ReadUInt32();
				  _header.languageIdx = _bin.ReadUInt32();
				  _header.numMessage = _bin.ReadUInt32();
				  _header.infoTableOffset = _bin.ReadUInt32();
				  _header.infoDataHeadOffset = _bin.ReadUInt32();
				  _header.rsv[0] = _bin.ReadUInt32();
				  _header.rsv[1] = _bin.ReadUInt32();
				  
				  _data = new string[_header.numMessage];
				
				  // Strings are stored back to back from this offset, so they are read in sequence
				  // and message i is the i-th one.
				  _bin.BaseStream.Seek( _header.infoDataHeadOffset,  SeekOrigin.Begin);
				
				  for(uint i = 0; i < _header.numMessage; i++) {
					_data[i]				= GetStringByBinaryTop(_bin);
				  }
				  
				  _bin.Close();
				  stream.Close();
				}
			}
			
			public uint GetTextNum() {
				return _header.numMessage;
			}
			
			public string GetText(uint textIndex, bool codeDelete = false) {
				
				// An index equal to the count is already out of range: with 3 messages, the valid
				// indexes are 0 to 2.
				if(textIndex >= GetTextNum()) 
				{
					Debug.Log("[ProgramText] illegal textIndex. ");
					return string.Empty;
				}

				string buffer = _data[textIndex];

				if( codeDelete ) {
					// Every occurrence of the three-character sequence [-] is removed from the
					// returned copy; the stored string stays as it is.
					buffer = buffer.Replace( "[-]", string.Empty );
				}

				return buffer;
			}
				
			private string GetStringByBinaryTop(BinaryReader bin) {
				string buffer = string.Empty;
				
				if(bin == null)
				{
					Debug.Log("[ProgramText] bin is null. ");
					return string.Empty;
				}
				while(true){
					byte[] textByte = new byte[2];
					
					textByte[0] = _bin.ReadByte();
					textByte[1] = _bin.ReadByte();
					
					// Each message is a run of UTF-16 little-endian code units ended by a zero
					// unit. Every two-byte unit is decoded and appended, so bytes 41 00 42 00 00
					// 00 give "AB".
					if(textByte[0] == 0x00 && textByte[1] == 0x00) break;
					
					buffer += Encoding.Unicode.GetString(textByte);
				}
				return buffer;
			}
		}
	}
}
