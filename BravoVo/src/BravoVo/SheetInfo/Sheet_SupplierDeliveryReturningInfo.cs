/*
 * Handles a purchase return sheet: the user links an original receiving note or picks a supplier
 * directly, builds the return lines, validates them and sends them to the server. Choosing a note
 * calls GetVoucherTable, which puts that note's lines in the dt field, and LoadVoucherTable then
 * fills the grid from dt. Validation calls GetVoucherTable again so lines are checked against the
 * note as the server holds it now. Save and SaveAndApprove build the same request and differ only
 * in IsApprove. When a scale type is configured, Info_Load starts a timer whose ticks read the
 * scale, update the weight panel and copy the weight into SheetAgent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Quanerel.Core;
using CybeLix;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.SheetInfo.SheetInfoForm;
using BravoVo.UserControls;
using JalnoVo;
using VELTELIX.print;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// Purchase-return page on top of SheetItemBasePage; all line handling, draft files and grid
    /// state go through the inherited SheetAgent, and this class adds the note and supplier header.
    /// </summary>
    public class Sheet_SupplierDeliveryReturningInfo : SheetItemBasePage
    {
        /// <summary>
        /// Filled from a system setting in Info_Load; the value "1" hides the supplier picker and
        /// makes Validation refuse a sheet with no original note.
        /// </summary>
        public string Purchase_Returning_CheckVoucher;
        /// <summary>
        /// Converted with VarToInt and added as days to today to form PayDate in both save paths,
        /// e.g. 30 gives a date thirty days ahead in yyyy-MM-dd.
        /// </summary>
        public string Purchase_ReceivingNote_PayDays;
        /// <summary>
        /// Lines of the linked original note as returned by GetVoucherTable; GetVoucherTable leaves
        /// it untouched when offline or when no note id is set.
        /// </summary>
        public DataTable dt;
        #region 电子秤
        public bool UseWeightScale;
        /// <summary>
        /// Created in Info_Load only when a scale type is configured and UIControl succeeds, so it
        /// can be null; OnClosed checks for that.
        /// </summary>
        public System.Windows.Forms.Timer WeightTimer;
        /// <summary>
        /// Replaced on each tick through the out parameter of GetScaleReturnParams; the tick
        /// handler reads its keys right after.
        /// </summary>
        public Dictionary<string, string> DictSacleParams;
        #endregion
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // 0x02000000 is WS_EX_COMPOSITED, which double-buffers child painting to reduce
                // flicker. 0x00080000, WS_EX_LAYERED, is added only when IsXpOr2003 is "true".
                createParams.ExStyle |= 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    createParams.ExStyle |= 0x00080000;
                }
                return createParams;
            }
        }
        #region Designer
        private IContainer components = null;

        private TableLayoutPanel tableLayoutPanel7;
        private Panel panel3;
        /// <summary>
        /// Opens the original-note picker through btn_VoucherId_eleClick, which calls
        /// ShowSelectOne.
        /// </summary>
        private enterCon btn_VoucherId;
        private Panel panel10;
        /// <summary>
        /// Read-only; its text is set only by the pickers, SetPageData and ClearHeader, and each
        /// change runs txt_SupplierId_TextChanged, which resets batch choices.
        /// </summary>
        private System.Windows.Forms.TextBox txt_SupplierId;
        private Label lb_DCBranchId;
        private Panel panel9;
        /// <summary>
        /// Read-only; whether it is empty decides if the supplier picker clears lines, if
        /// Validation checks note membership, and if a cancelled-note check runs.
        /// </summary>
        private System.Windows.Forms.TextBox txt_VoucherId;
        private Label lb_VoucherId;
        private Panel panel11;
        private TableLayoutPanel tableLayoutPanelweight;
        private Panel panel_WeightNum;
        /// <summary>
        /// Shows the scale reading, rewritten on each successful tick with three decimals.
        /// </summary>
        private Label lblNumScaleWeight;
        private Label label5;
        private TableLayoutPanel tableLayoutPanelLightType;
        private Label label4;
        private Label label12;
        private Label label3;
        /// <summary>
        /// Red or green indicator for the scale's zero flag; plSuttle and plStable do the same for
        /// the net and stable flags.
        /// </summary>
        private Panel plZero;
        private Panel plSuttle;
        private Panel plStable;
        /// <summary>
        /// Supplier picker; hidden by Info_Load when Purchase_Returning_CheckVoucher is "1", and
        /// disabled by SetPageData for a saved sheet.
        /// </summary>
        private enterCon btn_DCBranchId;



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
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btn_DCBranchId = new BravoVo.UserControls.enterCon();
            this.btn_VoucherId = new BravoVo.UserControls.enterCon();
            this.panel10 = new System.Windows.Forms.Panel();
            this.txt_SupplierId = new System.Windows.Forms.TextBox();
            this.lb_DCBranchId = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.txt_VoucherId = new System.Windows.Forms.TextBox();
            this.lb_VoucherId = new System.Windows.Forms.Label();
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
            this.tableLayoutPanel7.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel11.SuspendLayout();
            this.tableLayoutPanelweight.SuspendLayout();
            this.panel_WeightNum.SuspendLayout();
            this.tableLayoutPanelLightType.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanel7);
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 2;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 600F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.panel11, 1, 0);
            this.tableLayoutPanel7.Location = new System.Drawing.Point(0, -1);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 1;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(800, 60);
            this.tableLayoutPanel7.TabIndex = 169;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btn_DCBranchId);
            this.panel3.Controls.Add(this.btn_VoucherId);
            this.panel3.Controls.Add(this.panel10);
            this.panel3.Controls.Add(this.lb_DCBranchId);
            this.panel3.Controls.Add(this.panel9);
            this.panel3.Controls.Add(this.lb_VoucherId);
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(600, 60);
            this.panel3.TabIndex = 0;
            // 
            // btn_DCBranchId
            // 
            this.btn_DCBranchId.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_DCBranchId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DCBranchId.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_DCBranchId.IsActive = ((byte)(0));
            this.btn_DCBranchId.labColor = System.Drawing.Color.White;
            this.btn_DCBranchId.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_DCBranchId.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DCBranchId.labStrText = "选择(F4)";
            this.btn_DCBranchId.Location = new System.Drawing.Point(514, 15);
            this.btn_DCBranchId.Name = "btn_DCBranchId";
            this.btn_DCBranchId.Size = new System.Drawing.Size(70, 35);
            this.btn_DCBranchId.TabIndex = 178;
            this.btn_DCBranchId.Click += new System.EventHandler(this.btn_DCBranchId_eleClick);
            // 
            // btn_VoucherId
            // 
            this.btn_VoucherId.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_VoucherId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_VoucherId.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_VoucherId.IsActive = ((byte)(0));
            this.btn_VoucherId.labColor = System.Drawing.Color.White;
            this.btn_VoucherId.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_VoucherId.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_VoucherId.labStrText = "选择(F3)";
            this.btn_VoucherId.Location = new System.Drawing.Point(203, 15);
            this.btn_VoucherId.Name = "btn_VoucherId";
            this.btn_VoucherId.Size = new System.Drawing.Size(70, 35);
            this.btn_VoucherId.TabIndex = 176;
            this.btn_VoucherId.Click += new System.EventHandler(this.btn_VoucherId_eleClick);
            // 
            // panel10
            // 
            this.panel10.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panel10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel10.Controls.Add(this.txt_SupplierId);
            this.panel10.Location = new System.Drawing.Point(370, 18);
            this.panel10.Margin = new System.Windows.Forms.Padding(0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(130, 27);
            this.panel10.TabIndex = 175;
            // 
            // txt_SupplierId
            // 
            this.txt_SupplierId.BackColor = System.Drawing.Color.White;
            this.txt_SupplierId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_SupplierId.Font = new System.Drawing.Font("宋体", 12F);
            this.txt_SupplierId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_SupplierId.Location = new System.Drawing.Point(2, 3);
            this.txt_SupplierId.Name = "txt_SupplierId";
            this.txt_SupplierId.ReadOnly = true;
            this.txt_SupplierId.Size = new System.Drawing.Size(124, 19);
            this.txt_SupplierId.TabIndex = 138;
            this.txt_SupplierId.TextChanged += new System.EventHandler(this.txt_SupplierId_TextChanged);
            // 
            // lb_DCBranchId
            // 
            this.lb_DCBranchId.AutoSize = true;
            this.lb_DCBranchId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_DCBranchId.Location = new System.Drawing.Point(316, 24);
            this.lb_DCBranchId.Name = "lb_DCBranchId";
            this.lb_DCBranchId.Size = new System.Drawing.Size(63, 14);
            this.lb_DCBranchId.TabIndex = 174;
            this.lb_DCBranchId.Text = "供应商：";
            // 
            // panel9
            // 
            this.panel9.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panel9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel9.Controls.Add(this.txt_VoucherId);
            this.panel9.Location = new System.Drawing.Point(67, 18);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(130, 27);
            this.panel9.TabIndex = 171;
            // 
            // txt_VoucherId
            // 
            this.txt_VoucherId.BackColor = System.Drawing.Color.White;
            this.txt_VoucherId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_VoucherId.Font = new System.Drawing.Font("宋体", 12F);
            this.txt_VoucherId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_VoucherId.Location = new System.Drawing.Point(2, 3);
            this.txt_VoucherId.Name = "txt_VoucherId";
            this.txt_VoucherId.ReadOnly = true;
            this.txt_VoucherId.Size = new System.Drawing.Size(124, 19);
            this.txt_VoucherId.TabIndex = 146;
            // 
            // lb_VoucherId
            // 
            this.lb_VoucherId.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lb_VoucherId.AutoSize = true;
            this.lb_VoucherId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_VoucherId.Location = new System.Drawing.Point(0, 23);
            this.lb_VoucherId.Name = "lb_VoucherId";
            this.lb_VoucherId.Size = new System.Drawing.Size(77, 14);
            this.lb_VoucherId.TabIndex = 169;
            this.lb_VoucherId.Text = "原始单号：";
            // 
            // panel11
            // 
            this.panel11.AutoSize = true;
            this.panel11.Controls.Add(this.tableLayoutPanelweight);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(600, 0);
            this.panel11.Margin = new System.Windows.Forms.Padding(0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(200, 60);
            this.panel11.TabIndex = 1;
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
            this.tableLayoutPanelweight.Size = new System.Drawing.Size(200, 60);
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
            this.tableLayoutPanelLightType.Size = new System.Drawing.Size(60, 60);
            this.tableLayoutPanelLightType.TabIndex = 142;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(20, 20);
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
            this.label12.Size = new System.Drawing.Size(40, 20);
            this.label12.TabIndex = 141;
            this.label12.Text = "稳定";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(20, 40);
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
            this.plZero.Location = new System.Drawing.Point(3, 43);
            this.plZero.Name = "plZero";
            this.plZero.Size = new System.Drawing.Size(14, 14);
            this.plZero.TabIndex = 142;
            // 
            // plSuttle
            // 
            this.plSuttle.BackColor = System.Drawing.Color.Red;
            this.plSuttle.Location = new System.Drawing.Point(3, 23);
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
            // Sheet_SupplierDeliveryReturningInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_SupplierDeliveryReturningInfo";
            this.Text = "DeliveryReturningInfo";
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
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
        //草稿名称
        public string DraftfileName = "\\supplierDeliveryReturningInfo_" + User.posBranchId + "_" + User.oper.Id + ".xml";
        /// <summary>
        /// Both draft names carry the branch id and operator id, so each operator at each branch
        /// gets separate files; this second file receives the lines loaded from an original note.
        /// </summary>
        public string DraftfileName2 = "\\supplierDeliveryReturningInfo2_" + User.posBranchId + "_" + User.oper.Id + ".xml";
        /// <summary>
        /// Set in Info_Load and passed to the scale factory both when the timer is set up and on
        /// every tick, so both calls use the same scale type.
        /// </summary>
        private string Retail_WeighScale_Type = "";
        /// <summary>
        /// Filled by UIControl in Info_Load; only its "Interval" entry is read here, as the timer
        /// period.
        /// </summary>
        public Dictionary<string, string> controlParams = new Dictionary<string, string>();
        //构造
        public Sheet_SupplierDeliveryReturningInfo()
        {
            // Controls must exist before the rest of the form touches them.
            InitializeComponent();
            // Info_Load later sets sheetType to "CT". The "RO" set here is what the selection
            // dialogs receive if they are opened before Info_Load runs.
            SheetAgent.sheetType = "RO";
            SheetAgent.SupplierId = "";
            SheetAgent.VoucherId = "";
        }

        /// <summary>
        /// Offline, a message is shown and the picker is never opened.
        /// </summary>
        private void btn_VoucherId_eleClick(object sender, EventArgs e)
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectOne();
        }

        //选择原始单
        protected override void ShowSelectOne()
        {
            // Note and supplier selection is only allowed on a new sheet.
            if (!SheetAgent.IsNewEntity) return;

            // The dialog receives the current sheet type, which is "RO" before Info_Load and "CT"
            // after it.
            SelectVoucher SelectVoucher = new SelectVoucher(SheetAgent.sheetType);
            if (SelectVoucher.ShowDialog() == DialogResult.OK)
            {
                // Selecting an original note always clears the current lines first, because they
                // must come from that note.
                SheetAgent.ClearControls();
                this.txt_VoucherId.Text = SelectVoucher.VoucherId;
                this.txt_SupplierId.Text = SelectVoucher.DCBranch;
                // SheetAgent.SupplierId holds the result of DecodeKeyAsStr on the displayed text,
                // not the text itself; the save paths decode the same text the same way.
                SheetAgent.SupplierId = this.txt_SupplierId.Text.DecodeKeyAsStr();
                SheetAgent.VoucherId = this.txt_VoucherId.Text;
                SheetAgent.selectSeqNum = 1;
                // Clearing dt first means that, if GetVoucherTable returns early because the
                // terminal is offline, LoadVoucherTable gets null rather than the lines of a note
                // chosen earlier.
                dt = null;
                GetVoucherTable();
                // Lines loaded from the original note go into DraftfileName2, which is separate
                // from the user's own draft in DraftfileName.
                SheetAgent.LoadVoucherTable(dt, DraftfileName2, panel2, "GC");
                // Gives focus back to the form after the modal dialog closes.
                this.Focus();
            }
        }

        private void btn_DCBranchId_eleClick(object sender, EventArgs e)
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");
                return;
            }
            ShowSelectTwo();
        }
        //选择供应商
        protected override void ShowSelectTwo()
        {
            if (!SheetAgent.IsNewEntity) return;

            // The supplier dialog also receives the current sheet type.
            SelectDCBranch SelectDCBranch = new SelectDCBranch(SheetAgent.sheetType);
            if (SelectDCBranch.ShowDialog() == DialogResult.OK)
            {
                // Choosing a supplier clears the lines only when an original note was linked.
                // Lines that were entered by hand are kept.
                if (this.txt_VoucherId.Text.Length > 0)
                    SheetAgent.ClearControls();

                // Picking a supplier directly drops any note link, so Validation afterwards skips
                // the cancelled-note and note-membership checks.
                this.txt_VoucherId.Text = "";
                // Setting this text runs txt_SupplierId_TextChanged, which clears every line's
                // batch list.
                this.txt_SupplierId.Text = SelectDCBranch._BranchIdAndName;
                SheetAgent.SupplierId = this.txt_SupplierId.Text.DecodeKeyAsStr();
                SheetAgent.isUpdateDraft = true;
                this.Focus();
            }
        }

        /// <summary>
        /// Fills the dt field and returns nothing; with no note id it does nothing, and offline it
        /// shows a message, so callers must read dt afterwards and allow for stale or null data.
        /// </summary>
        public void GetVoucherTable()
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网无法获取单据明细");
                return;
            }
            if (this.txt_VoucherId.Text.Length > 0)
            {
                Dictionary<string, string> pDict = new Dictionary<string, string>();
                // Qty and price are converted back to the entry's unit: the quantity is divided by
                // UnitFactor. When ActualQty is 0, the item's list RetailPrice is used instead, so
                // there is no division by zero. Otherwise the retail price is CRetailSubAmt /
                // ActualQty, multiplied by UnitFactor when a barcode unit row exists. For example,
                // 120 / 24 × 6 = 30 per pack.
                pDict.Add("Columns", @"a.Sequence as Sequence,a.ItemId as ItemId,i.Size,a.ActualQty/a.UnitFactor as Qty,a.SheetId,a.ActualPrice,a.UnitFactor as UnitFactor ,a.Barcode ,b.ValuationFlag,
                                            case when rtrim(e.BarcodeName) is null then b.Name
				                                                else case when rtrim(e.BarcodeName) = ''
							                                                then b.Name + '('+f.Name+')'
							                                                else e.BarcodeName
						                                                end
				                                                end ItemName ,   
                                            case  ActualQty when 0 then  b.RetailPrice
                                                                             else   case when e.itemId  is null    then   CRetailSubAmt /ActualQty  else  (CRetailSubAmt* a.UnitFactor) /ActualQty  end
                                                                             end  RetailPrice");
                pDict.Add("Table", @"ReceivingNoteEntry a
                                            left join ItemBarcodeUnit e on  a.ItemId = e.ItemId and a.Barcode = e.Barcode
                                            left join Unit f on f.Id = e.UnitId 
                                            left join Item i on i.Id=a.ItemId");
                // The note id is passed as a separate Param, not spliced into the table text.
                pDict.Add("Param", this.txt_VoucherId.Text);
                SheetClient client = new SheetClient();
                // Replaces dt with whatever the server returns for the given columns, table and
                // note id.
                dt = client.GetVoucherTable(pDict);
            }
        }

        /// <summary>
        /// Sets up the page for purchase returns: sheet type, function id, the note-required
        /// setting and the optional scale.
        /// </summary>
        protected override void Info_Load()
        {
            this.title = "采购退货";
            Share.Log("进入采购退货Info_Load");

            // From here on the selection dialogs receive "CT" instead of the "RO" set in the
            // constructor.
            SheetAgent.sheetType = "CT";
            SheetAgent.FuncId = "01038";
            SheetAgent.isShowGrade = false;
            // Read once here; later changes to the setting do not reach this page until it loads
            // again.
            Purchase_Returning_CheckVoucher = BufferList.GetSysSettingById("Purchase_Returning_CheckVoucher").Value;
            if (Purchase_Returning_CheckVoucher == "1")
            {
                btn_DCBranchId.Visible = false;
            }
            itemBox1.LoadItemBox(true, false, false, "");

            #region 电子秤
            Retail_WeighScale_Type = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            // A scale type of "0" or empty turns off the balance and hides the weight panels.
            if (Retail_WeighScale_Type == "0" || string.IsNullOrEmpty(Retail_WeighScale_Type))
            {
                SheetAgent.isUseBalance = false;
                this.tableLayoutPanelLightType.Visible = false;
                this.panel_WeightNum.Visible = false;
            }
            else
            {
                // Any value other than "0" or empty counts as a scale type and is passed on to the
                // factory as is.
                SheetAgent.isUseBalance = true;
                try
                {

                    // When Pos_Scale_KGtoG is "1", the label unit shows 斤 instead of kg.
                    if (BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1")
                        this.label5.Text = "重量(斤)";
                    else
                        this.label5.Text = "重量(kg)";

                    // UIControl must fill controlParams, including "Interval", before the timer is
                    // created. If it throws, the error is logged and no timer is started.
                    CalculateWeightScale.weightCalculateFactory.UIControl(Retail_WeighScale_Type, controlParams);
                    WeightTimer = new System.Windows.Forms.Timer();
                    // Interval comes from the factory's parameters via VarToInt, so each scale
                    // type sets its own polling period.
                    WeightTimer.Interval = controlParams["Interval"].VarToInt();
                    WeightTimer.Enabled = true;
                    WeightTimer.Tick += WeightTimer_Tick;
                }
                catch (Exception ex)
                {
                    // A setup failure is only logged, so the page still opens and works without
                    // weight readings.
                    PriroVex.LogRecorder.AddExceptionRec("BalanceUI", "BalanceUI_Load", "", ex.Message, ex);
                }
            }
            #endregion
        }

        /// <summary>
        /// Restores only the user's own draft file, not the note-lines file DraftfileName2.
        /// </summary>
        protected override void LoadDraft()
        {
            SheetAgent.LoadDraft(panel2, DraftfileName);
        }

        protected override void SaveDraft()
        {
            // When the voucher, the supplier and the item list are all empty, nothing is written.
            // If the user is leaving the screen, the old draft file is deleted instead of warning.
            if (string.IsNullOrEmpty(txt_VoucherId.Text) && string.IsNullOrEmpty(txt_SupplierId.Text) && SheetAgent.ItemListAll.Count == 0)
            {
                if (!SheetAgent.isLeave)
                {
                    MessageHelper.ShowInfo("没有信息,无法保存");
                }
                else
                {
                    SheetAgent.ClearFile(DraftfileName);
                }
                return;
            }

            // Only the two header texts are stored as master fields; SheetAgent.SaveDraft writes
            // the lines along with them.
            List<SheetMasterTable> pList = new List<SheetMasterTable>() { 
              new SheetMasterTable("txt_VoucherId", txt_VoucherId.Text), new SheetMasterTable("txt_SupplierId", txt_SupplierId.Text),
            };
            SheetAgent.SaveDraft(pList, DraftfileName);
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure shows its message and returns false:
        /// note requirement, cancelled note, supplier, SheetAgent rules, supply relation, stock,
        /// then membership in the original note.
        /// </summary>
        protected override bool Validation()
        {
            Share.Log("进入采购退货Validation");

            // When Purchase_Returning_CheckVoucher is "1", a return must be linked to an original
            // note. Info_Load also hides the plain supplier picker in that case.
            if (string.IsNullOrEmpty(txt_VoucherId.Text) && Purchase_Returning_CheckVoucher == "1")
            {
                MessageHelper.ShowInfo("请选择单据");
                return false;
            }
            if (!string.IsNullOrEmpty(txt_VoucherId.Text))
            {
                // A linked note that has since been cancelled blocks the save, even though the
                // note was valid when it was selected.
                bool IsCancelState = new SheetClient().VoucherIsCancelState(txt_VoucherId.Text.VarToStr());
                if (IsCancelState)
                {
                    MessageHelper.ShowInfo("单据" + txt_VoucherId.Text + "已作废，不能保存。");
                    return false;
                }
            }
            // The supplier is required in every case. Picking an original note fills it in, so a
            // missing supplier means nothing was chosen.
            if (string.IsNullOrEmpty(txt_SupplierId.Text))
            {
                MessageHelper.ShowInfo("请选择单据或供应商");
                return false;
            }
            if (!SheetAgent.Validation())
                return false;

            // Sends the whole item list in one request rather than one call per line.
            SheetClient _SheetClient = new SheetClient();
            // Each item id is single-quoted, with embedded quotes doubled, and the ids are joined
            // with commas. For example, A1 and B'2 become 'A1','B''2'.
            string itemIds = string.Join(",", SheetAgent.ItemListAll.Select(x => "'" + x.ItemId.VarToStr().Replace("'", "''") + "'").ToList());
            List<string> errItems = _SheetClient.IsExistItemSupplier(new IsExistItemSupplierResponse()
            {
                supplierId = txt_SupplierId.Text.DecodeKeyAsStr(),
                branchId = User.posBranchId,
                itemIds = itemIds
            });
            // Each id in errItems names an item with no supply relation to the chosen supplier at
            // this branch. If any are returned, the whole save is refused.
            if (errItems.Any())
            {
                MessageHelper.ShowInfo("以下商品与供应商不存在供应关系:" + string.Join(",", errItems));
                return false;
            }

            //库存并发控制
            if (SheetAgent.ItemListAll.Count > 0 && !SheetAgent.NoStockFlag(true))
                return false;

            if (SheetAgent.ItemListAll.Count > 0)
            {
                // The original note's lines are fetched again here rather than reused from
                // selection time, so the comparison uses the server's current state. When there is
                // no voucher id, dt stays as it was and the check is skipped.
                GetVoucherTable();
                if (dt != null && !string.IsNullOrEmpty(txt_VoucherId.Text))
                {
                    StringBuilder ErrMessage = new StringBuilder();
                    // Each sheet line is compared with every row of the note, so the cost grows
                    // with lines times note rows.
                    for (int i = 0; i < SheetAgent.ItemListAll.Count; i++)
                    {
                        bool isExist = false;
                        SheetDetailItem item = SheetAgent.ItemListAll[i];

                        foreach (DataRow row in dt.Rows)
                        {

                            // Lines are matched by ItemId alone, so returning a different barcode
                            // or unit of the same item still counts as belonging to the original
                            // note.
                            if (item.ItemId == row["ItemId"].ToString().Trim())
                            {
                                isExist = true;
                            }
                        }
                        if (!isExist)
                            ErrMessage.Append("序号为" + item.SeqNum.ToString() + "的" + item.ItemName + "不属于原单" + ";");
                    }

                    if (ErrMessage.ToString().Length > 0)
                    {
                        Share.Log("采购收货Validation：" + ErrMessage.ToString());
                        MessageHelper.ShowInfo(ErrMessage.ToString());
                        return false;
                    }

                }
            }
            Share.Log("采购退货Validation_成功");
            return true;
        }

        /// <summary>
        /// Builds the header and lines from the current form and sends them with IsApprove true;
        /// the return value tells the base page whether the save worked.
        /// </summary>
        protected override bool SaveAndApprove()
        {
            try
            {
                Share.Log("进入采购退货SaveAndApprove");
                SheetClient _SheetClient = new SheetClient();
                string sheetId = SheetAgent.SheetId;
                // A new sheet number is requested only for a sheet that has none, so re-saving an
                // existing sheet keeps its id.
                if (sheetId.IsEmpty())
                    sheetId = _SheetClient.GetSheetNo("RO", User.oper.BranchId);
                // The supplier id is decoded from the displayed text, the same way the pickers do
                // it.
                string SupplierId = this.txt_SupplierId.Text.DecodeKeyAsStr();
                //获得  供应商对应 业务员
                string salesMan = new OperatorClient().GetSupplierSalesman(SupplierId);
                // An empty salesman from the server is replaced by the fixed code "9001".
                if (salesMan == "")
                {
                    salesMan = "9001";
                }

                // Amount is the sum from the left item list, and PayDate is today plus
                // Purchase_ReceivingNote_PayDays.
                Returning returning = new Returning()
                {
                    Id = sheetId,
                    Type = "RO",
                    BranchId = User.posBranchId,
                    VoucherId = txt_VoucherId.Text,
                    SupplierId = SupplierId,
                    ReasonId = "",
                    Amount = SheetAgent.leftItemList.SumAmt(),
                    SaleWay = "A",
                    TaxAmt = 0,
                    PayDate = DateTime.Now.AddDays(Purchase_ReceivingNote_PayDays.VarToInt()).ToString("yyyy-MM-dd"),
                    SalesMan = salesMan,

                    OperId = User.oper.Id,
                    OperBranchId = User.oper.BranchId,
                    OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    ApproveFlag = "1",
                    ApproveOper = User.oper.Id,
                    ApproveDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    ReconciliationFlag = "0",
                    StageId = "",
                    Memo = "[" + User.posBranchName + "]门店POS生成采购退货单"
                };

                List<SheetDetail> sheetDetailList = new List<SheetDetail>();
                // One detail per line in ItemListAll; the quantity is InputNum converted with
                // VarToFloat, and Sequence is the line number as text.
                foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    SheetDetail sheetDetail = new SheetDetail()
                    {
                        FlowId = item.FlowId,
                        ItemId = item.ItemId,
                        Barcode = item.ItemBarcode,
                        ItemQty = item.InputNum.VarToFloat(),
                        RetailPrice = item.RetailPrice,
                        Sequence = item.SeqNum.ToString()
                    };

                    // A line whose batch list is null, for example after the supplier changed, is
                    // sent with no batch relations.
                    if (item.BatchVoucherList != null)
                    {
                        List<BatchVoucherRelation> batchRelation = new List<BatchVoucherRelation>();
                        foreach (var voucher in item.BatchVoucherList)
                        {
                            // Every batch row carries the sheet id and the line sequence so it can
                            // be tied back to this detail line.
                            BatchVoucherRelation relation = new BatchVoucherRelation();//批次供应商售后退货时需要保存分推纪录
                            relation.SheetId = sheetId;
                            relation.ItemId = item.ItemId;
                            relation.Sequence = item.SeqNum;
                            relation.BatchFlowId = voucher.BatchFLowId;
                            relation.BatchNumber = voucher.BatchNumber;
                            relation.ActualQty = voucher.SelectedQty;
                            relation.ActualPrice = voucher.CostPrice;
                            batchRelation.Add(relation);
                        }
                        sheetDetail.BatchVoucherList = batchRelation;
                    }

                    sheetDetailList.Add(sheetDetail);
                }
                SaveAndApproveSupplierDeliveryReturningRequest pRequest = new SaveAndApproveSupplierDeliveryReturningRequest()
                {
                    Returning = returning,
                    SheetDetailList = sheetDetailList,
                    IsApprove = true
                };
                // The same service call is used for plain save and for save-and-approve. IsApprove
                // selects which one runs. On success the header and the draft file are cleared. On
                // failure both are kept so the user can retry.
                bool isSuccess = _SheetClient.SaveAndApproveSupplierDeliveryReturning(pRequest);
                if (isSuccess)
                {
                    Share.Log("保存审核成功,采购退货SaveAndApprove_" + sheetId);
                    MessageHelper.ShowInfo("保存审核成功");
                    // ClearHeader empties the supplier text, which in turn clears the batch lists;
                    // the draft file is removed only after a success.
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,采购退货SaveAndApprove_" + sheetId);
                    MessageHelper.ShowInfo("保存审核失败");
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                // An exception from any step, numbering and salesman lookup included, is logged
                // and shown, and the save counts as failed.
                PriroVex.LogRecorder.AddExceptionRec("采购退货保存审核异常", "SaveAndApprove", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads a saved sheet by id and shows it; new sheets are left as they are.
        /// </summary>
        protected override void SetPageData()
        {
            if (SheetAgent.IsNewEntity)
                return;

            // Columns are aliased to the names ShowHistorySheet reads, e.g. ReturnQty as
            // ItemQuantity; DeliveryUnitFactor comes from the barcode unit row when the barcode
            // matches one, otherwise from the item.
            string columns = @"b.FlowId,a.Id,a.Type,a.BranchId DCBranchName,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum, b.ItemId,b.Barcode ItemBarcode,isnull(e.BarcodeName, c.Name) ItemName,b.ReturnQty ItemQuantity,
                c.Size ItemSize,b.RetailPrice,
                case when e.Barcode is null then c.DeliveryUnitFactor
                        else e.UnitFactor 
                    end DeliveryUnitFactor,
                c.ValuationFlag, a.VoucherId , a.SupplierId, Supplier.Name   SupplierName  ";
            // ReturningEntry is inner-joined, so a header with no lines returns no rows and is
            // treated below as deleted.
            string inner = @" Returning a left join Supplier on a.SupplierId = Supplier.Id inner join ReturningEntry b on a.Id = b.SheetId left join Item c on b.ItemId = c.Id left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode ";
            // The sheet id is quoted with doubled single quotes because it is concatenated into
            // the SQL filter. A null id becomes an empty string.
            string where = @"and a.Id='" + (SheetAgent.SheetId ?? "").Replace("'", "''") + "'";
            SheetClient _SheetClient = new SheetClient();
            DataTable dt = _SheetClient.GetTableBySql(columns, inner, where);
            // If the sheet no longer exists, the id is cleared before closing so that later
            // base-class logic does not treat the sheet as existing.
            if (dt == null || dt.Rows.Count < 1)
            {
                MessageHelper.ShowInfo("单据已被删除");
                SheetAgent.SheetId = string.Empty;
                this.Close();
                return;
            }
            this.txt_VoucherId.Text = dt.Rows[0]["VoucherId"].VarToStr();
            SheetAgent.SupplierId = dt.Rows[0]["SupplierId"].VarToStr();
            // The supplier is shown as "[id]name", while SheetAgent.SupplierId gets the bare id
            // from the row.
            this.txt_SupplierId.Text = "[" + dt.Rows[0]["SupplierId"].VarToStr() + "]" + dt.Rows[0]["SupplierName"].VarToStr();
            // A saved sheet cannot change its note or supplier, so both pickers are disabled.
            this.btn_VoucherId.Enabled = false;
            this.btn_DCBranchId.Enabled = false;

            // An approved sheet is read-only. The item list, the save buttons, item input and the
            // item box are all disabled together.
            SheetAgent.ApproveFlag = dt.Rows[0]["ApproveFlag"].VarToStr() == "1";
            bool IsEditable = !SheetAgent.ApproveFlag;
            // ReSetItemList receives the same flag that drives the save buttons, item input and
            // item box below.
            leftItemList1.ReSetItemList(IsEditable);
            IsSaveAndApprove(IsEditable);
            InputItemTxt.Visible = IsEditable;
            lb_f5.Visible = IsEditable;
            itemBox1.Enabled = IsEditable;
            // The rows just read are handed to SheetAgent, which shows the saved lines.
            SheetAgent.ShowHistorySheet(dt);
        }
        /// <summary>
        /// Prints the lines given by SheetAgent.GetPrintSheet under the sheet's id; with no lines
        /// there is only a message.
        /// </summary>
        protected override void Print()
        {
            List<SheetDetail> SheetDetailList = SheetAgent.GetPrintSheet();
            if (SheetDetailList.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }
            PosPrint posPrint = new PosPrint();
            posPrint.WriteCommonSheet("采购退货单", SheetAgent.SheetId, "", "", SheetDetailList);
            // The sheet content is written first, then the print object runs the job.
            FactoryPrint.GetPrintObj("").ExecPrint(true, false);
        }
        /// <summary>
        /// Mirrors SaveAndApprove line for line except for IsApprove, so any change to the header
        /// or details must be made in both methods.
        /// </summary>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入采购退货Save");
                SheetClient _SheetClient = new SheetClient();
                // A sheet that already has an id keeps it; only a new one asks the server for a
                // number.
                string sheetId = SheetAgent.SheetId;
                if (sheetId.IsEmpty())
                    sheetId = _SheetClient.GetSheetNo("RO", User.oper.BranchId);

                string SupplierId = this.txt_SupplierId.Text.DecodeKeyAsStr();
                //获得  供应商对应 业务员
                string salesMan = new OperatorClient().GetSupplierSalesman(SupplierId);
                // An empty salesman is replaced by "9001", as in SaveAndApprove.
                if (salesMan == "")
                {
                    salesMan = "9001";
                }

                Returning returning = new Returning()
                    {
                        Id = sheetId,
                        Type = "RO",
                        BranchId = User.posBranchId,
                        VoucherId = txt_VoucherId.Text,
                        SupplierId = SupplierId,
                        ReasonId = "",
                        Amount = SheetAgent.leftItemList.SumAmt(),
                        SaleWay = "A",
                        TaxAmt = 0,
                        PayDate = DateTime.Now.AddDays(Purchase_ReceivingNote_PayDays.VarToInt()).ToString("yyyy-MM-dd"),
                        SalesMan = salesMan,

                        OperId = User.oper.Id,
                        OperBranchId = User.oper.BranchId,
                        OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                        ApproveFlag = "1",
                        ApproveOper = User.oper.Id,
                        ApproveDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                        ReconciliationFlag = "0",
                        StageId = "",
                        Memo = "[" + User.posBranchName + "]门店POS生成采购退货单"
                    };

                List<SheetDetail> sheetDetailList = new List<SheetDetail>();
                // Lines are built exactly as in SaveAndApprove, batch relations included.
                foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    SheetDetail sheetDetail = new SheetDetail()
                    {
                        FlowId = item.FlowId,
                        ItemId = item.ItemId,
                        Barcode = item.ItemBarcode,
                        ItemQty = item.InputNum.VarToFloat(),
                        RetailPrice = item.RetailPrice,
                        Sequence = item.SeqNum.ToString()
                    };

                    if (item.BatchVoucherList != null)
                    {
                        List<BatchVoucherRelation> batchRelation = new List<BatchVoucherRelation>();
                        foreach (var voucher in item.BatchVoucherList)
                        {
                            BatchVoucherRelation relation = new BatchVoucherRelation();//批次供应商售后退货时需要保存分推纪录
                            relation.SheetId = sheetId;
                            relation.ItemId = item.ItemId;
                            relation.Sequence = item.SeqNum;
                            relation.BatchFlowId = voucher.BatchFLowId;
                            relation.BatchNumber = voucher.BatchNumber;
                            relation.ActualQty = voucher.SelectedQty;
                            relation.ActualPrice = voucher.CostPrice;
                            batchRelation.Add(relation);
                        }
                        sheetDetail.BatchVoucherList = batchRelation;
                    }

                    sheetDetailList.Add(sheetDetail);
                }
                SaveAndApproveSupplierDeliveryReturningRequest pRequest = new SaveAndApproveSupplierDeliveryReturningRequest()
                {
                    Returning = returning,
                    SheetDetailList = sheetDetailList,
                    IsApprove = false
                };

                // This is the plain-save path of the same call, with IsApprove set to false. All
                // other fields are built identically to SaveAndApprove.
                bool isSuccess = _SheetClient.SaveAndApproveSupplierDeliveryReturning(pRequest);
                if (isSuccess)
                {
                    Share.Log("保存成功,采购退货Save_" + sheetId);
                    MessageHelper.ShowInfo("保存成功");
                    // After success the header and the draft file are cleared; after failure both
                    // stay for a retry.
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,采购退货Save_" + sheetId);
                    MessageHelper.ShowInfo("保存失败");
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                // Errors are logged under the plain-save names so they can be told apart from
                // save-and-approve failures.
                PriroVex.LogRecorder.AddExceptionRec("采购退货保存异常", "Save", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Clears only the header fields and SheetAgent.SupplierId; lines stay, and the supplier
        /// text change runs txt_SupplierId_TextChanged.
        /// </summary>
        public void ClearHeader()
        {
            txt_VoucherId.Text = "";
            txt_SupplierId.Text = "";
            SheetAgent.SupplierId = "";
        }

        #region
        /// <summary>
        /// Runs on the UI thread at the interval from controlParams; it reads one set of values
        /// from the scale and updates the panel.
        /// </summary>
        private void WeightTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped for the length of the read so that a slow scale poll cannot
            // start another tick before this one ends. It is started again at the end, whether the
            // read succeeded or threw.
            WeightTimer.Stop();
            // These defaults stay in place if the read throws before the weight keys are reached.
            string LightWeight = "0.000";
            string TaraWeight = "0.000";
            try
            {
                // Every key read below must be present in DictSacleParams. A missing key throws,
                // is logged in the catch, and the display keeps its last values.
                CalculateWeightScale.weightCalculateFactory.GetScaleReturnParams(Retail_WeighScale_Type, out DictSacleParams);
                bool IsStable = DictSacleParams["IsStable"].VarToBool();
                bool IsZero = DictSacleParams["IsZero"].VarToBool();
                bool IsSuttle = DictSacleParams["IsSuttle"].VarToBool();
                bool IsOverLoad = DictSacleParams["IsOverLoad"].VarToBool();
                bool IsBelowLoad = DictSacleParams["IsBelowLoad"].VarToBool();

                //商品毛重
                LightWeight = DictSacleParams["Weight"].Trim().VarToStr();
                // A bare "0" from the scale is shown as "0.000" so the display keeps three
                // decimals.
                LightWeight = LightWeight == "0" ? "0.000" : LightWeight;

                //皮重
                TaraWeight = DictSacleParams["TareWeight"].Trim().VarToStr();
                TaraWeight = TaraWeight == "0" ? "0.000" : TaraWeight;

                // The stable flag and weight string go into SheetAgent, where other sheet logic
                // can use the latest reading.
                SheetAgent._IsStable = IsStable;
                SheetAgent._weight = LightWeight;
                // Any " kg" suffix is removed before parsing, and the value is shown with three
                // decimals, e.g. "1.5 kg" shows as 1.500. SheetAgent._weight keeps the raw string
                // with the suffix.
                this.lblNumScaleWeight.Text = LightWeight.Replace(" kg", "").VarToFloat().ToString("f3");
                // Each light turns green when its flag is true and red when it is false.
                this.plStable.BackColor = IsStable ? Color.LawnGreen : Color.Red;
                this.plZero.BackColor = IsZero ? Color.LawnGreen : Color.Red;
                this.plSuttle.BackColor = IsSuttle ? Color.LawnGreen : Color.Red;
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex);
                WeightTimer.Stop();
                LightWeight = "0.000";
                TaraWeight = "0.000";
            }
            // Restarted here after both success and failure, so polling goes on after a failed
            // read.
            WeightTimer.Start();
        }
        #endregion
        //关闭事件
        protected override void OnClosed(EventArgs e)
        {
            // The timer is stopped and disposed on close so that ticks no longer reach the
            // disposed form. Any error during this is ignored so the close can complete.
            SheetAgent.sheetType = "";
            try
            {
                if (WeightTimer != null)
                {
                    WeightTimer.Stop();
                    WeightTimer.Dispose();
                }
            }
            catch
            {
            }
            // The base close runs last, after the timer cleanup.
            base.OnClosed(e);
        }

        /// <summary>
        /// Changing the supplier discards every line's chosen batches, because batches depend on
        /// the supplier. Batch editing is allowed only while a supplier is set.
        /// </summary>
        private void txt_SupplierId_TextChanged(object sender, EventArgs e)
        {
            bool edit = false;
            if (txt_SupplierId.Text.Trim() != "")
            {
                // Text made only of spaces counts as empty, so batch editing stays off.
                edit = true;
            }
            SheetAgent.leftItemList.BatchBtnEdit(edit);
            // The button text goes back to its default even if batches had been set.
            SheetAgent.leftItemList.SetBatchBtnText("设置批次");
            foreach (var item in SheetAgent.ItemListAll)
            {
                // Setting the list to null means the next save sends no batch relations for that
                // line.
                item.BatchVoucherList = null;
            }
        }
    }
}
