/*
 * Serves POS clients with item, barcode, POS, warehouse, tracing, customer, gift-ticket and member
 * data. Every method works through CityDb(""). Queries either build SQL text, passing values
 * through EscapeSqlText or SqlUtil.GetSQLValue, or add named parameters and then run a stored
 * procedure; those Add calls must all come before the call that executes. Sync-style lookups
 * (GetWarehouse, GetAllPOSTrancing) take the caller's last watermark and hand back a new one
 * through an out parameter. Member lookups by a long card string go through Sn_Encrypt and match
 * Vip.Sn. SavePosItemApplyEntity and ReturnVipConsumeItem report failure through their return
 * value; several other methods rethrow to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ElleRio.BaseInfo;
using Quanerel.Core;
using ElleRio.Sheet;
using MireLio.Common;

namespace MireLio.BLL.Shop
{
    /// <summary>
    /// 基础资料业务对象
    /// </summary>
    public partial class BaseInfoServ : BaseServ
    {
        //POS端客户在Items中新增商品
        public static bool SavePosItemApplyEntity(PosItemEntity newItem, ref string errMsg)
        {
            // Builds a parameter table for WCF_Pr_Insert_Item from the POS entity. Any exception
            // is turned into a false return plus a message instead of reaching the caller.
            try
            {
                DataSet ds = new DataSet();
                DataTable dt = new DataTable();
                Hashtable htDB = new Hashtable();
                // Keys are the procedure's parameter names, and several differ from the entity
                // fields. Barcode feeds ItemSubNo, UnitName feeds UnitNo, RetailPrice feeds
                // SalePrice and SalePrice feeds PfPrice, so check both sides before renaming
                // either.
                htDB["ItemId"] = newItem.ItemId;
                htDB["ItemSubNo"] = newItem.Barcode;
                htDB["ItemName"] = newItem.Name;
                htDB["UnitNo"] = newItem.UnitName;
                htDB["ItemSize"] = newItem.Size;
                // Columns the POS does not supply are sent as fixed values: an empty ProductArea,
                // zeros for VipPrice1, VipPrice2 and PsPrice, and AddType "1".
                htDB["ProductArea"] = "";
                htDB["ItemClsNo"] = newItem.ItemClsId;
                htDB["ItemBrand"] = newItem.ItemBrandId;
                htDB["SupId"] = newItem.SupplierId;
                htDB["FreshFlag"] = newItem.ValuationFlag;
                htDB["PyStr"] = newItem.MnemonicCode;
                htDB["Status"] = newItem.ItemStatus;
                htDB["InPrice"] = newItem.PurchasePrice;
                htDB["SalePrice"] = newItem.RetailPrice;
                htDB["VipPrice"] = newItem.VipPrice;
                htDB["VipPrice1"] = 0;
                htDB["VipPrice2"] = 0;
                htDB["PfPrice"] = newItem.SalePrice;
                htDB["PsPrice"] = 0;
                htDB["AddType"] = "1";
                htDB["OperId"] = newItem.OperId;
                htDB["Memo"] = newItem.Memo;
                ds = BaseServ.CityDb("").GetDataSet(htDB, "WCF_Pr_Insert_Item");
                if (ds != null && ds.Tables != null)
                {
                    dt = ds.Tables[0];
                }
                // True means only that the procedure call completed without throwing; the rows
                // read above play no part in the result.
                return true;
            }
            catch (Exception ex)
            {
                // The failure is logged with its stack trace, and errMsg gets the exception text
                // prefixed with 保存失败 ("save failed"). Callers must check the bool and errMsg
                // rather than catch.
                LogProvider.WriterLog(typeof(BaseInfoServ), "SavePosItemApplyEntity", "", ex.Message, ex.StackTrace);
                errMsg = "保存失败:" + ex.Message;
                return false;
            }
        }


        /// <summary>
        /// 按规则,获得符合的最大1位小写字母后缀的新条码
        /// </summary>
        /// <param name="barcode">父条码--带精度显示</param>
        /// <returns>返回值为：得到的最新的后缀小写字母条码 </returns>
        public static string GetGradeItemBarcode(string types, string barcode)
        {
            string barcodes = "";
            try 
            { 

                // Runs Get_Auto_GradeItemBarcode with the type and the parent barcode, then
                // selects its output parameter as a one-column row named new. The @NewBarcode
                // variable is varchar(20), so the value handed back is at most 20 characters.
                string sql = @" declare @NewBarcode varchar(20)
                                exec Get_Auto_GradeItemBarcode '" + EscapeSqlText(types) + "','" + EscapeSqlText(barcode) + "',@NewBarcode output select @NewBarcode as new";
                // A null first column becomes ""; otherwise its text is returned as the new
                // barcode.
                barcodes = CityDb("").GetRow(sql)[0]==null ? "" : CityDb("").GetRow(sql)[0].ToString();
            } 
            catch (Exception objException) 
            {
		   throw  objException ;
            }
            return barcodes;
        }



        /// <summary>
        /// 获取菜单库位列表
        /// </summary>
        /// <returns></returns>
        public static DataSet GetWarehouse(Int32 flowId, out Int32 outFlowId)
        {
            DataSet dt = new DataSet();
            try
            {
                // FlowId is the caller's watermark. MaxFlowId is registered as an output parameter
                // before the procedure runs, so the procedure can fill it in.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                dt = CityDb("").GetDateSetBySql("WCF_Pr_Get_Warehouse");
                // The output value can only be read after the procedure call above. It is
                // converted with VarToInt and handed back as outFlowId.
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception objException)
            {
                throw objException;
            }
            return dt;
        }

        /// <summary>
        /// 根据vipid获取收银员离线上传的会员信息
        /// </summary>
        /// <param name="vipid"></param>
        /// <returns></returns>
        public static DataSet GetVipBaseInfo(string vipid)
        {
            try
            {
                // Returns the selected Vip columns for the row whose Id equals vipid. The value is
                // quoted by SqlUtil.GetSQLValue rather than by quotes written here, and an unknown
                // id yields no rows.
                string sql = @" select Id as Id,
			                    Name,
			                    Status,
			                    VipClsId,
			                    CardFlag,
			                    BeginDate,
			                    EndDate,
			                    BranchId,
			                    Mobile,
			                    TotalConsAmt,
			                    TotalIntegral,
			                    Integral,
			                    Sex,
                                Sn from Vip where Id=" + SqlUtil.GetSQLValue(vipid);
                return BaseServ.CityDb("").GetDateSetByText(sql);
            }
            catch (Exception objException)
            {
                throw objException;
            }
        }

        /// <summary>
        /// 获取所有适用POS终端的跟踪服务
        /// </summary>
        /// <param name="LastDateTime"></param>
        /// <param name="MaxDateTime"></param>
        /// <returns></returns>
        public static string GetAllPOSTrancing(string LastDateTime, out string MaxDateTime)
        {
            string posTrancingIDs = "";
            MaxDateTime = "";
            try
            {
                // Any parsed date earlier than 2000-01-01 is raised to that floor. For example, a
                // default DateTime becomes 2000-01-01 00:00:00.000 before being sent as OperDate.
                DateTime lastDateTime = BaseUtil.VarToDate(LastDateTime);
                if (lastDateTime < new DateTime(2000, 1, 1))
                {
                    lastDateTime = new DateTime(2000, 1, 1);
                }
                Hashtable htParam = new Hashtable();
                // The format keeps milliseconds and matches the one used for MaxDateTime below. A
                // value the caller received as MaxDateTime and passes back in therefore reaches
                // the procedure unchanged.
                htParam["OperDate"] = lastDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                DataSet ds = CityDb("").GetDataSet(htParam, "WCF_Pr_Get_AllPOSTrancing");

                // MaxDateTime is set only when at least one tracing row came back. With no rows,
                // both MaxDateTime and the returned list stay "".
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    // The new watermark comes from a separate procedure call, not from the rows
                    // just read.
                    DataSet tmp = CityDb("").GetDateSetBySql("WCF_Pr_Get_POSTrancingMaxTime");
                    if (tmp != null && tmp.Tables[0].Rows.Count > 0)
                        MaxDateTime = BaseUtil.VarToDate(tmp.Tables[0].Rows[0][0]).ToString("yyyy-MM-dd HH:mm:ss.fff");

                    // Each id is followed by a comma, so rows 3 and 7 give "3,7,". A caller that
                    // splits on commas gets an empty last entry to discard.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        posTrancingIDs = posTrancingIDs + ds.Tables[0].Rows[i][0].ToString() + ",";
                    }
                }
            }
            catch (Exception objException)
            {
                throw objException;
            }
            return posTrancingIDs;
        }


        /// <summary>
        /// 根据手机号码，获取客户信息
        /// </summary>
        /// <param name="Mobile"></param>
        /// <returns></returns>
        public static DataSet GetCusInfoByMobile(string Mobile)
        {
            try
            {
                // A row matches when the number equals either the consignee mobile or the taker
                // mobile, so one lookup can return orders where the number played either role.
                string sql = @" select Id as Id,
			                    SheetId,
			                    Consignee,
			                    ConMobile,
			                    ConAddr,
			                    Taker,
			                    TakerMobile,
			                    SendDate,
			                    TakeDate,
			                    ConMemo,
			                    TakeMemo
                                from RetailCustomer where ConMobile=" + SqlUtil.GetSQLValue(Mobile) + " or TakerMobile=" + SqlUtil.GetSQLValue(Mobile);
                return BaseServ.CityDb("").GetDateSetByText(sql);
            }
            catch (Exception objException)
            {
                throw objException;
            }
        }

        /// <summary>
        /// 【!!强制】获取首选店以外的周边门店
        /// </summary>
        /// <param name="posStorageId">首选店ID</param>
        /// <returns></returns>
        public static DataSet GetBranchEntityByAround(string posStorageId, string branchid, string branchname)
        {
            try
            {
                // Lists the branches configured in AroundBranchSetting as around branches of
                // posStorageId. Func is the constant 'U' on every row.
                string sql =string.Format( @"select Branch.Id BranchId,
                                                       Branch.Name, 
                                                       Branch.ParentId,
                                                       Branch.Property,
                                                       Branch.SavingCardFlag,
                                                       Branch.POSFlag,
                                                       Branch.DefaultPOSStorage,
                                                       Branch.UseFlag,
                                                       Branch.ReceiptPrintFlag,
                                                       'U' Func  from Branch
                                                 where Id in(           
                                                         select b.AroundBranchId  
						                                        from Branch a
				                                      inner join AroundBranchSetting b on a.Id = b.BranchId
						                                          where a.Id =  '{0}'
						                                  ) ", EscapeSqlText(posStorageId));
                // The optional filters are appended after the closing parenthesis of the IN
                // subquery, so they narrow the outer Branch rows. Each is a substring match:
                // branchid "01" keeps both "A01" and "01B". A null or empty filter adds no clause.
                if (!string.IsNullOrEmpty(branchid))
                {
                    sql += " and Branch.Id like '%" + EscapeSqlText(branchid) + "%' ";
                }
                if (!string.IsNullOrEmpty(branchname))
                {
                    sql += " and Branch.Name like '%" + EscapeSqlText(branchname) + "%' ";
                }

                return BaseServ.CityDb("").GetDateSetByText(sql);
            }
            catch (Exception objException)
            {
                throw objException;
            }
        }

        /// <summary>
        /// 获取礼券信息
        /// </summary>
        /// <param name="GiftCardNo">礼券号</param>
        /// <returns></returns>
        public static DataSet GetGiftCertificateEntity(string GiftCardNo)
        {
            try
            {
                // Class fields come from GiftTicketCls, joined by the entry's own GiftTicketClsId
                // when set and by the activity's otherwise (ISNULL). Filtering on GiftTicketId, a
                // column of the left-joined entry, drops activities without a matching entry. The
                // Chinese_PRC_CS_AI collation makes the ticket-number match case-sensitive but
                // accent-insensitive.
                string sql = string.Format(
                                            @" SELECT c.Id ,
                                                        c.BranchFlag ,
                                                        c.BranchIds ,
                                                        c.GiftTicketType ,
                                                        c.PresentItem ,
                                                        c.ShresholdAmt ,
                                                        c.MostUseSheets ,
                                                        c.ItemLimitFlag ,
                                                        c.ItemIds ,
                                                        c.ItemBrandLimitFlag ,
                                                        c.ItemBrandIds ,
                                                        c.ItemClsLimitFlag ,
                                                        c.ItemClsIds ,
                                                        c.ParValue ,
                                                        b.Status ,
                                                        b.GiftBeginDate ,
                                                        b.GiftEndDate ,
                                                        b.GiftTicketId
                                                 FROM   GiftTicketActivity a
                                                        LEFT JOIN GiftTicketActivityEntry b ON a.Id = b.SheetId
                                                        LEFT JOIN GiftTicketCls c ON ISNULL(b.GiftTicketClsId,a.GiftTicketClsId) = c.Id
                                                 WHERE  GiftTicketId COLLATE Chinese_PRC_CS_AI = '{0}'", EscapeSqlText(GiftCardNo));

                return BaseServ.CityDb("").GetDateSetByText(sql);
            }
            catch (Exception objException)
            {
                throw objException;
            }
        }
        
        /// <summary>
        /// 搜索门店下是否有相同用户名的POS
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="LoginIp">登陆Ip</param>
        /// <returns></returns>
        public static string SearchPos(string BranchId, string LoginIp)
        {
            // "1" is the result when the branch has no POS rows at all.
            string POSId = "1";
            try
            {
                string sql = string.Format(@"SELECT POSId,LoginIp FROM POS WHERE BranchId ='{0}' ", EscapeSqlText(BranchId));
                DataTable dt = CityDb("").GetTable(sql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // If this IP already holds a POS row in the branch, its existing POSId is
                    // reused.
                    DataRow[] existRow = dt.Select(" LoginIp='" + EscapeSqlText(LoginIp) + "'  ");
                    if (existRow.Length > 0)
                    {
                        POSId = existRow[0]["POSId"].ToString();
                    }
                    if (existRow.Length <= 0)
                    {
                        // Otherwise the candidates are tried in order, 1 to 9 then a to z, and the
                        // first single character not yet used as a POSId in the branch is
                        // returned. For example, with 1, 2 and 4 taken the result is "3".
                        POSId = "123456789abcdefghijklmnopqrstuvwxyz";
                        // If all 35 candidates are taken, the loop ends without a break and the
                        // whole candidate string is returned.
                        for (int i = 0; i < POSId.Length; i++)
                        {
                            DataRow[] dtPosId = dt.Select(" POSId='" + POSId[i].ToString() + "' ");
                            if (dtPosId.Length <= 0)
                            {
                                POSId = POSId[i].ToString();
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception objException)
            {

                throw objException;
            }
            return POSId;
        }	

        /// <summary>
        /// 插入pos机的记录
        /// </summary>
        /// <param name="BranchId">门店</param>
        /// <param name="POSId">收银员编号</param>
        /// <param name="MachineName">计算机机器名</param>
        /// <param name="LoginIp">计算机IP</param>
        /// <param name="POSId2"></param>
        /// <returns>1门店号不存在，2门店号已存在[进一步检查原因]，0处理成功</returns>
        public static int SavePos(string BranchId, string POSId, string MachineName, string LoginIp,out string POSId2)
        {
            try
            {
                POSId2 = string.Empty;
                // The checks run in order, and the first that applies decides the result. An
                // unknown branch returns 1 before any POS row is looked at.
                string sql = string.Format("SELECT  COUNT(1)  FROM Branch WHERE Id='{0}' ", EscapeSqlText(BranchId))
                , POSCount;
                POSCount = BaseUtil.VarToInt(CityDb("").GetScalar(sql)).ToString();
                if (BaseUtil.VarToInt(POSCount) <= 0)
                {
                    return 1;
                }

                // Returns 2 when a different IP in the same branch already holds the requested POS
                // id, leaving that registration untouched.
                sql = string.Format(@"SELECT count(1)  FROM POS	
                                                WHERE BranchId='{0}' AND POSId='{1}' AND LoginIp!='{2}'"
                                                , EscapeSqlText(BranchId), EscapeSqlText(POSId), EscapeSqlText(LoginIp));
                POSCount = BaseUtil.VarToInt(CityDb("").GetScalar(sql)).ToString();
                if (BaseUtil.VarToInt(POSCount) > 0)
                {
                    return 2;
                }

                // If this exact IP, branch and POS id combination is already stored, nothing
                // changes and 0 is returned.
                sql = string.Format(@"SELECT count(1)  FROM POS	
                                                WHERE LoginIp='{0}' AND BranchId='{1}' AND POSId='{2}'"
                                                , EscapeSqlText(LoginIp), EscapeSqlText(BranchId), EscapeSqlText(POSId));
                POSCount = BaseUtil.VarToInt(CityDb("").GetScalar(sql)).ToString();
                if (BaseUtil.VarToInt(POSCount) > 0)
                {
                    return 0;
                }

                // Removes any earlier POS row for this IP in the branch, so after the insert this
                // IP holds only the new POS id there. The delete and the insert are separate Exec
                // calls.
                sql = string.Format(@" DELETE POS WHERE LoginIp='{0}' AND BranchId='{1}' "
                    , EscapeSqlText(LoginIp), EscapeSqlText(BranchId));
                CityDb("").Exec(sql);

                // MachineName passes through a varchar(20) variable, so longer names are cut to 20
                // characters before the insert.
                sql = string.Format(@"
                    declare @MachineName varchar(20)
                    set @MachineName='{2}'
                    INSERT INTO POS(BranchId,POSId,MachineName,LoginIp) 
                    values ('{0}','{1}',@MachineName,'{3}')", EscapeSqlText(BranchId), EscapeSqlText(POSId), EscapeSqlText(MachineName), EscapeSqlText(LoginIp));
                CityDb("").Exec(sql);

            }
            catch (Exception Ex)
            {
                throw Ex;
            }


            // The same 0 as the already-registered case: callers cannot tell a fresh insert from
            // an existing registration.
            return 0;
        }

        /// <summary>
        /// 通过VipId查找历史会员
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public static DataTable GetVipInfoByIdInBak(string vipId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Matches VipBak by exact Id and returns a short column list; the table is empty
                // when no row exists.
                string sql = @"
                    select Id,Name,Mobile,Birthday,Integral,Num1,Num2,Other1,EndDate
                    from VipBak  where Id='" + EscapeSqlText(vipId) + "'";
                dt = CityDb("").GetTable(sql);
            }
            catch (Exception objException)
            {
                throw (objException);
            }
            return dt;
        }

        /// <summary>
        /// 通过卡号查找会员
        /// </summary>
        /// <param name="vipId">可以为卡号或加密后的卡号</param>
        /// <returns></returns>
        public static DataTable GetVipInfoById(string vipId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Vip is left-joined to its class, branch, region, three trade lookups and three
                // DictTable lookups (CardFlag, Status, SexFlag). A member is still returned when a
                // lookup row is missing, with the name columns null in that case.
                string sql = @"
                    select a.Id,a.VipClsId,b.Name as VipClsName,a.CardFlag,d.OptionName as CardFlagName,  a.OriginalId,a.FlowId,a.Status,a.BeginDate,a.EndDate,
                    a.MakeDate,a.SendDate,a.BranchId,a.Name,a.Sex,a.Height,a.Grade,a.IdentityCardId,
                    a.Weight,a.Tel,a.Mobile,a.AcceptMessageFlag,a.Zip,a.Email,a.QQ,a.Birthday,a.Addr,a.WorkUnit,
                    a.VipRegionId,a.Deposit,a.Dues,a.TotalConsTimes,a.TotalConsAmt,a.TotalIntegral,
                    a.Integral,a.RechargingAmt,a.Balance,a.EncryptBalance,a.AncillaryId1,a.AncillaryId2,a.Password,
                    a.Other1,a.Other2,a.Other3,a.Num1,a.Num2,a.Num3,a.LastConsumeDate,a.OperId,a.OperDate,a.RegistDate,
                    a.LoginAccount,a.LoginPassword,a.Sn,
                    rtrim(VipTrade.Name) as TradeId,
			        rtrim(VipTrade2.Name) as TradeId2,
			        rtrim(VipTrade3.Name) as TradeId3,
                    b.Name as VipClsName,
                    d.OptionName as CardFlagName,
                    e.OptionName as StatusName,
                    c.Name as BranchName,
                    f.OptionName as SexFlag,
                    g.Name as VipRegionName,
                    a.IntroduceCard as IntroduceCard,
                    a.SmallChange as SmallChange,
                    b.VipClsCardFlag as VipClsCardFlag,
                    a.PresentBalance as PresentBalance,
                    a.Memo as Memo,a.CreditAmt,a.ValidCreditAmt,a.VipCreditBranchGrantFlag
                    from Vip a left join VipCls b on b.Id = a.VipClsId 
                   left join Branch c on c.Id = a.BranchId
                   left join DictTable d on d.DictType = 'CardFlag' and d.OptionId= a.CardFlag
                   left join DictTable e on e.DictType = 'Status' and e.OptionId= a.Status
                   left join DictTable f on f.DictType = 'SexFlag' and f.OptionId=a.Sex
                   left join VipRegion g on g.Id=a.VipRegionId
                   left join  VipTrade  on VipTrade.Id=a.TradeId
		           left join  VipTrade as VipTrade2  on VipTrade2.Id=a.TradeId2
		           left join  VipTrade as VipTrade3 on VipTrade3.Id=a.TradeId3";
                // Input of 28 or more characters is treated as a raw card string: it is encrypted
                // with Sn_Encrypt and matched against Sn. Shorter input, such as a 10-character
                // card number, is matched against Id. vipId must not be null because its Length is
                // read.
                if (vipId.Length >= 28)
                {
                    //加密后28位字符
                    string encryptVipId = Sn_Encrypt(vipId);
                    sql = sql + " where a.Sn=" + SqlUtil.GetSQLValue(encryptVipId);
                }
                else
                {
                    sql = sql + " where a.Id=" + SqlUtil.GetSQLValue(vipId);
                }

                dt = CityDb("").GetTable(sql);
            }
            catch (Exception objException)
            {
                throw (objException);
            }
            return dt;
        }


        /// <summary>
        /// 通过手机号码查找会员
        /// </summary>
        /// <param name="vipId">手机号码</param>
        /// <returns></returns>
        public static DataTable GetVipInfoByMobile(string vipId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Same joins as GetVipInfoById, but without PresentBalance, CreditAmt,
                // ValidCreditAmt and VipCreditBranchGrantFlag in the column list.
                string sql = @"
                    select a.Id,a.VipClsId,b.Name as VipClsName,a.CardFlag,d.OptionName as CardFlagName,  a.OriginalId,a.FlowId,a.Status,a.BeginDate,a.EndDate,
                    a.MakeDate,a.SendDate,a.BranchId,a.Name,a.Sex,a.Height,a.Grade,a.IdentityCardId,
                    a.Weight,a.Tel,a.Mobile,a.AcceptMessageFlag,a.Zip,a.Email,a.QQ,a.Birthday,a.Addr,a.WorkUnit,
                    a.VipRegionId,a.Deposit,a.Dues,a.TotalConsTimes,a.TotalConsAmt,a.TotalIntegral,
                    a.Integral,a.RechargingAmt,a.Balance,a.EncryptBalance,a.AncillaryId1,a.AncillaryId2,a.Password,
                    a.Other1,a.Other2,a.Other3,a.Num1,a.Num2,a.Num3,a.LastConsumeDate,a.OperId,a.OperDate,a.RegistDate,
	                rtrim(VipTrade.Name) as TradeId,
			        rtrim(VipTrade2.Name) as TradeId2,
			        rtrim(VipTrade3.Name) as TradeId3,
                    a.LoginAccount,a.LoginPassword,a.Sn,
                    b.Name as VipClsName,
                    d.OptionName as CardFlagName,
                    e.OptionName as StatusName,
                    c.Name as BranchName,
                    f.OptionName as SexFlag,
                    g.Name as VipRegionName,
                    a.IntroduceCard as IntroduceCard,
                    a.SmallChange as SmallChange,
                    b.VipClsCardFlag as VipClsCardFlag,
                    a.Memo as Memo
                    from Vip a left join VipCls b on b.Id = a.VipClsId 
                   left join Branch c on c.Id = a.BranchId
                   left join DictTable d on d.DictType = 'CardFlag' and d.OptionId= a.CardFlag
                   left join DictTable e on e.DictType = 'Status' and e.OptionId= a.Status
                   left join DictTable f on f.DictType = 'SexFlag' and f.OptionId=a.Sex
                   left join VipRegion g on g.Id=a.VipRegionId
                   left join  VipTrade  on VipTrade.Id=a.TradeId
		           left join  VipTrade as VipTrade2  on VipTrade2.Id=a.TradeId2
		           left join  VipTrade as VipTrade3 on VipTrade3.Id=a.TradeId3";
                // The parameter holds a mobile number. Several members can share one mobile, so
                // the table may hold more than one row.
                sql = sql + " where a.Mobile=" + SqlUtil.GetSQLValue(vipId);

                dt = CityDb("").GetTable(sql);
            }
            catch (Exception objException)
            {
                throw (objException);
            }
            return dt;
        }

        /// <summary>
        /// 根据会员手机号码，验证是否已经存在相同卡种类型
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="vipClsId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string IsExistMobileByVipClsCardFlag(string mobile, string vipClsId, string id = "")
        {
            try
            {
                DataTable dt = new DataTable();
                // {0} is the mobile and {1} the class id. The subquery resolves the card flag of
                // that class, and any member with this mobile whose class has the same card flag
                // counts as a conflict.
                string sql = @"select vip.Id, DictTable.OptionName as VipClsCardFlagName from Vip
                            inner join VipCls on vip.VipClsId=VipCls.Id
                            inner join (select * from DictTable where DictType='VipClsCardFlag') DictTable on VipCls.VipClsCardFlag=DictTable.OptionId
                            where VipCls.VipClsCardFlag=(select top 1 VipClsCardFlag from VipCls where id='{1}')
                            and vip.Mobile='{0}'";
                sql = string.Format(sql, EscapeSqlText(mobile), EscapeSqlText(vipClsId));
                // id is the member being edited. When given, that member is excluded so it does
                // not conflict with itself. id must not be null, since Trim is called on it.
                id = id.Trim();
                if (id != "")
                {
                    sql += " and vip.id<>'" + EscapeSqlText(id.Trim()) + "'";
                }
                dt = CityDb("").GetTable(sql);
                // Returns a user-facing message naming the card-flag option of the first
                // conflicting row, or "" when there is none. An unknown vipClsId makes the
                // subquery null, matches no rows and also yields "".
                if (dt != null && dt.Rows.Count > 0)
                {
                    return "该手机号码已经办理过" + dt.Rows[0]["VipClsCardFlagName"].ToString() + "，不可重复办理。";
                }
                return "";
            }
            catch (Exception objException)
            {
                throw objException;
            }
        }

        /// <summary>
        /// 根据卡号加密
        /// </summary>
        /// <param name="RandomSn"></param>
        /// <returns></returns>
        public static string Sn_Encrypt(string RandomSn)
        {
            // Only strings of 28 or more characters are transformed, keyed by their own last 8
            // characters; shorter ones come back unchanged. For a 30-character string the key is
            // the characters at positions 22 to 29.
            if (RandomSn.Length >= 28)
            {
                RandomSn = StreamUtil.f_encrypt_str(RandomSn, RandomSn.Substring(RandomSn.Length - 8, 8));
            }
            return RandomSn;
        }




        /// <summary>
        /// 获取服务器时间
        /// </summary>
        /// <returns></returns>
        public static string GetServerDateTime()
        {
            string ServerDateTime = "";
            try
            {
                // Style 120 produces a 19-character yyyy-mm-dd hh:mi:ss text inside char(20), so
                // the returned string ends with a padding space.
                string sql = @"select convert(char(20), getdate(), 120)";
                ServerDateTime = CityDb("").GetRow(sql)[0]==null ? "" : CityDb("").GetRow(sql)[0].ToString();
            }
            catch (Exception objException)
            {
                throw (objException);
            }
            return ServerDateTime;
        }

            /// <summary>
        /// 获取加密会员剩余金额
        /// </summary>
        /// <param name="vipid"></param>
        /// <returns></returns>
        public static string GetVipBalance(string vipid)
        {
            try
            {
                // Returns the stored EncryptBalance text as is, without decrypting it; a null
                // value becomes "".
                string sql = @" select EncryptBalance from Vip where Id=" + SqlUtil.GetSQLValue(vipid);
                return CityDb("").GetRow(sql)[0]==null ? "" : BaseUtil.VarToStr(CityDb("").GetRow(sql)[0]);
            }
            catch (Exception objException)
            {
                throw objException;
            }
        }

        /// <summary>
        /// 会员补卡
        /// </summary>
        /// <param name="NewVipId">新卡号</param>
        /// <param name="OldVipId">老卡号</param>
        /// <param name="DispenseBranch">发卡门店</param>
        /// <param name="OperId">操作员ID</param>
        /// <param name="Poundage">补卡手续费</param>
        /// <param name="DutyTime">班次时间</param>
        /// <returns></returns>
        public static int ChangeVipCard(string NewVipId, string OldVipId, string DispenseBranch, string OperId, string Poundage, string DutyTime)
        {


            // The parameters are added to CityDb("") ahead of ExecByOracle, which runs the
            // procedure with them. There is no try block here, so errors reach the caller
            // directly.
            CityDb("").AddStrP("NewVipId", NewVipId);
            CityDb("").AddStrP("OldVipId", OldVipId);
            CityDb("").AddStrP("BranchId", DispenseBranch);
            CityDb("").AddStrP("OperId", OperId);
            //会员补卡金额类型 @Poundage money,@DutyTime datetime
            CityDb("").AddFloatP("Poundage", BaseUtil.VarToFloat(Poundage));
            // DutyTime is sent as a string while the procedure declares datetime, so it must be
            // text the database can convert.
            CityDb("").AddStrP("DutyTime", DutyTime);

            return CityDb("").ExecByOracle("Vip_Pr_ChangeVipCard");
        }

        public static bool ReturnVipConsumeItem(string VipId, string OperId, string OperBranchId, string DutyTime, List<VipConsumeItemEntity> returnList)
        {
            try
            {
                // Makes one procedure call per item, keyed by its FlowId. If a later call fails,
                // the items before it have already been processed, yet the method returns false.
                foreach (var item in returnList)
                {
                    // FlowId goes into the command unquoted as a number; the other values are
                    // quoted text.
                    string sql = string.Format("exec WCF_Pr_Return_VipConsumeItem '{0}','{1}','{2}',{3},'{4}'", EscapeSqlText(VipId), EscapeSqlText(OperId), EscapeSqlText(OperBranchId), item.FlowId, EscapeSqlText(DutyTime));
                    CityDb("").Exec(sql);
                }

                return true;
            }
            catch
            {
                // Any exception becomes false, with no message or log.
                return false;
            }
        }

        /// <summary>
        /// 会员补卡
        /// </summary>
        /// <param name="NewVipId">新卡号</param>
        /// <param name="OldVipId">老卡号</param>
        /// <param name="Integral">显示积分</param>
        /// <param name="DispenseBranch">发卡门店</param>
        /// <param name="OperId">操作员ID</param>
        /// <param name="BalanceAmt">会员余额</param>
        /// <returns></returns>
        public static int ChangeVipCardByBak(string NewVipId, string OldVipId, string Integral, string DispenseBranch, string OperId, string BalanceAmt, string Num1)
        {


            // Parameters are staged before ExecByOracle runs Vip_Pr_ChangeVipCardByBak. The
            // balance and integral are converted with VarToFloat, and the balance is also sent in
            // encrypted form.
            CityDb("").AddStrP("NewVipId", NewVipId);
            CityDb("").AddStrP("OldVipId", OldVipId);
            CityDb("").AddStrP("BranchId", DispenseBranch);
            CityDb("").AddStrP("OperId", OperId);
            //会员补卡金额类型
            CityDb("").AddFloatP("BalanceAmt", BaseUtil.VarToFloat(BalanceAmt));
            //会员补卡积分类型
            CityDb("").AddFloatP("Integral", BaseUtil.VarToFloat(Integral));
            //加密后金额字段
            string EncryptBalance = StreamUtil.Encrypt(BalanceAmt, "YOUR_KEY");
            CityDb("").AddStrP("EncryptBalance", EncryptBalance);
            //会员补卡积分类型
            CityDb("").AddFloatP("Num1", BaseUtil.VarToFloat(Num1));

            return CityDb("").ExecByOracle("Vip_Pr_ChangeVipCardByBak");
        }


        /// <summary>
        /// 设置挂失
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public static bool MakeLost(string vipId, string OperId, string BranchId, string Reason)
        {
            try
            {
                CityDb("").AddStrP("vipId", vipId);
                CityDb("").AddStrP("OperId", OperId);
                CityDb("").AddStrP("BranchId", BranchId);
                CityDb("").AddStrP("Reason", Reason);
                // A positive count from ExecByOracle means success; zero or a negative count gives
                // false, and exceptions propagate.
                int flag = CityDb("").ExecByOracle("Vip_Pr_LostStatus");
                return (flag > 0 ? true : false);
            }
            catch (Exception objException)
            {
                throw (objException);
            }
        }

        /// <summary>
        /// 取消挂失
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public static bool DeLost(string vipId, string OperId, string BranchId, string Reason)
        {
            try
            {
                CityDb("").AddStrP("vipId", vipId);
                CityDb("").AddStrP("OperId", OperId);
                CityDb("").AddStrP("BranchId", BranchId);
                CityDb("").AddStrP("Reason", Reason);
                // Takes the same parameters as MakeLost but runs the procedure that clears the
                // lost status; success is again a positive count.
                int flag = CityDb("").ExecByOracle("Vip_Pr_DeleteLostStatus");
                return (flag > 0 ? true : false);
            }
            catch (Exception objException)
            {
                throw (objException);
            }
        }

        /// <summary>
        /// 获取会员消费消费明细
        /// </summary>
        /// <param name="VipId"></param>
        /// <param name="begindate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public static DataTable GetVipConsumeDetailEntity(string VipId, string begindate, string EndDate, string BranchId, string OperId)
        {
            DataTable dt = null;
            try
            {
                // Barcode prefers the ItemBarcodeUnit barcode when it is non-blank, else the
                // item's own. ItemName uses the item name when no unit row matched, the item name
                // plus the unit name in parentheses when the unit row's name is blank, and the
                // unit row's name otherwise. For example, item Cola with a blank-named unit row
                // for unit Case shows "Cola(Case)".
                string sql = @"SELECT A.Id as SheetId
	                                  ,A.OperDate
	                                  ,G.OptionName as SellWayName
	                                  ,c.Id as VipId
	                                  ,D.Id as ItemId 
	                                  ,case when isnull(rtrim(H.Barcode), '') = ''
								   then D.Barcode
								   else H.Barcode
							  end as Barcode ,
							  case when rtrim(H.BarcodeName) is null then D.Name
								   else case when rtrim(H.BarcodeName) = ''
										   then D.Name + '('+I.Name+')'
										   else H.BarcodeName
									    end
							  end as ItemName
	                                  ,b.ActualQty 
	                                  ,b.ActualPrice
	                                  ,b.SubAmt
	                                  ,F.Name as CashierName FROM Retail A
		                                      LEFT JOIN RetailEntry B ON A.Id = B.SheetId
		                                      INNER JOIN Vip C ON A.VipId = C.Id
		                                      left JOIN Item D ON B.ItemId=D.Id
		                                      Left JOIN Operator F ON F.Id=A.OperId
		                                      Left Join DictTable G on g.DictType='SellWay' and g.OptionId=a.SellWay
                                              left join ItemBarcodeUnit H on B.ItemId = H.ItemId and B.Barcode = H.Barcode
                                              left join Unit I on I.Id =H.UnitId  
		                                      WHERE 1=1 ";
                // WHERE 1=1 lets each optional filter begin with "and". A filter is added only
                // when its text is non-empty, and none of these strings may be null because Length
                // is read.
                if (VipId.Length > 0)
                {
                    sql = sql + " and A.VipId='" + EscapeSqlText(VipId) + "' ";
                }
                if (begindate.Length > 0)
                {
                    sql = sql + "and a.OperDate>='" + EscapeSqlText(begindate) + "' ";
                }
                if (EndDate.Length > 0)
                {
                    // The begin date is inclusive and the end date exclusive. To get a single day,
                    // pass that day as begindate and the following day as EndDate.
                    sql = sql + "and a.OperDate< '" + EscapeSqlText(EndDate) + "' ";
                }

                // Always limits rows to sales on or after the card's SendDate, so sales from
                // before the member's SendDate are left out.
                sql += " and a.OperDate>=C.SendDate ";

                sql += "  order by OperDate desc ";

                dt = CityDb("").GetTable(sql);

            }
            catch (Exception objException)
            {
                throw objException;
            }
            return dt;
        }

        /// <summary>
        /// 获取会员现金流水
        /// </summary>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="operId"></param>
        /// <param name="VipId"></param>
        /// <returns></returns>
        public static DataTable GetVipCashFlow(string BeginDate, string EndDate, string operId, string VipId)
        {
            DataTable dt = new DataTable();
            try
            {
                // Lists only flows with Type '0'. The join to Vip requires the member to exist and
                // supplies the SendDate used by the last filter.
                string sql = @"select rtrim(a.VipId) as VipId,
                             CONVERT(varchar(16),a.OperDate,120) as OperDate,
                             rtrim(a.OperId) as OperId,
							 a.AcqtualAmt,
							 a.PayAmt,
							 a.BalanceAmt,
							 rtrim(a.Memo) as Memo
					       from VipCashFlow a,Vip b
                             where a.Type='0' and a.VipId = b.Id ";

                // None of the strings may be null, as each is trimmed. VipId is trimmed and
                // compared against the trimmed stored VipId.
                if (!string.IsNullOrEmpty(VipId.Trim()))
                {
                    sql += " and  ltrim(rtrim(a.vipId)) = '" + EscapeSqlText(VipId.Trim()) + "' ";
                }
                if (!string.IsNullOrEmpty(BeginDate.Trim()))
                {
                    // EndDate is used only when BeginDate is non-empty, and BETWEEN includes both
                    // ends.
                    sql += " and a.OperDate between '" + EscapeSqlText(BeginDate.Trim()) + "' and '" + EscapeSqlText(EndDate.Trim()) + "'";
                }
                if (!string.IsNullOrEmpty(operId.Trim()))
                {
                    // When an operator is given, only branches returned by
                    // Sys_Fn_Select_OperatorBranch for that operator are kept.
                    sql += " and a.BranchId in ( select branchid from Sys_Fn_Select_OperatorBranch('" + EscapeSqlText(operId.Trim()) + "')) ";
                }

                // As in GetVipConsumeDetailEntity, flows dated before the card's SendDate are
                // excluded.
                sql += " and a.OperDate >= b.SendDate ";
                dt = CityDb("").GetTable(sql);
            }
            catch (Exception objException)
            {

                throw objException;
            }
            return dt;
        }
    }
}
