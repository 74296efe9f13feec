using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;

namespace BravoVo.ServiceItem
{
    /// <summary>便民服务：列出服务大类（一级服务项目），点击后进入该类服务的录入窗口。</summary>
    public class FrmServiceMenu : Form
    {
        public FrmServiceMenu()
        {
            this.Text = "便民服务";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            FlowLayoutPanel pan = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            List<ServiceItems> bigList = new ServiceItemsBLL().GetServiceItems(1) ?? new List<ServiceItems>();
            foreach (ServiceItems s in bigList)
            {
                ServiceItems item = s;
                Button btn = new Button { Text = item.Name, Size = new Size(130, 50) };
                btn.Click += (o, e) => new FrmServiceItemInput(item.Id, item.Name).ShowDialog();
                pan.Controls.Add(btn);
            }
            if (bigList.Count == 0)
            {
                pan.Controls.Add(new Label { Text = "没有设置便民服务项目。", AutoSize = true });
            }
            this.ClientSize = new Size(460, 60 + ((bigList.Count + 2) / 3) * 60);
            this.Controls.Add(pan);
        }
    }
}
