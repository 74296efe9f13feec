using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JalnoVo;

namespace BravoVo
{
    /// <summary>
    /// 结账前推荐会员可用的卡券（微信券与有数现金券，按抵扣金额从高到低编号）：只列满足使用门槛（Least_cost）的券。
    /// 确定后 SelectTicket 为所选券，IsOnline 表示是否微信线上券。
    /// </summary>
    public class FrmRecommendWxGiftList : Form
    {
        private readonly List<TicketInfo> ticketList;
        private readonly DataGridView dgvTicket = new DataGridView();

        public TicketInfo SelectTicket { get; private set; }

        public bool IsOnline { get { return this.SelectTicket != null && this.SelectTicket.IsOnline; } }

        public FrmRecommendWxGiftList(List<TicketInfo> ticketList, List<TicketItemInfo> items, double amount)
        {
            this.ticketList = ticketList.Where(t => Quanerel.Core.BaseUtil.VarToFloat(t.Least_cost) <= amount).ToList();
            this.Text = "可用卡券";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(600, 360);
            this.dgvTicket.Location = new Point(15, 15);
            this.dgvTicket.Size = new Size(570, 280);
            this.dgvTicket.ReadOnly = true;
            this.dgvTicket.AllowUserToAddRows = false;
            this.dgvTicket.RowHeadersVisible = false;
            this.dgvTicket.MultiSelect = false;
            this.dgvTicket.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvTicket.Columns.Add("FlowTicketId", "序号");
            this.dgvTicket.Columns.Add("TicketClsName", "卡券");
            this.dgvTicket.Columns.Add("CostAmount", "抵扣金额");
            this.dgvTicket.Columns.Add("EndDate", "有效期至");
            this.dgvTicket.Columns["TicketClsName"].Width = 220;
            foreach (TicketInfo t in this.ticketList)
            {
                this.dgvTicket.Rows.Add(t.FlowTicketId, t.TicketClsName, t.CostAmount.ToString("f2"), t.EndDate);
            }
            this.dgvTicket.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) this.btnOk_Click(s, e); };
            Button btnOk = new Button { Text = "使用", Location = new Point(400, 315) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "不使用", Location = new Point(500, 315), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.dgvTicket, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.dgvTicket.CurrentRow == null)
            {
                MessageHelper.ShowInfo("请选择卡券！");
                return;
            }
            this.SelectTicket = this.ticketList[this.dgvTicket.CurrentRow.Index];
            this.DialogResult = DialogResult.OK;
        }
    }
}
