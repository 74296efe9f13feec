/*
 * Records operator actions in the userlog table of the sale database and reads them back for
 * upload and for display. Insert stamps each row with the current time, a new GUID in Sole and
 * Flag '0'. SearchUploadInfo lists the rows with Flag '0', and markUpload sets a row's flag to
 * '1', so a row is pending upload again whenever an update resets its Flag to '0'. The hold-order
 * methods rewrite only the newest row for a FunId, chosen by OperDate. search and searchTimes
 * build their filters at run time and match FunId by prefix against each requested type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalnoVo;
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;


namespace MiraRen
{
    public class UserLogDao : SQLiteHelper
    {
        public UserLogDao()
        {
            // Points this instance at the sale database, which every method below queries through
            // the _Sale helpers.
            CreateConnectionString_Sale();
        }

        public bool Insert(UserLogModel models)
        {
            string sqlStr = string.Format(@"insert into userlog(funid,operid,operdate
                                                ,loginfo,sum,Flag,Sole,DutyTime,PosId) 
                                   values(@funid,@operid,@operdate
                                         ,@loginfo,@sum,@Flag,@Sole,@DutyTime,@PosId) ");
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            parms.Add(new SQLiteParameter("@funid", models.FunId));
            parms.Add(new SQLiteParameter("@operid", models.operId));
            // The operation time comes from the local clock, not from the model, as yyyy-MM-dd
            // HH:mm:ss text; the OperDate ordering and the date window in searchTimes compare it
            // as a string.
            parms.Add(new SQLiteParameter("@operdate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            parms.Add(new SQLiteParameter("@loginfo", models.LogInfo));
            parms.Add(new SQLiteParameter("@sum", models.Sum));
            // Each row gets a new GUID in Sole, and Flag '0' makes SearchUploadInfo return it
            // until markUpload sets the flag to '1'.
            parms.Add(new SQLiteParameter("@Sole", Guid.NewGuid().ToString()));
            parms.Add(new SQLiteParameter("@Flag", "0"));
            parms.Add(new SQLiteParameter("@DutyTime", models.DutyTime));
            parms.Add(new SQLiteParameter("@PosId", models.PosId));
            return ExecuteNonQuery_Sale(sqlStr, parms.ToArray()) > 0;
        }

        /// <summary>
        /// 是否由挂单作废需要从新获取流水号
        /// </summary>
        /// <param name="funId"></param>
        /// <returns></returns>
        public bool ExistThisHoldInfo(string funId)
        {
            DataTable dt = new DataTable();
            // True when any row for this FunId still has Flag '0'; rows already flagged by
            // markUpload are not counted.
            string sql = @"select 1 from UserLog where Flag='0' and  FunId=@FunId ";
            dt = ExecuteDataTable_Sale(sql, new SQLiteParameter[] { new SQLiteParameter("@FunId", funId) });
            if (dt != null && dt.Rows.Count > 0) return true;
            return false;
        }
        /// <summary>
        ///更新挂单日志 
        /// </summary>
        /// <param name="FunId">挂单功能id</param>
        /// <param name="logInfo">挂起信息/取单 变更为已取</param>
        /// <returns></returns>
        public bool UpdateHoldInfo(string FunId, string logInfo)
        {
            // The subquery picks the flowId of the newest row for this FunId by OperDate. Only
            // that row gets the new text, a fresh OperDate and Flag '0', which queues it for
            // upload again. A FunId with no rows changes nothing, and the method returns false.
            string sqlStr = string.Format(@"update userlog set LogInfo=@logInfo,Flag='0',OperDate=@OperDate  where funid=@funid and flowid=(select flowId from userlog where FunId=@funid order by OperDate desc limit 1) ");
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            parms.Add(new SQLiteParameter("@logInfo", logInfo));
            parms.Add(new SQLiteParameter("@funid", FunId));
            parms.Add(new SQLiteParameter("@OperDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

            return ExecuteNonQuery_Sale(sqlStr, parms.ToArray()) > 0;
        }
        public bool UpdateByGet(string FunId)
        {
            // Swaps the text 未取 for 已取 in the newest row's LogInfo and resets Flag to '0'. If that
            // text is absent, LogInfo stays the same, but the row still counts as updated, so the
            // method returns true.
            string sqlStr = string.Format(@"update userlog set LogInfo=REPLACE(LogInfo,'未取','已取') ,Flag='0'  where funid=@funid and flowid=(select flowId from userlog where FunId=@funid order by OperDate desc limit 1) ");
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            parms.Add(new SQLiteParameter("@funid", FunId));
            return ExecuteNonQuery_Sale(sqlStr, parms.ToArray()) > 0;
        }
        public bool UpdateByDelete(string FunId)
        {
            // Uses the same newest-row rule, swapping 已取 for 删除 and resetting Flag to '0'.
            string sqlStr = string.Format(@"update userlog set LogInfo=REPLACE(LogInfo,'已取','删除') ,Flag='0'  where funid=@funid and flowid=(select flowId from userlog where FunId=@funid order by OperDate desc limit 1) ");
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            parms.Add(new SQLiteParameter("@funid", FunId));
            return ExecuteNonQuery_Sale(sqlStr, parms.ToArray()) > 0;
        }
        public DataTable SearchUploadInfo()
        {
            DataTable dt = new DataTable();
            // Returns every row not yet flagged as uploaded, including FlowId for the later
            // markUpload call.
            return ExecuteDataTable_Sale(@"select  FlowId
                                     ,funid
                                     ,operid  
                                     ,operdate  
                                     ,loginfo  
                                     ,sum  
                                     ,Sole  
                                     ,PosId
                                from UserLog 
                               where Flag='0' ", null);
        }
        public bool markUpload(string FlowId)
        {

            // Flags the row with this FlowId as uploaded; returns false when no row has that
            // FlowId.
            return ExecuteNonQuery_Sale(@"update userlog
                                               set flag='1'
                                             where flowid=@FlowId ", new SQLiteParameter[] { new SQLiteParameter("@FlowId", FlowId) }) > 0;

        }
        //查询日志数据
        public List<UserLogModel> search(string data, string operId, List<string> searchTypeList, string PosId)
        {
            List<UserLogModel> list = new List<UserLogModel>();
            StringBuilder sql = new StringBuilder();
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            // The operator column becomes [id] followed by the name from the attached wxbase
            // OPERATOR table, or nothing after the brackets when no operator matches. The where
            // 1=1 lets each filter below begin with and.
            sql.Append(@" select FlowId
                                 ,funid
                                  ,'[' ||operid || ']' ||  ifnull(b.name,'')  as   operid
                                 ,operdate  
                                 ,loginfo  
                                 ,sum  
                                 ,Sole  
                                 ,PosId
                            from userLog A
                       LEFT JOIN wxbase.OPERATOR  B ON A.operid = B.id
                            where 1=1 ");
            if (!string.IsNullOrEmpty(data))
            {
                // The day is parsed and turned into a half-open range on DutyTime, from the day
                // itself up to the next day, as yyyy-MM-dd strings compared as text.
                DateTime date = BaseUtil.VarToDate(data);
                sql.Append(" and DutyTime>='" + date.ToString("yyyy-MM-dd") + "' and DutyTime<'" + (date.AddDays(1).ToString("yyyy-MM-dd")) + "'  ");
            }

            if (!string.IsNullOrEmpty(operId))
            {
                sql.Append(" and operId=@operId ");
                parms.Add(new SQLiteParameter("@operId", operId));
            }

            if (!string.IsNullOrEmpty(PosId))
            {
                sql.Append(" and PosId=@PosId ");
                parms.Add(new SQLiteParameter("@PosId", PosId));
            }

            if (searchTypeList != null && searchTypeList.Count() > 0)
            {
                // Seeding the group with 1=2 lets every type be appended with or. For types A and
                // B the clause is ( 1=2 or FunId like @typId0 || '%' or FunId like @typId1 || '%'
                // ), a prefix match on FunId. A null or empty list adds no type filter.
                sql.Append(" and  ( 1=2 ");
                int index = 0;
                foreach (string typId in searchTypeList)
                {
                    sql.Append(" or FunId like @typId" + index + " || '%' ");
                    parms.Add(new SQLiteParameter("@typId" + index, typId));
                    index++;
                }
                sql.Append(") ");
            }

            sql.Append(" order by operdate desc ");
            DataTable dt = ExecuteDataTable_Sale(sql.ToString(), parms.ToArray());
            foreach (DataRow drow in dt.Rows)
            {
                // Only FunId, operId, operDate, Sum and LogInfo are copied, and operId carries the
                // bracketed id-and-name text built in the query.
                list.Add(new UserLogModel()
                {
                    FunId = BaseUtil.VarToStr(drow["FunId"]),
                    operId = BaseUtil.VarToStr(drow["operId"]),
                    operDate = BaseUtil.VarToStr(drow["operDate"]),
                    Sum = BaseUtil.VarToFloat(drow["Sum"]),
                    LogInfo = BaseUtil.VarToStr(drow["LogInfo"]),
                });
            }
            return list;
        }
        //查询当日同类操作次数
        public List<UserLogModel> searchTimes(List<string> searchTypeList)
        {
            List<UserLogModel> list = new List<UserLogModel>();
            StringBuilder sql = new StringBuilder();
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            sql.Append(@" select FlowId
                                 ,funid
                            from userLog
                            where 1=1 ");
            // The window covers today's local date from 00:00:00 to 23:59:59 and is compared as
            // text against operDate.
            string dayDate = DateTime.Now.ToString("yyyy-MM-dd");
            string date0 = dayDate + " 00:00:00";
            string date24 = dayDate + " 23:59:59";
            sql.Append(" and operDate >='" + date0 + "' and OperDate < '" + date24 + "' ");
            if (searchTypeList != null && searchTypeList.Count() > 0)
            {
                sql.Append(" and  ( 1=2 ");
                int index = 0;
                foreach (string typId in searchTypeList)
                {
                    sql.Append(" or FunId like @typId" + index + " || '%' ");
                    parms.Add(new SQLiteParameter("@typId" + index, typId));
                    index++;
                }
                sql.Append(") ");
            }
            DataTable dt = ExecuteDataTable_Sale(sql.ToString(), parms.ToArray());
            foreach (DataRow drow in dt.Rows)
            {
                // Only FunId is filled, so the length of the list is the number of matching rows
                // for today.
                list.Add(new UserLogModel()
                {
                    FunId = BaseUtil.VarToStr(drow["FunId"])
                });
            }
            return list;
        }
    }
}
