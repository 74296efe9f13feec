using JalnoVo;
using BravoVo.App_Code;
using BravoVo.UserControls;
using BravoVo.UserControls.RetailPos.headers;
using BravoVo.UserControls.function;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// AI识别商品选择：秤上商品稳定后，识图结果以商品块列出，点选一个即加入销售。
    /// 秤盘清空（稳定零重）时自动关闭。
    /// </summary>
    public class ShowAIItemInfo : Form
    {
        private readonly HeaderBalance headerBalance;
        private readonly pageBorder pageBorder1 = new pageBorder();
        private readonly FlowLayoutPanel flowItems = new FlowLayoutPanel();
        private readonly Label labEmpty = new Label();

        /// <summary>识别出的商品（再次识别时由销售界面更新，随后调用 ShowItem）</summary>
        public List<Item> YYItem { get; set; }

        /// <summary>选中商品的编号</summary>
        public string ItemId { get; set; }

        public ShowAIItemInfo(List<Item> aiItemList, HeaderBalance headerBalance)
        {
            this.YYItem = aiItemList;
            this.headerBalance = headerBalance;

            this.Name = "ShowAIItemInfo";
            this.Text = "AI识别商品";
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.KeyPreview = true;
            this.BackColor = Color.White;
            this.ClientSize = new Size(800, 600);

            this.pageBorder1.Dock = DockStyle.Top;
            this.pageBorder1.Height = 30;
            this.pageBorder1.labStrText = "AI识别商品 (Esc 关闭)";
            this.pageBorder1.TitleBackColor = Color.FromArgb(97, 116, 140);
            this.pageBorder1.eleClickClose += (s, e) => this.Close();

            this.flowItems.Dock = DockStyle.Fill;
            this.flowItems.AutoScroll = true;
            this.flowItems.Padding = new Padding(6);

            this.labEmpty.Dock = DockStyle.Fill;
            this.labEmpty.TextAlign = ContentAlignment.MiddleCenter;
            this.labEmpty.Font = new Font("微软雅黑", 16F);
            this.labEmpty.Text = "未识别到商品";
            this.labEmpty.Visible = false;

            this.Controls.Add(this.flowItems);
            this.Controls.Add(this.labEmpty);
            this.Controls.Add(this.pageBorder1);

            this.Load += ShowAIItemInfo_Load;
            this.FormClosed += ShowAIItemInfo_FormClosed;
            this.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) this.Close(); };
        }

        private void ShowAIItemInfo_Load(object sender, EventArgs e)
        {
            YouYouSetting.ShowItemIsOpen = true;
            if (this.headerBalance != null)
            {
                this.headerBalance.CloseShowAIItem += HeaderBalance_CloseShowAIItem;
            }
            ShowItem();
        }

        private void ShowAIItemInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            YouYouSetting.ShowItemIsOpen = false;
            if (this.headerBalance != null)
            {
                this.headerBalance.CloseShowAIItem -= HeaderBalance_CloseShowAIItem;
            }
        }

        /// <summary>秤盘已清空：关闭选择（事件来自称重计时器）。</summary>
        private void HeaderBalance_CloseShowAIItem()
        {
            if (this.IsDisposed)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(this.Close));
                return;
            }
            this.Close();
        }

        /// <summary>按 YYItem 重排商品块。</summary>
        public void ShowItem()
        {
            this.flowItems.SuspendLayout();
            this.flowItems.Controls.Clear();
            AIItemShowMode mode = Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width ? AIItemShowMode.Vertical : AIItemShowMode.horizontal;
            if (this.YYItem != null)
            {
                foreach (Item item in this.YYItem)
                {
                    AIItemControl control = new AIItemControl(mode);
                    control.Margin = new Padding(4);
                    control.ItemId = item.Id;
                    control.ItemCode = item.BarCode;
                    control.ItemName = item.ItemName;
                    control.UnitName = item.UnitName;
                    control.Price = item.RetailPrice;
                    control.itemClick += Item_Click;
                    this.flowItems.Controls.Add(control);
                }
            }
            this.labEmpty.Visible = this.flowItems.Controls.Count == 0;
            this.flowItems.Visible = !this.labEmpty.Visible;
            this.flowItems.ResumeLayout();
        }

        private void Item_Click(object sender, EventArgs e)
        {
            AIItemControl control = sender as AIItemControl;
            if (control == null)
            {
                return;
            }
            this.ItemId = control.ItemId;
            this.DialogResult = DialogResult.OK;
        }
    }
}
