using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.App_Code;
using DorraVik;
using JalnoVo;
using PelroTor;

namespace BravoVo
{
    /// <summary>
    /// 预设商品（销售界面快捷选品）：列出本店的预设商品，可按编码/条码加入、删除、上移、下移，保存后刷新缓存。
    /// </summary>
    public class ReserveItemSetting : Form
    {
        protected readonly DataGridView dgvItem = new DataGridView();
        protected readonly System.Windows.Forms.TextBox txtItem = new System.Windows.Forms.TextBox();
        protected readonly Panel panTop = new Panel();
        protected DataTable itemTable;

        public ReserveItemSetting()
        {
            this.Text = "预设商品";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(600, 460);
            this.panTop.Location = new Point(0, 0);
            this.panTop.Size = new Size(600, 40);
            Label lab = new Label { Text = "商品编码/条码：", Location = new Point(15, 54), AutoSize = true };
            this.txtItem.Location = new Point(130, 50);
            this.txtItem.Size = new Size(250, 26);
            this.txtItem.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; this.AddItem(); } };
            Button btnAdd = new Button { Text = "加入", Location = new Point(395, 48) };
            btnAdd.Click += (s, e) => this.AddItem();
            this.dgvItem.Location = new Point(15, 85);
            this.dgvItem.Size = new Size(480, 320);
            this.dgvItem.ReadOnly = true;
            this.dgvItem.AllowUserToAddRows = false;
            this.dgvItem.RowHeadersVisible = false;
            this.dgvItem.MultiSelect = false;
            this.dgvItem.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Button btnDel = new Button { Text = "删除", Location = new Point(505, 85) };
            btnDel.Click += (s, e) => this.DeleteItem();
            Button btnUp = new Button { Text = "上移", Location = new Point(505, 125) };
            btnUp.Click += (s, e) => this.MoveItem(-1);
            Button btnDown = new Button { Text = "下移", Location = new Point(505, 165) };
            btnDown.Click += (s, e) => this.MoveItem(1);
            Button btnSave = new Button { Text = "保存", Location = new Point(405, 420) };
            btnSave.Click += (s, e) => this.SaveItems();
            Button btnClose = new Button { Text = "关闭", Location = new Point(505, 420), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnClose;
            this.Controls.AddRange(new Control[] { this.panTop, lab, this.txtItem, btnAdd, this.dgvItem, btnDel, btnUp, btnDown, btnSave, btnClose });
            this.Shown += (s, e) => this.LoadItems();
        }

        protected virtual DataTable GetItemTable()
        {
            return new ReserveItemSettingBiz().GetItemTable(User.posBranchId);
        }

        protected virtual bool Save(DataTable tab)
        {
            bool result = new ReserveItemSettingBiz().Save(tab, User.posBranchId);
            BufferList.LoadReserveItem();
            return result;
        }

        protected void LoadItems()
        {
            this.itemTable = this.GetItemTable();
            this.dgvItem.DataSource = this.itemTable;
            if (this.dgvItem.Columns.Contains("R_index")) this.dgvItem.Columns["R_index"].Visible = false;
        }

        private void AddItem()
        {
            string code = this.txtItem.Text.Trim();
            if (code.Length == 0 || this.itemTable == null) return;
            ItemBLL bll = new ItemBLL();
            Item item = bll.SelectItem(User.posBranchId, code, "", true).FirstOrDefault() ?? bll.SelectItem(User.posBranchId, "", code, true).FirstOrDefault();
            if (item == null)
            {
                MessageHelper.ShowInfo("没有该商品！", this.txtItem);
                return;
            }
            if (this.itemTable.Rows.Cast<DataRow>().Any(r => r["Id"].ToString() == item.Id))
            {
                MessageHelper.ShowInfo("该商品已在列表中！", this.txtItem);
                return;
            }
            DataRow row = this.itemTable.NewRow();
            row["Id"] = item.Id;
            row["Name"] = item.ItemName;
            row["BarCode"] = item.BarCode;
            row["MnemonicCode"] = item.MnemonicCode;
            this.itemTable.Rows.Add(row);
            this.txtItem.Text = "";
        }

        private void DeleteItem()
        {
            if (this.dgvItem.CurrentRow == null) return;
            this.itemTable.Rows.RemoveAt(this.dgvItem.CurrentRow.Index);
        }

        private void MoveItem(int step)
        {
            if (this.dgvItem.CurrentRow == null) return;
            int index = this.dgvItem.CurrentRow.Index;
            int target = index + step;
            if (target < 0 || target >= this.itemTable.Rows.Count) return;
            DataRow row = this.itemTable.Rows[index];
            object[] values = row.ItemArray;
            this.itemTable.Rows.RemoveAt(index);
            DataRow newRow = this.itemTable.NewRow();
            newRow.ItemArray = values;
            this.itemTable.Rows.InsertAt(newRow, target);
            this.dgvItem.CurrentCell = this.dgvItem.Rows[target].Cells[0];
        }

        private void SaveItems()
        {
            if (this.itemTable == null) return;
            for (int i = 0; i < this.itemTable.Rows.Count; i++)
            {
                this.itemTable.Rows[i]["R_index"] = i + 1;
            }
            try
            {
                this.Save(this.itemTable);
                MessageHelper.ShowInfo("保存成功！");
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("保存失败：" + ex.Message);
            }
        }
    }
}
