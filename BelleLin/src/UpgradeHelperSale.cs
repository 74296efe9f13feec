/*
 * Provides the shared base for upgrade steps that run against the sale SQLite database, on top of
 * SQLiteHelper. The constructor sets the sale connection string, and the static UpdateSqliteSale
 * sets it again, because each _Sale helper call depends on it. Derived classes supply the actual
 * changes by overriding UpgradePos and UpgradeTrans, and read their own version through
 * FileVersionNumber, which is parsed from the concrete class name. IsExistsByKey looks up a row id
 * in SysSetting. UpdateSqliteSale drops a fixed list of tables, each one only if it currently
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraRen;
using System.Data.SQLite;

namespace BelleLin
{
    /// <summary>
    /// 升级帮助类基类
    /// </summary>
    public abstract class UpgradeHelperSale : SQLiteHelper
    {
        /// <summary>
        /// 文件版本号
        /// </summary>
        public string FileVersionNumber
        {
            // GetType returns the runtime subclass, so the version comes from the derived class's
            // name and not from UpgradeHelperSale. A name shorter than 22 characters makes
            // Substring throw ArgumentOutOfRangeException. If the slice has no underscore,
            // LastIndexOf returns -1 and the first dot lands at index 4.
            get
            {
                // Derives a dotted version from the class name, which must be at least 22
                // characters: "Upgrade_" takes 8, and the next 14 hold the version. For
                // Upgrade_V10_2016032901 this slice is "V10_2016032901", and the underscore
                // becomes a dot: "V10.2016032901".
                string FileVersion = this.GetType().Name.Substring(8, 14).Replace("_", ".");
                // Each insert goes after the last dot, so the order matters. Here 4 digits in
                // gives "V10.2016.032901".
                FileVersion = FileVersion.Insert(FileVersion.LastIndexOf(".") + 1 + 4, ".");
                // Then 2 digits after the new last dot: "V10.2016.03.2901".
                FileVersion = FileVersion.Insert(FileVersion.LastIndexOf(".") + 1 + 2, ".");
                // Then 2 more: "V10.2016.03.29.01".
                FileVersion = FileVersion.Insert(FileVersion.LastIndexOf(".") + 1 + 2, ".");
                // The string is rebuilt on every read and nothing is cached, so calling this
                // repeatedly is only repeated string work.
                return FileVersion;
            }
        }

        /// <summary>
        /// Every upgrade step on the sale database builds its connection string here, before any
        /// override runs.
        /// </summary>
        protected UpgradeHelperSale()
        {
            // A base constructor runs before any derived constructor body, so a subclass can call
            // the _Sale helpers in its own constructor.
            CreateConnectionString_Sale();
        }

        /// <summary>
        /// Does nothing here; each dated step overrides it with its own schema changes.
        /// </summary>
        public virtual void UpgradePos(string version)
        {

        }
        /// <summary>
        /// Takes no version argument, unlike UpgradePos. A subclass that does not override it gets
        /// an empty call.
        /// </summary>
        public virtual void UpgradeTrans()
        {

        }

        /// <summary>
        /// 判断指定键值是否已经存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected bool IsExistsByKey(string key)
        {
            // A null key is sent as an empty string, so the parameter always has a value. The
            // count is converted from text because the scalar's runtime type is not fixed.
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar_Sale("Select count(1) from SysSetting where id = @key ", new SQLiteParameter[] { new SQLiteParameter("@key", key ?? string.Empty) }).ToString()) > 0;
        }
       

        /// <summary>
        /// 版本更新
        /// </summary>
        public static void UpdateSqliteSale()
        {
            // The method is static and does not run the constructor, so it has to set the
            // connection string itself.
            CreateConnectionString_Sale();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Clear();
            #region 版本检查,并且删除销售库当中业务数据库表结构不一致的表,由中心库下载过来

            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Payment');").Tables[0].Rows.Count > 0)
            {
                // No transaction in this method spans the checks and drops. If a later call
                // throws, the tables already dropped stay dropped and the ones after it are left
                // as they were.
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table Payment;");
            }
            // Every block from here on follows the same check-then-drop pattern. No drop relies on
            // another having run first, so the blocks can be reordered or extended one table at a
            // time.
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ItemBrand');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table ItemBrand;");
            }

            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('PromotionEntry');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table PromotionEntry;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ItemCls');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table ItemCls;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Currency');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table Currency;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('DictTable');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table DictTable;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Operator');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table Operator;");
            }
            // SysSetting is also dropped, so any settings written into the sale database are lost
            // until the next download.
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('SysSetting');").Tables[0].Rows.Count > 0)
            {
                // Once SysSetting is gone, IsExistsByKey queries a missing table. Until the table
                // is created again, that select fails and does not return false.
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table SysSetting;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipCls');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table VipCls;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Branch');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table Branch;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Promotion');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table Promotion;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Unit');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table Unit;");
            }

            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ItemPic');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table ItemPic;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('InvoicePrintTemplate');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table InvoicePrintTemplate;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ItemBarcode');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table ItemBarcode;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ItemBarcodeUnit');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table ItemBarcodeUnit;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ItemBarcodeUnitBranch');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table ItemBarcodeUnitBranch;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('POSTemplatePic');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table POSTemplatePic;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('BulletinContent');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table BulletinContent;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipClsDiscount');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table VipClsDiscount;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipFullSettlePresentAmt');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table VipFullSettlePresentAmt;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('EnquiryTemplate');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table EnquiryTemplate;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('EnquiryTemplateEntry');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table EnquiryTemplateEntry;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('SysHotKeyConfig');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table SysHotKeyConfig;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipCreditBranchGrant');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table VipCreditBranchGrant;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('GiftTicketCls');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table GiftTicketCls;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('EvtatixItem');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table EvtatixItem;");
            }
            // Dropping Vip leaves VipCls, VipClsDiscount and the other Vip-prefixed tables alone.
            // Those are handled by their own blocks.
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Vip');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table Vip;");
            }
            // Item is dropped on its own name only. The Item-prefixed tables such as ItemBrand,
            // ItemCls and ItemPic are dropped by separate blocks earlier in the list.
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Item');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table Item;");
            }
            // This table is dropped together with the data it registers, so its sync state is
            // rebuilt along with the master data.
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ts_t_transtype_info');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table ts_t_transtype_info;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ReserveItemSetting');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table ReserveItemSetting;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('SysMacAddr');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table SysMacAddr;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('POSTemplate');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table POSTemplate;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('RechargeSchemeManage');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table RechargeSchemeManage;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('BranchManageScope');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table BranchManageScope;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('BranchManageScopeEntry');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table BranchManageScopeEntry;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ItemBranch');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table ItemBranch;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipClsBranchGrant');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table VipClsBranchGrant;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipBaseIntegral');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table VipBaseIntegral;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipMultipleIntegral');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table VipMultipleIntegral;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipReferComSetting');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table VipReferComSetting;");
            }
            // The Temp_Deleted tables are dropped the same way as the cached master-data tables.
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Temp_Deleted');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table Temp_Deleted;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Temp_Deleted2');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table Temp_Deleted2;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Temp_Deleted3');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table Temp_Deleted3;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('CashAppModel');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table CashAppModel;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('KitchenPrintItem');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table KitchenPrintItem;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipCreditBranchGrant');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table VipCreditBranchGrant;");
            }

            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('ServiceItems');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table ServiceItems;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('GiftTicketActivityEntry');").Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table GiftTicketActivityEntry;");
            }
            if (SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('KitchenPrintItemEntity');").Tables[0].Rows.Count > 0)
            {
                // After the last block the method returns without reporting which tables it
                // dropped. A caller has no way to tell a fresh database from one that was cleared.
                SQLiteHelper.ExecuteNonQuery_Sale("Drop Table KitchenPrintItemEntity;");
            }
            #endregion

        }
    }
}
