/*
 * Handles pricing and toolbar events for the new-item application sheet. It recomputes the retail
 * margin as the purchase price is typed, and deletes or reopens saved sheets through ClientApi.
 * When an item becomes weighed or graded it offers barcode generation, and it can lock or unlock
 * the price fields. flowId identifies the saved sheet; oldValuationFlag holds the previous
 * valuation mode and is read and set by both the valuation and grade handlers.
 */
using System;
using System.Windows.Forms;

using BravoVo.SheetInfo.SheetInfoForm;
using ElleRio.BaseInfo;
using CybeLix.Client;
using ElleRio;
using Quanerel.Core;
using BravoVo.UserControls;
using ElleRio.Api;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public partial class Sheet_NewItemApply : BravoVo.FuctionForm.Pageborder
    {
        private void txtPurchasePrice_KeyUp(object sender, KeyEventArgs e)
        {
            // The margin is skipped for branch property "6" or "8", and when the retail price is
            // zero, which would otherwise divide by zero.
            if (!object.Equals(User.posBranchProperty, "6") && !object.Equals(User.posBranchProperty, "8") && (BaseUtil.VarToFloat(txtRetailPrice.Text) != 0))
            {
                // Margin percent = (retail − purchase) × 100 / retail, passed to VarToStr with 2;
                // e.g. retail 10 and purchase 7.5 give 25.
                txtRetailPriceRate.Text = BaseUtil.VarToStr(BaseUtil.VarToFloat(((BaseUtil.VarToFloat(txtRetailPrice.Text) - BaseUtil.VarToFloat(txtPurchasePrice.Text)) * 100) / BaseUtil.VarToFloat(txtRetailPrice.Text), 2));
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // An empty flowId means the sheet was never saved, so there is no server record to
            // delete.
            if (BaseUtil.IsEmpty(flowId))
            {
                MessageHelper.ShowInfo("单据未保存，无法删除");
                return;
            }

            if (MessageBoxWin.ShowYesNo("确认删除？") == DialogResult.Yes)
            {
                MsgBoolResponse msgResponse = new ClientApi().DeleteNewItemApplyEntity(flowId);
                // A null response or a false Result both count as failure; the server's Msg is
                // shown when present, otherwise the generic text.
                if (msgResponse != null && msgResponse.Result)
                {
                    InitPage();
                }
                else
                {
                    MessageHelper.ShowInfo((msgResponse == null || BaseUtil.IsEmpty(msgResponse.Msg)) ? "删除失败" : msgResponse.Msg);
                }
            }
        }

        private void btnHistorySheets_Click(object sender, EventArgs e)
        {
            SelectHistorySheet sheet = new SelectHistorySheet("NIA");
            DialogResult dialogResult = sheet.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                // The id picked in the dialog is decoded before lookup; if no entity comes back,
                // the current page stays as it was.
                string flowId = BaseUtil.DecodeKeyAsStr(sheet.SheetId);
                NewItemApplyEntity entity = new ClientApi().GetNewItemApplyEntity(flowId);
                if (entity != null)
                {
                    LoadPage(entity);
                }
            }
        }

        private void rbValuationFlag1_Click(object sender, EventArgs e)
        {
            // This only acts when the previous mode was "0"; otherwise clicking changes nothing
            // here.
            if ((oldValuationFlag != null) && oldValuationFlag.Equals("0"))
            {
                // A five-character barcode skips generation and only records mode "1".
                if (!BaseUtil.IsEmpty(txtBarcode.Text) && (BaseUtil.VarToStr(txtBarcode.Text).Length == 5))  //根据情况：已经是国际码不用生成
                {
                    oldValuationFlag = "1";     //切换是计量单位
                    return;
                }

                if (MessageBoxWin.ShowYesNo("生鲜商品，是否需要系统自动生成国际条码？") == DialogResult.Yes)
                {
                    MsgBoolResponse msgResponse = new ClientApi().ConvertBarcodeWhenValuationFlagChanged(BaseUtil.VarToStr(txtBarcode.Text));
                    // On success Msg carries the generated barcode; on failure it carries the
                    // error text.
                    if (msgResponse != null && msgResponse.Result)
                    {
                        txtBarcode.Text = msgResponse.Msg;
                    }
                    else
                    {
                        MessageHelper.ShowInfo(msgResponse == null ? "生成国际条码失败" : msgResponse.Msg);
                    }
                }
            }
        }

        private void cbGradeItemFlag_Click(object sender, EventArgs e)
        {
            if (cbGradeItemFlag.Checked)          //等级
            {
                // Graded items cannot be priced per piece, so that option is disabled and, if
                // selected, moved to rbValuationFlag1 below.
                rbValuationFlag0.Enabled = false;  //按件计价不可选
                if (MessageBoxWin.ShowYesNo("等级商品，是否需要系统自动生成国际条码？") == DialogResult.Yes)
                {
                    MsgBoolResponse msgResponse = new ClientApi().ConvertGradeItemBarcode(BaseUtil.VarToStr(txtBarcode.Text));
                    if (msgResponse != null && msgResponse.Result)
                    {
                        txtBarcode.Text = msgResponse.Msg;
                    }
                    else
                    {
                        MessageHelper.ShowInfo(msgResponse == null ? "生成国际条码失败" : msgResponse.Msg);
                    }
                    // This is recorded only when the user accepts generation, even if generation
                    // failed.
                    oldValuationFlag = "1";     //切换计量单位，改变原先值
                }
                if (rbValuationFlag0.Checked)   //原是按件计价
                {
                    rbValuationFlag1.Checked = true;
                }
            }
            else
            {
                // Unchecking re-enables per-piece pricing but leaves the current selection
                // unchanged.
                rbValuationFlag0.Enabled = true;
            }
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            InitPage();
        }

        /// <summary>
        /// 控制价格类控件是否可调整
        /// true可调整 
        /// false不可调整
        /// </summary>
        /// <param name="flag"></param>
        private void ShowItemPriceAdjust(bool flag)
        {
            // All eleven price-related text boxes are switched together by the same flag.
            txtPurchasePrice.Enabled = flag;
            txtRetailPrice.Enabled = flag;
            txtRetailPriceRate.Enabled = flag;
            txtSalesPrice.Enabled = flag;
            txtDeliveryPrice.Enabled = flag;
            txtVipPrice.Enabled = flag;
            txtVipPrice2.Enabled = flag;
            txtVipPrice3.Enabled = flag;
            txtVipPrice4.Enabled = flag;
            txtVipPrice5.Enabled = flag;
            txtMinRetailPrice.Enabled = flag;
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components can be null when the designer created none, hence the check.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
