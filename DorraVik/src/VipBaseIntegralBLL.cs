using System.Collections.Generic;
using JalnoVo;
using MiraRen;

namespace DorraVik
{
    /// <summary>
    /// Reads points settings at item, category and brand level for a branch and member class.
    /// </summary>
    public class VipBaseIntegralBLL
    {
        /// <summary>
        /// 获取积分设置商品列表信息
        /// </summary>
        /// <param name="branchId"></param>
        /// <param name="vipClsId"></param>
        /// <returns></returns>
        public List<VipBaseIntegral> GetVipBaseIntegralItemList(string branchId, string vipClsId)
        {
            return new VipBaseIntegralDao().GetVipBaseIntegralItemList(branchId, vipClsId);
        }

        /// <summary>
        /// 获取商品分类积分设置列表
        /// </summary>
        /// <param name="branchId"></param>
        /// <param name="vipClsId"></param>
        /// <returns></returns>
        public List<VipBaseIntegral> GetVipBaseIntegralItemClsList(string branchId, string vipClsId)
        {
            return new VipBaseIntegralDao().GetVipBaseIntegralItemClsList(branchId, vipClsId);
        }

        /// <summary>
        /// 获取品牌积分设置
        /// </summary>
        /// <param name="branchId"></param>
        /// <param name="vipClsId"></param>
        /// <param name="brandId"></param>
        /// <returns></returns>
        public List<VipBaseIntegral> GetVipBaseIntegralItemBrandList(string branchId, string vipClsId,string brandId)
        {
            return new VipBaseIntegralDao().GetVipBaseIntegralItemBrandList(branchId, vipClsId,brandId);
        }

        /// <summary>
        /// 重置会员积分设置
        /// </summary>
        /// <returns></returns>
        public void ResetVipBaseIntegral()
        {
            new VipBaseIntegralDao().ResetVipBaseIntegral();
        }
    }
}
