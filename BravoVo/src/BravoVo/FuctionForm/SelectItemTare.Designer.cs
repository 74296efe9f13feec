namespace BravoVo.FuctionForm
{
    partial class SelectItemTare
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectItemTare));
            this.holdedRetailBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btn_close = new BravoVo.UserControls.UButton();
            this.ItemBlockPanel = new System.Windows.Forms.TableLayoutPanel();
            this.btnOk = new BravoVo.UserControls.UButton();
            this.panCon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.holdedRetailBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(774, 54);
            this.lableTitle.Text = "选择商品皮重";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.ItemBlockPanel);
            this.panCon.Controls.Add(this.btnOk);
            this.panCon.Controls.Add(this.btn_close);
            this.panCon.Size = new System.Drawing.Size(786, 531);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(725, 0);
            // 
            // btn_close
            // 
            this.btn_close.BackColor = System.Drawing.Color.White;
            this.btn_close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_close.BackgroundImage")));
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_close.defaultBackImage")));
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.IsActive = 2;
            this.btn_close.labColor = System.Drawing.Color.Black;
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(670, 489);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 37);
            this.btn_close.TabIndex = 167;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // ItemBlockPanel
            // 
            this.ItemBlockPanel.ColumnCount = 5;
            this.ItemBlockPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 151F));
            this.ItemBlockPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 151F));
            this.ItemBlockPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 151F));
            this.ItemBlockPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 151F));
            this.ItemBlockPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 151F));
            this.ItemBlockPanel.Location = new System.Drawing.Point(14, 13);
            this.ItemBlockPanel.Name = "ItemBlockPanel";
            this.ItemBlockPanel.RowCount = 4;
            this.ItemBlockPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 117F));
            this.ItemBlockPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 117F));
            this.ItemBlockPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 117F));
            this.ItemBlockPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 117F));
            this.ItemBlockPanel.Size = new System.Drawing.Size(755, 471);
            this.ItemBlockPanel.TabIndex = 168;
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.White;
            this.btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
            this.btnOk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOk.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnOk.defaultBackImage")));
            this.btnOk.IsActive = 1;
            this.btnOk.labColor = System.Drawing.Color.White;
            this.btnOk.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOk.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOk.labStrText = "确定(Enter)";
            this.btnOk.Location = new System.Drawing.Point(547, 489);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 37);
            this.btnOk.TabIndex = 169;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // SelectItemTare
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(790, 590);
            this.Name = "SelectItemTare";
            this.Text = "营业员";
            this.TitleSize = new System.Drawing.Size(786, 54);
            this.Load += new System.EventHandler(this.getAssistant_Load);
            this.panCon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.holdedRetailBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private BravoVo.UserControls.UButton btn_close;
        private System.Windows.Forms.TableLayoutPanel ItemBlockPanel;
        private BravoVo.UserControls.UButton btnOk;
    }
}
