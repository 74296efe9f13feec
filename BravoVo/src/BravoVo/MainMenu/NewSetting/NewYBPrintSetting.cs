/*
 * Shows the label settings for pre-packed goods and saves the editable ones. The constructor fills
 * the printer list before Load picks the stored printer. Load reads each value from BufferList
 * into its control. Save writes the editable values back with UpdateSessting, then calls
 * ResetBufferList. The scale code format, barcode mark and money decimals are shown read-only and
 * are not saved. Esc, F1 and Ctrl+S are routed to the same handlers as the buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BravoVo.App_Code;
using Quanerel.Core;

namespace BravoVo.MainMenu.NewSetting
{
    public partial class NewYBPrintSetting : BravoVo.FuctionForm.Pageborder
    {
        public NewYBPrintSetting()
        {
            InitializeComponent();
            // InitializeComponent has to run first, because it creates cbYBZPrinter. The list is
            // filled here, before Load, so Load can match the stored printer name against the
            // items.
            InitprinterComboBox();
        }

        public event SettingMenuNew.ChildClose CloseFather;
        private void NewYBPrintSetting_Load(object sender, EventArgs e)
        {
            string printer = BufferList.GetSysSettingById("YBZ_Printer").Value;
            // An empty stored printer selects index 0, which is the "无" entry that
            // InitprinterComboBox adds first.
            if (!string.IsNullOrEmpty(printer))
                cbYBZPrinter.SelectedItem = printer;
            else
                if (cbYBZPrinter.Items.Count > 0)
                    cbYBZPrinter.SelectedIndex = 0;

            // The fallbacks 32 and 19 match the designer defaults. A stored number outside the
            // 10–200 Minimum/Maximum makes the NumericUpDown Value setter throw
            // ArgumentOutOfRangeException.
            numYbPrintWidth.Value = Quanerel.Core.BaseUtil.VarToInt(BufferList.GetSysSettingById("YbPrintWidth").Value, 32);
            numYbPrintHeight.Value = Quanerel.Core.BaseUtil.VarToInt(BufferList.GetSysSettingById("YbPrintHeight").Value, 19);
            string Fresh_13ScalesCode_Flag = BufferList.GetSysSettingById("Fresh_13ScalesCode_Flag").Value;
            // Only the exact string "1" shows the weight-code format; any other value shows the
            // amount-code format.
            if (Fresh_13ScalesCode_Flag.Equals("1"))
            {
                txtYbCode13.Text = "13位重量码";
            }
            else
            {
                txtYbCode13.Text = "13位金额码";
            }
            string Fresh_BarCode_Mark = BufferList.GetSysSettingById("Fresh_BarCode_Mark").Value;
            txtYbStartCode.Text = Fresh_BarCode_Mark;

            // Convert.ToInt32 turns a null string into 0 and throws FormatException for
            // non-numeric text.
            int Fresh_Money_Decimal = Convert.ToInt32(BufferList.GetSysSettingById("Fresh_Money_Decimal").Value);
            txtAmtPace.Text = Fresh_Money_Decimal.ToString();


            // The barcode box is checked and disabled in the designer, so it is fixed on and is
            // never saved.
            ckbYbPrintItemBarcode.Checked = true;
            ckbYbPrintItemId.Checked = BufferList.GetSysSettingById("YbPrintItemId").Value == "1";
            // Name is the only flag read through VarToStr with "1" as its fallback. The other
            // flags need the raw value to be exactly "1".
            ckbYbPrintItemName.Checked = BaseUtil.VarToStr(BufferList.GetSysSettingById("YbPrintItemName").Value, "1") == "1";
            ckbYbPrintItemWeight.Checked = BufferList.GetSysSettingById("YbPrintItemWeight").Value == "1";
            ckbYbPrintItemAmt.Checked = BufferList.GetSysSettingById("YbPrintItemAmt").Value == "1";
            ckbYbPrintItemOriginalAmt.Checked = BufferList.GetSysSettingById("YbPrintItemOriginalAmt").Value == "1";
            ckbYbPrintItemPrice.Checked = BufferList.GetSysSettingById("YbPrintItemPrice").Value == "1";
            ckbYbPrintItemValidData.Checked = BufferList.GetSysSettingById("YbPrintItemValidData").Value == "1";
            ckbYbPrintBranchName.Checked = BufferList.GetSysSettingById("YbPrintBranchName").Value == "1";
        }

        private void InitprinterComboBox()
        {
            try
            {
                //获取本地打印机列表
                List<string> local_printer = MenuSetting.SystemSetting.SetPrinter.LocalPrinter.GetLocalPrinters();
                // "无" takes index 0 and means no printer. btnSave_Click stores it as an empty
                // string. If GetLocalPrinters throws, the catch reports and logs it, and the list
                // keeps whatever was added before the exception.
                cbYBZPrinter.Items.Add("无");
                foreach (var item in local_printer)
                {
                    cbYBZPrinter.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("获取打印机列表异常。");
                Share.Log("外接设备设置--获取打印机列表异常:" + ex.Message, true);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // With nothing selected, the stored printer setting is left unchanged.
            if (cbYBZPrinter.SelectedItem != null)
            {
                string printer = cbYBZPrinter.SelectedItem.ToString();
                BufferList.UpdateSessting("YBZ_Printer", printer == "无" ? "" : printer);
            }

            BufferList.UpdateSessting("YbPrintWidth", BaseUtil.VarToInt(numYbPrintWidth.Value).ToString());
            BufferList.UpdateSessting("YbPrintHeight", BaseUtil.VarToInt(numYbPrintHeight.Value).ToString());
            numYbPrintHeight.Value = Quanerel.Core.BaseUtil.VarToInt(BufferList.GetSysSettingById("YbPrintHeight").Value, 19);
            // Each check box is stored as the string from VarToInt(bool), which Load reads back by
            // comparing it with "1".
            BufferList.UpdateSessting("YbPrintItemId", BaseUtil.VarToInt(ckbYbPrintItemId.Checked).ToString());
            BufferList.UpdateSessting("YbPrintItemName", BaseUtil.VarToInt(ckbYbPrintItemName.Checked).ToString());
            BufferList.UpdateSessting("YbPrintItemWeight", BaseUtil.VarToInt(ckbYbPrintItemWeight.Checked).ToString());
            BufferList.UpdateSessting("YbPrintItemAmt", BaseUtil.VarToInt(ckbYbPrintItemAmt.Checked).ToString());
            BufferList.UpdateSessting("YbPrintItemOriginalAmt", BaseUtil.VarToInt(ckbYbPrintItemOriginalAmt.Checked).ToString());
            BufferList.UpdateSessting("YbPrintItemPrice", BaseUtil.VarToInt(ckbYbPrintItemPrice.Checked).ToString());
            BufferList.UpdateSessting("YbPrintItemValidData", BaseUtil.VarToInt(ckbYbPrintItemValidData.Checked).ToString());
            BufferList.UpdateSessting("YbPrintBranchName", BaseUtil.VarToInt(ckbYbPrintBranchName.Checked).ToString());
            // Called only after every UpdateSessting call has run.
            BufferList.ResetBufferList();
            MessageHelper.ShowInfo("保存成功。");
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // Returns No whether or not a save happened earlier, so callers cannot tell from
            // DialogResult that settings changed.
            DialogResult = DialogResult.No;
            Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 0x0100;
            int WM_SYSKEYDOWN = 0x0104;

            // WM_SYSKEYDOWN is included as well as WM_KEYDOWN. The base method is still called
            // afterwards, even after Escape has closed the form.
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        btnExit_Click(null, null);
                        break;
                    case Keys.F1:
                        btnSave_Click(null, null);
                        break;
                    case Keys.Control | Keys.S:
                        // Ctrl+S passes btnSave as sender while Esc and F1 pass null.
                        // btnSave_Click does not read sender, so all three shortcuts behave like
                        // the buttons.
                        btnSave_Click(this.btnSave, null);
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

    }
}
