/*
 * Mirrors the signatures of common logging and assertion calls with empty bodies. It also adds a
 * ProcessTime timer whose members do nothing either.
 */
using UnityEngine;

namespace Evlalin
{
	/// <summary>
	/// Inside Evlalin this hides UnityEngine.Debug, so Debug calls here produce no output at all.
	/// </summary>
	public class Debug
	{
		public static void Log(string str)
		{
		}

		public static void LogError(string str)
		{
		}

		public static void LogWarning(string str)
		{
		}

		public static void LogFormat(string str, params System.Object[] obj)
		{
		}

		/// <summary>
		/// A false flag is neither reported nor stops execution.
		/// </summary>
		public static void Assert(bool flag)
		{
		}

		public static void Assert(bool flag, string str1)
		{
		}

		public static void Assert(bool flag, string str1, string str2)
		{
		}

		public static void Assert(bool flag, string str1, string str2, System.Object[] obj)
		{
		}

		public static void Break()
		{
		}

		/// <summary>
		/// The constructor discards the name, and the properties return fixed values (empty, 0, 0)
		/// whatever Start and Stop were called with.
		/// </summary>
		public class ProcessTime
		{
			public ProcessTime(string name)
			{
			}

			public string name
			{
				get
				{
					return string.Empty;
				}
			}

			public float time
			{
				get
				{
					return 0.0f;
				}
			}

			public int callCount
			{
				get
				{
					return 0;
				}
			}

			/// <summary>
			/// Calls to these are dropped, arguments included, unless EVLALIN_DEBUG is defined.
			/// </summary>
			[System.Diagnostics.Conditional("EVLALIN_DEBUG")]
			public void Clear()
			{
			}

			/// <summary>
			/// Same condition as Clear. Even when EVLALIN_DEBUG is defined, the bodies are empty.
			/// </summary>
			[System.Diagnostics.Conditional("EVLALIN_DEBUG")]
			public void Start()
			{
			}

			[System.Diagnostics.Conditional("EVLALIN_DEBUG")]
			public void Stop()
			{
			}

			[System.Diagnostics.Conditional("EVLALIN_DEBUG")]
			public void PrintLog()
			{
			}

			[System.Diagnostics.Conditional("EVLALIN_DEBUG")]
			public void PrintLog(UILabel label)
			{
			}

			[System.Diagnostics.Conditional("EVLALIN_DEBUG")]
			public void PrintLog(ref string text)
			{
			}
		}
	}
}
