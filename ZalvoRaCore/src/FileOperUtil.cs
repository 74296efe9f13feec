/*
 * Rewrites a configured SQL Server connection string into a usable one. It decrypts the first
 * brace-enclosed segment, cuts out a provider= entry and lets SqlConnection parse the rest. It
 * then optionally strips a _test suffix from the database name and appends
 * MultipleActiveResultSets=true when that setting is absent. Null or empty input gives an empty
 * string, and an exception during parsing returns the decrypted, provider-free text.
 */
using System;
using System.Xml.Serialization;

using System.Text.RegularExpressions;

namespace ZalvoRa.Core
{
    /// <summary>
    /// 文件操作工具类
    /// </summary>
    public class FileOperUtil
    {
        #region DES加密
        private static byte[] Keys;
        #endregion
        public static string DecryConnString(string connectionString, bool isChangeTsetDB = true)
        {
            if(!String.IsNullOrEmpty(connectionString))
            {
                // Only the first {...} match is replaced, by the DES decryption of its inner text.
                connectionString = (new Regex(@"{[\S]*?}")).Replace(connectionString, m => { 
                    return Security.DecryptDES(m.Value.TrimStart('{').TrimEnd('}'), "DES_KEY_");
                }, 1);

                int provideErrorIndex = connectionString.ToLower().Replace(" ", "").IndexOf("provider=");
                int indexOfNextSplit = provideErrorIndex < 0 ? -1 : connectionString.IndexOf(';', provideErrorIndex);

                // Example: for "Provider=X;Data Source=s" the index is 0, start is empty and end
                // is "Data Source=s". Without provider=, start is the whole string and end is
                // empty.
                var start = provideErrorIndex == 0 ? "" : provideErrorIndex < 0 ? connectionString : connectionString.Substring(0, provideErrorIndex);
                var end = indexOfNextSplit == -1 ? "" : connectionString.Substring(indexOfNextSplit + 1);

                try
                {
                    // SqlConnection rejects unknown keywords with an exception, which the catch
                    // below turns into the fallback result.
                    using (var sqlConn = new System.Data.SqlClient.SqlConnection(start + end))
                    {
                        string pwd = "";
                        int pwdKeyLen = 4;
                        int pwdIndex = sqlConn.ConnectionString.ToLower().IndexOf("pwd=");
                        if (pwdIndex < 0)
                        {
                            pwdIndex = sqlConn.ConnectionString.ToLower().IndexOf("password=");
                            pwdKeyLen = 9;
                        }
                        if (pwdIndex < 0)
                        {
                            throw new InvalidOperationException("配置字符串中未找到有效的密码配置项，关键字 pwd= 或 password= ");
                        }

                        int nextSplitPos = sqlConn.ConnectionString.IndexOf(';', pwdIndex);
                        // A password given as the last entry with no trailing ';' gives a negative
                        // length here, which also ends in the fallback.
                        pwd = sqlConn.ConnectionString.Substring(pwdIndex + pwdKeyLen, nextSplitPos - pwdIndex - pwdKeyLen);

                        //数据库名以_test结尾时，去掉连接串中的_test后缀
                        if (isChangeTsetDB && sqlConn.Database.ToLower().EndsWith("_test", StringComparison.CurrentCultureIgnoreCase))
                        {
                            int indexOfDBName_longStyle = sqlConn.ConnectionString.ToLower().IndexOf("initial catalog");
                            int indexOfDBName_shortStyle = sqlConn.ConnectionString.ToLower().IndexOf("database");
                            int indexOfDBName = indexOfDBName_longStyle >= 0 ? indexOfDBName_longStyle : (indexOfDBName_shortStyle >= 0 ? indexOfDBName_shortStyle : -1);
                            if (indexOfDBName < 0)
                            {
                                throw new InvalidOperationException("配置字符串中未找到有效的数据库配置项，关键字 initial catalog= 或 database= ");
                            }

                            // Example: "Initial Catalog=Sales_test;..." becomes "Initial
                            // Catalog=Sales;...". This early return skips the
                            // MultipleActiveResultSets step.
                            var pos = sqlConn.ConnectionString.ToLower().IndexOf("_test", indexOfDBName, StringComparison.CurrentCultureIgnoreCase);
                            if (pos > 0)
                            {
                                var left = sqlConn.ConnectionString.Substring(0, pos);
                                var right = sqlConn.ConnectionString.Substring(pos + 5);
                                return left + right;
                            }
                        }

                        if(sqlConn.ConnectionString.ToLower().IndexOf("multipleactiveresultsets") < 0)
                        {
                            // A ';' is inserted only if the string does not already end with one.
                            sqlConn.ConnectionString += (sqlConn.ConnectionString.TrimEnd().EndsWith(";") ? "" : ";") + "MultipleActiveResultSets=true";
                        }
                        return sqlConn.ConnectionString;
                    }
                }
                catch (Exception)
                {
                    // The fallback keeps the decryption and provider removal but none of the later
                    // rewriting.
                    return start + end;
                }
            }
            return "";
        }
    }

}
