/*
 * Exposes the IsECardTong configuration value as an integer.
 */
using OBMEVAN.ConfigManager;

namespace OBMEVAN.MachinesManager
{
    /// <summary>
    /// 门禁公共设置
    /// </summary>
    public static class AccCommon
    {
        /// <summary>
        /// 一卡通模式(配置项 IsECardTong)，没有配置时为 0
        /// </summary>
        public static int IsECardTong
        {
            get
            {
                int value;
                // The value is parsed again on every read, and a missing or non-integer value
                // leaves 0.
                int.TryParse(AppSite.Instance.GetNodeValueByName("IsECardTong"), out value);
                return value;
            }
        }
    }
}
