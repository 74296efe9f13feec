using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalnoVo;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>
    /// 推荐礼券：列出可用的券（序号 FlowTicketId、券名、面额、有效期），双击或回车选中一张
    /// （selectTicket），Esc 不选。
    /// </summary>
    public class FrmRecommendWxGift : Form
    {
        /// <summary>
        /// 选中的券；未选为 null
        /// </summary>
        public TicketInfo selectTicket;

        private readonly ListView lvTicket = new ListView();
        private readonly List<TicketInfo> ticketList;

        public FrmRecommendWxGift(List<TicketInfo> ticketList)
        {
            this.ticketList = ticketList ?? new List<TicketInfo>();
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.Text = "推荐礼券";
            this.Size = new Size(520, 420);
            this.lvTicket.Dock = DockStyle.Fill;
            this.lvTicket.View = View.Details;
            this.lvTicket.FullRowSelect = true;
            this.lvTicket.MultiSelect = false;
            this.lvTicket.Columns.Add("序号", 50);
            this.lvTicket.Columns.Add("券名", 200);
            this.lvTicket.Columns.Add("面额", 80);
            this.lvTicket.Columns.Add("有效期至", 150);
            foreach (TicketInfo ticket in this.ticketList)
            {
                ListViewItem lvi = new ListViewItem(new string[] { ticket.FlowTicketId.ToString(), ticket.TicketClsName, ticket.CardAmt, ticket.EndDate });
                lvi.Tag = ticket;
                this.lvTicket.Items.Add(lvi);
            }
            if (this.lvTicket.Items.Count > 0)
            {
                this.lvTicket.Items[0].Selected = true;
            }
            this.lvTicket.DoubleClick += (s, e) => this.SelectCurrent();
            this.Controls.Add(this.lvTicket);
        }

        private void SelectCurrent()
        {
            if (this.lvTicket.SelectedItems.Count == 0)
            {
                return;
            }
            this.selectTicket = (TicketInfo)this.lvTicket.SelectedItems[0].Tag;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                this.SelectCurrent();
                return true;
            }
            if (keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
