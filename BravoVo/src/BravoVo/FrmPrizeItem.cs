using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using PelroTor;

namespace BravoVo
{
    /// <summary>奖品业务：按编码/条码/名称查询本店可兑换的奖品（奖品、所需积分或加价金额）。</summary>
    public class FrmPrizeItem : Form
    {
        private readonly System.Windows.Forms.TextBox txtCode = new System.Windows.Forms.TextBox();
        private readonly DataGridView dgvPrize = new DataGridView();

        public FrmPrizeItem()
        {
            this.Text = "奖品业务";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(640, 420);
            this.Controls.Add(new Label { Text = "奖品：", Location = new Point(15, 18), AutoSize = true });
            this.txtCode.Location = new Point(70, 14);
            this.txtCode.Size = new Size(400, 26);
            this.txtCode.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; this.Search(); } };
            Button btnSearch = new Button { Text = "查询", Location = new Point(485, 12) };
            btnSearch.Click += (s, e) => this.Search();
            this.dgvPrize.Location = new Point(15, 50);
            this.dgvPrize.Size = new Size(610, 315);
            this.dgvPrize.ReadOnly = true;
            this.dgvPrize.AllowUserToAddRows = false;
            this.dgvPrize.RowHeadersVisible = false;
            Button btnClose = new Button { Text = "关闭", Location = new Point(550, 380), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnClose;
            this.Controls.AddRange(new Control[] { this.txtCode, btnSearch, this.dgvPrize, btnClose });
            this.Shown += (s, e) => this.Search();
        }

        private void Search()
        {
            DataTable dt = new PrizeItemBLL().GetPrizeItemList(this.txtCode.Text.Trim(), User.posBranchId, false);
            this.dgvPrize.DataSource = dt;
        }
    }
}
