/*
 * Gathers refund-exception records from the local EvtatixRefundQuestion table for upload.
 * GetToUploadEntityList reads every row whose TransFlag is null or '0' and wraps each row's entity
 * in its own agent. ResetUploadTransFlag, called on one of those agents, sets that row's TransFlag
 * to '1', which drops it from the next query. The attributes enable upload and sync for this type
 * and turn off insert, update and delete.
 */
using System.Collections.Generic;
using System.Linq;
using ElleRio;
using DorraVik;
using Quanerel.Core;
using System.Data;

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
    public class EvtatixRefundQuestionAgent : EntityAgent<EvtatixRefundQuestionEntity>
    {
        public EvtatixRefundQuestionAgent(EvtatixRefundQuestionEntity entity)
            : base(entity)
        {

        }

        public override string Name
        {
            get
            {
                return "享钱退款异常";
            }
        }


        public override IList<EntityAgent> GetToUploadEntityList()
        {
            List<EvtatixRefundQuestionAgent> list = new List<EvtatixRefundQuestionAgent>();
            // Any failure is logged and swallowed. The caller then gets the agents built before
            // the error, or an empty list.
            try
            {
                SaleSQLBLL bll = new SaleSQLBLL();
                // ifnull counts rows whose TransFlag was never set as not yet sent, the same as
                // '0'.
                string sql = @"select FlowId,
                                      OnlineTradeNo,
                                      PayTime,
                                      FundBills,
                                      PayAmt,
                                      TransFlag
	                               from EvtatixRefundQuestion 	   	
	                               where ifnull(TransFlag,'0')='0' ";
                DataTable dt = bll.Search(sql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        EvtatixRefundQuestionEntity ety = new EvtatixRefundQuestionEntity();
                        // FlowId is read as text and converted to a float.
                        ety.FlowId = BaseUtil.VarToFloat(dr["FlowId"].ToString());
                        ety.OnlineTradeNo = BaseUtil.VarToStr(dr["OnlineTradeNo"]);
                        ety.PayTime = BaseUtil.VarToStr(dr["PayTime"]);
                        ety.FundBills = BaseUtil.VarToStr(dr["FundBills"]);
                        ety.PayAmt = BaseUtil.VarToFloat(dr["PayAmt"]);
                        ety.TransFlag = BaseUtil.VarToStr(dr["TransFlag"]);
                        list.Add(new EvtatixRefundQuestionAgent(ety));
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogRecorder.AddExceptionRec(this.GetType().Name, "GetToUploadEntityList", "", "获取待上传日志集合", ex);
            }
            // The list holds the derived agent type, so it is cast element by element to the base
            // EntityAgent list the override must return.
            return list.Cast<EntityAgent>().ToList();
        }
       public override void ResetUploadTransFlag()
        {
            // A FlowId of 0 or below is never flagged, so such a row comes back on every upload
            // query.
            if (this.Entity.FlowId > 0)
            {
                // The float FlowId is turned into text for the condition, for example 42 becomes
                // FlowId='42'.
                string sql = "update EvtatixRefundQuestion set TransFlag = '1' where FlowId='" + this.Entity.FlowId.ToString() + "'";
                SaleSQLBLL bll = new SaleSQLBLL(); 
                bll.RunSql(sql);
            }
        }

        /// <summary>
        /// The entity field and the table column share the name FlowId.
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
