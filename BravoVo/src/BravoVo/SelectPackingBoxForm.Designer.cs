namespace BravoVo
{
    partial class SelectPackingBoxForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.holdedRetailBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ItemBlockPanel = new System.Windows.Forms.TableLayoutPanel();
            this.btn_down = new BravoVo.UserControls.enterCon();
            this.btn_up = new BravoVo.UserControls.enterCon();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            ((System.ComponentModel.ISupportInitialize)(this.holdedRetailBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // ItemBlockPanel
            // 
            this.ItemBlockPanel.BackColor = System.Drawing.Color.FromArgb(210, 249, 255);
            this.ItemBlockPanel.ColumnCount = 3;
            this.ItemBlockPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.ItemBlockPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.ItemBlockPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34F));
            this.ItemBlockPanel.Location = new System.Drawing.Point(12, 43);
            this.ItemBlockPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ItemBlockPanel.Name = "ItemBlockPanel";
            this.ItemBlockPanel.RowCount = 3;
            this.ItemBlockPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.ItemBlockPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.ItemBlockPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.ItemBlockPanel.Size = new System.Drawing.Size(640, 360);
            this.ItemBlockPanel.TabIndex = 168;
            // 
            // btn_down
            // 
            this.btn_down.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_down.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_down.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_down.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_down.IsActive = 0;
            this.btn_down.labColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_down.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_down.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_down.labStrText = "下一页(F2)";
            this.btn_down.Location = new System.Drawing.Point(161, 422);
            this.btn_down.Margin = new System.Windows.Forms.Padding(0);
            this.btn_down.Name = "btn_down";
            this.btn_down.Size = new System.Drawing.Size(100, 37);
            this.btn_down.TabIndex = 149;
            this.btn_down.Click += new System.EventHandler(this.btn_down_Click);
            // 
            // btn_up
            // 
            this.btn_up.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_up.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_up.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_up.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_up.IsActive = 0;
            this.btn_up.labColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_up.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_up.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_up.labStrText = "上一页(F1)";
            this.btn_up.Location = new System.Drawing.Point(23, 422);
            this.btn_up.Margin = new System.Windows.Forms.Padding(0);
            this.btn_up.Name = "btn_up";
            this.btn_up.Size = new System.Drawing.Size(100, 37);
            this.btn_up.TabIndex = 169;
            this.btn_up.Click += new System.EventHandler(this.btn_up_Click);
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.IsActive = 0;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(520, 422);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 37);
            this.btn_close.TabIndex = 167;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = System.Drawing.Color.White;
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "选择包装盒去皮（按键盘数字键可选中对应序号的包装盒）";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new System.Drawing.Size(662, 480);
            this.pageBorder1.TabIndex = 73;
            this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(97, 116, 140);
            // 
            // SelectPackingBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(242, 249, 255);
            this.ClientSize = new System.Drawing.Size(662, 480);
            this.Controls.Add(this.btn_down);
            this.Controls.Add(this.btn_up);
            this.Controls.Add(this.ItemBlockPanel);
            this.Controls.Add(this.btn_close);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SelectPackingBoxForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "营业员";
            this.Load += new System.EventHandler(this.getBox_Load);
            ((System.ComponentModel.ISupportInitialize)(this.holdedRetailBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.BindingSource holdedRetailBindingSource;
        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private BravoVo.UserControls.enterCon btn_close;
        private System.Windows.Forms.TableLayoutPanel ItemBlockPanel;
        private BravoVo.UserControls.enterCon btn_up;
        private BravoVo.UserControls.enterCon btn_down;
    }
}
