/*
 * Numeric on-screen keypad for a sign-in screen: a 4×4 grid of LabNum keys laid out 7-8-9, 4-5-6
 * and 1-2-3, with a wide 0 key and a backspace key on the bottom row. Clicking a digit or the
 * backspace key sends that keystroke through SendKeys into whichever control has focus, so the
 * keypad keeps no input of its own. The clear, cancel and sign-in keys get no click handler here
 * and are public fields, so their actions must be attached by the code that hosts the keypad. The
 * colour properties restyle all the keys in the grid together.
 */
namespace BravoVo.UserControls.login
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Linq;
    public class KeyNumLogin : UserControl
    {
        private TableLayoutPanel tableLayoutPanel1;
        private LabNum labNum9;
        private LabNum labNum10;
        private LabNum labNum11;
        public LabNum labNum8;
        private LabNum labNum6;
        public LabNum labNum4;
        private LabNum labNum5;
        private LabNum labNum7;
        public LabNum labClear;
        public LabNum labClose;
        public LabNum labLogin;
        private LabNum labNum1;
        private LabNum labNum2;
        private LabNum labNum3;
        private IContainer components = null;

        //按钮键盘事件
        private void KeyClick(object sender, EventArgs e)
        {
            // Only the digit keys are wired here, and each has a digit keyId. Braces make SendKeys
            // type it literally, so "7" is sent as "{7}".
            var lab = sender as LabNum;
            var keyDigit = lab.keyId;
            // SendWait types into whichever control has focus and waits until the key is
            // processed.
            SendKeys.SendWait("{" + keyDigit + "}");
        }
        //退格键盘事件
        private void BackspaceClick(object sender, EventArgs e)
        {
            // Deletes one character before the caret in the focused control. The image key with
            // the empty label is the only key wired to this handler.
            SendKeys.SendWait("{Backspace}");
        }
        [Category("自定义"), Description("键盘显示类型 [0] 字母 [1] 数字 默认所有")]
        public Color BtnBackColor
        {
            // The 7 key's colour is read back as the shared colour.
            get { return labNum1.BackColor; }
            set
            {
                // Every panel child must be a LabNum or the cast throws. This also recolours the
                // sign-in key.
                var lst = tableLayoutPanel1.Controls.Cast<LabNum>().ToList();
                foreach (var item in lst)
                    item.BackColor = value;
            }
        }
        public Color BtnForeColor
        {
            get { return labNum1.LabForeColor; }
            set
            {
                var lst = tableLayoutPanel1.Controls.Cast<LabNum>().ToList();
                // The sign-in key keeps its own white text.
                foreach (var item in lst)
                    if (item.Name != this.labLogin.Name)
                        item.LabForeColor = value;
            }
        }
        /// <summary>
        /// Set this after BtnBackColor. That setter recolours every key, including the sign-in key,
        /// so setting it second would overwrite this colour.
        /// </summary>
        public Color EnterBackColor
        {

            get { return labLogin.BackColor; }
            set { labLogin.BackColor = value; }
        }
        public KeyNumLogin()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each row and column takes 25% of the 339×294 area. The 0 key spans two columns, and the
        /// sign-in key spans the last two rows of the right-hand column.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.labNum8 = new LabNum();
            this.labNum1 = new LabNum();
            this.labNum2 = new LabNum();
            this.labNum3 = new LabNum();
            this.labClear = new LabNum();
            this.labNum5 = new LabNum();
            this.labNum6 = new LabNum();
            this.labNum7 = new LabNum();
            this.labClose = new LabNum();
            this.labNum9 = new LabNum();
            this.labNum10 = new LabNum();
            this.labNum11 = new LabNum();
            this.labLogin = new LabNum();
            this.labNum4 = new LabNum();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel1.Controls.Add(this.labNum8, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labNum1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labNum2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labNum3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labClear, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.labNum5, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labNum6, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labNum7, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.labClose, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.labNum9, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labNum10, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labNum11, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labLogin, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.labNum4, 1, 3);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new Padding(1);
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel1.Size = new Size(339, 294);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // labNum8
            // 
            this.labNum8.BackColor = Color.White;
            this.labNum8.BackgroundImageLayout = ImageLayout.Stretch;
            this.tableLayoutPanel1.SetColumnSpan(this.labNum8, 2);
            this.labNum8.Dock = DockStyle.Fill;
            this.labNum8.Font = new Font("微软雅黑", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labNum8.ForeColor = SystemColors.ControlText;
            this.labNum8.keyId = "0";
            this.labNum8.LabForeColor = Color.FromArgb(109, 109, 109);
            this.labNum8.labStrText = "0";
            this.labNum8.Location = new Point(6, 225);
            this.labNum8.Margin = new Padding(5);
            this.labNum8.Name = "labNum8";
            this.labNum8.Size = new Size(158, 63);
            this.labNum8.TabIndex = 15;
            this.labNum8.Click += new EventHandler(this.KeyClick);
            // 
            // labNum1
            // 
            this.labNum1.BackColor = Color.White;
            this.labNum1.BackgroundImageLayout = ImageLayout.Center;
            this.labNum1.Dock = DockStyle.Fill;
            this.labNum1.Font = new Font("微软雅黑", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labNum1.ForeColor = SystemColors.ControlText;
            this.labNum1.keyId = "7";
            this.labNum1.LabForeColor = Color.FromArgb(109, 109, 109);
            this.labNum1.labStrText = "7";
            this.labNum1.Location = new Point(6, 6);
            this.labNum1.Margin = new Padding(5);
            this.labNum1.Name = "labNum1";
            this.labNum1.Size = new Size(74, 63);
            this.labNum1.TabIndex = 0;
            this.labNum1.Click += new EventHandler(this.KeyClick);
            // 
            // labNum2
            // 
            this.labNum2.BackColor = Color.White;
            this.labNum2.BackgroundImageLayout = ImageLayout.Stretch;
            this.labNum2.Dock = DockStyle.Fill;
            this.labNum2.Font = new Font("微软雅黑", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labNum2.ForeColor = SystemColors.ControlText;
            this.labNum2.keyId = "8";
            this.labNum2.LabForeColor = Color.FromArgb(109, 109, 109);
            this.labNum2.labStrText = "8";
            this.labNum2.Location = new Point(90, 6);
            this.labNum2.Margin = new Padding(5);
            this.labNum2.Name = "labNum2";
            this.labNum2.Size = new Size(74, 63);
            this.labNum2.TabIndex = 1;
            this.labNum2.Click += new EventHandler(this.KeyClick);
            // 
            // labNum3
            // 
            this.labNum3.BackColor = Color.White;
            this.labNum3.BackgroundImageLayout = ImageLayout.Stretch;
            this.labNum3.Dock = DockStyle.Fill;
            this.labNum3.Font = new Font("微软雅黑", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labNum3.ForeColor = SystemColors.ControlText;
            this.labNum3.keyId = "9";
            this.labNum3.LabForeColor = Color.FromArgb(109, 109, 109);
            this.labNum3.labStrText = "9";
            this.labNum3.Location = new Point(174, 6);
            this.labNum3.Margin = new Padding(5);
            this.labNum3.Name = "labNum3";
            this.labNum3.Size = new Size(74, 63);
            this.labNum3.TabIndex = 2;
            this.labNum3.Click += new EventHandler(this.KeyClick);
            // 
            // labClear
            // 
            this.labClear.BackColor = Color.White;
            this.labClear.BackgroundImageLayout = ImageLayout.Stretch;
            this.labClear.Dock = DockStyle.Fill;
            this.labClear.Font = new Font("微软雅黑", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labClear.ForeColor = SystemColors.ControlText;
            this.labClear.keyId = null;
            this.labClear.LabForeColor = Color.FromArgb(130, 130, 130);
            this.labClear.labStrText = "清空";
            this.labClear.Location = new Point(258, 6);
            this.labClear.Margin = new Padding(5);
            this.labClear.Name = "labClear";
            this.labClear.Size = new Size(75, 63);
            this.labClear.TabIndex = 3;
            // 
            // labNum5
            // 
            this.labNum5.BackColor = Color.White;
            this.labNum5.BackgroundImageLayout = ImageLayout.Stretch;
            this.labNum5.Dock = DockStyle.Fill;
            this.labNum5.Font = new Font("微软雅黑", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labNum5.ForeColor = SystemColors.ControlText;
            this.labNum5.keyId = "4";
            this.labNum5.LabForeColor = Color.FromArgb(109, 109, 109);
            this.labNum5.labStrText = "4";
            this.labNum5.Location = new Point(6, 79);
            this.labNum5.Margin = new Padding(5);
            this.labNum5.Name = "labNum5";
            this.labNum5.Size = new Size(74, 63);
            this.labNum5.TabIndex = 4;
            this.labNum5.Click += new EventHandler(this.KeyClick);
            // 
            // labNum6
            // 
            this.labNum6.BackColor = Color.White;
            this.labNum6.BackgroundImageLayout = ImageLayout.Stretch;
            this.labNum6.Dock = DockStyle.Fill;
            this.labNum6.Font = new Font("微软雅黑", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labNum6.ForeColor = SystemColors.ControlText;
            this.labNum6.keyId = "5";
            this.labNum6.LabForeColor = Color.FromArgb(109, 109, 109);
            this.labNum6.labStrText = "5";
            this.labNum6.Location = new Point(90, 79);
            this.labNum6.Margin = new Padding(5);
            this.labNum6.Name = "labNum6";
            this.labNum6.Size = new Size(74, 63);
            this.labNum6.TabIndex = 5;
            this.labNum6.Click += new EventHandler(this.KeyClick);
            // 
            // labNum7
            // 
            this.labNum7.BackColor = Color.White;
            this.labNum7.BackgroundImageLayout = ImageLayout.Stretch;
            this.labNum7.Dock = DockStyle.Fill;
            this.labNum7.Font = new Font("微软雅黑", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labNum7.ForeColor = SystemColors.ControlText;
            this.labNum7.keyId = "6";
            this.labNum7.LabForeColor = Color.FromArgb(109, 109, 109);
            this.labNum7.labStrText = "6";
            this.labNum7.Location = new Point(174, 79);
            this.labNum7.Margin = new Padding(5);
            this.labNum7.Name = "labNum7";
            this.labNum7.Size = new Size(74, 63);
            this.labNum7.TabIndex = 6;
            this.labNum7.Click += new EventHandler(this.KeyClick);
            // 
            // labClose
            // 
            this.labClose.BackColor = Color.White;
            this.labClose.BackgroundImageLayout = ImageLayout.Stretch;
            this.labClose.Dock = DockStyle.Fill;
            this.labClose.Font = new Font("微软雅黑", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labClose.keyId = null;
            this.labClose.LabForeColor = Color.FromArgb(130, 130, 130);
            this.labClose.labStrText = "取消";
            this.labClose.Location = new Point(258, 79);
            this.labClose.Margin = new Padding(5);
            this.labClose.Name = "labClose";
            this.labClose.Size = new Size(75, 63);
            this.labClose.TabIndex = 7;
            // 
            // labNum9
            // 
            this.labNum9.BackColor = Color.White;
            this.labNum9.BackgroundImageLayout = ImageLayout.Stretch;
            this.labNum9.Dock = DockStyle.Fill;
            this.labNum9.Font = new Font("微软雅黑", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labNum9.ForeColor = SystemColors.ControlText;
            this.labNum9.keyId = "1";
            this.labNum9.LabForeColor = Color.FromArgb(109, 109, 109);
            this.labNum9.labStrText = "1";
            this.labNum9.Location = new Point(6, 152);
            this.labNum9.Margin = new Padding(5);
            this.labNum9.Name = "labNum9";
            this.labNum9.Size = new Size(74, 63);
            this.labNum9.TabIndex = 8;
            this.labNum9.Click += new EventHandler(this.KeyClick);
            // 
            // labNum10
            // 
            this.labNum10.BackColor = Color.White;
            this.labNum10.BackgroundImageLayout = ImageLayout.Stretch;
            this.labNum10.Dock = DockStyle.Fill;
            this.labNum10.Font = new Font("微软雅黑", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labNum10.ForeColor = SystemColors.ControlText;
            this.labNum10.keyId = "2";
            this.labNum10.LabForeColor = Color.FromArgb(109, 109, 109);
            this.labNum10.labStrText = "2";
            this.labNum10.Location = new Point(90, 152);
            this.labNum10.Margin = new Padding(5);
            this.labNum10.Name = "labNum10";
            this.labNum10.Size = new Size(74, 63);
            this.labNum10.TabIndex = 9;
            this.labNum10.Click += new EventHandler(this.KeyClick);
            // 
            // labNum11
            // 
            this.labNum11.BackColor = Color.White;
            this.labNum11.BackgroundImageLayout = ImageLayout.Stretch;
            this.labNum11.Dock = DockStyle.Fill;
            this.labNum11.Font = new Font("微软雅黑", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labNum11.ForeColor = SystemColors.ControlText;
            this.labNum11.keyId = "3";
            this.labNum11.LabForeColor = Color.FromArgb(109, 109, 109);
            this.labNum11.labStrText = "3";
            this.labNum11.Location = new Point(174, 152);
            this.labNum11.Margin = new Padding(5);
            this.labNum11.Name = "labNum11";
            this.labNum11.Size = new Size(74, 63);
            this.labNum11.TabIndex = 10;
            this.labNum11.Click += new EventHandler(this.KeyClick);
            // 
            // labLogin
            // 
            this.labLogin.BackColor = Color.FromArgb(78, 205, 250);
            this.labLogin.BackgroundImageLayout = ImageLayout.Stretch;
            this.labLogin.Dock = DockStyle.Fill;
            this.labLogin.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labLogin.keyId = null;
            this.labLogin.LabForeColor = Color.White;
            this.labLogin.labStrText = "登录";
            this.labLogin.Location = new Point(258, 152);
            this.labLogin.Margin = new Padding(5);
            this.labLogin.Name = "labLogin";
            this.tableLayoutPanel1.SetRowSpan(this.labLogin, 2);
            this.labLogin.Size = new Size(75, 136);
            this.labLogin.TabIndex = 11;
            // 
            // labNum4
            // 
            this.labNum4.BackColor = Color.White;
            this.labNum4.BackgroundImage = global::BravoVo.Properties.Resources.删格;
            this.labNum4.BackgroundImageLayout = ImageLayout.Center;
            this.labNum4.Dock = DockStyle.Fill;
            this.labNum4.keyId = null;
            this.labNum4.LabForeColor = Color.White;
            this.labNum4.labStrText = "";
            this.labNum4.Location = new Point(174, 225);
            this.labNum4.Margin = new Padding(5);
            this.labNum4.Name = "labNum4";
            this.labNum4.Size = new Size(74, 63);
            this.labNum4.TabIndex = 14;
            this.labNum4.Click += new EventHandler(this.BackspaceClick);
            // 
            // KeyNumLogin
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "KeyNumLogin";
            this.Size = new Size(339, 294);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
