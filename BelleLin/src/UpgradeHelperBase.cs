/*
 * Manages version-named upgrade steps and schema housekeeping for SQLite databases. Each step is a
 * subclass whose type name encodes its version, and FileVersionNumber turns that name into a
 * dotted string. Creating a step runs the base connection setup, after which callers invoke its
 * virtual UpgradeTrans or UpgradePos hook. The static helpers work on the base database through
 * SQLiteHelper: UpgradePosVersion records a version in SysSetting, UpdateSqlite creates the
 * Temp_Deleted tables, and UpdateSqliteBase drops a fixed list of tables where present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using MiraRen;

namespace BelleLin
{
    /// <summary>
    /// Holds no state of its own; a step's behaviour comes from its type name and the shared static
    /// SQLiteHelper calls.
    /// </summary>
    public abstract class UpgradeHelperBase : SQLiteHelper
    {
        /// <summary>
        /// 类名后面14位即为文件版本【50000000000088_2019040202.cs 20190402 02为版本号】
        /// </summary> 
        public string FileVersionNumber
        {
            get
            {
                // Skips the first 8 characters and takes the next 14, so the type name must be at
                // least 22 characters long or Substring throws ArgumentOutOfRangeException. For
                // Upgrade_V20_2021102308 this yields V20_2021102308, and the underscore then
                // becomes a dot, giving V20.2021102308.
                string version = GetType().Name.Substring(8, 14).Replace("_", ".");
                // Each insert is placed relative to the most recent dot, so the order matters: 4
                // year digits, then 2 month digits, then 2 day digits. Tracing V20.2021102308: the
                // dot at index 3 puts a new dot at 8, giving V20.2021.102308; the next goes at 11,
                // giving V20.2021.10.2308; the last goes at 14, giving V20.2021.10.23.08.
                version = version.Insert(version.LastIndexOf(".") + 4 + 1, ".");
                version = version.Insert(version.LastIndexOf(".") + 2 + 1, ".");
                version = version.Insert(version.LastIndexOf(".") + 2 + 1, ".");
                return version;
            }
        }

        /// <summary>
        /// Runs the base connection setup whenever any step is constructed, before a caller can
        /// reach its hooks.
        /// </summary>
        protected UpgradeHelperBase()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }
        /// <summary>
        /// These are empty defaults, so a step overrides only the hook it needs, and calling the
        /// other one does nothing.
        /// </summary>
        public virtual void UpgradeTrans() { }
        public virtual void UpgradePos(string version) { }

        /// <summary>
        /// Stores the version under the System_Version_SQL key. It updates the matching rows when
        /// any exist and otherwise inserts one, so repeated calls never add a second row.
        /// </summary>
        public static void UpgradePosVersion(string version)
        {
            string sql = "select count(1) from SysSetting where id='System_Version_SQL'";
            int count = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql).ToString());

            if (!string.IsNullOrEmpty(count.ToString()) && count > 0)
            {
                sql = "update SysSetting set value=@version where Id='System_Version_SQL'";
            }
            else
            {
                // The insert names no columns, so its five values must follow SysSetting's column
                // order: the key, a description, the version parameter, then two fixed values.
                sql = "insert into SysSetting values ('System_Version_SQL','版本信息',@version,'1','')";
            }
            SQLiteHelper.ExecuteNonQuery_Base(sql, new SQLiteParameter[] { new SQLiteParameter("@version", version) });
        }

        /// <summary>
        /// Ensures three bookkeeping tables exist, keyed on one, two and three Id columns, each
        /// also holding a table name and a one-character Func. IF NOT EXISTS leaves existing tables
        /// and their rows as they are, so reruns raise no error.
        /// </summary>
        public static void UpdateSqlite()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Clear();


            SQLiteHelper.ExecuteNonQuery_Base(@"CREATE TABLE IF NOT EXISTS Temp_Deleted(
                         [Id] varchar(50) NOT NULL,
                         [table_name] varchar(50) NULL,
                         [Func] varchar(1) NULL,
                         Primary Key(Id)) ");

            SQLiteHelper.ExecuteNonQuery_Base(@"CREATE TABLE IF NOT EXISTS Temp_Deleted2(
                         [Id] varchar(50) NOT NULL,
                         [Id2] varchar(50) NOT NULL,
                         [table_name] varchar(50) NULL,
                         [Func] varchar(1) NULL,
                         Primary Key(Id,Id2)) ");

            SQLiteHelper.ExecuteNonQuery_Base(@"CREATE TABLE IF NOT EXISTS Temp_Deleted3(
                         [Id] varchar(50) NOT NULL,
                         [Id2] varchar(50) NOT NULL,
                         [Id3] varchar(50) NOT NULL,
                         [table_name] varchar(50) NULL,
                         [Func] varchar(1) NULL,
                         Primary Key(Id,Id2,Id3)) ");
        }

        /// <summary>
        /// Connects first, then drops each listed table from the base database if it exists,
        /// discarding its rows.
        /// </summary>
        public static void UpdateSqliteBase()
        {
            // 先创建数据库连接  没有数据库文件则新建数据库   
            SQLiteHelper.CreateConnectionString_Base();

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Clear();

            #region 备份系统数据库数据
            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('VipPhoto');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table VipPhoto;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('SysLog');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table SysLog;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('PayAndCheckAccountFlow');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table PayAndCheckAccountFlow;");
            }


            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('UserLog');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table UserLog;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Retail');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table Retail;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('RetailEntry');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table RetailEntry;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('RetailPay');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table RetailPay;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('RetailCustomer');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table RetailCustomer;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('VipCashFlow');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table VipCashFlow;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('RetailCustomer');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table RetailCustomer;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('ZFBRetailEntry');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table ZFBRetailEntry;");
            }
            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('VipRecharge');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table VipRecharge;");
            }
            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('VipRechargeEntry');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table VipRechargeEntry;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('VipSettle');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table VipSettle;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('VipCardPay');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table VipCardPay;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('VipSettlePay');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table VipSettlePay;");
            }


            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('ConvenienceServices');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table ConvenienceServices;");
            }
            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('ConvenienceServicesEntry');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table ConvenienceServicesEntry;");
            }

            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('EvtatixRetail');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table EvtatixRetail;");
            }
            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('EvtatixRetailEntry');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table EvtatixRetailEntry;");
            }
            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('evtatix_t_pay_ticket_list');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("Drop Table evtatix_t_pay_ticket_list;");
            }
            #endregion
        }
    }
}
