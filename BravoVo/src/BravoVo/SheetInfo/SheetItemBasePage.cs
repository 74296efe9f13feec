using System;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 录入商品的单据的基类：界面、快捷键、保存/审核/草稿流程同 SheetItemBasePageUnTouch，
    /// 另有删除草稿、单独审核和历史单查询的可重写步骤。
    /// </summary>
    public class SheetItemBasePage : SheetItemBasePageUnTouch
    {
        /// <summary>
        /// 从历史单打开的单据编号（新单为空）
        /// </summary>
        protected string SelectSheetId = string.Empty;

        /// <summary>
        /// 打开的单据已审核
        /// </summary>
        protected bool ApproveFlag = false;

        /// <summary>
        /// 整单备注（随草稿保存，历史单打开时带出）
        /// </summary>
        protected Label lbl_SheetMemo;

        public SheetItemBasePage()
        {
            this.lbl_SheetMemo = new Label();
            this.lbl_SheetMemo.Name = "lbl_SheetMemo";
            this.lbl_SheetMemo.AutoSize = true;
            this.lbl_SheetMemo.Dock = DockStyle.Bottom;
            this.panel2.Controls.Add(this.lbl_SheetMemo);
        }

        /// <summary>
        /// 单据备注：给出单据名称时为 "[门店]门店POS生成" + 单据名称 + 整单备注，否则只是整单备注
        /// </summary>
        protected string GetSheetMemo(string sheetName = "")
        {
            if (string.IsNullOrEmpty(sheetName))
            {
                return this.lbl_SheetMemo.Text;
            }
            return "[" + User.posBranchName + "]门店POS生成" + sheetName + this.lbl_SheetMemo.Text;
        }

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
