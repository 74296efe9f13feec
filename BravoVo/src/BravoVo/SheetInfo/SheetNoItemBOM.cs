using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CybeLix;
using DorraVik;
using Quanerel.Core;
using BravoVo.MenuSetting;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 加工单（BOM）：选本店可用的 BOM（SheetClient.GetBOM），录入加工份数，明细为 BOM 各行的数量×份数
    /// （SheetClient.GetBOMEntry，单价取本店售价），保存审核交给 SheetClient.SaveAndApproveProcessing（单号由服务器生成）。
    /// </summary>
    public class SheetNoItemBOM : Form
    {
        private readonly ComboBox cbBOM = new ComboBox();
        private readonly NumericUpDown numQty = new NumericUpDown();
        private readonly DataGridView grid = new DataGridView();
        private DataTable bomEntry;

        public SheetNoItemBOM()
        {
            this.Text = "加工单";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.KeyPreview = true;
            this.ClientSize = new Size(640, 480);
            Panel top = new Panel { Dock = DockStyle.Top, Height = 44 };
            top.Controls.Add(new Label { Text = "BOM：", Location = new Point(10, 13), AutoSize = true });
            this.cbBOM.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbBOM.Location = new Point(60, 10);
            this.cbBOM.Size = new Size(260, 24);
            this.cbBOM.SelectedIndexChanged += (s, e) => this.LoadEntry();
            top.Controls.Add(this.cbBOM);
            top.Controls.Add(new Label { Text = "加工份数：", Location = new Point(335, 13), AutoSize = true });
            this.numQty.Location = new Point(410, 10);
            this.numQty.Size = new Size(80, 24);
            this.numQty.Minimum = 1;
            this.numQty.Maximum = 9999;
            this.numQty.DecimalPlaces = 3;
            this.numQty.ValueChanged += (s, e) => this.ShowEntry();
            top.Controls.Add(this.numQty);
            Button btnSave = new Button { Text = "保存审核(F1)", Location = new Point(500, 8), Size = new Size(120, 28) };
            btnSave.Click += (s, e) => this.SaveAndApprove();
            top.Controls.Add(btnSave);
            this.grid.Dock = DockStyle.Fill;
            this.grid.ReadOnly = true;
            this.grid.AllowUserToAddRows = false;
            this.grid.RowHeadersVisible = false;
            this.grid.Columns.Add("Sequence", "序号");
            this.grid.Columns.Add("ItemId", "商品编号");
            this.grid.Columns.Add("BOMQty", "单份数量");
            this.grid.Columns.Add("ProcessingQty", "加工数量");
            this.grid.Columns.Add("Flag", "标志");
            this.Controls.Add(this.grid);
            this.Controls.Add(top);
            this.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F1) this.SaveAndApprove();
                if (e.KeyCode == Keys.Escape) this.Close();
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法做加工单");
                return;
            }
            try
            {
                DataTable bom = new SheetClient().GetBOM("", User.posBranchId);
                this.cbBOM.ValueMember = "Id";
                this.cbBOM.DisplayMember = "BOMName";
                this.cbBOM.DataSource = bom;
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo(ex.Message);
            }
        }

        private void LoadEntry()
        {
            string bomId = BaseUtil.VarToStr(this.cbBOM.SelectedValue);
            this.bomEntry = null;
            if (!string.IsNullOrEmpty(bomId))
            {
                try
                {
                    this.bomEntry = new SheetClient().GetBOMEntry(bomId);
                }
                catch (Exception ex)
                {
                    MessageHelper.ShowInfo(ex.Message);
                }
            }
            this.ShowEntry();
        }

        private void ShowEntry()
        {
            this.grid.Rows.Clear();
            if (this.bomEntry == null)
            {
                return;
            }
            double count = (double)this.numQty.Value;
            foreach (DataRow dr in this.bomEntry.Rows)
            {
                double bomQty = BaseUtil.VarToFloat(dr["BOMQty"]);
                this.grid.Rows.Add(BaseUtil.VarToStr(dr["Sequence"]), BaseUtil.VarToStr(dr["ItemId"]).Trim(), bomQty, Math.Round(bomQty * count, 3), BaseUtil.VarToStr(dr["Flag"]));
            }
        }

        private void SaveAndApprove()
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不可以保存并审核");
                return;
            }
            string bomId = BaseUtil.VarToStr(this.cbBOM.SelectedValue);
            if (string.IsNullOrEmpty(bomId) || this.grid.Rows.Count == 0)
            {
                MessageHelper.ShowInfo("请选择BOM");
                return;
            }
            try
            {
                ProcessingEntity sheet = new ProcessingEntity();
                sheet.Type = "JG";
                sheet.BranchId = User.posBranchId;
                sheet.BOMId = bomId;
                sheet.OperId = User.oper.Id;
                sheet.OperDate = DateTime.Now;
                sheet.ApproveOper = User.oper.Id;
                sheet.ApproveDate = DateTime.Now;
                sheet.ApproveFlag = "1";
                sheet.Memo = "[" + User.posBranchName + "]门店POS生成加工单";
                sheet.Details = new List<ProcessingEntryEntity>();
                foreach (DataGridViewRow row in this.grid.Rows)
                {
                    string itemId = BaseUtil.VarToStr(row.Cells["ItemId"].Value);
                    DataTable price = new ItemBLL().GetItemPrice(itemId, User.posBranchId);
                    sheet.Details.Add(new ProcessingEntryEntity
                    {
                        Sequence = BaseUtil.VarToInt(row.Cells["Sequence"].Value),
                        ItemId = itemId,
                        ProcessingQty = BaseUtil.VarToFloat(row.Cells["ProcessingQty"].Value),
                        RetailPrice = price != null && price.Rows.Count > 0 ? BaseUtil.VarToFloat(price.Rows[0]["RetailPrice"]) : 0,
                        Flag = BaseUtil.VarToStr(row.Cells["Flag"].Value)
                    });
                }
                string sheetId = new SheetClient().SaveAndApproveProcessing(sheet);
                Share.Log("保存审核成功,加工单SaveAndApprove_" + sheetId, true);
                MessageHelper.ShowInfo("保存审核成功");
                this.numQty.Value = 1;
            }
            catch (Exception ex)
            {
                Share.Log("加工单保存审核失败" + ex.Message, false);
                MessageHelper.ShowInfo("保存审核失败：" + ex.Message);
            }
        }
    }
}
