/*
 * Serializes and parses JSON through Newtonsoft extension methods, runs SQL Server commands
 * against a database found through registry settings, and drives a card payment terminal by
 * passing fixed-width request strings to CARDPAY in sPosdll.dll. Every SqlHelper call opens its
 * own connection, using the string that GetSqlConnectionString builds from PayStrParm.SystemFlag
 * and two registry values. Each Km_UnionPaycs operation checks that sPosdll.dll exists in the
 * working directory, builds a 49-character request, logs the request and the reply, and returns 1
 * when the reply starts with "00" and -1 otherwise, with the text for the user in msg. Recall and
 * return first open Km_UnionRetMemoBankForm to collect the original transaction identifiers.
 */
using System;
using static talmenex.Km_UnionCommon;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.Diagnostics;
using Newtonsoft.Json.Converters;
using System.Runtime.InteropServices;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// These are extension methods, so any string or object in scope gets ToJson, ToObject and
    /// ToList.
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// Parses rather than serializes: untyped DeserializeObject yields Newtonsoft token objects
        /// (JObject, JArray or a primitive), and null input gives null. A value whose static type
        /// is string binds to this overload before the object one, so calling ToJson on it parses
        /// the text.
        /// </summary>
        public static object ToJson(this String Json)
        {
            return Json == null ? null : JsonConvert.DeserializeObject(Json);
        }
        /// <summary>
        /// Every DateTime is written as four-digit year, month and day joined by dashes, then a
        /// space and 24-hour time with colons, instead of Newtonsoft's default ISO form with a T.
        /// </summary>
        public static string ToJson(this object obj)
        {
            var timeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return JsonConvert.SerializeObject(obj, new JsonConverter[] { timeConverter });
        }

        /// <summary>
        /// Works like the overload above, but the caller's format string goes straight to
        /// IsoDateTimeConverter.
        /// </summary>
        public static string ToJson(this object obj, string datetimeformats)
        {
            var timeConverter = new IsoDateTimeConverter { DateTimeFormat = datetimeformats };
            return JsonConvert.SerializeObject(obj, new JsonConverter[] { timeConverter });
        }
        /// <summary>
        /// Null text gives default(T), which is null for reference types and zero or false for
        /// value types. Malformed text throws from Newtonsoft.
        /// </summary>
        public static T ToObject<T>(this string Json)
        {
            return Json == null ? default(T) : JsonConvert.DeserializeObject<T>(Json);
        }
        /// <summary>
        /// Expects a JSON array. Null text gives a null list, not an empty one.
        /// </summary>
        public static List<T> ToList<T>(this string Json)
        {
            return Json == null ? null : JsonConvert.DeserializeObject<List<T>>(Json);
        }
    }
     /// <summary>
     /// Holds no state. Each call builds its connection string again, so a change in the registry
     /// or in SystemFlag takes effect on the next call.
     /// </summary>
     public static class SqlHelper
    {
        /// <summary>
        /// Returns an empty string when the system flag matches neither product or when either
        /// registry value is empty. Callers that open a connection with that empty string get an
        /// exception from SqlConnection.Open.
        /// </summary>
        public static string GetSqlConnectionString()
        {
            string sRegPath, sServerName, sDataBase;
            string connetionString = "";
            // The ADV10 test runs first, so a flag that contains both markers uses the ADV
            // registry path.
            if (km_payfun.PayStrParm.SystemFlag.Contains("ADV10"))
            {
                sRegPath = "Software\\Wow6432Node\\KM\\KMADV\\10.0";
            }
            else if (km_payfun.PayStrParm.SystemFlag.Contains("ZY10"))
            {
                sRegPath = "Software\\Wow6432Node\\KM\\kmzy\\9.0";
            }
            else
            {
                return "";
            }
            // GetRegValue returns "" rather than null on every failure, which lets the Length
            // checks below run without a null test.
            sServerName = GetRegValue(sRegPath, "SERVERNAME");
            sDataBase = GetRegValue(sRegPath, "DATABASE");

            connetionString = "server=" + sServerName + ";database=" + sDataBase + ";uid=kmtrans;pwd=YOUR_DB_PASSWORD";
            // Only the server and database are logged, not the whole connection string.
            if (km_payfun.PayStrParm.Debug == "YES")
            {
                Km_Log.WriteLog("UnionPay", "连接参数:server=" + sServerName + ";database=" + sDataBase, null);
            }
            // The connection string is built before this check but is discarded when either part
            // is empty.
            if (!((sServerName.Length > 0) && (sDataBase.Length > 0)))
            {
                return "";
            }
            return connetionString;
        }
        /// <summary>
        /// Reads one value under HKEY_LOCAL_MACHINE and returns it as text, or "" when the key or
        /// the value is missing.
        /// </summary>
        public static string GetRegValue(string regPath,string regKey)
        {
            string regValue = "";
            // The key is opened read-only, so no write rights on HKLM are needed. When the
            // Wow6432Node path is missing, the same path without that segment is tried.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(regPath, false);
            try
            {
                if (rk == null)
                {
                    regPath = regPath.Replace("\\Wow6432Node", "");
                    RegistryKey rk1 = Registry.LocalMachine.OpenSubKey(regPath, false);
                    if (rk1 == null)
                    {
                        return "";
                    }
                    else
                    {
                        // In either branch a missing value makes GetValue return null, so ToString
                        // throws; the empty catch below turns that into the "" return.
                        regValue = rk1.GetValue(regKey).ToString();
                    }
                }
                else
                {
                    regValue = rk.GetValue(regKey).ToString();
                }
            }
            catch { }
            return regValue;
        }
        /// <summary>
        /// Returns the affected row count, or 0 after logging when anything fails, including an
        /// empty connection string. A result of 0 can therefore mean either no rows affected or an
        /// error.
        /// </summary>
        public static int ExecuteNonQuery(string sql, params SqlParameter[] parameters)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = conn.CreateCommand())
                    {
                        // The using blocks close the connection even when ExecuteNonQuery throws.
                        conn.Open();
                        cmd.CommandText = sql;
                        cmd.Parameters.AddRange(parameters);
                        return cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("UnionPay", "提交数据处理错误:" + ex.Message, null);
                return 0;
            }
        }
        /// <summary>
        /// Nothing is caught here, unlike ExecuteNonQuery, so connection and SQL errors reach the
        /// caller. The result is the first column of the first row, or null when no rows come back.
        /// </summary>
        public static object ExecuteScalar(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(GetSqlConnectionString()))
            {
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    conn.Open();
                    cmd.CommandText = sql;
                    cmd.Parameters.AddRange(parameters);
                    return cmd.ExecuteScalar();
                }
            }
        }
        /// <summary>
        /// Fill opens and closes the connection itself, so no explicit Open is needed. Errors reach
        /// the caller.
        /// </summary>
        public static DataTable ExecuteDataTable(string sql, params SqlParameter[] parameters)
        {
            using (SqlDataAdapter adapter = new SqlDataAdapter(sql, GetSqlConnectionString()))
            {
                DataTable table = new DataTable();
                adapter.SelectCommand.Parameters.AddRange(parameters);
                adapter.Fill(table);
                return table;
            }
        }
        /// <summary>
        /// The connection is not in a using block. It stays open until the caller closes or
        /// disposes the returned reader, and CloseConnection then closes the connection too.
        /// </summary>
        public static SqlDataReader ExecuteReader(string sqlText, params SqlParameter[] parameters)
        {
            SqlConnection conn = new SqlConnection(GetSqlConnectionString());
            SqlCommand cmd = conn.CreateCommand();
            conn.Open();
            cmd.CommandText = sqlText;
            cmd.Parameters.AddRange(parameters);
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        /// <summary>
        /// Runs raw SQL text, with no parameters, inside one transaction and returns true after the
        /// commit. On any failure it rolls back if a transaction was started, puts the exception
        /// message in errmsg and returns false.
        /// </summary>
        public static bool ExecuteSQL(string sqlText, out string errmsg)
        {
            errmsg = "";
            SqlConnection objConn = new SqlConnection(GetSqlConnectionString());
            SqlCommand objCmd = new SqlCommand();
            SqlTransaction objTrans = null;
            try
            {
                objConn.Open();
                objTrans = objConn.BeginTransaction();

                objCmd.Connection = objConn;
                objCmd.Transaction = objTrans;
                objCmd.CommandText = sqlText;

                objCmd.ExecuteNonQuery();

                objTrans.Commit();
                return true;
            }
            catch (Exception objE)
            {
                // objTrans stays null when Open or BeginTransaction fails, so the rollback is
                // skipped in that case.
                if (objTrans != null)
                {
                    objTrans.Rollback();
                }
                errmsg = objE.Message;
                Km_Log.WriteLog("UnionPay", "连接数据库异常:" + errmsg, null);
                return false;
            }
            finally
            {
                // Runs on both success and failure, so the connection is closed even after a
                // rollback.
                objConn.Close();
            }
        }
    }
    /// <summary>
    /// Adapter for one card terminal library. Every override takes the same Km_UnionPayParm, reads
    /// CardNo, OperNo and SaleMoney from it, and writes msg back to it, plus PrintFile for some
    /// operations.
    /// </summary>
    public class Km_UnionPaycs : Km_UnionPayClass
    {
        /// <summary>
        /// The text after the asterisk matches this class's name.
        /// </summary>
        public static string UnionType = "CS:上海创识软POS(浙江)*Km_UnionPaycs";
        /// <summary>
        /// Replaced at the start of each operation, so it refers to the parameter object of the
        /// call in progress or of the last call made.
        /// </summary>
        private Km_UnionPayParm _auo_param;

        /// <summary>
        /// Uses ANSI strings and stdcall. The library writes its reply into the StringBuilder,
        /// whose 1024-character capacity each caller sets. The int result is never read; success is
        /// judged from the reply text alone.
        /// </summary>
        [DllImport("sPosdll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public extern static int CARDPAY(String request,System.Text.StringBuilder response);
        /// <summary>
        /// Balance query: the amount field is all zeros, no original transaction data is sent, and
        /// no print file is attached.
        /// </summary>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String transBuf;
            StringBuilder rcv = new StringBuilder(1024);
            String sDllName;
            // The library is looked for in the current working directory. When it is absent, -1 is
            // returned with the full path in msg before CARDPAY is reached.
            sDllName = Environment.CurrentDirectory + "\\sPosdll.dll";
            if (!File.Exists(sDllName))
            {
                _auo_param.msg = "接口文件" + sDllName + "不存在";
                return -1;
            }
            // Card and operator numbers are padded with spaces and then cut. CardNo "1234" becomes
            // "1234" plus six spaces, and a card number longer than ten characters keeps only its
            // first ten. The whole request is 3 + 12 + 18 + 10 + 6 = 49 characters.
            transBuf = "B01000000000000"  // 3位交易代码 + 12位交易金额
                            + new String(' ', 18)         // 保留区域18字节
                           + (_auo_param.CardNo + "          ").Substring(0, 10)
                            + (_auo_param.OperNo + "      ").Substring(0, 6);
            try
            {
                Km_Log.WriteLog("cs.uf_balance传入参数：="+transBuf, "", null);
                CARDPAY(transBuf, rcv);
                Km_Log.WriteLog("cs.uf_balance返回参数：=" + rcv, "", null);
                // Only the first two reply characters decide the result: "00" counts as success
                // and anything else as failure.
                if (rcv.ToString().Substring(0,2)=="00")
                {
                    _auo_param.msg = "查余额成功";
                    return 1;
                }
                // The first 42 reply characters are shown. A reply shorter than that makes
                // Substring throw, and the catch below reports that exception instead.
                _auo_param.msg = "查余额失败:"+rcv.ToString().Substring(0,42);
                return -1;
            }
            catch (Exception ex)
            {
                String sMessage = "UnionPay_Balance 返回查余数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMessage, null);
                _auo_param.msg = "提示:" + sMessage;
                return -1;
            }
        }
        /// <summary>
        /// Sale: unlike the balance query, the amount comes from SaleMoney, and a successful reply
        /// also attaches the receipt file.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String transBuf;
            StringBuilder rcv = new StringBuilder(1024);
            String sDllName;
            sDllName = Environment.CurrentDirectory + "\\sPosdll.dll";
            if (!File.Exists(sDllName))
            {
                _auo_param.msg = "接口文件" + sDllName + "不存在";
                return -1;
            }
            // The amount is in hundredths, zero-padded to 12 digits. A SaleMoney of 12.34 gives
            // 1234 and the field "000000001234".
            transBuf = "S01"  // 3位交易代码
                           + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000")  // 12位交易金额
                           + new String(' ', 18)         // 保留区域18字节
                           + (_auo_param.CardNo + "          ").Substring(0, 10)
                           +( _auo_param.OperNo + "      ").Substring(0, 6);
            try
            {
                Km_Log.WriteLog("cs.uf_sale传入参数：=" + transBuf, "", null);
                CARDPAY(transBuf, rcv);
                Km_Log.WriteLog("cs.uf_sale返回参数：=" + rcv, "", null);
                if (rcv.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "消费成功";
                    // The print file is attached only when toprint.txt exists in the working
                    // directory after the call. Otherwise PrintFile is left as it was.
                    string sfile = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(sfile) )
                    {
                        _auo_param.PrintFile = sfile;
                    }
                    return 1;
                }
                _auo_param.msg = "消费失败" + rcv.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception ex)
            {
                String sMessage = "UnionPay_Sale 返回消费数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMessage, null);
                _auo_param.msg = "提示:" + sMessage;
                return -1;
            }
        }
        /// <summary>
        /// Voids an earlier transaction. The operator enters the original serial number in a dialog
        /// before the request is sent.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String transBuf,Orgserialno;
            StringBuilder rcv = new StringBuilder(1024);
            String sDllName;
            sDllName = Environment.CurrentDirectory + "\\sPosdll.dll";
            if (!File.Exists(sDllName))
            {
                _auo_param.msg = "接口文件" + sDllName + "不存在";
                return -1;
            }
            // RetType and CardType configure the dialog. RetType is cleared right after the dialog
            // closes, while CardType stays "CS".
            _auo_param.RetType = "撤消交易";
            _auo_param.CardType = "CS";
            Km_UnionRetMemoBankForm rtnForm = new Km_UnionRetMemoBankForm(_auo_param);
            rtnForm.ShowDialog();
            _auo_param.RetType = "";
            // An empty Returns from the dialog is taken as the operator cancelling, and nothing is
            // sent to the terminal.
            if (rtnForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联撤消交易操作";
                return -1;
            }
            Orgserialno = rtnForm.OrgSerialNo;
            // The original serial number fills the start of the 18-character reserved area and
            // spaces fill the rest. A 6-character serial is followed by 12 spaces.
            transBuf = "V01"  // 3位交易代码
                           + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000")  // 12位交易金额
                           + Orgserialno
                           + new String(' ', 18 - Orgserialno.Length)         // 保留区域18字节
                           + (_auo_param.CardNo + "          ").Substring(0, 10)
                            + (_auo_param.OperNo + "      ").Substring(0, 6);
            try
            {
                Km_Log.WriteLog("cs.uf_recall传入参数：=" + transBuf, "", null);
                CARDPAY(transBuf, rcv);
                Km_Log.WriteLog("cs.uf_recall返回参数：=" + rcv, "", null);
                if (rcv.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "撤消成功";
                    string sfile = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(sfile))
                    {
                        _auo_param.PrintFile = sfile;
                    }
                    return 1;
                }
                _auo_param.msg = "撤消失败:" + rcv.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception ex)
            {
                String sMessage = "UnionPay_Recall 返回撤消数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMessage, null);
                _auo_param.msg = "提示:" + sMessage;
                return -1;
            }
        }
        /// <summary>
        /// Refund: the flow matches the void, but the dialog supplies both a reference number and a
        /// serial number.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String transBuf, transtype, Orgserialno,Orgreferno;
            StringBuilder rcv = new StringBuilder(1024);
            String sDllName;
            sDllName = Environment.CurrentDirectory + "\\sPosdll.dll";
            if (!File.Exists(sDllName))
            {
                _auo_param.msg = "接口文件" + sDllName + "不存在";
                return -1;
            }
            _auo_param.RetType = "退货交易";
            _auo_param.CardType = "CS";
            Km_UnionRetMemoBankForm rtnForm = new Km_UnionRetMemoBankForm(_auo_param);
            rtnForm.ShowDialog();
            _auo_param.RetType = "";
            if (rtnForm.Returns == "")
            {
                _auo_param.msg = "提示:取消银联退货交易操作";
                return -1;
            }
            //新银联pos,telr取RRN域
            Orgreferno = rtnForm.OrgReferNo;
            Orgserialno = rtnForm.OrgSerialNo;
            // The reference and serial are joined into one value for the reserved area. For
            // example, a 12-character reference and a 6-character serial fill all 18 characters
            // with no padding.
            transtype = Orgreferno + Orgserialno;
            transBuf = "R01"  // 3位交易代码
                           + Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000")  // 12位交易金额
                           + transtype
                           + new String(' ', 18 - transtype.Length)         // 保留区域18字节
                            + (_auo_param.CardNo + "          ").Substring(0, 10)
                           + (_auo_param.OperNo + "      ").Substring(0, 6);
            try
            {
                Km_Log.WriteLog("cs.uf_recall传入参数：=" + transBuf, "", null);
                CARDPAY(transBuf, rcv);
                Km_Log.WriteLog("cs.uf_recall返回参数：=" + rcv, "", null);
                if (rcv.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "退货交易成功";
                    string sfile = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(sfile))
                    {
                        _auo_param.PrintFile = sfile;
                    }
                    return 1;
                }
                _auo_param.msg = "退货交易失败:" + rcv.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception ex)
            {
                String sMessage = "UnionPay_Return 返回退货数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMessage, null);
                _auo_param.msg = "提示:" + sMessage;
                return -1;
            }
        }
        /// <summary>
        /// Settlement is sent with a zero amount. As with a sale, a successful reply attaches
        /// toprint.txt when that file exists.
        /// </summary>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String transBuf;
            StringBuilder rcv = new StringBuilder(1024);
            String sDllName;
            sDllName = Environment.CurrentDirectory + "\\sPosdll.dll";
            if (!File.Exists(sDllName))
            {
                _auo_param.msg = "接口文件" + sDllName + "不存在";
                return -1;
            }
            transBuf = "ST1000000000000"  // 3位交易代码 + 12位交易金额
                            + new String(' ', 18)         // 保留区域18字节
                           + (_auo_param.CardNo + "          ").Substring(0, 10)
                            + (_auo_param.OperNo + "      ").Substring(0, 6);
            try
            {
                Km_Log.WriteLog("cs.uf_settle传入参数：=" + transBuf, "", null);
                CARDPAY(transBuf, rcv);
                Km_Log.WriteLog("cs.uf_settle返回参数：=" + rcv, "", null);
                if (rcv.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "结算成功";
                    string sfile = Environment.CurrentDirectory + "\\toprint.txt";
                    if (File.Exists(sfile))
                    {
                        _auo_param.PrintFile = sfile;
                    }
                    return 1;
                }
                _auo_param.msg = "结算失败" + rcv.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception ex)
            {
                String sMessage = "UnionPay_Settle 返回查结算数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMessage, null);
                _auo_param.msg = "提示:" + sMessage;
                return -1;
            }
        }
        /// <summary>
        /// Sign-in is sent with a zero amount. On success only msg is set.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String transBuf;
            StringBuilder rcv = new StringBuilder(1024);
            String sDllName;
            sDllName = Environment.CurrentDirectory + "\\sPosdll.dll";
            if (!File.Exists(sDllName))
            {
                _auo_param.msg = "接口文件" + sDllName + "不存在";
                return -1;
            }
            transBuf = "X01000000000000"  // 3位交易代码 + 12位交易金额
                            + new String(' ', 18)         // 保留区域18字节
                           + (_auo_param.CardNo + "          ").Substring(0, 10)
                            + (_auo_param.OperNo + "      ").Substring(0, 6);
            try
            {
                Km_Log.WriteLog("cs.uf_signin传入参数：=" + transBuf, "", null);
                CARDPAY(transBuf, rcv);
                Km_Log.WriteLog("cs.uf_signin返回参数：=" + rcv, "", null);
                if (rcv.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "签到成功";
                    return 1;
                }
                _auo_param.msg = "签到失败" + rcv.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception ex)
            {
                String sMessage = "UnionPay_Signin 返回签到数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMessage, null);
                _auo_param.msg = "提示:" + sMessage;
                return -1;
            }
        }
        /// <summary>
        /// Reprint is sent with a zero amount. Success does not set PrintFile, even when
        /// toprint.txt exists.
        /// </summary>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            String transBuf;
            StringBuilder rcv = new StringBuilder(1024);
            String sDllName;
            sDllName = Environment.CurrentDirectory + "\\sPosdll.dll";
            if (!File.Exists(sDllName))
            {
                _auo_param.msg = "接口文件" + sDllName + "不存在";
                return -1;
            }
            transBuf = "P01000000000000"  // 3位交易代码 + 12位交易金额
                            + new String(' ', 18)         // 保留区域18字节
                           + (_auo_param.CardNo + "          ").Substring(0, 10)
                            + (_auo_param.OperNo + "      ").Substring(0, 6);
            try
            {
                Km_Log.WriteLog("cs.uf_reprint传入参数：=" + transBuf, "", null);
                CARDPAY(transBuf, rcv);
                Km_Log.WriteLog("cs.uf_reprint返回参数：=" + rcv, "", null);
                if (rcv.ToString().Substring(0, 2) == "00")
                {
                    _auo_param.msg = "重打印成功";
                    return 1;
                }
                _auo_param.msg = "重打印失败" + rcv.ToString().Substring(0, 42);
                return -1;
            }
            catch (Exception ex)
            {
                String sMessage = "UnionPay_Reprint 返回重打印数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", sMessage, null);
                _auo_param.msg = "提示:" + sMessage;
                return -1;
            }
        }
    }
}
