using System.Drawing;

namespace LorriNo
{
    /// <summary>
    /// 主题颜色
    /// </summary>
    public static class ThemeColors
    {
        /// <summary>
        /// 主题色(绿色)
        /// </summary>
        public static readonly Color Theme = Color.FromArgb(122, 193, 67);

        /// <summary>
        /// 主题色的浅色
        /// </summary>
        public static readonly Color Light = Color.FromArgb(175, 218, 142);

        /// <summary>
        /// 主题色的更浅色
        /// </summary>
        public static readonly Color LightLight = Color.FromArgb(228, 243, 217);
    }
}
