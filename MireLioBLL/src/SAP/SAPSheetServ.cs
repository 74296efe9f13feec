/*
 * Reads SAP sheet data through stored procedures on the database returned by CityDb(""). It covers
 * delivery sheets for a time, stock quantity for one warehouse and item or for all stock, and
 * sheet numbers for a type and date. Parameters are added through separate CityDb("") calls before
 * the call that runs the procedure, so that order must be kept.
 */
using System;
using Quanerel.Core;
using System.Data;

namespace MireLio.BLL.SAP
{
    public class SAPSheetServ:BaseServ
    {
        /// <summary>
        /// 获取配送单
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DataSet GetDelivery(string time, out string outtime)
        {
            // ds starts null here and in GetSheet, and these two use GetDateSet. The stock queries
            // start from an empty DataSet and use GetDateSetBySql.
            DataSet ds = null;
            try
            {
                // Same time round trip and outtime handling as the download methods in
                // BaseInfoServ.
                CityDb("").AddDateP("time", BaseUtil.VarToDate(DateUtil.Format(BaseUtil.VarToDate(time))));
                CityDb("").AddDatePOut("outtime");
                ds = CityDb("").GetDateSet("GB_PRO_Delivery");
                outtime = DateUtil.Format(BaseUtil.VarToDate(CityDb("").GetOutPValue("outtime")));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        ///  库存查询
        /// </summary>
        /// <param name="wareHouseId"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public static DataSet GetStockQty(string wareHouseId, string itemId)
        {
            DataSet ds = new DataSet();
            try
            {
                // The warehouse and item codes are passed as string parameters named WhsCode and
                // ItemCode.
                CityDb("").AddStrP("WhsCode", wareHouseId);
                CityDb("").AddStrP("ItemCode", itemId);
                ds = CityDb("").GetDateSetBySql("GB_PRO_StockCount");

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }


        /// <summary>
        ///  库存查询
        /// </summary>
        /// <returns></returns>
        public static DataSet GetStock()
        {
            DataSet ds = new DataSet();
            try
            {
                // No parameters are added, so the procedure runs without any.
                ds = CityDb("").GetDateSetBySql("GB_PRO_StockAllCount");

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }


        /// <summary>
        /// 获取sap的单据号
        /// </summary>
        /// <param name="sheetType"></param>
        /// <param name="operDate">单据日期</param>
        /// <returns></returns>
        public static DataSet GetSheet(string sheetType, string operDate)
        {
            DataSet ds = null;
            try
            {
                CityDb("").AddStrP("type", sheetType);
                // operDate is converted with VarToDate alone, without the DateUtil format round
                // trip used for the time parameters.
                CityDb("").AddDateP("date", BaseUtil.VarToDate(operDate));

                ds = CityDb("").GetDateSet("GB_PRO_POSSheetID");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }


    }

}
