/*
 * Wraps the sale database: the constructor prepares its connection string, and the methods run raw
 * SQL, end the sale transaction, or purge old sale records. DeleteHistoryData runs all its deletes
 * in one transaction, commits, then compacts the file with VACUUM. SubmitTran and RollTran are
 * static, so they act on transaction state kept statically by the base helper rather than on this
 * instance.
 */
using JalnoVo;
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace MiraRen
{
    public class SaleSQLDAO : SQLiteHelper
    {
        public SaleSQLDAO()
        {
            CreateConnectionString_Sale();
        }

        /// <summary>
        /// 直接执行 查询SQL语句
        /// </summary>
        public DataTable Search(string sql)
        {
            return ExecuteDataTable_Sale(sql, null);
        }

        /// <summary>
        ///  直接执行 更新SQL语句
        /// </summary> 
        public bool RunSql(string sql)
        {
            int result = ExecuteNonQuery_Sale(sql);
            // Only a positive affected-row count counts as success, so an UPDATE or DELETE that
            // matches no rows returns false even though it ran without error.
            return (result > 0) ? true : false;
        }

        /// <summary>
        /// 提交事物 
        /// </summary>
        public static void SubmitTran()
        {
            CommitTransaction_Sale();
        }

        /// <summary>
        /// 回滚事物 
        /// </summary>
        public static void RollTran()
        {
            RollbackTransaction_Sale();
        }

        /// <summary>
        /// 清理过期数据以及ID空挤
        /// </summary> 
        public bool DeleteHistoryData()
        {
            // Stays true unless a delete, the commit or the VACUUM throws.
            bool result = true;

            // 零售会员结算方式 销售日期 
            var removeVipSettle = " delete from VipSettle where OperDate < date('now','-90 day'); ";

            // 付款/收款流水账 销售日期 
            var removePayAndCheckAccountFlow = " delete from PayAndCheckAccountFlow where TransFlag = '1' and PayOperDate  < date('now','-90 day'); ";

            // 支付宝销售明细 销售日期 
            var removeZFBRetailEntry = " delete from ZFBRetailEntry where SheetId in (select Id from Retail where TransFlag='1' and OperDate < date('now','-90 day')); ";

            // 零售单顾客表 销售日期 
            var removeRetailCustomer = " delete from RetailCustomer where SheetId in (select Id from Retail where TransFlag='1' and OperDate < date('now','-90 day')); ";

            //会员储值流水账 销售日期/储值消费方案ID
            var removeVipCashFlow = " delete from VipCashFlow where (TransFlag='1' and OperDate < date('now','-90 day')) or RechargeSchemeId in (select Id from Retail where TransFlag='1' and OperDate < date('now','-90 day'));";

            // 零售收款表 销售日期 
            var removeRetailPay = " delete from RetailPay where SheetId in (select Id from Retail where TransFlag='1' and OperDate < date('now','-90 day'));";

            // 零售单明细 销售日期 
            var removeRetailEntry = " delete from RetailEntry where SheetId in (select Id from Retail where TransFlag='1' and OperDate < date('now','-90 day'));";

            // 零售单  销售日期 
            var removeRetail = " delete from Retail where TransFlag = '1' and OperDate < date('now','-90 day');";

            // 会员充值明细 会员充值 销售日期 
            var removeVipRechargeEntry = " delete from VipRechargeEntry where SheetId in (select Id from VipRecharge where TransFlag = '1' and OperDate < date('now','-90 day'));";

            // 会员充值 销售日期 
            var removeVipRecharge = " delete from VipRecharge where TransFlag = '1' and OperDate < date('now','-90 day');";

            try
            {
                // All ten deletes share this transaction, so when one fails the catch rolls back
                // and none of them is applied.
                SQLiteTransaction _SQLTran = GetTransaction_Sale();
                ExecuteNonQuery_Sale(removeVipSettle, _SQLTran);
                ExecuteNonQuery_Sale(removePayAndCheckAccountFlow, _SQLTran);
                ExecuteNonQuery_Sale(removeZFBRetailEntry, _SQLTran);
                ExecuteNonQuery_Sale(removeRetailCustomer, _SQLTran);
                ExecuteNonQuery_Sale(removeVipCashFlow, _SQLTran);
                ExecuteNonQuery_Sale(removeRetailPay, _SQLTran);
                ExecuteNonQuery_Sale(removeRetailEntry, _SQLTran);
                ExecuteNonQuery_Sale(removeRetail, _SQLTran);
                // Recharge entries go before their VipRecharge headers for the same reason as the
                // retail children.
                ExecuteNonQuery_Sale(removeVipRechargeEntry, _SQLTran);
                ExecuteNonQuery_Sale(removeVipRecharge, _SQLTran);
                
                
                CommitTransaction_Sale();

                // VACUUM runs after the commit because SQLite refuses it inside an open
                // transaction; it rebuilds the file to reclaim the space the deletes freed.
                ExecuteDataTable_Sale("VACUUM;", null);


            }
            catch (Exception)
            {
                // Any exception, including one from VACUUM after the commit, lands here and makes
                // the method return false.
                RollbackTransaction_Sale();
                result = false;
            }
            return result;
        }
    }
}
