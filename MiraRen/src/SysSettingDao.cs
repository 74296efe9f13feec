/*
 * Reads and writes the SysSetting key/value table and the ItemOrClsDisplay table in the base
 * database, through the SQLiteHelper base class whose connection string the constructor sets up.
 * Single settings are loaded by Id, upserted with UpdateSysSetting, or returned as DataTables for
 * pick-up types, the authorisation rows and the whole table. The two reset methods run their
 * updates inside one transaction and report failure as false instead of throwing. The display
 * methods replace, add or delete rows keyed by OrginType, where '0' rows hold item class Ids and
 * '1' rows hold item Ids. SetUpLoadSysSetting and GetUpLoadSysSetting share a side table of Ids,
 * created on demand, that marks settings for upload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using JalnoVo;
using System.Data.SQLite;
using Quanerel.Core;

namespace MiraRen
{
    public class SysSettingDao : SQLiteHelper
    {
        /// <summary>
        /// Points this instance at the base database, which every method below reaches through the
        /// _Base helpers.
        /// </summary>
        public SysSettingDao()
        {
            CreateConnectionString_Base();
        }

        /// <summary>
        /// 类别的负库存设置（ItemCls.StockNegative），没有时为空串
        /// </summary>
        public string GetItemClsStockNegative(string itemClsId)
        {
            // A null itemClsId is bound as an empty string, so the query still runs and simply
            // finds no row.
            object value = ExecuteScalar_Base("select StockNegative from ItemCls where Id=@Id", new SQLiteParameter[] { new SQLiteParameter("@Id", itemClsId ?? "") });
            // ExecuteScalar gives null when no row matches and DBNull when the column is NULL;
            // both become an empty string, and any other value is trimmed.
            return value == null || value == DBNull.Value ? "" : value.ToString().Trim();
        }

        public SysSetting Load(string id)
        {
            // A new object is returned even when no row matches, so callers get unfilled
            // properties rather than null.
            SysSetting ss = new SysSetting();
            using (IDataReader sdr = ExecuteReader_Base("select * from SysSetting where Id=@Id", new SQLiteParameter[] { new SQLiteParameter("@Id", id) }))
            {
                // Id is expected to match at most one row; if several matched, the last one read
                // would overwrite the earlier ones.
                while (sdr.Read())
                {
                    ss.Id = GetString(sdr["Id"]);
                    ss.Name= GetString(sdr["Name"]);
                    ss.Value = GetString(sdr["Value"]);
                    ss.Description = GetString(sdr["Description"]);
                    ss.ModifiableFlag = GetString(sdr["ModifiableFlag"]);
                }
            }
            return ss;
        }

        /// <summary>
        /// 新增系统设置
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool AddSysSetting(SysSetting obj)
        {
            string sql_insert = @"INSERT INTO SysSetting(Id
                                                    ,Name
                                                    ,Value
                                                    ,ModifiableFlag
                                                    ,Description)
                                             VALUES (@Id,@Name,@Value,@ModifiableFlag,@Description)";
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            parms.Add(new SQLiteParameter("@Id", obj.Id));
            parms.Add(new SQLiteParameter("@Name", obj.Name));
            parms.Add(new SQLiteParameter("@Value", obj.Value));
            parms.Add(new SQLiteParameter("@ModifiableFlag", obj.ModifiableFlag));
            parms.Add(new SQLiteParameter("@Description", obj.Description));
            // True when the insert affected at least one row.
            return ExecuteNonQuery_Base(sql_insert, parms.ToArray()) > 0;
        }

        /// <summary>
        /// Upserts a setting: an existing Id gets only its Value changed, leaving Name,
        /// ModifiableFlag and Description as stored, while a missing Id is inserted with all five
        /// fields.
        /// </summary>
        public void UpdateSysSetting(string Id, string value, string Name, string ModifiableFlag, string Description)
        {             
            string sql_select = "select count(1) from SysSetting where Id=@Id";
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            // @Id is added first and is shared by both the update and the insert branch.
            parms.Add(new SQLiteParameter("@Id", Id));
            // count(1) always returns one row, so the scalar is never null here; any count other
            // than 0 takes the update path.
            if (ExecuteScalar_Base(sql_select, new SQLiteParameter[] { new SQLiteParameter("@Id", Id) }).ToString() != "0")
            {
                sql_select = @"update SysSetting set Value=@Value where Id=@Id ";
                parms.Add(new SQLiteParameter("@Value", value));
            }
            else
            {
                sql_select = @"INSERT INTO SysSetting(Id
                                                               ,Name
                                                               ,Value
                                                               ,ModifiableFlag
                                                               ,Description)
                                                            VALUES (@Id,@Name,@Value,@ModifiableFlag,@Description)";
                parms.Add(new SQLiteParameter("@Name", Name));
                parms.Add(new SQLiteParameter("@Value", value));
                parms.Add(new SQLiteParameter("@ModifiableFlag", ModifiableFlag));
                parms.Add(new SQLiteParameter("@Description", Description));
            }
            ExecuteNonQuery_Base(sql_select, parms.ToArray());

        }

        public void SetLastRetailDataTime(string date)
        {
            // Only updates an existing Pos_LastRetail_DataTime row; if that row is absent, nothing
            // is written.
            string sql = @"update SysSetting set Value=@Value  where id='Pos_LastRetail_DataTime'";
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            parms.Add(new SQLiteParameter("@Value", date));
            ExecuteNonQuery_Base(sql,  parms.ToArray());
        }

        public DataTable LoadPickUpType()
        {
            // Maps each of the four pick-up Ids to a code from 0 to 3 and keeps only rows whose
            // Value is '1' or '2', ordered by that code. For example, if only SelfTake has Value
            // '1' and Send has '0', a single row with PickUpType '1' is returned.
            string sql = string.Format(@"select Id,(case Id when 'Retail_PickUpType_Now' then '0'
                                                   when 'Retail_PickUpType_SelfTake' then '1'
                                                   when 'Retail_PickUpType_Send' then '2'
                                                   when 'Retail_PickUpType_OurSelfSend' then '3' end) as PickUpType,
                                                   Name,
                                                   Value from SysSetting 
                                                   where Id in('Retail_PickUpType_Now','Retail_PickUpType_SelfTake','Retail_PickUpType_Send','Retail_PickUpType_OurSelfSend') and Value in('1','2') order by PickUpType");
            return ExecuteDataTable_Base(sql, null);
        }

        /// <summary>
        /// 数据校验
        /// </summary>
        public void SetTransFlag()
        {
            // Sets maxFlowId to -1 only for the eight listed entity types; all other types keep
            // their stored value.
            ExecuteNonQuery_Base(@"update ts_t_transtype_info set maxFlowId=-1 where funname in ('ItemBranchEntity','ItemBarcodeUnitItemBranchEntity','AssistantEntity','OperatorEntity','PromotionEntity','RechargeSchemeManageEntity','EnquiryTemplateEntity','PickBranchItemEntity') ",null);
        }

        public DataTable GetSysSettingDt()
        {
            DataTable dt = new DataTable();
            // Returns just the Id and value columns for every setting.
            return ExecuteDataTable_Base(" SELECT Id,value FROM SysSetting ", null);
        }

        public bool ResetSqlDataInfo()
        {
            bool result = true;
            try
            {
                // Unlike SetTransFlag, this statement resets maxFlowId on every row of
                // ts_t_transtype_info.
                string sqlTrans = " update ts_t_transtype_info set maxFlowId = -1; ";

                string sql1 = " update syssetting set value ='' where Id='Retail_POSBanchId'; ";//店铺设定为空
                string sql2 = " update syssetting set value ='' where Id='Retail_POSStorageId';";//仓库设定为空
                string sql4 = " update syssetting set value ='' where Id='Retail_PosId' ;";//收款机id
                // This row is deleted outright instead of being blanked like the others.
                string sql5 = " delete from syssetting where Id='_LocalityMac' ;";//收款机mac
                string sql6 = " update syssetting set value ='0' where Id='LocalPayment' or Id='ItemPicture_FlowId';";//本地中转云库设为否,图片的最大流水设为0
                string sql7 = " update syssetting set value ='' where Id='Retail_IsSendYsBranchInfo'; ";//是否已通知云市场

                //和地址相关的
                string sql8 = " update syssetting set value ='' where Id in ('EvtatixCustID','EvtatixCustKey','EvtatixKey','EvtatixBranchId','EvtatixProxyIP','EvtatixProxyPort','EvtatixDefaultType','EvtatixShowUnCheap','EvtatixTakeOut','Pos_Evtatix_WSPay'); ";      


                // All eight statements share this transaction, so either every reset is committed
                // or, on any exception, none of them are.
                SQLiteTransaction trans = GetTransaction_Base();

                ExecuteNonQuery_Base(sqlTrans,trans);
                ExecuteNonQuery_Base(sql1,trans);
                ExecuteNonQuery_Base(sql2,trans);
                ExecuteNonQuery_Base(sql4,trans);
                ExecuteNonQuery_Base(sql5,trans);
                ExecuteNonQuery_Base(sql6,trans);
                ExecuteNonQuery_Base(sql7,trans);
                ExecuteNonQuery_Base(sql8, trans);

                CommitTransaction_Base();
            }
            catch(Exception ex)
            {
                // The exception is swallowed after the rollback; callers see only the false
                // result.
                RollbackTransaction_Base();
                result = false;
            }

            return result;
        }

        public bool ResetSqlTransDataInfo()
        {
            bool result = true;
            try
            {
                string transTypeForDownLoad = "'CommonDiscountCodeEntity','FreshDiscountCodeEntity','ItemEntity'";//必须下载的
                // The funname list is a fixed literal spliced into the SQL, so only these three
                // entity types are reset.
                string sqlTrans = "update ts_t_transtype_info set maxFlowId = -1 where funname in (" + transTypeForDownLoad + ");";

                // Uses the same commit-or-rollback pattern as ResetSqlDataInfo and returns false
                // on failure.
                SQLiteTransaction trans = GetTransaction_Base();
                ExecuteNonQuery_Base(sqlTrans, trans);
                CommitTransaction_Base();
            }
            catch (Exception ex)
            {
                RollbackTransaction_Base();
                result = false;
            }
            return result;
        }


        /// <summary>
        /// 获取本机授权信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetSysSoftWareAuth()
        {
            // Returns the five listed rows with all SysSetting columns; Ids that are absent simply
            // yield fewer rows.
            return ExecuteDataTable_Base(" select * from SysSetting where Id in ('CustStatus','ExpireDate','SoftCustId','SoftCustName','UnionCardPayCount')", null);
        }


        /// <summary>
        /// 获取初始化的商品/品类列表(首次和刷新页面调用一次)
        /// </summary>
        /// <param name="orginType">要显示商品列表还是品类列表</param>
        /// <returns></returns>
        public DataTable GetItemOrClsDisplay(ItemDisplayEnum orginType)
        {
            string sql = string.Empty;
            // Rows with OrginType '0' are joined to itemcls and rows with '1' to Item. The left
            // join keeps a row whose Id no longer exists, with a null name. Both queries add
            // constant columns set to 0.
            if (orginType==ItemDisplayEnum.ItemClsId)
            {
                sql = @"select 0 AS IsSelectCls,a.ID AS ClsId,'0' as FlowClsId,b.name as ClsName
                        from ItemOrClsDisplay a   
                        left join itemcls b on a.id=b.id where OrginType='0' order by a.ID";
            }
            else
            {
                sql = @"select 0 AS IsSelectItem,a.ID AS ItemId,'0' as FlowItemId,a.Barcode,b.name as ItemName
                        from ItemOrClsDisplay a   
                        left join Item b on a.id=b.id where OrginType='1' order by a.ID";
            }
            return ExecuteDataTable_Base(sql, null);
        }


        /// <summary>
        /// 记下随设置上传到服务器的配置项（UpdateSessting 的 ISServer 为 true 时）
        /// </summary>
        public void SetUpLoadSysSetting(string Id)
        {
            // The side table is created on demand, and because Id is its primary key, insert or
            // ignore makes a repeated mark of the same Id a no-op.
            ExecuteNonQuery_Base("create table if not exists SysSettingUpLoad(Id varchar(100) primary key not null)", null);
            ExecuteNonQuery_Base("insert or ignore into SysSettingUpLoad(Id) values(@Id)", new SQLiteParameter[] { new SQLiteParameter("@Id", Id) });
        }

        /// <summary>
        /// 要上传的配置项
        /// </summary>
        public DataTable GetUpLoadSysSetting()
        {
            // Creating the table here too keeps the join from failing before anything has been
            // marked; the inner join drops marked Ids that have no SysSetting row.
            ExecuteNonQuery_Base("create table if not exists SysSettingUpLoad(Id varchar(100) primary key not null)", null);
            return ExecuteDataTable_Base("select a.Id,a.Name,a.Value,a.ModifiableFlag,a.Description from SysSetting a inner join SysSettingUpLoad b on a.Id=b.Id", null);
        }

        /// <summary>
        /// 本机的屏蔽范围（本地只有一种显示类型 "0"）
        /// </summary>
        public DataTable GetItemOrClsDisplayALL()
        {
            // Every row is tagged with the constant display type '0' alongside its stored columns.
            return ExecuteDataTable_Base("select '0' as DispalyType,OrginType,Id,Barcode from ItemOrClsDisplay", null);
        }

        /// <summary>
        /// 用下载的屏蔽范围替换本地的
        /// </summary>
        public bool InsertItemOrClsDisplayALL(DataTable dt)
        {
            // The transaction is opened before the try block, so a failure to obtain it is thrown
            // without a rollback.
            SQLiteTransaction tran = GetTransaction_Base();
            try
            {
                // Clearing and refilling happen in one transaction: if any insert fails, the
                // rollback restores the previous rows and the exception is rethrown. An empty dt
                // leaves ItemOrClsDisplay empty after the commit.
                ExecuteNonQuery_Base("delete from ItemOrClsDisplay", tran, null);
                foreach (DataRow row in dt.Rows)
                {
                    ExecuteNonQuery_Base("insert into ItemOrClsDisplay(OrginType,Id,Barcode) values(@OrginType,@Id,@Barcode)", tran, new SQLiteParameter[] {
                        new SQLiteParameter("@OrginType", BaseUtil.VarToStr(row["OrginType"])),
                        new SQLiteParameter("@Id", BaseUtil.VarToStr(row["Id"])),
                        new SQLiteParameter("@Barcode", BaseUtil.VarToStr(row["Barcode"])) });
                }
                CommitTransaction_Base();
                return true;
            }
            catch (Exception)
            {
                RollbackTransaction_Base();
                throw;
            }
        }

        public void ClearAllItemOrClsDisplay()
        {
            ExecuteNonQuery_Base("delete from ItemOrClsDisplay", null);
        }

        /// <summary>
        /// 新增要显示的品类或商品
        /// </summary>
        /// <param name="regionType"></param>
        /// <param name="listDisplay"></param>
        /// <returns></returns>
        public bool InsertItemOrClsDisplay(ItemDisplayEnum regionType,List<ItemDisplay> listDisplay)
        {
            SQLiteTransaction tran = GetTransaction_Base();
            try
            {
                // A null list commits an empty transaction and still returns true.
                if (listDisplay!=null)
                {
                    string sql = string.Empty;
                    List<SQLiteParameter> parms = new List<SQLiteParameter>();
                    for (int i = 0; i < listDisplay.Count;i++)
                    {
                        // All inserts are joined into one multi-statement command with
                        // index-suffixed parameters. For two entries the SQL holds @OrginType0,
                        // @Id0, @Barcode0 and then @OrginType1, @Id1, @Barcode1, and it runs in a
                        // single call.
                        sql += string.Format(@"insert into ItemOrClsDisplay(OrginType,Id,Barcode)
                                                          values(@OrginType{0},@Id{0},@Barcode{0});", i);
                        // OrginType is bound as the enum's integer value, the same value that
                        // DeleteItemOrClsDisplay formats into its SQL.
                        parms.Add(new SQLiteParameter(string.Format("@OrginType{0}",i), ((int)regionType)));
                        parms.Add(new SQLiteParameter(string.Format("@Id{0}",i), listDisplay[i].Id));
                        parms.Add(new SQLiteParameter(string.Format("@Barcode{0}",i), listDisplay[i].Barcode));
                    }

                    ExecuteNonQuery_Base(sql, tran, parms.ToArray());
                }
                CommitTransaction_Base();
                return true;
            }
            catch (Exception)
            {
                // On failure the whole batch is rolled back and the exception rethrown, so no
                // partial set of rows remains.
                RollbackTransaction_Base();
                throw;
            }
        }


        /// <summary>
        /// 删除要显示的
        /// </summary>
        /// <param name="orginType"></param>
        /// <param name="listDelete"></param>
        /// <param name="isDeleteAll"></param>
        /// <returns></returns>
        public bool DeleteItemOrClsDisplay(ItemDisplayEnum orginType, List<string> listDelete, bool isDeleteAll = false)
        {
            try
            {
                // When isDeleteAll is set, listDelete is ignored and every row of the given type
                // is removed; otherwise listDelete must be non-null.
                if (isDeleteAll)
                {
                    ExecuteNonQuery_Base(String.Format("delete from ItemOrClsDisplay where OrginType='{0}'", (int)orginType), null);
                }
                else
                {
                    List<SQLiteParameter> parms = new List<SQLiteParameter>();
                    List<string> names = new List<string>();
                    // Builds one placeholder per Id, so for two values the filter becomes Id in
                    // (@Id0,@Id1). Only the integer type is formatted directly into the SQL text.
                    for (int i = 0; i < listDelete.Count; i++)
                    {
                        names.Add("@Id" + i);
                        parms.Add(new SQLiteParameter("@Id" + i, listDelete[i]));
                    }
                    string lstdelete = string.Join(",", names);
                    ExecuteNonQuery_Base(String.Format("delete from ItemOrClsDisplay where OrginType='{0}' and Id in ({1})",(int)orginType,lstdelete), parms.ToArray());
                }
                // Runs without a transaction, and any error is rethrown unchanged, so true only
                // means that no exception occurred.
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        } 
    }
}
