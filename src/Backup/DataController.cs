/*
 * Persists one object of the generic type as JSON in three files under a fixed folder: a main
 * file, an identical mirror copy and an MD5 checksum of the JSON bytes. Save serialises the
 * object, passes the bytes through the Plugin calls and writes a length prefix plus the result to
 * both copies, then writes the checksum. Load reads both copies back, hashes each decoded payload
 * and compares the hashes with the stored checksum to pick a usable copy; if only one copy is
 * usable, it rewrites all three files through Save. The private State property records the
 * outcome, which IsLoadComplate reads.
 */
using System;
using System.IO;
using UnityEngine;
using System.Security.Cryptography;
using Evlalin;
using Game;
using Game.Utility;

namespace Backup
{
	/// <summary>
	/// Inside this class the type parameter is named Type, so that name means the stored data type,
	/// not System.Type.
	/// </summary>
	public class DataController<Type>
	{
		//ファイル名
		string _fileName;
		//保存先ファイルパス
		static string _exportFilePath = Application.persistentDataPath + "Mino/";

		//チェックサム
		byte[] _lastCheckSum = null;
		//ミラーファイル拡張子
		static readonly string ExtMirror = ".mrr";
		//チェックサム拡張子
		static readonly string ExtSum = ".sum";

		public DataController(string fileName)
		{
			this._fileName = fileName;
		}

		public bool IsExistFile()
		{
			string filePath = _exportFilePath + _fileName;

			return File.Exists(filePath);
		}

		public void Save(Type exportData)
		{
			//保存/読み込みデータ
			string json = new String(string.Empty.ToCharArray());

			//データをjsonに変換
			json = JSONEditor.ObjectToJSON(exportData);
            char[] jsonAr = json.ToCharArray();

			//バイト配列に変換
			byte[] data = System.Text.Encoding.UTF8.GetBytes(jsonAr);

			//サイズ取得
			Plugin.ZKNXMekiWHa3UjjS47rHhujqpTkWNBVP(data.Length);
			var dataNew = Plugin.KUkcFJnDmHiYeiCk8PVptGDWEvvt4hSw(data);
			Plugin.JATPBzEqNWSTv9ZkcKBhLLnvpNSJwp8q();

			string filePath = _exportFilePath + _fileName;
			string mirrorPath = new String((filePath + ExtMirror).ToCharArray());
			string sumPath = new String((filePath + ExtSum).ToCharArray());

			if (!File.Exists(_exportFilePath))
			{
				//存在しない場合作成
				Directory.CreateDirectory(_exportFilePath);
			}

			//export
			using (var fs = new FileStream(filePath, FileMode.Create, System.IO.FileAccess.Write))
			using (var bw = new BinaryWriter(fs))
			{
				//チェックサムの作成と保存（どちらのファイルが改変されたかチェックのため）
				_lastCheckSum = MD5.Create().ComputeHash(data);
				//バイナリファイルの書き込み
				bw.Write(data.Length);
				// Layout of each copy: a 4-byte little-endian Int32 holding the plain JSON byte
				// count, then the Plugin output. Load relies on this prefix to size its buffer and
				// to check the decoded length.
				bw.Write(dataNew);
			}
			// The mirror gets exactly the same bytes, so Load can fall back to it when the main
			// file fails its checks.
			using (var fs = new FileStream(mirrorPath, FileMode.Create, System.IO.FileAccess.Write))
			using (var bw = new BinaryWriter(fs))
			{
				//バイナリファイルの書き込み
				bw.Write(data.Length);
				bw.Write(dataNew);
			}
			//チェックサム量産（両方のファイルが書き換えられた場合）
			using (var fs = new FileStream(sumPath, FileMode.Create, System.IO.FileAccess.Write))
			using (var bw = new BinaryWriter(fs))
			{
				// The sum file holds only the 16-byte MD5 of the plain bytes, which Load reads
				// back with ReadBytes(16).
				bw.Write(_lastCheckSum);
			}

			// Save also sets this state when Load calls it for recovery; Load then overwrites it
			// with LoadComplate.
			State = State.SaveComplate;
		}

		/// <summary>
		/// Returns true when either copy had a bad length prefix or decoded to a length other than
		/// its prefix. It does not say whether loading succeeded; that is reported through State
		/// and IsLoadComplate.
		/// </summary>
		public bool Load()
		{
			//保存ファイルのパス
			string filePath = _exportFilePath + _fileName;
			string mirrorPath = new String((filePath + ExtMirror).ToCharArray());
			string sumPath = new String((filePath + ExtSum).ToCharArray());
			//保存/読み込みデータ
			string datajson = new String(string.Empty.ToCharArray());
			string datajsonMirror = new String(string.Empty.ToCharArray());
			//ファイルが存在しているのか
			bool fileExDataFlag = false;
			bool fileExMirrorFlag = false;
			//ロードメソッドを終了させるか
			bool retFlag = true;
			//チェックサムをとる
			byte[] checkSumData = null;
			byte[] checkSumDataMir = null;

			// Besides being returned, this flag blocks the recovery Save at the end, so files are
			// not rewritten in a call that found a damaged copy.
			bool isChecksumException = false;

			//Data
			if (File.Exists(filePath))
			{
				using (var fs = new FileStream(filePath, FileMode.Open, System.IO.FileAccess.Read))
				using (var br = new BinaryReader(fs))
				{
					int sizePoint = 0;
					// A file of 4 bytes or less leaves sizePoint at 0, so it is treated as
					// damaged.
					if (fs.Length > 4)
					{
						sizePoint = br.ReadInt32();
					}
					//ロード時データが異常
					if (sizePoint < 1)
					{
						isChecksumException = true;
						fileExDataFlag = false;
					}
					else
					{
						byte[] datasEncrypt = br.ReadBytes((int)fs.Length);
						byte[] datasDecrypt = null;
						byte[] datasTrim = null;

						datasTrim = new byte[sizePoint];
						Plugin.E24Fh5QQGaxUPVdv8kfzb9fsJbTDXJJz((int)fs.Length);
						datasDecrypt = Plugin.XUV67LbX5z2QNJdCqTM6D4P9z3mrqvR8(datasEncrypt);
						Plugin.FQFLxVaTiUfzgi3pjZJhgh4mv343PQMY();
                        // The decoded length must equal the prefix. For example, a prefix of 120
                        // with 120 decoded bytes passes, while 119 decoded bytes marks the copy
                        // damaged.
                        if (sizePoint == datasDecrypt.Length)
                        {
                            if(datasDecrypt.Length > 0) {
                                for (int I = 0; I < sizePoint; I++)
                                {
                                    datasTrim[I] = datasDecrypt[I];
                                }
                                // Hashes the plain bytes, so the result can be compared with what
                                // Save wrote to the sum file.
                                checkSumData = MD5.Create().ComputeHash(datasTrim);
                                datajson = System.Text.Encoding.UTF8.GetString(datasTrim);
                                fileExDataFlag = true;
                            } else {
                                fileExDataFlag = false;
                            }
                        }
                        else
                        {
                            isChecksumException = true;
                            fileExDataFlag = false;
                        }
                    }
				}
			}

			//Mirror
			if (File.Exists(mirrorPath))
			{
				// The mirror gets the same checks as the main file, filling the mirror variables
				// instead.
				using (var fs = new FileStream(mirrorPath, FileMode.Open, System.IO.FileAccess.Read))
				using (var br = new BinaryReader(fs))
				{
					int sizePoint = 0;
					if (fs.Length > 4)
					{
						sizePoint = br.ReadInt32();
					}
					//ロード時データが異常
					if (sizePoint < 1)
					{
						isChecksumException = true;
						fileExMirrorFlag = false;
					}
					else
					{
						byte[] datasEncrypt = br.ReadBytes((int)fs.Length);
						byte[] datasDecrypt = null;
						byte[] datasTrim = null;

						datasTrim = new byte[sizePoint];
						Plugin.E24Fh5QQGaxUPVdv8kfzb9fsJbTDXJJz((int)fs.Length);
						datasDecrypt = Plugin.XUV67LbX5z2QNJdCqTM6D4P9z3mrqvR8(datasEncrypt);
						Plugin.FQFLxVaTiUfzgi3pjZJhgh4mv343PQMY();
						if (sizePoint == datasDecrypt.Length)
						{
                            if (datasDecrypt.Length > 0)
                            {
                                for (int I = 0; I < sizePoint; I++)
                                {
                                    datasTrim[I] = datasDecrypt[I];
                                }
                                checkSumDataMir = MD5.Create().ComputeHash(datasTrim);
                                datajsonMirror = System.Text.Encoding.UTF8.GetString(datasTrim);
                                fileExMirrorFlag = true;
                            } else {
                                fileExMirrorFlag = false;
                            }
						}
						else
						{
							isChecksumException = true;
							fileExMirrorFlag = false;
						}
					}
				}
			}

			//CkeckSum
			if (File.Exists(sumPath))
			{
				using (var fs = new FileStream(sumPath, FileMode.Open, System.IO.FileAccess.Read))
				using (var br = new BinaryReader(fs))
				{
					// This is read after both copies, so _lastCheckSum holds the stored sum for
					// the comparisons below. Without a sum file it keeps its previous value from
					// this instance.
					_lastCheckSum = br.ReadBytes(16);
				}
			}

			//jsonのデータから変更がないかチェック
			if (fileExDataFlag && fileExMirrorFlag)
			{
				if (_lastCheckSum != null)
				{
					int lastChSumLength = _lastCheckSum.Length;
					int sumLength = checkSumData.Length;
					int sumMirLength = checkSumDataMir.Length;
					if (sumLength == lastChSumLength && sumMirLength == lastChSumLength)
					{
						bool dataMatch = true;
						bool mirMatch = true;
						for (int i = 0; i < _lastCheckSum.Length; i++)
						{
							if (checkSumData[i] != _lastCheckSum[i])
							{
								dataMatch = false;
							}
							if (checkSumDataMir[i] != _lastCheckSum[i])
							{
								mirMatch = false;
							}
						}
						// Loading fails only if neither copy matches. Otherwise the flags now mark
						// just the matching copies as usable; for example, if the main copy
						// mismatches and the mirror matches, the mirror is loaded and the main
						// copy is rewritten.
						if (!dataMatch && !mirMatch)
						{
							State = State.LoadFailedInvalidCheckSum;
							retFlag = false;
							Evlalin.Debug.LogWarning("Load Failed. Invalid Sum ->" + _fileName);
						}
						else
						{
							//一致するファイルのみ使用し、もう一方は回復させる
							fileExDataFlag = dataMatch;
							fileExMirrorFlag = mirMatch;
						}
					}
					else
					{
						State = State.LoadFailedNotFoundCheckSum;
						Evlalin.Debug.LogWarning("Load Failed. Not Found Sum ->" + _fileName);
						retFlag = false;
					}
				}
				else
				{
					// With no stored sum, the two copies must hash alike, and if they do the main
					// copy is used.
					if (checkSumData.Length == checkSumDataMir.Length)
					{
						for (int i = 0; i < checkSumData.Length; i++)
						{
							if (checkSumData[i] != checkSumDataMir[i])
							{
								State = State.LoadFailedInvalidCheckSum;
								retFlag = false;
								Evlalin.Debug.LogWarning("Load Failed. Invalid Sum ->" + _fileName);
								break;
							}
						}
					}
					else
					{
						State = State.LoadFailedNotFoundCheckSum;
						Evlalin.Debug.LogWarning("Load Failed. Not Found Sum ->" + _fileName);
						retFlag = false;
					}
				}
			}
			else if (fileExDataFlag && !fileExMirrorFlag)
			{
				// Only the main copy is usable, so it must match the stored sum; with no sum file
				// the load fails.
				if (_lastCheckSum != null)
				{
					int checkSumLength = checkSumData.Length;
					if (checkSumLength == _lastCheckSum.Length)
					{
						for (int i = 0; i < _lastCheckSum.Length; i++)
						{
							if (checkSumData[i] != _lastCheckSum[i])
							{
								State = State.LoadFailedInvalidCheckSum;
								retFlag = false;
								Evlalin.Debug.LogWarning("Load Failed. Invalid Sum ->" + _fileName);
								break;
							}
						}
					}
					else
					{
						State = State.LoadFailedInvalidCheckSum;
						Evlalin.Debug.LogWarning("Load Failed. Not Found Sum ->" + _fileName);
						retFlag = false;
					}
				}
				else
				{
					State = State.LoadFailedNotFoundCheckSum;
					Evlalin.Debug.LogWarning("Load Failed. Not Found Sum ->" + _fileName);
					retFlag = false;
				}
			}
			else if (!fileExDataFlag && fileExMirrorFlag)
			{
				// Only the mirror is usable, so it must match the stored sum; with no sum file the
				// load fails.
				if (_lastCheckSum != null)
				{
					int checkSumMirLength = checkSumDataMir.Length;
					if (checkSumMirLength == _lastCheckSum.Length)
					{
						for (int i = 0; i < _lastCheckSum.Length; i++)
						{
							if (checkSumDataMir[i] != _lastCheckSum[i])
							{
								State = State.LoadFailedInvalidCheckSum;
								retFlag = false;
								Evlalin.Debug.LogWarning("Load Failed. Invalid Sum ->" + _fileName);
								break;
							}
						}
					}
					else
					{
						State = State.LoadFailedInvalidCheckSum;
						Evlalin.Debug.LogWarning("Load Failed. Not Found Sum ->" + _fileName);
						retFlag = false;
					}
				}
				else
				{
					State = State.LoadFailedNotFoundCheckSum;
					Evlalin.Debug.LogWarning("Load Failed. Not Found Sum ->" + _fileName);
					retFlag = false;
				}
			}
			else
			{
				// Neither copy decoded; this also covers the case where neither file exists.
				State = State.LoadFailedNotFoundBothFile;
				Evlalin.Debug.LogWarning("Load Failed. Not Found Sum ->" + _fileName);
				retFlag = false;
			}

			//データ取得処理
			if (retFlag)
			{
				//どっちかのファイルが改変されていた場合
				if (fileExMirrorFlag && !fileExDataFlag)
				{
					// The mirror is used only when it alone is usable; otherwise the main copy is
					// used. Either way, _lastCheckSum becomes the hash of the loaded bytes.
					LoadData = JSONEditor.JSONToObject<Type>(datajsonMirror);
					_lastCheckSum = checkSumDataMir;
				}
				else
				{
					LoadData = JSONEditor.JSONToObject<Type>(datajson);
					_lastCheckSum = checkSumData;
				}
				//回復中にSaveとかのプロセスに入らないように
				if (!isChecksumException)
				{
					//ファイル回復
					if (!fileExDataFlag || !fileExMirrorFlag)
					{
						// Exactly one copy is usable here, so Save rewrites both copies and the
						// sum file from the loaded object.
						Save(LoadData);
					}
				}
				State = State.LoadComplate;
				Evlalin.Debug.Log("Load Complate ->" + _fileName);
			}
			return isChecksumException;
		}

		/// <summary>
		/// Removes whichever of the three files exist and skips missing ones; State and LoadData
		/// are left unchanged.
		/// </summary>
		public void DeleteFile()
		{
			string filePath = _exportFilePath + _fileName;
			string mirrorPath = new String((filePath + ExtMirror).ToCharArray());
			string sumPath = new String((filePath + ExtSum).ToCharArray());
			//本体
			if (File.Exists(filePath))
			{
				File.Delete(filePath);
				Evlalin.Debug.Log("File Delete -> " + _fileName);
			}
			//mirror
			if (File.Exists(mirrorPath))
			{
				File.Delete(mirrorPath);
				Evlalin.Debug.Log("File Delete Mirror -> " + _fileName);
			}
			//sum
			if (File.Exists(sumPath))
			{
				File.Delete(sumPath);
				Evlalin.Debug.Log("File Delete Sum -> " + _fileName);
			}
		}

		public bool IsLoadComplate()
		{
			return State == State.LoadComplate;
		}

		/// <summary>
		/// Only a successful Load sets this; Save does not.
		/// </summary>
		public Type LoadData { get; set; }

		/// <summary>
		/// Private; outside code sees only whether it equals LoadComplate.
		/// </summary>
		State State { get; set; }
    }
}
