using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JalnoVo;

namespace BravoVo.VipForm
{
    /// <summary>查到多个会员时选择其一；确定后 VipId 为所选会员编号。</summary>
    public class SelectVip : Form
    {
        public string VipId { get; private set; }

        private readonly DataGridView dgvVip = new DataGridView();

        public SelectVip(List<Vip> vipList)
        {
            this.Text = "选择会员";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(560, 340);
            this.dgvVip.Location = new Point(15, 15);
            this.dgvVip.Size = new Size(530, 260);
            this.dgvVip.ReadOnly = true;
            this.dgvVip.AllowUserToAddRows = false;
            this.dgvVip.RowHeadersVisible = false;
            this.dgvVip.MultiSelect = false;
            this.dgvVip.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvVip.Columns.Add("Id", "会员卡号");
            this.dgvVip.Columns.Add("VipName", "姓名");
            this.dgvVip.Columns.Add("Mobile", "手机");
            this.dgvVip.Columns.Add("VipClsName", "会员类别");
            foreach (Vip v in vipList)
            {
                this.dgvVip.Rows.Add(v.Id, v.VipName, v.Mobile, v.VipClsName);
            }
            this.dgvVip.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) this.btnOk_Click(s, e); };
            Button btnOk = new Button();
            btnOk.Text = "确定";
            btnOk.Location = new Point(360, 295);
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "取消";
            btnCancel.Location = new Point(460, 295);
            btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.dgvVip, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.dgvVip.CurrentRow == null)
            {
                MessageHelper.ShowInfo("请选择会员！");
                return;
            }
            this.VipId = Convert.ToString(this.dgvVip.CurrentRow.Cells["Id"].Value);
            this.DialogResult = DialogResult.OK;
        }
    }
}
