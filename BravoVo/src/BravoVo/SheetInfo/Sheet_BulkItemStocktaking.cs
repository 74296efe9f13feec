using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CybeLix;
using DorraVik;
using JalnoVo;
using Quanerel.Core;
using BravoVo.MenuSetting;
using BravoVo.SheetInfo.SheetInfoForm;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 散装商品盘点：普通单据不收散装商品（ItemBLL.CheckBulkItem），这里列出本店的散装商品，录入盘点数量，
    /// 选择盘点批次（F3）后作为盘点录入单（PD）保存审核（WaitingForm → SheetClient.SaveAndApproveStockTaking）。
    /// </summary>
    public class Sheet_BulkItemStocktaking : Form
    {
        private readonly TextBox txt_Batch = new TextBox();
        private readonly DataGridView grid = new DataGridView();

        public Sheet_BulkItemStocktaking()
        {
            this.Text = "散装商品盘点";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.KeyPreview = true;
            this.ClientSize = new Size(640, 480);
            Panel top = new Panel { Dock = DockStyle.Top, Height = 44 };
            top.Controls.Add(new Label { Text = "盘点批次(F3)：", Location = new Point(10, 13), AutoSize = true });
            this.txt_Batch.ReadOnly = true;
            this.txt_Batch.Location = new Point(110, 10);
            this.txt_Batch.Size = new Size(200, 24);
            top.Controls.Add(this.txt_Batch);
            Button btnBatch = new Button { Text = "选择批次", Location = new Point(320, 8), Size = new Size(90, 28) };
            btnBatch.Click += (s, e) => this.SelectBatch();
            top.Controls.Add(btnBatch);
            Button btnSave = new Button { Text = "保存审核(F1)", Location = new Point(500, 8), Size = new Size(120, 28) };
            btnSave.Click += (s, e) => this.SaveAndApprove();
            top.Controls.Add(btnSave);
            this.grid.Dock = DockStyle.Fill;
            this.grid.AllowUserToAddRows = false;
            this.grid.RowHeadersVisible = false;
            this.grid.Columns.Add("ItemId", "商品编号");
            this.grid.Columns.Add("Barcode", "条码");
            this.grid.Columns.Add("ItemName", "品名");
            this.grid.Columns.Add("UnitName", "单位");
            this.grid.Columns.Add("Qty", "盘点数量");
            foreach (DataGridViewColumn column in this.grid.Columns)
            {
                column.ReadOnly = column.Name != "Qty";
            }
            this.Controls.Add(this.grid);
            this.Controls.Add(top);
            this.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F1) this.SaveAndApprove();
                if (e.KeyCode == Keys.F3) this.SelectBatch();
                if (e.KeyCode == Keys.Escape) this.Close();
            };
        }

        private readonly List<Item> bulkItems = new List<Item>();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.bulkItems.AddRange(new ItemBLL().SelectItem(User.posBranchId, "", "", false).Where(i => i.BulkItemFlag == "1"));
            foreach (Item item in this.bulkItems)
            {
                this.grid.Rows.Add(item.Id, item.BarCode, item.ItemName, item.UnitName, "");
            }
            if (this.bulkItems.Count == 0)
            {
                MessageHelper.ShowInfo("本店没有散装商品");
            }
        }

        private void SelectBatch()
        {
            SelectBatch frm = new SelectBatch();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.txt_Batch.Text = frm._batchId;
            }
        }

        private void SaveAndApprove()
        {
            this.grid.EndEdit();
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不可以保存并审核");
                return;
            }
            if (string.IsNullOrEmpty(this.txt_Batch.Text))
            {
                MessageHelper.ShowInfo("请选择批次");
                return;
            }
            List<SheetDetail> details = new List<SheetDetail>();
            for (int i = 0; i < this.bulkItems.Count; i++)
            {
                string qty = BaseUtil.VarToStr(this.grid.Rows[i].Cells["Qty"].Value).Trim();
                if (qty == "")
                {
                    continue;
                }
                Item item = this.bulkItems[i];
                details.Add(new SheetDetail
                {
                    ItemId = item.Id,
                    ItemName = item.ItemName,
                    Barcode = item.BarCode,
                    ItemQty = BaseUtil.VarToFloat(qty),
                    UnitId = item.UnitId,
                    UnitFactor = 1,
                    RetailPrice = item.RetailPrice,
                    Sequence = (details.Count + 1).ToString()
                });
            }
            if (details.Count == 0)
            {
                MessageHelper.ShowInfo("没有商品信息");
                return;
            }
            try
            {
                StockTaking stockTaking = new StockTaking();
                stockTaking.Id = new SheetClient().GetSheetNo("PD", User.oper.BranchId);
                stockTaking.BatchId = this.txt_Batch.Text;
                stockTaking.Type = "PD";
                stockTaking.BranchId = User.posBranchId;
                stockTaking.ReptFlag = "0";
                stockTaking.OperId = User.oper.Id;
                stockTaking.OperBranchId = User.oper.BranchId;
                stockTaking.Memo = "[" + User.posBranchName + "]门店POS生成散装商品盘点单";
                stockTaking.RepeatTacking = "0";
                stockTaking.ApproveFlag = "1";
                stockTaking.ApproveOper = User.oper.Id;
                stockTaking.PreTackingId = "";
                stockTaking.StageId = "";
                WaitingForm waiting = new WaitingForm(stockTaking, details, true);
                bool result = waiting.ShowDialog() == DialogResult.OK && waiting.msgInfo.result;
                if (result)
                {
                    Share.Log("保存审核成功,散装商品盘点SaveAndApprove_" + stockTaking.Id, true);
                    MessageHelper.ShowInfo("保存审核成功");
                    foreach (DataGridViewRow row in this.grid.Rows)
                    {
                        row.Cells["Qty"].Value = "";
                    }
                }
                else
                {
                    MessageHelper.ShowInfo(waiting.msgInfo.msg);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("保存审核失败：" + ex.Message);
            }
        }
    }
}
