using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>
    /// 付款数字键盘：数字键把按键发给当前焦点控件；清除、关闭、确认执行 setXxxAction 设置的动作。
    /// IsPosBack 为 true 时退格键也作为按键发送。
    /// </summary>
    public class KeyBoard : UserControl
    {
        private Action clearAction;
        private Action closeAction;
        private Action enterAction;
        private readonly TableLayoutPanel table = new TableLayoutPanel();
        private readonly Button btnClose;

        public bool IsPosBack { get; set; }

        public KeyBoard()
        {
            this.IsPosBack = true;
            this.table.Dock = DockStyle.Fill;
            this.table.ColumnCount = 4;
            this.table.RowCount = 4;
            for (int i = 0; i < 4; i++)
            {
                this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
                this.table.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            }
            string[] keys = { "7", "8", "9", "←", "4", "5", "6", "清除", "1", "2", "3", "关闭", "0", "00", ".", "确认" };
            foreach (string k in keys)
            {
                Button b = new Button { Text = k, Dock = DockStyle.Fill, Margin = new Padding(1), FlatStyle = FlatStyle.Flat, TabStop = false };
                b.Click += (s, e) => this.OnKey(k);
                this.table.Controls.Add(b);
                if (k == "关闭") this.btnClose = b;
            }
            this.Controls.Add(this.table);
        }

        public bool ShowClose { get { return this.btnClose.Visible; } set { this.btnClose.Visible = value; } }

        public void setClearAction(Action action) { this.clearAction = action; }
        public void setCloseAction(Action action) { this.closeAction = action; }
        public void setEnterAction(Action action) { this.enterAction = action; }

        private void OnKey(string k)
        {
            switch (k)
            {
                case "清除": if (this.clearAction != null) this.clearAction(); break;
                case "关闭": if (this.closeAction != null) this.closeAction(); break;
                case "确认": if (this.enterAction != null) this.enterAction(); else SendKeys.Send("{ENTER}"); break;
                case "←": SendKeys.Send("{BACKSPACE}"); break;
                default: SendKeys.Send(k); break;
            }
        }
    }

    /// <summary>付款面板右侧的小数字键盘（与 KeyBoard 相同的动作）。</summary>
    public class NumBoard : KeyBoard
    {
    }

    /// <summary>已付款明细列表：每行付款方式和金额。</summary>
    public class ListDetail : UserControl
    {
        private readonly ListView list = new ListView();

        public ListDetail()
        {
            this.list.Dock = DockStyle.Fill;
            this.list.View = View.Details;
            this.list.HeaderStyle = ColumnHeaderStyle.None;
            this.list.FullRowSelect = true;
            this.list.Columns.Add("", 160);
            this.list.Columns.Add("", 100, HorizontalAlignment.Right);
            this.Controls.Add(this.list);
        }

        public int Count { get { return this.list.Items.Count; } }

        public void InsertDetail(string name, string amt)
        {
            this.list.Items.Add(new ListViewItem(new[] { name, amt }));
        }

        public void Clear()
        {
            this.list.Items.Clear();
        }
    }
}
