namespace Evlalin {
	// Parameter.MinMax を値から呼ぶための拡張
	public static class ParameterExtensions {
		/// <summary>
		/// x.MinMax(min, max) is Parameter.MinMax(x, min, max).
		/// </summary>
		public static int MinMax(this int x, int min, int max) {
			return Parameter.MinMax(x, min, max);
		}
	}
}
