using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo.UserControls.UserControlPay
{
    /// <summary>
    /// 选择扫码支付方式：每种方式一个选项，回车确认（payType 为所选方式的编号）。
    /// 只有一种方式时不必选择：isClose 为 true，payType 即为该方式。
    /// </summary>
    public class OtherScanCodePayType : Form
    {
        /// <summary>
        /// 所选支付方式
        /// </summary>
        public int payType;
        /// <summary>
        /// 只有一种方式，不显示窗口
        /// </summary>
        public bool isClose = false;

        private readonly List<RadioButton> options = new List<RadioButton>();

        public OtherScanCodePayType(Dictionary<int, string> payTypes)
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.Text = "选择支付方式";
            if (payTypes.Count == 1)
            {
                this.payType = payTypes.Keys.First();
                this.isClose = true;
            }
            int y = 15;
            foreach (KeyValuePair<int, string> kv in payTypes)
            {
                RadioButton rb = new RadioButton();
                rb.Text = "F" + (options.Count + 1) + " " + kv.Value;
                rb.Tag = kv.Key;
                rb.Font = new Font("微软雅黑", 12F);
                rb.SetBounds(20, y, 260, 30);
                rb.Checked = options.Count == 0;
                options.Add(rb);
                this.Controls.Add(rb);
                y += 35;
            }
            this.ClientSize = new Size(300, y + 10);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData >= Keys.F1 && keyData < Keys.F1 + options.Count)
            {
                options[keyData - Keys.F1].Checked = true;
                return true;
            }
            if (keyData == Keys.Enter)
            {
                RadioButton chosen = options.FirstOrDefault(o => o.Checked);
                if (chosen != null)
                {
                    this.payType = (int)chosen.Tag;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                return true;
            }
            if (keyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
