/*
 * Static service methods for a point-of-sale back end. They read member-points and credit rules,
 * sheet numbers, supervisor rights, MAC-address authorization, price-tag print data and
 * online-order records from the store database reached through CityDb(), and they change order,
 * delivery and indent states. Lookup procedures take a flow id and hand the highest one back
 * through an out parameter. Price-tag methods turn the XML that the database returns into a GB2312
 * stream that begins with a matching XML declaration. Most statements are built as text, with
 * values escaped by EscapeSql or turned into IN lists by ToSqlInList. The two transactional
 * methods call BeginTrans first and end with CommitTrans, or with RollBackTrans on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Quanerel.Core;
using MireLio.Common;
using System.Text;
using ElleRio.BaseInfo;
using System.Xml;
using System.Linq;
using ElleRio.Sheet;
using System.Net;
using System.Configuration;

namespace MireLio.BLL.Shop
{
    /// <summary>
    /// 基本信息服务类
    /// </summary>
    public partial class BaseInfoServ : BaseServ
    {
        #region 查询分店积分、消费、积分规则信息
        /// <summary>
        /// 查询分店积分、次数换消费金额配置信息
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="outFlowId"></param>
        /// <returns></returns>
        public static DataSet GetVipClsBranchGrant(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Input and output parameters are registered on CityDb() before the procedure
                // runs, and MaxFlowId is read only after it returns. The caller receives the
                // highest flow id that the procedure reports, alongside the rows.
                CityDb().AddIntP("FlowId", flowId);
                CityDb().AddIntPOut("MaxFlowId");
                ds = CityDb().GetDateSetBySql("WCF_Pr_Get_VipClsBranchGrant");
                outFlowId = BaseUtil.VarToInt(CityDb().GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        //家庭客户一次券不同消费额所能使用的一次券类型如100元-50元，200-75元 
        public static DataSet GetVipCreditBranchGrant(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Same add-parameters, run, read-output order as the other flow-id lookups, here
                // against the credit-voucher grant procedure.
                CityDb().AddIntP("FlowId", flowId);
                CityDb().AddIntPOut("MaxFlowId");
                ds = CityDb().GetDateSetBySql("WCF_Pr_Get_VipCreditBranchGrant");
                outFlowId = BaseUtil.VarToInt(CityDb().GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 查询基础积分设置
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="outFlowId"></param>
        /// <returns></returns>
        public static DataSet GetVipBaseIntegralEntityList(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // The base points settings come back in the DataSet. The procedure's MaxFlowId
                // output is converted to int and returned through outFlowId.
                CityDb().AddIntP("FlowId", flowId);
                CityDb().AddIntPOut("MaxFlowId");
                ds = CityDb().GetDateSetBySql("WCF_Pr_Get_VipBaseIntegral");
                outFlowId = BaseUtil.VarToInt(CityDb().GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 查询推荐积分设置
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="outFlowId"></param>
        /// <returns></returns>
        public static DataSet GetVipReferComSettingEntityList(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Referral points settings use the same FlowId in and MaxFlowId out contract as
                // the other lookups in this region.
                CityDb().AddIntP("FlowId", flowId);
                CityDb().AddIntPOut("MaxFlowId");
                ds = CityDb().GetDateSetBySql("WCF_Pr_Get_VipReferComSetting");
                outFlowId = BaseUtil.VarToInt(CityDb().GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 查询积分倍数设置
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="outFlowId"></param>
        /// <returns></returns>
        public static DataSet GetVipMultipleIntegral(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Points-multiple settings follow the same contract. outFlowId is assigned only if
                // the procedure call succeeds, because any exception is rethrown.
                CityDb().AddIntP("FlowId", flowId);
                CityDb().AddIntPOut("MaxFlowId");
                ds = CityDb().GetDateSetBySql("WCF_Pr_Get_VipMultipleIntegral");
                outFlowId = BaseUtil.VarToInt(CityDb().GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ds;
        }
        #endregion

        #region 得到单据编号

        /// <summary>
        /// 获取单据编号
        /// </summary>
        /// <param name="sheetType"></param>
        /// <param name="OperBranchId"></param>
        /// <param name="SheetNo"></param>
        public static void GetSheetNo(string sheetType, string OperBranchId, out string SheetNo)
        {
            DataSet ds = new DataSet();
            try
            {
                // The sheet number is produced by sys_pr_get_sheetno from the sheet type and
                // operating branch, and the result is taken from the SheetNo output parameter.
                CityDb().AddStrP("sheetType", sheetType);
                CityDb().AddStrP("OperBranchId", OperBranchId);
                CityDb().AddStrPOut("SheetNo");
                ds = CityDb().GetDateSetBySql("sys_pr_get_sheetno");
                SheetNo = BaseUtil.VarToStr(CityDb().GetOutPValue("SheetNo"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 验证主管权限
        /// <summary>
        /// 验证主管权限
        /// </summary>
        /// <param name="OperId"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        public static string SelectOperId(string OperId, string Password)
        {
            try
            {
                // Looks up CashierGrant for an active operator (Status '1') whose id and password
                // both match. EscapeSql doubles single quotes so each value stays inside its
                // string literal.
                string sqlStr = " select CashierGrant from  Operator where Id ='" + EscapeSql(OperId) + "'  and Password ='" + EscapeSql(Password) + "' and Status='1'";
                return BaseUtil.VarToStr(CityDb().GetScalar(sqlStr));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 添加未授权的Mac地址记录。
        /// </summary>
        /// <param name="macAddr"></param>
        /// <param name="operId"></param>
        /// <param name="branchId"></param>
        /// <param name="branchName"></param>
        /// <returns></returns>
        public static string AddMacAddReq(string macAddr, string operId, string branchId, string branchName)
        {
            try
            {
                string ret = "";
                // A new request row is inserted only when MacAddrIsApproving returns "-1", meaning
                // no stored entry covers these addresses. In that case the wait message is
                // returned. Any other flag returns an empty string.
                string approveFlag = MacAddrIsApproving(macAddr);
                if (approveFlag == "-1")
                {
                    ret = "您已经提交授权申请，请等待管理员审核通过后再次登录。";

                    // The new row is stored with ApproveFlag '0' and the current server time from
                    // getdate(). SqlUtil.GetSQLValue supplies the quoted values for the VALUES
                    // list.
                    var insertSql = string.Format("INSERT INTO [SysMacAddr] ([MacAddr], [OperId], [OperBranchId], [OperDate], [ApproveFlag],[Memo]) VALUES ({0}, {1}, {2}, getdate(), '0','前台POS提交的授权申请。')",
                        SqlUtil.GetSQLValue(macAddr), SqlUtil.GetSQLValue(operId),SqlUtil.GetSQLValue(branchId) ,SqlUtil.GetSQLValue(branchName));

                    CityDb().Exec(insertSql);
                }

                return ret;
            }
            catch (Exception e)
            {

                // Exceptions are not thrown to the caller; the message becomes the return value. A
                // non-empty result can therefore mean either a submitted request or a failure.
                return e.Message;
            }
        }
        //为了方便开发，加入当web.config当中配置了running_on_kemai的值为true的话总是返回授权成功。

        /// <summary>
        /// 判断服务器中记录的授权Mac地址组合中是否含有本地的Mac地址。
        /// </summary>
        /// <param name="localMacAddrList"></param>
        /// <returns></returns>
        public static string MacAddrIsApproving(string localMacAddrList)
        {
            // When the app setting running_on_quanerel is exactly "true", "1" is returned at once
            // and SysMacAddr is not read.
            string condition = ConfigurationManager.AppSettings["running_on_quanerel"];
            if (condition == "true")
            {
                return "1";
            }

            // Starts at "-1" so an empty SysMacAddr table, or no matching row, yields "-1".
            var approveFlag = "-1";
            string sqlStr = "select MacAddr,ApproveFlag from SysMacAddr";
            DataTable macAddrRetTable = CityDb().GetTable(sqlStr);


            bool isMacMatch = false;
            String macAddrsStr = "";


            // Each row stores a ';'-separated group of addresses. A row matches only if every
            // address in its group occurs as a substring of localMacAddrList. For example, row
            // "AA;BB" matches local "AA,BB,CC", but row "AA;DD" fails on DD and resets the flag to
            // "-1". The first matching row's ApproveFlag is returned.
            foreach (DataRow dr in macAddrRetTable.Rows)
            {
                isMacMatch = true;
                macAddrsStr = BaseUtil.VarToStr(dr["MacAddr"]);
                approveFlag = BaseUtil.VarToStr(dr["ApproveFlag"]);

                var arrMac = macAddrsStr.Split(';');

                foreach (string mac in arrMac)
                {
                    if (!localMacAddrList.Contains(mac))
                    {
                        isMacMatch = false;
                        approveFlag = "-1";
                        break;
                    }
                }
                if (isMacMatch)
                {
                    break;
                }

            }

            return approveFlag;
        }
        #endregion
        #region 判断分店是否存在未验收数据

        public static bool GetAccountFlag(string BranchId, string OperId, string Datetime)
        {
            // Datetime needs at least ten characters. Its first ten are compared with
            // convert(varchar(10), PayOperDate, 120), so they must be in yyyy-MM-dd form.
            string operDate = Datetime.Substring(0, 10);
            string strsql = string.Format(" select count(*) from PayAndCheckAccountFlow " +
                                                   " where BranchId='{0}' " +
                                                   "   and PayOperId='{1}' and convert(varchar(10),PayOperDate,120)='{2}' and SaveFlag='1' ",
                                                   EscapeSql(BranchId), EscapeSql(OperId), EscapeSql(operDate));
            int num = BaseUtil.VarToInt(CityDb().GetScalar(strsql));
            // Returns true only when the count of saved records (SaveFlag '1') for this branch,
            // operator and day is zero; any positive count gives false.
            return num > 0 ? false : true;
        }

        #endregion

        #region 分店绑定MACAddr
        /// <summary>
        /// 更新分店中的是否绑定MAC地址
        /// </summary>
        /// <param name="MacAddr"></param>
        /// <param name="BranchId"></param>
        public static bool isUpdateBranchMac(string MacAddr, string BranchId)
        {
            bool flag = false;
            // Both updates run in one transaction, and a failure in either rolls back both before
            // the exception is rethrown.
            CityDb().BeginTrans();
            try
            {
                // Clears this MAC from every branch that holds it in Other1, and then writes it to
                // the target branch. After a successful call the MAC is therefore bound only to
                // BranchId.
                string strsql1 = string.Format("update   Branch  set Other1='' where Other1='{0}'", EscapeSql(MacAddr));
                CityDb().Exec(strsql1);

                string strsql2 = string.Format("update Branch set Other1='{0}' where Id='{1}'", EscapeSql(MacAddr), EscapeSql(BranchId));
                int returnResult = CityDb().Exec(strsql2);
                // If BranchId matches no row, the clearing step still commits and false is
                // returned.
                flag = returnResult > 0 ? true : false;          
                CityDb().CommitTrans();

            }
            catch (Exception ex)
            {
                CityDb().RollBackTrans();
                throw ex;
            }
            return flag;
        }

        #endregion 

        /// <summary>
        /// 总公司信息
        /// </summary>
        /// <returns></returns>
        public static DataTable getheadCustomInfo()
        {
            DataTable dt = new DataTable();
            try
            {
                // The head office is taken to be the branch row whose Id equals its own ParentId.
                string strsql = @"
                      select Id,Name from Branch where id=ParentId";
                dt = CityDb().GetTable(strsql);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }

        public static DataTable GetReturnMoneyById(string SheetId, string branchs)
        {
            DataTable dt = new DataTable();
            try
            {
                // Combines delivery notes and retail indents for one voucher within the listed
                // branches, keeping only rows with OrderAmt above zero. Each table's status codes
                // map to their own labels. DeliveryNote codes 0 to 3 are named, and any other code
                // shows the cancellation label. RetailIndent uses State 0 or 1, with the same
                // fallback. UNION also removes identical rows.
                string strsql = @"select a.VoucherId, a.Id,CAST(a.OrderAmt as numeric(12, 2)) as OrderAmt,Status,case when Status='0' then '未送货' when Status='1' then '送货中' when Status='2' then '取消送货' when Status='3' then '已送货' else '退订' end as StatusName,convert(char(16), a.OperDate, 120) as OperDate from DeliveryNote a where a.OrderAmt>0 and a.VoucherId="
                                    + SqlUtil.GetSQLValue(SheetId) + @"   and a.BranchId in (" + ToSqlInList(branchs) + ")"
                                    + " union select b.VoucherId,b.Id,CAST(b.OrderAmt as numeric(12, 2)) as OrderAmt,State as Status,case when State='0' then '未提货' when State='1' then '已提货' else '退订' end as StatusName,convert(char(16), b.OperDate, 120) as OperDate from RetailIndent b where b.OrderAmt>0 and b.VoucherId="
                                    + SqlUtil.GetSQLValue(SheetId) + " and b.BranchId in (" + ToSqlInList(branchs) + ")";

                dt = CityDb().GetTable(strsql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        public static DataTable GetRetailIndentEntityById(string SheetId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Returns the item lines (item, quantity, original and actual price) of one retail
                // indent, matched by SheetId.
                string strsql = @"
                      select ItemId,ActualQty,OriginalPrice,ActualPrice from RetailIndentEntry where SheetId=" + SqlUtil.GetSQLValue(SheetId);
                dt = CityDb().GetTable(strsql);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }

        public static DataTable GetDeliveryNoteEntryById(string SheetId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Same columns as the retail indent lines, read from the delivery note lines of
                // one sheet.
                string strsql = @"
                      select ItemId,ActualQty,OriginalPrice,ActualPrice from DeliveryNoteEntry where SheetId=" + SqlUtil.GetSQLValue(SheetId);
                dt = CityDb().GetTable(strsql);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }

        public static DataTable getbranchCustomInfo(string macAddr)
        {
            DataTable dt = new DataTable();
            try
            {
                // Finds the branch whose Other1 holds this MAC, which is the column that
                // isUpdateBranchMac writes.
                string strsql = @"
                      select Id,Name from Branch where Other1=" + SqlUtil.GetSQLValue(macAddr);
                dt = CityDb().GetTable(strsql);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }

        #region 获取会员等级列表
        /// <summary>
        /// 获取会员等级列表（VipGradientIntegral表中的数据）
        /// </summary>
        /// <returns></returns>
        public static DataTable GetVipGradientIntegralList()
        {
            DataTable dt = new DataTable();
            try
            {
                // All columns and rows of VipGradientIntegral, with no filter.
                string strsql = @"SELECT * FROM VipGradientIntegral";
                dt = CityDb().GetTable(strsql);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }
        #endregion

        #region 价签打印

        /// <summary>
        /// 获取所有商品
        /// </summary>
        /// <returns></returns>
        public static Stream GetPriceTagItemListALL(string operId = "", string branchId = "", string specFlag = "", string SpecDate = "", string custId = "")
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // The print procedure takes a fixed parameter set. Unused filters are sent as empty
            // strings, and a single page of up to 50000 rows is requested.
            Hashtable param = new Hashtable();
            param["OperId"] = operId;
            param["OperBranchId"] = "";
            param["BranchId"] = branchId;
            param["ItemId"] = "";
            param["MnemonicCode"] = "";
            param["ItemName"] = "";
            param["Barcode"] = "";
            // specFlag picks which single filter SpecDate fills: C for item category, B for brand,
            // S for supplier. Any other flag leaves all three empty.
            param["ItemClsId"] = specFlag.ToUpper() == "C" ? SpecDate : ""; //参数C表示商品类别
            param["ItemBrandId"] = specFlag.ToUpper() == "B" ? SpecDate : "";//参数B表示商品品牌
            param["SupplierId"] = specFlag.ToUpper() == "S" ? SpecDate : ""; //参数S表示供应商
            param["ItemClsName"] = "";
            param["SupplierName"] = "";
            param["OptionId"] = "";
            param["CurrentPage"] = 1;
            param["PageSize"] = 50000;
            param["TotalSize"] = 50000;

            //打印价签时，当特殊打印标识为F（即模糊匹配商品进行打印）时，查询用的存储过程换成Bi_Pr_ImportPrint_Item，其他情况下仍然使用原来的存储过程。
            string sqlProc = "Bi_Pr_SelectPrint_Item";
            // For flag F, SpecDate is read as Barcode;ItemName;ItemClsName;SupplierName with an
            // optional fifth ItemId part. With fewer than four parts, the fuzzy filters stay empty
            // and the default procedure runs.
            if (specFlag.ToUpper() == "F")
            {
                string noItemStr = "<?xml version=\"1.0\" encoding=\"GB2312\"?><ItemColumnData></ItemColumnData>";
                string[] strItemInfoArr = SpecDate.Split(';');
                if (strItemInfoArr.Length >= 4)
                {
                    //4位是否都为空
                    if (string.IsNullOrWhiteSpace(strItemInfoArr[0])
                           && string.IsNullOrWhiteSpace(strItemInfoArr[1])
                           && string.IsNullOrWhiteSpace(strItemInfoArr[2])
                           && string.IsNullOrWhiteSpace(strItemInfoArr[3])
                           && strItemInfoArr.Length == 4)
                    {
                        // Exactly four parts that are all blank return an empty ItemColumnData
                        // document without querying. Five parts with blank values still run the
                        // query.
                        return new MemoryStream(Encoding.GetEncoding("GB2312").GetBytes(noItemStr));
                    }

                    param["Barcode"] = strItemInfoArr[0];
                    param["ItemName"] = strItemInfoArr[1];
                    param["ItemClsName"] = strItemInfoArr[2];
                    param["SupplierName"] = strItemInfoArr[3];

                    // A fifth part switches to Bi_Pr_ImportPrint_Item and filters by that ItemId;
                    // any parts after the fifth are ignored.
                    if (strItemInfoArr.Length > 4)
                    {
                        sqlProc = "Bi_Pr_ImportPrint_Item";
                        param["ItemId"] = strItemInfoArr[4];
                    }
                }
            }
           
            // This is the only query here that passes custId to CityDb.
            ds = CityDb(custId).GetDataSet(param, sqlProc);
          
            if (ds != null && ds.Tables != null)
            {
                dt = ds.Tables[0];
            }

            string itemListXml = "";
            // The procedure returns the whole XML document in the first column of the first row.
            if (dt.Rows.Count > 0)
                itemListXml = dt.Rows[0][0].ToString();

            //设置区域（GB2312：打印接口统一使用中文编码）
            string responseHeader = "<?xml version=\"1.0\" encoding=\"GB2312\"?>";
            // The GB2312 declaration is prepended. With no XML, an empty ItemColumnData root is
            // appended, giving "<?xml …?><ItemColumnData></ItemColumnData>".
            string retResult = responseHeader + itemListXml;
            if (string.IsNullOrEmpty(itemListXml))
                retResult += "<ItemColumnData></ItemColumnData>";
            
            // Bytes are encoded as GB2312 so they agree with the encoding named in the
            // declaration.
            return new MemoryStream(Encoding.GetEncoding("GB2312").GetBytes(retResult));
        }

        /// <summary>
        /// 根据参数获取商品列表
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="branchId"></param>
        /// <param name="specFlag">0所有；1、最新入库；2、最新调价；3、按商品日期取；4单据类型(单据号尾两位为类型)；5、按单据商品取</param>
        /// <param name="SpecDate">商品日期；单据类型(单据号尾两位为类型)；单据号</param>
        /// <returns></returns>
        public static Stream GetBarcodeItemListByParame(string operId, string branchId, string specFlag, string SpecDate)
        {
            string beginDate = "";
            string endDate = "";
            string selectDate = "";
            string IdStr = "";
            string SheetId = "";
            string SheetType = "";
            // Only one filter is set, according to specFlag. "1" sets BeginDate, "2" sets EndDate,
            // "3" sets ItemSelectDate, "4" sets SheetId and SheetType, and "5" sets ItemIdstr as
            // given. Any other value, such as "0", leaves every filter empty.
            if (specFlag == "1") beginDate = SpecDate;
            if (specFlag == "2") endDate = SpecDate;
            if (specFlag == "3") selectDate = SpecDate;
            if (specFlag == "4")
            {
                SheetId = SpecDate;
                if (!String.IsNullOrEmpty(SheetId))
                {
                    // SheetType is the first two characters of the sheet id, so a sheet id
                    // beginning "PI" yields "PI". A non-empty id shorter than two characters
                    // throws.
                    SheetType = SheetId.Substring(0, 2);
                }
            }
            if (specFlag == "5")
            {
                IdStr = SpecDate;

            }

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            Hashtable param = new Hashtable();
            param["OperId"] = operId;
            param["OperBranchId"] = "";
            param["BranchId"] = branchId;
            param["ItemIdstr"] = IdStr;
            param["SheetId"] = SheetId;
            param["SheetType"] = SheetType;
            param["BeginDate"] = beginDate;
            param["EndDate"] = endDate;
            param["ItemSelectDate"] = selectDate;
            param["Message"] = "";
            // The result is handled the same way as in GetPriceTagItemListALL: first cell of the
            // first row, GB2312 header, and an empty root when nothing is returned.
            ds = CityDb().GetDataSet(param, "Bi_DetailPrintGet_Item");

            if (ds != null && ds.Tables != null)
            {
                dt = ds.Tables[0];
            }

            string itemListXml = "";
            if (dt.Rows.Count > 0)
                itemListXml = dt.Rows[0][0].ToString();

            //设置区域（GB2312：打印接口统一使用中文编码）
            string responseHeader = "<?xml version=\"1.0\" encoding=\"GB2312\"?>";
            string retResult = responseHeader + itemListXml;
            if (string.IsNullOrEmpty(itemListXml))
                retResult += "<ItemColumnData></ItemColumnData>";

            return new MemoryStream(Encoding.GetEncoding("GB2312").GetBytes(retResult));
        }

        /// <summary>
        /// 获取商品类别、品牌、供应商
        /// </summary>
        /// <param name="specFlag"></param>
        /// <returns></returns>
        public static Stream GetPriceTagItemCBS(string specFlag)
        {
            string sqlStr = string.Empty;
            // Only C, B and S produce a query, for item categories, brands and suppliers
            // respectively.
            switch (specFlag.ToUpper())
            {
                case "C":
                    // FOR XML PATH with ROOT returns a single cell containing ItemData with one
                    // Item element (No, Name, ParentId) per row. Brands and suppliers send an
                    // empty ParentId so all three lists share one shape.
                    sqlStr = "SELECT Id No,Name,ParentId FROM dbo.ItemCls FOR XML PATH ('Item'),TYPE,ROOT('ItemData')";
                    break;
                case "B":
                    sqlStr = "SELECT Id No,Name,'' ParentId FROM dbo.ItemBrand FOR XML PATH ('Item'),TYPE,ROOT('ItemData')";
                    break;
                case "S":
                    sqlStr = "SELECT Id No,Name,'' ParentId FROM dbo.Supplier FOR XML PATH ('Item'),TYPE,ROOT('ItemData')";
                    break;
            }
            
            IDataReader dr = CityDb().GetReader(sqlStr);
            using (DataTable dt = DbUtil.ConvertTableFromReader(dr))
            {
                // The declaration is added only when the XML is non-empty, so an empty result
                // produces an empty stream.
                string itemListXml = dt.Rows[0][0].ToString();
                if (!string.IsNullOrEmpty(itemListXml))
                {
                    itemListXml = "<?xml version=\"1.0\" encoding=\"GB2312\"?>" + itemListXml;
                }
                // The reader is closed before the stream is returned. The DataTable is disposed by
                // the using block.
                dr.Close();
                return new MemoryStream(Encoding.GetEncoding("GB2312").GetBytes(itemListXml));
            }
        }

        /// <summary>
        /// 打印价签测试
        /// </summary>
        /// <param name="operId"></param>
        /// <param name="BranchId"></param>
        /// <returns></returns>
        public static string TestPrintPriceTag(string operId, string BranchId)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            Hashtable param = new Hashtable();
            // The procedure is called with no parameters. The first cell of the first table holds
            // the price-tag XML.
            ds = CityDb().GetDataSet(param, "Bi_st_GetPrintPriceTagData");

            if (ds != null && ds.Tables != null)
            {
                dt = ds.Tables[0];
            }

            //转换格式（由于输出时编程采用GB2312，所以原始XML格式需简化为 ItemColumnData格式）
            string retXmlTxt = dt.Rows[0][0].ToString();
            // XmlResolver is set to null so nothing outside the string is loaded. Read moves to
            // the first node, and ReadInnerXml takes that node's content. For example,
            // "<Root><A/><B/></Root>" becomes "<ItemColumnData><A/><B/></ItemColumnData>" after
            // the GB2312 header.
            XmlTextReader reader = new XmlTextReader(new StringReader(retXmlTxt));
            reader.XmlResolver = null;
            reader.Read();
            return "<?xml version=\"1.0\" encoding=\"GB2312\"?><ItemColumnData>" + reader.ReadInnerXml() + "</ItemColumnData>";
        }

        /// <summary>
        /// 打印价签（数据类型）
        /// </summary>
        /// <returns></returns>
        public static Stream PriceTagDataType()
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            Hashtable param = new Hashtable();
            ds = CityDb().GetDataSet(param, "Bi_st_GetPrintPriceTagData");

            if (ds != null && ds.Tables != null)
            {
                dt = ds.Tables[0];
            }

            // Same procedure as TestPrintPriceTag, but the XML is kept unchanged and returned as a
            // GB2312 byte stream with only the declaration added.
            string retXmlTxt = dt.Rows[0][0].ToString();

            retXmlTxt = "<?xml version=\"1.0\" encoding=\"GB2312\"?>" + retXmlTxt;
            return new MemoryStream(Encoding.GetEncoding("GB2312").GetBytes(retXmlTxt));
        }

        #endregion

        #region O2O状态变更
        public static void UpdateIndentState(string Id, string State, RetailEntity entity)
        {
            // A VoucherId without "RT" sets State and PickUpDate directly. Otherwise State changes
            // only after the finished quantities cover every line. A null VoucherId throws, and
            // null Details leaves everything unchanged.
            if (!entity.VoucherId.Contains("RT"))
            {
                string updateSql = " update RetailIndent set State ='" + EscapeSql(State) + "',PickUpDate=getdate() where Id='" + EscapeSql(Id) + "'";
                CityDb().Exec(updateSql);
            }
            else
            {
                if (entity.Details != null)
                {
                    //修改带出单的完成量
                    foreach (RetailEntryEntity item in entity.Details)
                    {
                        // Adds this call's quantity to FinishQty, treating NULL as 0, and records
                        // it in lastFinishQty. For example, FinishQty 2 plus ActualQty 3 gives
                        // FinishQty 5 and lastFinishQty 3.
                        string sql = string.Format(@"update RetailIndentEntry
                                            set FinishQty = ISNULL(FinishQty,0) + {0},
                                                lastFinishQty = {0}
                                            where FlowId = '{1}'", item.ActualQty, EscapeSql(Convert.ToString(item.FlowId)));
                        CityDb().Exec(sql);
                    }

                    //检查带出单完成量状态
                    string checkFinishQtySql = string.Format(@"	select COUNT(*)
	                                      from RetailIndent a
                                    inner join RetailIndentEntry b on a.Id = b.SheetId
                                      where a.Id='{0}' and b.ActualQty>ISNULL(b.FinishQty,0)", EscapeSql(Id));
                    // Counts lines whose ActualQty is still above FinishQty. Only a count of zero
                    // lets the indent's State be updated.
                    int checkQty = BaseUtil.VarToInt(CityDb().GetScalar(checkFinishQtySql));
                    if (checkQty == 0)
                    {
                        //完成量正常，修改状态
                        string updateSql = " update RetailIndent set State ='" + EscapeSql(State) + "',PickUpDate=getdate() where Id='" + EscapeSql(Id) + "'";
                        CityDb().Exec(updateSql);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// HTTPget方式请求数据
        /// </summary>
        /// <param name="url">URL地址</param>
        /// <returns></returns>
        private static string GetUrl(string url)
        {
            // Sends a GET request and reads the body as UTF-8 only for status 200.
            string retString = string.Empty;
            try
            {
                HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
                httpWebRequest.Method = "GET";
                using (HttpWebResponse httpWebResponse =  httpWebRequest.GetResponse() as HttpWebResponse)
                {
                    if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                    {
                        using (Stream outStream = httpWebResponse.GetResponseStream())
                        using (StreamReader streamReader = new StreamReader(outStream, System.Text.Encoding.UTF8))
                        {
                            retString = streamReader.ReadToEnd();
                        }
                    }
                }
                return retString;
            }
            catch (Exception)
            {
                // Any exception, including the WebException that GetResponse raises for error
                // statuses, produces the empty string instead of being thrown.
                return retString;
            }
        }
        #region O2O退货修改状态

        public static void UpdateStateByReturnId(string Id)
        {
            // The first two characters of Id choose the table. RA sets RetailIndent.State to '2'
            // and DA sets DeliveryNote.Status to '4'. Only these two prefixes build an update
            // statement, and an Id shorter than two characters throws.
            string flag = Id.Substring(0, 2);
            string updateSql = "";
            if (flag == "RA")
            {
                updateSql = " update RetailIndent set State ='2' where Id='" + EscapeSql(Id) + "'";
            }
            if (flag == "DA")
            {
                updateSql = " update DeliveryNote set Status ='4' where Id='" + EscapeSql(Id) + "'";
            }
            CityDb().Exec(updateSql);
        }
        #endregion

        #region 获取制定线上单的可用带出单

        public static DataTable SelectRetailIndent(string O2OId, string BranchIds)
        {
            DataSet ds = new DataSet();
            // The subquery finds the Retail id for the online order number. SQL Server raises an
            // error if it returns more than one row. The indents are then limited to the
            // comma-separated branch list.
            string sql = string.Format(@"select * from RetailIndent where
                                                VoucherId=(select ID from Retail where O2oOrderno='{0}') 
                                                and BranchId in ({1}) ", EscapeSql(O2OId), ToSqlInList(BranchIds));
            try
            {
                ds = CityDb().GetDateSetByText(sql);
            }
            catch (Exception ex)
            {

                throw ex;
            }

            return (ds.Tables[0] == null) ? null : ds.Tables[0];
        }

        public static DataTable SelectRetailIndentEntry(string SheetId)
        {
            DataSet ds = new DataSet();
            // Joins lines to Item and Unit in the WHERE clause. A line whose item or unit row is
            // missing is left out.
            string sql = string.Format(@"select a.SheetId,a.ItemId,b.Name as ItemName,b.Barcode,c.name as UnitName,a.ActualQty,a.OriginalPrice,a.ActualPrice,a.SubAmt,a.AssistantId
                from RetailIndentEntry a,Item b,Unit c where 1=1 and a.ItemId=b.Id and b.UnitId=c.Id  and SheetId='{0}'", EscapeSql(SheetId));
            try
            {
                ds = CityDb().GetDateSetByText(sql);
            }
            catch (Exception ex)
            {

                throw ex;
            }

            return (ds.Tables[0] == null) ? null : ds.Tables[0];
        }



        #endregion

        #region 查询O2O线上视图的线下单同步

        public static int GetOnLineCount(string BranchId, string OperDate)
        {
            try
            {
                // Adds two counts. The first is pending delivery notes (Status '0') that this
                // branch distributes to other branches, created after the given time. The second
                // is online orders for this branch in status 0 or 1, updated after that time. Both
                // comparisons are strictly greater-than.
                string strsql = string.Format(@"select 
                                                (select count(*) 
                                                 from DeliveryNote 
                                                 where OperDate>'{0}' and 
                                                       DCBranchId='{1}' and  BranchId<>'{1}' and
                                                       Status='0')
                                                 +
                                                 (select COUNT(1) 
                                                 from kmmicro_t_order_master 
                                                 where BranchNo='{1}' and status in (0,1)
                                                 and UpdateDate >'{0}')",
                                                 BaseUtil.VarToDate(OperDate).ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(BranchId));

                return BaseUtil.VarToInt(CityDb().GetScalar(strsql));
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }

        #endregion

        #region 注销时，修改线上订单状态为（待确认），启动时修改状态为（已确认，待发货）
        public static string updateOnDeliveryStatus(RetailEntity Retail, string PayFlag,bool isSendMsg = false, string SendMsg = "")
        {
            // Only the first delivery note is used. First throws on an empty list, and this
            // happens before the transaction begins.
            var List = Retail.DeliveryNoteList.ToList<DeliveryNoteEntity>();
            DeliveryNoteEntity entity = List.First<DeliveryNoteEntity>();
            string ret = "0";
            CityDb().BeginTrans();
            try
            {

                // Status, operator, amount and express number are always written. The OperId1 and
                // OperId2 pairs are added only when those ids are not null.
                StringBuilder strSql = new StringBuilder(" update DeliveryNote set DeliveryOper = '" + EscapeSql(entity.DeliveryOper) + "' ,Status = '" + EscapeSql(entity.Status) + "' ,SheetAmt='" + entity.SheetAmt.ToString() + "' ,ExpressSheetId = '" + EscapeSql(entity.ExpressSheetId) + "' ");
                if (entity.OperId1 != null)
                {
                    strSql.Append(" ,OperId1 = '" + EscapeSql(entity.OperId1) + "' ,OperDate1 = '" + EscapeSql(Convert.ToString(entity.OperDate1)) + "' ");
                }
                if (entity.OperId2 != null)
                {
                    strSql.Append(" ,OperId2 = '" + EscapeSql(entity.OperId2) + "' ,OperDate2 = '" + EscapeSql(Convert.ToString(entity.OperDate2)) + "' ");
                }
                strSql.Append(" where Id = '" + EscapeSql(entity.Id) + "'");
                LogProvider.WriterLog(typeof(BaseInfoServ), "3", "", "", "");
                int returnResult = CityDb().Exec(strSql.ToString());
                // With payment details, InsertRetailPayInfo runs inside this transaction, and any
                // exception it throws rolls back the delivery update too.
                if (Retail.RetailPayDetails != null)
                {
                    ShopSheetServ.InsertRetailPayInfo(Retail,SendMsg);
                }
                else
                {
                    // The member message is optional. Errors here are logged and swallowed so the
                    // delivery update can still commit.
                    try
                    {
                        if (isSendMsg && !string.IsNullOrEmpty(Retail.VipId))
                        {
                            string encryptBalance = string.Empty;
                            double balance = 0;
                            string cardType = string.Empty;
                            string openId = string.Empty;
                            string strSql1 = "select EncryptBalance,CardFlag,VipClsId,Other3 from Vip where Id=" + SqlUtil.GetSQLValue(Retail.VipId);
                            DataSet ds1 = CityDb().GetDateSetByText(strSql1);
                            DataTable dtVip = ds1.Tables[0];
                            // Card type, open id and decrypted balance are filled only when
                            // exactly one Vip row matches.
                            if (dtVip.Rows.Count == 1)
                            {
                                encryptBalance = BaseUtil.VarToStr(dtVip.Rows[0]["EncryptBalance"]);
                                balance = BaseUtil.VarToFloat(StreamUtil.Decrypt(encryptBalance, "<vip-balance-key>"));
                                cardType = BaseUtil.VarToStr(dtVip.Rows[0]["VipClsId"]);
                                openId = BaseUtil.VarToStr(dtVip.Rows[0]["Other3"]);
                            }

                            if (!string.IsNullOrEmpty(openId))
                            {
                                // BranchId is written to both BranchName and BranchNo, and SendMsg
                                // goes into Memo. The row is inserted with Status 0 and a fresh
                                // NEWID().
                                string sql =
                                    string.Format(
                                        " insert into kmmicro_t_vip_message(ID,Type,CardNo,CardType,Amount,BranchName,BranchNo,CreateTime,Status,Memo,OrderId,Balance,OpenId)\r\n                            values (NEWID(),'Cost','{0}','{1}',{2},'{3}','{3}',getdate(),0,'{7}','{4}',{5},'{6}');",
                                        EscapeSql(Retail.VipId), EscapeSql(cardType), Retail.Amount, EscapeSql(Retail.BranchId), EscapeSql(Retail.Id)
                                        ,balance, EscapeSql(openId), EscapeSql(SendMsg));
                                CityDb().Exec(sql);
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                        LogProvider.WriterLog(typeof(ShopSheetServ), "更新送货单标识", "更新送货单标识", "发送会员消息Cost：" + ex.Message, "");
                    }
                }
                LogProvider.WriterLog(typeof(BaseInfoServ), "4", "", "", "");
                // Monthly settlement runs only when the update hit a row and the new status is
                // "3". The settling branch is looked up from OperId2's operator record, and
                // sheetAmt is sent as 0.
                if (returnResult > 0 && entity.Status == "3")
                {
                    string operBranch = " select BranchId from Operator where Id='" + EscapeSql(entity.OperId2) + "' ";
                    LogProvider.WriterLog(typeof(BaseInfoServ), Retail.Id, "xxxxxxxxxx", "", "");
                    Hashtable param = new Hashtable();
                    //采购单编码
                    param["SheetId"] = entity.Id;
                    //零售单编码
                    param["RTSheetId"] = Retail.Id;
                    param["sheetAmt"] = 0;
                    //物流修改人
                    param["OperId"] = entity.OperId2;
                    //物流修改人所在公司编号
                    param["OperBranchId"] = BaseUtil.VarToStr(CityDb().GetScalar(operBranch));
                    param["ApproveOper"] = entity.OperId2;
                    //送货后更新门店月结算情况
                    CityDb().GetDataSet(param, "Dm_Pr_Balance_DeliveryNodeDone");
                }
                // Returns "1" after commit. On any failure the error is logged, the transaction is
                // rolled back and the exception message is returned.
                ret = "1";
                CityDb().CommitTrans();
            }
            catch (Exception ex)
            {
                LogProvider.WriterLog(typeof(BaseInfoServ), "updateOnDeliveryStatus", ex.Message.ToString(), "", ex.StackTrace);

                CityDb().RollBackTrans();
                ret = ex.Message;
            }
            return ret;


        }
        #endregion

        #region 注销时检查是否存在其他状态业务单
        /// <summary>
        /// 注销时检查是否存在其他状态业务单
        /// </summary>
        /// <param name="O2OId"></param>
        /// <returns></returns>
        public static int checkOnDelivery(string O2OId)
        {
            try
            {
                // Counts online orders of ordertype 1 that reference this order through OldSheetNo
                // and have a status other than 5 or 6.
                string strsql = string.Format(@" select COUNT(*) as num 
                                              from kmmicro_t_order_master
                                              where OldSheetNo = '{0}' and Status <> '5' and Status <> '6' and ordertype = 1", EscapeSql(O2OId));
                int result = BaseUtil.VarToInt(CityDb().GetScalar(strsql));

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 修改线上订单状态为（已确认3，待发货）
        /// <summary>
        /// 修改线上订单状态为（已确认，待发货）
        /// </summary>
        /// <param name="Ids">需要确认的订单记录ID</param>
        /// <param name="Flag">(0,未确认)010,(1，已确认，待发货)023,(2，配送中)024,(3，已送达)027</param>
        /// <returns></returns>
        public static bool updateOnLineStatus(string Ids, string Flag, string BranchMo)
        {
            try
            {
                // Flag "1" passes the ids and BranchMo to WCF_Pr_InsertOrder. Any other flag is
                // written directly as the status of each listed Sheet_No. Failures are thrown, so
                // the return value is true whenever the method returns.
                if (Flag == "1")
                {
                    CityDb().Exec(" exec WCF_Pr_InsertOrder '" + EscapeSql(Ids) + "','" + EscapeSql(BranchMo) + "'");
                }
                else
                {
                    // Ids is comma-separated. Escaping is applied before the comma replacement, so
                    // "A,B" becomes ('A','B'). Unlike ToSqlInList, parts are not trimmed.
                    CityDb().Exec(" update kmmicro_t_order_master set status = '" + EscapeSql(Flag) + "' where Sheet_No in ('" + EscapeSql(Ids).Replace(",", "','") + "')");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }
        public static bool updateRefundOnLineStatus(string Ids, string Flag, string BranchMo)
        {
            try
            {
                // Flag "8" passes the ids and BranchMo to WCF_Pr_InsertRefundOrder. Other flags
                // update status directly, with the same comma handling as updateOnLineStatus.
                if (Flag == "8")
                {
                    CityDb().Exec(" exec WCF_Pr_InsertRefundOrder '" + EscapeSql(Ids) + "','" + EscapeSql(BranchMo) + "'");
                }
                else
                {
                    CityDb().Exec(" update kmmicro_t_order_master set status = '" + EscapeSql(Flag) + "' where Sheet_No in ('" + EscapeSql(Ids).Replace(",", "','") + "')");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Null stays null. Otherwise each single quote is doubled, so a'b becomes a''b.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 将逗号分隔的编号列表转换为IN子句中的字符串常量列表
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private static string ToSqlInList(string values)
        {
            // Each comma-separated part is trimmed. If a part is already wrapped in quotes, one
            // pair is stripped and its doubled quotes are restored, and then the part is escaped
            // and re-quoted. For example, "01, '02'" becomes "'01','02'", while null or empty
            // input gives a single empty literal ''.
            List<string> items = new List<string>();
            foreach (string part in (values ?? string.Empty).Split(','))
            {
                string item = part.Trim();
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                items.Add("'" + EscapeSql(item) + "'");
            }
            return string.Join(",", items.ToArray());
        }
    }
}
