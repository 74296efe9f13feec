using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalnoVo;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>
    /// 微信券确认：显示券名、类型、面额/抵扣金额（CostAmount 为分）、使用条件与有效期，回车使用、Esc 不用。
    /// 商品券时 _giftItem 为兑换的商品。
    /// </summary>
    public class WXCardInfo : Form
    {
        /// <summary>
        /// 商品券兑换的商品
        /// </summary>
        public Item _giftItem;

        public WXCardInfo(WXOnLineReturnInfo info, List<TicketItemInfo> itemList, Item giftItem)
        {
            this._giftItem = giftItem;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.Text = "微信券";
            this.ClientSize = new Size(400, 260);
            TicketInfo ticket = info.ticketInfo ?? new TicketInfo();
            Label lbInfo = new Label();
            lbInfo.SetBounds(20, 15, 360, 190);
            lbInfo.Font = new Font("微软雅黑", 11F);
            lbInfo.Text = "券号：" + ticket.TicketNo
                + "\r\n券名：" + ticket.TicketClsName
                + "\r\n类型：" + ticket.TicketClsTypeName
                + "\r\n抵扣金额：" + (info.CostAmount / 100).ToString("0.00")
                + (giftItem == null ? "" : "\r\n兑换商品：" + giftItem.ItemName)
                + "\r\n使用条件：" + ticket.UseCondition
                + "\r\n有效期：" + ticket.StartDate + " 至 " + ticket.EndDate;
            Label lbTip = new Label();
            lbTip.SetBounds(20, 215, 360, 30);
            lbTip.Text = "回车使用此券，Esc取消。";
            this.Controls.Add(lbInfo);
            this.Controls.Add(lbTip);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
                return true;
            }
            if (keyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
