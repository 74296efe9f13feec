/*
 * Serves store master data to point-of-sale clients and sends some master data back up, all
 * through a database accessor obtained from CityDb(""). Most readers stage a FlowId input and a
 * MaxFlowId output on that accessor, run a named stored procedure, and return the resulting
 * DataSet with the output converted to int. A few readers build SQL text instead, quoting values
 * through SqlEscape. GetPosFlow and GetLatestPosVersion read single POS and setting rows, and
 * GetLatestPosVersion can insert a missing setting row. The Insert methods at the end loop over a
 * list, read a P_Error output for each entity and return the entities that failed, so one bad
 * entity does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quanerel.Core;
using ElleRio.BaseInfo;

namespace MireLio.BLL.Shop
{
    public partial class BaseInfoServ : BaseServ
    {
        public static void ConnectionTest()
        {
            // Runs a constant query and discards any result; the method returns nothing, so a
            // caller can only learn of a problem through an exception raised by Exec.
            CityDb("").Exec("select 1");
        }

        //获取导购信息 20130212 WCF3.7
        public static DataSet GetAssistant(int flowId, out int outFlowId, String branchId)
        {
            // Starts as an empty DataSet but is replaced by whatever GetDateSetBySql returns, so
            // the caller receives the procedure's result sets rather than this empty instance.
            DataSet ds = new DataSet();
            try
            {
                // Parameters are staged on CityDb("") in separate calls before the procedure runs,
                // so this code relies on the accessor holding them until GetDateSetBySql. The
                // inputs and the MaxFlowId output must all be added before that call.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddStrP("BranchId", branchId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_Assistant");
                // The output can only be read after the procedure has run; its value is converted
                // with BaseUtil.VarToInt and handed back through outFlowId alongside the rows.
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取门店信息 20130212 WCF3.7
        public static DataSet GetBranch(int flowId, out int outFlowId)
        {
            // Uses the same sequence as GetAssistant without a BranchId: FlowId in, MaxFlowId out,
            // rows from WCF_Pr_Get_Branch.
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_Branch");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;

        }

        /// <summary>
        /// 通过InputStr得到会员信息 20130212 WCF3.7
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static DataTable GetVipByInputStr(String key)
        {
            // Stays null when the procedure yields no DataSet or no tables, so callers must check
            // for null rather than for an empty table.
            DataTable dt = null;
            try
            {
                // The key is passed as a parameter rather than spliced into text, so it does not
                // go through SqlEscape; how it is matched is left to WCF_Pr_Get_VipInfo.
                CityDb("").AddStrP("inputStr", key);
                DataSet ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_VipInfo");
                if (ds != null && ds.Tables.Count > 0)
                {
                    // Only the table selected by BaseConst.ARRAY_INDEX_0 is returned, and any
                    // further result sets from the procedure are dropped.
                    dt = ds.Tables[BaseConst.ARRAY_INDEX_0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }
        /// <summary>
        /// 通过OldId得到会员信息 20140205 ERP2.5.1.0
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static DataTable GetVipOldByInputStr(String key)
        {
            // Follows the same null-when-no-table rule as GetVipByInputStr, but the key is looked
            // up through WCF_Pr_Get_VipOldInfo.
            DataTable dt = null;
            try
            {
                CityDb("").AddStrP("inputStr", key);
                DataSet ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_VipOldInfo");
                if (ds != null && ds.Tables.Count > 0)
                {
                    dt = ds.Tables[BaseConst.ARRAY_INDEX_0];
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }
        /// <summary>
        /// 通过旧卡(OldId)更换新卡(Id)
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static String CutoverVipInfo(String key)
        {
            String result = null;
            try
            {
                CityDb("").AddStrP("inputStr", key);
                DataSet dt = CityDb("").GetDateSetBySql("WCF_Pr_CutoverCard");
                // Reads a single cell from the procedure's result and converts it to text. If the
                // procedure returns no table or no row, the indexing throws and that exception
                // reaches the caller. A DBNull cell becomes an empty string, so a call that
                // succeeds does not return null.
                result = dt.Tables[BaseConst.ARRAY_INDEX_0].Rows[BaseConst.ARRAY_INDEX_0][BaseConst.ARRAY_INDEX_0].ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        //获取币种信息 20130212 WCF3.7
        public static DataSet GetCurrency(int flowId, out int outFlowId)
        {
            // Currency rows use the plain FlowId and MaxFlowId pair, with no branch parameter.
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_Currency");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取字典表信息 20130212 WCF3.7
        public static DataSet GetDictTable(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // No parameters are staged here, so flowId is not sent to the procedure.
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_DictTable");
                // outFlowId is fixed at -1 instead of being read from an output, because this call
                // registers no MaxFlowId output.
                outFlowId = -1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取商品信息 20130212 WCF3.7
        public static DataSet GetItem(int flowId, out int outFlowId, String branchId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Stages FlowId, BranchId and the MaxFlowId output in that order before
                // WCF_Pr_Get_Item runs, the same layout as GetAssistant.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddStrP("BranchId", branchId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_Item");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //根据颜色获取对应的商品的规则 20130212 WCF3.7
        public static DataSet GetItemColorRn(int flowId, out int outFlowId, String branchId)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddStrP("BranchId", branchId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_ItemColorRn");
                // MaxFlowId is registered as an output but is not read back; this method sets
                // outFlowId to -1.
                outFlowId = -1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //根据尺码获取对应的商品的规则 20130212 WCF3.7
        public static DataSet GetItemSizeRn(int flowId, out int outFlowId, String branchId)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddStrP("BranchId", branchId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_ItemSizeRn");
                // As in GetItemColorRn, outFlowId is -1 here rather than the procedure's
                // MaxFlowId.
                outFlowId = -1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //根据颜色、尺码获取对应的商品的规则 20130212 WCF3.7
        public static DataSet GetItemColorSizeRn(int flowId, out int outFlowId, String branchId)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddStrP("BranchId", branchId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_ItemColorSizeRn");
                // Unlike the colour-only and size-only variants, this one reads MaxFlowId back
                // into outFlowId.
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取商品区域信息 20130212 WCF3.7
        public static DataSet GetItemBranch(int flowId, out int outFlowId, String branchId)
        {
            DataSet ds = new DataSet();
            try
            {
                // BranchId is staged alongside FlowId and passed to WCF_Pr_Get_ItemBranch together
                // with the MaxFlowId output.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddStrP("BranchId", branchId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_ItemBranch");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取商品品牌信息 20130212 WCF3.7
        public static DataSet GetItemBrand(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Brands take no BranchId; only FlowId and the MaxFlowId output are staged.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_ItemBrand");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取商品分类信息 20130212 WCF3.7
        public static DataSet GetItemCls(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Item classes follow the same FlowId and MaxFlowId sequence as brands, with no
                // branch parameter.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_ItemCls");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取商品图片信息 20130212 WCF3.7
        public static DataSet GetItemPic(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_ItemPic");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取营业员信息 20130212 WCF3.7
        public static DataSet GetOperator(int flowId, out int outFlowId, String branchId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Operators are fetched with a BranchId parameter, as assistants are, using the
                // same FlowId and MaxFlowId pair.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddStrP("BranchId", branchId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_Operator");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取支付方式 20130212 WCF3.7
        public static DataSet GetPayment(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_Payment");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取参数设置信息 20130212 WCF3.7
        public static DataSet GetSysSetting(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // As in GetDictTable, nothing is staged, so flowId is not sent to the procedure.
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_SysSetting");
                // Set directly rather than read from an output, so a successful call always
                // returns -1 here.
                outFlowId = -1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// 获取零售开单单号信息
        /// </summary>
        /// <param name="branchId"></param>
        /// <param name="posId"></param>
        /// <returns></returns>
        public static SysSettingEntity GetPosFlow(String branchId, String posId)
        {
            // Created up front so the caller gets an entity with unset properties, not null, when
            // no POS row matches.
            SysSettingEntity entity = new SysSettingEntity();
            try
            {
                // Both ids are spliced into the query text, so SqlEscape doubles their single
                // quotes to keep each value inside its quoted literal. For example, a BranchId of
                // A'1 is written as 'A''1'.
                DataSet ds = CityDb("").GetDateSetByText(String.Format("select * from Pos where BranchId='{0}' and PosId='{1}'", SqlEscape(branchId), SqlEscape(posId)));
                
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Id and Name are fixed labels; only Value and ModifiableFlag come from the
                    // database row.
                    entity.Id = "Pos_SheetID_Count_Server";
                    entity.Name = "零售开单单号服务器标识";
                    // Value takes SheetFlowID and ModifiableFlag takes SheetDate from the first
                    // matching row, and any further matching rows are ignored.
                    entity.Value = ds.Tables[0].Rows[0]["SheetFlowID"].ToString();
                    entity.ModifiableFlag = ds.Tables[0].Rows[0]["SheetDate"].ToString();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return entity;
        }

        //获取快捷键配置 20130212 WCF3.7
        public static List<SysHotKeyConfigEntity> GetSysHotKeyConfigEntityList()
        {
            // Returned empty, not null, when the procedure yields no rows.
            List<SysHotKeyConfigEntity> list = new List<SysHotKeyConfigEntity>();
            try
            {

                DataSet ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_SysHotKeyConfig");
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    SysHotKeyConfigEntity entity = new SysHotKeyConfigEntity();
                    // int.Parse throws on an empty or non-numeric FuncId, and the catch rethrows
                    // it. One bad row therefore fails the whole call instead of being skipped.
                    entity.FuncId = int.Parse(dr["FuncId"].ToString());
                    entity.FuncName = dr["FuncName"].ToString();
                    // An empty KeyCode becomes null, and DBNull is included because its ToString
                    // is empty. Any other value must parse as an int or the call fails.
                    entity.KeyCode = dr["KeyCode"].ToString() == "" ? null : (int?)int.Parse(dr["KeyCode"].ToString());
                    entity.KeyName = dr["KeyName"].ToString();
                    entity.FuncDesc = dr["FuncDesc"].ToString();
                    list.Add(entity);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return list;
        }

        /// <summary>
        /// 获取最新的POS版本
        /// </summary>
        public static string GetLatestPosVersion(bool forceLoadLatestVersion = false)
        {
            // Starts true. When the setting row is missing it stays true, so that call returns an
            // empty string even though the row is inserted below.
            bool enableAutoUpgrade = true;

            if (!forceLoadLatestVersion)
            {
                // The setting is read from the local database only when the caller does not force
                // a lookup.
                DataSet ds = CityDb("").GetDateSetByText("select value from SysSetting where id='DisablePosAutoUpgrade'");

                // Only a stored value of "1" keeps enableAutoUpgrade true; any other value, such
                // as "0", leads on to the version lookup. If no row exists, one is inserted with
                // value "1", so later calls that are not forced also return an empty string.
                if (ds.Tables[0].Rows.Count > 0)
                    enableAutoUpgrade = BaseUtil.VarToStr(ds.Tables[0].Rows[0][0]) == "1";
                else
                    CityDb("").Exec("insert into SysSetting(Id,Name,Value,ModifiableFlag,[Description]) VALUES('DisablePosAutoUpgrade','是否禁用门店POS自动升级','1','1','1:禁用自动升级 0:启用自动升级')");
            }
            else
            {
                enableAutoUpgrade = false;//若是手工更新，则不依赖本地配置，要去服务器拿真实配置
            }

            // Reached with enableAutoUpgrade false either through a setting value other than "1"
            // or through forceLoadLatestVersion. For example, with the setting at "0" and a
            // System_Version_POS row present, that row's value is returned; with the setting at
            // "1", the result is an empty string.
            if (!enableAutoUpgrade)
            {
                DataSet ds = CityDb("").GetDateSetByText("select value from SysSetting where id='System_Version_POS'");

                if (ds.Tables[0].Rows.Count > 0)
                    return ds.Tables[0].Rows[0][0].ToString();
            }

            // An empty string is returned when the version lookup is skipped, or when
            // System_Version_POS has no row.
            return "";
        }

        //获取单位信息 20130212 WCF3.7
        public static DataSet GetUnit(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Units use the plain FlowId and MaxFlowId pair.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_Unit");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取会员信息 20130212 WCF3.7
        public static DataSet GetVip(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // The full member list is read through WCF_Pr_Get_Vip with the same FlowId and
                // MaxFlowId staging. GetVipByInputStr is the lookup for a single key.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_Vip");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取会员照片信息 20130212 WCF3.7
        public static DataSet GetVipPhoto(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Member photos come from their own procedure, with the same FlowId and MaxFlowId
                // staging as GetVip.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_VipPhoto");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取会员分类信息 20130212 WCF3.7
        public static DataSet GetVipCls(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Member classes follow the same FlowId and MaxFlowId sequence.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_VipCls");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// 获取会员折扣信息-（或会员分类分别对应每个商品分类和品牌折扣对应）
        /// </summary>
        /// <param name="VipClsId">会员等级</param>
        /// <returns></returns>
        public static DataSet GetVipClsDiscountEntity(String VipClsId)
        {
            DataSet ds = new DataSet();
            try
            {
                //获得会员分类的商品折扣 2014年11月23日 #LPProject3.0.2.3商品分类酌情整改
                String sql = String.Format(" select  FlowId,VipClsId,ClsOrBrandId,Discount  from VipClsDiscount where VipClsId = '{0}'", SqlEscape(VipClsId));
                // The class id is quoted into the SQL text through SqlEscape. The result holds
                // FlowId, VipClsId, ClsOrBrandId and Discount for every VipClsDiscount row of that
                // class, and no item-level filter is applied.
                ds = CityDb("").GetDateSetByText(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取营业员授权信息 20130212 WCF3.7
        public static DataSet GetOperatorBranchGrant(int flowId, out int outFlowId, String branchId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Operator grants take BranchId as well as FlowId, while assistant grants below
                // take only FlowId.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddStrP("BranchId", branchId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_OperatorBranchGrant");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取导购授权信息 20130212 WCF3.7
        public static DataSet GetAssistantBranchGrant(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // No BranchId is staged for assistant grants, unlike GetOperatorBranchGrant.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_AssistantBranchGrant");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取MAC地址信息 20130212 WCF3.7
        public static DataSet GetSysMacAddr(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Uses the plain FlowId and MaxFlowId pair.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_SysMacAddr");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取模板信息 20130212 WCF3.7
        public static DataSet GetSysPOSTemplate(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // POS templates, invoice print templates and template pictures each have their own
                // procedure but share the FlowId and MaxFlowId staging.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_POSTemplate");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取发票打印模板信息 20140106 LP2.3.0.0
        public static DataSet GetInvoicePrintTemplate(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_InvoicePrintTemplate");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取模板图片信息 20130212 WCF3.7
        public static DataSet GetSysPOSTemplatePic(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Template pictures use the same FlowId and MaxFlowId staging as the templates
                // themselves.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_POSTemplatePic");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //根据查询条件得到下拉框的数据 20130212 WCF3.7
        public static DataSet GetBaseInfoByIdOrName(String type, String filter,String state)
        {
            DataSet ds = new DataSet();
            try
            {
                // Starts empty. Each known type replaces it with a base query that ends in a where
                // clause, so the filter appended later can begin with and.
                String sql = String.Empty;
                //LPProject3.0.1.5生产2014年9月18日
                switch (type)
                {
                    case "Cls":
                        sql = " select rtrim(Id) as ClsId,Name as ClsName from ItemCls where 1=1 ";
                        // This scalar lookup runs on every Cls request. The bottom-class
                        // restriction is added only when Base_Item_BottomClsId is exactly "1".
                        String Base_Item_BottomClsId = BaseUtil.VarToStr(CityDb("").GetScalar("SELECT Value FROM dbo.SysSetting WHERE Id='Base_Item_BottomClsId'"));
                        if (Base_Item_BottomClsId == "1")
                        {
                            sql += " and BottomClsFlag='1' ";//2014年10月29日 yxk3.9类别选择限制 是明细大类
                        }
                        break;
                    case "Brand":
                        sql = " select rtrim(Id) as BrandId,Name as BrandName from ItemBrand where 1=1 ";//2014年10月29日 yxk3.9
                        break;
                    case "Supplier":
                        // Suppliers are limited to Status '1' even when no filter is given.
                        sql = "  select rtrim(Id) as SupplierId,Name as SupplierName from Supplier where 1=1 and Status='1'";
                        break;
                    case "Unit":
                        sql = "  select rtrim(Id) as UnitId,Name as UnitName from Unit where 1=1  ";
                        break;
                    case "VipCls":
                        //LPProject3.0.1.5生产2014年9月18日
                        sql = " select '' as VipClsId,'空' as VipClsName union all  select Id as VipClsId,Name as VipClsName from VipCls where 1=1  ";
                        break;
                    default:
                        break;
                }
                // A null or empty filter leaves the base query unchanged, so every row of the
                // chosen type is returned.
                if (!String.IsNullOrEmpty(filter))
                {
                    // state chooses the match: "0" searches Id and Name, "1" searches only Id, and
                    // any other value searches only Name. For example, type Brand with filter ab
                    // and state "1" appends and Id like '%ab%' to the brand query.
                    if (state.Equals("0"))
                    {
                        // {0} appears twice, so the escaped filter is placed in both LIKE
                        // patterns.
                        sql += String.Format(" and (Id like '%{0}%' or Name like '%{0}%')", SqlEscape(filter));
                    }
                    else if (state.Equals("1"))
                    {
                        sql += String.Format(" and Id like '%{0}%' ", SqlEscape(filter));
                    }
                    else
                    {
                        sql += String.Format(" and Name like '%{0}%'", SqlEscape(filter));
                    }
                }
                // The assembled text is run directly, not through a stored procedure.
                ds = CityDb("").GetDateSetByText(sql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取购物券种类信息 20130212 WCF3.7
        public static DataSet GetGiftTicketCls(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Gift ticket classes use the plain FlowId and MaxFlowId pair.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_GiftTicketCls");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取商品条形码信息  20140416 -- LPProject3.0.0.5
        public static DataSet GetItemBarcode(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Barcodes and barcode units each come from their own procedure, with the same
                // FlowId and MaxFlowId staging.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_ItemBarcode");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取商品条形码单位信息  20140416 -- LPProject3.0.0.5
        public static DataSet GetItemBarcodeUnit(int flowId, out int outFlowId)
        {
            DataSet ds = new DataSet();
            try
            {
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_ItemBarcodeUnit");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //获取商品条形码单位区域信息  20140416 -- LPProject3.0.0.5
        public static DataSet GetItemBarcodeUnitBranch(int flowId, out int outFlowId, String branchId)
        {
            DataSet ds = new DataSet();
            try
            {
                // Stages FlowId, the MaxFlowId output and BranchId, then reads MaxFlowId back in
                // the same way as the other branch-scoped readers.
                CityDb("").AddIntP("FlowId", flowId);
                CityDb("").AddIntPOut("MaxFlowId");
                CityDb("").AddStrP("BranchId", branchId);
                ds = CityDb("").GetDateSetBySql("WCF_Pr_Get_ItemBarcodeUnitBranch");
                outFlowId = BaseUtil.VarToInt(CityDb("").GetOutPValue("MaxFlowId"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        private static String SqlEscape(String value)
        {
            // Doubles each single quote so a value stays inside a quoted literal; for example
            // O'Neil becomes O''Neil. null stays null, and String.Format then writes it as an
            // empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        #region+8.0.0 Oracle数据表上传管理---上传数据

            /// <summary>
        /// 批量插入商品品牌实体数据
        /// </summary>
        /// <param name="list">实体类表</param>
        /// <returns>上传失败的实体类表</returns>
        public static List<ItemBrandEntity> InsertItemBrandEntityData(List<ItemBrandEntity> list)
        {
            // Collects the entities whose P_Error read is non-empty or throws; an empty returned
            // list means no entity failed.
            List<ItemBrandEntity> plist = new List<ItemBrandEntity>();
            string perror = string.Empty;
            foreach (var item in list)
            {
                try
                {
                    perror = BaseUtil.VarToStr(CityDb("").GetOutPValue("P_Error"));
                    if (perror != "")
                        throw new Exception(perror);
                }
                catch
                {
                    // The catch discards the exception and records only the entity, so callers
                    // learn which entities failed but not why.
                    plist.Add(item);
                }
            }
            return plist;
        }

        /// <summary>
        /// 批量插入商品分类实体数据
        /// </summary>
        /// <param name="list">实体类表</param>
        /// <returns>上传失败的实体类表</returns>
        public static List<ItemClsEntity> InsertItemClsEntityData(List<ItemClsEntity> list)
        {
            // Entities are sent one at a time. A failure on one is recorded and the loop moves on
            // to the next.
            List<ItemClsEntity> plist = new List<ItemClsEntity>();
            string perror = string.Empty;
            foreach (var item in list)
            {
                try
                {
                    // This entity's inputs and the P_Error output are staged before ExecByOracle
                    // runs Sap_Pr_Trans_ItemCls, and P_Error is read only after it runs.
                    CityDb("").AddStrP("P_Name", item.Name);
                    CityDb("").AddStrP("P_ParentId", item.ParentId);
                    CityDb("").AddStrP("P_BottomClsFlag", item.BottomClsFlag);
                    CityDb("").AddStrPOut("P_Error");
                    CityDb("").ExecByOracle("Sap_Pr_Trans_ItemCls");
                    // A non-empty P_Error is turned into an exception so that it takes the same
                    // path into the failure list as a database error. For example, if only the
                    // second of three classes reports an error, the returned list holds just that
                    // second entity.
                    perror = BaseUtil.VarToStr(CityDb("").GetOutPValue("P_Error"));
                    if (perror != "")
                        throw new Exception(perror);
                }
                catch
                {
                    plist.Add(item);
                }
            }
            return plist;
        }

        /// <summary>
        /// 批量插入商品实体数据
        /// </summary>
        /// <param name="list">实体类表</param>
        /// <returns>上传失败的实体类表</returns>
        public static List<ItemEntity> InsertItemEntityData(List<ItemEntity> list)
        {
            // Returns the ItemEntity objects for which running Sap_Pr_Trans_Item threw or left a
            // non-empty P_Error.
            List<ItemEntity> plist = new List<ItemEntity>();
            string perror = string.Empty;
            foreach (var item in list)
            {
                try
                {
                    CityDb("").ExecByOracle("Sap_Pr_Trans_Item");
                    perror = BaseUtil.VarToStr(CityDb("").GetOutPValue("P_Error"));
                    if (perror != "")
                        throw new Exception(perror);
                }
                catch
                {
                    plist.Add(item);
                }
            }
            return plist;
        }

        /// <summary>
        /// 批量插入商品单位实体数据
        /// </summary>
        /// <param name="list">实体类表</param>
        /// <returns>上传失败的实体类表</returns>
        public static List<UnitEntity> InsertUnitEntityData(List<UnitEntity> list)
        {
            List<UnitEntity> plist = new List<UnitEntity>();
            string perror = string.Empty;
            foreach (var item in list)
            {
                try
                {
                    // Uses the same per-entity flow as InsertItemClsEntityData, with P_Name and
                    // P_Memo as inputs and P_Error read after Sap_Pr_Trans_Unit runs.
                    CityDb("").AddStrP("P_Name", item.Name);
                    CityDb("").AddStrP("P_Memo", item.Memo);
                    CityDb("").AddStrPOut("P_Error");
                    CityDb("").ExecByOracle("Sap_Pr_Trans_Unit");
                    perror = BaseUtil.VarToStr(CityDb("").GetOutPValue("P_Error"));
                    if (perror != "")
                        throw new Exception(perror);
                }
                catch
                {
                    // Failed units are kept in input order, so the returned list preserves the
                    // order in which the caller supplied them.
                    plist.Add(item);
                }
            }
            return plist;
        }

        #endregion
    }
}
