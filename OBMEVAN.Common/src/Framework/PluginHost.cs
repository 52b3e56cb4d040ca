/*
 * Keeps the database connection string that plugins share and, through its ServiceContainer base,
 * lets them add, fetch and remove services keyed by type. The constructor stores the first string
 * without raising anything; later changes through ConnectionString raise
 * ConnectionStringCahengedEvent after the field is updated.
 */
using System;
using System.ComponentModel.Design;

namespace OBMEVAN.Framework
{
    /// <summary>
    /// 插件的宿主：保存数据库连接字符串，并按类型提供服务(AddService/GetService/RemoveService)
    /// </summary>
    public class PluginHost : ServiceContainer
    {
        private string _connectionString;

        public PluginHost(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// 连接字符串改变时发生
        /// </summary>
        public event EventHandler ConnectionStringCahengedEvent;

        public string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                // String != compares by value, so assigning an equal string raises no event.
                if (_connectionString != value)
                {
                    _connectionString = value;
                    if (ConnectionStringCahengedEvent != null)
                    {
                        ConnectionStringCahengedEvent(this, EventArgs.Empty);
                    }
                }
            }
        }
    }
}
