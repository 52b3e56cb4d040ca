using System.Reflection;

namespace OBMEVAN.Framework
{
    /// <summary>
    /// 插件基类：加载插件的程序设置 Application 后调用 Load，卸载时调用 UnLoad
    /// </summary>
    public abstract class PluginBase
    {
        /// <summary>
        /// 宿主程序，由加载插件的程序传入
        /// </summary>
        public PluginHost Application { get; set; }

        /// <summary>
        /// 插件所在的程序集
        /// </summary>
        public Assembly PlugAssembly { get; set; }

        public virtual void Load()
        {
        }

        public virtual void UnLoad()
        {
        }
    }
}
