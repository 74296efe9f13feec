namespace BravoVo
{
    partial class ItemBox
    {
        /// <summary> 
        /// 必需的设计器变量。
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
        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.maxClsSelect1 = new BravoVo.MaxClsSelect();
            this.minClsSelect1 = new BravoVo.MinClsSelect();
            this.itemSelect1 = new BravoVo.ItemSelect();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.maxClsSelect1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.minClsSelect1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.itemSelect1, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(623, 521);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // maxClsSelect1
            // 
            this.maxClsSelect1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.maxClsSelect1.Location = new System.Drawing.Point(0, 0);
            this.maxClsSelect1.Margin = new System.Windows.Forms.Padding(0);
            this.maxClsSelect1.Name = "maxClsSelect1";
            this.maxClsSelect1.Size = new System.Drawing.Size(623, 48);
            this.maxClsSelect1.TabIndex = 3;
            this.maxClsSelect1.eleClick += new System.EventHandler(this.maxClsSelect1_eleClick);
            // 
            // minClsSelect1
            // 
            this.minClsSelect1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.minClsSelect1.Location = new System.Drawing.Point(0, 48);
            this.minClsSelect1.Margin = new System.Windows.Forms.Padding(0);
            this.minClsSelect1.Name = "minClsSelect1";
            this.minClsSelect1.Size = new System.Drawing.Size(623, 96);
            this.minClsSelect1.TabIndex = 4;
            this.minClsSelect1.eleClick += new System.EventHandler(this.minClsSelect1_eleClick);
            // 
            // itemSelect1
            // 
            this.itemSelect1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(230)))), ((int)(((byte)(236)))));
            this.itemSelect1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemSelect1.Location = new System.Drawing.Point(0, 144);
            this.itemSelect1.Margin = new System.Windows.Forms.Padding(0);
            this.itemSelect1.Name = "itemSelect1";
            this.itemSelect1.Padding = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.itemSelect1.Size = new System.Drawing.Size(623, 377);
            this.itemSelect1.TabIndex = 5;
            this.itemSelect1.eleClick += new System.EventHandler(this.itemSelect1_eleClick);
            // 
            // ItemBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ItemBox";
            this.Size = new System.Drawing.Size(623, 521);
            this.Load += new System.EventHandler(this.ItemBox_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private MaxClsSelect maxClsSelect1;
        private MinClsSelect minClsSelect1;
        private ItemSelect itemSelect1;
        private System.Windows.Forms.Timer timer1;
    }
}
