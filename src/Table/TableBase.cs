using System.IO;
using System.Text;
using UnityEngine;
using Debug = Evlalin.Debug;

namespace Table
{
	/// <summary>
	/// Base of the tables read from a binary asset of the table bundle. _initialize is one flag
	/// shared by every derived table: each table's static constructor clears it before its first
	/// Initialize, which sets it again once the records are read.
	/// </summary>
	public class TableBase
	{
		protected static bool _initialize = false;

		/// <summary>
		/// Opens "_Crypt/Table/{tableName}.bytes" of the table bundle; null when the asset is not
		/// there.
		/// </summary>
		protected static BinaryReader Load( string tableName )
		{
			string error;
			TextAsset text = Game.Utility.Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/" + tableName, ".bytes", out error );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.{0}] ERROR! Failure Asset Load.</color>", new object[]{ tableName } );
				return null;
			}

			return new BinaryReader( new MemoryStream( text.bytes ) );
		}

		/// <summary>
		/// Reads a string stored as a fixed width of byteLength bytes of UTF-8, padded with zeros.
		/// </summary>
		protected static string GetStringByBinary( BinaryReader binaryReader, int byteLength )
		{
			byte[] bytes = binaryReader.ReadBytes( byteLength );
			return Encoding.UTF8.GetString( bytes ).TrimEnd( '\0' );
		}
	}
}
