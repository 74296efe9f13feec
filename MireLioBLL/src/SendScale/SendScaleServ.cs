/*
 * Reads weighed items, meaning items whose ValuationFlag is '1' or '2', from the database returned
 * by CityDb("") for printing scale barcodes. Each query text is built by concatenation: a base
 * query, an optional caller-supplied category filter and, in the barcode variants, an
 * id-or-barcode match. The text is then run with GetDateSetByText. One query family adds the
 * current valid promotion price and one does not, and both return the same columns, so callers can
 * use either result. Further helpers read SysSetting values, list categories and branches that
 * have weighed items, and look an item up by id or barcode.
 */
using System;
using System.Linq;
using Quanerel.Core;
using System.Data;

namespace MireLio.BLL.SendScale
{
    /// <summary>
    /// 电子称秤重条码打印
    /// </summary>
    public class SendScaleServ : BaseServ
    {
        /// <summary>
        /// 获取参加促销且已经审批进去过有效期的商品信息
        /// </summary>
        /// <param name="whereOfItemClsId">商品分类过滤</param>
        /// <returns></returns>
        public static DataTable GetItemPluFromMssql(string whereOfItemClsId = null, string branchId = "-1")
        {
            // retailprice is the ItemBranch price for branchId if present, else Item.RetailPrice.
            // PromotionPrice takes the promotion price, then the branch price, then the item
            // price. Subquery b keeps approved, effective 'ps' promotions whose BeginDate..EndDate
            // covers the current time and that cover all branches (BranchFlag '0') or list this
            // branch. With PromotionFlag '1' the price is ReferReatailPrice * discount, e.g. 10.00
            // * 0.8 = 8.00. The list test searches for ',' + branchId + ',', so ",01,02," matches
            // branch 02. An item in two matching promotions yields two rows.
            string sqlGetItemClsPlu = @"select ValuationFlag,item.Barcode as ItemScaleCode,item.Id as itemid,
    item.Barcode as barcode,item.Name as name,item.SubName as SubName,case when ItemBranch.retailprice IS NOT NULL then ItemBranch.retailprice else item.RetailPrice end as retailprice,
    item.SupplierId as supplierid,supplier.Name as supplierName,item.ItemClsId,itemcls.Name as itemClsName,
     case when PromotionPrice IS not null then PromotionPrice 
	      when itembranch.RetailPrice IS not null then itembranch.RetailPrice
	      ELSE  item.RetailPrice
     end as 'PromotionPrice' from Item left outer join
                                (select case PromotionEntry.PromotionFlag when '1' 
                                then ReferReatailPrice*PromotionEntry.discount 
    else promotionprice end as PromotionPrice,type,PromotionEntry.itemid 
                                 from Promotion inner join PromotionEntry 
    on promotion.Id=PromotionEntry.SheetId where type='ps' and ApproveFlag='1' 
    and promotion.EffectFlag='1'  and (GETDATE()>=BeginDate and GETDATE()<=EndDate) 
    and (BranchFlag='0' or (BranchFlag = '1' and charindex(','+rtrim(ltrim(" + SqlUtil.GetSQLValue(branchId) + "))+',',BranchId) > 0)))as b on item.id=b.itemid LEFT OUTER JOIN ItemBranch  ON ItemBranch.itemid = item.id and ItemBranch.branchid=" + SqlUtil.GetSQLValue(branchId) + " inner join Supplier on  item.SupplierId=Supplier.Id inner join ItemCls on ItemCls.Id=item.ItemClsId where (item.ValuationFlag='1' or item.ValuationFlag='2') ";
            // The filter is appended right after the WHERE condition with no connector, so it must
            // start with its own, as in " and item.ItemClsId in (...)". Null or empty adds
            // nothing.
            if ((whereOfItemClsId!=null)&&whereOfItemClsId!="")
            {
                sqlGetItemClsPlu = sqlGetItemClsPlu + whereOfItemClsId;
            } 
            DataSet dataSet = new DataSet();
            try
            {
                // Supplier and ItemCls are inner joins, so an item without a matching supplier or
                // category does not appear.
                dataSet = CityDb("").GetDateSetByText(sqlGetItemClsPlu);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (dataSet.Tables[0] == null) ? null : dataSet.Tables[0];
        }

        /// <summary>
        /// 获取秤重商品信息（不含促销价）
        /// </summary>
        /// <param name="whereOfItemClsId">商品分类过滤</param>
        /// <returns></returns>
        public static DataTable GetItemPluFromMssqlNoAvailPromotionPrice(string whereOfItemClsId = null, string branchId = "-1")
        {
            // There is no promotion join here. PromotionPrice uses the same branch-then-item
            // fallback as retailprice, so the two columns are always equal and PromotionPrice
            // carries the regular price.
            string sqlGetItemClsPlu = @"select ValuationFlag,item.Barcode as ItemScaleCode,item.Id as itemid,
                            item.Barcode as barcode,item.Name as name,item.SubName as subName,
                            case when ItemBranch.retailprice IS NOT NULL then ItemBranch.retailprice else item.RetailPrice end as retailprice,item.SupplierId as supplierid,
                            supplier.Name as supplierName,item.ItemClsId,itemcls.Name as itemClsName, 
                            case when itembranch.retailPrice is not null then itembranch.retailprice 
                            else item.RetailPrice 
                            end as 'PromotionPrice' 
                            from Item 
                            inner join Supplier on  item.SupplierId=Supplier.Id
                            inner join ItemCls on ItemCls.Id=item.ItemClsId
                            LEFT OUTER JOIN ItemBranch ON item.id=itembranch.ItemId and  itembranch.branchId=" + SqlUtil.GetSQLValue(branchId) + @" where (item.ValuationFlag='1' or item.ValuationFlag='2')  ";
            // Same filter rule as GetItemPluFromMssql: the text must begin with its own " and".
            if ((whereOfItemClsId != null) && whereOfItemClsId != "")
            {
                sqlGetItemClsPlu = sqlGetItemClsPlu + whereOfItemClsId;
            } 

            DataSet dataSet = new DataSet();
            try
            {
                dataSet = CityDb("").GetDateSetByText(sqlGetItemClsPlu);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (dataSet.Tables[0] == null) ? null : dataSet.Tables[0];
        }

        /// <summary>
        /// 获取秤重品的种类
        /// </summary>
        /// <returns></returns>
        public static DataTable GetItemClsFromMssql()
        {
            // DISTINCT gives one row per category that has at least one weighed item, with columns
            // id and Name.
            string sqlGetItemCls = @"SELECT distinct itemcls.id ,ItemCls.Name
                      FROM ItemCls INNER JOIN item ON itemcls.Id=item.ItemClsId
                      WHERE item.ValuationFlag='1' OR item.ValuationFlag='2'";
            DataSet dataSet = new DataSet();
            try
            {
                dataSet = CityDb("").GetDateSetByText(sqlGetItemCls);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
            return (dataSet.Tables[0] == null) ? null : dataSet.Tables[0];
        }

        /// <summary>
        /// 获取生鲜条码特价标识
        /// </summary>
        /// <returns></returns>
        public static string GetFreshSendScalesSpecialPriceFromMssql()
        {
            // The setting id is fixed in the query text, so the method takes no input.
            string sqlSendScalesSpecialPrice = @"select value from syssetting where id='Fresh_SendScales_SpecialPrice'";

            DataSet dataSet = new DataSet();
            object retval;
            try
            {
                // When GetScalar returns null, the method returns "" instead.
                retval = CityDb("").GetScalar(sqlSendScalesSpecialPrice);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (retval == null) ? "" : retval.ToString();
        }

        /// <summary>
        /// 获取生鲜条码标识
        /// </summary>
        /// <returns></returns>
        public static string BarcodeMarkFormMssql()
        {
            // Same read-and-default pattern as GetFreshSendScalesSpecialPriceFromMssql, for the
            // Fresh_barcode_mark setting.
            string sqlFreshMark = "select Value  from  SysSetting where id='Fresh_barcode_mark'";
            object retval;
            try
            {
                retval = CityDb("").GetScalar(sqlFreshMark);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (retval == null) ? "" : retval.ToString();
        }

        /// <summary>
        /// 通过条码获取当前参加有效促销活动的秤重品信息
        /// </summary>
        /// <param name="barcode">商品条码</param>
        /// <param name="whereOfItemClsId">商品分类过滤</param>
        /// <returns></returns>
        public static DataTable GetItemPluFromMssqlByBarcode(string barcode, string whereOfItemClsId = null, string branchId = "-1")
        {
            // Same columns and promotion rules as GetItemPluFromMssql. ItemBranch is joined after
            // Supplier and ItemCls here, which does not change the rows.
            string sqlGetItemClsPlu = @"select ValuationFlag,item.Barcode as ItemScaleCode,item.Id as itemid,item.Barcode as barcode,item.Name as name,item.SubName as subName,case when ItemBranch.retailprice IS NOT NULL then ItemBranch.retailprice else item.RetailPrice end as retailprice,item.SupplierId as supplierid,supplier.Name as supplierName,item.ItemClsId,itemcls.Name as itemClsName, case when promotionprice IS NOT  null then promotionprice
when itembranch.RetailPrice IS NOT  null then itembranch.RetailPrice else  Item.RetailPrice end as 'PromotionPrice'  from Item left outer join
                            (select case PromotionEntry.PromotionFlag when '1' then ReferReatailPrice*PromotionEntry.discount 
else promotionprice end as PromotionPrice,type,PromotionEntry.itemid from Promotion inner join PromotionEntry on promotion.Id=PromotionEntry.SheetId where type='ps' and ApproveFlag='1' and promotion.EffectFlag='1'  and (GETDATE()>=BeginDate and GETDATE()<=EndDate) and (BranchFlag='0' or (BranchFlag = '1' and charindex(','+rtrim(ltrim(" + SqlUtil.GetSQLValue(branchId) + "))+',',BranchId) > 0))) as b on item.id=b.itemid inner join Supplier on  item.SupplierId=Supplier.Id inner join ItemCls on ItemCls.Id=item.ItemClsId left outer join itembranch on item.id=itembranch.itemid and itembranch.branchid=" + SqlUtil.GetSQLValue(branchId) + " where (item.ValuationFlag='1' or item.ValuationFlag='2') ";
            if ((whereOfItemClsId != null) && whereOfItemClsId != "")
            {
                sqlGetItemClsPlu = sqlGetItemClsPlu + whereOfItemClsId;
            } 

            // The value is matched against both Item.barcode and Item.Id, so a caller can pass
            // either. An empty string skips the match and returns every weighed item that passes
            // the other filters.
            if (barcode != "")
            {
                sqlGetItemClsPlu = sqlGetItemClsPlu + "  and (item.barcode=" + SqlUtil.GetSQLValue(barcode) + " or item.Id=" + SqlUtil.GetSQLValue(barcode) + ") ";
            }
          
            DataSet dataSet = new DataSet();
            try
            {
                dataSet = CityDb("").GetDateSetByText(sqlGetItemClsPlu);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (dataSet.Tables[0] == null) ? null : dataSet.Tables[0];
        }

        /// <summary>
        /// 判断商品是否存在
        /// </summary>
        /// <param name="itemId">商品条码id</param>
        /// <returns></returns>
        public static DataTable IsExistsItem(string itemId)
        {
            // Matches on id or barcode with no ValuationFlag filter, so non-weighed items come
            // back too. The caller reads itemstatus and valuationflag to decide. A value equal to
            // one item's id and another item's barcode returns both rows, and an empty table means
            // no match.
            string sqlIsExistsItem = @"select id,itemstatus,valuationflag from item where id=" + SqlUtil.GetSQLValue(itemId) + " or barcode=" + SqlUtil.GetSQLValue(itemId) + " ";
            DataSet dataSet = new DataSet();
            try
            {
                dataSet = CityDb("").GetDateSetByText(sqlIsExistsItem);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (dataSet.Tables[0] == null) ? null : dataSet.Tables[0];
        }

        /// <summary>
        /// 通过条码获取秤重商品信息（不含促销价）
        /// </summary>
        /// <param name="barcode">商品条码</param>
        /// <param name="whereOfItemClsId">商品分类过滤</param>
        /// <returns></returns>
        public static DataTable GetItemPluFromMssqlNoAvailPromotionPriceByBarcode(string barcode, string whereOfItemClsId = null, string branchId = "-1")
        {
            // Barcode variant of GetItemPluFromMssqlNoAvailPromotionPrice, where PromotionPrice
            // again equals retailprice.
            string sqlGetItemClsPlu = @"select ValuationFlag,item.Barcode as ItemScaleCode,item.Id as itemid,
                            item.Barcode as barcode,item.Name as name,item.SubName as subName,
                            case when ItemBranch.retailprice IS NOT NULL then ItemBranch.retailprice else item.RetailPrice end as retailprice,item.SupplierId as supplierid,
                            supplier.Name as supplierName,item.ItemClsId,itemcls.Name as itemClsName,
                             CASE WHEN  itembranch.retailprice is not null then itembranch.retailprice
                             else item.RetailPrice  end as 'PromotionPrice' 
                            from Item 
                            inner join Supplier on  item.SupplierId=Supplier.Id
                            inner join ItemCls on ItemCls.Id=item.ItemClsId
                            LEFT OUTER JOIN ItemBranch  ON itembranch.Itemid=item.Id  and itembranch.branchid=" + SqlUtil.GetSQLValue(branchId) + @" where (item.ValuationFlag='1' or item.ValuationFlag='2')  ";
            if ((whereOfItemClsId != null) && whereOfItemClsId != "")
            {
                sqlGetItemClsPlu = sqlGetItemClsPlu + whereOfItemClsId;
            }

            // Same id-or-barcode match as GetItemPluFromMssqlByBarcode.
            if (barcode != "")
            {
                sqlGetItemClsPlu = sqlGetItemClsPlu + "  and (item.barcode=" + SqlUtil.GetSQLValue(barcode) + " or item.Id=" + SqlUtil.GetSQLValue(barcode) + ") ";
            }
            DataSet dataSet = new DataSet();
            try
            {
                dataSet = CityDb("").GetDateSetByText(sqlGetItemClsPlu);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (dataSet.Tables[0] == null) ? null : dataSet.Tables[0];
        }

        /// <summary>
        /// 获取秤重品的门店
        /// </summary>
        /// <returns></returns>
        public static DataTable GetBranchOfItemFromMssql()
        {
            // Lists each branch that has an ItemBranch row for at least one weighed item. A branch
            // whose weighed items have no ItemBranch rows is not listed.
            string sqlGetBranchOfItem = @"SELECT distinct ItemBranch.branchid as id ,branch.name 
                      FROM ItemBranch INNER JOIN item ON ItemBranch.itemid=item.id
                      INNER JOIN Branch  ON branch.id=itembranch.BranchId                      
                      WHERE item.ValuationFlag='1' OR item.ValuationFlag='2'";
            DataSet dataSet = new DataSet();
            try
            {
                dataSet = CityDb("").GetDateSetByText(sqlGetBranchOfItem);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (dataSet.Tables[0] == null) ? null : dataSet.Tables[0];
        }
    }
}
