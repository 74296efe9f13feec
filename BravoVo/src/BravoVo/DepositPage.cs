using System.Drawing;
using System.Windows.Forms;
using BravoVo.FuctionForm.Deposit;

namespace BravoVo
{
    /// <summary>定金业务：“收定金”与“定金兑换（取货）”两页。</summary>
    public class DepositPage : Form
    {
        public DepositPage()
        {
            this.Text = "定金业务";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(900, 600);
            TabControl tab = new TabControl { Dock = DockStyle.Fill };
            TabPage pageC = new TabPage("收定金");
            pageC.Controls.Add(new DepositCContr { Dock = DockStyle.Fill });
            TabPage pageQ = new TabPage("定金兑换");
            pageQ.Controls.Add(new DepositQContr { Dock = DockStyle.Fill });
            tab.TabPages.Add(pageC);
            tab.TabPages.Add(pageQ);
            this.Controls.Add(tab);
        }
    }
}
