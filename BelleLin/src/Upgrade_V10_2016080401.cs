using System;
using System.Linq;
using MiraRen;
using System.Data;
namespace BelleLin
{
    public class Upgrade_V10_2016080401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // GiftTicketId is UNIQUE NOT NULL, so a second row with the same id is rejected. The
            // dates are kept as varchar(30) text, not as numeric date values.
            if (int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='GiftTicketActivityEntry'").ToString()) <= 0)
            {
                var sql_GiftTicketActivityEntry = @"
                      Create TABLE GiftTicketActivityEntry(
                          GiftTicketId varchar(20)  UNIQUE NOT NULL  ,
                          Sheetid varchar(20) ,
                          SendDate varchar(30) ,
                          GiftBeginDate varchar(30),
                          GiftEndDate varchar(30), 
                          transflag varchar(1)
                      ) ; ";
                SQLiteHelper.ExecuteNonQuery_Base(sql_GiftTicketActivityEntry);
            }

            // Uses the same create-if-absent check, with Id as the unique key and ParValue stored
            // as text.
            if (int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='GiftTicketCls'").ToString()) <= 0)
            {
                var sql_GiftTicketCls = @"
                      Create TABLE GiftTicketCls(
                          Id varchar(20)  UNIQUE NOT NULL  ,
                          Name varchar(20) ,
                          GiftTicketType varchar(30) ,
                          ParValue varchar(30),
                          PresentItem varchar(30), 
                          Memo varchar(500)
                      ) ; ";
                SQLiteHelper.ExecuteNonQuery_Base(sql_GiftTicketCls);
            }

            //更新信息交换表
            int cnt = int.Parse(SQLiteHelper.ExecuteScalar_Base("select count(1) from ts_t_transtype_info where name='礼券定义' and funname='GiftTicketClsEntity'").ToString());
            // The insert runs only when the count is zero. The new GiftTicketClsEntity transfer
            // row starts with maxFlowId '-1' and with its status and count at 0.
            if (!string.IsNullOrEmpty(cnt.ToString()) && cnt == 0)
            {
                var sql = "insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('礼券定义','GiftTicketClsEntity',0,0,'','','-1')";
                SQLiteHelper.ExecuteNonQuery_Base(sql);
            }

            //更新缓存服务器最大礼券号
            cnt = int.Parse(SQLiteHelper.ExecuteScalar_Base("select count(1) from SysSetting where id='Pos_GiftId'").ToString());
            // The Syssetting insert has no column list, so it needs that table to have exactly
            // five columns in this order. The value field starts empty.
            if (!string.IsNullOrEmpty(cnt.ToString()) && cnt == 0)
            {
                var sql = "insert into Syssetting values('Pos_GiftId','缓存服务器最大礼券号','','','')";
                SQLiteHelper.ExecuteNonQuery_Base(sql);
            }

            #region Promotion

            var dataSet = SQLiteHelper.ExecuteDataSet_Base(@"pragma table_info('promotion');");
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                //判断GiftTicketClsId是否存在
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftTicketClsId".ToLower()) <= 0)
                {
                    // Names are compared in lower case, so an existing column in any spelling
                    // counts as present. SQLite accepts ADD without the COLUMN keyword.
                    var sql = @"  alter table promotion add GiftTicketClsId varchar(6) ;";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }

                //判断GiftValidPeriodFlag是否存在
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftValidPeriodFlag".ToLower()) <= 0)
                {
                    var sql = @"  alter table promotion add GiftValidPeriodFlag varchar(1) ;";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }

                //判断GiftBeginDate是否存在
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftBeginDate".ToLower()) <= 0)
                {
                    var sql = @"  alter table promotion add GiftBeginDate varchar(30) ;";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }

                //判断GiftEndDate是否存在
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftEndDate".ToLower()) <= 0)
                {
                    var sql = @"  alter table promotion add GiftEndDate varchar(30) ;";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }

                //判断GiftValidDays是否存在
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftValidDays".ToLower()) <= 0)
                {
                    var sql = @"  alter table promotion add GiftValidDays varchar(10) ;";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }
            }
            #endregion
        }
    }
}
