using System;

namespace MinoType
{
    public class ConvertInterruptCondition
    {
        public ConvertInterruptCondition()
        {
        }

        public static InterruptCondition Convert(int num)
        {
            // Values of 157 and above are logged and become None; smaller values cast directly.
            if (num >= 157)
            {
                Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertInterruptCondition.Convert() [誘因発動の発動タイミング条件]の定義の変換に失敗しました。-> {0}</color>", new object[] { num });
                return InterruptCondition.None;
            }
            return (InterruptCondition)num;
        }
    }
}
