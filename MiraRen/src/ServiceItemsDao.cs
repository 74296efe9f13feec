/*
 * Reads service item rows, finds the highest stored ConvenienceServices Id for a prefix, and saves
 * one ConvenienceServices sale with its entries. The constructor sets up the sale connection, but
 * GetServiceItems calls CreateConnectionString_Base and reads through the _Base helpers. The id
 * lookup and the insert use the _Sale helpers. InsertConvenienceServices writes the header row
 * first and then all entry rows under one transaction, committing at the end. Commit and rollback
 * are called without passing trans.
 */
using Quanerel.Core;
using JalnoVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;

namespace MiraRen
{
   /// <summary>
   /// 服务品项
   /// </summary>
  public class ServiceItemsDao:SQLiteHelper
  {
      /// <summary>
      /// Sets up the sale connection used by the id lookup and the insert.
      /// </summary>
      public ServiceItemsDao()
      {
          CreateConnectionString_Sale();
      }

      /// <summary>
      /// 获取服务类别
      /// </summary>
      /// <param name="level"></param>
      /// <param name="bigId"></param>
      /// <returns></returns>
      public List<ServiceItems> GetServiceItems(int level = 0, string bigId = "")
       {
           List<ServiceItems> list = new List<ServiceItems>();
           List<SQLiteParameter> parameters = new List<SQLiteParameter>();
           // The WHERE 1 = 1 base lets every later filter be appended starting with 'and',
           // whichever filters apply.
           string sqlText = string.Format(@" SELECT [Id]
                                                  ,[Name]
                                                  ,[ParentId]
                                                  ,[ServicePrice]
                                                  ,[RefundsFlag]
                                                  ,[IsSystem]
                                                  ,[ServiceType]
                                              FROM [ServiceItems] Where 1 = 1 ");

           // Only level 1 selects rows whose parentId is null or empty. Any other level, including
           // the default 0, selects rows that have a parent. Example: GetServiceItems(1) returns
           // the rows with no parent, and GetServiceItems() returns every row that has one.
           if (level == 1)
           {
               sqlText += string.Format(" and ifnull(parentId,'') = '' ");
           }
           else
           {
               sqlText += string.Format(" and ifnull(parentId,'') != '' ");
           }

           // A non-empty bigId is bound as a parameter and compared with parentId, with a null
           // parentId read as empty. Used with the default level, this returns the children of
           // that one parent.
           if (!string.IsNullOrEmpty(bigId))
           {
               sqlText += " and ifnull(parentId,'') = @BigId ";
               parameters.Add(new SQLiteParameter("@BigId", bigId));
           }

         
           sqlText += string.Format(" order by id asc  ");
           // Calls CreateConnectionString_Base before the _Base reader runs, because the
           // constructor set up the sale connection. The using block disposes the reader once
           // every row has been mapped.
           CreateConnectionString_Base();
           using (IDataReader reader = SQLiteHelper.ExecuteReader_Base(sqlText, parameters.ToArray()))
          
          {
              while (reader.Read())
              {
                  ServiceItems item = new ServiceItems();
                  item.Id = BaseUtil.VarToStr(reader["Id"]);
                  item.Name = BaseUtil.VarToStr(reader["Name"]);
                  item.ParentId = BaseUtil.VarToStr(reader["ParentId"]);
                  item.ServicePrice = BaseUtil.VarToDecimal(reader["ServicePrice"]);
                  item.RefundsFlag = BaseUtil.VarToStr(reader["RefundsFlag"]);
                  item.IsSystem = BaseUtil.VarToStr(reader["IsSystem"]);
                  item.ServiceType = BaseUtil.VarToStr(reader["ServiceType"]);

                  list.Add(item);
              }

          }

        
          // Returns an empty list, not null, when no row matches.
          return list;
      }


      /// <summary>
      /// Returns the largest ConvenienceServices Id that begins with type followed by key, or an
      /// empty string when there is none.
      /// </summary>
      public string GetLocalServiceItemFlowId(string  key, string type)
      {
          string id = string.Empty;
          string strSql = "select max(Id) from ConvenienceServices where Id like @IdPrefix ";
          // The suffix is everything after the ninth character of key, so a key shorter than nine
          // characters makes Substring throw. Example: a 10-character key leaves a one-character
          // suffix and limits matches to Ids of trimmed length 16. An 11-character key limits them
          // to length 17. Longer suffixes add no length filter.
          string serialSuffix = key.Substring(9, key.Length-9);
          if (serialSuffix.Length == 1)
          {
              strSql += " and length(trim(Id))==16  ";
          }
          if (serialSuffix.Length == 2)
          {
              strSql += " and length(trim(Id))==17 ";
          }

          // The LIKE pattern is type + key + '%', so it matches any Id with that prefix. Any '_'
          // or '%' inside type or key also acts as a wildcard.
          object maxId = SQLiteHelper.ExecuteScalar_Sale(strSql, new SQLiteParameter[] { new SQLiteParameter("@IdPrefix", type + key + "%") });
          // max over no rows yields SQL NULL. DBNull.Value prints as an empty string, so both that
          // case and a null result leave id empty.
          if (maxId != null && maxId.ToString() != "")
          {
              id = maxId.ToString();
          }
          return id;
      }

      /// <summary>
      /// 插入服务品项消费
      /// </summary>
      /// <param name="retail"></param>
      /// <returns></returns>
      public bool InsertConvenienceServices(ConvenienceServices retail)
      {
          // The header and entry inserts share this transaction. Any exception rolls both back and
          // is rethrown, so true is returned only after the commit.
          SQLiteTransaction trans = SQLiteHelper.GetTransaction_Sale();
          try
          {
              List<SQLiteParameter> retailList = new List<SQLiteParameter>();

          
              #region 生成一条主记录

              // Header row: one ConvenienceServices row keyed by retail.Id. Parameters are bound
              // by name, so each one must match its placeholder.
              string strRetail = @"insert into ConvenienceServices(Id,Type,BranchId
                                                ,ServiceId,ActualPrice,ActualQty
                                                ,Amount,OperId ,OperDate
                                                ,OperBranchId,SellWay,Memo,TransFlag,DutyTime,PosId ) values(
                                                @Id,@Type,@BranchId
                                                ,@ServiceId,@ActualPrice,@ActualQty
                                                ,@Amount,@OperId,@OperDate
                                                ,@OperBranchId,@SellWay,@Memo,@TransFlag,@DutyTime,@PosId)";

              retailList.Add(new SQLiteParameter("@Id", retail.Id));
              retailList.Add(new SQLiteParameter("@Type", retail.Type));
              retailList.Add(new SQLiteParameter("@BranchId", retail.BranchId));
              retailList.Add(new SQLiteParameter("@ServiceId", retail.ServiceId));
              retailList.Add(new SQLiteParameter("@ActualPrice", retail.ActualPrice));
              retailList.Add(new SQLiteParameter("@ActualQty", retail.ActualQty));
              retailList.Add(new SQLiteParameter("@Amount", retail.Amount));
              retailList.Add(new SQLiteParameter("@OperId", retail.OperId));
              retailList.Add(new SQLiteParameter("@OperDate", retail.OperDate));
              retailList.Add(new SQLiteParameter("@OperBranchId", retail.OperBranchId));
              retailList.Add(new SQLiteParameter("@SellWay", retail.SellWay));
              retailList.Add(new SQLiteParameter("@Memo", retail.Memo));
              retailList.Add(new SQLiteParameter("@TransFlag", retail.TransFlag));
              retailList.Add(new SQLiteParameter("@DutyTime", retail.DutyTime));
                  retailList.Add(new SQLiteParameter("@PosId", retail.PosId));
              SQLiteHelper.ExecuteNonQuery_Sale(strRetail, trans,retailList.ToArray());//插入主表
              #endregion




              #region 生成一条消费明细记录
              // Entries are batched into one command string. Each detail i appends its own INSERT
              // whose parameters are suffixed with i: Details[0] binds @SheetId0, Details[1] binds
              // @SheetId1, so the names never collide. Every entry takes retail.Id as its SheetId,
              // which ties it to the header row.
              strRetail = string.Empty;
              List<SQLiteParameter> retailEntryList = new List<SQLiteParameter>();
              for (int i = 0; i < retail.Details.Count; i++)
              {
                  strRetail += string.Format(@"insert into ConvenienceServicesEntry(SheetId,Sequence,PayWay,CardId
                                                                 ,CoinId,ExchangeRate,PayAmt,Memo) values(
                                                                  @SheetId{0},@Sequence{0},@PayWay{0},@CardId{0}
                                                                ,@CoinId{0},@ExchangeRate{0},@PayAmt{0},@Memo{0});",i);


                  retailEntryList.Add(new SQLiteParameter(string.Format("@SheetId{0}", i), retail.Id));
                  retailEntryList.Add(new SQLiteParameter(string.Format("@Sequence{0}", i), retail.Details[i].Sequence));
                  retailEntryList.Add(new SQLiteParameter(string.Format("@PayWay{0}", i), retail.Details[i].PayWay));
                  retailEntryList.Add(new SQLiteParameter(string.Format("@CardId{0}", i), retail.Details[i].CardId));
                  retailEntryList.Add(new SQLiteParameter(string.Format("@CoinId{0}", i), retail.Details[i].CoinId));
                  // ExchangeRate and PayAmt are bound as two-decimal strings formatted under the
                  // current culture. Example: 6.5 becomes "6.50" when the decimal separator is a
                  // dot.
                  retailEntryList.Add(new SQLiteParameter(string.Format("@ExchangeRate{0}", i), retail.Details[i].ExchangeRate.ToString("0.00")));
                  retailEntryList.Add(new SQLiteParameter(string.Format("@PayAmt{0}", i), retail.Details[i].PayAmt.ToString("0.00")));
                  retailEntryList.Add(new SQLiteParameter(string.Format("@Memo{0}", i), retail.Details[i].Memo));
              }
              #endregion
              // Runs every entry insert as one command under the same transaction, after the
              // header insert.
              SQLiteHelper.ExecuteNonQuery_Sale( strRetail,trans, retailEntryList.ToArray());//插入明细表
              SQLiteHelper.CommitTransaction_Sale();
          }
          catch (Exception ex)
          {
              // Undoes the header insert as well when the entry insert fails, then rethrows the
              // exception to the caller.
              SQLiteHelper.RollbackTransaction_Sale();
              throw ex;
          }
          return true;
      }
  }
}
