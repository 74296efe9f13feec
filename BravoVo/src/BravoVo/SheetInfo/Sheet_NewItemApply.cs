/*
 * Runs the new-item application form. On load it checks the user's add and modify rights, then
 * locks some price fields for certain branch types. It fills the pick-up type, item status and
 * commission mode lists, and wires the on-screen keyboard and the field-to-field focus chain. It
 * ends by calling InitPage, which resets the form to a blank new sheet. InitPage resets
 * isNewEntity, flowId and oldValuationFlag together with the controls, and it must run after the
 * combo boxes are bound because it sets cbPickUpType.SelectedValue.
 */
using Quanerel.Core;
using DorraVik;
using BravoVo.App_Code;
using BravoVo.UserControls;
using BravoVo.UserControls.TextBox;
using System;
using System.Data;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 描述:新品申请单Info    
    /// </summary>
    public partial class Sheet_NewItemApply : BravoVo.FuctionForm.Pageborder
    {
        /// <summary>
        /// 创建窗体边框
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                // The base parameters are read first and the extra bits are OR-ed in, so the
                // styles the base class sets are kept rather than replaced.
                CreateParams cp = base.CreateParams;
                // 0x2000000 is the standard Win32 extended style WS_EX_COMPOSITED, added for every
                // instance; it makes Windows paint the form and its children double-buffered,
                // bottom to top, to reduce flicker.
                cp.ExStyle |= 0x2000000;
                // The second bit is added only when IsXpOr2003 is exactly the lowercase string
                // "true"; "True" or any other value leaves it off.
                if (_SysSetting.IsXpOr2003 == "true") cp.ExStyle |= 0x00080000; //当WS_EX_COMPOSITED样式用于顶级窗口时使图片背景是透明的，对XP、2003有效
                return cp;
            }
        }

        /// <summary>
        /// 是否新记录
        /// </summary>
        private bool isNewEntity = true;
        /// <summary>
        /// 单的编号
        /// </summary>
        private string flowId = string.Empty;

        /// <summary>
        /// 旧的库存方式
        /// </summary>
        private string oldValuationFlag = "0";

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 初始化
        /// </summary>
        public Sheet_NewItemApply()
        {
            // InitializeComponent must come first because it creates fullBoardNum1; subscribing to
            // its events before that would dereference a null field.
            InitializeComponent();
            // Clears the background flag on _SysSetting while the form is being built, before Load
            // runs.
            _SysSetting.IsEnableBackGround = false;
            // Each of the keyboard's five click events (clear, close, enter, number, letter) gets
            // its own handler here, once per form instance, rather than in Load.
            this.fullBoardNum1.eleClearClick += new EventHandler(fullBoardNum1_eleClearClick);
            this.fullBoardNum1.elecloseClick += new EventHandler(fullBoardNum1_elecloseClick);
            this.fullBoardNum1.eleenterClick += new EventHandler(fullBoardNum1_eleenterClick);
            this.fullBoardNum1.eleNumClick += new EventHandler(fullBoardNum1_eleNumClick);
            this.fullBoardNum1.eleEnClick += new EventHandler(fullBoardNum1_eleEnClick);
        }             
           
       
        /// <summary>
        /// 窗体加载
        /// </summary>
        private void Sheet_NewItemApply_Load(object sender, EventArgs e)
        {
            Share.Log("进入新品申请单Info_Load", true);

            // GetPower below reads the rights for the current SysFuncId, so the id has to be set
            // before the check; since it is set just above, only MainMenuForm.isInternet decides
            // whether the check runs.
            SheetAgent.SysFuncId = "0136";
            this.btnHistorySheets.Visible = true;

            this.btnSave.Visible = true;
            this.btnInsert.Visible = true;
            if (!string.IsNullOrEmpty(SheetAgent.SysFuncId) && BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                //检查权限
                bool Addright = false, Findright = false, Modifyright = false, Deleteright = false, Debitright = false;
                // Arguments go by position in the order Modify, Find, Delete, Debit, Add, which is
                // not the order they are declared in; swapping two would enable the wrong button.
                SheetAgent.GetPower(ref Modifyright, ref Findright, ref Deleteright, ref Debitright, ref Addright);

                this.btnSave.Enabled = Modifyright;
                this.btnInsert.Enabled = Addright;
                // Without the add right the form closes and the return skips the rest of Load,
                // including InitPage and every list binding. When isInternet is false, no check is
                // made and both buttons keep their designer Enabled state.
                if (!Addright)
                {
                    MessageHelper.ShowInfo("您没有做新品申请的权限。");
                    this.Close();
                    return;
                }
            }


            // For branch properties "6" and "8", the purchase price, retail price rate, delivery
            // price and stock flag are locked and the stock flag is forced on. The supplier picker
            // is hidden, the supplier box is widened to 157 in its place, and label20 is blanked.
            // object.Equals compares values, so a posBranchProperty that is not a string never
            // matches.
            if (object.Equals(User.posBranchProperty, "6") || object.Equals(User.posBranchProperty, "8")) //6超市 7连锁4S 8餐饮 
            {
                this.txtPurchasePrice.Enabled = this.txtRetailPriceRate.Enabled = this.txtDeliveryPrice.Enabled = this.cbStockFlag.Enabled = false;
                this.cbStockFlag.Checked = true;
                this.btnSelectSupplierId.Visible = false; this.txtSupplierId.Width = 157; this.label20.Text = "";
            }

            this.txtItemId.Focus();

            // The keyboard shows only when its own IsShowFullBoardNum is true, and the Enter/Leave
            // pairs below are attached only in that case, so each listed text box shows the
            // keyboard on focus and hides it when focus leaves.
            this.fullBoardNum1.Visible = this.fullBoardNum1.IsShowFullBoardNum;
            if (fullBoardNum1.IsShowFullBoardNum)
            {
                this.txtItemId.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtItemId.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtBarcode.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtBarcode.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtItemName.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtItemName.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtSize.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtSize.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtMnemonicCode.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtMnemonicCode.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtSubName.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtSubName.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtSize.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtSize.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtProductPlace.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtProductPlace.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtThirdPartyID.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtThirdPartyID.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtMemo.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtMemo.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtPurchasePrice.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtPurchasePrice.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtRetailPrice.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtRetailPrice.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtSalesPrice.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtSalesPrice.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtDeliveryPrice.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtDeliveryPrice.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtVipPrice.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtVipPrice.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtVipPrice2.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtVipPrice2.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtVipPrice3.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtVipPrice3.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtVipPrice4.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtVipPrice4.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtVipPrice5.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtVipPrice5.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtMinRetailPrice.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtMinRetailPrice.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtPurchaseTaxRate.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtPurchaseTaxRate.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtSalesTaxRate.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtSalesTaxRate.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtShelfLife.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtShelfLife.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtDisPreDays.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtDisPreDays.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtAssistantCommissionRate.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtAssistantCommissionRate.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtAssistantCommissionAmt.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtAssistantCommissionAmt.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtIntegralScore.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtIntegralScore.Leave += new EventHandler(Leave_HideFullKeyBoard);

                this.txtPOSSwapDays.Enter += new EventHandler(Enter_ShowFullKeyBoard);
                this.txtPOSSwapDays.Leave += new EventHandler(Leave_HideFullKeyBoard);
            }

            // A null or empty result from ItemBLL leaves the matching combo box unbound instead of
            // binding it to an empty table.
            ItemBLL iBll = new DorraVik.ItemBLL();
            //选货方式
            DataTable pickUpType = iBll.GetPickUpTypeList("'1','2'");
            if (pickUpType != null && pickUpType.Rows.Count > 0)
            {
                // ValueMember and DisplayMember are set before DataSource so the combo binds with
                // the right columns at once rather than first showing each row's default text.
                this.cbPickUpType.ValueMember = "PickUpType";
                this.cbPickUpType.DisplayMember = "Name";
                this.cbPickUpType.DataSource = pickUpType;
            }
            //状态
            DataTable itemState = iBll.GetDictTableList("ItemState");
            if (itemState != null && itemState.Rows.Count > 0)
            {
                // Rows of the ItemState dictionary are keyed by OptionId and shown by OptionName.
                this.cbItemStatus.ValueMember = "OptionId";
                this.cbItemStatus.DisplayMember = "OptionName";
                this.cbItemStatus.DataSource = itemState;
            }
            //佣金方式
            DataTable dtAssistantanCommissionFlag = new DataTable();
            // The commission mode list is built in memory: value "1" shows as amount (金额) and "0"
            // as rate (比例). Columns added without a type hold strings, so SelectedValue yields "1"
            // or "0".
            dtAssistantanCommissionFlag.Columns.Add("Id");
            dtAssistantanCommissionFlag.Columns.Add("Name");
            dtAssistantanCommissionFlag.Rows.Add("1", "金额");
            dtAssistantanCommissionFlag.Rows.Add("0", "比例");

            this.cbAssistantCommissionFlag.ValueMember = "Id";
            this.cbAssistantCommissionFlag.DisplayMember = "Name";
            this.cbAssistantCommissionFlag.DataSource = dtAssistantanCommissionFlag;


            // Item ids are typed by hand only when Base_Item_AutoId is exactly the string "0"; any
            // other value, such as "1", disables txtItemId. A Value that is not a string also
            // fails object.Equals and disables it.
            if (!object.Equals(BufferList.GetSysSettingById("Base_Item_AutoId").Value, "0"))
            {
                this.txtItemId.Enabled = false;
            }

            // The frame's close click runs the same handler as the close button.
            this.eleClickClose += new EventHandler(btnClose_Click);
            // Each NextStep delegate moves focus on, giving the order barcode, name, mnemonic
            // code, sub name, size, origin, third-party id, memo, purchase, retail, sales and
            // delivery prices, VIP prices 1 to 5, then minimum retail price. The last step hides
            // the on-screen keyboard instead of moving focus.
            this.txtBarcode.NextStep = () => { txtItemName.Focus(); };
            this.txtItemName.NextStep = () => { txtMnemonicCode.Focus(); };
            this.txtMnemonicCode.NextStep = () => { txtSubName.Focus(); };
            this.txtSubName.NextStep = () => { txtSize.Focus(); };
            this.txtSize.NextStep = () => { txtProductPlace.Focus(); };
            this.txtProductPlace.NextStep = () => { txtThirdPartyID.Focus(); };
            this.txtThirdPartyID.NextStep = () => { txtMemo.Focus(); };
            this.txtMemo.NextStep = () => { txtPurchasePrice.Focus(); };
            this.txtPurchasePrice.NextStep = () => { txtRetailPrice.Focus(); };
            this.txtRetailPrice.NextStep = () => { txtSalesPrice.Focus(); };
            this.txtSalesPrice.NextStep = () => { txtDeliveryPrice.Focus(); };
            this.txtDeliveryPrice.NextStep = () => { txtVipPrice.Focus(); };
            this.txtVipPrice.NextStep = () => { txtVipPrice2.Focus(); };
            this.txtVipPrice2.NextStep = () => { txtVipPrice3.Focus(); };
            this.txtVipPrice3.NextStep = () => { txtVipPrice4.Focus(); };
            this.txtVipPrice4.NextStep = () => { txtVipPrice5.Focus(); };
            this.txtVipPrice5.NextStep = () => { txtMinRetailPrice.Focus(); };
            this.txtMinRetailPrice.NextStep = () => { fullBoardNum1.Visible = false; };
            // For branches 6 and 8, two links are replaced so the chain skips the fields locked
            // earlier: memo now goes straight to retail price, skipping purchase price, and sales
            // price goes to VIP price, skipping delivery price. These must come after the defaults
            // above to override them.
            if (object.Equals(User.posBranchProperty, "6") || object.Equals(User.posBranchProperty, "8")) //6超市，选择‘详细信息－>核价页’
            {
                this.txtMemo.NextStep = () => { txtRetailPrice.Focus(); };
                this.txtSalesPrice.NextStep = () => { txtVipPrice.Focus(); };
            }
            // InitPage runs last, after the combo boxes are bound, because it assigns
            // cbPickUpType.SelectedValue, which is matched against the bound ValueMember column.
            InitPage();
        }
        /// <summary>
        /// 页面初始化
        /// </summary>
        private void InitPage()
        {
            // Resetting these makes the next save a new record with no sheet number and valuation
            // flag "0", which matches rbValuationFlag0 being checked at the end of this method.
            flowId = "";
            isNewEntity = true;
            oldValuationFlag = "0";

            // Delete and Save are turned on again for the blank sheet.
            btnDelete.Enabled = btnSave.Enabled = true;

            ShowItemPriceAdjust(true);

            // Controls lists only direct children, so a text box nested inside a panel within a
            // group box keeps its text. In groupBox1, check boxes are cleared.
            foreach (Control item in this.groupBox1.Controls)
            {
                if (item is BravoVo.UserControls.TextBox.TextBoxFall)
                {
                    (item as BravoVo.UserControls.TextBox.TextBoxFall).Text = String.Empty;
                }
                else if (item is CheckBox)
                {
                    (item as CheckBox).Checked = false;
                }
            }
            // In groupBox2 only TextBoxFall text is emptied; any check boxes here keep their
            // state.
            foreach (Control item in this.groupBox2.Controls)
            {
                if (item is BravoVo.UserControls.TextBox.TextBoxFall)
                {
                    (item as BravoVo.UserControls.TextBox.TextBoxFall).Text = String.Empty;
                }
            }
            foreach (Control item in this.groupBox3.Controls)
            {
                if (item is BravoVo.UserControls.TextBox.TextBoxFall)
                {
                    (item as BravoVo.UserControls.TextBox.TextBoxFall).Text = String.Empty;
                }
            }
            // Unlike groupBox1, check boxes in groupBox4 are set checked, so that group's flags
            // start switched on for a new item.
            foreach (Control item in this.groupBox4.Controls)
            {
                if (item is BravoVo.UserControls.TextBox.TextBoxFall)
                {
                    (item as BravoVo.UserControls.TextBox.TextBoxFall).Text = String.Empty;
                }
                else if (item is CheckBox)
                {
                    (item as CheckBox).Checked = true;
                }
            }
            // In groupBox5 only TextBoxFall text is cleared.
            foreach (Control item in this.groupBox5.Controls)
            {
                if (item is BravoVo.UserControls.TextBox.TextBoxFall)
                {
                    (item as BravoVo.UserControls.TextBox.TextBoxFall).Text = String.Empty;
                }
            }

            // The default pick-up type comes from type '2': when exactly one such row exists, its
            // PickUpType is selected. For example, one row gives that row's value, while zero or
            // two rows fall back to the value "0".
            DataTable teable =new DorraVik.ItemBLL().GetPickUpTypeList("'2'");
            if (teable!=null&&teable.Rows.Count==1)
            {
                this.cbPickUpType.SelectedValue = BaseUtil.VarToStr(teable.Rows[0]["PickUpType"]);
            }
            else
            {
                this.cbPickUpType.SelectedValue="0";
            }
            //如果是启用商品中的品牌，选择所有品牌
            var isbrand = BufferList.GetSysSettingById("ItemInfoConsent_Brand");
            if (isbrand!=null&&BaseUtil.VarToStr(isbrand.Value).Equals("1"))
            {
                var itbr = new ItemBrandBLL();
                var otemp = itbr.GetItemBrand("00","");
                if (otemp!=null&&otemp.Rows.Count>0)
                {
                    this.txtItemBrandId.Text = BaseUtil.EncodeKey( BaseUtil.VarToStr(otemp.Rows[0]["Id"]), BaseUtil.VarToStr(otemp.Rows[0]["Name"]));
                }
            }



            // Set after the loops so that no check box reset above can leave stock tracking off.
            this.cbStockFlag.Checked = true;
            // The NumericUpDown factors are reset here because the loops only touch TextBoxFall
            // and CheckBox controls; each starts at 1.
            this.txtSalesUnitFactor.Value = this.txtDeliveryUnitFactor.Value = this.txtPurchaseUnitFactor.Value =
            1;
            // Checking option 0 keeps the UI in line with oldValuationFlag "0" set at the top of
            // this method.
            this.rbValuationFlag0.Checked = true;
            // Both tax rates are prefilled from system settings after the loops, since those would
            // otherwise blank them; VarToStr turns each setting value into the box text.
            txtPurchaseTaxRate.Text = BaseUtil.VarToStr(BravoVo.App_Code.BufferList.GetSysSettingById("Base_Item_Purchase_TaxRate").Value);
            txtSalesTaxRate.Text = BaseUtil.VarToStr(BravoVo.App_Code.BufferList.GetSysSettingById("Base_Item_Sales_TaxRate").Value);
        }

        /// <summary>
        /// The designer-created controls follow. Load and InitPage reach them by these names, so
        /// renaming one means changing both the designer code and the code above.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tlpBtn;
        /// <summary>
        /// Re-enabled by InitPage on every reset.
        /// </summary>
        private BravoVo.UserControls.UButton btnDelete;
        private BravoVo.UserControls.UButton btnInsert;
        /// <summary>
        /// Enabled from the modify right in Load when the permission check runs, and set enabled
        /// again by InitPage.
        /// </summary>
        private BravoVo.UserControls.UButton btnSave;
        private BravoVo.UserControls.UButton btnHistorySheets;
        private System.Windows.Forms.Label label47;
        private BravoVo.MainMenu.STextBox sTextBox1;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// The on-screen keyboard. Its visibility follows its own IsShowFullBoardNum, and the focus
        /// chain hides it after the minimum retail price.
        /// </summary>
        private BravoVo.UserControls.UFullBoardNumNew fullBoardNum1;
        /// <summary>
        /// The valuation radio buttons. InitPage always checks rbValuationFlag0, the state that
        /// oldValuationFlag "0" stands for.
        /// </summary>
        private System.Windows.Forms.RadioButton rbValuationFlag2;
        private System.Windows.Forms.RadioButton rbValuationFlag1;
        private System.Windows.Forms.RadioButton rbValuationFlag0;
        /// <summary>
        /// Bound in Load to the ItemState dictionary, only when that table has rows.
        /// </summary>
        private System.Windows.Forms.ComboBox cbItemStatus;
        private BravoVo.UserControls.UButton btnSelectPurchaseUnit;
        private BravoVo.UserControls.UButton btnSelectSalesUnit;
        private BravoVo.UserControls.UButton btnSelectDeliveryUnit;
        private BravoVo.UserControls.UButton btnSelectSupplierId;
        private BravoVo.UserControls.UButton btnSelectItemBrandId;
        private BravoVo.UserControls.UButton btnSelectUnitId;
        /// <summary>
        /// Bound in Load to pick-up types '1' and '2'; InitPage then selects the single type '2'
        /// row or the value "0".
        /// </summary>
        private System.Windows.Forms.ComboBox cbPickUpType;
        private System.Windows.Forms.CheckBox cbServesItemFlag;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.CheckBox cbRetailSetPriceFlag;
        private System.Windows.Forms.CheckBox cbDisplayObsoleteFlag;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label38;
        private BravoVo.UserControls.TextBox.TextBoxFall txtMemo;
        private BravoVo.UserControls.TextBox.TextBoxFall txtThirdPartyID;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private BravoVo.UserControls.TextBox.TextBoxFall txtDeliveryUnit;
        private BravoVo.UserControls.TextBox.TextBoxFall txtSalesUnit;
        private System.Windows.Forms.Label label27;
        private BravoVo.UserControls.TextBox.TextBoxFall txtPurchaseUnit;
        /// <summary>
        /// Its text is blanked for branches 6 and 8 when the supplier picker is hidden.
        /// </summary>
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private BravoVo.UserControls.TextBox.TextBoxFall txtPoolRate;
        private BravoVo.UserControls.TextBox.TextBoxFall txtSellWay;
        private System.Windows.Forms.Label label23;
        /// <summary>
        /// Widened to 157 for branches 6 and 8 to fill the space of the hidden picker button.
        /// </summary>
        private BravoVo.UserControls.TextBox.TextBoxFall txtSupplierId;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        /// <summary>
        /// Can hold an EncodeKey value combining brand Id and Name, set by InitPage when the brand
        /// setting is on.
        /// </summary>
        private BravoVo.UserControls.TextBox.TextBoxFall txtItemBrandId;
        private BravoVo.UserControls.TextBox.TextBoxFall txtItemClsId;
        private System.Windows.Forms.Label label15;
        private BravoVo.UserControls.TextBox.TextBoxFall txtUnitId;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private BravoVo.UserControls.TextBox.TextBoxFall txtItemName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label1;
        private BravoVo.UserControls.TextBox.TextBoxFall txtProductPlace;
        private BravoVo.UserControls.TextBox.TextBoxFall txtMnemonicCode;
        private BravoVo.UserControls.TextBox.TextBoxFall txtSize;
        private BravoVo.UserControls.TextBox.TextBoxFall txtBarcode;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label11;
        private BravoVo.UserControls.TextBox.TextBoxFall txtSubName;
        /// <summary>
        /// Disabled in Load unless Base_Item_AutoId is "0".
        /// </summary>
        private BravoVo.UserControls.TextBox.TextBoxFall txtItemId;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Label label60;
        private BravoVo.UserControls.TextBox.TextBoxFall txtVipPrice;
        private BravoVo.UserControls.TextBox.TextBoxFall txtDeliveryPrice;
        private System.Windows.Forms.Label label61;
        private BravoVo.UserControls.TextBox.TextBoxFall txtSalesPrice;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label55;
        /// <summary>
        /// Locked for branches 6 and 8, together with the purchase and delivery prices.
        /// </summary>
        private BravoVo.UserControls.TextBox.TextBoxFall txtRetailPriceRate;
        private BravoVo.UserControls.TextBox.TextBoxFall txtRetailPrice;
        private System.Windows.Forms.Label label58;
        private BravoVo.UserControls.TextBox.TextBoxFall txtPurchasePrice;
        private System.Windows.Forms.Label label65;
        private BravoVo.UserControls.TextBox.TextBoxFall txtMinRetailPrice;
        private System.Windows.Forms.Label label66;
        private BravoVo.UserControls.TextBox.TextBoxFall txtVipPrice5;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label label63;
        private BravoVo.UserControls.TextBox.TextBoxFall txtVipPrice4;
        private BravoVo.UserControls.TextBox.TextBoxFall txtVipPrice3;
        private System.Windows.Forms.Label label64;
        private BravoVo.UserControls.TextBox.TextBoxFall txtVipPrice2;
        private System.Windows.Forms.Label label67;
        /// <summary>
        /// Checked by InitPage on every reset, and also locked for branches 6 and 8.
        /// </summary>
        private System.Windows.Forms.CheckBox cbStockFlag;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.Label label69;
        /// <summary>
        /// The three unit factors are reset to 1 by InitPage because the text-box loops do not
        /// reach NumericUpDown controls.
        /// </summary>
        private System.Windows.Forms.NumericUpDown txtPurchaseUnitFactor;
        private System.Windows.Forms.NumericUpDown txtDeliveryUnitFactor;
        private System.Windows.Forms.NumericUpDown txtSalesUnitFactor;
        private System.Windows.Forms.Label label70;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label87;
        private BravoVo.UserControls.TextBox.TextBoxFall txtApproveDate;
        private System.Windows.Forms.Label label88;
        private BravoVo.UserControls.TextBox.TextBoxFall txtApproveId;
        private System.Windows.Forms.Label label85;
        private BravoVo.UserControls.TextBox.TextBoxFall txtOperDate;
        private System.Windows.Forms.Label label86;
        private BravoVo.UserControls.TextBox.TextBoxFall txtOperName;
        /// <summary>
        /// InitPage checks every check box directly inside this group.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label83;
        private BravoVo.UserControls.TextBox.TextBoxFall txtPOSSwapDays;
        private System.Windows.Forms.Label label84;
        private BravoVo.UserControls.TextBox.TextBoxFall txtIntegralScore;
        private System.Windows.Forms.Label label82;
        private BravoVo.UserControls.TextBox.TextBoxFall txtAssistantCommissionAmt;
        private System.Windows.Forms.Label label81;
        private BravoVo.UserControls.TextBox.TextBoxFall txtAssistantCommissionRate;
        private System.Windows.Forms.Label label80;
        /// <summary>
        /// Bound to the in-memory list where "1" means amount and "0" means rate.
        /// </summary>
        private System.Windows.Forms.ComboBox cbAssistantCommissionFlag;
        private System.Windows.Forms.CheckBox cbPOSSwapFlag;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.CheckBox cbPOSBargainingFlag;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.CheckBox cbPOSDiscountFlag;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.CheckBox cbPOSPresentFlag;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.CheckBox cbIntegralFlag;
        private System.Windows.Forms.Label label75;
        /// <summary>
        /// InitPage empties every TextBoxFall directly inside this group.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label73;
        private BravoVo.UserControls.TextBox.TextBoxFall txtDisPreDays;
        private System.Windows.Forms.Label label74;
        private BravoVo.UserControls.TextBox.TextBoxFall txtShelfLife;
        private System.Windows.Forms.Label label71;
        private BravoVo.UserControls.TextBox.TextBoxFall txtSalesTaxRate;
        private System.Windows.Forms.Label label72;
        /// <summary>
        /// Refilled by InitPage from Base_Item_Purchase_TaxRate on every reset.
        /// </summary>
        private BravoVo.UserControls.TextBox.TextBoxFall txtPurchaseTaxRate;
        private BravoVo.UserControls.UButton btnSelectItemClsId;
        private System.Windows.Forms.CheckBox cbGradeItemFlag;
        private System.Windows.Forms.Label label34;
    }
}
