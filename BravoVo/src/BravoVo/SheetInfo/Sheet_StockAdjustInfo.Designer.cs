namespace BravoVo.SheetInfo
{
    partial class Sheet_StockAdjustInfo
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
            this.lb_Reason = new System.Windows.Forms.Label();
            this.cb_Reason = new System.Windows.Forms.ComboBox();
            this.balanceUI = new BravoVo.UserControls.SheetInfo.BalanceUI();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.balanceUI);
            this.panel2.Controls.Add(this.lb_Reason);
            this.panel2.Controls.Add(this.cb_Reason);
            // 
            // lb_Reason
            // 
            this.lb_Reason.AutoSize = true;
            this.lb_Reason.Location = new System.Drawing.Point(23, 24);
            this.lb_Reason.Name = "lb_Reason";
            this.lb_Reason.Size = new System.Drawing.Size(65, 12);
            this.lb_Reason.TabIndex = 38;
            this.lb_Reason.Text = "调整原因：";
            // 
            // cb_Reason
            // 
            this.cb_Reason.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cb_Reason.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cb_Reason.FormattingEnabled = true;
            this.cb_Reason.Location = new System.Drawing.Point(94, 18);
            this.cb_Reason.Name = "cb_Reason";
            this.cb_Reason.Size = new System.Drawing.Size(170, 25);
            this.cb_Reason.TabIndex = 39;
            this.cb_Reason.Visible = false;
            this.cb_Reason.Click += new System.EventHandler(this.cb_Reason_Click);
            // 
            // balanceUI
            // 
            this.balanceUI.Location = new System.Drawing.Point(598, 3);
            this.balanceUI.Margin = new System.Windows.Forms.Padding(0);
            this.balanceUI.Name = "balanceUI";
            this.balanceUI.Size = new System.Drawing.Size(200, 70);
            this.balanceUI.TabIndex = 170;
            // 
            // Sheet_StockAdjustInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_StockAdjustInfo";
            this.Text = "Sheet_StockAdjustInfo";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lb_Reason;
        private System.Windows.Forms.ComboBox cb_Reason;
        private BravoVo.UserControls.SheetInfo.BalanceUI balanceUI;
    }
}
