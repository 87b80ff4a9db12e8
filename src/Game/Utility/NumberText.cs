/*
 * Turns an int into text, adding digit-group separators only from one million upward.
 */
using UnityEngine;

namespace Game.Utility
{
    public class NumberText
    {
        public NumberText()
        {
        }

        public static string GetText(int num)
        {
            // Log10 of exactly 1000000 is 6, so one million is already grouped; for a negative
            // number the result is NaN, the comparison is false, and the grouped format is used.
            if (System.Math.Log10(num) < 6)
            {   // 100万未満
                return num.ToString();
            }
            return num.ToString("#,0");
        }
    }
}
