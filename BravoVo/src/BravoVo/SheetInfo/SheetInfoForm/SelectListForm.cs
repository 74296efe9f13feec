using CybeLix;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.MenuSetting;

namespace BravoVo.SheetInfo.SheetInfoForm
{
    /// <summary>
    /// 从服务器取列表的选择对话框：可带筛选框（回车查询），表格双击或回车选中（Pick 取结果后 OK），Esc 取消；
    /// offlineText 不为空时断网只提示不查询。
    /// </summary>
    public abstract class SelectListForm : Form
    {
        protected readonly System.Windows.Forms.TextBox txtSearch;
        protected readonly DataGridView grid = new DataGridView();
        private readonly string offlineText;

        protected SelectListForm(string text, int width, bool withSearch, string offlineText)
        {
            this.offlineText = offlineText;
            this.Text = text;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.Size = new Size(width, 480);
            this.grid.Dock = DockStyle.Fill;
            this.grid.ReadOnly = true;
            this.grid.AllowUserToAddRows = false;
            this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grid.MultiSelect = false;
            this.grid.CellDoubleClick += (s, e) => this.Choose();
            this.Controls.Add(this.grid);
            if (withSearch)
            {
                this.txtSearch = new System.Windows.Forms.TextBox();
                this.txtSearch.Dock = DockStyle.Top;
                this.txtSearch.Font = new Font("微软雅黑", 12F);
                this.Controls.Add(this.txtSearch);
            }
        }

        /// <summary>按筛选文字（无筛选框时为空）取列表</summary>
        protected abstract object GetList(string key);

        /// <summary>从选中行取结果</summary>
        protected abstract void Pick(DataRow row);

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.offlineText != null && !MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo(this.offlineText);
                return;
            }
            this.Query();
        }

        private void Query()
        {
            try
            {
                this.grid.DataSource = this.GetList(this.txtSearch == null ? "" : this.txtSearch.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo(ex.Message);
            }
        }

        private void Choose()
        {
            if (this.grid.CurrentRow == null || !(this.grid.CurrentRow.DataBoundItem is DataRowView))
            {
                return;
            }
            this.Pick(((DataRowView)this.grid.CurrentRow.DataBoundItem).Row);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Enter:
                    if (this.txtSearch != null && this.txtSearch.Focused)
                    {
                        this.Query();
                    }
                    else
                    {
                        this.Choose();
                    }
                    return true;
                case Keys.Escape:
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
