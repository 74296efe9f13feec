using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using PelroTor;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 换出货仓：列出本店及其下属的核算仓（Property 为 "9"、ParentId 为本店）。确定后 selectedBranchId、selectedBranchName 为所选仓库。
    /// </summary>
    public class SelectStorage : Form
    {
        public string selectedBranchId;
        public string selectedBranchName;

        private readonly ListBox lstStorage = new ListBox();
        private readonly List<KeyValuePair<string, string>> storages = new List<KeyValuePair<string, string>>();

        public SelectStorage()
        {
            this.Text = "选择出货仓库";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(360, 320);
            Branch branch = new BranchBLL().Load(User.posBranchId);
            if (branch != null)
            {
                this.storages.Add(new KeyValuePair<string, string>(branch.Id, branch.Name));
            }
            DataTable dtBranch = new BranchBLL().GetList(" and POSFlag<>'0'  and UseFlag='1'  order  by Id   ");
            foreach (DataRow dr in dtBranch.AsEnumerable().Where(a => a["Property"].ToString() == "9" && a["ParentId"].ToString() == User.posBranchId))
            {
                this.storages.Add(new KeyValuePair<string, string>(dr["Id"].ToString(), dr["Name"].ToString()));
            }
            this.lstStorage.Location = new Point(15, 15);
            this.lstStorage.Size = new Size(330, 240);
            foreach (var s in this.storages)
            {
                this.lstStorage.Items.Add("[" + s.Key + "]" + s.Value);
            }
            int current = this.storages.FindIndex(s => s.Key == User.posStorageId);
            if (current >= 0) this.lstStorage.SelectedIndex = current;
            this.lstStorage.DoubleClick += (s, e) => this.btnOk_Click(s, e);
            Button btnOk = new Button { Text = "确定", Location = new Point(160, 275) };
            btnOk.Click += new EventHandler(this.btnOk_Click);
            Button btnCancel = new Button { Text = "取消", Location = new Point(260, 275), DialogResult = DialogResult.Cancel };
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.lstStorage, btnOk, btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.lstStorage.SelectedIndex < 0)
            {
                MessageHelper.ShowInfo("请选择仓库！");
                return;
            }
            this.selectedBranchId = this.storages[this.lstStorage.SelectedIndex].Key;
            this.selectedBranchName = this.storages[this.lstStorage.SelectedIndex].Value;
            this.DialogResult = DialogResult.OK;
        }
    }
}
