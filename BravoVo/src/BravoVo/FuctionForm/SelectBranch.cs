using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorraVik;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 选择提货机构：列出本地机构表中启用的门店（仓库除外），进入时选中 selectedBranchId；
    /// 确定后 selectedBranchId / selectedBranchName 为所选机构。
    /// </summary>
    public class SelectBranch : Form
    {
        public string selectedBranchId = "";
        public string selectedBranchName = "";

        private readonly List<KeyValuePair<string, string>> branches = new List<KeyValuePair<string, string>>();
        private readonly ListBox lstBranch = new ListBox();

        public SelectBranch()
        {
            this.Text = "选择机构";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(360, 320);
            this.lstBranch.Location = new Point(15, 15);
            this.lstBranch.Size = new Size(330, 240);
            this.lstBranch.DoubleClick += (s, e) => this.btnOk_Click(s, e);
            Button btnOk = new Button { Text = "确定", Location = new Point(160, 275) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(260, 275), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.lstBranch, btnOk, btnCancel });
            this.Load += SelectBranch_Load;
        }

        private void SelectBranch_Load(object sender, EventArgs e)
        {
            DataTable dtBranch = new BranchBLL().GetList(" and POSFlag<>'0'  and UseFlag='1'  order  by Id   ");
            foreach (DataRow dr in dtBranch.AsEnumerable().Where(a => a["Property"].ToString() != "9"))
            {
                this.branches.Add(new KeyValuePair<string, string>(dr["Id"].ToString().Trim(), dr["Name"].ToString().Trim()));
                this.lstBranch.Items.Add("[" + dr["Id"].ToString().Trim() + "]" + dr["Name"].ToString().Trim());
            }
            int current = this.branches.FindIndex(s => s.Key == this.selectedBranchId);
            if (current >= 0) this.lstBranch.SelectedIndex = current;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.lstBranch.SelectedIndex < 0)
            {
                MessageHelper.ShowInfo("请选择机构！");
                return;
            }
            this.selectedBranchId = this.branches[this.lstBranch.SelectedIndex].Key;
            this.selectedBranchName = this.branches[this.lstBranch.SelectedIndex].Value;
            this.DialogResult = DialogResult.OK;
        }
    }
}
