/*
 * Reads and writes the BulletinContent table through the inherited SQLite helpers, and keeps a
 * bookkeeping row for it in ts_t_transtype_info. Rows are inserted unread, listed while not
 * expired, queried by a caller-supplied filter, marked read or deleted by FlowId.
 * GetBulletinContentMaxFlowId and UpdateBulletinContentMaxFlowId share the bookkeeping row whose
 * funname is 'BulletinContentEntity'. A caller reads the stored maxFlowId, does its own work, then
 * writes back the new maxFlowId together with a row count and the elapsed time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Quanerel.Core;
using VelleVel;
using JalnoVo;


namespace MiraRen
{
    public class BulletinContentDao:SQLiteHelper
    {
        /// <summary>
        /// Each construction calls the static CreateConnectionString_Base before any query method
        /// on the instance runs.
        /// </summary>
        public BulletinContentDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// 新增网络通知
        /// </summary>
        /// <param name="bulletinContent"></param>
        /// <returns></returns>
        public bool InsertBulletinContent(BulletinContent bulletinContent)
        {
            // ReadFlag is not taken from the argument: every new row starts as '0'. The method
            // returns true when the insert affects at least one row.
            string strSql = $@"insert into BulletinContent('FlowId','Ttitle','Content','Oper','OperDate','ExpiryDate','ReadFlag')
         values(@FlowId,@Ttitle,@Content,@Oper,@OperDate,@ExpiryDate,'0')";
            List<SQLiteParameter> paraList = new List<SQLiteParameter>();

            paraList.Add(new SQLiteParameter("@FlowId", bulletinContent.FlowId));
            paraList.Add(new SQLiteParameter("@Ttitle", bulletinContent.Ttitle));
            paraList.Add(new SQLiteParameter("@Content", bulletinContent.Content));
            paraList.Add(new SQLiteParameter("@Oper", bulletinContent.Oper));
            paraList.Add(new SQLiteParameter("@OperDate", bulletinContent.OperDate));
            paraList.Add(new SQLiteParameter("@ExpiryDate", bulletinContent.ExpiryDate));

            return ExecuteNonQuery_Base(strSql, paraList.ToArray()) > 0;
        }

        /// <summary>
        /// Runs the same insert as the overload above, taking the values one by one instead of from
        /// a BulletinContent object; ReadFlag is again fixed to '0'.
        /// </summary>
        public bool InsertBulletinContent(int FlowId,string Ttitle,string Content,string Oper,string OperDate,string ExpiryDate)
        {
            string strSql = $@"insert into BulletinContent('FlowId','Ttitle','Content','Oper','OperDate','ExpiryDate','ReadFlag')
         values(@FlowId,@Ttitle,@Content,@Oper,@OperDate,@ExpiryDate,'0')";
            List<SQLiteParameter> paraList = new List<SQLiteParameter>();

            paraList.Add(new SQLiteParameter("@FlowId", FlowId));
            paraList.Add(new SQLiteParameter("@Ttitle", Ttitle));
            paraList.Add(new SQLiteParameter("@Content", Content));
            paraList.Add(new SQLiteParameter("@Oper", Oper));
            paraList.Add(new SQLiteParameter("@OperDate", OperDate));
            paraList.Add(new SQLiteParameter("@ExpiryDate", ExpiryDate));

            return ExecuteNonQuery_Base(strSql, paraList.ToArray()) > 0;
        }

        /// <summary>
        /// 删除网络通知
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public bool DeleteBulletinContent(int Id)
        {
            // Deletes every row with the given FlowId and returns false when none matched.
            string strSql = @"delete from BulletinContent where FlowId = @FlowId ";
            List<SQLiteParameter> paraList = new List<SQLiteParameter>();

            paraList.Add(new SQLiteParameter("@FlowId", Id));

            return ExecuteNonQuery_Base(strSql, paraList.ToArray()) > 0;
        }

        public int GetBulletinContentMaxFlowId()
        {
            // Reads the stored high-water FlowId from the bookkeeping row and passes it through
            // BaseUtil.VarToInt before returning it.
            var value = SQLiteHelper.ExecuteScalar_Base($"select maxFlowId  from  ts_t_transtype_info  where funname='BulletinContentEntity'");
            return BaseUtil.VarToInt(value);
        }

        /// <summary>
        /// 更新时间流水
        /// </summary>
        /// <param name="maxFlowId"></param>
        /// <param name="dtStart"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public bool UpdateBulletinContentMaxFlowId(int maxFlowId, DateTime dtStart, int count)
        {
            // One timestamp serves both lastdate and the elapsed time, so the two agree. lasttime
            // is the milliseconds from dtStart to now: a dtStart of 10:00:00.000 and a now of
            // 10:00:02.500 give 2500.
            DateTime end_date = DateTime.Now;
            string strSql = $"update ts_t_transtype_info set lastdate=@end_date,lastcount=@count,lasttime=@time,maxFlowId=@maxFlowId where funname='BulletinContentEntity' ";
            List<SQLiteParameter> paraList = new List<SQLiteParameter>();
            paraList.Add(new SQLiteParameter("@count", count));
            paraList.Add(new SQLiteParameter("@end_date", end_date.ToString("yyyy-MM-dd HH:mm:ss.fff")));
            paraList.Add(new SQLiteParameter("@time", (end_date - dtStart).TotalMilliseconds));
            paraList.Add(new SQLiteParameter("@maxFlowId", maxFlowId));
            return SQLiteHelper.ExecuteNonQuery_Base(strSql, paraList.ToArray()) > 0;
        }

        /// <summary>
        /// 加载全部网络通知
        /// </summary>
        /// <returns></returns>
        public List<BulletinContent> LoadAll()
        {
            // Lists only rows whose ExpiryDate is not before the date-only string for today,
            // newest FlowId first, so a row that expires today is still included.
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            string strSql = @"select FlowId,
                                    Ttitle,
                                    Content,
                                    OperDate,
                                    ExpiryDate,
                                    ReadFlag,
                                    Oper
                               from BulletinContent 
                              where 1=1 and ExpiryDate>=@today order by FlowId desc";
           

            List<BulletinContent> list = new List<BulletinContent>();
            // The using block disposes the reader once all rows have been copied into
            // BulletinContent objects.
            using (IDataReader rd = ExecuteReader_Base(strSql, new SQLiteParameter[] { new SQLiteParameter("@today", today) }))
            {
                while (rd.Read())
                {
                    BulletinContent content = new BulletinContent();
                    content.FlowId =GetInt32(rd["FlowId"]);
                    content.Ttitle = GetString(rd["Ttitle"]);
                    content.Content = GetString(rd["Content"]);
                    content.Oper = GetString(rd["Oper"]);
                    content.OperDate = GetString(rd["OperDate"]);
                    content.ExpiryDate = (GetString(rd["ExpiryDate"]));
                    content.ReadFlag =(GetString(rd["ReadFlag"]));
                    list.Add(content);
                }
            }
            return list;
        }

        /// <summary>
        /// 根据查询条件获取列表
        /// </summary>
        /// <param name="where">查询条件</param>
        /// <returns></returns>
        public DataTable GetList(string where)
        {
            // The where text is appended verbatim after 'where 1=1', so it must begin with a
            // connector such as ' and '; an empty string returns all rows with every column.
            string sql = " select * from BulletinContent where 1=1 " + where;
            return ExecuteDataTable_Base(sql);
        }

        /// <summary>
        /// 设置通知为已读
        /// </summary>
        /// <returns></returns>
        public bool SetBulletinContentRead(int FlowId)
        {
            // Returns false when no row has the given FlowId.
            string strSql = $"update BulletinContent set ReadFlag=1 where FlowId=@FlowId";
            List<SQLiteParameter> paraList = new List<SQLiteParameter>();

            paraList.Add(new SQLiteParameter("@FlowId", FlowId));
            return SQLiteHelper.ExecuteNonQuery_Base(strSql, paraList.ToArray()) > 0;
        }
    }
}
