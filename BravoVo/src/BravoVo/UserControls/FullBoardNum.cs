/*
 * Runs an on-screen keyboard whose letter, digit and side panels are shown or hidden through
 * ShowType, and resizes the control to fit whatever is visible. Character keys pass their Tag text
 * to Win32Tool.PostKeybdMessage, and backspace keys call Win32Tool.KeybdEvent with Keys.Back. The
 * clear, close and confirm buttons only re-raise the public events to the host. The 123 and En
 * keys swap between the letter and digit layouts, but only after ShowType has been set to "0" or
 * "1".
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    public partial class FullBoardNum : UserControl
    {
        public event EventHandler eleenterClick;
        public event EventHandler eleNumClick;
        public event EventHandler eleEnClick;
        public event EventHandler elecloseClick;
        public event EventHandler eleClearClick;
        /// <summary>
        /// Stays null until ShowType is set; null or any other value means the combined layout.
        /// </summary>
        private string showType;
        public FullBoardNum()
        {
            InitializeComponent();
        }
        [CategoryAttribute("自定义"),
        DescriptionAttribute("键盘显示类型 [0] 字母 [1] 数字 默认所有")]
        public string ShowType { get {
            return showType;
        }
            set
            {
                // All three panels are shown first so no panel stays hidden from an earlier value.
                showType = value;
                tabBoardNum.Visible = true;
                tabBoardNumManage.Visible = true;
                tabBoardLetter.Visible = true;
                if (showType == "0")
                {
                    tabBoardNum.Visible = false;
                    tabBoardNumManage.Visible = false;
                }
                else if (showType == "1")
                {
                    tabBoardLetter.Visible = false; 
                }
                else
                {
                    // Any other value, null included, shows letters and digits side by side
                    // without the side panel.
                    tabBoardNumManage.Visible = false; 
                }
                // With designer widths 500, 150 and 100, "0" gives 500, "1" gives 250 and the
                // combined layout gives 650.
                this.Width = flowLayoutPanel1.Controls.Cast<TableLayoutPanel>().Where(a => a.Visible).Sum(a => a.Width);
            }
        }

        private void NumClick(object sender, MouseEventArgs e)
        {
            // Tag holds the key's character, such as "Q" or "7".
            TalleNia_Controls.Win32.Win32Tool.PostKeybdMessage((sender as enterCon).Tag.ToString());
        }
        private void clear_Click(object sender, EventArgs e)
        {
            if (eleClearClick != null)
            {
                eleClearClick(sender, e);
            }
        }
        /// <summary>
        /// Wired to MouseUp, so the backspace is sent on release.
        /// </summary>
        private void elebackspace_Click(object sender, MouseEventArgs e)
        {
            TalleNia_Controls.Win32.Win32Tool.KeybdEvent(Keys.Back);
        }
        private void eleclose_Click(object sender, EventArgs e)
        {
            if (elecloseClick != null)
            {
                elecloseClick(sender, e);
            }
        }
        private void eleenter_Click(object sender, EventArgs e)
        {
            if (eleenterClick != null)
            {
                eleenterClick(sender, e);
            }
        }
        private void toNumKey_Click(object sender, EventArgs e)
        {
            // In the combined layout both key sets are already visible, so the toggle does
            // nothing.
            if (this.showType != "0" && this.showType != "1")
            {
                return ;
            }
            ShowType = "1";
            this.Width = tabBoardNum.Width + tabBoardNumManage.Width;
            if (eleNumClick != null)
            {
                eleNumClick(sender, e);
            }
        }
        private void ToLetter_Click(object sender, EventArgs e)
        {
            if (this.showType != "0" && this.showType != "1")
            {
                return ;
            }
            ShowType = "0";
            this.Width = tabBoardLetter.Width;
            if (eleEnClick != null)
            {
                eleEnClick(sender, e);
            }
        }
    }
}
