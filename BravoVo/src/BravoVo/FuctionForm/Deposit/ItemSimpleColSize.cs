using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.FuctionForm.Deposit
{
    /// <summary>
    /// 色码尺寸选择（简单布局，8 个以内）：每个色码尺寸一个按钮（颜色+尺码、色码编码、库存），
    /// 单击或方向键选中，SelectItemColSize 为选中的那一行。
    /// </summary>
    public class ItemSimpleColSize : UserControl
    {
        DataTable _dt;
        int selectIndex;
        FlowLayoutPanel panItems = new FlowLayoutPanel();

        /// <summary>
        /// The first variant is selected until another is clicked or reached with the arrow keys.
        /// </summary>
        public DataRow SelectItemColSize
        {
            get { return _dt.Rows[selectIndex]; }
        }

        public ItemSimpleColSize(DataTable dt)
        {
            _dt = dt;
            panItems.Dock = DockStyle.Fill;
            panItems.Padding = new Padding(10);
            Controls.Add(panItems);
            for (int i = 0; i < _dt.Rows.Count; i++)
            {
                DataRow dr = _dt.Rows[i];
                Button btn = new Button();
                btn.Size = new Size(140, 80);
                btn.Margin = new Padding(6);
                btn.Font = new Font("微软雅黑", 10.5F);
                btn.FlatStyle = FlatStyle.Flat;
                // An empty StockQty (no stock data) leaves the stock line out.
                btn.Text = dr["ColorName"] + " " + dr["SizeName"] + "\n" + dr["ColSize"]
                    + (dr["StockQty"].ToString() == string.Empty ? "" : "\n库存:" + dr["StockQty"]);
                btn.Tag = i;
                btn.Click += (s, e) => SelectVariant((int)((Button)s).Tag);
                panItems.Controls.Add(btn);
            }
            if (_dt.Rows.Count > 0) SelectVariant(0);
        }

        private void SelectVariant(int index)
        {
            selectIndex = index;
            for (int i = 0; i < panItems.Controls.Count; i++)
                panItems.Controls[i].BackColor = i == index ? Color.FromArgb(255, 219, 238, 255) : Color.White;
            panItems.Controls[index].Focus();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Left/Up and Right/Down step through the variants and stop at either end.
            if (_dt.Rows.Count > 0 && (keyData == Keys.Left || keyData == Keys.Up))
            {
                SelectVariant(Math.Max(selectIndex - 1, 0));
                return true;
            }
            if (_dt.Rows.Count > 0 && (keyData == Keys.Right || keyData == Keys.Down))
            {
                SelectVariant(Math.Min(selectIndex + 1, _dt.Rows.Count - 1));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
