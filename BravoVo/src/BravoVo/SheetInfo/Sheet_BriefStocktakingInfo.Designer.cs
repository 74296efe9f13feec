namespace BravoVo.SheetInfo
{
    partial class Sheet_BriefStocktakingInfo
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHeader;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelweight;
        private System.Windows.Forms.Panel panel_WeightNum;
        private System.Windows.Forms.Label lblNumScaleWeight;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLightType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel plZero;
        private System.Windows.Forms.Panel plSuttle;
        private System.Windows.Forms.Panel plStable;
        private System.Windows.Forms.CheckBox cb_ItemMergeFlag;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tableLayoutPanelHeader = new System.Windows.Forms.TableLayoutPanel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.tableLayoutPanelweight = new System.Windows.Forms.TableLayoutPanel();
            this.panel_WeightNum = new System.Windows.Forms.Panel();
            this.lblNumScaleWeight = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tableLayoutPanelLightType = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.plZero = new System.Windows.Forms.Panel();
            this.plSuttle = new System.Windows.Forms.Panel();
            this.plStable = new System.Windows.Forms.Panel();
            this.cb_ItemMergeFlag = new System.Windows.Forms.CheckBox();
            this.panel2.SuspendLayout();
            this.tableLayoutPanelHeader.SuspendLayout();
            this.panel9.SuspendLayout();
            this.tableLayoutPanelweight.SuspendLayout();
            this.panel_WeightNum.SuspendLayout();
            this.tableLayoutPanelLightType.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanelHeader);
            // 
            // tableLayoutPanelHeader
            // 
            this.tableLayoutPanelHeader.ColumnCount = 5;
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Controls.Add(this.panel9, 4, 0);
            this.tableLayoutPanelHeader.Controls.Add(this.cb_ItemMergeFlag, 1, 0);
            this.tableLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelHeader.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelHeader.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelHeader.Name = "tableLayoutPanelHeader";
            this.tableLayoutPanelHeader.RowCount = 1;
            this.tableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Size = new System.Drawing.Size(800, 79);
            this.tableLayoutPanelHeader.TabIndex = 143;
            // 
            // panel9
            // 
            this.panel9.AutoSize = true;
            this.panel9.Controls.Add(this.tableLayoutPanelweight);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(385, 0);
            this.panel9.Margin = new System.Windows.Forms.Padding(0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(415, 79);
            this.panel9.TabIndex = 144;
            // 
            // tableLayoutPanelweight
            // 
            this.tableLayoutPanelweight.AutoScroll = true;
            this.tableLayoutPanelweight.ColumnCount = 4;
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelweight.Controls.Add(this.panel_WeightNum, 2, 0);
            this.tableLayoutPanelweight.Controls.Add(this.tableLayoutPanelLightType, 1, 0);
            this.tableLayoutPanelweight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelweight.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelweight.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelweight.Name = "tableLayoutPanelweight";
            this.tableLayoutPanelweight.RowCount = 1;
            this.tableLayoutPanelweight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelweight.Size = new System.Drawing.Size(415, 79);
            this.tableLayoutPanelweight.TabIndex = 145;
            // 
            // panel_WeightNum
            // 
            this.panel_WeightNum.AutoSize = true;
            this.panel_WeightNum.Controls.Add(this.lblNumScaleWeight);
            this.panel_WeightNum.Controls.Add(this.label5);
            this.panel_WeightNum.Location = new System.Drawing.Point(70, 0);
            this.panel_WeightNum.Margin = new System.Windows.Forms.Padding(0);
            this.panel_WeightNum.Name = "panel_WeightNum";
            this.panel_WeightNum.Size = new System.Drawing.Size(110, 57);
            this.panel_WeightNum.TabIndex = 141;
            // 
            // lblNumScaleWeight
            // 
            this.lblNumScaleWeight.AutoSize = true;
            this.lblNumScaleWeight.Font = new System.Drawing.Font("宋体", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNumScaleWeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNumScaleWeight.Location = new System.Drawing.Point(0, 22);
            this.lblNumScaleWeight.Margin = new System.Windows.Forms.Padding(0);
            this.lblNumScaleWeight.Name = "lblNumScaleWeight";
            this.lblNumScaleWeight.Size = new System.Drawing.Size(110, 35);
            this.lblNumScaleWeight.TabIndex = 1;
            this.lblNumScaleWeight.Text = "0.000";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(24, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 21);
            this.label5.TabIndex = 0;
            this.label5.Text = "重量(kg)";
            // 
            // tableLayoutPanelLightType
            // 
            this.tableLayoutPanelLightType.AutoScroll = true;
            this.tableLayoutPanelLightType.ColumnCount = 2;
            this.tableLayoutPanelLightType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelLightType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelLightType.Controls.Add(this.label4, 1, 1);
            this.tableLayoutPanelLightType.Controls.Add(this.label12, 1, 0);
            this.tableLayoutPanelLightType.Controls.Add(this.label3, 1, 2);
            this.tableLayoutPanelLightType.Controls.Add(this.plZero, 0, 2);
            this.tableLayoutPanelLightType.Controls.Add(this.plSuttle, 0, 1);
            this.tableLayoutPanelLightType.Controls.Add(this.plStable, 0, 0);
            this.tableLayoutPanelLightType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelLightType.Location = new System.Drawing.Point(10, 0);
            this.tableLayoutPanelLightType.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelLightType.Name = "tableLayoutPanelLightType";
            this.tableLayoutPanelLightType.RowCount = 3;
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.Size = new System.Drawing.Size(60, 79);
            this.tableLayoutPanelLightType.TabIndex = 142;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(20, 26);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 19);
            this.label4.TabIndex = 143;
            this.label4.Text = "净重";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label12.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.Location = new System.Drawing.Point(20, 0);
            this.label12.Margin = new System.Windows.Forms.Padding(0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(40, 26);
            this.label12.TabIndex = 141;
            this.label12.Text = "稳定";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(20, 52);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 20);
            this.label3.TabIndex = 142;
            this.label3.Text = "零位";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // plZero
            // 
            this.plZero.BackColor = System.Drawing.Color.Red;
            this.plZero.Location = new System.Drawing.Point(3, 55);
            this.plZero.Name = "plZero";
            this.plZero.Size = new System.Drawing.Size(14, 14);
            this.plZero.TabIndex = 142;
            // 
            // plSuttle
            // 
            this.plSuttle.BackColor = System.Drawing.Color.Red;
            this.plSuttle.Location = new System.Drawing.Point(3, 29);
            this.plSuttle.Name = "plSuttle";
            this.plSuttle.Size = new System.Drawing.Size(14, 13);
            this.plSuttle.TabIndex = 142;
            // 
            // plStable
            // 
            this.plStable.BackColor = System.Drawing.Color.Red;
            this.plStable.Location = new System.Drawing.Point(3, 3);
            this.plStable.Name = "plStable";
            this.plStable.Size = new System.Drawing.Size(14, 13);
            this.plStable.TabIndex = 141;
            // 
            // cb_ItemMergeFlag
            // 
            this.cb_ItemMergeFlag.AutoSize = true;
            this.cb_ItemMergeFlag.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cb_ItemMergeFlag.Location = new System.Drawing.Point(78, 30);
            this.cb_ItemMergeFlag.Margin = new System.Windows.Forms.Padding(3, 30, 3, 3);
            this.cb_ItemMergeFlag.Name = "cb_ItemMergeFlag";
            this.cb_ItemMergeFlag.Size = new System.Drawing.Size(110, 18);
            this.cb_ItemMergeFlag.TabIndex = 2;
            this.cb_ItemMergeFlag.Text = "相同商品合并";
            this.cb_ItemMergeFlag.UseVisualStyleBackColor = true;
            this.cb_ItemMergeFlag.CheckedChanged += new System.EventHandler(this.cb_ItemMergeFlag_Change);
            // 
            // Sheet_BriefStocktakingInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_BriefStocktakingInfo";
            this.Text = "SockTakingInfo";
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanelHeader.ResumeLayout(false);
            this.tableLayoutPanelHeader.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.tableLayoutPanelweight.ResumeLayout(false);
            this.tableLayoutPanelweight.PerformLayout();
            this.panel_WeightNum.ResumeLayout(false);
            this.panel_WeightNum.PerformLayout();
            this.tableLayoutPanelLightType.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
