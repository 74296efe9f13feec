using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 分页条：首页/上一页/下一页/末页和“共 N 条 第 x/y 页”。翻页后改 PageIndex 并引发 OnPageChanged，
    /// 页面取数后调用 DrawControl(总条数) 重画。
    /// </summary>
    public class PagerControl : UserControl
    {
        private readonly Button btnFirst = new Button();
        private readonly Button btnPrev = new Button();
        private readonly Button btnNext = new Button();
        private readonly Button btnLast = new Button();
        private readonly Label labInfo = new Label();

        public event EventHandler OnPageChanged;

        public int PageIndex { get; set; }

        public int PageSize { get; set; }

        public int RecordCount { get; set; }

        public int PageCount
        {
            get { return (this.RecordCount <= 0 || this.PageSize <= 0) ? 1 : ((this.RecordCount - 1) / this.PageSize) + 1; }
        }

        public PagerControl()
        {
            this.PageIndex = 1;
            this.PageSize = 100;
            this.labInfo.Dock = DockStyle.Fill;
            this.labInfo.TextAlign = ContentAlignment.MiddleLeft;
            this.labInfo.Font = new Font("微软雅黑", 10F);
            this.Controls.Add(this.labInfo);
            this.AddButton(this.btnLast, "末页", () => this.PageCount);
            this.AddButton(this.btnNext, "下一页", () => this.PageIndex + 1);
            this.AddButton(this.btnPrev, "上一页", () => this.PageIndex - 1);
            this.AddButton(this.btnFirst, "首页", () => 1);
            this.DrawControl(0);
        }

        private void AddButton(Button btn, string text, Func<int> target)
        {
            btn.Text = text;
            btn.Dock = DockStyle.Right;
            btn.Width = 70;
            btn.Click += (s, e) => this.GoTo(target());
            this.Controls.Add(btn);
        }

        private void GoTo(int pageIndex)
        {
            pageIndex = Math.Max(1, Math.Min(pageIndex, this.PageCount));
            if (pageIndex == this.PageIndex)
            {
                return;
            }
            this.PageIndex = pageIndex;
            if (this.OnPageChanged != null)
            {
                this.OnPageChanged(this, EventArgs.Empty);
            }
            else
            {
                this.DrawControl(this.RecordCount);
            }
        }

        /// <summary>
        /// 按总条数重画：页号落到 1..页数 内，首页/上一页在第 1 页、下一页/末页在末页时不可用。
        /// </summary>
        public void DrawControl(int count)
        {
            this.RecordCount = count;
            this.PageIndex = Math.Max(1, Math.Min(this.PageIndex, this.PageCount));
            this.labInfo.Text = string.Format("共 {0} 条  第 {1}/{2} 页", count, this.PageIndex, this.PageCount);
            this.btnFirst.Enabled = this.btnPrev.Enabled = this.PageIndex > 1;
            this.btnNext.Enabled = this.btnLast.Enabled = this.PageIndex < this.PageCount;
        }
    }
}
