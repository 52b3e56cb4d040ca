/*
 * Appends one timestamped line per call to SysLog.txt in the application base directory; the
 * one-argument overload writes a normal entry and the two-argument one adds an [Error] prefix when
 * isError is true.
 */
using System;
using System.IO;

namespace OBMEVAN.Utils
{
    /// <summary>
    /// 系统日志：每条日志带时间写入程序目录下的 SysLog.txt
    /// </summary>
    public static class SysLogServer
    {
        private static readonly object _lock = new object();

        public static void WriteLog(string message)
        {
            WriteLog(message, false);
        }

        /// <param name="isError">为 true 时日志标记为错误</param>
        public static void WriteLog(string message, bool isError)
        {
            // The shared lock stops concurrent callers in this process from interleaving appends;
            // File.AppendAllText creates the file when it is missing.
            lock (_lock)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SysLog.txt"),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}{3}", DateTime.Now, isError ? "[Error] " : "", message, Environment.NewLine));
            }
        }
    }
}
