/*
 * Edits three stored settings (a main merchant code, a sub-merchant code and a terminal code) in a
 * bordered dialog. The constructor loads each box from BufferList by key, and btnSave_Click
 * validates the boxes and writes them back under the same keys. Enter and Escape route to save and
 * close.
 */
using System;
using System.Windows.Forms;

using BravoVo.App_Code;
using BravoVo.FuctionForm;

namespace BravoVo.MainMenu.SystemSetting
{
    /// <summary>
    /// 银联商务通配置
    /// </summary>
    public partial class YLSWT_Setting : Pageborder
    {
        public YLSWT_Setting()
        {
            InitializeComponent();
            // The boxes are filled once in the constructor, so they show the values stored when
            // the form was created.
            tbBaseMerchantCode.Text = BufferList.GetSysSettingById("Base_Merchant_Code").Value;
            tbMerchantCode.Text = BufferList.GetSysSettingById("Merchant_Code").Value;
            tbTerminalCode.Text = BufferList.GetSysSettingById("Terminal_Code").Value;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 256;
            const int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    // Escape and Enter act wherever focus is in the form, and the key is still
                    // passed on to the base afterwards.
                    case Keys.Escape:
                        btnClose_Click(null, null);
                        break;
                    case Keys.Enter:
                        btnSave_Click(null, null);
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The checks run in field order and stop at the first empty box; a box holding only
            // spaces passes, because IsNullOrEmpty does not trim.
            if (string.IsNullOrEmpty(tbBaseMerchantCode.Text))
            {
                MessageHelper.ShowInfo("请输入主商户号");
                return;
            }
            if (string.IsNullOrEmpty(tbMerchantCode.Text))
            {
                MessageHelper.ShowInfo("请输入子商户号");
                return;
            }
            if (string.IsNullOrEmpty(tbTerminalCode.Text))
            {
                MessageHelper.ShowInfo("请输入终端号");
                return;
            }
            try
            {
                // Only the main merchant code is trimmed before saving; the other two are stored
                // exactly as typed.
                BufferList.UpdateSessting("Base_Merchant_Code", tbBaseMerchantCode.Text.Trim(), true, "1", "银联商务通主商户号", "");
                BufferList.UpdateSessting("Merchant_Code", tbMerchantCode.Text, true, "1", "银联商务通主子商户号", "");
                BufferList.UpdateSessting("Terminal_Code", tbTerminalCode.Text, true, "1", "银联商务通终端号", "");
                MessageHelper.ShowInfo("保存成功");
                this.Close();
            }
            catch (Exception ex)
            {
                // Any exception from the writes is logged and reported, and the form stays open so
                // the user can try again.
                Share.Log("银联商务通配置异常：" + ex.Message,true);
                MessageHelper.ShowInfo("保存失败");
            }
        }
    }
}
