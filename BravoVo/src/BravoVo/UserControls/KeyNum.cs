/*
 * Builds an on-screen numeric keypad of fifteen LabNum keys in a 4x4 grid. Digit and point keys
 * send their keyId through KeyClick, and the backspace key sends Keys.Back. The public clear,
 * close and confirm keys get no handler here, so the hosting code attaches their Click events. The
 * appearance properties copy one value onto every key and read it back from labNum1 alone.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    public partial class KeyNum : UserControl
    {
        public KeyNum()
        {
            // Must run before any property or handler is used, since they rely on the LabNum
            // fields it creates.
            InitializeComponent();
        }

        private void KeyClick(object sender, EventArgs e)
        {
            // Shared by eleven keys; the sender's keyId (for example "7" on the top-left key) is
            // posted, not its caption.
            TalleNia_Controls.Win32.Win32Tool.PostKeybdMessage((sender as LabNum).keyId);
        }

        private void BackspaceClick(object sender, EventArgs e)
        {
            TalleNia_Controls.Win32.Win32Tool.KeybdEvent(Keys.Back);
        }

        /// <summary>
        /// 字符BackColor
        /// </summary>
        [Category("自定义"), Description("键盘显示类型 [0] 字母 [1] 数字 默认所有")]
        public Color BtnBackColor
        {
            get { return this.labNum1.BackColor; }
            set
            {
                // ToList snapshots the panel's controls; Cast throws if the panel holds any
                // control that is not a LabNum.
                foreach (LabNum lab in this.tableLayoutPanel1.Controls.Cast<LabNum>().ToList())
                {
                    lab.BackColor = value;
                }
            }
        }

        [Category("自定义"), Description("键盘显示类型 [0] 字母 [1] 数字 默认所有")]
        public BorderStyle BtnBackStyle
        {
            // Reads labNum1 only, so it matches the whole grid only when every key was set through
            // this setter.
            get { return this.labNum1.BorderStyle; }
            set
            {
                foreach (LabNum lab in this.tableLayoutPanel1.Controls.Cast<LabNum>().ToList())
                {
                    lab.BorderStyle = value;
                }
            }
        }

        [Category("自定义"), Description("键盘显示类型 [0] 字母 [1] 数字 默认所有")]
        public BorderStyle PanBackStyle
        {
            get { return this.labNum1.BtnBorderStyle; }
            set
            {
                foreach (LabNum lab in this.tableLayoutPanel1.Controls.Cast<LabNum>().ToList())
                {
                    lab.BtnBorderStyle = value;
                }
            }
        }

        /// <summary>
        /// 字符颜色
        /// </summary>
        public Color BtnForeColor
        {
            get { return this.labNum1.LabForeColor; }
            set
            {
                foreach (LabNum lab in this.tableLayoutPanel1.Controls.Cast<LabNum>().ToList())
                {
                    lab.LabForeColor = value;
                }
            }
        }
    }
}
