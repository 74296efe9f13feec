/*
 * Fills the new-item application form from a loaded entity and handles the form's user input.
 * LoadPage copies each entity field into its control and decides whether save and delete are
 * allowed. An on-screen keyboard appears beside a text field when it gets focus and hides when
 * focus leaves. Its Enter key advances the focused field, and ProcessCmdKey maps function keys to
 * the form's buttons. Picker dialogs write encoded id-and-name values into their boxes. Saving
 * validates the form, requires the online flag, sends the entity built by GetEntity, and resets
 * the form on success.
 */
using Quanerel.Core;
using ElleRio.Api;
using CybeLix.Client;
using BravoVo.App_Code;
using BravoVo.FuctionForm;
using BravoVo.SheetInfo.SheetInfoForm;
using BravoVo.UserControls;
using BravoVo.UserControls.TextBox;
using BelleLin;
using ElleRio;
using System;
using System.Drawing;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System.Management;
using System.Collections.Concurrent;
using ThoughtWorks.QRCode.Codec;
using ThoughtWorks.QRCode.Codec.Data;
using System.Drawing.Drawing2D;
using PriroVex;
using BravoVo.MenuSetting;
using RentaRex;
using System.Data.Common;
using MiraRen;
using System.Text.RegularExpressions;
using ElleRio.BaseInfo;
using VelleVel;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public partial class Sheet_NewItemApply : Pageborder
    {
        /// <summary>
        /// 加载页面显示数据
        /// </summary>
        private void LoadPage(ElleRio.BaseInfo.NewItemApplyEntity entity)
        {
            // Marks the form as holding an existing record rather than a new one, and keeps the
            // record's flow id in a form field.
            isNewEntity = false;
            this.flowId = entity.FlowId;


            // Only an ApproveFlag of exactly "1" locks the record; any other value, including
            // null, enables both buttons. These Enabled flags also gate F8, Enter and Ctrl+D in
            // ProcessCmdKey.
            if (string.Equals(entity.ApproveFlag, "1"))//如果单据已审核则不允许进行删除，保存操作
            {
                this.btnSave.Enabled = this.btnDelete.Enabled = false;
            }
            else
            {
                this.btnSave.Enabled = this.btnDelete.Enabled = true;
            }
            this.txtItemId.Text = entity.Id;
            this.txtBarcode.Text = entity.Barcode;
            // The value is converted to a string so it can match the string values held by the
            // combo box.
            this.cbPickUpType.SelectedValue = BaseUtil.VarToStr(entity.PickUpType);//pos自定义的称重种类 
            this.txtItemName.Text = entity.Name;
            this.txtMnemonicCode.Text = entity.MnemonicCode;
            this.txtSubName.Text = entity.SubName;
            this.txtSize.Text = entity.Size;
            this.txtProductPlace.Text = entity.ProductPlace;
            // EncodeKey joins an id and its display name into one text value. The picker dialogs
            // later write values in this same combined form into these boxes.
            this.txtUnitId.Text = BaseUtil.EncodeKey(entity.UnitId, entity.UnitName);
            this.txtItemClsId.Text = BaseUtil.EncodeKey(entity.ItemClsId, entity.ItemClsName);
            this.txtItemBrandId.Text = BaseUtil.EncodeKey(entity.ItemBrandId, entity.ItemBrandName);
            this.txtSupplierId.Text = BaseUtil.EncodeKey(entity.SupplierId, entity.SupplierName);
            this.txtSellWay.Text = BaseUtil.EncodeKey(entity.SellWay, entity.SellWayName);
            //是否现金流
            this.cbStockFlag.Checked = string.Equals(entity.StockFlag,"1");
            // The stock-flag checkbox is editable only when SellWay is exactly "B"; its checked
            // state still comes from StockFlag being "1".
            this.cbStockFlag.Enabled = string.Equals(entity.SellWay, "B");//只有配送商品才能修改是否现金流
            // Numeric fields show a blank box instead of a number when the stored value is zero or
            // negative, so an unset 0 is never displayed.
            this.txtPoolRate.Text = entity.PoolRate>0 ? BaseUtil.VarToStr(entity.PoolRate) : ""; //档次
            this.txtPurchaseUnit.Text = BaseUtil.EncodeKey(entity.PurchaseUnit, entity.PurchaseUnitName);
            this.txtSalesUnit.Text = BaseUtil.EncodeKey(entity.SalesUnit, entity.SalesUnitName);
            this.txtDeliveryUnit.Text = BaseUtil.EncodeKey(entity.DeliveryUnit, entity.DeliveryUnitName);
            this.txtPurchaseUnitFactor.Text = BaseUtil.VarToStr(entity.PurchaseUnitFactor);
            this.txtSalesUnitFactor.Text = BaseUtil.VarToStr(entity.SalesUnitFactor);
            this.txtDeliveryUnitFactor.Text = BaseUtil.VarToStr(entity.DeliveryUnitFactor);
            this.cbItemStatus.SelectedValue = BaseUtil.VarToStr(entity.ItemStatus);
            this.txtThirdPartyID.Text = entity.ThirdPartyID;
            this.txtMemo.Text = entity.Memo;
            this.cbDisplayObsoleteFlag.Checked = string.Equals(entity.DisplayObsoleteFlag,"1");
            this.cbRetailSetPriceFlag.Checked = string.Equals(entity.RetailSetPriceFlag, "1");
            this.cbServesItemFlag.Checked = string.Equals(entity.ServesItemFlag,"1");
            // Each radio button is checked only for its own value. If ValuationFlag is anything
            // other than "0", "1" or "2", all three end up unchecked.
            this.rbValuationFlag0.Checked = string.Equals(entity.ValuationFlag,"0");
            this.rbValuationFlag1.Checked = string.Equals(entity.ValuationFlag, "1");
            this.rbValuationFlag2.Checked = string.Equals(entity.ValuationFlag, "2");
            this.cbGradeItemFlag.Checked = string.Equals( entity.GradeItemFlag, "1");

            // Every price uses the same rule: a value of zero or less shows as an empty box rather
            // than "0".
            this.txtPurchasePrice.Text = entity.PurchasePrice>0?BaseUtil.VarToStr(entity.PurchasePrice):"";
            this.txtRetailPrice.Text = entity.RetailPrice>0?BaseUtil.VarToStr(entity.RetailPrice):"";
            this.txtSalesPrice.Text = entity.SalesPrice>0?BaseUtil.VarToStr(entity.SalesPrice):"";
            this.txtDeliveryPrice.Text = entity.DeliveryPrice>0?BaseUtil.VarToStr(entity.DeliveryPrice):"";
            this.txtVipPrice.Text = entity.VipPrice>0?BaseUtil.VarToStr(entity.VipPrice):"";
            this.txtVipPrice2.Text = entity.VipPrice2>0 ? BaseUtil.VarToStr(entity.VipPrice2) : "";
            this.txtVipPrice3.Text = entity.VipPrice3 > 0 ? BaseUtil.VarToStr(entity.VipPrice3) : "";
            this.txtVipPrice4.Text = entity.VipPrice4 > 0 ? BaseUtil.VarToStr(entity.VipPrice4) : "";
            this.txtVipPrice5.Text = entity.VipPrice5 > 0 ? BaseUtil.VarToStr(entity.VipPrice5) : "";
            this.txtMinRetailPrice.Text = entity.MinRetailPrice>0 ? BaseUtil.VarToStr(entity.MinRetailPrice) : "";

            // The margin is skipped for branch properties "6" and "8", so txtRetailPriceRate keeps
            // whatever text it held. It is computed from the price boxes just filled, not from the
            // entity directly. For example, retail 10 and purchase 8 give (10 − 8) × 100 / 10 =
            // 20.
            if (!string.Equals(User.posBranchProperty, "6") && !string.Equals(User.posBranchProperty, "8"))
            {
                if (BaseUtil.VarToFloat(txtRetailPrice.Text) != 0)//如果零售价相等于0那么可能分母为0会导致异常
                {
                    this.txtRetailPriceRate.Text = BaseUtil.VarToStr(
                        BaseUtil.VarToFloat(
                        ((BaseUtil.VarToFloat(txtRetailPrice.Text) - BaseUtil.VarToFloat(txtPurchasePrice.Text)) * 100) / BaseUtil.VarToFloat(txtRetailPrice.Text), 2));//利润率
                }
            }
            this.txtPurchaseTaxRate.Text = BaseUtil.VarToStr(entity.PurchaseTaxRate);
            this.txtSalesTaxRate.Text = BaseUtil.VarToStr(entity.SalesTaxRate);
            this.txtShelfLife.Text =entity.ShelfLife>0 ? BaseUtil.VarToStr(entity.ShelfLife) : "";
            this.txtDisPreDays.Text = entity.DisPreDays>0 ? BaseUtil.VarToStr(entity.DisPreDays) : "";//临期预警
            this.cbIntegralFlag.Checked = string.Equals(entity.IntegralFlag,"1");
            this.cbPOSPresentFlag.Checked = string.Equals(entity.POSPresentFlag,"1");
            this.cbPOSDiscountFlag.Checked = string.Equals(entity.POSDiscountFlag,"1");
            this.cbPOSBargainingFlag.Checked = string.Equals(entity.POSBargainingFlag,"1");
            this.cbPOSSwapFlag.Checked = string.Equals(entity.POSSwapFlag,"1");
            this.cbAssistantCommissionFlag.SelectedValue = BaseUtil.VarToStr(entity.AssistantCommissionFlag);
            this.txtAssistantCommissionRate.Text = entity.AssistantCommissionRate>0 ? BaseUtil.VarToStr(entity.AssistantCommissionRate) : "";
            this.txtAssistantCommissionAmt.Text = entity.AssistantCommissionAmt>0 ? BaseUtil.VarToStr(entity.AssistantCommissionAmt) : "";
            this.txtIntegralScore.Text = entity.IntegralScore>0 ? BaseUtil.VarToStr(entity.IntegralScore) : "";
            this.txtPOSSwapDays.Text = entity.POSSwapDays > 0 ? BaseUtil.VarToStr(entity.POSSwapDays) : "";//换货天数
            
            this.txtOperName.Text = BaseUtil.EncodeKey(entity.OperId, entity.OperName);
            this.txtOperDate.Text = BaseUtil.VarToStr(entity.OperDate, "yyyy-MM-dd HH:mm:ss");
            this.txtApproveId.Text = BaseUtil.EncodeKey(entity.ApproveId, entity.ApproveName);
            // Only approval dates after 1900-01-01 are shown, so a record whose ApproveDate is
            // that early placeholder or older displays a blank approval time.
            this.txtApproveDate.Text = entity.ApproveDate > DateTime.Parse("1900-01-01") ? BaseUtil.VarToStr(entity.ApproveDate, "yyyy-MM-dd HH:mm:ss") : "";

            // Passes true unless the system setting "Base_Item_PriceAdjust" has the value "1"; a
            // missing or different value also passes true.
            ShowItemPriceAdjust(!string.Equals(BaseUtil.VarToStr(BufferList.GetSysSettingById("Base_Item_PriceAdjust").Value), "1"));
        }
        #region 全键盘
        /// <summary>
        /// 清空激活的textbox值
        /// </summary>     
        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clears whichever control currently has focus on this form, which is the text field
            // the on-screen keyboard is typing into.
            ControlExt.GetFocusedControl(this).Text = "";
        }
        /// <summary>
        /// 隐藏全键盘
        /// </summary>     
        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            fullBoardNum1.Visible = false;
        }
        /// <summary>
        /// 调用textbox的 KeyDown 事件 
        /// Enter
        /// </summary>     
        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            // The keyboard's Enter key does not send a key press; it calls KeyBoardEnter, which
            // advances the focused field itself.
            KeyBoardEnter();
        }
        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {
        }
        /// <summary>
        ///移动屏幕
        /// </summary>     
        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)//移动屏幕
        {
            // Each click moves the keyboard 100 pixels to the right and keeps its vertical
            // position.
            fullBoardNum1.Location = new Point(fullBoardNum1.Location.X + 100, fullBoardNum1.Location.Y);
        }

        #endregion
        /// <summary>
        /// 页面获取焦点的时候来实现全键盘输入汉字 
        /// </summary>       
        private void KeyBoardEnter()
        {
            // The direct cast requires the focused control to be a TextBox; under C# rules, any
            // other control type throws InvalidCastException here. Each custom field is matched
            // through its inner textBox, not through the field control itself.
            TextBox TEXT = (TextBox)ControlExt.GetFocusedControl(this);

            #region 当前单据

            // These are independent checks, not an else-if chain. TEXT does not change after
            // NextStep moves focus, and each field has its own inner box, so at most one branch
            // runs. Fields not listed here, such as unit, factor and rate boxes, get no action
            // from the keyboard's Enter.
            if (TEXT == txtItemId.textBox)
            {
                txtItemId.NextStep();
            }
            if (TEXT == txtBarcode.textBox)
            {
                txtBarcode.NextStep();
            }
            if (TEXT == txtItemName.textBox)
            {
                txtItemName.NextStep();
            }
            if (TEXT == txtMnemonicCode.textBox)
            {
                txtMnemonicCode.NextStep();
            }
            if (TEXT == txtSubName.textBox)
            {
                txtSubName.NextStep();
            }
            if (TEXT == txtSize.textBox)
            {
                txtSize.NextStep();
            }
            if (TEXT == txtProductPlace.textBox)
            {
                txtProductPlace.NextStep();
            }
            if (TEXT == txtThirdPartyID.textBox)
            {
                txtThirdPartyID.NextStep();
            }
            if (TEXT == txtMemo.textBox)
            {
                txtMemo.NextStep();
            }
           
            if (TEXT == txtPurchasePrice.textBox)
            {
                txtPurchasePrice.NextStep();
            }
            if (TEXT == txtRetailPrice.textBox)
            {
                txtRetailPrice.NextStep();
            }
            if (TEXT == txtSalesPrice.textBox)
            {
                txtSalesPrice.NextStep();
            }
            if (TEXT == txtDeliveryPrice.textBox)
            {
                txtDeliveryPrice.NextStep();
            }
            if (TEXT == txtVipPrice.textBox)
            {
                txtVipPrice.NextStep();
            }
            if (TEXT == txtVipPrice2.textBox)
            {
                txtVipPrice2.NextStep();
            }
            if (TEXT == txtVipPrice3.textBox)
            {
                txtVipPrice3.NextStep();
            }
            if (TEXT == txtVipPrice4.textBox)
            {
                txtVipPrice4.NextStep();
            }
            if (TEXT == txtVipPrice5.textBox)
            {
                txtVipPrice5.NextStep();
            }
            if (TEXT == txtMinRetailPrice.textBox)
            {
                txtMinRetailPrice.NextStep();
            }
            #endregion
        }
        /// <summary>
        /// 显示全键盘 在等于焦点显示
        /// </summary>       
        private void Enter_ShowFullKeyBoard(object sender, EventArgs e)
        {
            // Nothing is shown unless the keyboard's full-board mode is switched on.
            if (fullBoardNum1.IsShowFullBoardNum)//是否开启全键盘,true开启全键盘
            {
                // Only TextBoxFall senders position the keyboard; a sender of any other type is
                // ignored.
                TextBoxFall txt = sender as TextBoxFall;
                if (txt != null)
                {
                    int H = txt.Height;//textBox高度
                    // Y is measured from the form through getClientTop, but X is the field's Left
                    // inside its immediate parent only. Fields far to the right (X over 550) move
                    // the keyboard 100 pixels left. Fields low on the form (Y over 350) place it
                    // above the field. For example, a top of 400 gives Y = 370, and with a
                    // keyboard height of 250 the final Y is 370 − 250 − 30 = 90.
                    int Y = this.getClientTop(txt) - 30;//textBox顶部纵坐标
                    int X = txt.Left;//textBox左边横坐标

                    if (X > 550)
                        X -= 100;

                    if (Y > 350)
                        Y = Y - fullBoardNum1.Height - 30;//全键盘垂直位置

                    // The computed X is used only when ShowType is "1"; any other ShowType puts
                    // the keyboard at a fixed X of 230.
                    fullBoardNum1.Location = new Point(fullBoardNum1.ShowType == "1" ? X : 230, Y);
                    fullBoardNum1.Visible = true;
                }
            }
        }
        /// <summary>
        /// 获取控件的实际纵坐标
        /// </summary>
        /// <param name="c">指定控件</param>
        /// <returns></returns>
        private int getClientTop(Control c)
        {
            // Adds the Top of the control and of each ancestor, stopping once the parent is this
            // form, so the form's own Top is left out. The control must sit inside a
            // Sheet_NewItemApply. Otherwise Parent eventually becomes null, the type test fails,
            // and reading its Top throws NullReferenceException.
            int iTop = c.Top;
            int i = iTop;
            while (!(c.Parent is Sheet_NewItemApply))//直到父类为当前页面才停止
            {
                i += c.Parent.Top;
                c = c.Parent;
            }
            return i;
        }
        /// <summary>
        /// 隐藏全键盘
        /// </summary>       
        private void Leave_HideFullKeyBoard(object sender, EventArgs e)
        {
            // Hides the keyboard whenever a field loses focus, so it only stays visible while a
            // field that shows it has focus.
            fullBoardNum1.Visible = false;
        }
         
        #region 键盘事件
        /// <summary>
        /// Handles key-down and system key-down messages only. keyData includes modifier bits, so
        /// each case matches the bare key only; for example, Shift+F8 does not save. The base call
        /// always runs afterwards, so normal key processing still happens for keys acted on here.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                // The KeyEventArgs is built only to split keyData into Modifiers and KeyCode for
                // the Ctrl+D check below.
                KeyEventArgs e = new KeyEventArgs(keyData);
                switch (keyData)
                {
                    case Keys.Escape:
                        // Escape closes the form through the same handler as the close button; the
                        // handler does not use its null arguments.
                        btnClose_Click(null, null);
                        break;
                    case Keys.F2:
                        break;
                    case Keys.F5:
                        break;
                    case Keys.F8:
                        //F8 确定
                        if (btnSave.Enabled)
                        {
                            btnSave_Click(null, null);
                        }
                        break;
                    case Keys.F7:
                        //F7新建单据
                        if (btnInsert.Enabled)
                        {
                            // F7 resets the form through InitPage only while the insert button is
                            // enabled. It does not go through a button click handler.
                            InitPage();
                        }
                        break;
                    case Keys.F10:
                        //F10历史单据
                        btnHistorySheets_Click(null, null);
                        break;
                    case Keys.Enter:
                        // Enter anywhere on the form saves while saving is allowed, the same as
                        // F8.
                        if (btnSave.Enabled)
                        {
                            btnSave_Click(null, null);
                        }
                        break;
                    case Keys.F3:
                        break;
                    case Keys.F4:
                        break;
                    case Keys.F6:
                        break;
                    case Keys.F9:
                        break; 
                }
                // Modifiers must be exactly Control, so Ctrl+Shift+D does not delete. Deletion
                // also requires the delete button to be enabled, which LoadPage turns off for
                // approved records.
                if (e.Modifiers == Keys.Control && e.KeyCode == Keys.D)
                {
                    if (btnDelete.Enabled)
                        btnDelete_Click(null, null);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
        #region 按钮事件
        /// <summary>
        /// 退出页面
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // The exit is logged after the form is closed.
            this.Close();
            Share.Log("退出业务单据新品申请", true);
        }
        /// <summary>
        /// 选择计量单位
        /// </summary>
        private void btnSelectUnitId_Click(object sender, EventArgs e)
        {
            // Only the base unit picker touches the conversion factors. Each empty factor defaults
            // to 1, while factors that already hold a value are kept. Cancelling the dialog
            // changes nothing.
            SelectUnit frm = new SelectUnit();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.txtUnitId.Text = frm._UnitIdAndName;
                if (BaseUtil.IsEmpty(this.txtPurchaseUnitFactor.Value))
                {
                    this.txtPurchaseUnitFactor.Value = 1;
                }
                if (BaseUtil.IsEmpty(this.txtSalesUnitFactor.Value))
                {
                    this.txtSalesUnitFactor.Value = 1;
                }
                if (BaseUtil.IsEmpty(this.txtDeliveryUnitFactor.Value))
                {
                    this.txtDeliveryUnitFactor.Value = 1;
                }
            }
        }
        /// <summary>
        /// 选择采购单位计量单位
        /// </summary>
        private void btnSelectPurchaseUnit_Click(object sender, EventArgs e)
        {
            SelectUnit frm = new SelectUnit();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.txtPurchaseUnit.Text = frm._UnitIdAndName;
            }
        }
        /// <summary>
        /// 选择零售单位计量单位
        /// </summary>
        private void btnSelectSalesUnit_Click(object sender, EventArgs e)
        {
            SelectUnit frm = new SelectUnit();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.txtSalesUnit.Text = frm._UnitIdAndName;
            }
        }
        /// <summary>
        /// 选择配送单位
        /// </summary>
        private void btnSelectDeliveryUnit_Click(object sender, EventArgs e)
        {
            SelectUnit frm = new SelectUnit();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.txtDeliveryUnit.Text = frm._UnitIdAndName;
            }
        }
        /// <summary>
        /// 商品类别
        /// </summary>
        private void btnSelectItemClsId_Click(object sender, EventArgs e)
        {
            SelectItemCls select = new SelectItemCls();
            if (select.ShowDialog() == DialogResult.OK)
            {
                this.txtItemClsId.Text = select._ItemClsIdAndName;
            }
        }
        /// <summary>
        /// 商品品牌
        /// </summary>
        private void btnSelectItemBrandId_Click(object sender, EventArgs e)
        {
            SelectItemBrand select = new SelectItemBrand();
            if (select.ShowDialog() == DialogResult.OK)
            {
                this.txtItemBrandId.Text = select._IteBrandIdAndName;
            }
        }
        /// <summary>
        /// 供应商
        /// </summary>
        private void btnSelectSupplierId_Click(object sender, EventArgs e)
        {
            // On OK the supplier box gets the encoded id and name. When the dialog also returns
            // _OtherInfo, it is written as the sell way, and its decoded key decides the rest. "B"
            // makes pool rate and stock flag editable and unchecks the stock flag. Any other key
            // disables both and checks the stock flag. Pool rate is cleared in either case. An
            // empty _OtherInfo leaves the sell way and these controls unchanged.
            SelectDCBranch frm = new SelectDCBranch("NIA");
            DialogResult dgr = frm.ShowDialog();
            if (dgr == DialogResult.OK)
            {
                this.txtSupplierId.Text = frm._BranchIdAndName;
                if (!BaseUtil.IsEmpty(frm._OtherInfo))
                {
                    txtSellWay.Text = frm._OtherInfo;
                    txtPoolRate.Enabled = string.Equals(BaseUtil.DecodeKeyAsStr(frm._OtherInfo), "B");//记忆区
                    cbStockFlag.Enabled = string.Equals(BaseUtil.DecodeKeyAsStr(frm._OtherInfo), "B");//现金流
                    cbStockFlag.Checked = !string.Equals(BaseUtil.DecodeKeyAsStr(frm._OtherInfo), "B");//非配送在体现现金流              
                    txtPoolRate.Text = string.Empty;
                }
            }
        }
        /// <summary>
        /// 其他联营提成方式
        /// </summary>
        private void cbAssistantCommissionFlag_SelectedValueChanged(object sender, EventArgs e)
        {
            // Any change of commission type clears both the rate and the amount, so a value
            // entered under the old type is never kept. Type "1" allows only the amount to be
            // edited; every other value allows only the rate. If this handler is attached to the
            // combo box, LoadPage's order matters: it sets the combo value before filling both
            // boxes, so the loaded rate and amount are not wiped.
            this.txtAssistantCommissionAmt.Text = this.txtAssistantCommissionRate.Text = string.Empty;
            if (string.Equals("1", this.cbAssistantCommissionFlag.SelectedValue))
            {
                this.txtAssistantCommissionAmt.Enabled = true;
                this.txtAssistantCommissionRate.Enabled = false;
            }
            else
            {
                this.txtAssistantCommissionAmt.Enabled = false;
                this.txtAssistantCommissionRate.Enabled = true;
            }
        }
        /// <summary>
        /// 名称不为空时助记码，简称 自动填入
        /// </summary>
        private void txtItemName_Leave(object sender, EventArgs e)
        {
            // Leaving the name box with non-empty text overwrites the mnemonic code and the short
            // name, even if they were typed by hand. The mnemonic code is the spelling from
            // ChineseConvertor cut to its first 10 characters. The short name is the trimmed name
            // cut to 20 characters. An empty name leaves both boxes as they were.
            string _CfgValue = BaseUtil.VarToStr(this.txtItemName.Text);
            if (!BaseUtil.IsEmpty(_CfgValue))
            {
                string mnemonicCode = ChineseConvertor.GetChineseSpell(BaseUtil.VarToStr(_CfgValue));
                this.txtMnemonicCode.Text = mnemonicCode.Length > 10 ? mnemonicCode.Substring(0, 10) : mnemonicCode;//如果助记码大于10位则截取
                string subName = BaseUtil.VarToStr(_CfgValue).Trim();
                this.txtSubName.Text = subName.Length > 20 ? subName.Substring(0, 20) : subName;//如果简称大于20位则截取
            }
        }
        /// <summary>
        /// 服务商品的时候是否现金流为否
        /// </summary>       
        private void cbServesItemFlag_CheckedChanged(object sender, EventArgs e)
        {
            // While the stock flag is editable, it always takes the opposite of the service-item
            // flag. When it is disabled, for example for sell ways other than "B", it is left
            // unchanged.
            if (cbStockFlag.Enabled)
                cbStockFlag.Checked = !cbServesItemFlag.Checked;
        }
        /// <summary>
        /// 保存单据
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Nothing is sent if validation fails. While offline only a message is shown. On
            // success the form is reset through InitPage. On failure the server's message is
            // shown, or a generic one if the server sent none. Any exception, including one from
            // building the entity, is logged and its message shown.
            try
            {
                if (ValidateControlInfo())
                {
                    if (MainMenuForm.isInternet)//断网不允许保存。
                    {
                        MsgBoolResponse result = new ClientApi().SaveNewItemApplyEntity(this.GetEntity());
                        if (result.Result)
                        { 
                            MessageHelper.ShowInfo("保存成功");
                            InitPage();//初始化界面
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(result.Msg))
                            {
                                MessageHelper.ShowInfo(result.Msg);
                            }
                            else
                            {
                                MessageHelper.ShowInfo("保存失败");
                            }
                        }
                    }
                    else
                    {
                        MessageHelper.ShowInfo("断网状态不允许保存新品申请，请检查网络。");
                    }
                }
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("Sheet_NewItemApply", "btnSave_Click", "", "保存新品申请出现异常", ex);
                MessageHelper.ShowInfo(ex.Message);
            }
        }
        /// <summary>
        /// 通过保质天数，智能判断临期预警。
        /// </summary>      
        private void txtShelfLife_Leave(object sender, EventArgs e)
        {
            // A blank shelf life leaves the warning days unchanged. Text with anything but digits
            // only shows a message. Otherwise the warning days are overwritten, even if typed by
            // hand: 0 gives 0, 1–90 gives 5, 91–180 gives 30, 181–360 gives 90, 361–720 gives 150,
            // and above 720 gives 240. For example, 200 days gives 90.
            if (!BaseUtil.IsEmpty(this.txtShelfLife.Text))
            {
                Regex regex = new Regex("^[0-9]*$");
                if (!regex.IsMatch(BaseUtil.VarToStr(this.txtShelfLife.Text)))
                {
                    MessageHelper.ShowInfo("保质天数只能输入数字");
                }
                else
                {
                    int ShelfLife = BaseUtil.VarToInt(this.txtShelfLife.Text);
                    // Because the regex admits only digits, this branch is reached only for a
                    // parsed value of 0.
                    if (ShelfLife <= 0)
                    {
                        this.txtDisPreDays.Text = "0";
                    }
                    else if (ShelfLife <= 90)
                    {
                        this.txtDisPreDays.Text = "5";
                    }
                    else if (ShelfLife > 90 && ShelfLife <= 180)
                    {
                        this.txtDisPreDays.Text = "30";
                    }
                    else if (ShelfLife > 180 && ShelfLife <= 360)
                    {
                        this.txtDisPreDays.Text = "90";
                    }
                    else if (ShelfLife > 360 && ShelfLife <= 720)
                    {
                        this.txtDisPreDays.Text = "150";
                    }
                    else
                    {
                        this.txtDisPreDays.Text = "240";
                    }
                }
            }
        }
        #endregion
    }
}
