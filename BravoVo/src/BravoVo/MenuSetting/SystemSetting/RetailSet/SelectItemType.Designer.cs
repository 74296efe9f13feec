namespace BravoVo.MenuSetting.SystemSetting.RetailSet
{
    partial class SelectItemType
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectItemType));
            this.labItemSelect0 = new BravoVo.UserControls.Btn.labItemSelect();
            this.tableLayoutPane = new System.Windows.Forms.TableLayoutPanel();
            this.labItemSelect3 = new BravoVo.UserControls.Btn.labItemSelect();
            this.labItemSelect2 = new BravoVo.UserControls.Btn.labItemSelect();
            this.labItemSelect1 = new BravoVo.UserControls.Btn.labItemSelect();
            this.panel6 = new System.Windows.Forms.Panel();
            this.enterEnt = new BravoVo.UserControls.enterCon();
            this.enterClose = new BravoVo.UserControls.enterCon();
            this.panCon.SuspendLayout();
            this.tableLayoutPane.SuspendLayout();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(121, 20);
            this.labtit.Text = "选择商品显示类型";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.tableLayoutPane);
            this.panCon.Size = new System.Drawing.Size(434, 234);
            // 
            // labItemSelect0
            // 
            this.labItemSelect0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            this.labItemSelect0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.labItemSelect0.BorderColor = System.Drawing.Color.Empty;
            this.labItemSelect0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labItemSelect0.IsGrade = false;
            this.labItemSelect0.IsItemBarcodeUnit = false;
            this.labItemSelect0.IsNew = false;
            this.labItemSelect0.IsSelect = false;
            this.labItemSelect0.IsShowPic = false;
            this.labItemSelect0.LabItemFont = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labItemSelect0.LabStr1ForeColor = System.Drawing.SystemColors.ControlText;
            this.labItemSelect0.Location = new System.Drawing.Point(5, 5);
            this.labItemSelect0.Margin = new System.Windows.Forms.Padding(5);
            this.labItemSelect0.Name = "labItemSelect0";
            this.labItemSelect0.Size = new System.Drawing.Size(134, 84);
            this.labItemSelect0.str1 = "商品编码";
            this.labItemSelect0.str2 = "商品名称";
            this.labItemSelect0.TabIndex = 0;
            this.labItemSelect0.Click += new System.EventHandler(this.eleClick);
            // 
            // tableLayoutPane
            // 
            this.tableLayoutPane.ColumnCount = 3;
            this.tableLayoutPane.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33332F));
            this.tableLayoutPane.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPane.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.tableLayoutPane.Controls.Add(this.labItemSelect3, 0, 1);
            this.tableLayoutPane.Controls.Add(this.labItemSelect2, 2, 0);
            this.tableLayoutPane.Controls.Add(this.labItemSelect1, 1, 0);
            this.tableLayoutPane.Controls.Add(this.labItemSelect0, 0, 0);
            this.tableLayoutPane.Controls.Add(this.panel6, 0, 2);
            this.tableLayoutPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPane.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPane.Name = "tableLayoutPane";
            this.tableLayoutPane.RowCount = 3;
            this.tableLayoutPane.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPane.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPane.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tableLayoutPane.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPane.Size = new System.Drawing.Size(434, 234);
            this.tableLayoutPane.TabIndex = 1;
            // 
            // labItemSelect3
            // 
            this.labItemSelect3.BackColor = System.Drawing.Color.Gainsboro;
            this.labItemSelect3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("labItemSelect3.BackgroundImage")));
            this.labItemSelect3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.labItemSelect3.BorderColor = System.Drawing.Color.Empty;
            this.labItemSelect3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labItemSelect3.IsGrade = false;
            this.labItemSelect3.IsItemBarcodeUnit = false;
            this.labItemSelect3.IsNew = false;
            this.labItemSelect3.IsSelect = false;
            this.labItemSelect3.IsShowPic = false;
            this.labItemSelect3.LabItemFont = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labItemSelect3.LabStr1ForeColor = System.Drawing.SystemColors.ControlText;
            this.labItemSelect3.Location = new System.Drawing.Point(5, 99);
            this.labItemSelect3.Margin = new System.Windows.Forms.Padding(5);
            this.labItemSelect3.Name = "labItemSelect3";
            this.labItemSelect3.Size = new System.Drawing.Size(134, 84);
            this.labItemSelect3.str1 = "单价 /单位";
            this.labItemSelect3.str2 = "商品名称";
            this.labItemSelect3.TabIndex = 7;
            this.labItemSelect3.Click += new System.EventHandler(this.eleClick);
            // 
            // labItemSelect2
            // 
            this.labItemSelect2.BackColor = System.Drawing.Color.Gainsboro;
            this.labItemSelect2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.labItemSelect2.BorderColor = System.Drawing.Color.Empty;
            this.labItemSelect2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labItemSelect2.IsGrade = false;
            this.labItemSelect2.IsItemBarcodeUnit = false;
            this.labItemSelect2.IsNew = false;
            this.labItemSelect2.IsSelect = false;
            this.labItemSelect2.IsShowPic = false;
            this.labItemSelect2.LabItemFont = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labItemSelect2.LabStr1ForeColor = System.Drawing.SystemColors.ControlText;
            this.labItemSelect2.Location = new System.Drawing.Point(293, 5);
            this.labItemSelect2.Margin = new System.Windows.Forms.Padding(5);
            this.labItemSelect2.Name = "labItemSelect2";
            this.labItemSelect2.Size = new System.Drawing.Size(136, 84);
            this.labItemSelect2.str1 = "单价 /单位";
            this.labItemSelect2.str2 = "商品名称";
            this.labItemSelect2.TabIndex = 2;
            this.labItemSelect2.Click += new System.EventHandler(this.eleClick);
            // 
            // labItemSelect1
            // 
            this.labItemSelect1.BackColor = System.Drawing.Color.Gainsboro;
            this.labItemSelect1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.labItemSelect1.BorderColor = System.Drawing.Color.Empty;
            this.labItemSelect1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labItemSelect1.IsGrade = false;
            this.labItemSelect1.IsItemBarcodeUnit = false;
            this.labItemSelect1.IsNew = false;
            this.labItemSelect1.IsSelect = false;
            this.labItemSelect1.IsShowPic = false;
            this.labItemSelect1.LabItemFont = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labItemSelect1.LabStr1ForeColor = System.Drawing.SystemColors.ControlText;
            this.labItemSelect1.Location = new System.Drawing.Point(149, 5);
            this.labItemSelect1.Margin = new System.Windows.Forms.Padding(5);
            this.labItemSelect1.Name = "labItemSelect1";
            this.labItemSelect1.Size = new System.Drawing.Size(134, 84);
            this.labItemSelect1.str1 = "商品条码";
            this.labItemSelect1.str2 = "商品名称";
            this.labItemSelect1.TabIndex = 1;
            this.labItemSelect1.Click += new System.EventHandler(this.eleClick);
            // 
            // panel6
            // 
            this.tableLayoutPane.SetColumnSpan(this.panel6, 3);
            this.panel6.Controls.Add(this.enterEnt);
            this.panel6.Controls.Add(this.enterClose);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 188);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(434, 46);
            this.panel6.TabIndex = 6;
            // 
            // enterEnt
            // 
            this.enterEnt.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterEnt.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterEnt.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterEnt.IsActive = 0;
            this.enterEnt.labColor = System.Drawing.Color.Black;
            this.enterEnt.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterEnt.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterEnt.labStrText = "确定(Enter)";
            this.enterEnt.Location = new System.Drawing.Point(231, 3);
            this.enterEnt.Name = "enterEnt";
            this.enterEnt.Size = new System.Drawing.Size(97, 39);
            this.enterEnt.TabIndex = 12;
            this.enterEnt.Click += new System.EventHandler(this.enterEnt_Click);
            // 
            // enterClose
            // 
            this.enterClose.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterClose.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.enterClose.IsActive = 0;
            this.enterClose.labColor = System.Drawing.Color.Black;
            this.enterClose.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterClose.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterClose.labStrText = "退出(Esc)";
            this.enterClose.Location = new System.Drawing.Point(334, 3);
            this.enterClose.Name = "enterClose";
            this.enterClose.Size = new System.Drawing.Size(97, 39);
            this.enterClose.TabIndex = 11;
            this.enterClose.Click += new System.EventHandler(this.enterClose_Click);
            // 
            // SelectItemType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(436, 265);
            this.Name = "SelectItemType";
            this.Text = "SelectItemType";
            this.panCon.ResumeLayout(false);
            this.tableLayoutPane.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private BravoVo.UserControls.Btn.labItemSelect labItemSelect0;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPane;
        private BravoVo.UserControls.Btn.labItemSelect labItemSelect2;
        private BravoVo.UserControls.Btn.labItemSelect labItemSelect1;
        private System.Windows.Forms.Panel panel6;
        private BravoVo.UserControls.enterCon enterEnt;
        private BravoVo.UserControls.enterCon enterClose;
        private BravoVo.UserControls.Btn.labItemSelect labItemSelect3;
    }
}
