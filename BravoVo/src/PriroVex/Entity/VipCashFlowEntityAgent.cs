/*
 * Supports upload-only handling of rows in the local VipCashFlow table: the attributes turn off
 * local insert, update and delete and turn on upload and sync. GetToUploadEntityList reads the
 * rows still pending and wraps each one in a new agent. ResetUploadTransFlag, called on one of
 * those agents, sets its row's TransFlag to 1 so the query no longer returns it, and
 * ClearExpiredData later removes flagged rows older than three months.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quanerel.Core;
using CybeLix;
using System.Data;
using DorraVik;

namespace PriroVex.Entity
{
    [NeedDelete(false),
    NeedInsert(false),
    NeedUpdate(false),
    NeedUpload(true),
    NeedSync(true),
    IsBasicInfoEntity(false),
    NeedResetFlagOnServer(false),
    ApiClientType(typeof(VipClient))]
    public class VipCashFlowEntityAgent : EntityAgent<VipCashFlowEntity>
    {
        public VipCashFlowEntityAgent(VipCashFlowEntity entity)
            : base(entity)
        {
        }

        public override IList<EntityAgent> GetToUploadEntityList()
        {
            List<VipCashFlowEntityAgent> vipCashFlowList = new List<VipCashFlowEntityAgent>();
            try
            {
                // A row is pending when TransFlag is null or '0', and only Type values 0, 3 and 6
                // are taken; rows of any other type are never returned.
                String sql = @"select * from VipCashFlow where ifnull(TransFlag,'0')='0' and (Type='0' or Type='6' or Type ='3') ";
                DataTable dtCashFlow = new SaleSQLBLL().Search(sql);
                if (dtCashFlow != null && dtCashFlow.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtCashFlow.Rows)
                    {
                        // The column RechargeSchemeId fills SheetId, amounts are converted with
                        // VarToFloat and UseCounter with VarToInt.
                        VipCashFlowEntity entity = new VipCashFlowEntity()
                        {
                            FlowId = BaseUtil.VarToStr(dr["FlowId"]),
                            VipId = BaseUtil.VarToStr(dr["VipId"]),
                            AcqtualAmt = BaseUtil.VarToFloat(dr["AcqtualAmt"]),
                            PresentAmt = BaseUtil.VarToFloat(dr["PresentAmt"]),
                            PayAmt = BaseUtil.VarToFloat(dr["PayAmt"]),
                            BalanceAmt = BaseUtil.VarToFloat(dr["BalanceAmt"]),
                            Type = BaseUtil.VarToStr(dr["Type"]),
                            OperId = BaseUtil.VarToStr(dr["OperId"]),
                            OperDate = BaseUtil.VarToStr(dr["OperDate"]),
                            BranchId = BaseUtil.VarToStr(dr["BranchId"]),
                            Memo = BaseUtil.VarToStr(dr["Memo"]),
                            TransFlag = BaseUtil.VarToStr(dr["TransFlag"]),
                            SheetId = BaseUtil.VarToStr(dr["RechargeSchemeId"]),
                            ItemId = BaseUtil.VarToStr(dr["ItemId"]),
                            UseCounter = BaseUtil.VarToInt(dr["UseCounter"])
                        };

                        vipCashFlowList.Add(new VipCashFlowEntityAgent(entity));
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so the caller gets the agents built before the
                // failure, or an empty list.
                LogRecorder.AddExceptionRec(this.GetType().Name, "GetToUploadEntityList", "", "获取会员充值流水编号", ex, "");
            }
            return vipCashFlowList.Cast<EntityAgent>().ToList();
        }
        public override void ResetUploadTransFlag()
        {
            // FlowId is trimmed and its single quotes are doubled before it goes into the literal,
            // and a null FlowId throws. The ifnull and Type checks limit the update to a row that
            // is still pending.
            string sql = @"update VipCashFlow set TransFlag = '1' where FlowId='" + this.Entity.FlowId.Trim().Replace("'", "''") + "' and ifnull(TransFlag,'0')='0' and ifnull(Type,'0') in ('0','3','6') ";
            new SaleSQLBLL().RunSql(sql);
        }

        public override void ClearExpiredData()
        {
            string sCmdText,OperDate;
            DateTime Date = System.DateTime.Now;
            Date = Date.AddMonths(-3);
            OperDate = Date.ToString("yyyy-MM-dd");

            // Unlike SysSettingEntityAgent, this removes only rows already flagged as sent
            // (TransFlag '1'), so pending rows stay no matter how old they are.
            sCmdText = string.Format(@"DELETE from VipCashFlow where OperDate < '{0}' and TransFlag ='1';", OperDate);

            SaleSQLBLL saleBll = new SaleSQLBLL();
            saleBll.RunSql(sCmdText);

        }
        public override string Name
        {
            get {
                return "会员充值流水";
            }
        }
        public override string PrimaryKeyFieldCode
        {
            get { return "FlowId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "FlowId"; }
        }
    }
}
