using System.Windows.Forms;

namespace BravoVo.SheetInfo
{
    partial class Sheet_SupplierDeliveryReceivingInfos
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 供应商收货

        #region 控件定义
        private TableLayoutPanel tableLayoutPanelHeader;
        private System.Windows.Forms.Panel panel11;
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
        private Panel panel3;
        private BravoVo.UserControls.enterCon btn_SupplierId;
        private Panel panel9;
        private TextBox txt_SupplierId;
        private BravoVo.UserControls.enterCon enterCon1;
        private Label lb_SupplierId;
        private Panel panel10;
        private TextBox txt_VoucherId;
        private Label label2;

        #endregion

        #region VS Designer


        private void InitializeComponent()
        {
            this.tableLayoutPanelHeader = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btn_SupplierId = new BravoVo.UserControls.enterCon();
            this.panel9 = new System.Windows.Forms.Panel();
            this.txt_SupplierId = new System.Windows.Forms.TextBox();
            this.enterCon1 = new BravoVo.UserControls.enterCon();
            this.panel10 = new System.Windows.Forms.Panel();
            this.txt_VoucherId = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lb_SupplierId = new System.Windows.Forms.Label();
            this.panel11 = new System.Windows.Forms.Panel();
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
            this.panel2.SuspendLayout();
            this.tableLayoutPanelHeader.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel11.SuspendLayout();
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
            this.tableLayoutPanelHeader.ColumnCount = 2;
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 620F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanelHeader.Controls.Add(this.panel11, 1, 0);
            this.tableLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelHeader.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelHeader.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelHeader.Name = "tableLayoutPanelHeader";
            this.tableLayoutPanelHeader.RowCount = 1;
            this.tableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Size = new System.Drawing.Size(800, 59);
            this.tableLayoutPanelHeader.TabIndex = 145;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btn_SupplierId);
            this.panel3.Controls.Add(this.panel9);
            this.panel3.Controls.Add(this.enterCon1);
            this.panel3.Controls.Add(this.panel10);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.lb_SupplierId);
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(614, 53);
            this.panel3.TabIndex = 171;
            // 
            // btn_SupplierId
            // 
            this.btn_SupplierId.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_SupplierId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SupplierId.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_SupplierId.IsActive = 0;
            this.btn_SupplierId.labColor = System.Drawing.Color.White;
            this.btn_SupplierId.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_SupplierId.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_SupplierId.labStrText = "选择(F4)";
            this.btn_SupplierId.Location = new System.Drawing.Point(535, 12);
            this.btn_SupplierId.Name = "btn_SupplierId";
            this.btn_SupplierId.Size = new System.Drawing.Size(75, 35);
            this.btn_SupplierId.TabIndex = 176;
            this.btn_SupplierId.Click += new System.EventHandler(this.btn_SupplierId_eleClick);
            // 
            // panel9
            // 
            this.panel9.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder2;
            this.panel9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel9.Controls.Add(this.txt_SupplierId);
            this.panel9.Location = new System.Drawing.Point(384, 17);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(140, 27);
            this.panel9.TabIndex = 174;
            // 
            // txt_SupplierId
            // 
            this.txt_SupplierId.BackColor = System.Drawing.Color.White;
            this.txt_SupplierId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_SupplierId.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txt_SupplierId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_SupplierId.Location = new System.Drawing.Point(4, 3);
            this.txt_SupplierId.Name = "txt_SupplierId";
            this.txt_SupplierId.ReadOnly = true;
            this.txt_SupplierId.Size = new System.Drawing.Size(130, 22);
            this.txt_SupplierId.TabIndex = 138;
            // 
            // enterCon1
            // 
            this.enterCon1.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterCon1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.enterCon1.IsActive = 0;
            this.enterCon1.labColor = System.Drawing.Color.White;
            this.enterCon1.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.labStrText = "选择(F3)";
            this.enterCon1.Location = new System.Drawing.Point(203, 12);
            this.enterCon1.Name = "enterCon1";
            this.enterCon1.Size = new System.Drawing.Size(75, 35);
            this.enterCon1.TabIndex = 175;
            this.enterCon1.Click += new System.EventHandler(this.btn_VoucherId_eleClick);
            // 
            // panel10
            // 
            this.panel10.BackgroundImage = global::BravoVo.Properties.Resources.InputBorder2;
            this.panel10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel10.Controls.Add(this.txt_VoucherId);
            this.panel10.Location = new System.Drawing.Point(51, 17);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(140, 27);
            this.panel10.TabIndex = 173;
            // 
            // txt_VoucherId
            // 
            this.txt_VoucherId.BackColor = System.Drawing.Color.White;
            this.txt_VoucherId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_VoucherId.Font = new System.Drawing.Font("宋体", 14.25F);
            this.txt_VoucherId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_VoucherId.Location = new System.Drawing.Point(5, 3);
            this.txt_VoucherId.Name = "txt_VoucherId";
            this.txt_VoucherId.ReadOnly = true;
            this.txt_VoucherId.Size = new System.Drawing.Size(130, 22);
            this.txt_VoucherId.TabIndex = 146;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(11, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 14);
            this.label2.TabIndex = 171;
            this.label2.Text = "单号：";
            // 
            // lb_SupplierId
            // 
            this.lb_SupplierId.AutoSize = true;
            this.lb_SupplierId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_SupplierId.Location = new System.Drawing.Point(316, 24);
            this.lb_SupplierId.Name = "lb_SupplierId";
            this.lb_SupplierId.Size = new System.Drawing.Size(63, 14);
            this.lb_SupplierId.TabIndex = 172;
            this.lb_SupplierId.Text = "供应商：";
            // 
            // panel11
            // 
            this.panel11.AutoSize = true;
            this.panel11.Controls.Add(this.tableLayoutPanelweight);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(620, 0);
            this.panel11.Margin = new System.Windows.Forms.Padding(0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(180, 59);
            this.panel11.TabIndex = 144;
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
            this.tableLayoutPanelweight.Size = new System.Drawing.Size(180, 59);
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
            this.tableLayoutPanelLightType.Size = new System.Drawing.Size(60, 59);
            this.tableLayoutPanelLightType.TabIndex = 142;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(20, 19);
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
            this.label12.Size = new System.Drawing.Size(40, 19);
            this.label12.TabIndex = 141;
            this.label12.Text = "稳定";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(20, 38);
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
            this.plZero.Location = new System.Drawing.Point(3, 41);
            this.plZero.Name = "plZero";
            this.plZero.Size = new System.Drawing.Size(14, 14);
            this.plZero.TabIndex = 142;
            // 
            // plSuttle
            // 
            this.plSuttle.BackColor = System.Drawing.Color.Red;
            this.plSuttle.Location = new System.Drawing.Point(3, 22);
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
            // Sheet_SupplierDeliveryReceivingInfos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_SupplierDeliveryReceivingInfos";
            this.Text = "TransferOutInfo";
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanelHeader.ResumeLayout(false);
            this.tableLayoutPanelHeader.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.tableLayoutPanelweight.ResumeLayout(false);
            this.tableLayoutPanelweight.PerformLayout();
            this.panel_WeightNum.ResumeLayout(false);
            this.panel_WeightNum.PerformLayout();
            this.tableLayoutPanelLightType.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
