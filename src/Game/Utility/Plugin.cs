/*
 * Bridges game code to a native library and to Android Java classes: the scalar and byte-array
 * transforms go straight to native entry points, while notifications, status bar, strict mode,
 * license key and location permission become static Java calls. Local notification scheduling
 * depends on shared static state. RegisterNotification spawns a RegisterNotificationController
 * that loads notification texts and a limit date, registers with the remote notification class,
 * syncs the registration ID with the server, then sets _isEndRegisterNotification and schedules
 * the logout and reward notifications. SetLocalNotification refuses to schedule until that flag is
 * set and texts exist, clears older entries, adjusts the time, and drops times in the past or
 * beyond the limit date.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace Game.Utility
{
	/// <summary>
	/// Every member is static; the state lives in static fields near the end and is shared with the
	/// nested controller.
	/// </summary>
	public class Plugin
	{
		/// <summary>
		/// Library name every DllImport below binds to, so changing it rebinds all native calls at
		/// once.
		/// </summary>
		public const string C_DLL_IMPORT_OPT = "ZendaroPlugin";

		#region OS依存
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="y7q0qKKLoMDspVhcQ2GuKONQJn9v4gl6")] static extern int NativeGetStatus();
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="JIGj2hqYZ69oVHkPAJYBtxUoDcioAJsf")] static extern unsafe byte* NativeLoadFile(string filename, int len);

		/// <summary>
		/// Each scalar entry point takes and returns the same type, so a transformed value fits
		/// back into the field it came from.
		/// </summary>
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="jtohMGqvbqzts7TBXrbWtOXPtJsh2LDY")] static extern int NativeEncryptInt(int value);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="FcAJquq7wfLawT2TfSUxRSkhUuj3go28")] static extern int NativeDecryptInt(int crypt);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="kRHB8p9PldPVylcwLYOBFznVrjXCZKun")] static extern uint NativeEncryptUInt(uint value);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="e21guBbCzrQUFxUVDk8FxJPxnfYFKaZY")] static extern uint NativeDecryptUInt(uint crypt);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="ByjdW1nwq5cKVxbLRsbCQ2RC2HURNP96")] static extern long NativeEncryptLong(long value);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="fqnTxA61xmblkTBJ6jH11x3UHBIsYEbJ")] static extern long NativeDecryptLong(long crypt);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="ppyQCsZJsCXH2Lz7T6J7gJ5lID6pBWVJ")] static extern ulong NativeEncryptULong(ulong value);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="I0hlyQgdG8sEooowGFVnvSr12GBKo9io")] static extern ulong NativeDecryptULong(ulong crypt);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="mye9ttlA8FkuqaPxnRaryK6bmMfPNx2P")] static extern float NativeEncryptFloat(float value);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="kvWyIQ020esPp2ijX4iAZNU57hgOkFUf")] static extern float NativeDecryptFloat(float crypt);

		/// <summary>
		/// The C# side enforces no order between the Prepare, byte and Release calls; whatever
		/// order is required rests with the native library.
		/// </summary>
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="AVu6LlfDM5VGE9FySqt0bKEe09kDBAaC")] static extern void NativePrepareEncryptBytes(int size);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="rEcHr4nXEQ7clsmorFWc7upUVzNn0D3g")] static extern void NativeReleaseEncryptBytes();
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="zeAhyVyOiWmARd1Nf4MptXUNXNfuLaMF")] static extern void NativePrepareDecryptBytes(int size);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="W1XztMxh4iZzJKpiRtDU4xbKoeLY9MOj")] static extern void NativeReleaseDecryptBytes();
		/// <summary>
		/// The native side writes an output buffer address into the ref argument and returns its
		/// length in bytes; the wrappers copy that many bytes from it.
		/// </summary>
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="QMvi4C3EiBycQXHDt0MQdlBKi3Dlu5AJ")] static extern unsafe int NativeEncryptBytes(byte* values, int size, ref System.IntPtr retCrypt);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="wsecWZ8YpG4Er4DliR4BQF51Xf2qSnjC")] static extern unsafe int NativeDecryptBytes(byte* crypt, int size, ref System.IntPtr retData);

		/// <summary>
		/// A second, separate set with the same shape, reached only through the wrappers that call
		/// the Alt entry points.
		/// </summary>
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="GoyDly6AHyerHsrihop5SenqUjhoLfq7")] static extern void NativePrepareEncryptBytesAlt(int size);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="lqaPJBf9Ef79fY4h5xskznuylBtK8Ro8")] static extern void NativeReleaseEncryptBytesAlt();
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="adsUipZqGTqaJ7gWOX0SztrDXDC3srqT")] static extern void NativePrepareDecryptBytesAlt(int size);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="SN0MsPtRxAt1TKk4P9srg8oS0vGZudnl")] static extern void NativeReleaseDecryptBytesAlt();
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="sgmbwpScLZU1tRFHbCGSogb4um9QV6m9")] static extern unsafe int NativeEncryptBytesAlt(byte* values, int size, ref System.IntPtr retCrypt);
		[DllImport(C_DLL_IMPORT_OPT, EntryPoint="O8M6khHWJZWrYv7Xwp5Hfvy1XDz2LOQX")] static extern unsafe int NativeDecryptBytesAlt(byte* crypt, int size, ref System.IntPtr retData);
		#endregion

		#region Android用
		/// <summary>
		/// Public and mutable, so other code can point these at different Java classes before the
		/// first call that uses them.
		/// </summary>
		public static string JavaActivityClassName = "com.unity3d.player.UnityPlayer";
		public static string JavaMinoActivityClassName = "com.ixvetec.unityplugin.GrandMarchej.UnityPlayerActivityCustom";
		/// <summary>
		/// Private class names for local scheduling and for the remote registration run by the
		/// controller.
		/// </summary>
		static string JavaLocalNotificationClassName = "com.ixvetec.unityplugin.GrandMarchej.LocalNotification";
		static string JavaRemoteNotificationClassName = "com.ixvetec.unityplugin.GrandMarchej.RemoteNotification";

		/// <summary>
		/// Reads the static currentActivity from the player class and calls an instance method on
		/// it; the using blocks dispose both Java handles, and Java exceptions are not caught.
		/// </summary>
		static bool PluginIsGpsProviderEnabled()
		{
			bool result = false;
			using(AndroidJavaClass minoActivityClass = new AndroidJavaClass(JavaActivityClassName))
			{
				using (AndroidJavaObject currentActivity = minoActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					result = currentActivity.Call<bool>("IsGpsProviderEnabled");
				}
			}
			return result;
		}

		/// <summary>
		/// Converts to UTC first, then takes seconds since 1970-01-01 UTC; the cast truncates, so
		/// 90.9 seconds past the epoch becomes 90. A DateTime whose Kind is Unspecified is treated
		/// as local time by ToUniversalTime.
		/// </summary>
		static long PluginDateTimeToUnixTime(System.DateTime dateTime)
		{
			long unixTime = (long)(dateTime.ToUniversalTime() - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
			return unixTime;
		}

		/// <summary>
		/// Sends Unix seconds, the int type as the notification key, and the message; a Java
		/// exception is logged and swallowed, so a failed schedule never reaches the caller.
		/// </summary>
		static void PluginSetLocalNotification(System.DateTime dateTime, string message, int type)
		{
			long unixTime = PluginDateTimeToUnixTime(dateTime);

			using(AndroidJavaClass minoActivityClass = new AndroidJavaClass(JavaLocalNotificationClassName))
			{
				try
				{
					Evlalin.Debug.Log("Call >> sendNotification");
					minoActivityClass.CallStatic("sendNotification", unixTime, type, message);
					Evlalin.Debug.Log("Call << sendNotification");
				}
				catch (AndroidJavaException jex)
				{
					Evlalin.Debug.Log(jex.Message);
				}
			}
		}

		/// <summary>
		/// The same int type selects which scheduled notification is cleared; Java errors are
		/// logged and swallowed.
		/// </summary>
		static void PluginRemoveLocalNotification(int type)
		{
			using(AndroidJavaClass minoActivityClass = new AndroidJavaClass(JavaLocalNotificationClassName))
			{
				try
				{
					minoActivityClass.CallStatic("clearNotification", type);
				}
				catch (AndroidJavaException jex)
				{
					Evlalin.Debug.Log(jex.Message);
				}
			}
		}

		/// <summary>
		/// Unlike the notification wrappers there is no try/catch here, so a Java exception
		/// propagates; the returned string is passed on as the Java side gives it.
		/// </summary>
		static string PluginGetPurchaseLicenseKey(bool bDev)
		{
			string result = null;
			using(AndroidJavaClass minoActivityClass = new AndroidJavaClass(JavaMinoActivityClassName))
			{
				result = minoActivityClass.CallStatic<string>("GetPurchaseLicenseKey", bDev);
			}
			return result;
		}

		/// <summary>
		/// This and the next three wrappers each open the custom activity class and call a static
		/// no-argument method, without catching Java exceptions.
		/// </summary>
		static void PluginEnableStrictMode()
		{
			using(AndroidJavaClass minoActivityClass = new AndroidJavaClass(JavaMinoActivityClassName))
			{
				minoActivityClass.CallStatic("EnableStrictMode");
			}
		}

		static void PluginVisibleStatusBar()
		{
			using(AndroidJavaClass minoActivityClass = new AndroidJavaClass(JavaMinoActivityClassName))
			{
				minoActivityClass.CallStatic("VisibleStatusBar");
			}
		}

		static void PluginInvisibleStatusBar()
		{
			using(AndroidJavaClass minoActivityClass = new AndroidJavaClass(JavaMinoActivityClassName))
			{
				minoActivityClass.CallStatic("InvisibleStatusBar");
			}
		}

		static void PluginRequestLocationPermission()
		{
			using(AndroidJavaClass minoActivityClass = new AndroidJavaClass(JavaMinoActivityClassName))
			{
				minoActivityClass.CallStatic("RequestLocationPermission");
			}
		}

		/// <summary>
		/// Empty bodies: the network indicator calls reach this path and do nothing.
		/// </summary>
		static void PluginNetworkIndicatorVisible()
		{
		}

		static void PluginNetworkIndicatorInvisible()
		{
		}

		/// <summary>
		/// Returns a constant true, so IsEnableNotification depends only on registration having
		/// ended and the texts having loaded.
		/// </summary>
		static bool PluginIsRegisterLocalNotification()
		{
			return true;
		}

		/// <summary>
		/// Short-lived MonoBehaviour added by RegisterNotification; Start runs the whole
		/// registration as a coroutine, and the object destroys its own GameObject at the end.
		/// _regID and _userSystem double as signals that the server callbacks have fired.
		/// </summary>
		class RegisterNotificationController : MonoBehaviour
		{
			string _regID;
			GameNetworkCommand.ResponseUserSystemGet _userSystem;
			TextAsset _loadedTextAsset;
			void Awake() {}

			void Start()
			{
				_regID = null;
				_userSystem = null;
				// Clearing the flag first makes IsEnableNotification return false, and so blocks
				// scheduling, while the sequence runs.
				Plugin._isEndRegisterNotification = false;
				StartCoroutine(PluginRegisterLocalNotification());
			}

			/// <summary>
			/// Order matters: texts and limit date load before registration, and the flag is set
			/// before the SetLocalNotification calls, which would otherwise return at their gate.
			/// Destroy is deferred by Unity, so the lines after it in this same frame still run.
			/// </summary>
			IEnumerator PluginRegisterLocalNotification()
			{
				GameNetworkManager.ShowConnectingWindowExternal();
				yield return StartCoroutine(SetupNotification());

				using(AndroidJavaClass minoActivityClass = new AndroidJavaClass(JavaRemoteNotificationClassName))
				{
					// Starts true so the loop polls; if Regist throws, polling is skipped
					// altogether.
					bool bRegisting = true;

					try
					{
						Evlalin.Debug.Log("Call >> Regist");
						minoActivityClass.CallStatic("Regist", false);
						Evlalin.Debug.Log("Call << Regist");
					}
					catch (AndroidJavaException jex)
					{
						Evlalin.Debug.Log(jex.Message);
						bRegisting = false;
					}

					// Checks once per frame, ending only when IsRegisted returns true or the call
					// throws.
					while(bRegisting)
					{
						yield return null;

						try
						{
							bRegisting = !minoActivityClass.CallStatic<bool>("IsRegisted");
						}
						catch (AndroidJavaException jex)
						{
							Evlalin.Debug.Log(jex.Message);
							bRegisting = false;
						}
					}

					try
					{
						// A failed read leaves _regID null, which makes RegistIDUpdate skip the
						// server sync.
						_regID = minoActivityClass.CallStatic<string>("GetRegistID");
					}
					catch (AndroidJavaException jex)
					{
						Evlalin.Debug.Log(jex.Message);
						_regID = null;
					}
				}

				GameNetworkManager.CloseConnectingWindowExternal();

				yield return StartCoroutine(RegistIDUpdate());

				_isEndRegisterNotification = true;
				GameObject.Destroy(this.gameObject);
				SetLocalNotification(MinoType.LocalNotificationType.Logout3Days);
				SetLocalNotification(MinoType.LocalNotificationType.Logout7Days);
				SetLocalNotification(MinoType.LocalNotificationType.Logout14Days);

				SetLocalNotification(MinoType.LocalNotificationType.UnAcquiredArea2RewardShort);
				SetLocalNotification(MinoType.LocalNotificationType.UnAcquiredArea2RewardLong);
			}

			/// <summary>
			/// A null response is replaced with an empty record, so _userSystem turns non-null
			/// either way, which is what ends the wait loop in RegistIDUpdate.
			/// </summary>
			void ResponseGetUserDataCallback(GameNetworkCommand.ResponseUserSystemGet userData)
			{
				_userSystem = userData;

				if(_userSystem == null)
				{
					_userSystem = new GameNetworkCommand.ResponseUserSystemGet ();
					_userSystem._androidRegistrationId = string.Empty;
					_userSystem._iosDeviceToken = string.Empty;

					Evlalin.Debug.Log(string.Format("ResponseGetUserDataCallback failed"));
				}
				else
				{
					Evlalin.Debug.Log(string.Format("ResponseGetUserDataCallback success"));
				}

				Evlalin.Debug.Log(string.Format("ResponseGetUserDataCallback android:{0}", _userSystem._androidRegistrationId));
				Evlalin.Debug.Log(string.Format("ResponseGetUserDataCallback ios:{0}", _userSystem._iosDeviceToken));
			}

			/// <summary>
			/// Whatever the result, clearing _regID ends the wait loop in RegistIDUpdate; success
			/// is only logged.
			/// </summary>
			void ResponseIsSuccessCallback(bool success)
			{
				Evlalin.Debug.Log(string.Format("ResponseIsSuccessCallback:{0}", success.ToString()));
				_regID = null;
			}

			/// <summary>
			/// Runs only when an ID was obtained: fetch device data, wait for the callback, and
			/// send the ID only if it differs from the stored Android ID. Example: stored "" after
			/// a failed fetch against "abc" compares non-zero, so it is sent; a null stored ID also
			/// compares non-zero.
			/// </summary>
			IEnumerator RegistIDUpdate()
			{
				if(_regID != null)
				{
					Evlalin.Debug.Log("RegistIDUpdate:GetUserData Start");
					Network.NetworkCommand.RequestUserSystemGet reqUserSystem = new Network.NetworkCommand.RequestUserSystemGet();
					reqUserSystem.getDeviceDataFlag = true;
					reqUserSystem.getMoneyDataFlag = false;
					reqUserSystem.getAgeDataFlag = false;
					GameNetworkRequestSet.GetUserData(ResponseGetUserDataCallback, reqUserSystem, GameNetworkManager.ConnectingWindowType.Mask, null);
					// No timeout: the wait ends only when ResponseGetUserDataCallback runs.
					while(_userSystem == null)
						yield return null;
					Evlalin.Debug.Log("RegistIDUpdate:GetUserData End");

					Evlalin.Debug.Log("RegistIDUpdate:SetUserDevice Start");
					if(_regID.CompareTo(_userSystem._androidRegistrationId) != 0)
					{
						Network.NetworkCommand.RequestUserSystemDevice reqDevice = new Network.NetworkCommand.RequestUserSystemDevice();
						reqDevice.deviceToken = _regID;
						GameNetworkRequestSet.SetUserDevice(ResponseIsSuccessCallback, reqDevice, GameNetworkManager.ConnectingWindowType.Mask, null);
						while(_regID != null)
							yield return null;
					}
					Evlalin.Debug.Log("RegistIDUpdate:SetUserDevice End");
				}
			}

			/// <summary>
			/// Polls each frame until the fixed bundle is available or reports an error, then loads
			/// the named asset from it and unloads the bundle. On any failure _loadedTextAsset
			/// stays null, which SetupNotification checks.
			/// </summary>
			IEnumerator LoadNotificationTextAssets(string targetFile, string extention)
			{
				_loadedTextAsset = null;

				string assetBundleFileName = "assets/resources/programtext";
				Evlalin.LoadedAssetBundle assetBundle = null;

				Evlalin.AssetBundleManager.StartLoadingAssetBundle(assetBundleFileName);
				// Yields one frame after starting the load, before the first poll.
				yield return null;
				while(true)
				{
					string error = null;
					assetBundle = Evlalin.AssetBundleManager.GetLoadedAssetBundle(assetBundleFileName, out error);
					if(assetBundle != null)
					{
						break;
					}
					if(error != null)
					{
						Evlalin.Debug.Log("Error:" + "Game.Plugin.SetupNotification:" + assetBundleFileName);
						break;
					}
					yield return null;
				}

				if(assetBundle != null)
				{
					string error = null;
					_loadedTextAsset = Utility.Asset.Load<TextAsset>(assetBundleFileName, targetFile, extention, out error);
					if(error != null)
					{
						Evlalin.Debug.Log("Error:" + "Game.Plugin.SetupNotification:" + targetFile + extention);
					}
					Evlalin.AssetBundleManager.UnloadAssetBundle(assetBundleFileName, false);
				}
				yield return null;
			}

			/// <summary>
			/// Unlike the text loader, the bundle name comes from the lower-cased target path, e.g.
			/// "_Crypt/Notification/NotificationInfo" gives
			/// "assets/resources/_crypt/notification/notificationinfo", and the asset is loaded
			/// through the overload without a bundle name.
			/// </summary>
			IEnumerator LoadNotificationCsvAssets(string targetFile, string extention)
			{
				_loadedTextAsset = null;
				string assetBundleFileName = "assets/resources/" + targetFile.ToLower();
				Evlalin.LoadedAssetBundle assetBundle = null;

				Evlalin.AssetBundleManager.StartLoadingAssetBundle(assetBundleFileName);
				yield return null;
				while(true)
				{
					string error = null;
					assetBundle = Evlalin.AssetBundleManager.GetLoadedAssetBundle(assetBundleFileName, out error);
					if(assetBundle != null)
					{
						break;
					}
					if(error != null)
					{
						Evlalin.Debug.Log("Error:" + "Game.Plugin.SetupNotification:" + assetBundleFileName);
						break;
					}
					yield return null;
				}

				if(assetBundle != null)
				{
					string error = null;
					_loadedTextAsset = Utility.Asset.Load<TextAsset>(targetFile, extention, out error);
					if(error != null)
					{
						Evlalin.Debug.Log("Error:" + "Game.Plugin.SetupNotification:" + targetFile + extention);
					}
					Evlalin.AssetBundleManager.UnloadAssetBundle(assetBundleFileName, false);
				}
				yield return null;
			}

			/// <summary>
			/// Creates the persistent holder once, adds the ProgramText component once and reloads
			/// it on later runs, then reads the limit date from the CSV. If the CSV fails, the
			/// limit stays at the current server time, so IsEnableNotificationDateTime then rejects
			/// every future time.
			/// </summary>
			IEnumerator SetupNotification()
			{
				if(_notificationGameObject == null)
				{
					_notificationGameObject = new GameObject("NotificationDatas");
					GameObject.DontDestroyOnLoad(_notificationGameObject);

					// Reset only when the holder is new, so a component from an earlier run is
					// reused rather than duplicated.
					_notificationText = null;
				}

				{
					string targetFile = "ProgramText/LocalNotification_jp";
					_loadedTextAsset = null;
					yield return StartCoroutine(LoadNotificationTextAssets(targetFile, ".bytes"));
				}
				Evlalin.Debug.Assert(_loadedTextAsset != null, "Error:LoadNotificationTextAssets can't loaded");
				if(_loadedTextAsset != null)
				{
					if(_notificationText == null)
					{
						_notificationText = _notificationGameObject.AddComponent<Evlalin.ProgramText>();
					}

					_notificationText.Load(_loadedTextAsset);
				}


				{
					string targetFile = "_Crypt/Notification/NotificationInfo";
					_notificationLimitDate = GameNetworkManager.GetNowTime();
					_loadedTextAsset = null;
					yield return StartCoroutine(LoadNotificationCsvAssets(targetFile, ".csv"));
				}
				Evlalin.Debug.Assert(_loadedTextAsset != null, "Error:LoadNotificationCsvAssets can't loaded");
				if(_loadedTextAsset != null)
				{
					string [][] dataTable = Evlalin.CSV.ReadCSV(_loadedTextAsset);
					// Takes the first cell of the first row; DateTime.Parse uses the current
					// culture and throws on text it cannot read.
					_notificationLimitDate = System.DateTime.Parse(dataTable[0][0]);
				}
				Evlalin.Debug.Log("NotificationLimitDate : " + _notificationLimitDate.ToString());
				yield return null;
			}
		}
		#endregion

		#region 暗号化用
		/// <summary>
		/// Each wrapper forwards one value to its native counterpart and returns the result as is.
		/// </summary>
		public static int uVhPCqi4CwDGvN3vt2mydhjV2yZJDahq(int v){ return NativeEncryptInt(v); }
		public static int LQnKjnJbK5GsSqSiQDQw2g82fmvZ9gJQ(int v){ return NativeDecryptInt(v); }
		public static uint VKDi3xFKB8N66SPxJeaUTmy4FyyQevv4(uint v){ return NativeEncryptUInt(v); }
		public static uint nQQkjVuSeDzM2HMpPaqz7zCWppXp3vrr(uint v){ return NativeDecryptUInt(v); }
		public static long kr5TEN86ypyMxtffVSDnniEugn2RjKAp(long v){ return NativeEncryptLong(v); }
		public static long H4HGA48fSiaM2Dw4V7kVD5JpDpPcgPmB(long v){ return NativeDecryptLong(v); }
		public static ulong MSQxhKMmntDHTaXX9mLSCT2iSWpBzpgu(ulong v){ return NativeEncryptULong(v); }
		public static ulong AfpprqYr8Ja2FyycskDm45xudErtkNXh(ulong v){ return NativeDecryptULong(v); }
		public static float jfYZnYwBpnwY6RUBXqMUvYRB2jGQKAHs(float v){ return NativeEncryptFloat(v); }
		public static float MYjqskvqcuU6mQrsgehzJrk5TY5eXQnS(float v){ return NativeDecryptFloat(v); }

		/// <summary>
		/// The file name under which an asset is stored and downloaded: its name as it is.
		/// </summary>
		public static string PzKLyEJdm6YcwBHARuevCVcxbre2DpRf(string v){ return v; }

		/// <summary>
		/// Returns true in every case, since the native call is void and gives no status to pass
		/// on.
		/// </summary>
		public static bool ZKw5Fr3gzLz796YU4xjvUKf2mAKDLKnp(int size) { NativePrepareEncryptBytes(size); return true; }
		public static void Pkww7Z7izLvXQ2knDsGFkdQdBjVL8CNT() { NativeReleaseEncryptBytes(); }
		public static bool Zz7Nwme4QYvfrSGtVv2dh7kMD9hgdABz(int size) { NativePrepareDecryptBytes(size); return true; }
		public static void eWVfGFGhB46X6avLhbSZeCBp4DXuLwrE() { NativeReleaseDecryptBytes(); }

		/// <summary>
		/// Pins the input so native code sees a fixed address, then copies the reported number of
		/// bytes into a new array; e.g. a native length of 32 yields a 32-byte array. An empty
		/// array throws at &amp;v[0], and a null one throws too. The native buffer is not released
		/// here.
		/// </summary>
		public static unsafe byte[] rFTRQQZRyAdCiKRSWsYMjtzibX2hC6CX(byte[] v)
		{
			byte[] arrRet = null;
			fixed (byte* pSrc = &v[0])
			{
				System.IntPtr dstPtr = default(System.IntPtr);
				int iSize = NativeEncryptBytes(pSrc, v.Length, ref dstPtr);

				arrRet = new byte[iSize];
				Marshal.Copy(dstPtr, arrRet, 0, iSize);
			}
			return arrRet;
		}

		/// <summary>
		/// Same pinning and copy as the method above, through the native decrypt entry point.
		/// </summary>
		public static unsafe byte[] mDcXpk2iPfCSFZdTJBrwPesLJp72Uauz(byte[] v)
		{
			byte[] arrRet = null;
			fixed (byte* pSrc = &v[0])
			{
				System.IntPtr dstPtr = default(System.IntPtr);
				int iSize = NativeDecryptBytes(pSrc, v.Length, ref dstPtr);

				arrRet = new byte[iSize];
				Marshal.Copy(dstPtr, arrRet, 0, iSize);
			}
			return arrRet;
		}

		/// <summary>
		/// The Alt prepare wrappers return true in every case, like the first set.
		/// </summary>
		public static bool ZKNXMekiWHa3UjjS47rHhujqpTkWNBVP(int size) { NativePrepareEncryptBytesAlt(size); return true; }
		public static void JATPBzEqNWSTv9ZkcKBhLLnvpNSJwp8q() { NativeReleaseEncryptBytesAlt(); }
		public static bool E24Fh5QQGaxUPVdv8kfzb9fsJbTDXJJz(int size) { NativePrepareDecryptBytesAlt(size); return true; }
		public static void FQFLxVaTiUfzgi3pjZJhgh4mv343PQMY() { NativeReleaseDecryptBytesAlt(); }

		/// <summary>
		/// Same pattern through the Alt encrypt entry point.
		/// </summary>
		public static unsafe byte[] KUkcFJnDmHiYeiCk8PVptGDWEvvt4hSw(byte[] v)
		{
			byte[] arrRet = null;
			fixed (byte* pSrc = &v[0])
			{
				System.IntPtr dstPtr = default(System.IntPtr);
				int iSize = NativeEncryptBytesAlt(pSrc, v.Length, ref dstPtr);

				arrRet = new byte[iSize];
				Marshal.Copy(dstPtr, arrRet, 0, iSize);
			}
			return arrRet;
		}

		/// <summary>
		/// Same pattern through the Alt decrypt entry point.
		/// </summary>
		public static unsafe byte[] XUV67LbX5z2QNJdCqTM6D4P9z3mrqvR8(byte[] v)
		{
			byte[] arrRet = null;
			fixed (byte* pSrc = &v[0])
			{
				System.IntPtr dstPtr = default(System.IntPtr);
				int iSize = NativeDecryptBytesAlt(pSrc, v.Length, ref dstPtr);

				arrRet = new byte[iSize];
				Marshal.Copy(dstPtr, arrRet, 0, iSize);
			}
			return arrRet;
		}
		#endregion

		/// <summary>
		/// Kept across scene loads via DontDestroyOnLoad; holds the ProgramText component with the
		/// message texts.
		/// </summary>
		static GameObject _notificationGameObject = null;
		static Evlalin.ProgramText _notificationText = null;
		/// <summary>
		/// Set by SetupNotification; compared against server time plus the delay in
		/// IsEnableNotificationDateTime.
		/// </summary>
		static System.DateTime _notificationLimitDate;

		/// <summary>
		/// Set true only at the end of the controller's sequence; reset by its Start and by
		/// ClearEndRegisterNotification.
		/// </summary>
		static bool _isEndRegisterNotification = false;

		/// <summary>
		/// GCM通知登録
		/// </summary>
		public static void RegisterNotification ()
		{
			// Only the end flag is checked, so a call while a controller is still running adds a
			// second controller.
			if (_isEndRegisterNotification == true) {
				return;
			}

			GameObject gameObject = new GameObject("RegisterNotificationController");
			gameObject.AddComponent<RegisterNotificationController>();
			return;
		}

		public static void ClearEndRegisterNotification()
		{
			// Lets RegisterNotification run the sequence again, and disables scheduling until it
			// finishes.
			_isEndRegisterNotification = false;
		}

		public static bool IsEndRegisterNotification()
		{
			return _isEndRegisterNotification;
		}

		public static bool IsEnableNotification()
		{
			// Scheduling needs all three: finished registration, loaded texts, and the platform
			// check.
			if(_isEndRegisterNotification == false)
			{
				return false;
			}
			if(_notificationText == null)
			{
				return false;
			}
			return PluginIsRegisterLocalNotification();
		}

		/// <summary>
		/// Always removes the same type first so a new schedule replaces the old one. The dungeon
		/// chain also clears earlier steps: UnStartedDungeon clears UnFixedSolche, PlayingDungeon
		/// clears both of those, and UnPlayedGacha clears all three. Every other type clears only
		/// itself.
		/// </summary>
		static void CancelOldLocalNotification(MinoType.LocalNotificationType newType)
		{
			RemoveLocalNotification(newType);
			switch(newType)
			{
			case MinoType.LocalNotificationType.UnFixedSolche:
				break;
			case MinoType.LocalNotificationType.UnStartedDungeon:
				RemoveLocalNotification(MinoType.LocalNotificationType.UnFixedSolche);
				break;
			case MinoType.LocalNotificationType.PlayingDungeon:
				RemoveLocalNotification(MinoType.LocalNotificationType.UnFixedSolche);
				RemoveLocalNotification(MinoType.LocalNotificationType.UnStartedDungeon);
				break;
			case MinoType.LocalNotificationType.UnPlayedGacha:
				RemoveLocalNotification(MinoType.LocalNotificationType.UnFixedSolche);
				RemoveLocalNotification(MinoType.LocalNotificationType.UnStartedDungeon);
				RemoveLocalNotification(MinoType.LocalNotificationType.PlayingDungeon);
				break;
			case MinoType.LocalNotificationType.UnFormedParty:
				break;
			case MinoType.LocalNotificationType.UnStartedNewDungeon:
				break;
			case MinoType.LocalNotificationType.UnCooked:
				break;
			case MinoType.LocalNotificationType.UnEatShareFood:
				break;
			case MinoType.LocalNotificationType.UnEntryRanking:
				break;
			case MinoType.LocalNotificationType.Logout3Days:
				break;
			case MinoType.LocalNotificationType.Logout7Days:
				break;
			case MinoType.LocalNotificationType.Logout14Days:
				break;
			case MinoType.LocalNotificationType.ChargedEscapeRing:
				break;
			case MinoType.LocalNotificationType.ChargedRestaurantEarnings:
				break;
			case MinoType.LocalNotificationType.ChargedRestaurantHarvest:
				break;
			case MinoType.LocalNotificationType.UnAcquiredArea2RewardShort:
				break;
			case MinoType.LocalNotificationType.UnAcquiredArea2RewardLong:
				break;
			}
		}

		/// <summary>
		/// The three charged types skip quiet-hour handling, and harvest moves one hour earlier.
		/// Others: hour 22 or later moves to 11:00 next day (midnight plus 35 hours), hour 10 or
		/// earlier moves to 11:00 the same day. Example: 23:30 becomes 11:00 next day, 10:59
		/// becomes 11:00, and 14:00 is kept.
		/// </summary>
		static System.DateTime CorrectionLocalNotificationDateTime(MinoType.LocalNotificationType newType, System.DateTime dateTime)
		{
			if(newType == MinoType.LocalNotificationType.ChargedEscapeRing)
			{
				return dateTime;
			}
			if(newType == MinoType.LocalNotificationType.ChargedRestaurantEarnings)
			{
				return dateTime;
			}
			if(newType == MinoType.LocalNotificationType.ChargedRestaurantHarvest)
			{
				return dateTime.AddHours(-1);
			}

			System.TimeSpan spanCheck = dateTime.TimeOfDay;
			if(spanCheck.Hours >= 22)
			{
				dateTime = dateTime.Date;
				dateTime = dateTime.AddHours(35);
			}
			else if(spanCheck.Hours <= 10)
			{
				dateTime = dateTime.Date;
				dateTime = dateTime.AddHours(11);
			}
			return dateTime;
		}

		/// <summary>
		/// First rejects times at or before the device clock, then adds the remaining delay to
		/// server time and rejects results at or past the limit. Example: 6 hours ahead, with
		/// server time 2 hours before the limit, is rejected.
		/// </summary>
		static bool IsEnableNotificationDateTime(System.DateTime dateTime)
		{
			if(dateTime.CompareTo(System.DateTime.Now) <= 0)
			{
				return false;
			}

			System.TimeSpan dateSpan = dateTime - System.DateTime.Now;
			if( (GameNetworkManager.GetNowTime() + dateSpan).CompareTo(_notificationLimitDate) >= 0 )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Offsets from the device clock: 6 hours for most types, 3, 7 or 14 days for logout, 7
		/// days for the long reward, and the recast time for the escape ring. The restaurant types
		/// assert and leave the time at now, which then fails the future-time check, so they need
		/// the overload taking an explicit time.
		/// </summary>
		static System.DateTime GetLocalNotificationDateTime(MinoType.LocalNotificationType newType)
		{
			System.DateTime dateTime = System.DateTime.Now;

			switch(newType)
			{
			case MinoType.LocalNotificationType.UnFixedSolche:
				dateTime = dateTime.AddHours(6);
				break;
			case MinoType.LocalNotificationType.UnStartedDungeon:
				dateTime = dateTime.AddHours(6);
				break;
			case MinoType.LocalNotificationType.PlayingDungeon:
				dateTime = dateTime.AddHours(6);
				break;
			case MinoType.LocalNotificationType.UnPlayedGacha:
				dateTime = dateTime.AddHours(6);
				break;
			case MinoType.LocalNotificationType.UnFormedParty:
				dateTime = dateTime.AddHours(6);
				break;
			case MinoType.LocalNotificationType.UnStartedNewDungeon:
				dateTime = dateTime.AddHours(6);
				break;
			case MinoType.LocalNotificationType.UnCooked:
				dateTime = dateTime.AddHours(6);
				break;
			case MinoType.LocalNotificationType.UnEatShareFood:
				dateTime = dateTime.AddHours(6);
				break;
			case MinoType.LocalNotificationType.UnEntryRanking:
				dateTime = dateTime.AddHours(6);
				break;
			case MinoType.LocalNotificationType.Logout3Days:
				dateTime = dateTime.AddDays(3);
				break;
			case MinoType.LocalNotificationType.Logout7Days:
				dateTime = dateTime.AddDays(7);
				break;
			case MinoType.LocalNotificationType.Logout14Days:
				dateTime = dateTime.AddDays(14);
				break;

			case MinoType.LocalNotificationType.ChargedEscapeRing:
				dateTime = dateTime + Defines.EscapeRingRecastTime;
				break;
			case MinoType.LocalNotificationType.ChargedRestaurantEarnings:
				Evlalin.Debug.Assert(false);
				break;
			case MinoType.LocalNotificationType.ChargedRestaurantHarvest:
				Evlalin.Debug.Assert(false);
				break;
			case MinoType.LocalNotificationType.UnAcquiredArea2RewardShort:
				dateTime = dateTime.AddHours(6);
				break;
			case MinoType.LocalNotificationType.UnAcquiredArea2RewardLong:
				dateTime = dateTime.AddDays(7);
				break;
			}
			return dateTime;
		}

		static string GetLocalNotificationMessage(MinoType.LocalNotificationType newType)
		{
			// Requires _notificationText to be set; SetLocalNotification guarantees this through
			// IsEnableNotification before calling here.
			Evlalin.ProgramText programData = _notificationText;

			string messageDefault = string.Empty;
			switch(newType)
			{
			case MinoType.LocalNotificationType.UnFixedSolche:
				messageDefault = programData.GetText(1);
				break;
			case MinoType.LocalNotificationType.UnStartedDungeon:
				messageDefault = programData.GetText(2);
				break;
			case MinoType.LocalNotificationType.PlayingDungeon:
				messageDefault = programData.GetText(3);
				break;
			case MinoType.LocalNotificationType.UnPlayedGacha:
				messageDefault = programData.GetText(4);
				break;
			case MinoType.LocalNotificationType.UnFormedParty:
				messageDefault = programData.GetText(8);
				break;
			case MinoType.LocalNotificationType.UnStartedNewDungeon:
				messageDefault = programData.GetText(5);
				break;
			case MinoType.LocalNotificationType.UnCooked:
				messageDefault = programData.GetText(6);
				break;
			case MinoType.LocalNotificationType.UnEatShareFood:
				messageDefault = programData.GetText(7);
				break;
			case MinoType.LocalNotificationType.UnEntryRanking:
				messageDefault = programData.GetText(9);
				break;
			case MinoType.LocalNotificationType.Logout3Days:
				messageDefault = programData.GetText(11);
				break;
			case MinoType.LocalNotificationType.Logout7Days:
				messageDefault = programData.GetText(12);
				break;
			case MinoType.LocalNotificationType.Logout14Days:
				messageDefault = programData.GetText(13);
				break;
			case MinoType.LocalNotificationType.ChargedEscapeRing:
				messageDefault = programData.GetText(14);
				break;
			case MinoType.LocalNotificationType.ChargedRestaurantEarnings:
				messageDefault = programData.GetText(15);
				break;
			case MinoType.LocalNotificationType.ChargedRestaurantHarvest:
				messageDefault = programData.GetText(16);
				break;
			// Both reward types share text 17; a type not listed here yields an empty string.
			case MinoType.LocalNotificationType.UnAcquiredArea2RewardShort:
				messageDefault = programData.GetText(17);
				break;
			case MinoType.LocalNotificationType.UnAcquiredArea2RewardLong:
				messageDefault = programData.GetText(17);
				break;
			}
			return messageDefault;
		}

		/// <summary>
		/// Computes the default time for the type and goes through the same gate and checks as the
		/// explicit overload.
		/// </summary>
		public static void SetLocalNotification(MinoType.LocalNotificationType type)
		{
			System.DateTime dateTime = GetLocalNotificationDateTime(type);
			SetLocalNotification(type, dateTime);
		}

		public static void SetLocalNotification(MinoType.LocalNotificationType type, System.DateTime dateTime)
		{
			if(!IsEnableNotification() )
			{
				return;
			}

			// Runs before the time checks, so even a skipped notification still clears any earlier
			// one of the same type.
			CancelOldLocalNotification(type);

			string message = GetLocalNotificationMessage(type);

			// 通知時間修正 //////////////////////
			dateTime = CorrectionLocalNotificationDateTime(type, dateTime);

			// デバイス時間による時間切れなど、一定時間以内のものはセットされない
			if( IsEnableNotificationDateTime(dateTime) )
			{
				// Reward notifications also need the event open at server time and not every
				// reward already taken.
				if(type == MinoType.LocalNotificationType.UnAcquiredArea2RewardShort || type == MinoType.LocalNotificationType.UnAcquiredArea2RewardLong)
				{
					if(!Table.EventTable.IsOpenEvent(Defines.EventIDGemRewardVer107, GameNetworkManager.GetNowTime()))
					{
						Evlalin.Debug.LogFormat("SetLocalNotification:Skip:{0}:{1}", dateTime.ToString(), message);
						return;
					}

					// 全て受け取り済み
					if(PlayData.EventData.IsReachScoreRewardAllAcquired(Defines.EventIDGemRewardVer107))
					{
						Evlalin.Debug.LogFormat("SetLocalNotification:Skip:{0}:{1}", dateTime.ToString(), message);
						return;
					}
				}
				Evlalin.Debug.LogFormat("SetLocalNotification:{0}:{1}", dateTime.ToString(), message);
				PluginSetLocalNotification(dateTime, message, (int)type);
			}
			else
			{
				Evlalin.Debug.LogFormat("SetLocalNotification:Skip:{0}:{1}", dateTime.ToString(), message);
			}
		}

		public static void RemoveLocalNotification(MinoType.LocalNotificationType type)
		{
			// The enum's int value is the key on the Java side, so it must match the value passed
			// when setting.
			PluginRemoveLocalNotification((int)type);
		}

		public static void RemoveLocalNotificationAll()
		{
			// This relies on the enum values running contiguously from UnFixedSolche up to Max.
			for(MinoType.LocalNotificationType type = MinoType.LocalNotificationType.UnFixedSolche; 
				type < MinoType.LocalNotificationType.Max; 
				++type)
			{
				// Removal has no IsEnableNotification gate, so this works even before registration
				// finishes.
				RemoveLocalNotification(type);
			}
		}

		public static string GetPurchaseLicenseKey()
		{
			// Always asks for the key with the flag false.
			return PluginGetPurchaseLicenseKey(false);
		}

		public static void EnableStrictMode()
		{
			PluginEnableStrictMode();
		}

		/// <summary>
		/// Picks one of two separate Java calls; neither catches Java exceptions.
		/// </summary>
		public static void SetStatusBar(bool visible)
		{
			if(visible)
			{
				PluginVisibleStatusBar();
			}
			else
			{
				PluginInvisibleStatusBar();
			}
		}

		public static void RequestLocationPermission()
		{
			Evlalin.Debug.Log(">> RequestLocationPermission");
			PluginRequestLocationPermission();
			Evlalin.Debug.Log("<< RequestLocationPermission");
		}

		public static void NetworkIndicatorVisible()
		{
			// Forwards to an empty body, so this call has no effect.
			PluginNetworkIndicatorVisible();
		}

		public static void NetworkIndicatorInvisible()
		{
			PluginNetworkIndicatorInvisible();
		}
	}
}
