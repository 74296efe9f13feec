/*
 * Copies a folder tree with per-file progress reporting, reads and decrypts a database connection
 * string from an XML config file, and checks whether a directory holds the files expected of two
 * kinds of web application root. The connection path runs GetConnDecryString, then
 * RetrieveConnStringFromConfig, then DecryConnString, which passes the first brace-wrapped segment
 * to DecryptDES, drops any provider clause, reads the password and can strip a "_test" suffix from
 * the database name. The only shared state is the static Keys array, used as the DES IV.
 * CopyFolder passes one ref counter through its recursion, so progress counts files across the
 * whole tree.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace TellaVan.Model
{
    /// <summary>
    /// 提供文件和文件夹复制的方法
    /// </summary>
    public class FileOperUtil
    {
        /// <summary>
        /// 递归复制文件夹
        /// </summary>
        /// <param name="srcFolder"></param>
        /// <param name="targetFolder"></param>
        /// <param name="haveCopiedFilesCount">[in/ref] 已经复制过的文件的数量</param>
        /// <param name="overwrite"></param>
        public static void CopyFolder(string srcFolder, string targetFolder, ref uint haveCopiedFilesCount, uint totalFilesCountToCopy
            , Action<Decimal> actionOnProgressChanged
            , bool overwrite = true)
        {
            // Each recursive call creates its own target level here; CreateDirectory also makes
            // any missing parent folders.
            if(false == Directory.Exists(targetFolder))
            {
                Directory.CreateDirectory(targetFolder);
            }
            string[] fileNames = Directory.GetFiles(srcFolder);
            string tarFileName;
            // Files at this level are copied before recursing, so this folder's files are counted
            // before its subfolders' files.
            foreach (FileInfo fInfo in fileNames.Select(childFile => new FileInfo(childFile)))
            {
                tarFileName = Path.Combine(targetFolder, fInfo.Name);
                // With overwrite false, an existing target is left as it is and not counted, so
                // the reported progress can end below 1.
                if(overwrite || false == File.Exists(tarFileName))
                try
                {
                    // Clears the attributes of the source file, not the target, before copying.
                    fInfo.Attributes = FileAttributes.Normal;
                    fInfo.CopyTo(Path.Combine(targetFolder, fInfo.Name), overwrite);
                    ++haveCopiedFilesCount;
                    if (null != actionOnProgressChanged)
                    {
                        // Progress is the share of files copied so far, e.g. 3 of 4 gives 0.75;
                        // Max(1, total) avoids dividing by zero when total is 0, and Min caps the
                        // value at 1 when more files are copied than the total passed in.
                        Decimal progress = Math.Min(1, (Decimal)haveCopiedFilesCount / (Decimal)Math.Max(1U, totalFilesCountToCopy));
                        actionOnProgressChanged(progress);
                    }
                }
                catch (UnauthorizedAccessException) //跳过只读的文件    
                {
                    // A file that fails to copy is skipped without being counted, and copying goes
                    // on with the next file.
                    continue;
                }
                catch (Exception) //可能该路径设置权限不足，跳过   
                {
                    continue;
                }
            }
            string[] dirs = Directory.GetDirectories(srcFolder);
            foreach (string childDir in dirs)
            {
                // The subfolder name is the text after the last backslash, so the target tree
                // mirrors the source; the same counter, total and callback are passed down.
                CopyFolder(childDir, Path.Combine(targetFolder, childDir.Substring(childDir.LastIndexOf('\\') + 1))
                    , ref haveCopiedFilesCount, totalFilesCountToCopy, actionOnProgressChanged, overwrite);
            }
        }

        /// <summary>
        /// 从XML文件获取连接字符串
        /// </summary>
        /// <param name="configFileFullName"></param>
        /// <returns></returns>
        public static string RetrieveConnStringFromConfig(string configFileFullName)
        {
            XmlDocument xDoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the file
            // references.
            xDoc.XmlResolver = null;
            xDoc.Load(configFileFullName);
            XmlElement xRoot = xDoc.DocumentElement;
            XmlNodeList nodes = xRoot.GetElementsByTagName("appSettings");
            // Only the first appSettings element is read, and its children are scanned in document
            // order.
            var enumNode = nodes.Item(0).GetEnumerator();
            string connectString = "";
            while (enumNode.MoveNext())
            {
                XmlNode xChild = (XmlNode)enumNode.Current;
                // Children not named "add", such as comments, are ignored; the first add whose key
                // is exactly "ConnectionString" wins, and "" is returned if none matches.
                if (xChild.Name == "add")
                {
                    if (xChild.Attributes.GetNamedItem("key").Value == "ConnectionString")
                    {
                        connectString = xChild.Attributes.GetNamedItem("value").Value;
                        break;
                    }
                }
            }
            return connectString;
        }

        /// <summary>
        /// 获取新系统客户端的连接字符串
        /// </summary>
        public static string GetConnDecryString(string configFileFullName, bool isChangeTsetDB = true)
        {
            if (false == File.Exists(configFileFullName))
            {
                // Throwing here tells a missing file apart from a file that has no connection
                // string, which returns "".
                throw new ArgumentException(string.Format("配置文件不存在:{0}", configFileFullName));
            }

            string connectString = RetrieveConnStringFromConfig(configFileFullName);
            return DecryConnString(connectString, isChangeTsetDB);
        }

        /// <summary>
        /// 解密连接字符串中的密码并返回解密后的连接字符串
        /// </summary>
        /// <returns></returns>
        public static string DecryConnString(string connectionString, bool isChangeTsetDB=true)
        {
            if(string.IsNullOrEmpty(connectionString))
            {
                return "";
            }
            // The lazy pattern matches one brace-wrapped run of non-whitespace; the count of 1
            // makes Replace decrypt only the first such segment, and the braces are dropped with
            // it. If DecryptDES fails, the segment becomes "".
            Regex reg = new Regex(@"{[\S]*?}");
            connectionString = reg.Replace(connectionString, m => {
                string str = m.Value;
                string decryptedString = FileOperUtil.DecryptDES(str.TrimStart('{').TrimEnd('}'), "XXXXXXXX");
                return decryptedString;
            }, 1);

            ///解析出连接字符串开始位置到第一个分号的子字符串，也就是provider=sqloledb这种字符串
            int idx= connectionString.ToLower().Replace(" ", "").IndexOf("provider=");            
            // str1 is the text before "provider=" (empty when the string starts with it, the whole
            // string when it is absent); str2 is the text after the semicolon that ends that
            // clause. E.g. "Provider=SQLOLEDB;Data Source=s;pwd=p" gives "" plus "Data
            // Source=s;pwd=p".
            int idx2 = (idx < 0) ? -1 : connectionString.IndexOf(';', idx);
            string str1 = (0==idx)?"":((idx < 0) ? connectionString : connectionString.Substring(0, idx));
            string str2 = (-1 == idx2) ? "" : connectionString.Substring(idx2 + 1);

            //解析pwd或password子字符串
            try
            {
                // Building the SqlConnection parses the remaining keywords; bad syntax or an
                // unknown keyword throws and falls to the catch, which returns str1 + str2.
                using (System.Data.SqlClient.SqlConnection conn1 = new System.Data.SqlClient.SqlConnection(str1 + str2))
                {
                    string pwdSubStr = "";
                    // pwdControlSize is the length of the keyword including "=", so Substring
                    // starts right after it: in "...;pwd=abc;..." the value read is "abc".
                    int pwdControlSize = 4;
                    int pwdIndex = conn1.ConnectionString.ToLower().IndexOf("pwd=");
                    if (pwdIndex < 0)
                    {
                        pwdIndex = conn1.ConnectionString.ToLower().IndexOf("password=");
                        pwdControlSize = 9;
                    }

                    if (pwdIndex < 0)
                    {
                        // This exception is caught below as well, so a string with no password
                        // comes back as str1 + str2.
                        throw new InvalidOperationException("配置字符串中未找到有效的密码配置项，关键字 pwd= 或 password= ");
                    }
                    else
                    {
                        int idx3 = conn1.ConnectionString.IndexOf(';', pwdIndex);
                        if (idx3 < 0)
                        {
                            // When the password is the last item, with no trailing semicolon, its
                            // value runs to the end of the string.
                            idx3 = conn1.ConnectionString.Length;
                        }
                        pwdSubStr = conn1.ConnectionString.Substring(pwdIndex + pwdControlSize, idx3 - pwdIndex - pwdControlSize);
                    }

                    //解析database子字符串
                    string dbSubStr = "";
                    if (isChangeTsetDB)
                    {
                        // The test-name rewrite happens only when isChangeTsetDB is true and the
                        // parsed Database ends with "_test" in any letter case.
                        if (conn1.Database.ToLower().EndsWith("_test", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //解析database子字符串
                            int idxInitCatalog = conn1.ConnectionString.ToLower().IndexOf("initial catalog");
                            int idxDatabase = conn1.ConnectionString.ToLower().IndexOf("database");
                            // "initial catalog" is preferred over "database"; the first "_test" at
                            // or after the chosen keyword is the one removed.
                            int idxDBName = (idxInitCatalog >= 0) ? idxInitCatalog : ((idxDatabase >= 0) ? idxDatabase : -1);

                            if (idxDBName < 0)
                            {
                                throw new InvalidOperationException("配置字符串中未找到有效的数据库配置项，关键字 initial catalog= 或 database= ");
                            }
                            else
                            {
                                int idxTestPost = conn1.ConnectionString.ToLower().IndexOf("_test", idxDBName, StringComparison.CurrentCultureIgnoreCase);
                                if (idxTestPost > 0)
                                {
                                    //解析database子字符串
                                    string str11 = conn1.ConnectionString.Substring(0, idxTestPost);
                                    // Skips the five characters of "_test": "Initial
                                    // Catalog=shop_test;..." becomes "Initial Catalog=shop;...".
                                    // This branch returns without appending ";pwd=".
                                    string str12 = conn1.ConnectionString.Substring(idxTestPost + 5);
                                    dbSubStr = str11 + str12;
                                    //重新构造连接字符串
                                    return dbSubStr;
                                }
                            }
                        }
                    }
                    //重新构造连接字符串
                    return conn1.ConnectionString + ";pwd=" + pwdSubStr;
                }
            }
            catch (Exception ex)
            {
                // Any failure during parsing returns the provider-stripped string, whose first
                // brace segment is already decrypted.
                return str1 + str2;
            }
        }

        /// <summary>
        /// 去除测试库名称的后缀_test
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        private static string TrimTestPostFix(string dbName)
        {
            // Null or empty input is returned as is; "shop_TEST" becomes "shop".
            if (string.IsNullOrEmpty(dbName)) return dbName;
            else if(dbName.ToLower().EndsWith("_test", StringComparison.CurrentCultureIgnoreCase))
                return dbName.Substring(0, dbName.Length - 5);
            else
                return dbName;
        }

        /// <summary>
        /// DES解密字符串
        /// </summary>
        /// <param name="decryptString"></param>
        /// <param name="decryptKey"></param>
        /// <returns></returns>
        public static string DecryptDES(string decryptString, string decryptKey)
        {
            try
            {

                // DES takes an 8-byte key, so decryptKey must encode to 8 UTF-8 bytes or creating
                // the decryptor fails.
                byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey);
                byte[] rgbIV = Keys;
                // The input must be Base64; FlushFinalBlock checks and strips the padding, and the
                // plain bytes are read back as UTF-8.
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());

            }
            catch
            {
                // Any failure, such as bad Base64, a wrong key size or bad padding, yields ""
                // instead of an exception.
                return "";
            }
        }
        /// <summary>
        /// IV shared by every DecryptDES call; DES needs exactly 8 bytes here.
        /// </summary>
        private static byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// 检查指定目录是否是一个有效的Shop WCF服务根目录
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static bool IsValidWcfRootDir(string dir)
        {
            if (false == Directory.Exists(dir))
            {
                return false;
            }
            /*
             * 收银系统WCF服务根目录包含一个Web.config文件，目录树中包含一个ShopWCFService.svc文件
             */
            string[] webConfigFiles = Directory.Exists(dir)?Directory.GetFiles(dir, "Web.config", SearchOption.TopDirectoryOnly):new string[]{};
            // The service file is searched through all subdirectories while Web.config must sit at
            // the top level; each must match exactly once.
            string[] hotReloadCfgFiles = Directory.Exists(dir) ? Directory.GetFiles(dir, "ShopWCFService.svc", SearchOption.AllDirectories):new string[]{};
            return webConfigFiles.Length == 1 && hotReloadCfgFiles.Length == 1;
        }

        /// <summary>
        /// 检查指定目录是否是一个有效的WebShop根目录
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static bool IsValidWebShopRootDir(string dir)
        {
            if (false == Directory.Exists(dir))
            {
                return false;
            }
            /*
             * 收银系统Web Shop根目录包含一个Web.config文件、一个Login.aspx文件和一个Global.asax文件
             */
            string[] webConfigFiles = Directory.Exists(dir) ? Directory.GetFiles(dir, "Web.config", SearchOption.TopDirectoryOnly) : new string[] { };
            string[] logAuxFile = Directory.Exists(dir) ? Directory.GetFiles(dir, "Login.aspx", SearchOption.TopDirectoryOnly) : new string[] { };
            string[] globalAuxFile = Directory.Exists(dir) ? Directory.GetFiles(dir, "Global.asax", SearchOption.TopDirectoryOnly) : new string[] { };
            // All three files must appear exactly once directly in dir; subdirectories are not
            // searched.
            return webConfigFiles.Length == 1 && logAuxFile.Length == 1 && globalAuxFile.Length == 1;
        }
    }
}
