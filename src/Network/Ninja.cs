/*
 * Converts text to and from Base64 strings, passing it through gzip and, for bodies, a native
 * library. EncryptBody goes UTF-8, then gzip, then a native call with a null-terminated key, then
 * Base64, and DecryptBody runs the same steps in reverse. DecompressBody and
 * d45355bf10e7483db99c357d04f402ce skip the native step. Native output comes back in an
 * AlgorithmResult, which ResultBytes copies into a managed array and then releases, so both native
 * calls used here are followed by ResultBytes. Failures are logged and end as an empty string
 * instead of an exception.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

// パス文字列用暗号復号処理クラス
namespace Network{
	public class Ninja {
		public enum AlgorithmResultCode
		{
			/// <summary>
			/// Value 0, so a zero-filled AlgorithmResult already reads as success.
			/// </summary>
			E_ALGO_RESULT_SUCCESS,
			E_ALGO_RESULT_OUT_OF_MEMORY,
			E_ALGO_RESULT_ERROR,
			E_ALGO_RESULT_BROKEN,
			E_ALGO_RESULT_INVALID_VERSION,
			E_ALGO_RESULT_INVALID_ARGS,
			E_ALGO_RESULT_NOTSET,
		}


		/// <summary>
		/// Passed by ref across the native boundary, so the field order and types form its layout.
		/// m_data points to m_size bytes of memory owned by the native side.
		/// </summary>
		public struct AlgorithmResult
		{
			public IntPtr m_data;
			public int m_size;
			public AlgorithmResultCode m_resultCode;

			/// <summary>
			/// Must run before each native call: a fresh struct would read as E_ALGO_RESULT_SUCCESS
			/// (0), so a call that never writes a code would otherwise look successful.
			/// </summary>
			public void reset()
			{
				m_data = new IntPtr();
				m_size = 0;
				m_resultCode = AlgorithmResultCode.E_ALGO_RESULT_NOTSET;
			}
		}
		
		[DllImport("DaltalorEncryptionDll")]
		private static extern unsafe bool f4cd204eef21439eb29f99d340f98f23(byte[] arg1, int arg2, ref AlgorithmResult arg3, byte* arg4);
		[DllImport("DaltalorEncryptionDll")]
		private static extern unsafe bool f0297468f8ed440f9c71a8e9df0fb8f3(byte* arg1, int arg2, ref AlgorithmResult arg3, byte* arg4);
		[DllImport("DaltalorEncryptionDll")]
		private static extern void df1a49a412164376b7aec5d77026f248(ref AlgorithmResult arg1);
		[DllImport("DaltalorEncryptionDll")]
		private static extern unsafe bool fa73ea02277a473dae14ae9082e9bdeb(byte* arg1, int arg2);
		[DllImport("DaltalorEncryptionDll")]
		private static extern unsafe bool b12a389df57c4e3c9e72b3c807109847(byte* arg1, int arg2);


		// 暗号化済み文字列から、文字列を復号する
		public static string d45355bf10e7483db99c357d04f402ce(string sourceText)
		{
			string resultString = string.Empty;
			
			// 入力文字列がnull、または空文字列の場合は、空文字列を返却する。
			if(string.IsNullOrEmpty(sourceText)){
				return resultString;
			}
			
			//string -> byte[] Base64デコード
			byte[] encryptedBytes = null;
			try{
				// Each catch below only logs, leaving encryptedBytes null so the next check
				// returns the empty string.
				encryptedBytes = Convert.FromBase64String(sourceText);
			}
			catch(ArgumentNullException ex)
			{
				Debug.Log(ex.Message);
			}
			catch(FormatException ex)
			{
				Debug.Log(ex.Message);
			}
			catch
			{
				Debug.Log("exception FromBase64String");
			}
			
			if(encryptedBytes == null) {
				return resultString;
			}
			
			// byte[] -> byte[] Unzip解凍
			byte[] resultBytes = null;
			try{
        // The bytes are only gzip-decompressed here; no native call is made on this path.
        resultBytes = Ionic.Zlib.GZipStream.UncompressBuffer(encryptedBytes);
			}
			catch(Ionic.Zlib.ZlibException ex) {
        Debug.Log(ex.Message);
      }
			catch {
        Debug.Log("exception Ionic.Zlib.GZipStream.UncompressBuffer.");
      }
			
			if(resultBytes != null) {
				//byte[] -> string デコード
				try{
					resultString = System.Text.Encoding.UTF8.GetString(resultBytes);
				}
				catch (ArgumentNullException ex) {
	        Debug.Log(ex.Message);
	      }
				catch (System.Text.DecoderFallbackException ex) {
	        Debug.Log(ex.Message);
	      }
				catch (ArgumentException ex) {
	        Debug.Log(ex.Message);
	      }
				catch {
					Debug.Log("exception System.Text.Encoding.UTF8.GetString.");
	      }
			}
			
			resultBytes = null;
			encryptedBytes = null;
			return resultString;
		}


		// 通信ボディを暗号化する（UTF8 -> gzip圧縮 -> 暗号化 -> Base64）
		public static unsafe string EncryptBody(string body, string key)
		{
			string resultString = string.Empty;

			byte[] compressBytes = null;
			try{
				// A null body makes GetBytes throw, which the bare catch absorbs, so the method
				// returns an empty string.
				compressBytes = Ionic.Zlib.GZipStream.CompressBuffer(System.Text.Encoding.UTF8.GetBytes(body));
			}
			catch {
				Debug.Log("exception Ionic.Zlib.GZipStream.CompressBuffer.");
			}
			if(compressBytes == null) {
				return resultString;
			}

			AlgorithmResult result = new AlgorithmResult();
			result.reset();
			// A null key gives a null array, and fixed on a null array yields a null pointer that
			// is passed on as is.
			byte[] keyBytes = KeyBytes(key);
			bool success;
			// Pinning keeps the key array from moving while native code reads it through the
			// pointer.
			fixed(byte* keyPtr = keyBytes) {
				success = f4cd204eef21439eb29f99d340f98f23(compressBytes, compressBytes.Length, ref result, keyPtr);
			}

			// Returns null on any failure and releases the native buffer either way, so failure
			// ends as an empty string.
			byte[] encryptedBytes = ResultBytes(success, ref result);
			if(encryptedBytes != null) {
				resultString = Convert.ToBase64String(encryptedBytes);
			}
			return resultString;
		}

		// 通信ボディを復号する（Base64 -> 復号 -> gzip解凍 -> UTF8）
		public static unsafe string DecryptBody(string body, string key)
		{
			byte[] encryptedBytes = FromBase64(body);
			// FromBase64 returns null for empty or malformed input; a zero-length decode is
			// rejected as well.
			if(encryptedBytes == null || encryptedBytes.Length == 0) {
				return string.Empty;
			}

			AlgorithmResult result = new AlgorithmResult();
			result.reset();
			byte[] keyBytes = KeyBytes(key);
			bool success;
			fixed(byte* dataPtr = encryptedBytes)
			fixed(byte* keyPtr = keyBytes) {
				success = f0297468f8ed440f9c71a8e9df0fb8f3(dataPtr, encryptedBytes.Length, ref result, keyPtr);
			}

			// Decompress maps a null result to an empty string.
			return Decompress(ResultBytes(success, ref result));
		}

		// gzip圧縮された通信ボディを解凍する（Base64 -> gzip解凍 -> UTF8）
		public static string DecompressBody(string body)
		{
			return Decompress(FromBase64(body));
		}

		// 鍵はnull終端の文字列で渡す
		private static byte[] KeyBytes(string key)
		{
			if(key == null) {
				return null;
			}
			// The terminator gives the native side the key length. For example, "abc" becomes the
			// four bytes 61 62 63 00.
			return System.Text.Encoding.UTF8.GetBytes(key + "\0");
		}

		// 暗号処理の結果を取り出し、ネイティブ側の領域を解放する
		private static byte[] ResultBytes(bool success, ref AlgorithmResult result)
		{
			byte[] resultBytes = null;
			// All three checks must hold before copying; a true return with a failure code still
			// yields null.
			if(success && result.m_resultCode == AlgorithmResultCode.E_ALGO_RESULT_SUCCESS && result.m_data != IntPtr.Zero) {
				resultBytes = new byte[result.m_size];
				Marshal.Copy(result.m_data, resultBytes, 0, result.m_size);
			}
			else {
				Debug.Log("Ninja algorithm result " + result.m_resultCode.ToString());
			}
			// Frees whenever native memory was handed back, even on failure. This runs after
			// Marshal.Copy, so the managed copy is already complete.
			if(result.m_data != IntPtr.Zero) {
				df1a49a412164376b7aec5d77026f248(ref result);
			}
			return resultBytes;
		}

		private static byte[] FromBase64(string sourceText)
		{
			// Null or empty gives null without throwing; only malformed text reaches the
			// FormatException handler.
			if(string.IsNullOrEmpty(sourceText)) {
				return null;
			}
			try{
				return Convert.FromBase64String(sourceText);
			}
			catch(FormatException ex) {
				Debug.Log(ex.Message);
			}
			return null;
		}

		private static string Decompress(byte[] compressBytes)
		{
			if(compressBytes == null) {
				return string.Empty;
			}
			try{
				// Encoding.UTF8 replaces invalid bytes rather than throwing, so only decompression
				// errors reach the catches.
				return System.Text.Encoding.UTF8.GetString(Ionic.Zlib.GZipStream.UncompressBuffer(compressBytes));
			}
			catch(Ionic.Zlib.ZlibException ex) {
				Debug.Log(ex.Message);
			}
			catch {
				Debug.Log("exception Ionic.Zlib.GZipStream.UncompressBuffer.");
			}
			return string.Empty;
		}


		//文字列をbyte配列に変換する
		public static byte[] ToBytes(string data){
			// An empty string gives null, not an empty array.
			if (string.IsNullOrEmpty(data)){
				return null;
			}
 
			return System.Text.Encoding.UTF8.GetBytes(data);
		}


		//byte配列を文字列に変換する
		public static string ToString(byte[] data){
			// Unlike the other helpers, null input gives null rather than an empty string.
			if(data == null){
				return null;
			}
 
			return System.Text.Encoding.UTF8.GetString(data);
		}
	}
}
