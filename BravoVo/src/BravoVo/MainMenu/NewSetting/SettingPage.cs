using System;
using System.Windows.Forms;
using BravoVo.App_Code;

namespace BravoVo.MainMenu.NewSetting
{
    /// <summary>
    /// 设置页共用的窗体（外设、打印、AI 设置页）：底部保存、退出按钮，Enter 保存，Esc 退出。
    /// </summary>
    public class SettingPage : Form
    {
        /// <summary>
        /// Raised by Exit so the parent menu can close this form.
        /// </summary>
        public event SettingMenuNew.ChildClose CloseFather;

        private System.ComponentModel.IContainer components = null;
        protected Panel panMain;
        protected Panel panBottom;
        protected UserControls.UButton btnSave;
        protected UserControls.UButton btnExit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 窗体、底部按钮栏和保存、退出按钮；scroll 时分组放在可滚动的 panMain 中。返回放分组的控件。
        /// </summary>
        protected Control Frame(bool scroll, int saveX, int exitX)
        {
            if (scroll)
            {
                this.panMain = new Panel();
                this.panMain.AutoScroll = true;
                this.panMain.Dock = DockStyle.Fill;
                this.Controls.Add(this.panMain);
            }
            this.panBottom = new Panel();
            this.panBottom.Dock = DockStyle.Bottom;
            this.panBottom.Height = 50;
            this.Controls.Add(this.panBottom);

            this.btnSave = SettingPageTool.Button(this.panBottom, "保存(Enter)", true, saveX, 7);
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnExit = SettingPageTool.Button(this.panBottom, "退出(Esc)", false, exitX, 7);
            this.btnExit.Click += new EventHandler(this.btnExit_Click);

            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(640, 540);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = this.Text = GetType().Name;
            this.ShowInTaskbar = false;
            return scroll ? this.panMain : (Control)this;
        }

        protected virtual void btnSave_Click(object sender, EventArgs e)
        {
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            if (CloseFather != null)
            {
                CloseFather();
            }
        }

        /// <summary>
        /// 页面自己的快捷键（Enter、Esc 以外）
        /// </summary>
        protected virtual void PageKey(Keys keyData)
        {
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        btnExit_Click(null, null);
                        break;
                    case Keys.Enter:
                        btnSave_Click(null, null);
                        break;
                    default:
                        PageKey(keyData);
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// 保存并刷新缓存；save 写入修改过的项，返回是否有修改
        /// </summary>
        protected static void Save(string page, Func<bool> save)
        {
            try
            {
                bool changed = save();
                BufferList.ResetBufferList();
                if (changed)
                {
                    Share.Log(page + "保存成功。", true);
                }
                MessageHelper.ShowInfo("保存成功。");
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("保存失败。");
                Share.Log(page + "保存失败。" + ex.Message, true);
            }
        }
    }
}
