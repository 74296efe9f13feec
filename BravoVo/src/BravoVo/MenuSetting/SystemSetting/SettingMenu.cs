/*
 * Shows the system settings window: a column of menu buttons on the left and a panel on the right
 * that hosts one settings page at a time as a child form. A click, an Enter or a Ctrl+Up/Down key
 * runs eleClick. It takes the digit at the end of the button's name, checks the matching character
 * of the operator's CashierGrant string and, if allowed, embeds the page and wires its CloseFather
 * event to CloseChild. The current item is the button whose BackgroundColor equals the ARGB
 * 255,219,238,255 highlight. SetBackColor moves that highlight, and the keyboard code reads it to
 * find where it is.
 */
using JalnoVo;
using BravoVo.FuctionForm;
using BravoVo.UserControls.Btn;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.MenuSetting.SystemSetting
{
    public partial class SettingMenu : Pageborder
    {
        public delegate void ChildClose();
        public SettingMenu()
        {
            InitializeComponent();
            // The AI item starts hidden; F12 toggles it, and keyboard navigation and Enter skip
            // hidden buttons.
            baseMenuButton9.Visible = false;//慧眼AI
        }

        /// <summary>
        /// 重写方法 自定义快捷键
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x0100;//按键消息
            const int WM_SYSKEYDOWN = 0x0104;//系统按键消息

            // Only key-down messages act; WM_SYSKEYDOWN is included so keys pressed while Alt is
            // held still arrive here.
            if ((msg.Msg == WM_SYSKEYDOWN) || (msg.Msg == WM_KEYDOWN))
            {
                switch (keyData)
                {
                    // Keys.RButton (2), MButton (4) and Space (32) OR together to 38, the value of
                    // Keys.Up, so with Control this case is Ctrl+Up.
                    case Keys.RButton | Keys.MButton | Keys.Control | Keys.Space://Ctrl+上
                        // Cast requires every child of the menu panel to be a BaseMenuButton;
                        // invisible items are dropped, so the AI button is skipped while hidden.
                        var mune = flowLayoutPanel1.Controls.Cast<BaseMenuButton>().Where(x => x.Visible).ToList();//菜单列表
                        if (mune != null)
                        {
                            // The current item is found only by its highlight colour; if no
                            // visible item has it, Ctrl+Up and Ctrl+Down do nothing.
                            var curele = mune.Where(x => x.BackgroundColor == System.Drawing.Color.FromArgb(255, 219, 238, 255)).FirstOrDefault();//当前菜单
                            if (curele != null)
                            {
                                // No wrap-around: on the first visible item Ctrl+Up is ignored.
                                if (mune.IndexOf(curele) > 0)
                                {
                                    // Calling eleClick with the neighbouring button both moves the
                                    // highlight and opens that page, including its permission
                                    // check.
                                    eleClick(mune[mune.IndexOf(curele) - 1], null); //向上切换
                                }
                            }
                        }
                        break;
                    // Keys.Back (8) OR Space (32) is 40, the value of Keys.Down, so with Control
                    // this case is Ctrl+Down.
                    case Keys.Back | Keys.Control | Keys.Space://Ctrl+下
                        var menu = flowLayoutPanel1.Controls.Cast<BaseMenuButton>().Where(x => x.Visible).ToList();
                        if (menu != null)
                        {
                            var curele = menu.Where(x => x.BackgroundColor == System.Drawing.Color.FromArgb(255, 219, 238, 255)).FirstOrDefault();
                            if (curele != null)
                            {
                                // On the last visible item Ctrl+Down is ignored; with 8 visible
                                // items the current index must be below 7 to move.
                                if (menu.IndexOf(curele) < menu.Count - 1)
                                {
                                    eleClick(menu[menu.IndexOf(curele) + 1], null); //向下切换
                                }
                            }
                        }
                        break;
                    // Escape closes the whole settings window, not only the page shown in the
                    // panel.
                    case Keys.Escape://返回
                        Close();
                        break;
                    case Keys.Enter://进入子窗口
                        // Enter inside an open page is left to that page. Otherwise the highlighted
                        // item opens, or basic settings when no item is highlighted.
                        if (ContenBox.ContainsFocus)
                            break;
                        // If the highlighted item is hidden (the AI button after F12 hides it),
                        // FirstOrDefault returns null and eleClick falls back to basic settings.
                        eleClick(flowLayoutPanel1.Controls.Cast<BaseMenuButton>().Where(x => x.Visible).FirstOrDefault(x => x.BackgroundColor == System.Drawing.Color.FromArgb(255, 219, 238, 255)), null);
                        break;
                    // Hiding the AI item while it is highlighted leaves its page open but leaves
                    // no visible highlighted item, so Ctrl+Up/Down stop working until another item
                    // is clicked.
                    case Keys.F12:
                        //当前功能菜单控制
                        if (baseMenuButton9.Visible)
                            baseMenuButton9.Visible = false;
                        else
                            baseMenuButton9.Visible = true;
                        break;
                    default:
                        break;
                }
            }
            // Every key, handled or not, still goes to the base class, so its return value decides
            // whether the key counts as consumed.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Opens the settings page for a menu button. sender must be a BaseMenuButton or null; null
        /// opens basic settings without changing the highlight.
        /// </summary>
        private void eleClick(object sender, EventArgs e)
        {
            // Removes the page shown before, so the panel hosts at most one page; if permission is
            // then refused the panel stays empty.
            ContenBox.Controls.Clear();
            string s = "0";
            if (sender != null)
            {
                BaseMenuButton b = sender as BaseMenuButton;
                // The highlight moves before any permission check, so a refused item still becomes
                // the current item for keyboard navigation.
                SetBackColor(b.Name);
                // The page is chosen by the last character of the button name: baseMenuButton8
                // gives "8". This works only for names ending in one digit; a name ending in 10
                // would give "0".
                s = b.Name.Last().ToString();
            }


            switch (s.ToString())
            {
                case "0":
                    // Each page is gated by one character of CashierGrant: index 50 plus the menu
                    // digit (50 to 57), with 70 for the AI page. The Length check keeps Substring
                    // in range, so a string too short counts as no permission; any character other
                    // than "0" grants access.
                    if (User.oper.CashierGrant.Length>50&&User.oper.CashierGrant.Substring(50, 1) != "0")
                    {
                        // TopLevel false lets the form sit inside ContenBox as a child control,
                        // and Maximized makes it fill the panel.
                        MainMenu.SystemSetting.RetailSet.NewBaseSetting baseSetting = new MainMenu.SystemSetting.RetailSet.NewBaseSetting
                        {
                            TopLevel = false,
                            Parent = ContenBox,
                            WindowState = FormWindowState.Maximized
                        };
                        // A page raising CloseFather closes this whole settings window through
                        // CloseChild.
                        baseSetting.CloseFather += CloseChild;
                        baseSetting.Show();
                    }
                    else
                    {
                        // A refusal only shows a message; no page is added to the emptied panel.
                        MessageHelper.ShowInfo("您没有基础设置操作的权限。");
                    }
                    break;
                case "1"://外接设置
                    if (User.oper.CashierGrant.Length > 51 && User.oper.CashierGrant.Substring(51, 1) != "0")
                    {
                        NewOutterSetting baseSetting1 = new NewOutterSetting()
                        {
                            TopLevel = false,
                            Parent = ContenBox,
                            WindowState = FormWindowState.Maximized
                        };
                        baseSetting1.CloseFather += CloseChild;
                        baseSetting1.Show();

                    }
                    else
                    {
                        MessageHelper.ShowInfo("您没有外接设备设置操作的权限。");
                    }
                    break;
                case "2":
                    if (User.oper.CashierGrant.Length > 52 && User.oper.CashierGrant.Substring(52, 1) != "0")
                    {
                        MainMenu.NewSetting.NewPrintSetting baseSetting2 = new MainMenu.NewSetting.NewPrintSetting()
                        {
                            TopLevel = false,
                            Parent = ContenBox,
                            WindowState = FormWindowState.Maximized
                        };
                        baseSetting2.CloseFather += CloseChild;
                        baseSetting2.Show();

                    }
                    else
                    {
                        MessageHelper.ShowInfo("您没有打印设置操作的权限。");
                    }
                    break;
                case "3"://快捷键
                    if (User.oper.CashierGrant.Length > 53 && User.oper.CashierGrant.Substring(53, 1) != "0")
                    {
                        NewHotKeySetting baseSetting3 = new NewHotKeySetting()
                        {
                            TopLevel = false,
                            Parent = ContenBox,
                            WindowState = FormWindowState.Maximized
                        };
                        baseSetting3.CloseFather += CloseChild;
                        baseSetting3.Show();

                    }
                    else
                    {
                        MessageHelper.ShowInfo("您没有快捷键设置操作的权限。");
                    }
                    break;
                case "4"://支付宝设置
                    if (User.oper.CashierGrant.Length > 54 && User.oper.CashierGrant.Substring(54, 1) != "0")
                    {
                        NewAlipaySetting baseSetting4 = new NewAlipaySetting()
                        {
                            TopLevel = false,
                            Parent = ContenBox,
                            WindowState = FormWindowState.Maximized
                        };
                        baseSetting4.CloseFather += CloseChild;
                        baseSetting4.Show();
                    }
                    else
                    {
                        MessageHelper.ShowInfo("您没有支付宝激活操作的权限。");
                    }
                    break;
                case "5"://收银设置
                    if (User.oper.CashierGrant.Length > 55 && User.oper.CashierGrant.Substring(55, 1) != "0")
                    {
                        RetailSetInfo baseSetting5 = new RetailSetInfo()
                        {
                            TopLevel = false,
                            Parent = ContenBox,
                            WindowState = FormWindowState.Maximized
                        };
                        baseSetting5.CloseFather += CloseChild;
                        baseSetting5.Show();

                    }
                    else
                    {
                        MessageHelper.ShowInfo("您没有收银设置操作的权限。");
                    }
                    break;
                case "6"://付款设置
                    if (User.oper.CashierGrant.Length > 56 && User.oper.CashierGrant.Substring(56, 1) != "0")
                    {
                        MainMenu.NewSetting.NewPaymentSetting child = new MainMenu.NewSetting.NewPaymentSetting
                        {
                            TopLevel = false,
                            Parent = ContenBox,
                            WindowState = FormWindowState.Maximized
                        };
                        child.CloseFather += CloseChild;
                        child.Show();
                    }
                    else
                    {
                        MessageHelper.ShowInfo("您没有付款设置操作的权限。");
                    }
                   
                    break;
                case "7"://享钱设置
                    if (User.oper.CashierGrant.Length > 57 && User.oper.CashierGrant.Substring(57, 1) != "0")
                    {
                        MainMenu.SystemSetting.EvtatixAlipaySetting basep = new MainMenu.SystemSetting.EvtatixAlipaySetting
                        {
                            TopLevel = false,
                            Parent = ContenBox,
                            WindowState = FormWindowState.Normal
                        };
                        // Unlike the other pages this one opens in Normal state, so it keeps its
                        // own size inside the panel instead of filling it.
                        basep.CloseFather += CloseChild;
                        basep.Show();
                    }
                    else
                    {
                        MessageHelper.ShowInfo("您没有享钱设置操作的权限。");
                    }
                    break;
                case "8"://厨打设置
                    // Kitchen printing opens without any CashierGrant check. Its settings (kitchen
                    // printer, template, port, width) are on the print settings page.
                    MainMenu.NewSetting.NewPrintSetting baseSetting8 = new MainMenu.NewSetting.NewPrintSetting()
                    {
                        TopLevel = false,
                        Parent = ContenBox,
                        WindowState = FormWindowState.Maximized
                    };
                    baseSetting8.CloseFather += CloseChild;
                    baseSetting8.Show();

                    break;
                case "9"://慧眼AI
                    // The AI page checks index 70 rather than following the 50-plus-digit pattern
                    // of the other items.
                    if (User.oper.CashierGrant.Length > 70 && User.oper.CashierGrant.Substring(70, 1) != "0")
                    {
                        MainMenu.SystemSetting.AISetting child = new MainMenu.SystemSetting.AISetting
                        {
                            TopLevel = false,
                            Parent = ContenBox,
                            WindowState = FormWindowState.Maximized
                        };
                        child.CloseFather += CloseChild;
                        child.Show();
                    }
                    else
                    {
                        MessageHelper.ShowInfo("您没有慧眼AI设置操作的权限。");
                    }
                    break;

            }
        }

        /// <summary>
        /// 关闭页面
        /// </summary>
        private void CloseChild()
        {
            // Disposes and closes this settings window itself, not only the hosted page.
            this.Dispose();
            this.Close();
        }

        /// <summary>
        /// 子菜单颜色切换
        /// </summary>
        /// <param name="name"></param>
        private void SetBackColor(string name)
        {
            //恢复背景
            var current = flowLayoutPanel1.Controls.Cast<BaseMenuButton>().Where(x => x.BackgroundColor == System.Drawing.Color.FromArgb(255, 219, 238, 255)).FirstOrDefault();//当前菜单
            // The old highlight is cleared first, so at most one button carries the colour the
            // keyboard code searches for.
            if (current != null)
            {
                current.BackgroundColor = Color.White;
            }

            //设置当前背景

            var selected = flowLayoutPanel1.Controls.Cast<BaseMenuButton>().Where(x => x.Name == name).FirstOrDefault();//当前菜单

            // A name matching no button leaves no item highlighted, which disables Ctrl+Up/Down
            // until another item is chosen.
            if (selected != null)
            {
                selected.BackgroundColor = Color.FromArgb(255, 219, 238, 255);
            }
        }

        private void SettingMenu_Load(object sender, EventArgs e)
        {
            // Uses the same index-50 check as the basic settings case, but returns quietly, so
            // opening the window without that right shows no message and an empty panel.
            if (User.oper.CashierGrant.Length <= 50 || User.oper.CashierGrant.Substring(50, 1) == "0")
            {
                return;
            }
            // Passing null opens basic settings; its button already shows as current because the
            // designer gives it the highlight colour.
            eleClick(null, null);
        }
    }
}
