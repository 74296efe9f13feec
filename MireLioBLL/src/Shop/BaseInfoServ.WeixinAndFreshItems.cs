/*
 * Runs read-only lookups against the database from CityDb: operators by WeixinId, whether a retail
 * sheet is tied to a return, one settings value, the pay lines of a sheet, a member photo, weighed
 * or counted fresh items priced against active promotions, and category or supplier lists as an
 * XML stream. Most methods build SQL text with values quoted through SqlUtil.GetSQLValue and pass
 * it to GetTable, GetScalar, GetReader or GetDateSetByText. GetFreshItemInfo instead registers
 * named parameters with AddStrP on CityDb(custId) and only then runs its query.
 */
using System;
using System.Data;
using Quanerel.Core;
using ElleRio;
using System.IO;
using System.Text;
using System.Linq;

namespace MireLio.BLL.Shop
{
    /// <summary>
	/// 服务类：BaseInfoServ
    /// 功能说明：基础信息接口服务类
	/// </summary>
    public partial class BaseInfoServ : BaseServ
    {  
        /// <summary>  
        /// 提供给微信，根据微信号查询商铺操作员信息
        /// </summary>
        /// <param name="WeixinId">微信id</param>
        /// <returns></returns>
        public static DataTable SearchOperatorByWeixinId(string WeixinId)
        {
            DataTable dt = new DataTable();
            try
            {
                // DISTINCT collapses duplicate operator rows, and the computed Func column is 'A'
                // when either CashierFlag or SalesmanFlag is '1', otherwise 'D'.
                string strSQL = @" SELECT DISTINCT Operator.Id OperatorId ,
                    Operator.Name ,
                    Status ,
                    Operator.BranchId ,
                    Password ,
                    SuperGrantFlag ,
                    SubordinateGrantFlag ,
                    ParticularGrantFlag ,
                    CashierGrant ,
                    DiscountRate ,
                    RoleId ,
                    DiscountAmt ,
                    SheetDiscountAmtRate,
                    DiscountAmtFlag ,
                    RequireValidateMacAddr ,EvtatixReturnPwd,
                    CASE WHEN CashierFlag = '1' or SalesmanFlag ='1' THEN 'A'
                         ELSE 'D'
                    END Func
                    ,CashierFlag,SalesmanFlag,mobile,WeixinId,WeixinPhoto
            FROM    Operator where WeixinId=" + SqlUtil.GetSQLValue(WeixinId);

                dt = CityDb("").GetTable(strSQL);
                return dt;
            }
            catch (Exception ex)
            {
                // Errors reach the caller instead of producing an empty table.
                throw ex;
            }
            
        }
        /// <summary>
        /// 判断缺货转换单单据是否已经进行退货了
        /// </summary>
        /// <param name="SheetId"></param>
        /// <returns></returns>
        public static bool IsExchangeRetail(string SheetId)
        {
            // Counts 1 only when the sheet itself has SellWay 'A' and either has a non-empty
            // VoucherId or is named as VoucherId by another SellWay 'A' row. For example, sheet X
            // with an empty VoucherId still counts if row Y has VoucherId = X and SellWay 'A'.
            string sql = string.Format("select count(1) from  Retail t where t.Id={0} and t.SellWay='A' and (LEN(t.VoucherId)>0  or  EXISTS(select  1  from  Retail d where t.Id=d.VoucherId and d.SellWay='A') )  ", SqlUtil.GetSQLValue(SheetId));

            int count = BaseUtil.VarToInt(CityDb("").GetScalar(sql));
            return count > 0;
        }
        /// <summary>
        /// 获取双屏的设置项信息
        /// </summary>
        /// <returns></returns>
        public static string GetPosTransInfo()
        {
            string infoStr = string.Empty;
            try
            {
                // Reads the single 'TransPosLog' row of syssetting.
                string sql = "select value from syssetting where id='TransPosLog'";
                DataTable dt = CityDb("").GetTable(sql);
                // A missing row or any query error leaves the result as an empty string, so
                // callers never get null.
                if (dt != null && dt.Rows.Count > 0)
                {
                    infoStr = BaseUtil.VarToStr(dt.Rows[0]["value"]).Trim();
                }
            }
            catch (Exception)
            {
                infoStr = "";
            }
            return infoStr;
        }
        /// <summary>
        /// 获取退款信息
        /// </summary>
        /// <param name="sheetId"></param>
        /// <returns></returns>
        public static DataSet GetWXReturnPayInfo(string sheetId)
        {
            try
            {
                // The WHERE test on b.DictType drops pay lines whose sellway has no 'Sellway'
                // entry in dicttable, so that join filters rows in practice. Currency and payment
                // names stay null when no match exists.
                string sql = string.Format(@"select a.sequence,a.sellway,a.payway,b.OptionName as SellWayName,
                                                c.Name as PayWayName, a.cardid,a.CoinId,d.Name as CoinName,
                                                a.exchangerate,a.payamt,a.PayWay 
                                                from retailpay a 
                                                left join dicttable b on a.sellway=b.OptionId
                                                left join payment c on a.payway=c.Id
                                                left join currency d on a.coinid=d.Id where b.DictType='Sellway'   
                                                and a.SheetId={0} ", SqlUtil.GetSQLValue(sheetId));

                return CityDb("").GetDateSetByText(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// 根据会员描述符获取会员照片
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public static byte[] GetVipPhoto(string vipId)
        {
            try
            {
                string strSql = @"select VipPhoto from VipPhoto where VipId = " + SqlUtil.GetSQLValue(vipId);
                // The using block disposes the reader on both the early return and the null
                // return.
                using (IDataReader idr = CityDb("").GetReader(strSql))
                {
                // Returns the first photo found and closes the reader; null means the member
                // has no photo row.
                while (idr.Read())
                {

                    return (byte[])idr["VipPhoto"];
                }
                return null;
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Returns items whose ValuationFlag is '1' or '2', that are not flagged obsolete and whose
        /// ItemStatus is not '2'. Each row carries its current promotion price and the highest
        /// ItemTracing FlowId. Each optional filter is applied only when its argument differs from
        /// the two-character text made of a pair of double quotes.
        /// </summary>
        public static DataTable GetFreshItemInfo(string BranchId, string ItemClsId, string SupplierId, string BarCode, string custId, string Type = "", string ItemName = "")
        {
            string BillCond = "";
            // In "AddTrans" mode BarCode is read as a FlowId threshold rather than a barcode, and
            // the BarCode and ItemName filters below are skipped.
            if (Type.Contains("AddTrans"))
            {
                // A non-numeric or zero BarCode adds no condition. BarCode "120" keeps only items
                // that have an ItemTracing row with FlowId above 120.
                if (BaseUtil.VarToFloat(BarCode) > 0)
                {
                    BillCond = string.Format(" and Item.Id IN (select ItemId from ItemTracing where FlowId > {0}) ", BarCode);
                }
            }
            // Picks the promotion price from the most recently approved effective promotion with
            // PromotionFun '6' for this item, valid today and now, for an empty or matching branch
            // list. The weekday test adds 1 because SQL substring is 1-based while DayOfWeek
            // counts Sunday as 0, so Wednesday (3) checks character 4.
            string PromotionPrice = @"(SELECT top 1  B.PromotionPrice  FROM Promotion A
                                                LEFT JOIN PromotionEntry B ON A.Id=B.SheetId  AND B.EffectFlag='1'
                                                WHERE  PromotionFun='6'		
                                                   AND (ISNULL(A.BranchId,'') ='' OR A.BranchId LIKE @_BrandId )	
                                                   AND (A.PromotionFlag='0' OR A.PromotionFlag='2' )  
	                                               AND A.BeginDate<= @BeginDate
	                                               AND A.EndDate>=@EndDate
	                                               AND substring(A.WeekdayStr, @WeekDay+1 ,1)='1'
	                                               AND A.BeginTime<=@BeginTime
	                                               AND A.EndTime>=@EndTime    
	                                               AND B.ItemId=item.Id      
                                                       AND A.EffectFlag=1 AND A.ApproveFlag=1
	                                               ORDER BY ApproveDate DESC )";
            // The branch price from ItemBranch wins over Item.RetailPrice when present. The
            // Tracing subquery joined on 1=1 gives every row the same maximum FlowId as other3.
            string itemSql = @"SELECT ValuationFlag
                                   ,isnull(" + PromotionPrice + @",'0')  as PromotionPrice 
	                               ,item.Barcode as ItemScaleCode
	                               ,item.Id as itemid
                                   ,item.Barcode as barcode
                                   ,item.Name as name
                                   ,item.SubName as SubName 
                                   ,isnull(ItemBranch.retailprice, item.RetailPrice) retailprice 
                                   ,item.ItemClsId,itemcls.Name as itemclsname 
                                   ,item.ItemStatus as ItemStatus 
                                   ,item.ShelfLife as ShelfLife 
			                       ,Unit.Name as UnitName
                                   ,item.SupplierId
                                   ,Supplier.Name SupplierName
                                   ,Tracing.FlowId as other3
			                        FROM Item   left join Unit on Item.UnitId = Unit.Id
                                    LEFT JOIN ItemBranch ON item.Id= ItemBranch.ItemId and ItemBranch.branchid=@BranchId
			                        INNER JOIN ItemCls ON ItemCls.Id=Item.ItemClsId
                                    LEFT JOIN Supplier on Item.SupplierId=Supplier.Id
                                    INNER JOIN (select MAX(FlowId) as FlowId from ItemTracing) as Tracing on 1=1
			                        WHERE ( item.ValuationFlag='1' OR Item.ValuationFlag='2') and ISNULL(Item.DisplayObsoleteFlag,'')<>'1'
			                           AND Item.ItemStatus!='2'
                                        " + BillCond + @"
			                       ";
            // A null ItemClsId also passes this test, and null + "%" becomes "%", which matches
            // every non-null category.
            if (ItemClsId != "\"\"")
            {
                // Prefix match, so "01" becomes "01%" and also returns items in subcategories such
                // as "0102".
                itemSql += " and item.ItemClsId like @ItemClsId";
                BaseServ.CityDb(custId).AddStrP("ItemClsId", ItemClsId + "%");
            }
            if (BarCode != "\"\"" && !Type.Contains("AddTrans"))
            {
                // One value is compared against both the barcode and the item id.
                itemSql += " and (item.Barcode=@BarCode or  item.Id=@BarCode) ";
                BaseServ.CityDb(custId).AddStrP("BarCode", BarCode ?? "");
            }
            if (ItemName != "\"\"" && !Type.Contains("AddTrans"))
            {
                itemSql += " and item.Name like @ItemName ";
                BaseServ.CityDb(custId).AddStrP("ItemName", "%" + ItemName + "%");
            }
            if (SupplierId != "\"\"")
            {
                itemSql += " and item.SupplierId=@SupplierId";
                BaseServ.CityDb(custId).AddStrP("SupplierId", SupplierId ?? "");

            }
            // One captured time keeps the date, weekday and time parameters consistent with each
            // other.
            DateTime datetime = DateTime.Now;
            // BeginDate and EndDate both receive today, so a promotion qualifies only if its date
            // range spans today. Times are "HHmm" text, for example 14:05 becomes "1405".
            BaseServ.CityDb(custId).AddStrP("BeginDate", datetime.ToString("yyyy-MM-dd"));
            BaseServ.CityDb(custId).AddStrP("EndDate", datetime.ToString("yyyy-MM-dd"));
            BaseServ.CityDb(custId).AddStrP("WeekDay", ((int)datetime.DayOfWeek).ToString("d"));
            BaseServ.CityDb(custId).AddStrP("BeginTime", datetime.ToString("HHmm"));
            BaseServ.CityDb(custId).AddStrP("EndTime", datetime.ToString("HHmm"));
            BaseServ.CityDb(custId).AddStrP("BranchId", BranchId);
            // Wrapping the id as "%,03,%" matches a stored branch list such as ",01,03,", which
            // relies on the list having commas at both ends.
            BaseServ.CityDb(custId).AddStrP("_BrandId", "%," + BranchId + ",%");
            // Runs only after all AddStrP calls above, so every named parameter in the SQL is
            // registered first.
            DataTable dt = CityDb(custId).GetTable(itemSql);
            // 当商品促销价为0或者大于零售价时，则将零售价赋于促销价.
            foreach (DataRow row in dt.Rows)
            {
                // The isnull(...,'0') in the query makes a missing promotion convert to 0 here.
                decimal promoprc = Convert.ToDecimal(row["PromotionPrice"]);
                decimal retail = Convert.ToDecimal(row["retailprice"]);
                // A promotion price of 0 becomes the retail price. A promotion price of 12.5
                // against retail 10 becomes 10. A promotion price of 8 against retail 10 stays 8.
                if (promoprc == 0 || promoprc > retail)
                {
                    row["PromotionPrice"] = retail.ToString();
                }
            }
            return dt;
        }

        /// <summary>
        /// 获取商品类别或供应商数据(XML)
        /// </summary>
        /// <param name="flag">C:类别 S:供应商</param>
        /// <param name="custId"></param>
        /// <returns></returns>
        public static Stream GetItemAttributeList(string flag, string custId)
        {
            string _sql = string.Empty;
            // ToUpper lets "c" and "s" work too. Any other flag leaves _sql empty.
            switch (flag.ToUpper())
            {
                case "C":
                    // FOR XML PATH with ROOT returns the whole result as one XML value. RTRIM
                    // removes padding, and isnull keeps elements that a NULL would otherwise omit.
                    _sql = @"SELECT RTRIM(isnull(Id,'')) item_clsno,RTRIM(isnull(Name,'')) item_clsname,RTRIM(isnull(ParentId,'')) ParentId FROM dbo.ItemCls   FOR XML PATH ('Item'),TYPE,ROOT('ItemData') ";
                    break;
                case "S":
                    // Phone numbers are cut to their first 13 characters.
                    _sql = @"SELECT RTRIM(Id) supcust_no,RTRIM(Name) sup_name,isnull(RTRIM(Addr),'') sup_addr,SUBSTRING(isnull(RTRIM(Tel),''),1,13) sup_tel,isnull(RTRIM(Fax),'') sup_fax FROM dbo.Supplier   FOR XML PATH ('Item'),TYPE,ROOT('ItemData')  ";
                    break;

            }
            
            IDataReader IdrItemResult = CityDb(custId).GetReader(_sql);
            using (DataTable dtItem = DbUtil.ConvertTableFromReader(IdrItemResult)) // DataTable is IDisposable
            {
                // The single cell in the first row holds the complete XML document.
                string json_temp = dtItem.Rows[0][0].ToString();
                // The declaration names GB2312, and the bytes below use the same encoding, so
                // readers decode the stream consistently.
                json_temp = "<?xml version=\"1.0\" encoding=\"GB2312\"?>" + json_temp;
                // The reader is closed before returning because its contents are already copied
                // into the table.
                IdrItemResult.Close();
                // The new MemoryStream starts at position 0, so callers can read it right away.
                return new MemoryStream(Encoding.GetEncoding("GB2312").GetBytes(json_temp));
            }
        }

        #region 手机端操作员权限抽象类
        /// <summary>
        /// Plain holder of an operator id, a branch id and two grant flags, all kept as strings.
        /// </summary>
        public class OperatorOnMobile
        {
            public string OperatorId { get; set; }
            public string BranchId { get; set; }
            public string GrantItemClsFlag { get; set; }
            public string GrantSupplierFlag { get; set; }

            
        }
        #endregion
    }
}
