namespace BravoVo.FuctionForm
{
    partial class SelectComboItem
    {
        /// <summary>
        /// 设计器所需的成员变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectComboItem));
            this.bt_Cancel = new BravoVo.UserControls.UButton();
            this.btn_Confirm = new BravoVo.UserControls.UButton();
            this.ComboItemPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(784, 54);
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.btn_Confirm);
            this.panCon.Controls.Add(this.bt_Cancel);
            this.panCon.Controls.Add(this.ComboItemPanel);
            this.panCon.Size = new System.Drawing.Size(796, 541);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(735, 0);
            // 
            // bt_Cancel
            // 
            this.bt_Cancel.BackColor = System.Drawing.Color.White;
            this.bt_Cancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bt_Cancel.BackgroundImage")));
            this.bt_Cancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bt_Cancel.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("bt_Cancel.defaultBackImage")));
            this.bt_Cancel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.bt_Cancel.IsActive = 2;
            this.bt_Cancel.labColor = System.Drawing.Color.Black;
            this.bt_Cancel.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.bt_Cancel.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bt_Cancel.labStrText = "退出(Esc)";
            this.bt_Cancel.Location = new System.Drawing.Point(512, 498);
            this.bt_Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Size = new System.Drawing.Size(100, 40);
            this.bt_Cancel.TabIndex = 123;
            this.bt_Cancel.Click += new System.EventHandler(this.bt_Cancel_Click);
            // 
            // btn_Confirm
            // 
            this.btn_Confirm.BackColor = System.Drawing.Color.White;
            this.btn_Confirm.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Confirm.BackgroundImage")));
            this.btn_Confirm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Confirm.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_Confirm.defaultBackImage")));
            this.btn_Confirm.IsActive = 1;
            this.btn_Confirm.labColor = System.Drawing.Color.White;
            this.btn_Confirm.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_Confirm.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Confirm.labStrText = "确定(Enter)";
            this.btn_Confirm.Location = new System.Drawing.Point(186, 498);
            this.btn_Confirm.Margin = new System.Windows.Forms.Padding(0);
            this.btn_Confirm.Name = "btn_Confirm";
            this.btn_Confirm.Size = new System.Drawing.Size(100, 40);
            this.btn_Confirm.TabIndex = 122;
            this.btn_Confirm.Click += new System.EventHandler(this.btn_Confirm_Click);
            // 
            // ComboItemPanel
            // 
            this.ComboItemPanel.ColumnCount = 7;
            this.ComboItemPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ComboItemPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ComboItemPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ComboItemPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ComboItemPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ComboItemPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ComboItemPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.ComboItemPanel.Location = new System.Drawing.Point(14, 3);
            this.ComboItemPanel.Name = "ComboItemPanel";
            this.ComboItemPanel.RowCount = 7;
            this.ComboItemPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.ComboItemPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.ComboItemPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.ComboItemPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.ComboItemPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.ComboItemPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.ComboItemPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.ComboItemPanel.Size = new System.Drawing.Size(770, 490);
            this.ComboItemPanel.TabIndex = 124;
            // 
            // SelectComboItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "SelectComboItem";
            this.Text = "SelectComboItem";
            this.TitleSize = new System.Drawing.Size(796, 54);
            this.Load += new System.EventHandler(this.SelectComboItem_Load);
            this.panCon.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private UserControls.UButton bt_Cancel;
        private UserControls.UButton btn_Confirm;
        private System.Windows.Forms.TableLayoutPanel ComboItemPanel;
    }
}
