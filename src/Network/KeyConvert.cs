/*
 * Turns an encoded key string into its plain ASCII payload. The public method checks the input
 * length and passes the input to DecryptString, which gets a key string from the native plugin,
 * decrypts the ASCII bytes in unmanaged memory and Base64-decodes the result. It reads that buffer
 * as 5 header random bytes, 1 length byte and 2 length random bytes, then the data and twice as
 * many data random bytes. ApplyHash has the native side rewrite the length byte, and then the
 * data, from the header bytes and the matching random bytes. Working buffers live in static fields
 * that every call replaces, and any exception yields an empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Network
{
    class KeyConvert
    {
        private static int EDATA_MAX = 255;
        /// <summary>
        /// Longest accepted input: (20 + 255 * 2) * 2 = 1060 characters.
        /// </summary>
        private static int DDATA_MAX = (20 + EDATA_MAX * 2) * 2;
        /// <summary>
        /// Shared generator, read only by RandomInt.
        /// </summary>
        private static RNGCryptoServiceProvider sRandom = new RNGCryptoServiceProvider();
        /// <summary>
        /// Static working buffers that each call to the public method overwrites, so all callers
        /// share them.
        /// </summary>
        private static byte[] headerRandomBytes = null;
        private static byte[] dataLengthBytes = null;
        private static byte[] dataLengthBytesRandom = null;
        private static byte[] dataBytes = null;
        private static byte[] dataRandomBytes = null;

        public static string b55cea838ff942d5aee6d96adee2b6b7(string eString)
        {
            string resultString = string.Empty;

            // データ範囲チェック
            try
            {
                // Read cursor into the decoded bytes; it reaches 5 after the header, 6 after the
                // length byte and 8 after the length random bytes.
                int destIndex = 0;
                byte[] dkeyBytes = null;

                // データ範囲チェック
                if (eString.Length < 0 || eString.Length > DDATA_MAX)
                {
                    return resultString;
                }

                // 復号化
                dkeyBytes = DecryptString(eString);

                // ヘッダランダム
                headerRandomBytes = new byte[5];

                // データ長
                dataLengthBytes = new byte[1];

                // データ長ランダム
                dataLengthBytesRandom = new byte[2];

                // ヘッダランダム
                ArrayCopy(dkeyBytes, destIndex, headerRandomBytes, 0, headerRandomBytes.Length);
                destIndex += headerRandomBytes.Length;

                // データ長
                ArrayCopy(dkeyBytes, destIndex, dataLengthBytes, 0, dataLengthBytes.Length);
                destIndex += dataLengthBytes.Length;

                // データ長ランダム(2byte)
                ArrayCopy(dkeyBytes, destIndex, dataLengthBytesRandom, 0,
                        dataLengthBytesRandom.Length);
                destIndex += dataLengthBytesRandom.Length;

                // ヘッダランダム(5byte)と、データ長ランダム(2byte)の組合せ
                // ハッシュ値
                ApplyHash(headerRandomBytes, dataLengthBytesRandom, dataLengthBytes);

                // データ長の配列確保
                int dataLength = (int)dataLengthBytes[0];
                // The length comes from one byte, so it is 0 to 255. With a length of 10 the data
                // takes 10 bytes and its random part 20, so the decoded buffer must hold 8 + 10 +
                // 20 = 38 bytes. If it is shorter, Array.Copy throws and the catch below returns
                // empty.
                dataBytes = new byte[dataLength];
                dataRandomBytes = new byte[dataLength * 2];

                // データ
                ArrayCopy(dkeyBytes, destIndex, dataBytes, 0, dataBytes.Length);
                destIndex += dataBytes.Length;

                // データランダム
                ArrayCopy(dkeyBytes, destIndex, dataRandomBytes, 0, dataRandomBytes.Length);
                destIndex += dataRandomBytes.Length;

                // ヘッダランダム(5byte)と、データランダム(データ長の2倍)の組合せ
                // ハッシュ値
                ApplyHash(headerRandomBytes, dataRandomBytes, dataBytes);

                if (dataLength <= EDATA_MAX)
                {
                    // ASCII decoding turns any byte above 127 into '?'.
                    resultString = GetBytesString(dataBytes);
                }
            }
            catch (Exception)
            {
            }
            // Empty when the input is too long or when any step threw.
            return resultString;
        }


        ////////////////////////////////////////////////////////////
        //
        // DLLIMPORT
        //

        [DllImport("IdzPlugin", EntryPoint = "PMPrOJxUBiOG5igp5hT5SJcmUfvIlUFb" )]
        private static extern bool GetKeyInfoNative(IntPtr info, int size);

        /// <summary>
        /// ApplyHash copies the third buffer in and reads the same region back, so this call's
        /// output lands in that buffer.
        /// </summary>
        [DllImport("IdzPlugin", EntryPoint = "gniWaSHRAwb3rpC54bOaKrUroGDILeVY")]
        private static extern void HashNative(
                IntPtr array1, int array1Length, IntPtr array2, int array2Length,
                IntPtr hash, int hashSize);

        [DllImport("IdzPlugin", EntryPoint = "lfqg8xJWcj1A3rPhBYvcmfFmWybnrxuJ")]
        private static extern bool TransformNative(
                IntPtr array1, int array1Length, IntPtr array2);

        /// <summary>
        /// Decrypts srcArray in place; the key is passed without a length.
        /// </summary>
        [DllImport("IdzPlugin", EntryPoint = "kwPKyIb31tQ2qBcXrqtbCt8oaAzrfoZk")]
        private static extern bool DecryptNative(
                IntPtr srcArray, int srcArrayLength, IntPtr key);


        ////////////////////////////////////////////////////////////
        //
        // 暗号化
        //

        private static byte[] DecryptString(string data)
        {
            string stringKey = GetKeyInfo();

            // The input is taken as ASCII, so characters outside that range become '?' before
            // decryption.
            byte[] byteData = GetStringBytes(data);
            byte[] byteStringKey = GetStringBytes(stringKey);

            IntPtr allocArrayData = AllocArrayPtr(byteData);
            IntPtr allocArrayKey = AllocArrayPtr(byteStringKey);

            // 暗号化
            bool ret = DecryptNative(
                    allocArrayData, byteData.Length, allocArrayKey);

            // The buffer is copied back whether or not decryption succeeded.
            Marshal.Copy(allocArrayData, byteData, 0, byteData.Length);

            // Both blocks are freed before ret is checked, so the failure path also releases them.
            Marshal.FreeHGlobal(allocArrayKey);
            Marshal.FreeHGlobal(allocArrayData);

            // An empty array makes the caller's first ArrayCopy throw, which its catch turns into
            // an empty string.
            if (!ret)
            {
                // 暗号化に失敗
                return new byte[0];
            }

            // Base64変換
            string b64string = GetBytesString(byteData);
            // The decrypted bytes are Base64 text; invalid text throws FormatException, which the
            // caller catches.
            byteData = FromBase64String(b64string);

            return byteData;
        }


        private static string GetKeyInfo()
        {
            string info = string.Empty;
            IntPtr allocInfo = new IntPtr();
            // The native side fills at most 66 bytes, and PtrToStringAnsi reads up to the first
            // zero byte.
            allocInfo = Marshal.AllocHGlobal(66);
            GetKeyInfoNative(allocInfo, 66);
            info = Marshal.PtrToStringAnsi(allocInfo);
            Marshal.FreeHGlobal(allocInfo);
            return info;
        }

        private static void ApplyHash(
                byte[] array1, byte[] array2, byte[] array3) {
            
            // Each array gets its own unmanaged copy. Only the third is copied back, so the first
            // two stay unchanged.
            IntPtr allocArray1 = AllocArrayPtr(array1);
            IntPtr allocArray2 = AllocArrayPtr(array2);
            IntPtr allocArray3 = AllocArrayPtr(array3);

            HashNative(allocArray1, array1.Length, allocArray2,
                    array2.Length, allocArray3, array3.Length);

            Marshal.Copy(allocArray3, array3, 0, array3.Length);
            
            Marshal.FreeHGlobal(allocArray3);
            Marshal.FreeHGlobal(allocArray2);
            Marshal.FreeHGlobal(allocArray1);
        }


        ////////////////////////////////////////////////////////////
        //
        // ユーティリティ
        //

        private static IntPtr AllocArrayPtr(byte[] array)
        {
            IntPtr allocArray = new IntPtr();
            // The caller owns the block and must release it with Marshal.FreeHGlobal.
            allocArray = Marshal.AllocHGlobal(array.Length);
            Marshal.Copy(array, 0, allocArray, array.Length);
            return allocArray;
        }

        private static int RandomInt(int max)
        {
            // A max of zero or less gives 0 without reading the generator.
            if (max <= 0)
            {
                return 0;
            }
            byte[] buf = new byte[4];
            sRandom.GetBytes(buf);
            // Builds an int from four random bytes, least significant first.
            int val = (buf[3] << 24) | (buf[2] << 16) | (buf[1] << 8) | (buf[0]);
            if (val < 0)
            {
                // Negative values are negated before the remainder is taken modulo max.
                val *= (-1);
            }
            return val % max;
        }

        private static byte RandomByte(int max)
        {
            int val = RandomInt(max);
            // The cast keeps the low 8 bits, so values below 256 pass unchanged.
            return (byte)val;
        }

        private static bool Bit(byte[] bytes, int bitCount)
        {
            // An absent or empty array reads as a clear bit.
            if (bytes == null || bytes.Length == 0)
            {
                return false;
            }
            // Bits are counted from the most significant bit of each byte. For bitCount 10 this
            // gives byte 1 and mask 0x80 >> 2 = 0x20. The byte index wraps modulo the array
            // length.
            int index = bitCount / 8;
            int offset = bitCount % 8;
            index = index % bytes.Length;

            return ((bytes[index] & (0x80 >> offset)) != 0);
        }

        private static string ToBase64String(byte[] data)
        {
            return Convert.ToBase64String(data);
        }

        private static byte[] FromBase64String(string data)
        {
            return Convert.FromBase64String(data);
        }

        private static void ArrayCopy(byte[] srcArray, int srcIndex, byte[] dstArray, int dstIndex, int length)
        {
            Array.Copy(srcArray, srcIndex, dstArray, dstIndex, length);
        }

        private static byte[] GetStringBytes(string data)
        {
            // Characters outside ASCII become '?'.
            return System.Text.Encoding.ASCII.GetBytes(data);
        }

        private static string GetBytesString(byte[] data)
        {
            return System.Text.Encoding.ASCII.GetString(data);
        }
    }
}
