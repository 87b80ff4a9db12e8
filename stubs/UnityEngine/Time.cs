// Stand-in for the Unity engine: Time, advancing by one 1/60 s frame each frame (so runs repeat), and Random.
using System;

namespace UnityEngine
{
	public sealed class Time
	{
		const float FrameLength = 1f / 60f;
		static int s_Frame;
		static double s_Time;
		static double s_Unscaled;

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return FrameLength * timeScale; } }
		public static float time { get { return (float)s_Time; } }
		public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
		public static int frameCount { get { return s_Frame; } }

		internal static void Advance()
		{
			s_Frame++;
			s_Time += deltaTime;
			s_Unscaled += FrameLength;
		}
	}

	/// <summary>The engine's xorshift128 generator, seeded as the engine seeds it.</summary>
	public sealed class Random
	{
		static int s_Seed;
		static uint s0, s1, s2, s3;

		static Random() { InitState(0); }

		public static void InitState(int seed)
		{
			s_Seed = seed;
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}
		public static int seed { get { return s_Seed; } set { InitState(value); } }

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }
		/// <summary>An int from min (inclusive) to max (exclusive).</summary>
		public static int Range(int min, int max)
		{
			if (min < max) return min + (int)(Next() % (uint)(max - min));
			if (min > max) return min - (int)(Next() % (uint)(min - max));
			return min;
		}
		/// <summary>A float from min to max, both inclusive.</summary>
		public static float Range(float min, float max)
		{
			float t = value;
			return min + (max - min) * t;
		}
	}
}
