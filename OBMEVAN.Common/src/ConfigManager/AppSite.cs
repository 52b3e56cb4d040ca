/*
 * Singleton over AppSite.xml in the program folder, where each setting is a direct child of the
 * root element named after the setting. The file is read once when the instance is created, or an
 * empty AppSite root is used if it does not exist. Reads come from memory, every write saves the
 * whole document at once, and one lock guards creation, reads and writes.
 */
using System;
using System.IO;
using System.Xml;

namespace OBMEVAN.ConfigManager
{
    /// <summary>
    /// 程序配置文件(AppSite.xml，位于程序目录)，每个设置项是根节点下的一个子节点
    /// </summary>
    public class AppSite
    {
        #region 单例
        private static AppSite _instance = null;
        private static readonly object _lock = new object();

        public static AppSite Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // Created inside the lock so concurrent first calls share one instance.
                        _instance = new AppSite(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppSite.xml"));
                    }
                    return _instance;
                }
            }
        }
        #endregion

        private readonly string _fileName;
        private readonly XmlDocument _doc = new XmlDocument();

        private AppSite(string fileName)
        {
            _fileName = fileName;
            if (File.Exists(fileName))
            {
                _doc.Load(fileName);
            }
            else
            {
                // No file is written until the first SetNodeValue saves one.
                _doc.AppendChild(_doc.CreateElement("AppSite"));
            }
        }

        /// <summary>
        /// 数据库类型，读自 DataType 节点(数字或名称)
        /// </summary>
        public DataType DataType
        {
            get
            {
                DataType type;
                // TryParse accepts a number or a member name. A missing or unparsable value gives
                // 0, which matches no member, so comparisons with both Access and SqlServer fail.
                Enum.TryParse(GetNodeValueByName("DataType"), out type);
                return type;
            }
        }

        /// <summary>
        /// 读取节点值，节点不存在时返回 null
        /// </summary>
        public string GetNodeValueByName(string name)
        {
            lock (_lock)
            {
                // The name is used as a relative XPath, so only children of the root match:
                // DataType finds the DataType element directly under AppSite.
                XmlNode node = _doc.DocumentElement.SelectSingleNode(name);
                return node == null ? null : node.InnerText;
            }
        }

        /// <summary>
        /// 设置节点值并保存文件，节点不存在时添加
        /// </summary>
        public void SetNodeValue(string name, string value)
        {
            lock (_lock)
            {
                XmlNode node = _doc.DocumentElement.SelectSingleNode(name);
                if (node == null)
                {
                    node = _doc.DocumentElement.AppendChild(_doc.CreateElement(name));
                }
                // Null is stored as empty text, so a later read returns an empty string, not null.
                node.InnerText = value ?? "";
                // Saving on every call keeps the file in step with memory. If the save throws, the
                // in-memory value has already changed.
                _doc.Save(_fileName);
            }
        }
    }
}
