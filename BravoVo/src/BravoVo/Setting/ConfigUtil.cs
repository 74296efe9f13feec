/*
 * Reads and rewrites the client endpoint addresses and appSettings in the application's .config
 * file and in the Upgrade tool's config, and restarts the process. Service addresses flow from
 * ConcatWcfUrl or a caller-supplied URL into SetWcfConfig, which edits the XML files directly and
 * derives each endpoint's address from the URL's server root. SetZFBConfig rewrites only the
 * payment endpoint. RetrieveZfbAddress, SetClickNodeAttr, GetClickNodeAttr and GetApiBaseAddress
 * instead go through System.Configuration on the running executable's config. The payment address
 * is cached in a static field that SaveZfbConfig clears after writing, and SetWcfConfig copies
 * that address into the payment endpoint of each file it rewrites.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Windows.Forms;
using System.Xml;
using PriroVex.Util;
using BravoVo.App_Code;
using PelroTor;

namespace BravoVo.Setting
{
    /// <summary>
    /// All members are static, and the only state they share is the cached payment address.
    /// </summary>
    public class ConfigUtil
    {
        /// <summary>
        /// Cached after the first successful read and cleared by SaveZfbConfig, so the saved value
        /// is read again by RetrieveZfbAddress in this process.
        /// </summary>
        private static string _zfbAddress;

        /// <summary>
        /// 保存连接Wcf的配置文件:
        /// 对于不在同一台机上的POS机调用位于另一台机器上的WCFService时
        /// 但其实不需要知道机器名和虚拟目录名的，只要知道其IP即可。但是由于涉及对WCF服务共享、IIS端口映射等，还是将IP、端口、虚拟目录名、服务名作为一个url，
        /// 其他应用程序都能访问到。
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="port"></param>
        /// <param name="wcfVirDirName"></param>
        public static void SaveWcfConfig(string domainName, string port, string wcfVirDirName)
        {
            // The same URL goes to both files; only the other overload can add a mobile number,
            // and only to the application config.
            string wcfUrl = ConcatWcfUrl(domainName, port, wcfVirDirName);
            // When the file is not found at the first path tried, SetWcfConfig appends this string
            // directly to the parent folder's path, so the leading backslash gives
            // <parent>\Upgrade\EllaDex.exe.config.
            SetWcfConfig(wcfUrl, "BravoVo.exe.config");
            SetWcfConfig(wcfUrl, "\\Upgrade\\EllaDex.exe.config");
        }

        /// <summary>
        /// 保存连接Wcf的配置文件
        /// </summary>
        /// <param name="wcfUrl">Wcf的绝对路径，形如：http://localhost:93/WebSale_Wcf/ShopWCFService.svc</param>
        /// <param name="mobileNum">手机电话号</param>
        public static void SaveWcfConfig(string wcfUrl, string mobileNum = "")
        {
            // mobileNum becomes a query string on the shop endpoint of the application config
            // only; the Upgrade config always gets the plain address.
            SetWcfConfig(wcfUrl, "BravoVo.exe.config", mobileNum);
            SetWcfConfig(wcfUrl, "\\Upgrade\\EllaDex.exe.config");
        }

        /// <summary>
        /// 保存配置文件支付宝地址
        /// </summary>
        /// <param name="zfbUrl"></param>
        public static void SaveZfbConfig(string zfbUrl)
        {
            // SetZFBConfig can return without writing when the file is not found, but the cache is
            // cleared either way, so the next read goes back to the configuration.
            SetZFBConfig(zfbUrl, "BravoVo.exe.config");
            _zfbAddress = null;
        }

        /// <summary>
        /// 读取内存中配置文件信息中支付宝地址
        /// </summary>
        /// <param name="throwExceptionOnNotFound">
        /// 当内容中配置文件中没找到该例Wcf配置项时是否抛出异常
        /// </param>
        /// <returns></returns>
        public static string RetrieveZfbAddress(bool throwExceptionOnNotFound = false)
        {
            // An empty result is never cached, so a missing endpoint is looked up, and logged,
            // again on every call.
            if (!string.IsNullOrEmpty(_zfbAddress))
            {
                return _zfbAddress;
            }

            // OpenExeConfiguration loads the executable's config file into a new Configuration
            // object, so a value saved by SaveZfbConfig is found here once the cache is cleared.
            Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            ConfigurationSectionGroup csg = cfg.SectionGroups["system.serviceModel"];
            if (csg != null)
            {
                var client = csg.Sections["client"] as ClientSection;
                if (client != null)
                {
                    // Only the first endpoint with this name is used; the loop returns on its
                    // first pass.
                    foreach (
                        ChannelEndpointElement endPoint in
                            from ChannelEndpointElement endPoint in client.Endpoints where (endPoint.Name == "BasicHttpBinding_IKMPayService") select endPoint)
                    {
                        _zfbAddress = endPoint.Address.ToString();
                        return _zfbAddress;
                    }
                }
            }

            // Reached when the serviceModel group, the client section or the named endpoint is
            // absent; the exception is logged every time but thrown only when the caller asks for
            // it.
            var exp = new Exception("配置文件中未找到WCF服务【BasicHttpBinding_IKMPayService】地址配置信息");
            PriroVex.LogRecorder.AddExceptionRec("ConfigUtil", "RetrieveZfbAddress", "", "读取BasicHttpBinding_IKMPayService配置地址出现异常", exp, "");
            if (throwExceptionOnNotFound)
            {
                throw exp;
            }

            return string.Empty;
        }

        /// <summary>
        /// 合并返回服务地址
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="port"></param>
        /// <param name="wcfVirDirName"></param>
        /// <returns></returns>
        public static string ConcatWcfUrl(string domainName, string port, string wcfVirDirName)
        {
            string url = string.Format("http://{0}:{1}/{2}/Shop/ShopWCFService.svc",
                domainName.Replace("http://", "").Replace("https://", ""), port, string.IsNullOrEmpty(wcfVirDirName) ? "WebSale_Wcf" : wcfVirDirName);
            return url;
        }

        /// <summary>
        /// 设置WCF配置文件中WCF服务地址信息
        /// </summary>
        /// <param name="wcfUrl">Wcf的绝对路径，形如：http://localhost:93/WebSale_Wcf/ShopWCFService.svc</param>
        /// <param name="configFilePath"></param>
        private static void SetWcfConfig(string wcfUrl, string configFilePath, string mobileNum = "")
        {
            // The startup folder is tried first; if the file is missing there, configFilePath is
            // concatenated to the parent folder's full path with no separator added.
            var configFileInfo = new FileInfo(Path.Combine(Application.StartupPath, configFilePath));

            try
            {
                if (!configFileInfo.Exists)
                {
                    var di = new DirectoryInfo(Application.StartupPath);// 当前所在目录
                    var parent = di.Parent; // 上一层目录
                    if (parent != null)
                    {
                        configFileInfo = new FileInfo(parent.FullName + configFilePath);
                    }
                    if (!configFileInfo.Exists)
                    {
                        throw new FileNotFoundException("没有找到配置文件 " + configFileInfo.FullName);
                    }
                }
            }
            catch (Exception exp)
            {
                // Only the failure to locate the file is caught here: the user is told and nothing
                // is written. Errors from loading or saving the XML below reach the caller.
                PriroVex.LogRecorder.AddExceptionRec("ConfigUtil", "SetWcfConfig", string.Format("domainName:{0},configFilePath:{1}", wcfUrl, configFilePath), "保存WCF配置文件出现异常", exp, "");
                MessageHelper.ShowError(string.Format("保存WCF信息出错:{0}", ExceptionAnalyst.Simplify(exp)));
                return;
            }

            var xmlDoc = new XmlDocument();
            xmlDoc.Load(configFileInfo.FullName);

            //读取WCF服务地址
            XmlNodeList nodeList = xmlDoc.DocumentElement.GetElementsByTagName("client");
            if (nodeList.Count > 0)
            {
                // GetElementsByTagName searches all descendants, so every element named client in
                // the file is processed.
                foreach (XmlNode node in nodeList)
                {
                    if (node.Name != "client")
                        continue;
                    foreach (XmlElement element in node.ChildNodes)
                    {
                        if (element.Name != "endpoint") continue;

                        string name = element.Attributes.GetNamedItem("name").Value;
                        string addr = "";
                        // Everything before "/shop/" is the server root reused for all services; a
                        // URL without "/shop/" gives its .svc file's folder, or itself when it names no .svc file.
                        int shop = (wcfUrl ?? "").ToLower().IndexOf("/shop/");
                        var domain = shop >= 0 ? wcfUrl.Substring(0, shop) : string.IsNullOrEmpty(wcfUrl) ? "" : wcfUrl.ToLower().EndsWith(".svc") ? wcfUrl.Substring(0, wcfUrl.LastIndexOf('/')) : wcfUrl.TrimEnd('/');
                        // Read from the cache or the running executable's config, not from the
                        // file being edited, so the Upgrade config receives the application's
                        // payment address.
                        var zfbAddress = RetrieveZfbAddress();

                        // Names not listed here leave addr empty, so any other endpoint in the
                        // file is written with an empty address.
                        switch (name)
                        {
                            case "IShopWCFService":
                                addr = (domain != "") ? string.Format("{0}/{1}", domain, (mobileNum == "" ? "Shop/ShopWCFService.svc" : "Shop/ShopWCFService.svc?MobileNum=" + mobileNum)) : "";
                                break;
                            case "IWebPosUpgradeWCFService":
                                addr = (domain != "") ? string.Format("{0}/{1}", domain, "WebPosUpgrade/WebPosUpgradeWCFService.svc") : "";
                                break;
                            case "BasicHttpBinding_IKMPayService":
                                addr = zfbAddress.Trim();
                                break;
                        }

                        element.Attributes.GetNamedItem("address").Value = addr;
                    }
                }
            }

            // The file is saved even when it has no client element, in which case its content is
            // unchanged.
            xmlDoc.Save(configFileInfo.FullName);
        }

        /// <summary>
        /// 设置WCF配置文件中WCF服务地址信息
        /// </summary>
        /// <param name="zfbfUrl">支付宝微信访问Wcf的绝对路径，形如：http://localhost:813/SolreRenTrans_Payment_Wcf//SolreRenService.svc</param>
        /// <param name="configFilePath"></param>
        private static void SetZFBConfig(string zfbfUrl, string configFilePath)
        {
            // The file is located as in SetWcfConfig, and a missing file likewise only informs the
            // user and writes nothing.
            var configFileInfo = new FileInfo(Path.Combine(Application.StartupPath, configFilePath));

            try
            {
                if (!configFileInfo.Exists)
                {
                    var di = new DirectoryInfo(Application.StartupPath);// 当前所在目录
                    var parent = di.Parent; // 上一层目录
                    if (parent != null)
                    {
                        configFileInfo = new FileInfo(parent.FullName + configFilePath);
                    }
                    if (!configFileInfo.Exists)
                    {
                        throw new FileNotFoundException("没有找到配置文件 " + configFileInfo.FullName);
                    }
                }
            }
            catch (Exception exp)
            {
                PriroVex.LogRecorder.AddExceptionRec("ConfigUtil", "SetWcfConfig", string.Format("domainName:{0},configFilePath:{1}", zfbfUrl, configFilePath), "保存WCF配置文件出现异常", exp, "");
                MessageHelper.ShowError(string.Format("保存WCF信息出错:{0}", ExceptionAnalyst.Simplify(exp)));
                return;
            }

            var xmlDoc = new XmlDocument();
            xmlDoc.Load(configFileInfo.FullName);

            //读取WCF服务地址
            XmlNodeList nodeList = xmlDoc.DocumentElement.GetElementsByTagName("client");
            if (nodeList.Count > 0)
            {
                foreach (XmlNode node in nodeList)
                {
                    if (node.Name != "client")
                        continue;
                    foreach (XmlElement element in node.ChildNodes)
                    {
                        if (element.Name != "endpoint") continue;
                        string name = element.Attributes.GetNamedItem("name").Value;
                        string addr = element.Attributes.GetNamedItem("address").Value;
                        switch (name)
                        {
                            case "BasicHttpBinding_IKMPayService":
                                // zfbfUrl is stored as given, with no trimming or checking here.
                                addr = zfbfUrl;
                                break;
                        }
                        // Every endpoint other than the payment one keeps its current address.
                        element.Attributes.GetNamedItem("address").Value = addr;
                    }
                }
            }

            xmlDoc.Save(configFileInfo.FullName);
        }

        /// <summary>
        /// 移除操作员登录信息
        /// </summary>
        public static void RemoveOperLoginInfo()
        {
            // Nothing happens when offline or when no operator is logged in. A failure of the
            // remote call is logged and swallowed, so a following restart still proceeds.
            if (BravoVo.App_Code.NetworkTool.Instance().Internet && User.oper != null)
            {
                try
                {
                    var sheet = new CybeLix.SysClient();
                    var branchId = User.posBranchId;
                    var operId = User.oper.Id;
                    var beforePosId = User.beforePosId;
                    sheet.RemoveOperLoginInfo(branchId, operId, beforePosId);
                    // Cleared only after the server call returns; if the call throws, the Id stays
                    // set.
                    User.oper.Id = string.Empty;
                }
                catch (Exception ex)
                {
                    Share.Log("移除登录信息RemoveOperLoginInfo" + ex.Message, true);
                }
            }
        }


        /// <summary>
        /// Windows重启程序
        /// </summary>
        public static void ReStartApp()
        {
            // Passes "U" to the new instance and removes the operator login first.
            ReStartApp("U", true);
        }

        /// <summary>
        /// 重启程序：args 传给新进程，removeLoginInfo 时先移除登录信息
        /// </summary>
        public static void ReStartApp(string args, bool removeLoginInfo)
        {
            if (removeLoginInfo)
                RemoveOperLoginInfo();
            // The executable is looked up next to this assembly; args (callers pass "U") go to the
            // new instance.
            var fileInfo = new FileInfo(Path.Combine(new FileInfo(Assembly.GetExecutingAssembly().Location).Directory.FullName, "BravoVo.exe"));

            // If the executable is not found, no new instance starts but the current process is
            // still killed, so the application simply exits.
            if (fileInfo.Exists)
            {
                Process.Start(fileInfo.FullName, args);
            }
            // Kill ends the process at once, so form-closing handlers and pending finally blocks
            // do not run; anything that must be saved has to be done before this call.
            Process.GetCurrentProcess().Kill();
        }

        public static string GetWcfUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return "";
            url = url.ToLower();
            if (url.ToLower().IndexOf("_wcf") < 0 && url.IndexOf(".svc") < 0 && url.ToLower().IndexOf("/index.html") > 0)
            {
                url = url.ToLower().Split(new string[] { "/index.html" }, StringSplitOptions.None)[0] + "/Wcf/Shop/ShopWCFService.svc";
            }
            return url;
        }

        /// <summary>
        /// The message is shown here before false is returned, so callers need not report the error
        /// themselves.
        /// </summary>
        public static bool ValidateWebUrl(string url)
        {
            if (!Quanerel.Core.StrUtil.IsUrl(url))
            {
                MessageHelper.ShowInfo("输入网址错误。", null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加配置文件
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void AddAppSetting(string key, string value)
        {
            // Only the config in the startup folder is edited; unlike SetWcfConfig, there is no
            // parent-folder fallback.
            var configFileInfo = new FileInfo(Path.Combine(Application.StartupPath, "BravoVo.exe.config"));
            try
            {
                if (!configFileInfo.Exists)
                {
                    MessageHelper.ShowError("没有找到配置文件");
                    return;
                }
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(configFileInfo.FullName);
                XmlNodeList nodeList = xmlDoc.DocumentElement.GetElementsByTagName("appSettings");
                if (nodeList.Count > 0)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        if (node.NodeType != XmlNodeType.Element) continue;

                        // The first child element whose key attribute equals key has its value
                        // overwritten; if there is none, a new add element is appended. Every
                        // appSettings element in the file is handled this way.
                        var el = node.ChildNodes.Cast<XmlNode>().Where(x => x.NodeType == XmlNodeType.Element && x.Attributes["key"].Value == key).FirstOrDefault();
                        if (el == null)
                        {
                            XmlElement father = xmlDoc.CreateElement("add");
                            father.SetAttribute("key", key);
                            father.SetAttribute("value", value);
                            node.AppendChild(father);
                        }
                        else
                        {
                            el.Attributes["value"].Value = value;
                        }
                    }
                }
                // Errors from loading, editing or saving are caught below, logged and shown;
                // nothing is thrown to the caller.
                xmlDoc.Save(configFileInfo.FullName);
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("ConfigUtil", "AddAppSetting", "", ex.Message, ex, "");
                MessageHelper.ShowError(string.Format("添加配置节点{0}错误:{1}", key, ex.Message));
            }

        }

        /// <summary>
        /// Returns null for an absent key. The value comes from ConfigurationManager's loaded
        /// appSettings, so a file change made by AddAppSetting is seen only after that section is
        /// reloaded.
        /// </summary>
        public static string GetAppSettingValue(string key)
        {
            return System.Configuration.ConfigurationManager.AppSettings[key];
        }


        /// <summary>
        /// 设置节点
        /// </summary>
        /// <param name="name"></param>
        /// <param name="address"></param>
        public static void SetClickNodeAttr(string name, string address)
        {
            // Updates the first endpoint with this name; address must be an absolute URI or new
            // Uri throws. Without a match nothing changes, but the save and refresh still run.
            Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var section = cfg.GetSection("system.serviceModel/client") as ClientSection;
            foreach (ChannelEndpointElement endPoint in section.Endpoints)
            {
                if (endPoint.Name == name)
                {
                    endPoint.Address = new Uri(address);
                    break;
                }
            }
            cfg.Save(ConfigurationSaveMode.Modified);
            // RefreshSection makes the next ConfigurationManager read in this process load the
            // saved file instead of its cached copy.
            ConfigurationManager.RefreshSection("system.serviceModel");
        }

        public static string GetClickNodeAttr(string name)
        {
            // Stays empty when no endpoint has this name.
            string addr = string.Empty;
            Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var section = cfg.GetSection("system.serviceModel/client") as ClientSection;
            foreach (ChannelEndpointElement endPoint in section.Endpoints)
            {
                if (endPoint.Name == name)
                {
                    addr = endPoint.Address.ToString();
                    break;
                }
            }
            return addr;
        }

        /// <summary>
        /// 获取wcf地址作为基本地址给api情况使用
        /// </summary>
        /// <returns></returns>
        public static string GetApiBaseAddress()
        {
            string addr = string.Empty;
            Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var section = cfg.GetSection("system.serviceModel/client") as ClientSection;
            foreach (ChannelEndpointElement endPoint in section.Endpoints)
            {
                if (endPoint.Name == "IShopWCFService")
                {
                    addr = endPoint.Address.ToString();
                    break;
                }
            }
            var index = addr.ToLower().IndexOf("/wcf");
            return index >= 0 ? addr.Substring(0, index) : addr;
        }

        public static void SaveUpgradeConfig(string WcfServiceAddress)
        {
            // The Upgrade config is looked for only under the startup folder's parent; if it is
            // absent, the method does nothing.
            var UpgradeFilePath = Path.Combine(new DirectoryInfo(Application.StartupPath).Parent.FullName, "Upgrade", "EllaDex.exe.config");
            if (System.IO.File.Exists(UpgradeFilePath))
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(UpgradeFilePath);

                //读取WCF服务地址
                XmlNodeList nodeList = xmlDoc.DocumentElement.GetElementsByTagName("client");
                // Only the first child of the first client element is checked; if that node is not
                // the upgrade endpoint, the file is left unsaved.
                if (nodeList.Count > 0 && nodeList[0].ChildNodes.Count > 0 && nodeList[0].ChildNodes[0].Name == "endpoint"
                    && nodeList[0].ChildNodes[0].Attributes.GetNamedItem("name").Value == "IWebPosUpgradeWCFService")
                {
                    nodeList[0].ChildNodes[0].Attributes.GetNamedItem("address").Value = WcfServiceAddress;
                    xmlDoc.Save(UpgradeFilePath);
                }
            }
        }
    }
}
