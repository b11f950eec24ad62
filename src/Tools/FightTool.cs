using System;

namespace Tools
{
    /// <summary>
    /// 战力计算
    /// </summary>
    public static class FightTool
    {
        /// <summary>
        /// fighting is the base value of the current quality; each grade above 1 adds 10% of it,
        /// e.g. grade 3 with 100 gives 120. quality already chose fighting, so it adds nothing more.
        /// </summary>
        public static long CountFightNum(int grade, float fighting, int quality)
        {
            if (grade < 1)
            {
                grade = 1;
            }
            return (long)Math.Round(fighting * (1 + (grade - 1) * 0.1f));
        }
    }
}
