using System.Collections.Generic;
using PelroTor;

namespace BravoVo.SheetInfo
{
    partial class Sheet_YbBarcodePrint
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x2000000;    // Turn on WS_EX_COMPOSITED
                if (App_Code._SysSetting.IsXpOr2003 == "true")
                    cp.ExStyle |= 0x80000;  //use of the window is a layered window
                return cp;
            }
        }

        #region Windows 窗体设计器生成的代码

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHeader;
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
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txtAmtCount;
        private System.Windows.Forms.TextBox txtCodeStart;
        private System.Windows.Forms.ComboBox cmbCodeType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label2;

        #region 属性

        /// <summary>
        /// 是否使用电子称
        /// </summary>
        public bool UseWeightScale = false;

        /// <summary>
        /// 称重定时器
        /// </summary>
        public System.Windows.Forms.Timer WeightTimer = null;

        /// <summary>
        /// 使用哪个地秤（由系统配置项配置）-区分不同类型参数
        /// </summary>
        string Retail_WeighScale_Type = "";

        /// <summary>
        /// 工厂类参数键值
        /// </summary>
        public Dictionary<string, string> controlParams = new Dictionary<string, string>();

        #endregion

        #region 暂挂

        public string DraftfileName = @"\sheetBarcodePrint" + User.posBranchId + "_" + User.oper.Id + ".xml";

        #endregion

        /// <summary>
        /// 保存失败重试次数
        /// </summary>
        int iCount = 0;

        /// <summary>
        /// 返回电子称参数值
        /// </summary>
        public Dictionary<string, string> DictSacleParams;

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

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelHeader = new System.Windows.Forms.TableLayoutPanel();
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
            this.panel3 = new System.Windows.Forms.Panel();
            this.txtAmtCount = new System.Windows.Forms.TextBox();
            this.txtCodeStart = new System.Windows.Forms.TextBox();
            this.cmbCodeType = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.tableLayoutPanelHeader.SuspendLayout();
            this.panel11.SuspendLayout();
            this.tableLayoutPanelweight.SuspendLayout();
            this.panel_WeightNum.SuspendLayout();
            this.tableLayoutPanelLightType.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanelHeader);
            // 
            // uFullBoardNum1
            // 
            this.uFullBoardNum1.Location = new System.Drawing.Point(7, 400);
            // 
            // tableLayoutPanelHeader
            // 
            this.tableLayoutPanelHeader.ColumnCount = 3;
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutPanelHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Controls.Add(this.panel11, 2, 0);
            this.tableLayoutPanelHeader.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelHeader.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelHeader.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelHeader.Name = "tableLayoutPanelHeader";
            this.tableLayoutPanelHeader.RowCount = 1;
            this.tableLayoutPanelHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHeader.Size = new System.Drawing.Size(798, 79);
            this.tableLayoutPanelHeader.TabIndex = 146;
            // 
            // panel11
            // 
            this.panel11.AutoSize = true;
            this.panel11.Controls.Add(this.tableLayoutPanelweight);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(600, 0);
            this.panel11.Margin = new System.Windows.Forms.Padding(0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(198, 79);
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
            this.tableLayoutPanelweight.Size = new System.Drawing.Size(198, 79);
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
            // panel3
            // 
            this.tableLayoutPanelHeader.SetColumnSpan(this.panel3, 2);
            this.panel3.Controls.Add(this.txtAmtCount);
            this.panel3.Controls.Add(this.txtCodeStart);
            this.panel3.Controls.Add(this.cmbCodeType);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.label7);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(594, 73);
            this.panel3.TabIndex = 145;
            // 
            // txtAmtCount
            // 
            this.txtAmtCount.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.txtAmtCount.Location = new System.Drawing.Point(328, 11);
            this.txtAmtCount.Name = "txtAmtCount";
            this.txtAmtCount.ReadOnly = true;
            this.txtAmtCount.Size = new System.Drawing.Size(25, 29);
            this.txtAmtCount.TabIndex = 1;
            // 
            // txtCodeStart
            // 
            this.txtCodeStart.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.txtCodeStart.Location = new System.Drawing.Point(122, 11);
            this.txtCodeStart.Name = "txtCodeStart";
            this.txtCodeStart.ReadOnly = true;
            this.txtCodeStart.Size = new System.Drawing.Size(50, 29);
            this.txtCodeStart.TabIndex = 1;
            // 
            // cmbCodeType
            // 
            this.cmbCodeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCodeType.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.cmbCodeType.FormattingEnabled = true;
            this.cmbCodeType.Items.AddRange(new object[] {
            "13位金额码",
            "13位重量码",
            "18位重量金额码",
            "18位重量单价码",
            "18位金额重量码",
            "18位单价重量码",
            "默认"});
            this.cmbCodeType.Location = new System.Drawing.Point(442, 11);
            this.cmbCodeType.Name = "cmbCodeType";
            this.cmbCodeType.Size = new System.Drawing.Size(150, 29);
            this.cmbCodeType.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label6.Location = new System.Drawing.Point(361, 14);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(90, 21);
            this.label6.TabIndex = 0;
            this.label6.Text = "条码格式：";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label7.Location = new System.Drawing.Point(180, 14);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(154, 21);
            this.label7.TabIndex = 0;
            this.label7.Text = "金额有效小数位数：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label2.Location = new System.Drawing.Point(9, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(122, 21);
            this.label2.TabIndex = 0;
            this.label2.Text = "电子秤标识码：";
            // 
            // Sheet_YbBarcodePrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "Sheet_YbBarcodePrint";
            this.Text = "Sheet_StockAdjustInfo";
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanelHeader.ResumeLayout(false);
            this.tableLayoutPanelHeader.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.tableLayoutPanelweight.ResumeLayout(false);
            this.tableLayoutPanelweight.PerformLayout();
            this.panel_WeightNum.ResumeLayout(false);
            this.panel_WeightNum.PerformLayout();
            this.tableLayoutPanelLightType.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
