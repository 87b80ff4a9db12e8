/*
 * Static helpers that do one arithmetic step and clamp the result into an inclusive [min, max]
 * range through MinMax, in int and double forms.
 */
using UnityEngine;

namespace Evlalin {
	// 四則演算したパラメータをmin-maxで丸める。
	public class Parameter {
		public static int MinMax(int x, int min, int max) {
			// The lower bound is applied first, so if min exceeds max the result is always max.
			x = (x < min) ? min : x;
			x = (x > max) ? max : x;
			return x;
		}
	
		public static double MinMax(double x, double min, double max) {
			x = (x < min) ? min : x;
			x = (x > max) ? max : x;
			return x;
		}
	
		public static int Set(int x) {
			return x;
		}
	
		public static double Set(double x) {
			return x;
		}
	
		public static int Add(int x, int y, int min, int max){
			return MinMax(x + y, min, max);
		}
	
		public static double Add(double x, double y, double min, double max) {
			return MinMax(x + y, min, max);
		}
	
		public static int Subtract(int x, int y, int min, int max) {
			return MinMax(x - y, min, max);
		}
	
		public static double Subtract(double x, double y, double min, double max) {
			return MinMax(x - y, min, max);
		}

		public static int Multiply(int x, int y, int min, int max) {
			return MinMax(x * y, min, max);
		}

		public static double Multiply(double x, double y, double min, double max) {
			return MinMax(x * y, min, max);
		}

		public static int Divide(int x, int y, int min, int max) {
			// An int divisor of zero gives 0 clamped into range instead of dividing. Int division
			// truncates toward zero, so Divide(7, 2, 0, 10) gives 3.
			if (y == 0) {
				return MinMax(0, min, max);
			}
			return MinMax(x / y, min, max);
		}

		public static double Divide(double x, double y, double min, double max) {
			return MinMax(x / y, min, max);
		}

		public static int Modulo(int x, int y) {
			return x % y;
		}
	}
}
