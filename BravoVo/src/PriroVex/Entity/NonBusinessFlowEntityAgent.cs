/*
 * Collects non-business income and expense rows that have not yet been sent, wraps each row in its
 * own agent, and later marks each sent row. GetToUploadEntityList reads every NonBusinessFlow row
 * whose TransFlag is null or '0' and builds one entity per row. After a row is uploaded, calling
 * ResetUploadTransFlag on that row's agent sets TransFlag to '1', which keeps the row out of the
 * next read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Quanerel.Core;
using ElleRio;
using DorraVik;

namespace PriroVex.Entity
{
    /// <summary>
    /// 非营业收支流水（只上传）
    /// </summary>
    [IsBasicInfoEntity(false), NeedUpload(true), NeedSync(true), NeedDelete(false), NeedInsert(false), NeedUpdate(false),
    NeedResetFlagOnServer(false)]
    public class NonBusinessFlowEntityAgent : EntityAgent<NonBusinessFlowEntity>
    {
        public NonBusinessFlowEntityAgent(NonBusinessFlowEntity entity) : base(entity)
        { }

        #region 实现抽象方法及属性

        /// <summary>
        /// 获取待上传的实体(对象已经转成同步器类型)
        /// </summary>
        /// <returns></returns>
        public override IList<EntityAgent> GetToUploadEntityList()
        {
            List<NonBusinessFlowEntityAgent> list = new List<NonBusinessFlowEntityAgent>();

            // Any failure while querying or converting is logged and swallowed. The caller then
            // gets whatever agents were built before the failure, possibly none, instead of an
            // exception.
            try
            {
                SaleSQLBLL sqlbll = new SaleSQLBLL();

                // ifnull treats a missing TransFlag as '0', so rows never marked count as pending,
                // while rows already at '1' are skipped.
                string sql = "select * from NonBusinessFlow where ifnull(TransFlag,'0')='0'";
                DataTable dt = sqlbll.Search(sql);
                // A null or empty result leaves the list empty.
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        //生成实体
                        NonBusinessFlowEntity entity = new NonBusinessFlowEntity()
                        {
                            FlowId = BaseUtil.VarToStr(dr["FlowId"]),
                            BusinessItemId = BaseUtil.VarToStr(dr["BusinessItemId"]),
                            Amount = BaseUtil.VarToFloat(dr["Amount"]),
                            IOFlag = BaseUtil.VarToInt(dr["IOFlag"]),
                            PayWay = BaseUtil.VarToStr(dr["PayWay"]),
                            CoinId = BaseUtil.VarToStr(dr["CoinId"]),
                            Memo = BaseUtil.VarToStr(dr["Memo"]),
                            OperId = BaseUtil.VarToStr(dr["OperId"]),
                            OperDate = BaseUtil.VarToStr(dr["OperDate"]),
                            BranchId = BaseUtil.VarToStr(dr["BranchId"]),
                            DutyTime = BaseUtil.VarToStr(dr["DutyTime"]),
                        };
                        //生成同步器实体对象
                        list.Add(new NonBusinessFlowEntityAgent(entity));
                    }
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec(this.GetType().Name, "GetToUploadEntityList", "", "获取非营业收支流水", ex);
            }

            // Cast turns the typed agent list into the base EntityAgent list that this override
            // must return.
            return list.Cast<EntityAgent>().ToList();
        }

        /// <summary>
        /// 重置上传数据的标志
        /// </summary>
        public override void ResetUploadTransFlag()
        {
            //将单据上传标志改为已上传
            string sql = "update NonBusinessFlow set TransFlag = '1' where FlowId='" + this.Entity.FlowId.Trim().Replace("'", "''") + "' and ifnull(TransFlag,'0')='0' ";

            // The statement built above trims FlowId and doubles its single quotes before splicing
            // it into the SQL literal. For example, " A'1 " becomes 'A''1'. A null FlowId throws
            // at Trim. The extra TransFlag condition means that once the row is '1', further calls
            // change nothing.
            SaleSQLBLL sqlbll = new SaleSQLBLL();
            sqlbll.RunSql(sql);
        }

        /// <summary>
        /// 实体名称
        /// </summary>
        public override string Name
        {
            get { return "非营业收支流水"; }
        }

        /// <summary>
        /// The entity property and the database column used as the key are both FlowId.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "FlowId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "FlowId"; }
        }

        #endregion
    }
}
