/*
 * Keeps the settings file in one static XmlDocument, loaded when the type is first touched, and
 * exposes flat key/value pairs stored as add elements under the Settings root. GetValue and
 * SetValue look keys up through FindNode while holding the shared lock. SetValue changes the
 * in-memory document and then writes the whole file back to disk before releasing the lock.
 */
using System;
using System.Web;
using System.Web.Hosting;
using System.IO;
using System.Xml;

namespace Quanerel.Core.Config
{
    /// <summary>
    /// Static cache over ~/Config/Settings.xml; every read and write goes through one shared
    /// XmlDocument guarded by a single lock.
    /// </summary>
    public class SettingsConfig
    {
        private static readonly object _syncRoot = new object();
        /// <summary>
        /// Set only by Load, which the static constructor calls once, so the file is parsed once
        /// and later edits on disk are not seen.
        /// </summary>
        private static XmlDocument _xmlDoc;

        /// <summary>
        /// Loads on first use of the type; paths are resolved through the hosting environment,
        /// so no live HttpContext is needed.
        /// </summary>
        static SettingsConfig()
        {
            Load();
        }

        private static XmlDocument Load()
        {
            if (_xmlDoc != null)
            {
                return _xmlDoc;
            }
            // HostingEnvironment.MapPath works outside a request thread as well.
            string physicalPath = HostingEnvironment.MapPath("~/Config");

            string xmlFilename = Path.Combine(physicalPath, "Settings.xml");
            // Throwing here happens inside the static constructor, so the first use of the type
            // fails.
            if (!File.Exists(xmlFilename))
            {
                throw new Exception("缺少必要的配置文件:~/Config/Settings.xml");
            }
            _xmlDoc = new XmlDocument();
            _xmlDoc.Load(xmlFilename);
            return _xmlDoc;
        }

        private static void Save()
        {
            string physicalPath = HostingEnvironment.MapPath("~/Config");
            string xmlFilename = Path.Combine(physicalPath, "Settings.xml");
            _xmlDoc.Save(xmlFilename);
        }

        private static XmlNode FindNode(string key)
        {
            // Linear scan with an exact, case-sensitive match; the first matching add element
            // wins, so any later duplicate key is ignored by both reads and writes.
            foreach (XmlNode item in _xmlDoc.SelectNodes("/Settings/add"))
            {
                XmlAttribute keyAttr = item.Attributes["key"];
                if (keyAttr != null && keyAttr.Value == key)
                    return item;
            }
            return null;
        }

        public static string GetValue(string key)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new System.ArgumentNullException(key);
            }

            lock (_syncRoot)
            {
                // Null comes back both for an unknown key and for a matching element that lacks a
                // value attribute.
                XmlNode node = FindNode(key);
                if (node != null)
                {
                    XmlAttribute attr = node.Attributes["value"];
                    if (attr != null)
                        return attr.Value;
                }
            }
            return null;
        }

        public static void SetValue(string key, string value)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new System.ArgumentNullException(key);
            }

            lock (_syncRoot)
            {
                XmlNode node = FindNode(key);
                if (node == null)
                {
                    // New keys are appended as the last child of the root element.
                    XmlElement e = _xmlDoc.CreateElement("add");
                    e.SetAttribute("key", key);
                    e.SetAttribute("value", value);

                    _xmlDoc.DocumentElement.AppendChild(e);
                }
                else
                {
                    ((XmlElement)node).SetAttribute("value", value);
                }

                // Saving inside the lock keeps concurrent writers from interleaving file writes;
                // it runs even when the value did not change.
                Save();
            }
        }
    }
}
