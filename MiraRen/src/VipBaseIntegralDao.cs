/*
 * Keeps every VipBaseIntegral row in a static in-memory list and answers points-rule lookups from
 * it without querying the database. The static constructor fills the list once, and
 * ResetVipBaseIntegral reloads it by swapping in a new list. Each lookup keeps the rules whose
 * BranchId and VipClsId are empty or equal to the arguments, then filters by IntegralRangeType:
 * '0' for items, '1' for item classes and '2' for brands, which must also match brandId.
 */
using Quanerel.Core;
using VelleVel;
using JalnoVo;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace MiraRen
{
    public class VipBaseIntegralDao : SQLiteHelper
    {
        /// <summary>
        /// 缓存商品积分
        /// </summary>
        private static List<VipBaseIntegral> cacheVipBaseIntegral = null;
        
        public VipBaseIntegralDao()
        {
            CreateConnectionString_Base();
        }

        /// <summary>
        /// Runs once, before the type is first used, so the list is loaded ahead of any lookup.
        /// </summary>
        static VipBaseIntegralDao()
        {
            List<VipBaseIntegral> list = new List<VipBaseIntegral>();
            //缓存VipBaseIntegral积分
            using (IDataReader sdr = ExecuteReader_Base(" Select FlowId,IntegralRangeType,IntegralRangeCode,ConsAmt,IntegralScore,VipClsId,BranchId From VipBaseIntegral ", null))
            {
                while (sdr.Read())
                {
                    VipBaseIntegral obj = new VipBaseIntegral();
                    {
                        obj.FlowId = GetDouble(sdr["FlowId"]);//整数流水
                        obj.IntegralRangeType = GetString(sdr["IntegralRangeType"]); //积分范围类型；0-商品，1-商品类别，2-商品品牌；
                        obj.IntegralRangeCode = GetString(sdr["IntegralRangeCode"]);//积分范围类型所设定的对应的特定商品代码；
                        obj.ConsAmt = GetDouble(sdr["ConsAmt"]);//消费额数
                        obj.IntegralScore = GetDouble(sdr["IntegralScore"]);//积分记分
                        obj.VipClsId = GetString(sdr["VipClsId"]);//关联会员类别
                        obj.BranchId = GetString(sdr["BranchId"]);//关联分店
                    };
                    list.Add(obj);
                }
            }
            cacheVipBaseIntegral = list;
        }

        public void ResetVipBaseIntegral()
        {
            // Builds the new list completely before assigning it, so concurrent lookups keep
            // reading the old list until the swap.
            List<VipBaseIntegral> list =  new List<VipBaseIntegral>();
             //缓存VipBaseIntegral积分
            using (IDataReader sdr = ExecuteReader_Base(" Select FlowId,IntegralRangeType,IntegralRangeCode,ConsAmt,IntegralScore,VipClsId,BranchId From VipBaseIntegral ", null))
            {
                while (sdr.Read())
                {
                    VipBaseIntegral obj = new VipBaseIntegral();
                    {
                        obj.FlowId = GetDouble(sdr["FlowId"]);//整数流水
                        obj.IntegralRangeType = GetString(sdr["IntegralRangeType"]); //积分范围类型；0-商品，1-商品类别，2-商品品牌；
                        obj.IntegralRangeCode = GetString(sdr["IntegralRangeCode"]);//积分范围类型所设定的对应的特定商品代码；
                        obj.ConsAmt = GetDouble(sdr["ConsAmt"]);//消费额数
                        obj.IntegralScore = GetDouble(sdr["IntegralScore"]);//积分记分
                        obj.VipClsId = GetString(sdr["VipClsId"]);//关联会员类别
                        obj.BranchId = GetString(sdr["BranchId"]);//关联分店
                    };
                    list.Add(obj);
                }
            }
            cacheVipBaseIntegral = list;
        }



        /// <summary>
        /// 商品积分设置
        /// </summary>
        /// <returns></returns>
        public List<VipBaseIntegral> GetVipBaseIntegralItemList(string branchId, string vipClsId)
        {
            //有分店按分店找，找不到按全局找，有类型按类型找，找不到按全局找
            return cacheVipBaseIntegral.Where(x => string.IsNullOrEmpty(x.BranchId) || x.BranchId == branchId).Where(x => string.IsNullOrEmpty(x.VipClsId) || x.VipClsId == vipClsId)
                .Where(x => x.IntegralRangeType == "0").OrderByDescending(x => x.VipClsId).OrderByDescending(x => x.BranchId).ToList();
        }

        /// <summary>
        /// 商品类别积分设置
        /// </summary>
        /// <returns></returns>
        public List<VipBaseIntegral> GetVipBaseIntegralItemClsList(string branchId, string vipClsId)
        {
            // LINQ sorts are stable and each OrderByDescending re-sorts the whole sequence, so
            // BranchId, the last key, is primary, then VipClsId, then IntegralRangeCode. An empty
            // string sorts below any non-empty one, so branch-specific rules come before global
            // ones. For branch B and class V, the rule (BranchId 'B', VipClsId '') is listed
            // before (BranchId '', VipClsId 'V').
            return cacheVipBaseIntegral.Where(x => string.IsNullOrEmpty(x.BranchId) || x.BranchId == branchId).Where(x => string.IsNullOrEmpty(x.VipClsId) || x.VipClsId == vipClsId)
                .Where(x => x.IntegralRangeType == "1").OrderByDescending(x => x.IntegralRangeCode).OrderByDescending(x => x.VipClsId).OrderByDescending(x => x.BranchId).ToList();
        }

        /// <summary>
        /// 商品品牌积分设置
        /// </summary>
        /// <returns></returns>
        public List<VipBaseIntegral> GetVipBaseIntegralItemBrandList(string branchId, string vipClsId, string brandId)
        {
            // Also requires IntegralRangeCode to equal brandId, so all returned rules share one
            // code, and the order follows BranchId first, then VipClsId.
            return cacheVipBaseIntegral.Where(x => string.IsNullOrEmpty(x.BranchId) || x.BranchId == branchId).Where(x => string.IsNullOrEmpty(x.VipClsId) || x.VipClsId == vipClsId).Where(x => x.IntegralRangeType == "2")
                .Where(x => x.IntegralRangeCode == brandId).OrderByDescending(x => x.IntegralRangeCode).OrderByDescending(x => x.VipClsId).OrderByDescending(x => x.BranchId).ToList();
        }

    }
}
