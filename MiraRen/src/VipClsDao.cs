/*
 * Reads member class definitions from the base database. Load maps one VipCls row onto a model,
 * including two enum fields parsed from stored flag text. GetVipClsList builds the list of classes
 * usable at a branch: unrestricted classes plus restricted ones granted to that branch.
 * GetVipFullSettlePresentAmtByVipClsId returns a class's top-up threshold and present-amount rows
 * as a raw table.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;
using VelleVel;
using JalnoVo;

namespace MiraRen
{
    public class VipClsDao:SQLiteHelper
    {
        /// <summary>
        /// 初始化链接字符串
        /// </summary>
        public VipClsDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// 加载一行记录
        /// </summary>
        public VipCls Load(string VipClsId)
        {
            // The model is created up front, so an unknown id returns a VipCls with default values
            // rather than null. Callers cannot tell "not found" apart from a row with empty
            // fields.
            VipCls model = new VipCls();
            string strSql = "select * from VipCls where Id=@Id";
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base(strSql, new SQLiteParameter[] { new SQLiteParameter("@Id", VipClsId) });

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Every returned row is copied onto the same model, so if several rows share the
                // id, the last one read wins.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    model.Id = SQLiteHelper.GetString(dr["Id"]);
                    model.Name = SQLiteHelper.GetString(dr["Name"]);
                    model.VipTypeFlag = SQLiteHelper.GetString(dr["VipTypeFlag"]);
                    model.IntegralFlag = SQLiteHelper.GetString(dr["IntegralFlag"]);
                    model.VipClsCardFlag = SQLiteHelper.GetString(dr["VipClsCardFlag"]);
                    // The flag is kept both as raw text and as an enum. Enum.Parse accepts a
                    // member name or a numeric string and throws ArgumentException for empty or
                    // unknown text, so a bad stored flag makes Load fail.
                    model.VipClsCardFlags = (VelleVel.Vip.VipClsCardFlag)Enum.Parse(typeof(VelleVel.Vip.VipClsCardFlag), SQLiteHelper.GetString(dr["VipClsCardFlag"]));
                    model.Discount = BaseUtil.VarToFloat(dr["Discount"].ToString());
                    model.Deposit = BaseUtil.VarToFloat(dr["Deposit"].ToString());
                    model.PreferentialFlag = SQLiteHelper.GetString(dr["PreferentialFlag"]);
                    model.SavingFlag = SQLiteHelper.GetString(dr["SavingFlag"]);
                    // SavingFlag is parsed the same way, so an unparseable value throws here too.
                    model.VipClsCardSavingFlag = (VelleVel.Vip.VipClsCardSavingFlag)Enum.Parse(typeof(VelleVel.Vip.VipClsCardSavingFlag), SQLiteHelper.GetString(dr["SavingFlag"]));
                    model.PreferentialType = SQLiteHelper.GetString(dr["PreferentialType"]);
                    model.PriceType = SQLiteHelper.GetString(dr["PriceType"]);
                    model.SuperBranchGrantFlag = SQLiteHelper.GetString(dr["SuperBranchGrantFlag"]);
                    model.Integralcondition = SQLiteHelper.GetDouble(dr["Integralcondition"]);
                    model.ReturnCardFlag = SQLiteHelper.GetString(dr["ReturnCardFlag"]);
                    model.Dues = BaseUtil.VarToFloat(dr["Dues"].ToString());
                    model.Validity = BaseUtil.VarToFloat(dr["Validity"].ToString());
                    model.LimitBalance = BaseUtil.VarToFloat(dr["LimitBalance"].ToString());
                    model.GiftCardValue = BaseUtil.VarToFloat(dr["GiftCardValue"].ToString());
                    model.PresentBalanceRule = SQLiteHelper.GetString(dr["PresentBalanceRule"]);
                    model.PayPresentBalanceRate = BaseUtil.VarToFloat(dr["PayPresentBalanceRate"].ToString());
                }
            }

            return model;
        }

        /// <summary>
        /// 获取会员等级列表
        /// </summary>
        public DataTable GetVipClsList(string posBranchId, string VipTypeFlag)
        {
            string where = "";
            // A null VipTypeFlag is not equal to "", so the filter is still added. The parameter
            // then falls back to "", which matches only classes whose VipTypeFlag is empty.
            if (VipTypeFlag != "")
            {
                where = " and VipTypeFlag = @VipTypeFlag ";
            }
            SQLiteParameter[] parms = new SQLiteParameter[] { new SQLiteParameter("@VipTypeFlag", VipTypeFlag ?? ""), new SQLiteParameter("@BranchId", posBranchId) };
            // The first SELECT takes classes with SuperBranchGrantFlag '0' regardless of branch.
            // The second takes '1' classes that have a grant row for @BranchId. The BranchId
            // condition in WHERE drops unmatched LEFT JOIN rows, so only granted classes remain.
            // UNION removes duplicate Id/Name pairs across both parts.
            return SQLiteHelper.ExecuteDataTable_Base(string.Format(" SELECT Id,Name FROM VipCls WHERE SuperBranchGrantFlag = '0' {0} " +
                                                                    " UNION" +
                                                                    " SELECT Id,Name FROM VipCls LEFT JOIN VipClsBranchGrant ON VipClsBranchGrant.VipClsId = VipCls.Id " +
                                                                    " WHERE VipCls.SuperBranchGrantFlag = '1' {0} AND VipClsBranchGrant.BranchId = @BranchId", where), parms);
        }

        /// <summary>
        /// 获取会员等级对应的充值满额送
        /// </summary>
        public DataTable GetVipFullSettlePresentAmtByVipClsId(string VipClsId)
        {
            // Returns every threshold row for the class in no particular order. An unknown class
            // id gives an empty table.
            return SQLiteHelper.ExecuteDataTable_Base(" SELECT VipClsId,FullSettleAmt,PresentAmt "+
                                                      "              FROM VipFullSettlePresentAmt "+
                                                      "             WHERE VipClsId = @VipClsId ", new SQLiteParameter[] { new SQLiteParameter("@VipClsId", VipClsId) });
        }
    }
}
