/*
 * Collects system log rows from the local SysLog table for upload. GetToUploadEntityList selects
 * every row whose TransFlag is null or '0' and wraps each row in a new agent. ResetUploadTransFlag
 * on an agent sets that row's TransFlag to '1', so the next query skips it. The attributes turn on
 * upload and sync for this type and turn off insert, update and delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleRio;
using ElleRio.BaseInfo;
using System.Collections;
using System.Data;
using DorraVik;
using Quanerel.Core;

namespace PriroVex.Entity
{
    [ContainDetails(true)]
    [NeedDelete(false)]
    [NeedInsert(false)]
    [NeedUpdate(false)]
    [NeedUpload(true)]
    [NeedSync(true)]
    [IsBasicInfoEntity(false)]
    [NeedResetFlagOnServer(false)]
    public class SysLogAgent : EntityAgent<SysLogEntity>
    {
        public SysLogAgent(SysLogEntity entity)
            : base(entity)
        {

        }

        public override string Name
        {
            get
            {
                return "系统日志";
            }
        }

        public override IList<EntityAgent> GetToUploadEntityList()
        {
            List<SysLogAgent> list = new List<SysLogAgent>();
            // Errors are logged rather than thrown. The list returned then holds only the rows
            // read before the failure, possibly none.
            try
            {
                SaleSQLBLL bll = new SaleSQLBLL();
                // ifnull treats a null TransFlag like '0', so rows never flagged are still
                // collected.
                string sql = @"select FlowId,
                                      BranchId,
                                      LogType,
                                      OperId,
                                      OperName,
                                      OperDate,
                                      FuncName,
                                      Description,
                                      TransFlag
	                               from SysLog 	   	
	                               where ifnull(TransFlag,'0')='0' ";
                DataTable dt = bll.Search(sql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        SysLogEntity ety = new SysLogEntity();
                        // FlowId goes through its text form into a float. The other text columns
                        // are copied with ToString, and a database null gives an empty string.
                        ety.FlowId = BaseUtil.VarToFloat(dr["FlowId"].ToString());
                        ety.BranchId = dr["BranchId"].ToString();
                        ety.LogType = dr["LogType"].ToString();
                        ety.OperId = dr["OperId"].ToString();
                        ety.OperName = dr["OperName"].ToString();
                        ety.OperDate = dr["OperDate"].ToString();
                        ety.FuncName = dr["FuncName"].ToString();
                        ety.Description = dr["Description"].ToString();
                        // TransFlag is stored as an int on this entity, while the refund entity
                        // keeps it as text.
                        ety.TransFlag = BaseUtil.VarToInt(dr["TransFlag"].ToString());
                        list.Add(new SysLogAgent(ety));
                    }
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec(this.GetType().Name, "GetToUploadEntityList", "", "获取待上传日志集合", ex);
            }
            // The agents are cast one by one to the base type to match the override's return type.
            return list.Cast<EntityAgent>().ToList();
        }
        public override void ResetUploadTransFlag()
        {
            // Rows with FlowId 0 or below are never marked sent and are picked up again on each
            // upload query.
            if (this.Entity.FlowId > 0)
            {
                // The float FlowId is formatted into the quoted condition, for example 7 gives
                // FlowId='7'.
                string sql = "update SysLog set TransFlag = '1' where FlowId='" + this.Entity.FlowId.ToString() + "'";
                SaleSQLBLL bll = new SaleSQLBLL();
                bll.RunSql(sql);
            }
        }

        /// <summary>
        /// The same name, FlowId, serves as both the entity field and the column.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "FlowId";
            }
        }

        public override string PrimaryKeyDbCode
        {
            get
            {
                return "FlowId";
            }
        }
    }
}
