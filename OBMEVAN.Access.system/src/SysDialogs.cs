/*
 * Shows a modal warning box with an OK button, captioned with the language file's Warning message
 * or the built-in default.
 */
using System.Windows.Forms;
using OBMEVAN.Access.system;

namespace OBMEVAN.Utils
{
    /// <summary>
    /// 系统对话框
    /// </summary>
    public static class SysDialogs
    {
        /// <summary>
        /// 显示警告信息
        /// </summary>
        public static void ShowWarningMessage(string message)
        {
            MessageBox.Show(message, ShowMsgInfos.GetInfo("Warning", "警告"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
