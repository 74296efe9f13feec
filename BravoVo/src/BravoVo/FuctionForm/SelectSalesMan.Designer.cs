namespace BravoVo.FuctionForm
{
    partial class SelectSalesMan
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectSalesMan));
            this.txtAssistant = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panAssistCon = new System.Windows.Forms.Panel();
            this.vScrollBar2 = new System.Windows.Forms.VScrollBar();
            this.btn_use = new BravoVo.UserControls.ImageButton();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.tableLayoutPanel1.SuspendLayout();
            this.panAssistCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtAssistant
            // 
            this.txtAssistant.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.txtAssistant.Location = new System.Drawing.Point(97, 42);
            this.txtAssistant.Margin = new System.Windows.Forms.Padding(0);
            this.txtAssistant.MaxLength = 32767;
            this.txtAssistant.Multiline = false;
            this.txtAssistant.Name = "txtAssistant";
            this.txtAssistant.PasswordChar = '\0';
            this.txtAssistant.ReadOnly = false;
            this.txtAssistant.Size = new System.Drawing.Size(257, 30);
            this.txtAssistant.TabIndex = 139;
            this.txtAssistant.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtAssistant.TextIndex = 0;
            this.txtAssistant.UseSystemPasswordChar = false;
            this.txtAssistant.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtAssistant_KeyUp);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Outset;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.panAssistCon, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(13, 85);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 366F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(375, 368);
            this.tableLayoutPanel1.TabIndex = 149;
            // 
            // panAssistCon
            // 
            this.panAssistCon.BackColor = System.Drawing.Color.White;
            this.panAssistCon.Controls.Add(this.vScrollBar2);
            this.panAssistCon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panAssistCon.Location = new System.Drawing.Point(2, 2);
            this.panAssistCon.Margin = new System.Windows.Forms.Padding(0);
            this.panAssistCon.Name = "panAssistCon";
            this.panAssistCon.Size = new System.Drawing.Size(371, 364);
            this.panAssistCon.TabIndex = 75;
            // 
            // vScrollBar2
            // 
            this.vScrollBar2.LargeChange = 1;
            this.vScrollBar2.Location = new System.Drawing.Point(349, 7);
            this.vScrollBar2.Maximum = 0;
            this.vScrollBar2.Name = "vScrollBar2";
            this.vScrollBar2.Size = new System.Drawing.Size(16, 314);
            this.vScrollBar2.SmallChange = 0;
            this.vScrollBar2.TabIndex = 87;
            this.vScrollBar2.Visible = false;
            // 
            // btn_use
            // 
            this.btn_use.BackColor = System.Drawing.Color.Transparent;
            this.btn_use.Content = "确定(Enter)";
            this.btn_use.DefaultBgImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_use.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_use.ForeColor = System.Drawing.Color.White;
            this.btn_use.Location = new System.Drawing.Point(205, 465);
            this.btn_use.Margin = new System.Windows.Forms.Padding(0);
            this.btn_use.MoueseHoverBgImage = ((System.Drawing.Image)(resources.GetObject("btn_use.MoueseHoverBgImage")));
            this.btn_use.MouseClickImage = ((System.Drawing.Image)(resources.GetObject("btn_use.MouseClickImage")));
            this.btn_use.Name = "btn_use";
            this.btn_use.Size = new System.Drawing.Size(90, 35);
            this.btn_use.TabIndex = 146;
            this.btn_use.Click += new System.EventHandler(this.btn_use_Click);
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(301, 465);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(90, 35);
            this.btn_close.TabIndex = 147;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(12, 69);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(0, 16);
            this.label5.TabIndex = 144;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(33, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 18);
            this.label2.TabIndex = 141;
            this.label2.Text = "业务员：";
            // 
            // pageBorder1
            // 
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "业务员";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new System.Drawing.Size(400, 513);
            this.pageBorder1.TabIndex = 145;
            // 
            // SelectSalesMan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 513);
            this.Controls.Add(this.txtAssistant);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.btn_use);
            this.Controls.Add(this.btn_close);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SelectSalesMan";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "业务员";
            this.Load += new System.EventHandler(this.SelectSalesMan_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panAssistCon.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private UserControls.TextBox.TextBoxFall txtAssistant;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panAssistCon;
        private System.Windows.Forms.VScrollBar vScrollBar2;
        private UserControls.ImageButton btn_use;
        private UserControls.enterCon btn_close;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private UserControls.function.pageBorder pageBorder1;

    }
}
