using BravoVo.UserControls.Btn;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 店长日志报表的标题栏：每个报表一个按钮，点击或热键切换
    /// </summary>
    public class ManagerTitle : UserControl
    {
        private readonly FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// 功能项点击
        /// </summary>
        [System.ComponentModel.Category("自定义"), System.ComponentModel.Description("功能项点击")]
        public event EventHandler eleClick;

        public ManagerTitle()
        {
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Padding = new Padding(6, 0, 0, 0);
            // ManagerMain 按按钮文字选择报表，文字与其 switch 一致
            this.AddTitle("类别采购销售", Keys.F3);
            this.AddTitle("时段销售促销", Keys.F4);
            this.AddTitle("收支情况", Keys.F5);
            this.AddTitle("收益往来", Keys.F6);
            this.AddTitle("销售排行", Keys.F7);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Margin = new Padding(0);
            this.Size = new Size(794, 58);
        }

        private void AddTitle(string text, Keys hotKey)
        {
            BtnThree btn = new BtnThree();
            btn.BackColor = Color.FromArgb(208, 214, 226);
            btn.BtnFont = new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btn.BtnForeColor = Color.FromArgb(51, 51, 51);
            btn.BtnText = text;
            btn.DefaultBackColor = Color.FromArgb(208, 214, 226);
            btn.DeFaultFontColor = Color.FromArgb(51, 51, 51);
            btn.HotKey = hotKey;
            btn.Margin = new Padding(0, 0, 4, 0);
            btn.SelectdFontColor = Color.White;
            btn.SelectedBackColor = Color.FromArgb(4, 146, 255);
            btn.SelectStatus = BtnThreeSelectStatus.Default;
            btn.Size = new Size(110, 55);
            btn.eleClick += this.btn_Click;
            this.flowLayoutPanel1.Controls.Add(btn);
        }

        private void btn_Click(object sender, EventArgs e)
        {
            //使其他按钮失去选择状态
            foreach (BtnThree btn in this.flowLayoutPanel1.Controls.Cast<BtnThree>().Where(x => x != sender && x.SelectStatus == BtnThreeSelectStatus.Selected))
            {
                btn.SelectStatus = BtnThreeSelectStatus.Default;
            }
            if (eleClick != null)
            {
                eleClick(sender, e);
            }
        }

        /// <summary>
        /// 触发热键
        /// </summary>
        public bool TriggetHotKey(Keys keyData)
        {
            BtnThree btnThree = this.OperateTitles.FirstOrDefault(x => x.HotKey == keyData);
            if (btnThree == null)
            {
                return false;
            }
            btn_Click(btnThree, null);
            btnThree.SelectStatus = BtnThreeSelectStatus.Selected;
            return true;
        }

        public IEnumerable<BtnThree> OperateTitles
        {
            get { return this.flowLayoutPanel1.Controls.Cast<BtnThree>().Where(x => x.Visible); }
        }
    }
}
