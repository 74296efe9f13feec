using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.UserControls.RetailPos;
using JalnoVo;

namespace BravoVo
{
    /// <summary>
    /// 取单：列出挂起的单据（SheetIdInfo.HoldList），选中后确定。确定后 retail 为挂单表头，
    /// itemEntryList 为挂单时保存的商品行；该挂单从挂单列表和临时文件中移除。
    /// </summary>
    public class HoldedRetail : Form
    {
        public Retail retail;
        public List<ItemSellDetailEntry> itemEntryList = new List<ItemSellDetailEntry>();

        private readonly DataGridView dgvHold = new DataGridView();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();
        private readonly List<Retail> holds;

        public HoldedRetail()
        {
            this.Text = "取单";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(560, 360);
            this.dgvHold.Location = new Point(15, 15);
            this.dgvHold.Size = new Size(530, 280);
            this.dgvHold.ReadOnly = true;
            this.dgvHold.AllowUserToAddRows = false;
            this.dgvHold.RowHeadersVisible = false;
            this.dgvHold.MultiSelect = false;
            this.dgvHold.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvHold.Columns.Add("Id", "挂单号");
            this.dgvHold.Columns.Add("OperDate", "挂单时间");
            this.dgvHold.Columns.Add("ItemCount", "商品行数");
            this.dgvHold.Columns.Add("Amount", "金额");
            this.dgvHold.Columns["Id"].Width = 180;
            this.dgvHold.Columns["OperDate"].Width = 160;
            this.dgvHold.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) this.btnOk_Click(s, e); };
            this.holds = SheetIdInfo.HoldList.Keys.ToList();
            foreach (Retail r in this.holds)
            {
                this.dgvHold.Rows.Add(r.Id, r.OperDate, SheetIdInfo.HoldList[r].Count, r.Amount.ToString("f2"));
            }
            this.btnOk.Text = "确定";
            this.btnOk.Location = new Point(360, 315);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Text = "取消";
            this.btnCancel.Location = new Point(460, 315);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.Controls.AddRange(new Control[] { this.dgvHold, this.btnOk, this.btnCancel });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this.dgvHold.CurrentRow == null)
            {
                MessageHelper.ShowInfo("请选择要取回的挂单！");
                return;
            }
            this.retail = this.holds[this.dgvHold.CurrentRow.Index];
            this.itemEntryList = SheetIdInfo.HoldList[this.retail];
            SheetIdInfo.HoldList.Remove(this.retail);
            TempRetail.DeleteHold(this.retail.Id);
            this.DialogResult = DialogResult.OK;
        }
    }
}
