/*
 * Adds a DeleteDataDate key with the value 2016-01-01 to the program's .config file when the
 * loaded configuration has no such key. UpdateOrCreateAppSetting edits that file as XML. It
 * updates the value of a matching add element or appends a new one under appSettings, then
 * rewrites the whole file with indentation.
 */
using System;
using MiraRen;
using System.Configuration;
using System.Windows.Forms;
using System.Xml;

namespace BelleLin
{
    class Upgrade_V10_2017061201 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            //添加syssetting的删除时间，日志等操作的KEY
            if (ConfigurationManager.AppSettings["DeleteDataDate"] == null)
            {
                // The file is written directly, and this method does not refresh values that
                // ConfigurationManager has already loaded in this process.
                bool tt = UpdateOrCreateAppSetting("DeleteDataDate", "2016-01-01");
            }
         }

         public static bool UpdateOrCreateAppSetting(string key, string value)
         {
             bool result = false;
             string debugCfgFileName = string.Empty;

                 // Application.ExecutablePath plus ".config" is the configuration file that a
                 // WinForms program loads at start.
                 debugCfgFileName = Application.ExecutablePath + ".config";
            
             try
             {
                 //获取程序目录下的配置文件  
                 XmlDocument doc = new XmlDocument();
                 // With no resolver, loading does not fetch external DTDs or entities that the
                 // file references.
                 doc.XmlResolver = null;
                 doc.Load(debugCfgFileName);  //加载配置文件  

                 // If the file has no appSettings element, node is null and the next line throws a
                 // NullReferenceException, which the catch rethrows.
                 XmlNode node = doc.SelectSingleNode("//appSettings");//找到appSettings结点  
                 // The leading // starts the search at the document root, so an add element with
                 // this key anywhere in the file matches, not only one under appSettings.
                 XmlElement ele = (XmlElement)node.SelectSingleNode("//add[@key='" + key + "']");//查找是否存在appSettings/add[@key=key]结点  

                 if (ele != null)
                 {
                     ele.SetAttribute("value", value);//存在此节点，则更新Value值  
                 }
                 else
                 {
                     //不存在节点，则创建新节点  
                     XmlElement subEle = doc.CreateElement("add");
                     subEle.SetAttribute("key", key);
                     subEle.SetAttribute("value", value);
                     node.AppendChild(subEle);
                 }
                 //保存修改过的配置文件  
                 using (XmlTextWriter writer = new XmlTextWriter(debugCfgFileName, null))
                 {
                     writer.Formatting = Formatting.Indented;
                     doc.WriteTo(writer);
                     writer.Flush();
                 }
                 result = true;
             }
             catch (Exception ex)
             {
                 result = false;
                 throw ex;
             }
             // Only the success path reaches this line, so result is true here. Every failure
             // leaves through the rethrow, so callers see an exception, never false.
             return result;
         }

    }
}
