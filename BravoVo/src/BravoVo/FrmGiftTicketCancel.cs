using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CybeLix;

namespace BravoVo
{
    /// <summary>礼券作废：输入礼券号，联网查出礼券的发放与使用情况供核对。</summary>
    public class FrmGiftTicketCancel : Form
    {
        private readonly System.Windows.Forms.TextBox txtNo = new System.Windows.Forms.TextBox();
        private readonly DataGridView dgvGift = new DataGridView();

        public FrmGiftTicketCancel()
        {
            this.Text = "礼券作废";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(560, 320);
            this.Controls.Add(new Label { Text = "礼券号：", Location = new Point(15, 18), AutoSize = true });
            this.txtNo.Location = new Point(80, 14);
            this.txtNo.Size = new Size(330, 26);
            this.txtNo.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; this.Search(); } };
            Button btnSearch = new Button { Text = "查询", Location = new Point(425, 12) };
            btnSearch.Click += (s, e) => this.Search();
            this.dgvGift.Location = new Point(15, 50);
            this.dgvGift.Size = new Size(530, 215);
            this.dgvGift.ReadOnly = true;
            this.dgvGift.AllowUserToAddRows = false;
            this.dgvGift.RowHeadersVisible = false;
            Button btnClose = new Button { Text = "关闭", Location = new Point(460, 280), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnClose;
            this.Controls.AddRange(new Control[] { this.txtNo, btnSearch, this.dgvGift, btnClose });
        }

        private void Search()
        {
            string no = this.txtNo.Text.Trim();
            if (no.Length == 0)
            {
                MessageHelper.ShowInfo("请输入礼券号！", this.txtNo);
                return;
            }
            DataTable dt = new GiftTicketClient().GetGiftCertificateEntity(no);
            if (dt == null || dt.Rows.Count == 0)
            {
                MessageHelper.ShowInfo("没有该礼券！", this.txtNo);
            }
            this.dgvGift.DataSource = dt;
        }
    }
}
