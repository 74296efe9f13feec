/*
 * Stores and queries gift tickets issued by promotions in the Base database. NowMaxGiftId finds
 * the highest ticket id already issued for a system, date and POS prefix. SearchActivityInfo loads
 * the ticket class and validity settings for a promotion. Insert writes issued tickets in one
 * transaction with transflag '0', SearchUploadInfo lists the rows still at '0', and markUpload
 * sets a ticket to '1', which together form the upload cycle in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using JalnoVo;
using Quanerel.Core;

namespace MiraRen
{
    public class GiftTicketActivityEntryDAO : SQLiteHelper
    {
        public GiftTicketActivityEntryDAO()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// 查询最大券号
        /// </summary>
        public string NowMaxGiftId(string sysId, string posId, string nowDate)
        {
            // max() on a text column compares strings; the length filters below restrict it to ids
            // of a single length.
            string strSql = @"SELECT max(GiftTicketId) 
                                              FROM GiftTicketActivityEntry 
                                             WHERE giftticketid like @GiftIdPrefix ";

            // A one-character posId only considers ids 16 characters long after trimming, and a
            // two-character one considers 17. Any other length adds no length filter.
            if (posId.Length == 1)
            {
                strSql = strSql + " and length(trim(GiftTicketId))==16  ";
            }
            if (posId.Length == 2)
            {
                strSql = strSql + " and length(trim(GiftTicketId))==17 ";
            }

            // The LIKE pattern is a leading '0' followed by sysId, nowDate and posId, then any
            // suffix; for example, sysId "7", posId "3" and a nowDate of D give "07" + D + "3%".
            // When no row matches, max() yields NULL, and the result is whatever BaseUtil.VarToStr
            // makes of it.
            SQLiteParameter[] Params = new SQLiteParameter[]
            {
                new SQLiteParameter("@GiftIdPrefix", "0" + sysId + nowDate + posId + "%")
            };
            return BaseUtil.VarToStr(SQLiteHelper.ExecuteScalar_Base(strSql, Params));
        }

        /// <summary>
        /// 查询活动信息
        /// </summary>
        public DataTable SearchActivityInfo(string promotionId)
        {
            string strSql = string.Empty;
            // Ids starting with "PT" are read from RechargeSchemeManage, and all others from the
            // promotion table. promotionId must have at least two characters, otherwise Substring
            // throws ArgumentOutOfRangeException.
            if (promotionId.Substring(0, 2) == "PT")
            {
                // Returns only schemes with EffectFlag '1' whose EndDate text is at or after today
                // at 00:00:01, newest flowid first. Because this is a text comparison, EndDate
                // must use the same yyyy-MM-dd HH:mm:ss layout, and an EndDate of today at
                // 00:00:00 is already excluded. The present item joins only when PresentItem is
                // non-empty, and the barcode unit's name is preferred over the item name.
                strSql = string.Format(@"  SELECT distinct
                                       b.giftticketclsid,
                                       b.GiftNumber, 
                                       b.GiftValidPeriodFlag,
                                       b.GiftBeginDate,
                                       b.GiftEndDate,
                                       b.GiftBeginValidDays,
                                       b.GiftValidDays,               
                                       a.memo,
                                       a.Name as GiftName,
                                       a.ShresholdAmt,
                                       a.ParValue,
                                       a.MostUseSheets,
                                       a.GiftTicketType,
                                       ifnull(ibu.BarcodeName,c.Name) ItemName,
                                       B.SchemeName as ActivityName          
                                  FROM giftticketcls A  
                            INNER JOIN RechargeSchemeManage B ON A.Id = B.giftticketclsid
                            left join Item c on a.PresentItem = c.Id and length(a.PresentItem) > 0
                            left join ItemBarcodeUnit ibu ON a.PresentItem = ibu.ItemId AND a.PresentBarcode = ibu.Barcode and length(a.PresentItem) > 0
                                 where b.schemeid = @PromotionId and b.EffectFlag='1' and b.EndDate>='{0}'
                              order by b.flowid desc ", DateTime.Now.ToString("yyyy-MM-dd 00:00:01"));
            }
            else
            {
                // Unlike the PT branch, this one selects no GiftNumber column and takes the
                // validity fields from the promotion row itself.
                strSql = @"  select a.Id as GiftTicketClsId,
                                                 t.GiftValidPeriodFlag,
                                                 t.GiftBeginDate,
                                                 t.GiftEndDate,
                                                 t.GiftValidDays,
                                                 a.Memo,
                                                 a.Name as GiftName,
                                                 a.ParValue,
                                                 a.ShresholdAmt,
                                                 a.MostUseSheets,
                                                 a.GiftTicketType,
                                                 ifnull(ibu.BarcodeName,c.Name) ItemName,
                                                 t.GiftBeginValidDays,
                                                 t.ActivityName
                                            from GiftTicketCls a
                                            inner join promotion t on a.Id=t.GiftTicketClsId
                                            left join Item c on a.PresentItem = c.Id and length(a.PresentItem) > 0
                                            left join ItemBarcodeUnit ibu ON a.PresentItem = ibu.ItemId AND a.PresentBarcode = ibu.Barcode and length(a.PresentItem) > 0
                                       where t.Id = @PromotionId";
            }

            List<SQLiteParameter> Params = new List<SQLiteParameter>();
            // Both SQL variants use the same @PromotionId placeholder, so one parameter serves
            // either branch.
            Params.Add(new SQLiteParameter("@PromotionId", promotionId));
            return SQLiteHelper.ExecuteDataTable_Base(strSql, Params.ToArray());
        }

        /// <summary>
        /// Writes one GiftTicketActivityEntry row per id in each PromotionGift's GiftIdList,
        /// copying that gift's sheet, class, dates, VIP and recharge ids onto every row. All rows
        /// share one transaction. Any exception, including one from a null list, rolls back every
        /// row and returns false without passing the exception on.
        /// </summary>
        public bool Insert(List<PromotionGift> PGiftList)
        {
            bool flag = true;
            SQLiteTransaction cmdTran = SQLiteHelper.GetTransaction_Base();
            try
            {
                foreach (var item in PGiftList)
                {
                    for (int i = 0; i < item.GiftIdList.Count(); i++)
                    {
                        // transflag is fixed to '0' so that SearchUploadInfo picks up the new
                        // rows. Each statement gets its own parameter list, so the index suffix
                        // only mirrors the loop position.
                        string InSql = string.Format(@"Insert into GiftTicketActivityEntry(SheetId,
                                                                          GiftTicketId,
                                                                          GiftTicketClsId,
                                                                          SendDate,
                                                                          GiftBeginDate,
                                                                          GiftEndDate,
                                                                          VipId,
                                                                          transflag,
                                                                          VipRechargeId 
                                                                          ) 
                                                                   values(@SheetId{0},
                                                                          @GiftTicketId{0},
                                                                          @GiftTicketClsId{0},
                                                                          @SendDate{0},
                                                                          @GiftBeginDate{0},
                                                                          @GiftEndDate{0},
                                                                          @VipId{0},
                                                                          '0',
                                                                          @VipRechargeId{0})", i);
                        List<SQLiteParameter> Params = new List<SQLiteParameter>();
                        Params.Add(new SQLiteParameter(string.Format("@SheetId{0}", i), item.SheetId));
                        Params.Add(new SQLiteParameter(string.Format("@GiftTicketId{0}", i), item.GiftIdList[i]));
                        Params.Add(new SQLiteParameter(string.Format("@GiftTicketClsId{0}", i), item.GiftTicketClsId));
                        Params.Add(new SQLiteParameter(string.Format("@SendDate{0}", i), item.SendDate));
                        Params.Add(new SQLiteParameter(string.Format("@GiftBeginDate{0}", i), item.GiftBeginDate));
                        Params.Add(new SQLiteParameter(string.Format("@GiftEndDate{0}", i), item.GiftEndDate));
                        Params.Add(new SQLiteParameter(string.Format("@VipId{0}", i), item.VipId));
                        Params.Add(new SQLiteParameter(string.Format("@VipRechargeId{0}", i), item.VipRechargeId));
                        // Passing cmdTran ties each insert to the transaction that is committed or
                        // rolled back below.
                        SQLiteHelper.ExecuteNonQuery_Base(InSql, cmdTran, Params.ToArray());
                    }
                }
                // Reached only after every insert for every gift has succeeded.
                CommitTransaction_Base();
            }
            catch (Exception)
            {
                RollbackTransaction_Base();
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 查询待上传的赠品券信息
        /// </summary>
        public DataTable SearchUploadInfo()
        {
            DataTable dt = new DataTable();
            // Selects rows that Insert wrote with TransFlag '0' and that markUpload has not yet
            // set to '1'.
            string SearchSql = @"select GiftTicketId,
                                     GiftTicketClsId,
                                     sheetid,
                                     senddate,
                                     giftbegindate,
                                     giftenddate,
                                     VipId,
                                     VipRechargeId
                                from GiftTicketActivityEntry 
                               where TransFlag = '0'  ";
            return SQLiteHelper.ExecuteDataTable_Base(SearchSql);
        }

        /// <summary>
        /// 上传完成后标记
        /// </summary>
        public bool markUpload(string GiftTicketId)
        {
            // Sets every row with this GiftTicketId to '1'. The result is true when at least one
            // row changed, so an unknown id gives false.
            string UpdateSql = @"update GiftTicketActivityEntry
                                               set TransFlag='1'
                                             where GiftTicketId=@GiftTicketId ";
            SQLiteParameter[] Params = new SQLiteParameter[]
            {
                new SQLiteParameter("@GiftTicketId", GiftTicketId)
            };
            return SQLiteHelper.ExecuteNonQuery_Base(UpdateSql, Params) > 0;
        }
    }
}
