/*
 * Helpers that work on files in the folder of the executing assembly. One sets the SQLiteDatabase
 * entry in BravoVo.exe.config; the other returns a named file's full path, or an empty string when
 * the file is not there.
 */
using System;
using System.Reflection;
using System.IO;
using System.Xml;

namespace BririTec
{
    public class QuanerelInstaller
    {
        /// <summary>
        /// 修改应用程序服务器应用程序配置
        /// </summary>
        /// <param name="serverName">数据库服务器名称</param>
        public static void ModiWebConfig(string serverName)
        {
            try
            {
                Assembly tmpAssembly = Assembly.GetExecutingAssembly();
                // The config file is looked up beside the executing assembly, not in the current
                // working directory.
                string fullName = (new FileInfo(Path.Combine((new FileInfo(tmpAssembly.Location)).Directory.FullName, "BravoVo.exe.config"))).FullName;
                FileInfo fi = new FileInfo(fullName);
                if (!fi.Exists)
                {
                    throw new Exception("没有找到配置文件！ " + fi.FullName);
                }
                // Doubled backslashes are collapsed, so C:\\data\\db.sqlite becomes
                // C:\data\db.sqlite.
                serverName = serverName.Replace("\\\\", "\\");                
                XmlDocument webConfigXmlDoc = new XmlDocument();
                // A null resolver keeps Load from fetching external DTDs or entities.
                webConfigXmlDoc.XmlResolver = null;
                webConfigXmlDoc.Load(fi.FullName);
                XmlElement webConfigXmlRoot = webConfigXmlDoc.DocumentElement;

                #region 更新配置文件 appSettings
                XmlNodeList appSettingsList = webConfigXmlRoot.GetElementsByTagName("appSettings");
                if (appSettingsList.Count > 0)
                {
                    // Only the first appSettings element is scanned. Every add entry whose key is
                    // SQLiteDatabase gets the new value, and the file is saved even when no entry
                    // matched.
                    foreach (XmlNode node in appSettingsList.Item(0))
                    {
                        if (node.Name == "add")
                        {
                            if (node.Attributes.GetNamedItem("key").Value == "SQLiteDatabase")
                                node.Attributes.GetNamedItem("value").Value = serverName;
                        }
                    }
                }
                #endregion

                webConfigXmlDoc.Save(fi.FullName);
            }
            catch (Exception e)
            {
                // Errors, including a missing config file, are passed on to the caller.
                throw e;
            }
        }

        /// <summary>
        /// Returns the full path of the named file beside the executing assembly. It returns an
        /// empty string if the file does not exist or the lookup throws.
        /// </summary>
        public static string GetProcessName(string processName)
        {
            try
            {
                Assembly tmpAssembly = Assembly.GetExecutingAssembly();
                string fullName = (new FileInfo(Path.Combine((new FileInfo(tmpAssembly.Location)).Directory.FullName, processName))).FullName;
                FileInfo fi = new FileInfo(fullName);
                if (fi.Exists)
                    return fi.FullName;
            }
            catch
            {
            }
            return "";

        }
    }
}
