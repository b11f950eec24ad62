/*
 * Shared helpers: an inclusive random integer and a millisecond count of local time since year 1,
 * not a Unix timestamp.
 */
using System;

namespace Tools
{
    /// <summary>
    /// 通用工具
    /// </summary>
    public static class Tool
    {
        //随机整数, min and max both included
        public static int Random(int min, int max)
        {
            if (max < min)
            {
                int temp = min;
                min = max;
                max = temp;
            }
            // Unity's int Range excludes max, hence max + 1; (3, 1) is swapped to (1, 3), giving
            // 1, 2 or 3.
            return UnityEngine.Random.Range(min, max + 1);
        }

        //当前时间(毫秒)
        public static long GetNowTick()
        {
            return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        }
    }
}
