using BravoVo.UserControls;
namespace BravoVo.FuctionForm
{
    partial class QRCodeQuery
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private BravoVo.UserControls.enterCon ConfrimBtn;
        private BravoVo.UserControls.enterCon EscBtn;
        private System.Windows.Forms.Button btnSelectOrder;
        private System.Windows.Forms.TextBox txtTraceNo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtBatchNo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSheetId;
        private System.Windows.Forms.Label label1;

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
            this.ConfrimBtn = new BravoVo.UserControls.enterCon();
            this.EscBtn = new BravoVo.UserControls.enterCon();
            this.btnSelectOrder = new System.Windows.Forms.Button();
            this.txtTraceNo = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBatchNo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSheetId = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panCon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labtit
            // 
            this.labtit.Size = new System.Drawing.Size(65, 20);
            this.labtit.Text = "扫码查询";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.btnSelectOrder);
            this.panCon.Controls.Add(this.txtTraceNo);
            this.panCon.Controls.Add(this.label3);
            this.panCon.Controls.Add(this.txtBatchNo);
            this.panCon.Controls.Add(this.label2);
            this.panCon.Controls.Add(this.txtSheetId);
            this.panCon.Controls.Add(this.label1);
            this.panCon.Controls.Add(this.ConfrimBtn);
            this.panCon.Controls.Add(this.EscBtn);
            this.panCon.Size = new System.Drawing.Size(349, 261);
            // 
            // ConfrimBtn
            // 
            this.ConfrimBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.ConfrimBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ConfrimBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.ConfrimBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ConfrimBtn.IsActive = 0;
            this.ConfrimBtn.labColor = System.Drawing.Color.White;
            this.ConfrimBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ConfrimBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ConfrimBtn.labStrText = "确定 Enter";
            this.ConfrimBtn.Location = new System.Drawing.Point(55, 197);
            this.ConfrimBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ConfrimBtn.Name = "ConfrimBtn";
            this.ConfrimBtn.Size = new System.Drawing.Size(100, 32);
            this.ConfrimBtn.TabIndex = 188;
            // 
            // EscBtn
            // 
            this.EscBtn.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.EscBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.EscBtn.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.EscBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EscBtn.ForeColor = System.Drawing.SystemColors.Desktop;
            this.EscBtn.IsActive = 0;
            this.EscBtn.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.EscBtn.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EscBtn.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.EscBtn.labStrText = "取消 Esc";
            this.EscBtn.Location = new System.Drawing.Point(186, 197);
            this.EscBtn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.EscBtn.Name = "EscBtn";
            this.EscBtn.Size = new System.Drawing.Size(100, 32);
            this.EscBtn.TabIndex = 186;
            // 
            // btnSelectOrder
            // 
            this.btnSelectOrder.Location = new System.Drawing.Point(246, 40);
            this.btnSelectOrder.Name = "btnSelectOrder";
            this.btnSelectOrder.Size = new System.Drawing.Size(75, 23);
            this.btnSelectOrder.TabIndex = 195;
            this.btnSelectOrder.Text = "选择单据";
            this.btnSelectOrder.UseVisualStyleBackColor = true;
            this.btnSelectOrder.Click += new System.EventHandler(this.btnSelectOrder_Click);
            // 
            // txtTraceNo
            // 
            this.txtTraceNo.Location = new System.Drawing.Point(125, 115);
            this.txtTraceNo.Name = "txtTraceNo";
            this.txtTraceNo.Size = new System.Drawing.Size(100, 21);
            this.txtTraceNo.TabIndex = 193;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(54, 118);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 12);
            this.label3.TabIndex = 189;
            this.label3.Text = "终端流水号：";
            // 
            // txtBatchNo
            // 
            this.txtBatchNo.Location = new System.Drawing.Point(125, 76);
            this.txtBatchNo.Name = "txtBatchNo";
            this.txtBatchNo.Size = new System.Drawing.Size(100, 21);
            this.txtBatchNo.TabIndex = 194;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(66, 79);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 190;
            this.label2.Text = "批次号：";
            // 
            // txtSheetId
            // 
            this.txtSheetId.Location = new System.Drawing.Point(125, 40);
            this.txtSheetId.Name = "txtSheetId";
            this.txtSheetId.Size = new System.Drawing.Size(100, 21);
            this.txtSheetId.TabIndex = 192;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(54, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 191;
            this.label1.Text = "单据编号：";
            // 
            // QRCodeQuery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(351, 292);
            this.Name = "QRCodeQuery";
            this.ShowIcon = false;
            this.Text = "便民服务";
            this.panCon.ResumeLayout(false);
            this.panCon.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
