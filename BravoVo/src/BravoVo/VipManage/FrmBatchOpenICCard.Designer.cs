namespace BravoVo.VipManage
{
    partial class FrmBatchOpenICCard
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlData = new System.Windows.Forms.Panel();
            this.currentNumLab = new System.Windows.Forms.Label();
            this.numLab = new System.Windows.Forms.Label();
            this.NumScopeLab = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.btnClose = new BravoVo.UserControls.enterCon();
            this.btnEnter = new BravoVo.UserControls.enterCon();
            this.btnSkip = new BravoVo.UserControls.enterCon();
            this.panCon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlData.SuspendLayout();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(37, 20);
            this.labtit.Text = "制卡";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.splitContainer1);
            this.panCon.Size = new System.Drawing.Size(798, 569);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pnlData);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel7);
            this.splitContainer1.Size = new System.Drawing.Size(798, 569);
            this.splitContainer1.SplitterDistance = 506;
            this.splitContainer1.TabIndex = 0;
            // 
            // pnlData
            // 
            this.pnlData.AutoScroll = true;
            this.pnlData.Controls.Add(this.currentNumLab);
            this.pnlData.Controls.Add(this.numLab);
            this.pnlData.Controls.Add(this.NumScopeLab);
            this.pnlData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlData.Location = new System.Drawing.Point(0, 0);
            this.pnlData.Name = "pnlData";
            this.pnlData.Size = new System.Drawing.Size(798, 506);
            this.pnlData.TabIndex = 0;
            // 
            // currentNumLab
            // 
            this.currentNumLab.Font = new System.Drawing.Font("宋体", 63.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.currentNumLab.Location = new System.Drawing.Point(-1, 221);
            this.currentNumLab.Name = "currentNumLab";
            this.currentNumLab.Size = new System.Drawing.Size(796, 85);
            this.currentNumLab.TabIndex = 1;
            this.currentNumLab.Text = "030002";
            this.currentNumLab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // numLab
            // 
            this.numLab.Font = new System.Drawing.Font("宋体", 24.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numLab.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.numLab.Location = new System.Drawing.Point(-1, 372);
            this.numLab.Name = "numLab";
            this.numLab.Size = new System.Drawing.Size(800, 33);
            this.numLab.TabIndex = 4;
            this.numLab.Text = "1 / 5";
            this.numLab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // NumScopeLab
            // 
            this.NumScopeLab.Font = new System.Drawing.Font("宋体", 32.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.NumScopeLab.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.NumScopeLab.Location = new System.Drawing.Point(0, 100);
            this.NumScopeLab.Name = "NumScopeLab";
            this.NumScopeLab.Size = new System.Drawing.Size(798, 43);
            this.NumScopeLab.TabIndex = 0;
            this.NumScopeLab.Text = "030002 - 030006";
            this.NumScopeLab.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.btnClose);
            this.panel7.Controls.Add(this.btnEnter);
            this.panel7.Controls.Add(this.btnSkip);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(798, 59);
            this.panel7.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnClose.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnClose.IsActive = 0;
            this.btnClose.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnClose.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClose.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.labStrText = "取消（Esc）";
            this.btnClose.Location = new System.Drawing.Point(685, 11);
            this.btnClose.Margin = new System.Windows.Forms.Padding(0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 35);
            this.btnClose.TabIndex = 138;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnEnter
            // 
            this.btnEnter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEnter.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnEnter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEnter.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btnEnter.IsActive = 0;
            this.btnEnter.labColor = System.Drawing.Color.White;
            this.btnEnter.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnEnter.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEnter.labStrText = "开始（Enter）";
            this.btnEnter.Location = new System.Drawing.Point(445, 11);
            this.btnEnter.Margin = new System.Windows.Forms.Padding(0);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new System.Drawing.Size(104, 35);
            this.btnEnter.TabIndex = 137;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // btnSkip
            // 
            this.btnSkip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSkip.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnSkip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSkip.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btnSkip.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnSkip.IsActive = 0;
            this.btnSkip.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnSkip.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSkip.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSkip.labStrText = "跳过（F1）";
            this.btnSkip.Location = new System.Drawing.Point(571, 11);
            this.btnSkip.Margin = new System.Windows.Forms.Padding(0);
            this.btnSkip.Name = "btnSkip";
            this.btnSkip.Size = new System.Drawing.Size(90, 35);
            this.btnSkip.TabIndex = 136;
            this.btnSkip.Visible = false;
            this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
            // 
            // FrmBatchOpenICCard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "FrmBatchOpenICCard";
            this.Text = "FrmOpenIC_TypeSelected";
            this.panCon.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlData.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pnlData;
        private System.Windows.Forms.Panel panel7;
        private BravoVo.UserControls.enterCon btnEnter;
        private BravoVo.UserControls.enterCon btnSkip;
        private System.Windows.Forms.Label NumScopeLab;
        private System.Windows.Forms.Label numLab;
        private BravoVo.UserControls.enterCon btnClose;
        private System.Windows.Forms.Label currentNumLab;
    }
}
