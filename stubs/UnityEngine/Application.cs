// Stand-in for the Unity engine: Application (paths, platform), Screen, Input and the device services.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public sealed class Application
	{
		static string s_Repo;
		static RuntimePlatform? s_Platform;

		/// <summary>The folder holding Assets/, found by walking up from the program and from the current directory.</summary>
		static string RepoRoot
		{
			get
			{
				if (s_Repo != null) return s_Repo;
				foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				{
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					{
						if (Directory.Exists(Path.Combine(d.FullName, "Assets", "StreamingAssets")))
							return s_Repo = d.FullName;
					}
				}
				return s_Repo = Directory.GetCurrentDirectory();
			}
		}
		static string Setting(string variable, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(variable);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}
		static string Home(string folder)
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game", folder);
		}

		public static string dataPath { get { return Path.Combine(RepoRoot, "Assets"); } }
		public static string streamingAssetsPath { get { return Path.Combine(RepoRoot, "Assets", "StreamingAssets"); } }
		/// <summary>GAME_PERSISTENT_DATA_PATH, else ~/.game/persistent.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Setting("GAME_PERSISTENT_DATA_PATH", Home("persistent"));
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>GAME_TEMPORARY_CACHE_PATH, else ~/.game/cache.</summary>
		public static string temporaryCachePath
		{
			get
			{
				string p = Setting("GAME_TEMPORARY_CACHE_PATH", Home("cache"));
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string absoluteURL { get { return ""; } }

		/// <summary>GAME_PLATFORM (a RuntimePlatform name), else Android.</summary>
		public static RuntimePlatform platform
		{
			get
			{
				if (s_Platform == null)
				{
					RuntimePlatform p;
					s_Platform = Enum.TryParse(Setting("GAME_PLATFORM", "Android"), true, out p) ? p : RuntimePlatform.Android;
				}
				return s_Platform.Value;
			}
		}
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return platform == RuntimePlatform.OSXWebPlayer || platform == RuntimePlatform.WindowsWebPlayer; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isConsolePlatform { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { s_QuitRequested = true; }
		internal static bool s_QuitRequested;
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public sealed class Screen
	{
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

	/// <summary>
	/// No mouse. The one touch is the Player's (Host.Touch): one finger at the screen's centre, Began on the
	/// frame after it goes down, Stationary while held, Moved on the frame after a move (8 units up unless told), Ended on the frame after it
	/// is lifted (a lift right after a down or a move waits for the frame that sees them); the mouse button follows it.
	/// A key pressed by the Player (Host.Key: Escape is Android's back key) is down on the next frame alone.
	/// </summary>
	public sealed class Input
	{
		static readonly LocationService s_Location = new LocationService();
		static Touch? s_Touch;
		static bool s_LiftAfterFrame;
		static Vector2 s_Position = new Vector2(Screen.width / 2, Screen.height / 2);
		static KeyCode s_KeyDown = KeyCode.None;
		public static Touch[] touches { get { return s_Touch == null ? new Touch[0] : new Touch[] { s_Touch.Value }; } }
		public static int touchCount { get { return s_Touch == null ? 0 : 1; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Vector3 mousePosition { get { return new Vector3(s_Position.x, s_Position.y, 0f); } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Touch != null && s_Touch.Value.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Touch != null && s_Touch.Value.phase == TouchPhase.Ended; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == s_KeyDown; }
		public static LocationService location { get { return s_Location; } }

		internal static void Touched(TouchPhase phase, Vector2 move)
		{
			TouchPhase now = s_Touch == null ? TouchPhase.Ended : s_Touch.Value.phase;
			Vector2 delta = Vector2.zero;
			if (phase == TouchPhase.Began)
			{
				s_Position = new Vector2(Screen.width / 2, Screen.height / 2);
				s_LiftAfterFrame = false;
			}
			else if (s_Touch == null) return;
			else if (phase == TouchPhase.Moved)
			{
				s_Position += move;
				if (now == TouchPhase.Began) phase = now;
				else delta = move;
			}
			else if (now == TouchPhase.Began || now == TouchPhase.Moved)
			{
				s_LiftAfterFrame = true;
				return;
			}
			s_Touch = new Touch { fingerId = 0, position = s_Position, deltaPosition = delta, tapCount = 1, phase = phase };
		}

		internal static void KeyPressed(KeyCode key) { s_KeyDown = key; }

		/// <summary>At a frame's end: a key down is up again; a touch ended is gone, one lifted after this frame ends, others stay Stationary.</summary>
		internal static void EndFrame()
		{
			s_KeyDown = KeyCode.None;
			if (s_Touch == null) return;
			Touch t = s_Touch.Value;
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { s_Touch = null; return; }
			t.phase = s_LiftAfterFrame ? TouchPhase.Ended : TouchPhase.Stationary;
			t.deltaPosition = Vector2.zero;
			s_LiftAfterFrame = false;
			s_Touch = t;
		}
	}

	public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }

	public struct LocationInfo
	{
		internal float m_Latitude, m_Longitude;
		public float latitude { get { return m_Latitude; } }
		public float longitude { get { return m_Longitude; } }
	}

	/// <summary>The device's position is the setting GAME_LOCATION ("latitude,longitude"): with it, starting runs and
	/// lastData holds that position; without it (or unreadable), starting fails.</summary>
	public class LocationService
	{
		LocationServiceStatus m_Status = LocationServiceStatus.Stopped;
		public LocationServiceStatus status { get { return m_Status; } }
		public LocationInfo lastData { get { LocationInfo info = new LocationInfo(); Read(out info.m_Latitude, out info.m_Longitude); return info; } }
		public void Start() { float latitude, longitude; m_Status = Read(out latitude, out longitude) ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
		public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { Start(); }
		public void Stop() { m_Status = LocationServiceStatus.Stopped; }

		static bool Read(out float latitude, out float longitude)
		{
			latitude = longitude = 0f;
			string[] parts = (Environment.GetEnvironmentVariable("GAME_LOCATION") ?? "").Split(',');
			return parts.Length == 2 && float.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out latitude)
				&& float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out longitude);
		}
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

	public sealed class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return true; }
	}
}
