using System;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 录入商品的单据的基类：界面、快捷键、保存/审核/草稿流程同 SheetItemBasePageUnTouch，
    /// 另有删除草稿、单独审核和历史单查询的可重写步骤。
    /// </summary>
    public class SheetItemBasePage : SheetItemBasePageUnTouch
    {
        /// <summary>
        /// 删除草稿
        /// </summary>
        protected virtual void DelDraft()
        { }

        /// <summary>
        /// 审核已保存的单据
        /// </summary>
        protected virtual bool Approve()
        {
            return false;
        }

        /// <summary>
        /// 历史单查询
        /// </summary>
        protected virtual void GetHistoryList()
        { }
    }

    /// <summary>
    /// 不录入商品、由来源单（F3 选择）带出明细的单据的基类（配送收货、调入单）：
    /// 商品输入框和商品区隐藏，F3 执行 ShowSelectVoucher。
    /// </summary>
    public class SheetNoItemBasePage : SheetItemBasePageUnTouch
    {
        public SheetNoItemBasePage()
        {
            this.InputItemTxt.Visible = false;
            this.lb_f5.Visible = false;
            this.itemBox1.Visible = false;
        }

        /// <summary>
        /// 选择来源单
        /// </summary>
        protected virtual void ShowSelectVoucher()
        { }

        protected override void ShowSelectOne()
        {
            ShowSelectVoucher();
        }
    }
}
