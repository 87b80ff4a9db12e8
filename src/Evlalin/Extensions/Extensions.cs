/*
 * Provides Animator extension methods for three checks. Each forwards its arguments unchanged to
 * the matching Utility static method, and playRange defaults to 1.0.
 */
using UnityEngine;

namespace Evlalin.Extensions
{
	internal static class Extensions
	{
		public static bool IsPlaying(this Animator animator, float playRange = 1.0f)
		{
			return Utility.AnimatorIsPlaying(animator, playRange);
		}

		public static bool IsPlaying(this Animator animator, string animeName, float playRange = 1.0f)
		{
			return Utility.AnimatorIsPlaying(animator, animeName, playRange);
		}

		public static bool IsStatus(this Animator animator, string animeName, float playRange = 1.0f)
		{
			return Utility.AnimatorIsStatus(animator, animeName, playRange);
		}
	}
}
