using System;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.RetailPos.RetailPosForm;

namespace BravoVo.OnlineOrder
{
    /// <summary>
    /// 订单处理：分页放送货单、预订单、享钱异常订单、待处理订单；每页的 CurrentParent 为本窗口（处理完一单后关闭）。
    /// 按键先交给当前页（keyOnOrder），Esc 关闭。
    /// </summary>
    public class OrderMain : Form
    {
        public RetailPageServer retailPageServer;

        private readonly TabControl tabOrder = new TabControl();

        public OrderMain(RetailPageServer retailPageServer)
        {
            this.retailPageServer = retailPageServer;
            this.Text = "订单处理";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.KeyPreview = true;
            this.ClientSize = new Size(1000, 640);
            this.tabOrder.Dock = DockStyle.Fill;
            this.Controls.Add(this.tabOrder);
            DeliveryNoteOrder delivery = new DeliveryNoteOrder { CurrentParent = this };
            RetailIndentOrder indent = new RetailIndentOrder { CurrentParent = this };
            ErrorEvtatixOnlineOrder error = new ErrorEvtatixOnlineOrder { CurrentParent = this };
            OnlineOrderPending pending = new OnlineOrderPending { CurrentParent = this };

            this.AddPage("送货单", delivery);
            this.AddPage("预订单", indent);
            this.AddPage("享钱异常订单", error);
            this.AddPage("待处理订单", pending);
            this.KeyDown += new KeyEventHandler(this.OrderMain_KeyDown);
        }

        private void AddPage(string title, Control content)
        {
            TabPage page = new TabPage(title);
            // 页面先取标签区大小：页面内容在 Load 里绑定列表，过小时 Mono 的 ListBox 会把选中的首单滚出视野
            page.Size = this.tabOrder.DisplayRectangle.Size;
            content.Dock = DockStyle.Fill;
            page.Controls.Add(content);
            this.tabOrder.TabPages.Add(page);
        }

        private void OrderMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
                return;
            }
            TabPage page = this.tabOrder.SelectedTab;
            keyToOrder order = page != null && page.Controls.Count > 0 ? page.Controls[0] as keyToOrder : null;
            if (order != null && order.keyOnOrder(e.KeyCode))
            {
                e.Handled = true;
            }
        }
    }
}
