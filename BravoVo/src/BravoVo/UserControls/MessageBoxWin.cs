using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    /// <summary>
    /// 收银端的消息框（MessageHelper 的各种提示都由它显示）：提示、错误、是/否、确定/返回。
    /// IsAutos 为真时本次提示 3 秒后自动关闭。关闭后把焦点还给 textCon。
    /// </summary>
    public class MessageBoxWin : Form
    {
        /// <summary>下一次提示自动关闭（只作用一次）。</summary>
        public static bool IsAutos = false;

        /// <summary>最近一次显示的文字。</summary>
        public static string LastText { get; private set; }

        private readonly Label labText = new Label();
        private readonly FlowLayoutPanel panButtons = new FlowLayoutPanel();
        private Timer autoTimer;

        private MessageBoxWin(string text, string title, Color titleColor)
        {
            LastText = text;
            this.Text = title;
            this.Name = "MessageBoxWin";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new Size(420, 180);
            this.BackColor = Color.White;

            this.labText.Text = text;
            this.labText.ForeColor = titleColor;
            this.labText.Font = new Font("微软雅黑", 12F);
            this.labText.Dock = DockStyle.Fill;
            this.labText.TextAlign = ContentAlignment.MiddleCenter;
            this.labText.Padding = new Padding(12);

            this.panButtons.Dock = DockStyle.Bottom;
            this.panButtons.Height = 52;
            this.panButtons.FlowDirection = FlowDirection.RightToLeft;
            this.panButtons.Padding = new Padding(8);

            this.Controls.Add(this.labText);
            this.Controls.Add(this.panButtons);
        }

        private Button AddButton(string text, DialogResult result)
        {
            Button btn = new Button();
            btn.Text = text;
            btn.Size = new Size(96, 34);
            btn.DialogResult = result;
            this.panButtons.Controls.Add(btn);
            return btn;
        }

        private DialogResult ShowBox(Control textCon)
        {
            if (IsAutos)
            {
                IsAutos = false;
                this.autoTimer = new Timer();
                this.autoTimer.Interval = 3000;
                this.autoTimer.Tick += (s, e) =>
                {
                    this.autoTimer.Stop();
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                };
                this.autoTimer.Start();
            }
            DialogResult result = this.ShowDialog();
            if (this.autoTimer != null)
            {
                this.autoTimer.Dispose();
            }
            if (textCon != null && !textCon.IsDisposed)
            {
                textCon.Focus();
            }
            return result;
        }

        public static void ShowAlert(string text, Control textCon = null, string confirmText = "")
        {
            using (MessageBoxWin box = new MessageBoxWin(text, "提示", Color.Black))
            {
                Button ok = box.AddButton(string.IsNullOrEmpty(confirmText) ? "确定" : confirmText, DialogResult.OK);
                box.AcceptButton = ok;
                box.CancelButton = ok;
                box.ShowBox(textCon);
            }
        }

        public static void ShowError(string text)
        {
            using (MessageBoxWin box = new MessageBoxWin(text, "错误", Color.Red))
            {
                Button ok = box.AddButton("确定", DialogResult.OK);
                box.AcceptButton = ok;
                box.CancelButton = ok;
                box.ShowBox(null);
            }
        }

        public static DialogResult ShowYesNo(string text)
        {
            using (MessageBoxWin box = new MessageBoxWin(text, "询问", Color.Black))
            {
                Button no = box.AddButton("否", DialogResult.No);
                Button yes = box.AddButton("是", DialogResult.Yes);
                box.AcceptButton = yes;
                box.CancelButton = no;
                return box.ShowBox(null);
            }
        }

        /// <summary>是/否，另加“最小化”（Retry），由调用方决定最小化程序。</summary>
        public static DialogResult ShowYesNoAndMini(string text)
        {
            using (MessageBoxWin box = new MessageBoxWin(text, "询问", Color.Black))
            {
                box.AddButton("最小化", DialogResult.Retry);
                Button no = box.AddButton("否", DialogResult.No);
                Button yes = box.AddButton("是", DialogResult.Yes);
                box.AcceptButton = yes;
                box.CancelButton = no;
                return box.ShowBox(null);
            }
        }

        /// <summary>确定/返回：调用方按是/否读，确定为 Yes，返回为 No。</summary>
        public static DialogResult ShowOKReturn(string text)
        {
            using (MessageBoxWin box = new MessageBoxWin(text, "提示", Color.Black))
            {
                Button back = box.AddButton("返回", DialogResult.No);
                Button ok = box.AddButton("确定", DialogResult.Yes);
                box.AcceptButton = ok;
                box.CancelButton = back;
                return box.ShowBox(null);
            }
        }

        /// <summary>确定/返回，只有 Esc 返回（回车不确认）。</summary>
        public static DialogResult ShowOKReturnByEsc(string text)
        {
            using (MessageBoxWin box = new MessageBoxWin(text, "提示", Color.Black))
            {
                Button back = box.AddButton("返回", DialogResult.Cancel);
                box.AddButton("确定", DialogResult.OK);
                box.CancelButton = back;
                return box.ShowBox(null);
            }
        }
    }
}
