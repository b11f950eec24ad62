using CodeMonkey.Utils;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// 段位: finds the grading of a star count in DataManager.Gradings.
    /// </summary>
    public class GradingManager : Singleton<GradingManager>
    {
        /// <summary>
        /// The first grading whose MinStars..MaxStars holds star; past the last range, the last one.
        /// </summary>
        public GradingDefine GetGradingDefine(int star)
        {
            GradingDefine g = null;
            for (int i = 0; i < DataManager.Instance.Gradings.Count; ++i)
            {
                g = DataManager.Instance.Gradings[i];
                if (g.MinStars <= star && g.MaxStars >= star)
                {
                    return g;
                }
            }
            return g ?? new GradingDefine();
        }

        //段位图标
        public Sprite GetGradingIcon(int star)
        {
            return Resources.Load<Sprite>("Image/GradUp/" + GetGradingDefine(star).Icon);
        }

        //段位文字颜色
        public Color GetTextColor(int star)
        {
            string color = GetGradingDefine(star).color;
            if (string.IsNullOrEmpty(color))
            {
                return Color.white;
            }
            return UtilsClass.GetColorFromString(color.TrimStart('#'));
        }
    }
}
