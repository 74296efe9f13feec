/*
 * Hosts one of two payment-setting pages inside ControlPanel, with a button strip for switching
 * between them. The Active field records which page is current. Every switch, whether by click,
 * arrow key or F12, sets Active, recolours the buttons through SetActiveBtn and then replaces the
 * hosted child form. The first page is loaded when the form is Shown, and F12 toggles the strip.
 * Close requests raised by either child form are passed up through this form's own CloseFather
 * event.
 */
using System;
using System.Windows.Forms;
using BravoVo.MenuSetting.SystemSetting;

namespace BravoVo.MainMenu.SystemSetting
{
    /// <summary>
    /// 功能名称：支付设置
    /// </summary>
    public partial class EvtatixAlipaySetting : Form
    {
        public event SettingMenu.ChildClose CloseFather;
        /// <summary>
        /// Wraps the strip's visibility; ProcessCmdKey reads it to decide whether arrow keys may
        /// switch pages.
        /// </summary>
        public bool IsShowBtnPanle
        {
            get { return BottonPanel.Visible; }
            set
            {
                BottonPanel.Visible = value;
            }
        }

        public EvtatixAlipaySetting()
        {
            this.InitializeComponent();
            // The strip starts hidden, so F12 is the only way shown here to reveal it.
            this.IsShowBtnPanle = false;
        }

        /// <summary>
        /// Starts on the first page, matching what the Shown handler loads, so clicking that same
        /// button first does nothing.
        /// </summary>
        BtnActive Active = BtnActive.EVTATIXSetting;
        private enum BtnActive
        {
            EVTATIXSetting=1,
            AliPaySetting=2
        }

        private void ShowEVTATIXSetting()
        {
            // Takes the previous page out of the panel before the new one is added, so only one
            // child form sits in ControlPanel.
            ControlPanel.Controls.Clear();
            // A form with TopLevel false can be parented to a panel, and maximised it fills
            // ControlPanel.
            NewEvtatixSetInfo frm = new NewEvtatixSetInfo
            {
                TopLevel = false,
                Parent = ControlPanel,
                WindowState = FormWindowState.Maximized
            };
            // Forwards the child's close request to whoever subscribed to this form's CloseFather.
            frm.CloseFather += CloseChild;
            frm.Show();
        }

        private void ShowAliPaySetting()
        {
            ControlPanel.Controls.Clear();
            NewAlipaySetting frm = new NewAlipaySetting
            {
                TopLevel = false,
                Parent = ControlPanel,
                WindowState = FormWindowState.Maximized
            };
            frm.CloseFather += CloseChild;
            frm.Show();
        }

        private void SetActiveBtn()
        {
            switch (this.Active)
            {
                case BtnActive.EVTATIXSetting:
                    // The active button gets the highlight colour and the other goes back to
                    // white, so one button is marked at a time.
                    this.EvtatixSettingBtn.BackColor = System.Drawing.Color.FromArgb(255, 219, 238, 255);
                    this.AlipaySettingBtn.BackColor = System.Drawing.Color.White;
                    break;
                case BtnActive.AliPaySetting:
                    this.EvtatixSettingBtn.BackColor = System.Drawing.Color.White;
                    this.AlipaySettingBtn.BackColor = System.Drawing.Color.FromArgb(255, 219, 238, 255); break;
            }
        }

        private void EvtatixAlipaySetting_Shown(object sender, EventArgs e)
        {
            this.SetActiveBtn();
            this.ShowEVTATIXSetting();
        }

        private void EvtatixSettingBtn_Click(object sender, EventArgs e)
        {
            if (this.Active == BtnActive.EVTATIXSetting)
            {
                return;
            }
            this.Active = BtnActive.EVTATIXSetting;
            this.SetActiveBtn();
            this.ShowEVTATIXSetting();
        }

        private void AlipaySettingBtn_Click(object sender, EventArgs e)
        {
            if (this.Active == BtnActive.AliPaySetting)
            {
                return;
            }
            this.Active = BtnActive.AliPaySetting;
            this.SetActiveBtn();
            this.ShowAliPaySetting();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Win32 key-down and system-key-down message ids; other messages, such as key-up, fall
            // straight through to the base.
            const int WM_KEYDOWN = 256;
            const int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    // Left and Right only switch pages while the tab strip is showing, and like
                    // the button clicks they leave the page alone when it is already active.
                    case Keys.Left:
                        //左方向键
                        if (this.IsShowBtnPanle && this.Active != BtnActive.EVTATIXSetting)
                        {
                            this.Active = BtnActive.EVTATIXSetting;
                            this.SetActiveBtn();
                            this.ShowEVTATIXSetting();
                        }
                        break;
                    case Keys.Right:
                        //右方向键
                        if (this.IsShowBtnPanle && this.Active != BtnActive.AliPaySetting)
                        {
                            this.Active = BtnActive.AliPaySetting;
                            this.SetActiveBtn();
                            this.ShowAliPaySetting();
                        }
                        break;
                    // While the strip is showing, F12 first reloads the first page, even if it is
                    // already active, and then hides the strip. For example, with the strip
                    // visible on the Alipay page, F12 loads the first page and hides the strip,
                    // and Left and Right are then ignored until F12 shows it again.
                    case Keys.F12:
                        //F12
                        if (this.IsShowBtnPanle)
                        {
                            this.Active = BtnActive.EVTATIXSetting;
                            this.SetActiveBtn();
                            this.ShowEVTATIXSetting();
                        }
                        this.IsShowBtnPanle = !this.IsShowBtnPanle;
                        break;
                }
            }
            // Handled keys are still passed to the base, whose result is returned, so this method
            // never marks a key as consumed itself.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void CloseChild()
        {
            // Raised only when someone has subscribed; with no subscriber, a child's close request
            // goes nowhere.
            if(this.CloseFather!=null)
            {
                this.CloseFather();
            }
        }
    }
}
