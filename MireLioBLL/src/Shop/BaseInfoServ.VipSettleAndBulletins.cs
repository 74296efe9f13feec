/*
 * Supplies static read and write helpers for the cashier front end, working against the database
 * that CityDb("") returns. Most methods run one query or stored procedure and hand back a
 * DataTable, list, dictionary or scalar, returning null or an empty result when nothing comes
 * back. Values built into SQL text go through EscapeSqlValue or SqlUtil.GetSQLValue. VipSettleExec
 * instead uses named parameters, which it clears and re-adds before each statement because all
 * calls share CityDb's parameter set. VipSettleExec runs in one transaction: it draws a sheet
 * number, writes header, entry and payment rows, debits stored-value cards, calls the approval
 * procedure and commits, or rolls back and rethrows on any error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Collections;
using BelneFen;
using Quanerel.Core;
using MireLio.Common;
using System.Xml.Linq;



namespace MireLio.BLL.Shop
{
    /// <summary>
    /// 收银前台基础业务
    /// </summary>
    public partial class BaseInfoServ : BaseServ
    {
        /// <summary>
        /// SQL字符串值转义
        /// </summary>
        private static string EscapeSqlValue(string Value)
        {
            // Doubling each single quote keeps a value inside its quoted SQL literal, so ab'c
            // becomes ab''c; null passes through as null.
            return Value == null ? null : Value.Replace("'", "''");
        }

        /// <summary>
        /// 取会员自定义档案
        /// </summary>
        /// <param name="VipId"></param>
        /// <returns></returns>
        public static Dictionary<string, string> VipProInfoById(string VipId)
        {
            // Maps each custom property's display Name to this member's stored value; the result
            // stays empty when there are no property definitions or no VipProInfo row for the
            // member.
            Dictionary<string, string> VipProInfo = new Dictionary<string, string>();
            // A definition's Id is also the name of the VipProInfo column holding that property's
            // value, which is how the loop below looks up each value.
            DataTable ProTb = CityDb("").GetTable(" select Id,Name from CustomProperty where TableName='VipProInfo' ");
            DataTable VipVal = CityDb("").GetTable(" select * from VipProInfo where VipId='" + EscapeSqlValue(VipId) + "' ");
            if (ProTb != null
                && ProTb.Rows.Count > 0
                && VipVal != null
                && VipVal.Rows.Count > 0)
            {
                // Only row 0 of VipProInfo is read for the member.
                foreach (DataRow dr in ProTb.Rows)
                {
                    // The first definition carrying a given Name wins, which also keeps
                    // Dictionary.Add below from throwing on a repeated key.
                    if (VipProInfo.Keys.Contains(dr["Name"]))
                    {
                        //有些属性名称自定义可能会重复
                        continue;
                    }
                    else
                    {
                        //属性为空表示没有赋值
                        if (string.IsNullOrEmpty(BaseUtil.VarToStr(VipVal.Rows[0][BaseUtil.VarToStr(dr["Id"])]))) continue;

                        //验证保修失效日期
                        string Id = BaseUtil.VarToStr(dr["Id"]);
                        // The property whose Id is ProductionDate is dropped once that date has
                        // passed. Today at midnight minus the stored date is positive only when
                        // the stored date is earlier than today, so yesterday (1 day) is skipped,
                        // while today (0) or a later date is kept.
                        if (Id == "ProductionDate"
                                && (BaseUtil.VarToDate(DateTime.Now.ToString("yyyy-MM-dd")) - BaseUtil.VarToDate(VipVal.Rows[0]["ProductionDate"])).TotalDays > 0)
                        {
                            continue;
                        }
                        string key = BaseUtil.VarToStr(dr["Name"]);
                        string value = BaseUtil.VarToStr(VipVal.Rows[0][BaseUtil.VarToStr(dr["Id"])]);
                        VipProInfo.Add(key, value);
                    }
                }
            }
            return VipProInfo;
        }

        /// <summary>
        /// 服务器端多版本
        /// </summary>
        /// <returns></returns>
        public static string ServerMultiVersion_Type()
        {
            // Returns the Value of the System_MultiVersion_Type setting, or an empty string when
            // that setting row is absent.
            string Result = string.Empty;
            DataTable Dt = CityDb("").GetTable("select Value from SysSetting where Id='System_MultiVersion_Type'");
            if (Dt != null && Dt.Rows.Count > 0)
            {
                Result = BaseUtil.VarToStr(Dt.Rows[0][0]);
            }
            return Result;
        }
        /// <summary>
        /// 总部->前置机 自动补货单
        /// </summary>
        public static DataTable GetAutoReplementList(string BranchId, string Mode, string BeginDate, string EndDate)
        {
            // Forwards the branch, mode and date range unparsed as named parameters to
            // WCF_Pr_Get_AutoReplement. Returns the first result table, or null when the procedure
            // returns no tables.
            DataTable Dt = null;
            Hashtable Pra = new Hashtable();
            Pra["BranchId"] = BranchId;
            Pra["Mode"] = Mode;
            Pra["BeginDate"] = BeginDate;
            Pra["EndDate"] = EndDate;
            DataSet ds = CityDb("").GetDataSet(Pra, "WCF_Pr_Get_AutoReplement");
            if (ds != null && ds.Tables.Count > 0)
            {
                Dt = ds.Tables[0];
            }
            return Dt;
        }

        /// <summary>
        /// Returns bulletins not yet expired that target this branch or all branches and whose
        /// FlowId exceeds MaxFlowId, newest OperDate first. A caller can pass the highest FlowId it
        /// already holds to fetch only newer ones. Returns null when no table comes back.
        /// </summary>
        public static DataTable GetBulletinContent(string BranchId, int MaxFlowId)
        {
            DataTable dtReturn = null;
            // Style 120 trimmed to 10 characters gives today as yyyy-mm-dd, so bulletins expiring
            // today still show. Wrapping both the stored BranchId list and the sought id in commas
            // matches only whole entries: id 02 against list 01,02,03 finds ,02, inside ,01,02,03,
            // while id 2 finds nothing. Rows with BranchFlag 0 come back for every branch.
            string SqlText = string.Format
                                        ("SELECT  FlowId,Ttitle,Content,Oper,OperDate,ExpiryDate\r\n" +
                                            "FROM BulletinContent \r\n" +
                                            "WHERE  ExpiryDate >=convert(varchar(10),GETDATE(),120)\r\n" +
                                            "AND (charindex(',{0},',','+BranchId+',')>0 or BranchFlag='0') \r\n" +
                                            "AND FlowId>{1}\r\n" +
                                                                                "ORDER BY OperDate DESC ", EscapeSqlValue(BranchId), MaxFlowId);
            DataSet dsInfo = CityDb("").GetDateSetByText(SqlText);
            if (dsInfo != null && dsInfo.Tables.Count > 0)
            {
                dtReturn = dsInfo.Tables[0];
            }

            return dtReturn;
        }

        /// <summary>
        /// 会员促销方案能用的日月限量
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="VipId"></param>
        /// <param name="PromotionId"></param>
        /// <param name="VipDayLimitNum"></param>
        /// <param name="VipMonthLimitNum"></param>
        public static void GetVipDayMonthRetailNum(string ItemId, string Barcode, string ColorId, string SizeId, string VipId, string PromotionId, ref double VipDayLimitNum, ref double VipMonthLimitNum)
        {
            // Both counts use this one timestamp, so the day and month windows agree even if the
            // call runs across midnight.
            DateTime now = DateTime.Now;
            string SqlText = string.Empty;
            // Every input is quote-escaped before being formatted into the SQL text below.
            ItemId = EscapeSqlValue(ItemId);
            Barcode = EscapeSqlValue(Barcode);
            ColorId = EscapeSqlValue(ColorId);
            SizeId = EscapeSqlValue(SizeId);
            VipId = EscapeSqlValue(VipId);
            PromotionId = EscapeSqlValue(PromotionId);
            // Without both a color and a size, sale lines are matched by Barcode. With both, they
            // are matched by CsColorId and CsSizeId, and the barcode is ignored. In either case,
            // only positive quantities sold to this member under a PromotionSheet containing
            // PromotionId are counted.
            if (string.IsNullOrEmpty(ColorId) || string.IsNullOrEmpty(SizeId))
            {
                SqlText = string.Format(@"select SUM(ActualQty) 
                                from Retail 
                          inner join RetailEntry on retail.Id = RetailEntry.SheetId
                               where ItemId ='{0}' and  Barcode ='{4}'
                                     and VipId ='{1}' 
					                 and PromotionSheet like '%{2}%'
					                 and ActualQty > 0
                                     and BusinessDate ='{3}' ", ItemId, VipId, PromotionId, now.ToString("yyyy-MM-dd"), Barcode);
            }
            else
            {
                SqlText = string.Format(@"select SUM(ActualQty) 
                                from Retail 
                          inner join RetailEntry on retail.Id = RetailEntry.SheetId
                               where ItemId ='{0}' and  CsColorId ='{4}' and CsSizeId ='{5}'
                                     and VipId ='{1}' 
					                 and PromotionSheet like '%{2}%'
					                 and ActualQty > 0
                                     and BusinessDate ='{3}' ", ItemId, VipId, PromotionId, now.ToString("yyyy-MM-dd"), ColorId, SizeId);
            }
            // The incoming ref values are ignored and overwritten. When no sale line matches, SUM
            // yields NULL, and that is what VarToFloat receives.
            VipDayLimitNum = BaseUtil.VarToFloat(CityDb("").GetScalar(SqlText));

            if (string.IsNullOrEmpty(ColorId) || string.IsNullOrEmpty(SizeId))
            {
                // The month window runs from the 1st of the current month up to, but not
                // including, the 1st of the next; AddMonths moves into the next year when the
                // current month is the last.
                SqlText = string.Format(@"select SUM(ActualQty) 
                                        from Retail 
                                  inner join RetailEntry on retail.Id = RetailEntry.SheetId
                                       where ItemId ='{0}' and Barcode ='{5}'
                                             and VipId ='{1}' 
					                         and PromotionSheet like '%{2}%'
					                         and ActualQty > 0
                                             and BusinessDate >='{3}' 
                                             and BusinessDate <'{4}' ", ItemId, VipId, PromotionId, now.ToString("yyyy-MM-01"), now.AddMonths(1).ToString("yyyy-MM-01"), Barcode);
            }
            else
            {
                SqlText = string.Format(@"select SUM(ActualQty) 
                                        from Retail 
                                  inner join RetailEntry on retail.Id = RetailEntry.SheetId
                                       where ItemId ='{0}' and  CsColorId ='{5}' and CsSizeId ='{6}'
                                             and VipId ='{1}' 
					                         and PromotionSheet like '%{2}%'
					                         and ActualQty > 0
                                             and BusinessDate >='{3}' 
                                             and BusinessDate <'{4}' ", ItemId, VipId, PromotionId, now.ToString("yyyy-MM-01"), now.AddMonths(1).ToString("yyyy-MM-01"), ColorId, SizeId);
            }
            VipMonthLimitNum = BaseUtil.VarToFloat(CityDb("").GetScalar(SqlText));
        }


        /// <summary>
        /// 取得POSPayMent列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetPosPayMentList()
        {
            // Collects the Id of every payment method flagged for POS use, keeping the order the
            // query returns and dropping repeated Ids; the list is empty when nothing is found.
            List<string> PosPayMentList = new List<string>();

            string SqlText = @" SELECT Id
                                 FROM Payment 
                                WHERE PosFlag='1' ";
            DataSet dsInfo = CityDb("").GetDateSetByText(SqlText);
            if (dsInfo != null && dsInfo.Tables.Count > 0)
            {
                foreach (DataRow dr in dsInfo.Tables[0].Rows)
                {
                    string Key = BaseUtil.VarToStr(dr["Id"]);
                    if (PosPayMentList.Contains(Key)) { continue; }
                    PosPayMentList.Add(Key);
                }
            }


            return PosPayMentList;
        }


        /// <summary>
        /// 首次调入数据
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        public static DataSet GetFirstTranToXml(string sqlStr)
        {
            // Runs the caller's SQL text unchanged and returns the resulting DataSet.
            return CityDb("").GetDateSetByText(sqlStr);
        }

        /// <summary>
        /// 会员挂账核销
        /// </summary>
        public static bool VipSettleExec(
             XElement VipSettleXml
            )
        {
            // Only ever returned as true: any failure rolls back and rethrows instead of returning
            // false.
            bool Flag = false;

            // The two statements share parameter names and run later as one batch. The first
            // records the card movement in VipCashFlow; the second adds a Cost message row with
            // Status 0, using BranchId for both branch name and number.
            string vipcashCmd = "insert VipCashFlow(VipId,AcqtualAmt,PayAmt,BalanceAmt,Type,OperId,OperDate,BranchId,Memo,SheetId,ItemId,UseCounter)\r\n" +
              "               values(@VipId,@AcqtualAmt,@PayAmt,@BalanceAmt,@Type,@OperId,@OperDate,@BranchId,@Memo,@SheetId,@ItemId,@UseCounter); ";
            string msgCmd = " insert into kmmicro_t_vip_message(ID,Type,CardNo,CardType,Amount,BranchName,BranchNo,CreateTime,Status,Memo,OrderId,Balance,OpenId)\r\n" +
                                        "               values (NEWID(),'Cost',@VipId,@VipClsId,@PayAmt,@BranchId,@BranchId,@OperDate,0,'',@SheetId,@BalanceAmt,@OpenId);";
            try
            {
                // Each header field must be present in the XML; First() throws for a missing
                // element, and the catch below handles it.
                string SheetType = VipSettleXml.Elements("SheetType").First().Value;
                string VipId = VipSettleXml.Elements("VipId").First().Value;
                string SettleAmt = VipSettleXml.Elements("SettleAmt").First().Value;
                string OperId = VipSettleXml.Elements("OperId").First().Value;
                string OperDate = VipSettleXml.Elements("OperDate").First().Value;
                string OperBranchId = VipSettleXml.Elements("OperBranchId").First().Value;
                string ApproveOper = VipSettleXml.Elements("ApproveOper").First().Value;
                string ApproveDate = VipSettleXml.Elements("ApproveDate").First().Value;
                string BranchId = VipSettleXml.Elements("BranchId").First().Value;
                string DutyTime = VipSettleXml.Elements("DutyTime").First().Value;

                // From here until CommitTrans every statement belongs to one transaction, so a
                // failure at any step undoes the header, rows and balance changes written so far.
                CityDb("").BeginTrans();

                CityDb("").AddStrP("SheetType", SheetType);
                CityDb("").AddStrP("OperBranchId", OperBranchId);
                // sys_pr_get_sheetno fills the SheetNo output parameter from SheetType and the
                // operating branch. That number becomes the VipSettle Id and the SheetId of every
                // child row.
                CityDb("").AddStrPOut("SheetNo");
                CityDb("").GetDateSetBySql("sys_pr_get_sheetno");
                string SheetNo = BaseUtil.VarToStr(CityDb("").GetOutPValue("SheetNo"));

                string SqlText = " insert into VipSettle (Id,SheetType,VipId,\r\n" +
                                                      "                                              SettleAmt,OperId,\r\n" +
                                                      "                                              OperBranchId,OperDate,ApproveOper,\r\n" +
                                                      "                                              ApproveDate,ApproveFlag,PosFlag,branchId,DutyTime) \r\n" +
                                                      "                                      values (@Id,@SheetType,@VipId,\r\n" +
                                                      "                                              @SettleAmt,@OperId,\r\n" +
                                                      "                                              @OperBranchId,@OperDate,@ApproveOper,\r\n" +
                                                      "                                              @ApproveDate,@ApproveFlag,@PosFlag,@BranchId,@DutyTime)";
                // Parameters accumulate on the shared CityDb instance, so they are cleared before
                // each new statement to drop those used by the previous call.
                CityDb("").ClearParameters();
                CityDb("").AddStrP("Id", SheetNo);
                CityDb("").AddStrP("SheetType", SheetType);
                CityDb("").AddStrP("VipId", VipId);
                CityDb("").AddStrP("SettleAmt", SettleAmt);
                CityDb("").AddStrP("OperId", OperId);
                CityDb("").AddStrP("OperBranchId", OperBranchId);
                CityDb("").AddStrP("OperDate", OperDate);
                CityDb("").AddStrP("ApproveOper", ApproveOper);
                CityDb("").AddStrP("ApproveDate", ApproveDate);
                // The settlement is written as already approved and as coming from the POS.
                CityDb("").AddStrP("ApproveFlag", "1");
                CityDb("").AddStrP("PosFlag", "1");
                CityDb("").AddStrP("BranchId", BranchId);
                CityDb("").AddStrP("DutyTime", DutyTime);
                CityDb("").Exec(SqlText);

                // Entry fields are read by element name, so every entry must carry all six.
                IEnumerable<XElement> VipSettleEntryXml = VipSettleXml.Elements("VipSettleEntry");

                // A settlement with no entry lines is rejected; the header already inserted is
                // undone by the rollback in the catch.
                if (VipSettleEntryXml == null || VipSettleEntryXml.Count() == 0)
                {
                    throw new Exception("挂账回款异常，未发现明细");
                }
                foreach (XElement xe in VipSettleEntryXml)
                {
                    string Sequence = BaseUtil.VarToStr(xe.Elements("Sequence").First().Value);
                    string VoucherId = BaseUtil.VarToStr(xe.Elements("VoucherId").First().Value);
                    string RPFlag = BaseUtil.VarToStr(xe.Elements("RPFlag").First().Value);
                    string CreditAmt = BaseUtil.VarToStr(xe.Elements("CreditAmt").First().Value);
                    string PaidAmt = BaseUtil.VarToStr(xe.Elements("PaidAmt").First().Value);
                    string PayAmt = BaseUtil.VarToStr(xe.Elements("PayAmt").First().Value);

                    SqlText = " insert into VipSettleEntry (SheetId,Sequence,RPFlag,\r\n" +
                                                        "                                        VoucherId,CreditAmt,PaidAmt,\r\n" +
                                                        "                                        PayAmt,PayDate) \r\n" +
                                                        "                                values (@SheetId,@Sequence,@RPFlag,\r\n" +
                                                        "                                        @VoucherId,@CreditAmt,@PaidAmt,\r\n" +
                                                        "                                        @PayAmt,@PayDate) ";
                    CityDb("").ClearParameters();
                    CityDb("").AddStrP("SheetId", SheetNo);
                    CityDb("").AddStrP("Sequence", Sequence);
                    CityDb("").AddStrP("RPFlag", RPFlag);
                    CityDb("").AddStrP("VoucherId", VoucherId);
                    CityDb("").AddStrP("CreditAmt", CreditAmt);
                    CityDb("").AddStrP("PaidAmt", PaidAmt);
                    CityDb("").AddStrP("PayAmt", PayAmt);
                    // Entry lines take the approval date as their payment date.
                    CityDb("").AddStrP("PayDate", ApproveDate);
                    CityDb("").Exec(SqlText);
                }

                IEnumerable<XElement> VipSettlePayXml = VipSettleXml.Elements("VipSettlePay");
                // Payment lines are optional; without them no card balance is touched.
                if (VipSettlePayXml != null && VipSettlePayXml.Count() > 0)
                {
                    foreach (XElement xe in VipSettlePayXml)
                    {
                        string Sequence = BaseUtil.VarToStr(xe.Elements("Sequence").First().Value);
                        string SellWay = BaseUtil.VarToStr(xe.Elements("SellWay").First().Value);
                        string PayWay = BaseUtil.VarToStr(xe.Elements("PayWay").First().Value);
                        string CardId = BaseUtil.VarToStr(xe.Elements("CardId").First().Value);
                        string CoinId = BaseUtil.VarToStr(xe.Elements("CoinId").First().Value);
                        string ExchangeRate = BaseUtil.VarToStr(xe.Elements("ExchangeRate").First().Value);
                        string PayAmt = BaseUtil.VarToStr(xe.Elements("PayAmt").First().Value);
                        string PayDate = BaseUtil.VarToStr(xe.Elements("PayDate").First().Value);
                        string CardBalance = BaseUtil.VarToStr(xe.Elements("CardBalance").First().Value);

                        SqlText = " insert into VipSettlePay (SheetId,Sequence,SellWay,\r\n" +
                                                            "                                        PayWay,CardId,CoinId,\r\n" +
                                                            "                                        ExchangeRate,PayAmt,PayDate,CardBalance) \r\n" +
                                                            "                                values (@SheetId,@Sequence,@SellWay,\r\n" +
                                                            "                                        @PayWay,@CardId,@CoinId,\r\n" +
                                                            "                                        @ExchangeRate,@PayAmt,@PayDate,@CardBalance) ";
                        CityDb("").ClearParameters();
                        CityDb("").AddStrP("SheetId", SheetNo);
                        CityDb("").AddStrP("Sequence", Sequence);
                        CityDb("").AddStrP("SellWay", SellWay);
                        CityDb("").AddStrP("PayWay", PayWay);
                        CityDb("").AddStrP("CardId", CardId);
                        CityDb("").AddStrP("CoinId", CoinId);
                        CityDb("").AddStrP("ExchangeRate", ExchangeRate);
                        CityDb("").AddStrP("PayAmt", PayAmt);
                        CityDb("").AddStrP("PayDate", PayDate);
                        CityDb("").AddStrP("CardBalance", CardBalance);
                        CityDb("").Exec(SqlText);

                        //储值卡的结算要操作储值卡扣减余额
                        if (PayWay == "E")
                        {
                            // For a PayWay E line, CardId is the Vip Id of the paying card. The
                            // new balance computed here feeds both the VipCashFlow row and the Vip
                            // update.
                            double theEncash = 0;
                            string TheBalance = "";
                            string TheCashTime = "";
                            string TheCardFlag = "";
                            string BranchIdAttach = "";
                            string TheVipClsId = "";
                            string Other3 = string.Empty;
                            // When the Vip lookup does not return exactly one row, the balance,
                            // card flag, class and Other3 stay empty.
                            string cmdQry = "select EncryptBalance,CardFlag,VipClsId,Other3 from Vip where Id=" + SqlUtil.GetSQLValue(CardId);
                            DataSet statDs = CityDb("").GetDateSetByText(cmdQry);
                            DataTable statTbl = statDs.Tables[0];
                            if (statTbl.Rows.Count == 1)
                            {
                                TheBalance = BaseUtil.VarToStr(statTbl.Rows[0]["EncryptBalance"]);
                                TheCardFlag = BaseUtil.VarToStr(statTbl.Rows[0]["CardFlag"]);
                                TheVipClsId = BaseUtil.VarToStr(statTbl.Rows[0]["VipClsId"]);
                                Other3 = BaseUtil.VarToStr(statTbl.Rows[0]["Other3"]);
                            }
                            // The latest VipCashFlow time is read before this payment's own flow
                            // row is inserted, so it reflects earlier usage only.
                            TheCashTime = BaseUtil.VarToStr(CityDb("").GetScalar("select top 1  Operdate from VipCashFlow where vipId=" + SqlUtil.GetSQLValue(CardId) + "Order by OperDate desc"));
                            // A branch with Property 9 is recorded under its ParentId, any other
                            // under its own Id.
                            BranchIdAttach = BaseUtil.VarToStr(CityDb("").GetScalar("select (case Property when 9 then ParentId else Id end) as BranchId from Branch where Id='" + EscapeSqlValue(BaseUtil.VarToStr(BranchId)) + "' "));
                            //储值卡
                            if (TheCardFlag != "2")
                            {
                                // For a stored-value card, the encrypted balance is decrypted, the
                                // payment subtracted and the result rounded to two decimals
                                // through an f2 string, so 100 minus 30.333 gives 69.67.
                                TheBalance = StreamUtil.Decrypt(TheBalance, "YOUR_KEY");
                                theEncash = BaseUtil.VarToFloat((BaseUtil.VarToFloat(TheBalance) - BaseUtil.VarToFloat(PayAmt)).ToString("f2"));
                            }
                            else //计次
                            {
                                // Count cards take the balance sent by the client in CardBalance
                                // rather than computing one.
                                theEncash = BaseUtil.VarToFloat(CardBalance);
                            }
                            // 新增储值卡使用记录
                            CityDb("").ClearParameters();
                            CityDb("").AddStrP("AcqtualAmt", PayAmt);//消费储值余额
                            CityDb("").AddFloatP("BalanceAmt", theEncash);//消费储值余额
                            CityDb("").AddStrP("BranchId", BranchIdAttach);
                            CityDb("").AddStrP("PayAmt", BaseUtil.VarToStr(PayAmt));//消费储值余额
                            CityDb("").AddStrP("OperDate", BaseUtil.VarToStr(OperDate));
                            CityDb("").AddStrP("OperId", BaseUtil.VarToStr(OperId));
                            CityDb("").AddStrP("Type", "1");
                            CityDb("").AddStrP("VipId", BaseUtil.VarToStr(CardId));
                            CityDb("").AddStrP("Memo", "门店POS挂账回款产生");
                            CityDb("").AddStrP("SheetId", BaseUtil.VarToStr(SheetNo));
                            CityDb("").AddStrP("ItemId", "");
                            CityDb("").AddStrP("UseCounter", "");
                            CityDb("").AddStrP("BranchId", BaseUtil.VarToStr(BranchId));
                            CityDb("").AddStrP("VipClsId", TheVipClsId);
                            CityDb("").AddStrP("OpenId", Other3);
                            // The flow row and the message row are written in one call with the
                            // same parameter set.
                            CityDb("").Exec(vipcashCmd + msgCmd);
                            CityDb("").ClearParameters();
                            // 如果储值卡不是购物卡或购物卡购物时间在有效期内，则扣卡
                            if (TheCardFlag != "2" || (TheCardFlag == "2" && BaseUtil.VarToDate(TheCashTime) < BaseUtil.VarToDate(OperDate)))
                            {
                                // The balance is only written back when the card flag is not 2, or
                                // when it is 2 and the last recorded usage is earlier than
                                // OperDate. The new balance is stored both plain and encrypted.
                                string EncryptedTheEncash = StreamUtil.Encrypt(theEncash.ToString(), "YOUR_KEY");
                                double thePreBalance = 0;
                                thePreBalance = BaseUtil.VarToFloat(CityDb("").GetScalar("select PresentBalance from Vip where Id=" + SqlUtil.GetSQLValue(CardId)));
                                // PresentBalance is capped at the new balance: with PresentBalance
                                // 50 and a new balance of 40, it becomes 40.
                                if (theEncash < thePreBalance) thePreBalance = theEncash;
                                if (theEncash < 0) thePreBalance = 0;
                                // A negative balance aborts the whole settlement, and the flow and
                                // message rows just inserted are rolled back with everything else.
                                if (theEncash < 0)
                                {
                                    throw new Exception("储值卡余额不足");
                                }
                                CityDb("").Exec(" update Vip set Balance=" + SqlUtil.GetSQLValue(theEncash)
                                                            + ",EncryptBalance =" + SqlUtil.GetSQLValue(EncryptedTheEncash)
                                                            + ",PresentBalance=" + SqlUtil.GetSQLValue(thePreBalance)
                                                            + " where Id=" + SqlUtil.GetSQLValue(BaseUtil.VarToStr(CardId)));
                            }
                        }
                    }
                }

                // Ac_Pr_Approve_VipSettle runs inside the same transaction after all rows exist,
                // so it sees the complete sheet before the commit.
                Hashtable ProcPara = new Hashtable();
                ProcPara["SheetId"] = SheetNo;
                CityDb("").GetDataSet(ProcPara, "Ac_Pr_Approve_VipSettle");
                CityDb("").CommitTrans();
                Flag = true;
            }
            catch (Exception Err)
            {
                // The caller receives the original exception after the rollback.
                CityDb("").RollBackTrans();
                throw Err;
            }
            return Flag;
        }
    }
}
