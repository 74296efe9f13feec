/*
 * Modal picker that loads the card classes for one category from VipClient into a combo box. It
 * hands back the chosen Id as VipCls. The category number comes from the constructor and is used
 * in OnLoad. Enter or the confirm button checks for a selection and closes with OK, while Esc or
 * cancel closes without setting VipCls.
 */
using TalleNia_Controls;
using JalnoVo;
using Quanerel.Core;
using PelroTor;
using CybeLix;
using System;
using System.Windows.Forms;

namespace BravoVo.VipManage
{
    public partial class FrmOpenIC_TypeSelected1 : FuctionForm.Pageborder
    {
        /// <summary>
        /// 会员卡类别
        /// </summary>
        private int CardType { get; set; }

        /// <summary>
        /// Trimmed string form of the selected row's Id; it is set only when the form closes with
        /// OK.
        /// </summary>
        public string VipCls { get; set; }

        /// <summary>
        /// With this constructor CardType stays 0, so OnLoad queries with "0".
        /// </summary>
        public FrmOpenIC_TypeSelected1()
        {
            InitializeComponent();
        }

        public FrmOpenIC_TypeSelected1(int type)
        {
            InitializeComponent();
            this.CardType = type;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Any failure in the lookup or binding is swallowed, so the form still opens, with an
            // empty or partly bound list.
            try
            {
                VipClient vClient = new VipClient();
                // The category is sent as a string, for example 2 becomes "2", along with the
                // current login key.
                var ds = vClient.GetCardType_YS(this.CardType.ToString(), User.loginKey);
                if (ds != null && ds.Tables.Count > 0)
                {
                    cbxCardFlag.DataSource = ds.Tables[0];
                }
                // The member names must match the column names in the returned table, or binding
                // fails inside the try block.
                cbxCardFlag.ValueMember = "Id";
                cbxCardFlag.DisplayMember = "Name";
                cbxCardFlag.SelectedValue = "";
            }
            catch (Exception)
            {

            }
        }

        private void btnSure_Click(object sender, EventArgs e)
        {
            // A null selection shows a prompt and keeps the form open, so the caller never gets OK
            // without a value.
            if (this.cbxCardFlag.SelectedValue == null)
            {
                MessageHelper.ShowInfo("请选择卡类别", null);
                return;
            }
            this.VipCls = BaseUtil.VarToStr(this.cbxCardFlag.SelectedValue).Trim();
            this.Close();
            this.DialogResult = DialogResult.OK;
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        //处理键盘按键
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //定义键盘系统消息
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        btnClose_Click(btnClose, null);
                        break;
                    case Keys.Enter:
                        btnSure_Click(btnSure, null);
                        break;
                }
            }
            // The key is still passed to the base handler after Enter or Esc is handled.
            return base.ProcessCmdKey(ref msg, keyData);
        }


    }
}
