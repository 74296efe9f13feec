/*
 * Shows a borderless modal dialog for editing a receipt header, typed either on the physical
 * keyboard or on the on-screen keyboard control. The caller passes the current text to the
 * constructor and, after an OK result, reads the edited text from HeaderStr. The on-screen enter
 * key and the Ctrl+Enter hotkey both confirm through SubmitMemo, while Esc and the on-screen close
 * key cancel. The hotkey is tied to the window handle while the form is active, and WndProc spots
 * the resulting message by its id.
 */
using MiraRen;
using JalnoVo;
using BravoVo.Setting;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo
{
    /// <summary>
    /// Edits the receipt header text; the result is read from HeaderStr only after DialogResult is
    /// OK.
    /// </summary>
    public class SetHeaderForm : Form
    {
        /// <summary>
        /// The constructor writes its argument only into the text box, never here, so this stays
        /// null until SubmitMemo runs unless the caller sets HeaderStr.
        /// </summary>
        private string headerStr;
        private IContainer components;
        private TextBox txtHeaderText;
        private Label label1;
        private UserControls.function.pageBorder pageBorder1;
        private UserControls.FullBoardNum fullKeyBoard1;

        public string HeaderStr
        {
            get
            {
                return this.headerStr;
            }
            set
            {
                this.headerStr = value;
            }
        }

        public SetHeaderForm(string headerStr)
        {
            // Must run first, because it creates txtHeaderText and fullKeyBoard1, which the lines
            // below use.
            this.InitializeComponent();
            this.txtHeaderText.Text = headerStr;

            this.txtHeaderText.Focus();
            // The Ctrl+Enter hotkey is registered only while the form is active and released on
            // deactivate, so another window never receives this form's confirm.
            this.Activated += delegate (object o, EventArgs args)
            {
                // The id 50000 has to match the one WndProc checks and the one released on
                // Deactivate, or confirm would stop working.
                HotKey.RegisterHotKey(base.Handle, 50000, HotKey.KeyModifiers.Ctrl, Keys.Return);
            };

            this.Deactivate += delegate (object o, EventArgs args)
            {
                HotKey.UnregisterHotKey(base.Handle, 50000);
            };

            // The on-screen keyboard's clear, close and enter keys map onto the same actions as
            // the shortcut keys.
            this.fullKeyBoard1.eleClearClick += new EventHandler(this.fullBoardNum1_eleClearClick);
            this.fullKeyBoard1.elecloseClick += new EventHandler(this.fullBoardNum1_elecloseClick);
            this.fullKeyBoard1.eleenterClick += new EventHandler(this.fullBoardNum1_eleenterClick);
        }

        /// <summary>
        /// Returns one of two fixed positions: (40, 80) when the letter board is shown, (430, 80)
        /// when it is not.
        /// </summary>
        private Point OnLetterBoardClick(bool isShowLetterBoard)
        {
            // The form's own code never calls this method.
            if (isShowLetterBoard)
            {
                return new Point(40, 80);
            }

            return new Point(430, 80);
        }

        /// <summary>
        /// Esc cancels on key-down (256) or system key-down (260); the key still passes to base
        /// handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int msgId = msg.Msg;
            int WM_SYSKEYDOWN = 260;
            if (msgId == 256 || msgId == WM_SYSKEYDOWN)
            {
                Keys keys = keyData;
                if (Keys.Escape == keys)
                {
                    DialogResult = DialogResult.Cancel;
                    base.Close();
                }
            }
            // The base result is returned even after Esc, so the key is not marked handled here.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it, so no Close call is needed here.
        /// </summary>
        private void SubmitMemo()
        {
            // The text is copied at confirm time, so HeaderStr holds whatever the box shows at
            // that moment.
            this.headerStr = this.txtHeaderText.Text;
            DialogResult = DialogResult.OK;
        }

        protected override void WndProc(ref Message message)
        {
            // 786 is WM_HOTKEY; WParam carries the id 50000 passed to RegisterHotKey, so only that
            // hotkey submits.
            if (message.Msg == 786)
            {
                if (message.WParam.ToInt32() == 50000)
                {
                    // The same confirm path as the on-screen enter key.
                    this.SubmitMemo();
                }
            }
            
            base.WndProc(ref message);
        }

        private void txtHeaderText_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            // Clearing only empties the box; HeaderStr keeps its value until the text is
            // submitted.
            this.txtHeaderText.Text = "";
        }

        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            // Cancel leaves headerStr untouched, so a caller reading HeaderStr after a cancel gets
            // the earlier value, or null.
            DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private  void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            this.SubmitMemo();
        }

        private void fullKeyBoard1_eleNumClick(object sender, EventArgs e)
        {
        }

        private void fullKeyBoard1_eleEnClick(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the text box takes at most 100 characters, and the form has no border,
        /// so pageBorder1 draws the frame and title.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtHeaderText = new TextBox();
            this.label1 = new Label();
            this.fullKeyBoard1 = new UserControls.FullBoardNum();
            this.pageBorder1 = new UserControls.function.pageBorder();
            this.SuspendLayout();
            // 
            // txtHeaderText
            // 
            this.txtHeaderText.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.txtHeaderText.BorderStyle = BorderStyle.FixedSingle;
            this.txtHeaderText.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.txtHeaderText.Location = new Point(24, 42);
            this.txtHeaderText.MaxLength = 100;
            this.txtHeaderText.Multiline = true;
            this.txtHeaderText.Name = "txtHeaderText";
            this.txtHeaderText.Size = new Size(607, 46);
            this.txtHeaderText.TabIndex = 0;
            this.txtHeaderText.KeyDown += new KeyEventHandler(this.txtHeaderText_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.FromArgb(246, 246, 246);
            this.label1.Font = new Font("Microsoft Sans Serif", 13f);
            this.label1.ForeColor = Color.FromArgb(52, 83, 145);
            this.label1.Location = new Point(48, 325);
            this.label1.Name = "label1";
            this.label1.Size = new Size(546, 22);
            this.label1.TabIndex = 57;
            this.label1.Text = "温馨小提示:使用Ctrl+Enter快捷键确认输入,使用Esc快捷键关闭窗口";
            // 
            // fullKeyBoard1
            // 
            this.fullKeyBoard1.BackColor = Color.FromArgb(246, 246, 246);
            this.fullKeyBoard1.Location = new Point(3, 105);
            this.fullKeyBoard1.Name = "fullKeyBoard1";
            this.fullKeyBoard1.ShowType = "";
            this.fullKeyBoard1.Size = new Size(652, 204);
            this.fullKeyBoard1.TabIndex = 77;
            // 
            // pageBorder1
            // 
            this.pageBorder1.Dock = DockStyle.Fill;
            this.pageBorder1.labStrText = "小票抬头设置";
            this.pageBorder1.Location = new Point(0, 0);
            this.pageBorder1.Margin = new Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new Size(656, 369);
            this.pageBorder1.TabIndex = 0;
            // 
            // SetHeaderForm
            // 
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(242, 249, 255);
            this.ClientSize = new Size(656, 369);
            this.Controls.Add(this.fullKeyBoard1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtHeaderText);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetHeaderForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "小票抬头设置";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
