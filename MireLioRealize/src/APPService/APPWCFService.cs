/*
 * Serves a WCF web endpoint for handheld and tablet clients. It answers XML or JSON "Func"
 * requests and streams upgrade packages and uploaded files. GetAPPXML and GetAPPJson first check
 * that the key decrypts to the request's character count, then answer a few config, customer and
 * APK-version queries locally, and pass every other request to APPServ.GetAPPXML. The JSON path
 * converts the request to XML and the reply back to JSON. ChangeDB, GetCityPlatFormWCFConnString,
 * GetConnString and BeginReq resolve a connection string, cache it statically and store a DbOpr in
 * HttpContext.Items for the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Web;
using System.Web.SessionState;
using MireLio.Contract.IAPPService;
using MireLio.Common;
using MireLio.BLL.APP;
using MireLio.BLL.Shop;
using ElleRio.BaseInfo;
using System.Xml;
using ApkUtil;
using System.Configuration;
using MireLio.Contract;
using TellaVan.Model;
using Quanerel.Core;
using ZalvoRa.Core;
using Newtonsoft.Json;
using System.IO.Compression;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.ServiceModel;
using BaseUtil = Quanerel.Core.BaseUtil;

namespace MireLio.Realize.APPService
{
    /// <summary>
    /// Allowing ASP.NET compatibility lets the operations reach HttpContext.Current, its Session
    /// and its Items when the host enables that mode; GetConnString and BeginReq read and write
    /// them.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]  
    public class APPWCFService : IAPPWCFService
    {
        /// <summary>
        /// Passed to StreamUtil.Decrypt for the key parameter of GetAPPXML and GetAPPJson; clients
        /// must encrypt with the same value, otherwise every call ends in status 104.
        /// </summary>
        private const string Passkey = "CHANGEME";

        /// <summary>
        /// 字典，key：城市平台的总部的客户代码，value：总部的数据库连接字符串
        /// </summary>
        static System.Collections.Concurrent.ConcurrentDictionary<string, string> custAndWCFDBConnString;

        /// <summary>
        /// Returns a fixed string whatever is passed in.
        /// </summary>
        public string Test2(MireLio.Contract.IAPPService.Teee tt)
        {
            return "tst123123";
        }
        /// <summary>
        /// Builds a Teee with fixed key and RequestXML values and returns it.
        /// </summary>
        public MireLio.Contract.IAPPService.Teee Test()
        {
            MireLio.Contract.IAPPService.Teee te = new Teee();
            te.key = "123123";
            te.RequestXML = "123fadsf";
            return te;
        }
        /// <summary>
        /// Reply shape with status, msg and data as strings, mirroring the Result element that the
        /// handlers below build by hand.
        /// </summary>
        public class Result
        {
            public string status { get; set; }
            public string msg { get; set; }
            public string data { get; set; }


        }
        /// <summary>
        /// Named group of AndroidSetting name/value pairs.
        /// </summary>
        public class AndroidInfo
        { 
            public string Name { get; set; } 
            public List<AndroidSetting> Settings { get; set; }
        }
        public class AndroidSetting
        { 
            public string Name { get; set; } 
            public string Value { get; set; } 
        }
        /// <summary>
        /// 客户端（包括华为平板客户端，平板客户端，手机客户端）升级
        /// </summary>
        /// <param name="RequestXML"></param>
        /// <param name="CustomerId"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public Stream GetAPPXML(string RequestXML, string CustomerId, string key)
        {
            // Every branch below only sets strOutXML, so one UTF-8 stream is built at the end; any
            // exception, including one from a null RequestXML, lands in the catch as status 101.
            string strOutXML = "";
            try
            {
                string decodeKey = StreamUtil.Decrypt(key, Passkey);

                // The key proves the caller knew the request's length: a 38-character RequestXML
                // is accepted only when key decrypts to the text "38".
                if (RequestXML.Length.ToString() != decodeKey)
                {
                    strOutXML = "<Result><status>104</status><msg>密匙错误！</msg></Result>";
                }
                else if (RequestXML == "<Request><Func>IsCityPlatForm</Func></Request>")//判断只否是城市平台发布，true为城市平台，false为自营产品
                {
                    // CityPlatForm is lowered after VarToStr, so "True" or "TRUE" also selects
                    // status 0; a missing setting gives status 1.
                    if (BaseUtil.VarToStr(ConfigurationManager.AppSettings["CityPlatForm"]).ToLower() == "true")
                    {
                        strOutXML = "<Result><status>0</status><msg>城市平台</msg></Result>";
                    }
                    else
                    {
                        strOutXML = "<Result><status>1</status><msg>非城市平台</msg></Result>";
                    }
                }
                else if (RequestXML == "<Request><Func>IsSAAS</Func></Request>")//判断只否是SAAS模式，true为SAAS模式，false为非SAAS模式
                {
                    // Unlike CityPlatForm, SAAS is compared as stored, so only the exact lowercase
                    // text "true" selects status 0.
                    if (ConfigurationManager.AppSettings["SAAS"] == "true")
                    {
                        strOutXML = "<Result><status>0</status><msg>SAAS 模式</msg></Result>";
                    }
                    else
                    {
                        strOutXML = "<Result><status>1</status><msg>非SAAS 模式</msg></Result>";
                    }
                }
                else if (RequestXML.Length < 100 && RequestXML.IndexOf("<Func>IsExistCustId</Func>") > 0)//判断客户是否存在
                {
                    // Only requests under 100 characters reach here, and the Func marker must sit
                    // after position 0, as it does inside a Request element; custId is found at
                    // any depth through //custId, and malformed XML throws into the 101 catch.
                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(RequestXML);

                    XmlNode xniis = xml.SelectSingleNode("//custId");
                    // No custId element at all is reported as status 130 rather than as an unknown
                    // customer.
                    if (xniis != null)
                    {
                        if (BaseInfoServ.IsExistCustId(xniis.InnerText))
                        {
                            strOutXML = "<Result><status>0</status><msg>该客户存在</msg></Result>";
                        }
                        else
                        {
                            strOutXML = "<Result><status>1</status><msg>该客户不存在</msg></Result>";
                        }
                    }
                    else
                    {
                        strOutXML = "<Result><status>130</status><msg>缺少参数:custId。</msg></Result>";
                    }
                }
                else if (RequestXML.Length < 100 && RequestXML.IndexOf("<Func>GetVersion</Func>") > 0)//获取Android手持的版本信息，根据升级包是否存在判断
                {
                    // The version comes from the APK files themselves. A configured folder that
                    // does not exist makes GetFiles throw, which ends in status 101.
                    if (ConfigurationManager.AppSettings["AndroidposUpgradePackDir"] != null)
                    {
                        string upDir = ConfigurationManager.AppSettings["AndroidposUpgradePackDir"];
                        DirectoryInfo dir = new DirectoryInfo(upDir);
                        // GetFiles returns every file in the folder, not only APKs, in no
                        // guaranteed order.
                        FileInfo[] files = dir.GetFiles();
                        if (files.Length == 0)
                        {
                            strOutXML = "<Result><status>8</status><msg>不存在升级包。</msg></Result>";
                        }
                        else if (files.Length >= 1)
                        {
                            if (files.Length == 1)
                            {
                                Reader upfile = new Reader();
                                ApkInfo appinfo = upfile.GetApkInfo(files[0].FullName);
                                // With one file the dotted code is returned as text with dots
                                // removed, so "2.0.1" becomes "201", without checking that it is
                                // numeric.
                                string versioncode = appinfo.VersionCode.Replace(".", "");
                                strOutXML = "<Result><status>0</status><msg>OK</msg><data>" + versioncode.ToString() + "</data></Result>";
                            }
                            else
                            {
                                // With several files each dotless code is parsed and the largest
                                // kept: "2.0.1" gives 201 and "1.9.9" gives 199, so 201 is
                                // returned. Codes that do not parse count as 0, and if none exceed
                                // 0 the reply is status 7.
                                Reader upfile = new Reader();
                                int MAXVERSION = 0;
                                for (int i = 0; i < files.Length; i++)
                                {
                                    ApkInfo appinfo = upfile.GetApkInfo(files[i].FullName);
                                   int tmp = 0;
                                   int.TryParse(appinfo.VersionCode.Replace(".", ""),out tmp);
                                   if (MAXVERSION < tmp)
                                   {
                                       MAXVERSION = tmp;
                                   }
                                }
                                if (MAXVERSION > 0)
                                    strOutXML = "<Result><status>0</status><msg>OK</msg><data>" + MAXVERSION.ToString() + "</data></Result>";
                                else
                                    strOutXML = "<Result><status>7</status><msg>获取升级包失败。</msg></Result>";
                            }
                        }

                    }
                    else
                    {
                        strOutXML = "<Result><status>9</status><msg>配置文件不存在AndroidposUpgradePackDir节点。</msg></Result>";
                    }
                }
                else if (RequestXML == "<Request><Func>GetSocketServerPost</Func></Request>")//获取Socket端口
                {
                    // The port is the text after the last colon of WebSocketServerIpAddress, so
                    // "host:8181" gives 8181. A missing setting throws inside the inner try, and a
                    // value with no colon is parsed whole; both leave 0 and give status 1.
                    int portnumber = 0;
                    try
                    {
                        string path = ConfigurationManager.AppSettings["WebSocketServerIpAddress"].ToString();
                        int.TryParse(path.Substring(path.LastIndexOf(":") + 1, path.Length - path.LastIndexOf(":") - 1), out portnumber);
                    }
                    catch (Exception)
                    {
                    }
                    if (portnumber > 0)
                    {
                        strOutXML = "<Result><status>0</status><msg>OK</msg><data>" + portnumber.ToString() + "</data></Result>";
                    }
                    else
                    {
                        strOutXML = "<Result><status>1</status><msg>获取端口失败</msg></Result>";
                    }
                }
                else
                {
                        // The checks above compare exact text, so any other request, including a
                        // fixed one with extra whitespace or attributes, goes to APPServ with the
                        // caller's CustomerId, and its XML is returned unchanged.
                        strOutXML =  APPServ.GetAPPXML(RequestXML, CustomerId);
                }
            }
            catch (Exception ex)
            {
                // Status 101 covers decryption, XML parsing, file reading and APPServ failures
                // alike, with only the exception message to tell them apart.
                strOutXML = "<Result><status>101</status><msg>" + ex.Message + "</msg></Result>";
            }
            // The content type is set after the try, so success and error replies are both
            // labelled UTF-8 XML; WebOperationContext.Current must exist, so this runs only inside
            // a WCF web request.
            WebOperationContext.Current.OutgoingResponse.ContentType = "application/xml; charset=utf-8";
            
           return   new MemoryStream(Encoding.UTF8.GetBytes(strOutXML));
        }

        public string GetGZIPXML(string RequestXML, string CustomerId, string key)
        {
            return "Compress(GetAPPXML(RequestXML,CustomerId, key))";
        }

        public Stream GetAPPJson(string RequestJson, string CustomerId, string key)
        {
            // Uses the same dispatch as GetAPPXML, but the request is converted to XML with
            // Json.NET so the same exact-text checks apply, and every reply is JSON with
            // string-valued status fields.
            string RequestXML = "";
            string strOutXML = "";
            string outJsonStr = "";
            try
            {

                string decodeKey = StreamUtil.Decrypt(key, Passkey);

                // The length check counts the raw JSON characters, not those of the XML it
                // becomes.
                if (RequestJson.Length.ToString() != decodeKey)
                {
                    outJsonStr = "{\"Result\":{\"status\":\"104\",\"msg\":\"密匙错误！\"}}";
                }
                else
                {
                    // DeserializeXmlNode needs a single root property, so
                    // {"Request":{"Func":"IsSAAS"}} becomes
                    // <Request><Func>IsSAAS</Func></Request>. JSON with several top-level
                    // properties throws and ends in status 101.
                    XmlDocument xml = JsonConvert.DeserializeXmlNode(RequestJson);
                    RequestXML = xml.OuterXml;
                    if (RequestXML == "<Request><Func>IsSAAS</Func></Request>")
                    {
                        if (ConfigurationManager.AppSettings["SAAS"] == "true")
                        {
                            outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"SAAS 模式\"}}";
                        }
                        else
                        {
                            outJsonStr = "{\"Result\":{\"status\":\"1\",\"msg\":\"非SAAS 模式\"}}";
                        }
                    }
                    else if (RequestXML == "<Request><Func>IsCityPlatForm</Func></Request>")
                    {
                        if (BaseUtil.VarToStr(ConfigurationManager.AppSettings["CityPlatForm"]).ToLower() == "true")
                        {
                            outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"城市平台\"}}";
                        }
                        else
                        {
                            outJsonStr = "{\"Result\":{\"status\":\"1\",\"msg\":\"非城市平台\"}}";
                        }
                    }
                    else if (RequestXML.Length < 100 && RequestXML.IndexOf("<Func>IsExistCustId</Func>") > 0)
                    {
                        XmlDocument xml_1 = new XmlDocument();
                        xml_1.LoadXml(RequestXML);

                        XmlNode xniis = xml_1.SelectSingleNode("//custId");
                        if (xniis != null)
                        {
                            if (BaseInfoServ.IsExistCustId(xniis.InnerText))
                            {
                                outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"该客户存在。\"}}";
                            }
                            else
                            {
                                outJsonStr = "{\"Result\":{\"status\":\"1\",\"msg\":\"该客户不存在。\"}}";
                            }
                        }
                        else
                        {
                            outJsonStr = "{\"Result\":{\"status\":\"130\",\"msg\":\"缺少参数:custId。\"}}";
                        }
                    }
                    else if (RequestXML.Length < 100 && RequestXML.IndexOf("<Func>GetVersion</Func>") > 0)//获取Android手持的版本
                    {
                        // Same upgrade-folder logic as the XML handler, but the version is sent as
                        // a JSON string in data.
                        if (ConfigurationManager.AppSettings["AndroidposUpgradePackDir"] != null)
                        {
                            string upDir = ConfigurationManager.AppSettings["AndroidposUpgradePackDir"];
                            DirectoryInfo dir = new DirectoryInfo(upDir);
                            FileInfo[] files = dir.GetFiles();
                            if (files.Length == 0)
                            {
                                outJsonStr = "{\"Result\":{\"status\":\"8\",\"msg\":\"不存在升级包。\"}}";
                            }
                            else if (files.Length >= 1)
                            {
                                if (files.Length == 1)
                                {
                                    Reader upfile = new Reader();
                                    ApkInfo appinfo = upfile.GetApkInfo(files[0].FullName);
                                    string versioncode = appinfo.VersionCode.Replace(".", "");
                                    outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"OK\",\"data\":\"" + versioncode.ToString() + "\"}}";
                                }
                                else
                                {
                                    Reader upfile = new Reader();
                                    int MAXVERSION = 0;
                                    for (int i = 0; i < files.Length; i++)
                                    {
                                        ApkInfo appinfo = upfile.GetApkInfo(files[i].FullName);
                                        int tmp = 0;
                                        int.TryParse(appinfo.VersionCode.Replace(".", ""), out tmp);
                                        if (MAXVERSION < tmp)
                                        {
                                            MAXVERSION = tmp;
                                        }
                                    }
                                    if (MAXVERSION > 0)
                                        outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"OK\",\"data\":\"" + MAXVERSION.ToString() + "\"}}";
                                    else
                                        outJsonStr = "{\"Result\":{\"status\":\"7\",\"msg\":\"获取升级包失败。\"}}";
                                }
                            }

                        }
                        else
                        {
                            outJsonStr = "{\"Result\":{\"status\":\"9\",\"msg\":\"配置文件不存在AndroidposUpgradePackDir节点。\"}}";
                        }
                    }
                    else if (RequestXML == "<Request><Func>GetSocketServerPost</Func></Request>")
                    {
                        // Port comes from the text after the last colon, as in GetAPPXML; any
                        // failure leaves 0 and gives status 1.
                        int portnumber = 0;
                        try
                        {
                            string path = ConfigurationManager.AppSettings["WebSocketServerIpAddress"].ToString();
                            int.TryParse(path.Substring(path.LastIndexOf(":") + 1, path.Length - path.LastIndexOf(":") - 1), out portnumber);
                        }
                        catch (Exception)
                        {
                        }
                        if (portnumber > 0)
                        {
                            outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"OK\",\"data\":\"" + portnumber.ToString() + "\"}}";
                        }
                        else
                        {
                            outJsonStr = "{\"Result\":{\"status\":\"1\",\"msg\":\"获取端口失败\"}}";
                        }
                    }
                    else
                    {
                            // APPServ's reply must be well-formed XML because it is reloaded here.
                            // Json.NET writes a lone repeated element as an object, so where a
                            // table holds exactly one row an empty row is appended to force an
                            // array. Json.NET writes that empty element as null, which the Replace
                            // below removes.
                            strOutXML = APPServ.GetAPPXML(RequestXML, CustomerId);
                            XmlDocument xml_1 = new XmlDocument();
                            xml_1.LoadXml(strOutXML);
                            // When table holds one row, table_1 to table_3 are each padded too if
                            // they hold one row. Otherwise only the first of table_1, table_2 and
                            // table_3 that holds exactly one row is padded, and the rest keep
                            // object form.
                            if (xml_1.SelectNodes("//table/row").Count == 1)
                            {
                                XmlNode xnData = xml_1.SelectSingleNode("//table");
                                xnData.AppendChild(xml_1.CreateNode(XmlNodeType.Element, "row", ""));
                                if (xml_1.SelectNodes("//table_1/row").Count == 1)
                                {
                                    XmlNode xnData_1 = xml_1.SelectSingleNode("//table_1");
                                    xnData_1.AppendChild(xml_1.CreateNode(XmlNodeType.Element, "row", ""));
                                }
                                if (xml_1.SelectNodes("//table_2/row").Count == 1)
                                {
                                    XmlNode xnData_2 = xml_1.SelectSingleNode("//table_2");
                                    xnData_2.AppendChild(xml_1.CreateNode(XmlNodeType.Element, "row", ""));
                                }
                                if (xml_1.SelectNodes("//table_3/row").Count == 1)
                                {
                                    XmlNode xnData_3 = xml_1.SelectSingleNode("//table_3");
                                    xnData_3.AppendChild(xml_1.CreateNode(XmlNodeType.Element, "row", ""));
                                }
                                // Worked example: without padding Json.NET gives "row":{"Id":"A"};
                                // with it, "row":[{"Id":"A"},null], and the Replace leaves
                                // "row":[{"Id":"A"}].
                                outJsonStr = JsonConvert.SerializeXmlNode(xml_1).Replace(",null]", "]");
                            }
                            else if (xml_1.SelectNodes("//table_1/row").Count == 1)
                            {
                                XmlNode xnData_1 = xml_1.SelectSingleNode("//table_1");
                                xnData_1.AppendChild(xml_1.CreateNode(XmlNodeType.Element, "row", ""));
                                outJsonStr = JsonConvert.SerializeXmlNode(xml_1).Replace(",null]", "]");
                            }
                            else if (xml_1.SelectNodes("//table_2/row").Count == 1)
                            {
                                XmlNode xnData_1 = xml_1.SelectSingleNode("//table_2");
                                xnData_1.AppendChild(xml_1.CreateNode(XmlNodeType.Element, "row", ""));
                                outJsonStr = JsonConvert.SerializeXmlNode(xml_1).Replace(",null]", "]");
                            }
                            else if (xml_1.SelectNodes("//table_3/row").Count == 1)
                            {
                                XmlNode xnData_1 = xml_1.SelectSingleNode("//table_3");
                                xnData_1.AppendChild(xml_1.CreateNode(XmlNodeType.Element, "row", ""));
                                outJsonStr = JsonConvert.SerializeXmlNode(xml_1).Replace(",null]", "]");
                            }
                            else
                            {
                                // No table here holds exactly one row, so no padding or trimming
                                // is applied.
                                outJsonStr = JsonConvert.SerializeXmlNode(xml_1);
                            }
                    }
                }

            }
            catch (Exception ex)
            {
                // Json.NET parse errors begin with "Unexpected character encountered" and are
                // reported as 102. Other messages have double quotes turned into single ones so
                // the hand-built JSON stays well formed.
                if (ex.Message.IndexOf("Unexpected character encountered") == 0)
                {
                    outJsonStr = "{\"Result\":{\"status\":\"102\",\"msg\":\"Json格式解析错误。\"}}";
                }
                else
                {
                    outJsonStr = "{\"Result\":{\"status\":\"101\",\"msg\":\"" + ex.Message.Replace("\"", "'") + "\"}}";
                }
            }
            // Set after the try, so success and error replies are both labelled UTF-8 JSON.
            WebOperationContext.Current.OutgoingResponse.ContentType = "application/json; charset=utf-8";
             return new MemoryStream(Encoding.UTF8.GetBytes(outJsonStr));
        }

        public bool UpLoad(Stream stream, string fileName)
        {
            // Copies the uploaded stream into the site's Log folder under fileName, replacing any
            // existing file. Any failure, including a name refused by GetPathInFolder, writes a
            // log entry and returns false.
            string path = "";

            try
            {
                // MapPath("~/") is the site root, so files land in its Log subfolder, which must
                // already exist because FileStream does not create folders.
                path = System.Web.Hosting.HostingEnvironment.MapPath("~/") + "Log\\";
                const int buffersize = 1024;
                byte[] buffer = new byte[buffersize];
                using (FileStream fileStream = new FileStream(GetPathInFolder(path, fileName), FileMode.Create, FileAccess.Write))
                {

                    int bytesRead = 0;
                    // A read may return fewer bytes than the buffer and returns 0 only at end of
                    // stream, so exactly bytesRead bytes are written each pass.
                    while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        fileStream.Write(buffer, 0, bytesRead);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MireLio.Common.LogProvider.WriterLog(typeof(APPWCFService), "UpLoad", "文件路径：" + path + fileName, ex.Message, ex.StackTrace);
                return false;
            }

        }
        public string UpLoadFileInfo(CustomFileInfo fileInfo)
        {
            // Writes one chunk of a multi-part upload: SendByte goes into Log\Name at OffSet, and
            // the file is opened without truncation so earlier chunks stay.
            string path = "";
            try
            {
                path = System.Web.Hosting.HostingEnvironment.MapPath("~/") + "Log\\";
                FileStream fileStream = new FileStream(GetPathInFolder(path, fileInfo.Name), FileMode.OpenOrCreate);
                long offSet = fileInfo.OffSet;
                BinaryWriter writer = new BinaryWriter(fileStream, Encoding.UTF8);
                // The offset is cast to int, so the seek position is limited to the int range.
                writer.Seek((int)offSet, SeekOrigin.Begin);
                writer.Write(fileInfo.SendByte);

                // OffSet becomes the file's total length so the next chunk follows on; writing
                // 4096 bytes at 0 into a new file leaves OffSet at 4096. SendByte is then cleared.
                fileInfo.OffSet = fileStream.Length;
                fileInfo.SendByte = null;

                // Closing the writer also closes fileStream, so the second Close has nothing left
                // to do.
                writer.Close();
                fileStream.Close();
            }
            catch (Exception ex)
            {
                MireLio.Common.LogProvider.WriterLog(typeof(APPWCFService), "UpLoadFileInfo", "文件路径：" + path + fileInfo.Name, ex.Message, ex.StackTrace);
            }
            // Returns the Log folder path, not the file path, whether or not the write succeeded;
            // it is empty when the exception came before path was set.
            return path;
        }

        private static string GetPathInFolder(string folder, string fileName)
        {
            // Resolves fileName against folder and refuses anything that lands outside it or on
            // the folder itself. Names such as "..\web.config", or an absolute path elsewhere,
            // which Path.Combine returns unchanged, throw UnauthorizedAccessException.
            string baseDir = Path.GetFullPath(folder);
            // The trailing separator stops a sibling folder such as Log2 from passing a prefix
            // test meant for Log.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
            // The prefix test ignores case, as Windows paths do. Equal length means fileName was
            // empty or resolved to the folder itself.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || fullPath.Length == baseDir.Length)
            {
                throw new UnauthorizedAccessException("文件名无效：" + fileName);
            }
            return fullPath;
        }

        public string yyceshi()
        {
            // Runs the GetAPPJson dispatch on built-in strings instead of parameters and returns
            // the JSON text rather than a stream. With the values set here neither JSON comparison
            // matches and RequestXML asks for GetVersion, so the upgrade-folder branch produces
            // the result.
            string RequestXML = "<Request><Func>GetVersion</Func><custId>0105</custId></Request>";
            string strOutXML = "";
            string outJsonStr = "{\"Request\":{\"Func\":\"GetRetailBranch\"}}";
            
            try
            {

                
                // The first two checks compare outJsonStr as raw JSON text; the later ones compare
                // RequestXML.
                if (outJsonStr == "{\"Request\":{\"Func\":\"IsSAAS\"}}")
                {
                    if (ConfigurationManager.AppSettings["SAAS"] == "true")
                    {
                        outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"SAAS 模式\"}}";
                    }
                    else
                    {
                        outJsonStr = "{\"Result\":{\"status\":\"1\",\"msg\":\"非SAAS 模式\"}}";
                    }
                }
                else if (outJsonStr == "{\"Request\":{\"Func\":\"GetSocketServerPost\"}}")
                {
                    int portnumber = 0;
                    try
                    {
                        string path = ConfigurationManager.AppSettings["WebSocketServerIpAddress"].ToString();
                        int.TryParse(path.Substring(path.LastIndexOf(":") + 1, path.Length - path.LastIndexOf(":") - 1), out portnumber);
                    }
                    catch (Exception)
                    {
                    }
                    if (portnumber > 0)
                    {
                        outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"OK\",\"data\":\"" + portnumber.ToString() + "\"}}";
                    }
                    else
                    {
                        outJsonStr = "{\"Result\":{\"status\":\"1\",\"msg\":\"获取端口失败\"}}";
                    }
                }
                else if (RequestXML == "<Request><Func>IsCityPlatForm</Func></Request>")
                {
                    if (BaseUtil.VarToStr(ConfigurationManager.AppSettings["CityPlatForm"]).ToLower() == "true")
                    {
                        outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"城市平台\"}}";
                    }
                    else
                    {
                        outJsonStr = "{\"Result\":{\"status\":\"1\",\"msg\":\"非城市平台\"}}";
                    }
                }
                
                else if (RequestXML.Length < 100 && RequestXML.IndexOf("<Func>IsExistCustId</Func>") > 0)
                {
                    XmlDocument xml_1 = new XmlDocument();
                    xml_1.LoadXml(RequestXML);

                    XmlNode xniis = xml_1.SelectSingleNode("//custId");
                    if (xniis != null)
                    {
                        if (BaseInfoServ.IsExistCustId(xniis.InnerText))
                        {
                            outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"该客户存在。\"}}";
                        }
                        else
                        {
                            outJsonStr = "{\"Result\":{\"status\":\"1\",\"msg\":\"该客户不存在。\"}}";
                        }
                    }
                    else
                    {
                        outJsonStr = "{\"Result\":{\"status\":\"130\",\"msg\":\"缺少参数:custId。\"}}";
                    }
                }
                else if (RequestXML.Length < 100 && RequestXML.IndexOf("<Func>GetVersion</Func>") > 0)
                {
                    if (ConfigurationManager.AppSettings["AndroidposUpgradePackDir"] != null)
                    {
                        string upDir = ConfigurationManager.AppSettings["AndroidposUpgradePackDir"];
                        DirectoryInfo dir = new DirectoryInfo(upDir);
                        FileInfo[] files = dir.GetFiles();
                        if (files.Length == 0)
                        {
                            outJsonStr = "{\"Result\":{\"status\":\"8\",\"msg\":\"不存在升级包。\"}}";
                        }
                        else if (files.Length >= 1)
                        {
                            if (files.Length == 1)
                            {
                                Reader upfile = new Reader();
                                ApkInfo appinfo = upfile.GetApkInfo(files[0].FullName);
                                string versioncode = appinfo.VersionCode.Replace(".", "");
                                outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"OK\",\"data\":\"" + versioncode.ToString() + "\"}}";
                            }
                            else
                            {
                                Reader upfile = new Reader();
                                int MAXVERSION = 0;
                                for (int i = 0; i < files.Length; i++)
                                {
                                    ApkInfo appinfo = upfile.GetApkInfo(files[i].FullName);
                                    int tmp = 0;
                                    int.TryParse(appinfo.VersionCode.Replace(".", ""), out tmp);
                                    if (MAXVERSION < tmp)
                                    {
                                        MAXVERSION = tmp;
                                    }
                                }
                                if (MAXVERSION > 0)
                                    outJsonStr = "{\"Result\":{\"status\":\"0\",\"msg\":\"OK\",\"data\":\"" + MAXVERSION.ToString() + "\"}}";
                                else
                                    outJsonStr = "{\"Result\":{\"status\":\"7\",\"msg\":\"获取升级包失败。\"}}";
                            }
                        }
                    }
                    else
                    {
                        outJsonStr = "{\"Result\":{\"status\":\"9\",\"msg\":\"配置文件不存在AndroidposUpgradePackDir节点。\"}}";
                    }
                }
                else
                {
                    // Fixed XML with one row in table and one in table_1, so the padding below
                    // applies to both.
                    string str1 = "<Result><status>0</status><msg>OK</msg><MaxFlowId>68</MaxFlowId><table><row><Id>PX00011704270009</Id><BranchId> </BranchId><AffixAmt>0.00</AffixAmt><ApproveDate>2017-04-27T09:30:17.190</ApproveDate><ApproveFlag>1</ApproveFlag><ApproveOper>9001</ApproveOper><BeginDate>2017-04-27T00:00:00</BeginDate><BeginTime>0000</BeginTime><BranchFlag>0</BranchFlag><Discount>0.0000</Discount><EffectFlag>0</EffectFlag><EndDate>2017-04-27T00:00:00</EndDate><EndTime>2359</EndTime><FoldedFlag>0</FoldedFlag><MultiplicateFlag>0</MultiplicateFlag><OperBranchId>00</OperBranchId><OperDate>2017-04-27T09:30:11.600</OperDate><OperId>9001</OperId><PeriodFlag>0</PeriodFlag><PresentFlag>0</PresentFlag><ProfitAmt>0.00</ProfitAmt><ProfitType>0</ProfitType><PromotionAmtFlag>0</PromotionAmtFlag><PromotionFlag>0</PromotionFlag><PromotionWay>0</PromotionWay><ShresholdAmt>0.00</ShresholdAmt><SuitePrice>0.00</SuitePrice><Type>PX</Type><VipClsId> </VipClsId><VipDiscountFlag>0</VipDiscountFlag><WeekdayFlag>0</WeekdayFlag><WeekdayStr>1111111</WeekdayStr><WholeFlag>1</WholeFlag><Memo /><PromotionModel>2</PromotionModel><GiftValidDays>0</GiftValidDays><PromotionFun>7</PromotionFun></row></table><table_1><row><SheetId>PX00011704270009</SheetId><ItemId>A30002</ItemId><ApportionPrice>0.00</ApportionPrice><BrandId /><Discount>0.0000</Discount><EffectFlag>0</EffectFlag><Flag>1</Flag><FlowId>10</FlowId><ItemClsId /><OverAlllimitQty>0.000</OverAlllimitQty><PromotionFlag>0</PromotionFlag><PromotionPrice>53.00</PromotionPrice><ReferPurchasePrice>0.00</ReferPurchasePrice><ReferReatailPrice>0.00</ReferReatailPrice><Sequence>0</Sequence><ThresholdQty>3.000</ThresholdQty><limitQty>0.000</limitQty></row></table_1></Result>";
                    XmlDocument xml_1 = new XmlDocument();
                    xml_1.LoadXml(str1);
                    if (xml_1.SelectNodes("//table/row").Count == 1)
                    {
                        XmlNode xnData = xml_1.SelectSingleNode("//table");
                        xnData.AppendChild(xml_1.CreateNode(XmlNodeType.Element, "row", ""));
                        if (xml_1.SelectNodes("//table_1/row").Count == 1)
                        {
                            XmlNode xnData_1 = xml_1.SelectSingleNode("//table_1");
                            xnData_1.AppendChild(xml_1.CreateNode(XmlNodeType.Element, "row", ""));
                        }
                        outJsonStr = JsonConvert.SerializeXmlNode(xml_1).Replace(",null]", "]");
                    }
                    else
                    {
                        outJsonStr = JsonConvert.SerializeXmlNode(xml_1);
                    }
                    outJsonStr = JsonConvert.SerializeXmlNode(xml_1);
                }

            }
            catch (Exception ex)
            {
                // Same error mapping as GetAPPJson: 102 for Json.NET parse messages, 101 with
                // quotes swapped for anything else.
                if (ex.Message.IndexOf("Unexpected character encountered") == 0)
                {
                    outJsonStr = "{\"Result\":{\"status\":\"102\",\"msg\":\"Json格式解析错误。\"}}";
                }
                else
                {
                    outJsonStr = "{\"Result\":{\"status\":\"101\",\"msg\":\"" + ex.Message.Replace("\"", "'") + "\"}}";
                }
            }
            return outJsonStr;
        }

        public Stream GetInfo(string RequestStr)
        {
            // Only "GetAndroidAPK" yields a stream: the highest-versioned file in the upgrade
            // folder, opened for reading. Any other request, a missing setting, an empty folder or
            // any exception returns null with an empty attachment name.
            FileStream fs = null;
            string filename = "";
            try
            {
                if (RequestStr == "GetAndroidAPK")
                {
                    if (ConfigurationManager.AppSettings["AndroidposUpgradePackDir"] != null)
                    {
                        string upDir = ConfigurationManager.AppSettings["AndroidposUpgradePackDir"];
                        DirectoryInfo dir = new DirectoryInfo(upDir);
                        FileInfo[] files = dir.GetFiles();
                        if (files.Length > 0)
                        {
                            if (files.Length == 1)
                            {
                                // A single file is sent without reading its version.
                                fs = File.OpenRead(files[0].FullName);
                                filename = files[0].Name;
                            }
                            else
                            {
                                ApkUtil.Reader upfile = new ApkUtil.Reader();
                                int MAXVERSION = 0;
                                // maxindex stays -1 when no version code parses above 0, so
                                // nothing is opened. On ties the earliest file in GetFiles order
                                // wins, because only a strictly larger value replaces it.
                                int maxindex = -1;
                                for (int i = 0; i < files.Length; i++)
                                {
                                    ApkUtil.ApkInfo appinfo = upfile.GetApkInfo(files[i].FullName);
                                    int tmp = 0;
                                    int.TryParse(appinfo.VersionCode.Replace(".", ""), out tmp);
                                    if (MAXVERSION < tmp)
                                    {
                                        MAXVERSION = tmp;
                                        maxindex = i;
                                    }
                                }
                                if (maxindex >= 0)
                                {
                                    fs = File.OpenRead(files[maxindex].FullName);
                                    filename = files[maxindex].Name;
                                }
                            }

                        }
                    }


                }
            }
            catch (Exception)
            {
                fs = null;
                filename = "";
            }
            // The header is set even when fs is null, and then carries an empty filename.
            WebOperationContext.Current.OutgoingResponse.Headers.Set("content-disposition", "attachment;filename=" + filename);
            return fs;
        }

        /// <summary>
        /// 创建城市平台新增销售单的DbOpr
        /// </summary>
        /// <param name="CustomerId">城市平台总部的客户代码</param>
        /// <returns></returns>
        public bool ChangeDB(string CustomerId)
        {
            // Resolves the connection string for CustomerId and registers a DbOpr for it in the
            // current request. The lookup runs outside the try, so its exceptions reach the
            // caller. BeginReq swallows its own DbOpr errors, so false comes only from failures
            // before that inner try, such as in GetConnString.
            string custDbName = "";
            if (!string.IsNullOrEmpty(CustomerId))
            {
                custDbName = GetCityPlatFormWCFConnString(CustomerId);
            }
            try
            {
                BeginReq(custDbName, CustomerId);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取城市平台客户的WCF数据库连接字符串
        /// </summary>
        /// <param name="custId">客户代码</param>
        /// <returns></returns>
        public static string GetCityPlatFormWCFConnString(string custId)
        {
            // Returns "" unless ConnectionString is set and CityPlatForm is "true" in any letter
            // case. The setting is decrypted with DecryConnString(…, true) and returned as is when
            // custId is empty.
            string connStr = System.Configuration.ConfigurationManager.AppSettings["ConnectionString"];
            bool isCityPlatFormService = BaseUtil.VarToStr(ConfigurationManager.AppSettings["CityPlatForm"]).ToLower() == "true";
            if (StrUtil.IsEmpty(connStr) || !isCityPlatFormService)
            {
                return "";
            }
            string encryConnStr = TellaVan.Model.FileOperUtil.DecryConnString(connStr, true);
            if (string.IsNullOrEmpty(custId)) return encryConnStr;
            // The static cache is created on first use and lives for the application domain.
            // Entries are only added, never removed or refreshed, so a changed CustomerDb row is
            // seen only after a restart.
            if (custAndWCFDBConnString == null)
            {
                custAndWCFDBConnString = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
            }
            if (custAndWCFDBConnString.ContainsKey(custId))
            {
                return custAndWCFDBConnString[custId];
            }

            // Reads the customer's ServerLinkStr from CustomerDb in the headquarters database
            // through a parameterised query, opening and closing the connection here.
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(encryConnStr);
            string strSql = "select ServerLinkStr from CustomerDb where custId=@custId";
            conn.Open();
            System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand();
            cmd.CommandText = strSql;
            cmd.Parameters.AddWithValue("@custId", custId);
            string wcfConnString = BaseUtil.VarToStr(cmd.ExecuteScalar());
            // SqlConnection does not accept the OLE DB Provider keyword, so that prefix is removed
            // before the string is cached and returned.
            wcfConnString = wcfConnString.Replace("Provider=SQLOLEDB.1;", "");
            conn.Close();
            // Whatever was read, including the value produced for a missing row, is cached; if two
            // requests race, TryAdd keeps the first value.
            custAndWCFDBConnString.TryAdd(custId, wcfConnString);

            return wcfConnString;
        }

        /// <summary>
        /// 获取连接字符串
        /// </summary>
        /// <param name="isChangeTsetDB">是否改变数据库名改为正式库</param>
        /// <returns></returns>
        public static string GetConnString(bool isChangeTsetDB=true)
        {
            // Swaps the session's CUST_DB_NAME into the configured connection string, using ""
            // when there is no HttpContext or session, then decrypts with the isChangeTsetDB flag.
            // Returns "" when ConnectionString is not configured.
            string connStr = System.Configuration.ConfigurationManager.AppSettings["ConnectionString"];
            if (StrUtil.IsEmpty(connStr))
            {
                return "";
            }
            HttpContext curContext = HttpContext.Current;
            string custDbName = BaseUtil.VarToStr((curContext == null || curContext.Session == null) ? "" : curContext.Session["CUST_DB_NAME"]);
            string newConnStr = BaseUtil.ReplaceDbNameInConnStr(connStr, custDbName);
            return ZalvoRa.Core.FileOperUtil.DecryConnString(newConnStr, isChangeTsetDB);
        }

        /// <summary>
        /// 建立请求
        /// </summary>
        /// <param name="custDbName"></param>
        /// <param name="CustomerId"></param>
        public static void BeginReq(string custDbName = "", string CustomerId = "")
        {
            // Stores a DbOpr in HttpContext.Current.Items, which lasts only for the current
            // request. With an empty CustomerId it goes under "DbOpr", built from the session
            // connection string with custDbName as the database name. Otherwise it goes under
            // CustomerId, built directly from custDbName, which ChangeDB fills with a full
            // connection string. Failures here leave Items unchanged.
            string connStr = GetConnString(false);
            string kind = System.Configuration.ConfigurationSettings.AppSettings["Kind"];
            try
            {
                if (CustomerId == "")
                {
                    string newConnStr = BaseUtil.ReplaceDbNameInConnStr(connStr, custDbName);
                    HttpContext.Current.Items["DbOpr"] = new DbOpr(newConnStr, kind);
                }
                else
                {
                    HttpContext.Current.Items[CustomerId] = new DbOpr(custDbName, kind);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 压缩
        /// </summary>
        /// <param name="inputBytes"></param>
        /// <returns></returns>
        public byte[] Compress(byte[] inputBytes)
        {
            // leaveOpen true keeps outStream readable after the GZip stream is disposed. That
            // disposal, finished before ToArray, is what writes the final GZip block and footer.
            using (var outStream = new MemoryStream())
            {
                using (var zipStream = new GZipStream(outStream, CompressionMode.Compress, true))
                    zipStream.Write(inputBytes, 0, inputBytes.Length);
                return outStream.ToArray();
            }
        }

        /// <summary>
        /// 解压
        /// </summary>
        /// <param name="inputBytes"></param>
        /// <returns></returns>
        public byte[] Decompress(byte[] inputBytes)
        {
            // Reads the whole GZip payload into memory; input that is not GZip data throws
            // InvalidDataException.
            using (var inputStream = new MemoryStream(inputBytes))
            using (var outputStream = new MemoryStream())
            using (var zipStream = new GZipStream(inputStream, CompressionMode.Decompress))
            {
                zipStream.CopyTo(outputStream);
                return outputStream.ToArray();
            }
        }


        /// <summary>
        /// 压缩
        /// </summary>
        public string Compress(string input)
        {
            // Encodes the text with Encoding.Default, the machine's default code page, then
            // compresses it and Base64-encodes the bytes. Decompress(string) reverses each step
            // and must run under the same default encoding to restore the text.
            var inputBytes = Encoding.Default.GetBytes(input);
            var outputBytes = Compress(inputBytes);
            return Convert.ToBase64String(outputBytes);
        }
        /// <summary>
        /// 解压
        /// </summary>
        public string Decompress(string input)
        {
            // Invalid Base64 throws FormatException before any decompression starts.
            var inputBytes = Convert.FromBase64String(input);
            var outputBytes = Decompress(inputBytes);
            return Encoding.Default.GetString(outputBytes);
        }
    }
}
