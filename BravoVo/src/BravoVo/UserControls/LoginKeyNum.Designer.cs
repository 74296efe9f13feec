using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalleNia_Controls.Win32;

namespace BravoVo.UserControls
{
    public class LoginKeyNum : UserControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public LoginKeyNum()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labClear = new BravoVo.UserControls.LabNum();
            this.labNum1 = new BravoVo.UserControls.LabNum();
            this.labNum2 = new BravoVo.UserControls.LabNum();
            this.labNum3 = new BravoVo.UserControls.LabNum();
            this.labNum4 = new BravoVo.UserControls.LabNum();
            this.labNum5 = new BravoVo.UserControls.LabNum();
            this.labNum6 = new BravoVo.UserControls.LabNum();
            this.labNum7 = new BravoVo.UserControls.LabNum();
            this.labNum9 = new BravoVo.UserControls.LabNum();
            this.labNum10 = new BravoVo.UserControls.LabNum();
            this.labNum11 = new BravoVo.UserControls.LabNum();
            this.labNum13 = new BravoVo.UserControls.LabNum();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.BackgroundImage = global::BravoVo.Properties.Resources.loginKey;
            this.tableLayoutPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.tableLayoutPanel1.ColumnCount = 8;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.labClear, 6, 4);
            this.tableLayoutPanel1.Controls.Add(this.labNum1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labNum2, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.labNum3, 4, 4);
            this.tableLayoutPanel1.Controls.Add(this.labNum4, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.labNum5, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labNum6, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labNum7, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.labNum9, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labNum10, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labNum11, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.labNum13, 6, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 7F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 7F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(262, 190);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labClear
            // 
            this.labClear.BackColor = System.Drawing.Color.Transparent;
            this.labClear.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labClear.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labClear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labClear.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labClear.keyId = null;
            this.labClear.LabBackColor = System.Drawing.Color.Transparent;
            this.labClear.LabForeColor = System.Drawing.Color.White;
            this.labClear.labStrText = "";
            this.labClear.Location = new System.Drawing.Point(214, 142);
            this.labClear.Margin = new System.Windows.Forms.Padding(0);
            this.labClear.Name = "labClear";
            this.labClear.Size = new System.Drawing.Size(40, 40);
            this.labClear.TabIndex = 13;
            // 
            // labNum1
            // 
            this.labNum1.BackColor = System.Drawing.Color.Transparent;
            this.labNum1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum1.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum1.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum1.keyId = "7";
            this.labNum1.LabBackColor = System.Drawing.Color.Transparent;
            this.labNum1.LabForeColor = System.Drawing.Color.White;
            this.labNum1.labStrText = "";
            this.labNum1.Location = new System.Drawing.Point(10, 142);
            this.labNum1.Margin = new System.Windows.Forms.Padding(0);
            this.labNum1.Name = "labNum1";
            this.labNum1.Size = new System.Drawing.Size(40, 40);
            this.labNum1.TabIndex = 0;
            this.labNum1.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum2
            // 
            this.labNum2.BackColor = System.Drawing.Color.Transparent;
            this.labNum2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum2.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum2.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum2.keyId = "8";
            this.labNum2.LabBackColor = System.Drawing.Color.Transparent;
            this.labNum2.LabForeColor = System.Drawing.Color.White;
            this.labNum2.labStrText = "";
            this.labNum2.Location = new System.Drawing.Point(78, 142);
            this.labNum2.Margin = new System.Windows.Forms.Padding(0);
            this.labNum2.Name = "labNum2";
            this.labNum2.Size = new System.Drawing.Size(40, 40);
            this.labNum2.TabIndex = 1;
            this.labNum2.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum3
            // 
            this.labNum3.BackColor = System.Drawing.Color.Transparent;
            this.labNum3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum3.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum3.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum3.keyId = "9";
            this.labNum3.LabBackColor = System.Drawing.Color.Transparent;
            this.labNum3.LabForeColor = System.Drawing.Color.White;
            this.labNum3.labStrText = "";
            this.labNum3.Location = new System.Drawing.Point(146, 142);
            this.labNum3.Margin = new System.Windows.Forms.Padding(0);
            this.labNum3.Name = "labNum3";
            this.labNum3.Size = new System.Drawing.Size(40, 40);
            this.labNum3.TabIndex = 2;
            this.labNum3.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum4
            // 
            this.labNum4.BackColor = System.Drawing.Color.Transparent;
            this.labNum4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum4.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum4.Font = new System.Drawing.Font("微软雅黑", 15F);
            this.labNum4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labNum4.keyId = null;
            this.labNum4.LabBackColor = System.Drawing.Color.Transparent;
            this.labNum4.LabForeColor = System.Drawing.Color.White;
            this.labNum4.labStrText = "";
            this.labNum4.Location = new System.Drawing.Point(214, 10);
            this.labNum4.Margin = new System.Windows.Forms.Padding(0);
            this.labNum4.Name = "labNum4";
            this.labNum4.Size = new System.Drawing.Size(40, 40);
            this.labNum4.TabIndex = 3;
            this.labNum4.Click += new System.EventHandler(this.BackspaceClick);
            // 
            // labNum5
            // 
            this.labNum5.BackColor = System.Drawing.Color.Transparent;
            this.labNum5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum5.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum5.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum5.keyId = "4";
            this.labNum5.LabBackColor = System.Drawing.Color.Transparent;
            this.labNum5.LabForeColor = System.Drawing.Color.White;
            this.labNum5.labStrText = "";
            this.labNum5.Location = new System.Drawing.Point(10, 77);
            this.labNum5.Margin = new System.Windows.Forms.Padding(0);
            this.labNum5.Name = "labNum5";
            this.labNum5.Size = new System.Drawing.Size(40, 40);
            this.labNum5.TabIndex = 4;
            this.labNum5.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum6
            // 
            this.labNum6.BackColor = System.Drawing.Color.Transparent;
            this.labNum6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum6.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum6.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum6.keyId = "5";
            this.labNum6.LabBackColor = System.Drawing.Color.Transparent;
            this.labNum6.LabForeColor = System.Drawing.Color.White;
            this.labNum6.labStrText = "";
            this.labNum6.Location = new System.Drawing.Point(78, 77);
            this.labNum6.Margin = new System.Windows.Forms.Padding(0);
            this.labNum6.Name = "labNum6";
            this.labNum6.Size = new System.Drawing.Size(40, 40);
            this.labNum6.TabIndex = 5;
            this.labNum6.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum7
            // 
            this.labNum7.BackColor = System.Drawing.Color.Transparent;
            this.labNum7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum7.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum7.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum7.keyId = "6";
            this.labNum7.LabBackColor = System.Drawing.Color.Transparent;
            this.labNum7.LabForeColor = System.Drawing.Color.White;
            this.labNum7.labStrText = "";
            this.labNum7.Location = new System.Drawing.Point(146, 77);
            this.labNum7.Margin = new System.Windows.Forms.Padding(0);
            this.labNum7.Name = "labNum7";
            this.labNum7.Size = new System.Drawing.Size(40, 40);
            this.labNum7.TabIndex = 6;
            this.labNum7.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum9
            // 
            this.labNum9.BackColor = System.Drawing.Color.Transparent;
            this.labNum9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum9.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum9.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum9.keyId = "1";
            this.labNum9.LabBackColor = System.Drawing.Color.Transparent;
            this.labNum9.LabForeColor = System.Drawing.Color.Transparent;
            this.labNum9.labStrText = "";
            this.labNum9.Location = new System.Drawing.Point(10, 10);
            this.labNum9.Margin = new System.Windows.Forms.Padding(0);
            this.labNum9.Name = "labNum9";
            this.labNum9.Size = new System.Drawing.Size(40, 40);
            this.labNum9.TabIndex = 8;
            this.labNum9.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum10
            // 
            this.labNum10.BackColor = System.Drawing.Color.Transparent;
            this.labNum10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum10.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum10.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum10.keyId = "2";
            this.labNum10.LabBackColor = System.Drawing.Color.Transparent;
            this.labNum10.LabForeColor = System.Drawing.Color.White;
            this.labNum10.labStrText = "";
            this.labNum10.Location = new System.Drawing.Point(78, 10);
            this.labNum10.Margin = new System.Windows.Forms.Padding(0);
            this.labNum10.Name = "labNum10";
            this.labNum10.Size = new System.Drawing.Size(40, 40);
            this.labNum10.TabIndex = 9;
            this.labNum10.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum11
            // 
            this.labNum11.BackColor = System.Drawing.Color.Transparent;
            this.labNum11.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum11.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum11.Font = new System.Drawing.Font("微软雅黑", 26.25F);
            this.labNum11.keyId = "3";
            this.labNum11.LabBackColor = System.Drawing.Color.Transparent;
            this.labNum11.LabForeColor = System.Drawing.Color.White;
            this.labNum11.labStrText = "";
            this.labNum11.Location = new System.Drawing.Point(146, 10);
            this.labNum11.Margin = new System.Windows.Forms.Padding(0);
            this.labNum11.Name = "labNum11";
            this.labNum11.Size = new System.Drawing.Size(40, 40);
            this.labNum11.TabIndex = 10;
            this.labNum11.Click += new System.EventHandler(this.KeyClick);
            // 
            // labNum13
            // 
            this.labNum13.BackColor = System.Drawing.Color.Transparent;
            this.labNum13.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labNum13.BtnBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labNum13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labNum13.Font = new System.Drawing.Font("微软雅黑", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labNum13.keyId = "0";
            this.labNum13.LabBackColor = System.Drawing.Color.Transparent;
            this.labNum13.LabForeColor = System.Drawing.Color.White;
            this.labNum13.labStrText = "";
            this.labNum13.Location = new System.Drawing.Point(214, 77);
            this.labNum13.Margin = new System.Windows.Forms.Padding(0);
            this.labNum13.Name = "labNum13";
            this.labNum13.Size = new System.Drawing.Size(40, 40);
            this.labNum13.TabIndex = 12;
            this.labNum13.Click += new System.EventHandler(this.KeyClick);
            // 
            // LoginKeyNum
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "LoginKeyNum";
            this.Size = new System.Drawing.Size(262, 190);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private LabNum labNum1;
        private LabNum labNum2;
        private LabNum labNum3;
        private LabNum labNum4;
        private LabNum labNum5;
        private LabNum labNum6;
        private LabNum labNum7;
        private LabNum labNum10;
        private LabNum labNum11;
        private LabNum labNum13;
        public LabNum labClear;
        private LabNum labNum9;

        private void KeyClick(object sender, EventArgs e)
        {
            Win32Tool.PostKeybdMessage((sender as LabNum).keyId);
        }
        /// <summary>
        /// 退格
        /// </summary>
        private void BackspaceClick(object sender, EventArgs e)
        {
            Win32Tool.KeybdEvent(Keys.Back);
        }

        /// <summary>
        /// 自定义BtnBackColor
        /// </summary>
        [Category("自定义"), Description("键盘显示类型 [0] 字母 [1] 数字 默认所有")]
        public Color BtnBackColor
        {
            get
            {
                return labNum1.BackColor;
            }
            set
            {
                foreach (LabNum num in this.tableLayoutPanel1.Controls.Cast<LabNum>().ToList<LabNum>())
                {
                    num.BackColor = value;
                }
            }
        }

        /// <summary>
        /// 自定义BtnBackStyle
        /// </summary>
        [Category("自定义"), Description("键盘显示类型 [0] 字母 [1] 数字 默认所有")]
        public BorderStyle BtnBackStyle
        {
            get
            {
                return labNum1.BorderStyle;
            }
            set
            {
                foreach (LabNum num in this.tableLayoutPanel1.Controls.Cast<LabNum>().ToList<LabNum>())
                {
                    num.BorderStyle = value;
                }
            }
        }

        /// <summary>
        /// 自定义PanBackStyle
        /// </summary>
        [Category("自定义"), Description("键盘显示类型 [0] 字母 [1] 数字 默认所有")]
        public BorderStyle PanBackStyle
        {
            get
            {
                return labNum1.BtnBorderStyle;
            }
            set
            {
                foreach (LabNum num in this.tableLayoutPanel1.Controls.Cast<LabNum>().ToList<LabNum>())
                {
                    num.BtnBorderStyle = value;
                }
            }
        }

        /// <summary>
        /// 自定义BtnForeColor
        /// </summary>
        public Color BtnForeColor
        {
            get
            {
                return labNum1.LabForeColor;
            }
            set
            {
                foreach (LabNum num in this.tableLayoutPanel1.Controls.Cast<LabNum>().ToList<LabNum>())
                {
                    num.LabForeColor = value;
                }
            }
        }
    }
}
