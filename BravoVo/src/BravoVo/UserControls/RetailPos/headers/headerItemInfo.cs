using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.RetailPos.headers
{
    /// <summary>表头中显示当前商品名称和价格的两行。</summary>
    public class headerItemInfo : UserControl
    {
        public Label labitemName = new Label();
        public Label labitemPrice = new Label();

        public headerItemInfo()
        {
            this.labitemName.Dock = DockStyle.Top;
            this.labitemName.Height = 24;
            this.labitemPrice.Dock = DockStyle.Fill;
            this.labitemPrice.ForeColor = Color.FromArgb(255, 102, 0);
            this.Controls.Add(this.labitemPrice);
            this.Controls.Add(this.labitemName);
        }
    }
}
