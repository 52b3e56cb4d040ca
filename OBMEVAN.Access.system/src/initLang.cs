/*
 * Loads Language.xml from the program folder once and uses it for two lookups. LocaleForm sets
 * control texts by form and control name, and ShowMsgInfos.GetInfo returns a message by key or the
 * given default. When the file is absent an empty Language root is used, so every lookup keeps the
 * existing texts and defaults.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace OBMEVAN.Access.system
{
    /// <summary>
    /// 界面语言：读程序目录下的 Language.xml
    /// </summary>
    public static class initLang
    {
        private static XmlDocument _doc;

        internal static XmlDocument Document
        {
            get
            {
                // Loaded on first use only, so later edits to the file are not seen while the
                // program runs.
                if (_doc == null)
                {
                    _doc = new XmlDocument();
                    string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language.xml");
                    if (File.Exists(file))
                    {
                        _doc.Load(file);
                    }
                    else
                    {
                        _doc.AppendChild(_doc.CreateElement("Language"));
                    }
                }
                return _doc;
            }
        }

        /// <summary>
        /// 按窗口名设置窗口中各控件的文本
        /// </summary>
        public static void LocaleForm(Form form, string formName)
        {
            // Expects entries shaped as /Language/Form[@Name]/Control[@Name], with the form name
            // inserted into the XPath as given.
            XmlNodeList nodes = Document.SelectNodes(string.Format("/Language/Form[@Name='{0}']/Control", formName));
            foreach (XmlNode node in nodes)
            {
                // Find with true also searches nested containers, and every control with that name
                // gets the text. A Control node without a Name attribute throws
                // NullReferenceException.
                foreach (Control ctrl in form.Controls.Find(node.Attributes["Name"].Value, true))
                {
                    ctrl.Text = node.InnerText;
                }
            }
        }
    }

    /// <summary>
    /// 提示信息：语言文件中的文本，没有时用默认文本
    /// </summary>
    public static class ShowMsgInfos
    {
        public static string GetInfo(string key, string defaultInfo)
        {
            XmlNode node = initLang.Document.SelectSingleNode(string.Format("/Language/Messages/Info[@Key='{0}']", key));
            // An Info element that exists but is empty returns an empty string instead of the
            // default.
            return node == null ? defaultInfo : node.InnerText;
        }
    }
}
