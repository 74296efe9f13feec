using VelleVel;
using System.ComponentModel;

namespace JalnoVo
{
    /// <summary>
    /// 商品显示类型
    /// </summary>
    public enum ItemDisplayEnum
    {
        /// <summary>
        /// 分类
        /// </summary>
        ItemClsId = 0,
        /// <summary>
        /// 商品
        /// </summary>
        ItemId = 1,
        /// <summary>
        /// 全部
        /// </summary>
        All = 2,
        /// <summary>ItemClsId under the name the POS uses.</summary>
        Cls = ItemClsId,
        /// <summary>ItemId under the name the POS uses.</summary>
        Item = ItemId

    }
    /// <summary>
    /// 操作模式
    /// </summary>
    public enum OpertionPattern
    {
        /// <summary>
        /// Each mode carries a Description attribute that serves as its display text. None is the
        /// first member and so has the value 0, which makes it the default for an unassigned field
        /// of this type.
        /// </summary>
        [Description("正常模式")]
        None, [Description("销售模式")]
        Sale, [Description("退货模式")]
        Refund, [Description("赠送模式")]
        Give, [Description("练习模式")]
        Practice, [Description("其他模式")]
        Other,
        [Description("进入")]
        进入,
        [Description("退出")]
        退出,
        [Description("二级功能")]
        二级功能,
 
    }
   /// <summary>
   /// 操作类型
   /// </summary>
    public enum OpertionType
    {
       /// <summary>
       /// Members have implicit values that count up from 0 in declaration order. Inserting a
       /// member anywhere but the end renumbers every member after it, and any stored or compared
       /// numeric value would then point at a different screen.
       /// </summary>
       [Description("登录")]
       LoginView,
       [Description("退出")]
       LoginOutView,
       [Description("导航界面")]
       MainView,
       [Description("销售界面")]
       SaleView,  
       [Description("会员管理")]
       VipManage,
       [Description("业务单据")]
       Sheet,
       [Description("班中离机")]
       Out,
       [Description("其他")]
       Other,
       [Description("店长日志")]
       ManagerMain,
       [Description("点击功能按钮")]
       点击功能按钮
    }

    /// <summary>
    /// Members have implicit values from 0, so SUMMARY is 0 and also the default for an unassigned
    /// field. Append new sources at the end to keep the existing numbers stable.
    /// </summary>
    public enum SheetSourceEnum
    {
        /// <summary>
        /// 汇总
        /// </summary>
        SUMMARY,
        /// <summary>
        /// 在线支付
        /// </summary>
        ONLINE,
        /// <summary>
        /// 新增会员充值单
        /// </summary>
        ADD
    }
}
