/*
 * Builds upload batches of store income and expense sheets from the local sale database and marks
 * them as sent afterwards. GetToUploadEntityList reads every header whose TransFlag is null or
 * '0', along with the payment entries of those headers, pairs them by SheetId and wraps each sheet
 * in its own agent. The upload goes through the client method that WcfUploadDataMethodInfo finds
 * on the RetailClient type named in the attribute. ResetUploadTransFlag then sets the header flag
 * to '1', which takes that sheet and its entries out of both queries on the next pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CybeLix;
using MiraRen;
using DorraVik;
using System.Data.SQLite;
using JalnoVo;
using Quanerel.Core;
using PelroTor;
using System.ServiceModel;
using BelleLin;
using System.Data.SqlClient;
using TalleNia_Controls;
using System.Reflection;

namespace PriroVex.Entity
{
    #region 门店收支单

    /// <summary>
    /// Upload and sync are switched on, while local insert, update and delete are off and the
    /// server flag is not reset. ApiClientType names the client type on which the Save method is
    /// looked up by reflection below.
    /// </summary>
    [ContainDetails(true)]
    [NeedDelete(false)]
    [NeedInsert(false)]
    [NeedUpdate(false)]
    [NeedUpload(true)]
    [NeedSync(true)]
    [IsBasicInfoEntity(false)]
    [NeedResetFlagOnServer(false)]
    [ApiClientType(typeof(RetailClient))]
    public class ConvenienceServicesEntityAgent : EntityAgent<ConvenienceServicesEntity>
    {

        public ConvenienceServicesEntityAgent(ConvenienceServicesEntity entity) : base(entity) { }

        #region 门店保存单上传及更新标记位操作

        /// <summary>
        /// 获取待上传的数据集合
        /// </summary>
        public override IList<EntityAgent> GetToUploadEntityList()
        {
            // Filled one sheet at a time. If an exception is thrown, the catch logs it and the
            // sheets built up to that point are still returned, so the result can be a partial
            // list.
            List<ConvenienceServicesEntityAgent> records = new List<ConvenienceServicesEntityAgent>();

            try
            {
                string sql = @"SELECT [Id],[Type],[BranchId],[ServiceId],[ActualPrice],[ActualQty],[Amount],[OperId],[OperDate],[OperBranchId],[SellWay],[Memo],[TransFlag],DutyTime,PosId
                                        FROM [ConvenienceServices]   	
	                                     where ifnull(TransFlag,'0')='0' ";//0表示未上传，1表示已上传
                SaleSQLBLL DbOp = new SaleSQLBLL();
                DataTable tb = DbOp.Search(sql);

                // Entries are filtered by the same untransferred condition on their header, so an
                // entry is fetched only while its sheet is still pending. A single query loads the
                // entries for all pending sheets, and they are split per sheet in memory below.
                string sql2 = @"SELECT [FlowId]
                                              ,[SheetId]
                                              ,[Sequence]
                                              ,[PayWay]
                                              ,[CardId]
                                              ,[CoinId]
                                              ,[ExchangeRate]
                                              ,[PayAmt]
                                              ,a.[Memo] 
	                                  from ConvenienceServicesEntry a inner join ConvenienceServices b on a.SheetId = b.Id 
                                     where ifnull(b.TransFlag,'0')='0' ";//0表示未上传，1表示已上传
                DataTable tb2 = DbOp.Search(sql2);

                if (tb != null && tb.Rows.Count > 0)
                {
                    foreach (DataRow row in tb.Rows)
                    {
                        ConvenienceServicesEntity entity = new ConvenienceServicesEntity();
                        entity.Id = row["Id"].ToString();
                        entity.Type = row["Type"].ToString();
                        entity.BranchId = row["BranchId"].ToString();
                        entity.Amount = BaseUtil.VarToFloat(row["Amount"]);
                        entity.ServiceId = BaseUtil.VarToStr(row["ServiceId"]);
                        entity.ActualPrice = BaseUtil.VarToFloat(row["ActualPrice"]);
                        entity.ActualQty = BaseUtil.VarToFloat(row["ActualQty"]);

                        entity.OperId = row["OperId"].ToString();
                        entity.OperDate = BaseUtil.VarToDate(row["OperDate"]);
                        entity.OperBranchId = row["OperBranchId"].ToString();
                        entity.Memo = row["Memo"].ToString();
                        entity.SellWay = row["SellWay"].ToString();
                        // Set to '1' only in the outgoing copy; the local row keeps its '0' until
                        // ResetUploadTransFlag updates it.
                        entity.TransFlag = "1";//已传送
                        entity.DutyTime = row["DutyTime"].ToString();
                        entity.PosId = row["PosId"].ToString();

                        if (tb2 != null && tb2.Rows.Count > 0)
                        {
                            // This is a DataTable.Select filter string, so single quotes in the Id
                            // are doubled. For example, Id A'1 becomes SheetId='A''1' and the
                            // filter still parses.
                            DataRow[] rows = tb2.Select(string.Format(" SheetId='{0}' ", entity.Id.Replace("'", "''")));
                            if (rows != null && rows.Length > 0)
                            {
                                // Details is assigned only when at least one entry matches, so a
                                // sheet without entries keeps whatever Details the new entity
                                // starts with.
                                entity.Details = new List<ConvenienceServicesEntryEntity>();
                                foreach (DataRow row2 in rows)
                                {
                                    entity.Details.Add(new ConvenienceServicesEntryEntity()
                                    {
                                        SheetId = row2["SheetId"].ToString(),
                                        PayWay = row2["PayWay"].ToString(),
                                        Sequence = BaseUtil.VarToInt(row2["Sequence"].ToString()),
                                        CardId = row2["CardId"].ToString(),
                                        CoinId = row2["CoinId"].ToString(),
                                        ExchangeRate = BaseUtil.VarToFloat(row2["ExchangeRate"]),
                                        PayAmt = BaseUtil.VarToFloat(row2["PayAmt"]),
                                        Memo = row2["Memo"].ToString()
                                    });
                                }
                            }
                        }
                        // Each sheet gets its own agent, so uploading and flag resetting later
                        // work per sheet.
                        records.Add(new ConvenienceServicesEntityAgent(entity));
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the failure under this type and method name; the caller gets no exception.
                LogRecorder.AddExceptionRec(GetType().Name, "GetToUploadEntityList", "", "获取待上传门店收支单集合", ex, "");
            }
            return records.Cast<EntityAgent>().ToList();
        }

        public override MethodInfo WcfUploadDataMethodInfo
        {
            get
            {
                // While the base field is null, the method is looked up by name, "Save" followed
                // by Code, on the ApiClientType type. The MethodInfo found is returned but not
                // stored in the field, so the lookup runs again on each get. If the client type
                // has no such public method, NotSupportedException is thrown.
                if (_wcfRetrieveDataMethodInfo == null)
                {
                    System.Reflection.MethodInfo retrieveDataMethodInfo = this.GetAttr<ApiClientTypeAttribute>().ApiClientType.GetMethod("Save" + this.Code);
                    if (retrieveDataMethodInfo != null)
                        return retrieveDataMethodInfo;
                    throw new NotSupportedException(string.Format("IShopWCFService成员中未找到获取类型{0}列表的方法", this.Code));
                }
                else
                    return _wcfRetrieveDataMethodInfo;
            }
        }

        public override void ResetUploadTransFlag()
        {
            // The Id is trimmed and its quotes doubled before being spliced into the SQL. The
            // TransFlag condition leaves rows already marked '1' untouched, so a second call
            // changes nothing. Entry rows carry no flag of their own; they drop out of the upload
            // query through their header.
            string sql = "update ConvenienceServices set TransFlag = '1' where Id='" + Entity.Id.Trim().Replace("'", "''") + "' and ifnull(TransFlag,'0')='0' ";//不更新已上传的记录
            SaleSQLBLL DbOp = new SaleSQLBLL();
            DbOp.RunSql(sql);
        }

        #endregion

        public override string Name
        {
            get
            {
                return "门店收支单";
            }
        }

        /// <summary>
        /// Both the entity property and the table column used as the key are Id.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "Id"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }

    }

    #endregion

}
