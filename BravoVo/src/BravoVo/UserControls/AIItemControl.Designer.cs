namespace BravoVo.UserControls
{
    partial class AIItemControl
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
            this.tableLayoutPanelVertical = new System.Windows.Forms.TableLayoutPanel();
            this.verticalImg = new System.Windows.Forms.Panel();
            this.verticalBigName = new System.Windows.Forms.Label();
            this.verticalPromotionFlag = new System.Windows.Forms.Label();
            this.verticalItemname = new System.Windows.Forms.Label();
            this.verticalItemPrice = new System.Windows.Forms.Label();
            this.verticalItemCode = new System.Windows.Forms.Label();
            this.tableLayoutPanelHorizontal = new System.Windows.Forms.TableLayoutPanel();
            this.horizontalimg = new System.Windows.Forms.Panel();
            this.horizontalBigName = new System.Windows.Forms.Label();
            this.horizontalPromotionFlag = new System.Windows.Forms.Label();
            this.horizontalItemName = new System.Windows.Forms.Label();
            this.horizontalItemPrice = new System.Windows.Forms.Label();
            this.horizontalItemCode = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanelVertical.SuspendLayout();
            this.verticalImg.SuspendLayout();
            this.tableLayoutPanelHorizontal.SuspendLayout();
            this.horizontalimg.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelVertical
            // 
            this.tableLayoutPanelVertical.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanelVertical.ColumnCount = 1;
            this.tableLayoutPanelVertical.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelVertical.Controls.Add(this.verticalImg, 0, 4);
            this.tableLayoutPanelVertical.Controls.Add(this.verticalPromotionFlag, 0, 0);
            this.tableLayoutPanelVertical.Controls.Add(this.verticalItemname, 0, 1);
            this.tableLayoutPanelVertical.Controls.Add(this.verticalItemPrice, 0, 2);
            this.tableLayoutPanelVertical.Controls.Add(this.verticalItemCode, 0, 3);
            this.tableLayoutPanelVertical.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelVertical.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelVertical.Name = "tableLayoutPanelVertical";
            this.tableLayoutPanelVertical.RowCount = 5;
            this.tableLayoutPanelVertical.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelVertical.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanelVertical.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelVertical.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelVertical.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelVertical.Size = new System.Drawing.Size(182, 260);
            this.tableLayoutPanelVertical.TabIndex = 0;
            // 
            // verticalImg
            // 
            this.verticalImg.Controls.Add(this.verticalBigName);
            this.verticalImg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verticalImg.Location = new System.Drawing.Point(0, 140);
            this.verticalImg.Margin = new System.Windows.Forms.Padding(0);
            this.verticalImg.Name = "verticalImg";
            this.verticalImg.Size = new System.Drawing.Size(182, 120);
            this.verticalImg.TabIndex = 2;
            this.verticalImg.Click += new System.EventHandler(this.item_Click);
            // 
            // verticalBigName
            // 
            this.verticalBigName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(176)))), ((int)(((byte)(35)))));
            this.verticalBigName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verticalBigName.Font = new System.Drawing.Font("宋体", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.verticalBigName.ForeColor = System.Drawing.Color.White;
            this.verticalBigName.Location = new System.Drawing.Point(0, 0);
            this.verticalBigName.Name = "verticalBigName";
            this.verticalBigName.Size = new System.Drawing.Size(182, 120);
            this.verticalBigName.TabIndex = 4;
            this.verticalBigName.Text = "黄瓜苹果香蕉哈密瓜";
            this.verticalBigName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.verticalBigName.Click += new System.EventHandler(this.item_Click);
            // 
            // verticalPromotionFlag
            // 
            this.verticalPromotionFlag.AutoSize = true;
            this.verticalPromotionFlag.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(154)))), ((int)(((byte)(35)))));
            this.verticalPromotionFlag.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verticalPromotionFlag.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.verticalPromotionFlag.ForeColor = System.Drawing.Color.White;
            this.verticalPromotionFlag.Location = new System.Drawing.Point(3, 0);
            this.verticalPromotionFlag.Name = "verticalPromotionFlag";
            this.verticalPromotionFlag.Size = new System.Drawing.Size(176, 20);
            this.verticalPromotionFlag.TabIndex = 0;
            this.verticalPromotionFlag.Text = "特价";
            this.verticalPromotionFlag.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.verticalPromotionFlag.Visible = false;
            this.verticalPromotionFlag.Click += new System.EventHandler(this.item_Click);
            // 
            // verticalItemname
            // 
            this.verticalItemname.AutoSize = true;
            this.verticalItemname.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verticalItemname.Font = new System.Drawing.Font("宋体", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.verticalItemname.Location = new System.Drawing.Point(3, 20);
            this.verticalItemname.Name = "verticalItemname";
            this.verticalItemname.Size = new System.Drawing.Size(176, 60);
            this.verticalItemname.TabIndex = 1;
            this.verticalItemname.Text = "黄瓜苹果香蕉哈密瓜";
            this.verticalItemname.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.verticalItemname.Click += new System.EventHandler(this.item_Click);
            // 
            // verticalItemPrice
            // 
            this.verticalItemPrice.AutoSize = true;
            this.verticalItemPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verticalItemPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.verticalItemPrice.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(77)))), ((int)(((byte)(87)))));
            this.verticalItemPrice.Location = new System.Drawing.Point(3, 80);
            this.verticalItemPrice.Name = "verticalItemPrice";
            this.verticalItemPrice.Size = new System.Drawing.Size(176, 30);
            this.verticalItemPrice.TabIndex = 2;
            this.verticalItemPrice.Text = "单价：100元/kg";
            this.verticalItemPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.verticalItemPrice.Click += new System.EventHandler(this.item_Click);
            // 
            // verticalItemCode
            // 
            this.verticalItemCode.AutoSize = true;
            this.verticalItemCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verticalItemCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.verticalItemCode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(77)))), ((int)(((byte)(87)))));
            this.verticalItemCode.Location = new System.Drawing.Point(3, 110);
            this.verticalItemCode.Name = "verticalItemCode";
            this.verticalItemCode.Size = new System.Drawing.Size(176, 30);
            this.verticalItemCode.TabIndex = 3;
            this.verticalItemCode.Text = "条码：12345";
            this.verticalItemCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.verticalItemCode.Click += new System.EventHandler(this.item_Click);
            // 
            // tableLayoutPanelHorizontal
            // 
            this.tableLayoutPanelHorizontal.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanelHorizontal.ColumnCount = 5;
            this.tableLayoutPanelHorizontal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelHorizontal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanelHorizontal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHorizontal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanelHorizontal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelHorizontal.Controls.Add(this.horizontalimg, 3, 2);
            this.tableLayoutPanelHorizontal.Controls.Add(this.horizontalPromotionFlag, 1, 1);
            this.tableLayoutPanelHorizontal.Controls.Add(this.horizontalItemName, 1, 2);
            this.tableLayoutPanelHorizontal.Controls.Add(this.horizontalItemPrice, 1, 3);
            this.tableLayoutPanelHorizontal.Controls.Add(this.horizontalItemCode, 1, 4);
            this.tableLayoutPanelHorizontal.Location = new System.Drawing.Point(229, 20);
            this.tableLayoutPanelHorizontal.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelHorizontal.Name = "tableLayoutPanelHorizontal";
            this.tableLayoutPanelHorizontal.RowCount = 6;
            this.tableLayoutPanelHorizontal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelHorizontal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelHorizontal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanelHorizontal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanelHorizontal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanelHorizontal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelHorizontal.Size = new System.Drawing.Size(696, 258);
            this.tableLayoutPanelHorizontal.TabIndex = 1;
            this.tableLayoutPanelHorizontal.Click += new System.EventHandler(this.item_Click);
            // 
            // horizontalimg
            // 
            this.horizontalimg.Controls.Add(this.horizontalBigName);
            this.horizontalimg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.horizontalimg.Location = new System.Drawing.Point(396, 69);
            this.horizontalimg.Margin = new System.Windows.Forms.Padding(0);
            this.horizontalimg.Name = "horizontalimg";
            this.tableLayoutPanelHorizontal.SetRowSpan(this.horizontalimg, 3);
            this.horizontalimg.Size = new System.Drawing.Size(200, 140);
            this.horizontalimg.TabIndex = 2;
            this.horizontalimg.Click += new System.EventHandler(this.item_Click);
            // 
            // horizontalBigName
            // 
            this.horizontalBigName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(176)))), ((int)(((byte)(35)))));
            this.horizontalBigName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.horizontalBigName.Font = new System.Drawing.Font("宋体", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.horizontalBigName.ForeColor = System.Drawing.Color.White;
            this.horizontalBigName.Location = new System.Drawing.Point(0, 0);
            this.horizontalBigName.Name = "horizontalBigName";
            this.horizontalBigName.Size = new System.Drawing.Size(200, 140);
            this.horizontalBigName.TabIndex = 4;
            this.horizontalBigName.Text = "黄瓜苹果香蕉哈密瓜";
            this.horizontalBigName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.horizontalBigName.Click += new System.EventHandler(this.item_Click);
            // 
            // horizontalPromotionFlag
            // 
            this.horizontalPromotionFlag.AutoSize = true;
            this.horizontalPromotionFlag.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(154)))), ((int)(((byte)(35)))));
            this.horizontalPromotionFlag.Dock = System.Windows.Forms.DockStyle.Fill;
            this.horizontalPromotionFlag.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.horizontalPromotionFlag.ForeColor = System.Drawing.Color.White;
            this.horizontalPromotionFlag.Location = new System.Drawing.Point(103, 49);
            this.horizontalPromotionFlag.Name = "horizontalPromotionFlag";
            this.horizontalPromotionFlag.Size = new System.Drawing.Size(194, 20);
            this.horizontalPromotionFlag.TabIndex = 0;
            this.horizontalPromotionFlag.Text = "特价";
            this.horizontalPromotionFlag.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.horizontalPromotionFlag.Visible = false;
            this.horizontalPromotionFlag.Click += new System.EventHandler(this.item_Click);
            // 
            // horizontalItemName
            // 
            this.horizontalItemName.AutoSize = true;
            this.horizontalItemName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.horizontalItemName.Font = new System.Drawing.Font("宋体", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.horizontalItemName.Location = new System.Drawing.Point(103, 69);
            this.horizontalItemName.Name = "horizontalItemName";
            this.horizontalItemName.Size = new System.Drawing.Size(194, 60);
            this.horizontalItemName.TabIndex = 1;
            this.horizontalItemName.Text = "黄瓜苹果香蕉哈密瓜";
            this.horizontalItemName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.horizontalItemName.Click += new System.EventHandler(this.item_Click);
            // 
            // horizontalItemPrice
            // 
            this.horizontalItemPrice.AutoSize = true;
            this.horizontalItemPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.horizontalItemPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.horizontalItemPrice.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(77)))), ((int)(((byte)(87)))));
            this.horizontalItemPrice.Location = new System.Drawing.Point(103, 129);
            this.horizontalItemPrice.Name = "horizontalItemPrice";
            this.horizontalItemPrice.Size = new System.Drawing.Size(194, 40);
            this.horizontalItemPrice.TabIndex = 2;
            this.horizontalItemPrice.Text = "单价：100元/kg";
            this.horizontalItemPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.horizontalItemPrice.Click += new System.EventHandler(this.item_Click);
            // 
            // horizontalItemCode
            // 
            this.horizontalItemCode.AutoSize = true;
            this.horizontalItemCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.horizontalItemCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.horizontalItemCode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(77)))), ((int)(((byte)(87)))));
            this.horizontalItemCode.Location = new System.Drawing.Point(103, 169);
            this.horizontalItemCode.Name = "horizontalItemCode";
            this.horizontalItemCode.Size = new System.Drawing.Size(194, 40);
            this.horizontalItemCode.TabIndex = 3;
            this.horizontalItemCode.Text = "条码：12345";
            this.horizontalItemCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.horizontalItemCode.Click += new System.EventHandler(this.item_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Controls.Add(this.tableLayoutPanelVertical);
            this.panel1.Controls.Add(this.tableLayoutPanelHorizontal);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(10, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(1);
            this.panel1.Size = new System.Drawing.Size(1036, 350);
            this.panel1.TabIndex = 2;
            // 
            // AIItemControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "AIItemControl";
            this.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.Size = new System.Drawing.Size(1056, 350);
            this.tableLayoutPanelVertical.ResumeLayout(false);
            this.tableLayoutPanelVertical.PerformLayout();
            this.verticalImg.ResumeLayout(false);
            this.tableLayoutPanelHorizontal.ResumeLayout(false);
            this.tableLayoutPanelHorizontal.PerformLayout();
            this.horizontalimg.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelVertical;
        private System.Windows.Forms.Label verticalPromotionFlag;
        private System.Windows.Forms.Label verticalItemname;
        private System.Windows.Forms.Label verticalItemPrice;
        private System.Windows.Forms.Label verticalItemCode;
        private System.Windows.Forms.Label verticalBigName;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHorizontal;
        private System.Windows.Forms.Label horizontalPromotionFlag;
        private System.Windows.Forms.Label horizontalItemName;
        private System.Windows.Forms.Label horizontalItemPrice;
        private System.Windows.Forms.Label horizontalItemCode;
        private System.Windows.Forms.Label horizontalBigName;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel verticalImg;
        private System.Windows.Forms.Panel horizontalimg;
    }
}
