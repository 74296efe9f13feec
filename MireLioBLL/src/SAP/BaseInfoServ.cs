/*
 * Downloads base data (brands, categories, units, items, customers, customer discount rates,
 * styles and logistics companies) by running stored procedures on the database returned by
 * CityDb(""). It also clears download error records. Each download method takes the same steps in
 * order: add the input date "time", register the output date "outtime", run the procedure into a
 * DataSet, then read "outtime" back. Those steps are separate CityDb("") calls, so the parameters
 * must be added before the call that runs the procedure, and the output read only after it.
 * Exceptions are rethrown to the caller.
 */
using System;
using System.Data;
using Quanerel.Core;


namespace MireLio.BLL.SAP
{
    public class BaseInfoServ :BaseServ
    {
        #region 下载的数据

        /// <summary>
        /// 商品品牌信息下载
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DataSet GetItemBrand(string time, out string outtime)
        {
            DataSet ds = new DataSet();
            try
            {
                // The incoming text is parsed to a date, formatted by DateUtil and parsed again,
                // so the procedure gets a date rebuilt from DateUtil's format rather than the raw
                // string.
                CityDb("").AddDateP("time", BaseUtil.VarToDate(DateUtil.Format(BaseUtil.VarToDate(time))));
                // The output parameter is registered before execution so the procedure has a slot
                // to write the returned time into.
                CityDb("").AddDatePOut("outtime");
                ds = CityDb("").GetDateSetBySql("GB_PRO_CommBrand");
                // outtime passes through the same DateUtil.Format as the input time, so it has the
                // same shape as the time text a caller passes in.
                outtime = DateUtil.Format(BaseUtil.VarToDate(CityDb("").GetOutPValue("outtime")));
            }
            catch (Exception e)
            {
                throw e;
            }
            return ds;
        }

        /// <summary>
        /// 商品分类信息下载
        /// </summary>
        public static DataSet GetItemCls(string time, out string outtime)
        {
            DataSet ds = new DataSet();
            try
            { 
                CityDb("").AddDateP("time", BaseUtil.VarToDate(DateUtil.Format(BaseUtil.VarToDate(time))));
                CityDb("").AddDatePOut("outtime");
                // Same four steps as GetItemBrand; only the procedure differs.
                ds = CityDb("").GetDateSetBySql("GB_PRO_CommCategory");
                outtime = DateUtil.Format(BaseUtil.VarToDate(CityDb("").GetOutPValue("outtime")));
            }
            catch (Exception e)
            {
                throw e;
            }
            return ds;
        }

        /// <summary>
        /// 商品计量信息下载
        /// </summary>
        public static DataSet GetUnit(string time, out string outtime)
        {
            DataSet ds = new DataSet();
            try
            { 
                CityDb("").AddDateP("time", BaseUtil.VarToDate(DateUtil.Format(BaseUtil.VarToDate(time))));
                CityDb("").AddDatePOut("outtime");
                ds = CityDb("").GetDateSetBySql("GB_PRO_PackingUnit");
                // If any earlier step throws, this line is skipped and outtime stays unassigned,
                // because the exception leaves the method.
                outtime = DateUtil.Format(BaseUtil.VarToDate(CityDb("").GetOutPValue("outtime")));
            }
            catch (Exception e)
            {
                throw e;
            }
            return ds;
        }

        /// <summary>
        /// 商品档案信息下载
        /// </summary>
        public static DataSet GetItem(string time, out string outtime)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddDateP("time", BaseUtil.VarToDate(DateUtil.Format(BaseUtil.VarToDate(time))));
                CityDb("").AddDatePOut("outtime");
                // The procedure returns item archive rows changed according to the supplied time,
                // in the same DataSet form as the other downloads.
                ds = CityDb("").GetDateSetBySql("GB_PRO_CommArchives");
                outtime = DateUtil.Format(BaseUtil.VarToDate(CityDb("").GetOutPValue("outtime")));
            }
            catch (Exception e)
            {
                throw e;
            }
            return ds;
        }

        /// <summary>
        /// 客户基础资料下载
        /// </summary>
        public static DataSet GetCustomer(string time, out string outtime)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddDateP("time", BaseUtil.VarToDate(DateUtil.Format(BaseUtil.VarToDate(time))));
                CityDb("").AddDatePOut("outtime");
                // Customer files come back through the same parameter sequence, so "time" and
                // "outtime" must keep these exact names.
                ds = CityDb("").GetDateSetBySql("GB_PRO_CustomeFile");
                outtime = DateUtil.Format(BaseUtil.VarToDate(CityDb("").GetOutPValue("outtime")));
            }
            catch (Exception e)
            {
                throw e;
            }
            return ds;
        }

        /// <summary>
        /// 客户扣率信息下载
        /// </summary>
        public static DataSet GetCustomerPrice(string time, out string outtime)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddDateP("time", BaseUtil.VarToDate(DateUtil.Format(BaseUtil.VarToDate(time))));
                CityDb("").AddDatePOut("outtime");
                // Customer discount rates use the same steps; only the procedure name changes.
                ds = CityDb("").GetDateSetBySql("GB_PRO_CustPrice");
                outtime = DateUtil.Format(BaseUtil.VarToDate(CityDb("").GetOutPValue("outtime")));
            }
            catch (Exception e)
            {
                throw e;
            }
            return ds;
        }

        /// <summary>
        /// 款分类信息下载
        /// </summary>
        public static DataSet GetCommSeries(string time, out string outtime)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddDateP("time", BaseUtil.VarToDate(DateUtil.Format(BaseUtil.VarToDate(time))));
                CityDb("").AddDatePOut("outtime");
                // Style categories use the same steps; only the procedure name changes.
                ds = CityDb("").GetDateSetBySql("GB_PRO_CommSeries");
                outtime = DateUtil.Format(BaseUtil.VarToDate(CityDb("").GetOutPValue("outtime")));
            }
            catch (Exception e)
            {
                throw e;
            }
            return ds;
        }

        /// <summary>
        /// 物流快递公司
        /// </summary>
        public static DataSet GetLogisticsCompany(string time, out string outtime)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddDateP("time", BaseUtil.VarToDate(DateUtil.Format(BaseUtil.VarToDate(time))));
                CityDb("").AddDatePOut("outtime");
                // Logistics companies use the same steps; only the procedure name changes.
                ds = CityDb("").GetDateSetBySql("GB_PRO_CommLogistic");
                outtime = DateUtil.Format(BaseUtil.VarToDate(CityDb("").GetOutPValue("outtime")));
            }
            catch (Exception e)
            {
                throw e;
            }
            return ds;
        }

        /// <summary>
        /// 删除下载错误信息
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="Keys">主键Id</param>
        /// <param name="errorKeys">错误主键信息</param>
        public static void UpdateDateOnError(string TableName,string Keys, ref string errorKeys)
        {
            try
            {
                // Id is added on both branches. Table is added only for tables other than
                // comm_commdelivery, which uses GB_PRO_Error1 with Id alone.
                CityDb("").AddStrP("Id", Keys);
                // TableName is lower-cased before the comparison, so "Comm_CommDelivery" also
                // takes the second branch. A null TableName throws here.
                if (TableName.ToLower() != "comm_commdelivery")
                {
                    CityDb("").AddStrP("Table", TableName);
                    CityDb("").ExecByOracle("GB_PRO_Error");
                }
                else
                {
                   CityDb("").ExecByOracle("GB_PRO_Error1");
                }
                // errorKeys is cleared only when the procedure returns without an exception. On
                // failure it keeps its value and the exception propagates.
                errorKeys = "";
            }
            catch (Exception e)
            {
                throw e;
            }
        }      
            #endregion
    }
}
