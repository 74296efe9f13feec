/*
 * Shows the rows of a promotion DataTable in a grid, lets the cashier tick the items to take as
 * gifts or exchange purchases, and hands the ticked rows back as PosReturnTable entries. A row's
 * ticked state lives in its first-column image cell: Tag 1 with the checked image, Tag 0 with the
 * empty one. Load, the F1 key, mouse clicks and the OK handler all read or write that Tag. In
 * pick-N mode (PresentFlag "0") ticking past ChooseNum unticks another row. PromotionNo and
 * IsExchange are read only when OK runs, and PositemList is filled only when OK succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using BravoVo.App_Code;
using Quanerel.Core;
using JalnoVo;
using BravoVo.UserControls;
using DorraVik;
using BravoVo.UserControls.function;

namespace BravoVo
{
    public partial class ShowPGPick : System.Windows.Forms.Form
    {
        /// <summary>
        /// Source table bound to the grid; row 0 alone supplies PresentFlag, PresentChooseNum and
        /// PromotionFun for the whole dialog.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// Pick-N mode flag. It compares the boxed cell value with the string "0", so it is true
        /// only when the column holds that string.
        /// </summary>
        bool isPresnetNum;
        /// <summary>
        /// Most rows that may be ticked in pick-N mode; on load it is reduced to the row count, so
        /// 3 with only 2 rows becomes 2.
        /// </summary>
        int ChooseNum;
        /// <summary>
        /// Result of the dialog, assigned only just before DialogResult becomes OK.
        /// </summary>
        List<PosReturnTable> positemList;

        public List<PosReturnTable> PositemList
        {
            get { return positemList; }
            set { positemList = value; }
        }
        /// <summary>
        /// Guards btn_ok_Click against running again while it is still busy; every return path
        /// inside the try clears it, as does the catch.
        /// </summary>
        bool isBusy = false;
        string promotionNo = string.Empty;
        /// <summary>
        /// 促销单号
        /// </summary>
        public string PromotionNo
        {
            get { return promotionNo; }
            set { promotionNo = value; }
        }
        bool isExchange = false;
        /// <summary>
        /// 是允许换购
        /// </summary>
        public bool IsExchange
        {
            get { return isExchange; }
            set { isExchange = value; }
        }

        /// <summary>
        /// The table is stored before InitializeComponent. Turning AutoGenerateColumns off keeps
        /// only the designer columns, each bound through its DataPropertyName.
        /// </summary>
        public ShowPGPick(DataTable dt)
        {    
            this.dt = dt;         
            InitializeComponent();
            this.dataGridView1.AutoGenerateColumns = false;
        }

        private void ShowPGPick_Load(object sender, EventArgs e)
        {
            isPresnetNum = dt.Rows[0]["PresentFlag"].Equals("0");
            ChooseNum = BaseUtil.VarToInt(dt.Rows[0]["PresentChooseNum"]);
            string PromotionFun = BaseUtil.VarToStr(dt.Rows[0]["PromotionFun"]);
            if (dt.Rows.Count < ChooseNum) ChooseNum = dt.Rows.Count;
            // Only promotion function "16" shows the gift labels under the grid.
            if ("16".Equals(PromotionFun))
            {
                string presentFlag = BaseUtil.VarToStr(dt.Rows[0]["PresentFlag"]);
                int presentNum = BaseUtil.VarToInt(dt.Rows[0]["PresentChooseNum"]);
                this.SetPresentMessage(presentFlag, presentNum);
            }
            dataGridView1.DataSource = dt;
            int category = 0;
            // Every row starts ticked. In pick-N mode only the first ChooseNum rows stay ticked,
            // so ChooseNum 2 with 4 rows leaves rows 0 and 1 ticked and rows 2 and 3 unticked. Any
            // row with a positive PromotionPrice switches the title to the exchange wording.
            foreach (DataGridViewRow dr in dataGridView1.Rows)
            {
                if (BaseUtil.VarToFloat(dr.Cells["PromotionPrice"].Value) > 0)
                {
                    pageBorder1.labtit.Text = "选择换购商品";
                    this.Text = pageBorder1.labtit.Text;
                }
                ((DataGridViewImageCell)dr.Cells[0]).Tag = 1;
                if (isPresnetNum && (category + 1) > ChooseNum)
                {
                    ((DataGridViewImageCell)dr.Cells[0]).Tag = 0;
                    ((DataGridViewImageCell)dr.Cells[0]).Value = BravoVo.Properties.Resources._check;
                }
                category++;
            }
            // Focusing the grid and selecting row 0 lets F1 act at once on a selected row.
            dataGridView1.Select();
            dataGridView1.Rows[0].Selected = true;
        }

        /// <summary>
        /// Runs before the focused control sees the key, so Esc, Enter and F1 work from anywhere in
        /// the dialog. It always falls through to the base call.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 256;//0x0100
            int WM_SYSKEYDOWN = 260;//0x0104
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        break;
                    case Keys.Enter:
                        // The OK handler ignores its arguments, so nulls are fine here.
                        btn_ok_Click(null, null);
                        break;
                    case Keys.F1:
                        if (dataGridView1.SelectedRows.Count > 0)
                        {
                            // This index is also used on dt.Rows, which holds only while grid row
                            // order matches table order.
                            int rowIndex = dataGridView1.Rows.IndexOf(dataGridView1.SelectedRows[0]);
                            DataGridViewImageCell dic = (DataGridViewImageCell)dataGridView1.Rows[rowIndex].Cells[0];

                            string Promotionsheet = dt.Rows[rowIndex]["Promotionsheet"].ToString();
                            if (BaseUtil.VarToInt(dic.Tag) == 0)
                            {
                                dic.Tag = 1;
                                dic.Value = BravoVo.Properties.Resources._checked;
                            }
                            else
                            {
                                dic.Tag = 0;
                                dic.Value = BravoVo.Properties.Resources._check;
                            }
                            // Outside pick-N mode, every row from another promotion sheet is
                            // unticked, so ticks stay within one sheet. This happens even when the
                            // toggled row was just unticked. The break then skips the count limit.
                            if (!isPresnetNum)
                            {
                                foreach (DataGridViewRow dr in dataGridView1.Rows)
                                {
                                    if (Promotionsheet != dr.Cells["Promotionsheet"].Value.ToString())
                                    {
                                        DataGridViewImageCell dir = (DataGridViewImageCell)dr.Cells[0];
                                        dir.Tag = 0;
                                        dir.Value = BravoVo.Properties.Resources._check;
                                    }
                                }
                                break;
                            }
                            // Ticked rows in grid order. Tag holds the int 1 or 0, so ToString
                            // yields "1" or "0".
                            List<DataGridViewRow> dr_qyery = (from r in dataGridView1.Rows.Cast<DataGridViewRow>() where r.Cells[0].Tag.ToString() == "1" orderby r.Index select r).ToList();
                            int sum_row = dr_qyery.Count();
                            if (ChooseNum < sum_row)//超出设定范围则取消最前勾选行
                            {
                                // Unticks the first ticked row after the toggled one, or wraps to
                                // the first ticked row. With ChooseNum 2 and rows 0 and 1 ticked,
                                // F1 on row 3 finds nothing after 3, so row 0 is unticked. F1 on
                                // row 0 with rows 0 and 1 ticked would instead untick row 0 itself
                                // rather than add to it.
                                int changeRow = dr_qyery.Where(x => x.Index != rowIndex).Where(x => x.Index > rowIndex).FirstOrDefault() == null ? dr_qyery.First().Index : dr_qyery.Where(x => x.Index != rowIndex).Where(x => x.Index > rowIndex).FirstOrDefault().Index;
                                DataGridViewImageCell dic2 = (DataGridViewImageCell)dataGridView1.Rows[changeRow].Cells[0];
                                dic2.Tag = 0;
                                dic2.Value = BravoVo.Properties.Resources._check;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            try
            {
              
                // Commits any cell still being edited so the ThresholdQty values read below are
                // current.
                this.dataGridView1.EndEdit();
                if (isBusy) return;
                isBusy = true;
                List<PosReturnTable> oldlist = new List<PosReturnTable>();
                // When this system setting is "1", zero or negative quantities are accepted.
                bool IsPresent = BufferList.GetSysSettingById("Retail_Presenter_option").Value.Equals("1");

                int sum_row = dataGridView1.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[0].Tag.ToString() == "1").Count();
                // Gift picks outside exchange mode need exactly ChooseNum ticked rows, not fewer.
                if (isExchange == false && isPresnetNum && sum_row != ChooseNum)
                {
                    MessageHelper.ShowInfo("赠品必须赠送" + ChooseNum + "种商品。");
                    isBusy = false;
                    this.dataGridView1.BeginEdit(true);
                    return;
                }
                List<CybeLix.OverAlllimit> overAlllimit = new List<CybeLix.OverAlllimit>();
                string presentFlag = string.Empty;
                // Online, both the overall limits and the present flag come from the promotion
                // service. Offline, only the flag comes from local data, so overAlllimit stays
                // empty and the hidden grid columns supply the limits.
                if (isExchange == true)
                {
                    if (NetworkTool.Instance().Internet)
                    {
                       overAlllimit = new CybeLix.PromotionClient().GetOverAlllimit(promotionNo);
                       presentFlag = new CybeLix.PromotionClient().GetPromotionPresentFlag(promotionNo);
                    }
                    else
                    {
                        presentFlag = new PromotionBLL().GetPromotionPresentFlag(promotionNo);
                    }

                    // Flag "0" in exchange mode allows only one ticked row.
                    if (presentFlag == "0" && sum_row > 1)
                    {
                        MessageHelper.ShowInfo("当前促销[" + promotionNo + "]换购方式是其一，最多只能换购一件商品。");
                        isBusy = false;
                        return ;
                    }
                }

                // Each ticked row is checked in this order: quantity present, then positive unless
                // IsPresent, then not above UserQty, then within the exchange limit. The first
                // failure returns and, where possible, puts the cursor in that row's quantity
                // cell.
                foreach (DataGridViewRow dr in dataGridView1.Rows)
                {
                    if (BaseUtil.VarToInt((dr.Cells[0] as DataGridViewImageCell).Tag) == 1)
                    {
                        string ItemName = dr.Cells["ItemName"].Value.ToString().Trim();
                        if (dr.Cells["ThresholdQty"].Value.ToString().Trim().Equals(""))
                        {
                            MessageHelper.ShowInfo("请输入商品数量。");
                            isBusy = false;
                            return;
                        }

                        if (BaseUtil.VarToFloat(dr.Cells["ThresholdQty"].Value) <= 0 && !IsPresent)
                        {
                            MessageHelper.ShowInfo(ItemName.ToString() + " 数量必须大于0。");
                            isBusy = false;
                            this.dataGridView1.CurrentCell = dr.Cells["ThresholdQty"];
                            this.dataGridView1.BeginEdit(true);
                            return;
                        }
                        if (Convert.ToDouble(dr.Cells["ThresholdQty"].Value) > Convert.ToDouble(dr.Cells["UserQty"].Value))
                        {
                            MessageHelper.ShowInfo("商品[" + dr.Cells["ItemName"].Value?.ToString() + "]最大赠送数量为" + Convert.ToDouble(dr.Cells["UserQty"].Value) + "。");
                            isBusy = false;
                            this.dataGridView1.CurrentCell = dr.Cells["ThresholdQty"];
                            this.dataGridView1.BeginEdit(true);
                            return;
                        }

                        if (isExchange == true)
                        {
                            double overAlllimitQty = 0d;
                            double actualQty = 0d;
                            if (overAlllimit.Any())
                            {
                                // A limit entry matches only when ItemId and Barcode both match;
                                // ItemId is trimmed on both sides, but the cell barcode is not.
                                List<CybeLix.OverAlllimit> OverAlllimitList = overAlllimit.Where(s => s.ItemId.Trim() == dr.Cells["ItemId"].Value.ToString().Trim() && s.Barcode.Trim() == dr.Cells["Barcode"].Value.ToString()).ToList();
                                if (OverAlllimitList.Any())
                                {
                                    overAlllimitQty = OverAlllimitList[0].OverAlllimitQty;
                                    actualQty = OverAlllimitList[0].ActualQty;
                                }
                            }
                            else
                            {
                                double.TryParse(dr.Cells["OverAlllimitQty"].Value.ToString(), out overAlllimitQty);
                                double.TryParse(dr.Cells["ActualQty"].Value.ToString(), out actualQty);
                            }
                            if (overAlllimitQty <= 0)
                            {
                                overAlllimitQty = 1000000;
                            }
                            double remain = 0;
                            double.TryParse( dr.Cells["ThresholdQty"].Value.ToString() , out remain);
                            // Rejects when the entered quantity is above what is left. A limit of
                            // 5 with 3 already exchanged allows 2, so entering 3 is refused.
                            if (remain > overAlllimitQty - actualQty)
                            {
                                
                                MessageHelper.ShowInfo(string.Format("商品[{0}]换购数量不够,最大换购数量为{1},已换购{2},本次换购{3}", dr.Cells["ItemName"].Value, overAlllimitQty, actualQty, remain));
                                isBusy = false;
                                this.dataGridView1.CurrentCell = dr.Cells["ThresholdQty"];
                                this.dataGridView1.BeginEdit(true);
                                return;
                            }
                        }

                        // ItemPromotionId is filled from the same Promotionsheet value as
                        // Promotionsheet.
                        PosReturnTable tableReturn = new PosReturnTable();
                        tableReturn.Id = dr.Cells["ItemId"].Value.ToString().Trim();
                        tableReturn.Barcode = dr.Cells["Barcode"].Value.ToString();
                        tableReturn.IdName = dr.Cells["ItemName"].Value.ToString().Trim();
                        tableReturn.ItemQty = BaseUtil.VarToFloat(dr.Cells["ThresholdQty"].Value.ToString().Trim());
                        tableReturn.PromotionPrice = BaseUtil.VarToFloat(dr.Cells["PromotionPrice"].Value.ToString().Trim());
                        tableReturn.Promotionsheet = dr.Cells["Promotionsheet"].Value.ToString().Trim();
                        tableReturn.ItemPromotionId = dr.Cells["Promotionsheet"].Value.ToString().Trim();
                        tableReturn.IsItemBarcodeUnit = BaseUtil.VarToBool(dr.Cells["IsItemBarcodeUnit"].Value);
                        oldlist.Add(tableReturn);
                    }
                }
                // With nothing ticked, the prompt reuses the current title, gift or exchange.
                if (oldlist.Count == 0)
                {
                    MessageHelper.ShowInfo("请" + pageBorder1.labtit.Text + "。");
                    isBusy = false;
                    return;
                }
                isBusy = false;
                this.positemList = oldlist;
                // Setting DialogResult on a modal form closes it; PositemList was assigned just
                // before.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                isBusy = false;
                MessageHelper.ShowInfo(ex.Message);
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }


        /// <summary>
        /// A click on the first column toggles the row like F1, but only the pick-N limit is
        /// applied here, not the same-sheet rule.
        /// </summary>
        private void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex > -1 && e.ColumnIndex == 0)
            {
                DataGridViewImageCell dic = (DataGridViewImageCell)dataGridView1.Rows[e.RowIndex].Cells[0];
                if (BaseUtil.VarToInt(dic.Tag) == 0)
                {
                    dic.Tag = 1;
                    dic.Value = BravoVo.Properties.Resources._checked;
                }
                else
                {
                    dic.Tag = 0;
                    dic.Value = BravoVo.Properties.Resources._check;
                }
                if (isPresnetNum)
                {
                    List<DataGridViewRow> dr_qyery = (from r in dataGridView1.Rows.Cast<DataGridViewRow>() where r.Cells[0].Tag.ToString() == "1" orderby r.Index select r).ToList();
                    int sum_row = dr_qyery.Count();
                    if (ChooseNum < sum_row)//超出设定范围则取消最前勾选行
                    {
                        // Same choice as the F1 path: first ticked row after the clicked one, else
                        // the first ticked row.
                        int changeRow = dr_qyery.Where(x => x.Index != e.RowIndex).Where(x => x.Index > e.RowIndex).FirstOrDefault() == null ? dr_qyery.First().Index : dr_qyery.Where(x => x.Index != e.RowIndex).Where(x => x.Index > e.RowIndex).FirstOrDefault().Index;
                        DataGridViewImageCell dic2 = (DataGridViewImageCell)dataGridView1.Rows[changeRow].Cells[0];
                        dic2.Tag = 0;
                        dic2.Value = BravoVo.Properties.Resources._check;
                    }
                }
            }
        }

        /// <summary>
        /// Flag "1" shows the title with its designer text and keeps the count hidden. Any other
        /// flag shows the any-pick text and the count, such as "3种" for 3.
        /// </summary>
        private void SetPresentMessage(string presentFlag, int presentNum)
        {
            if (presentFlag == "1")
            {
                lb_PresentTitle.Visible = true;
            }
            else
            {
                lb_PresentTitle.Text = "赠品任选";
                lb_PresentNum.Text = string.Format("{0}种", presentNum);
                lb_PresentTitle.Visible = lb_PresentNum.Visible = true;
            }
            // Both labels are AutoSize, so Right already reflects the new title width, and the
            // count sits directly after it.
            lb_PresentNum.Left = lb_PresentTitle.Right;
        }

    }
}
