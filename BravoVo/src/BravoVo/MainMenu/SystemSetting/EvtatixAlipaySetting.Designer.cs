namespace BravoVo.MainMenu.SystemSetting
{
    partial class EvtatixAlipaySetting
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
            this.SettingTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.ControlPanel = new System.Windows.Forms.Panel();
            this.BottonPanel = new System.Windows.Forms.Panel();
            this.AlipaySettingBtn = new System.Windows.Forms.Button();
            this.EvtatixSettingBtn = new System.Windows.Forms.Button();
            this.SettingTableLayoutPanel.SuspendLayout();
            this.BottonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // SettingTableLayoutPanel
            // 
            this.SettingTableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(254, 250, 251);
            this.SettingTableLayoutPanel.ColumnCount = 1;
            this.SettingTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.SettingTableLayoutPanel.Controls.Add(this.ControlPanel, 0, 1);
            this.SettingTableLayoutPanel.Controls.Add(this.BottonPanel, 0, 0);
            this.SettingTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SettingTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.SettingTableLayoutPanel.Name = "SettingTableLayoutPanel";
            this.SettingTableLayoutPanel.RowCount = 2;
            this.SettingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.SettingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.SettingTableLayoutPanel.Size = new System.Drawing.Size(589, 572);
            this.SettingTableLayoutPanel.TabIndex = 0;
            // 
            // ControlPanel
            // 
            this.ControlPanel.BackColor = System.Drawing.Color.FromArgb(254, 250, 251);
            this.ControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ControlPanel.Location = new System.Drawing.Point(0, 45);
            this.ControlPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ControlPanel.Name = "ControlPanel";
            this.ControlPanel.Size = new System.Drawing.Size(589, 527);
            this.ControlPanel.TabIndex = 0;
            // 
            // BottonPanel
            // 
            this.BottonPanel.BackColor = System.Drawing.Color.FromArgb(254, 250, 251);
            this.BottonPanel.Controls.Add(this.AlipaySettingBtn);
            this.BottonPanel.Controls.Add(this.EvtatixSettingBtn);
            this.BottonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BottonPanel.Location = new System.Drawing.Point(3, 3);
            this.BottonPanel.Name = "BottonPanel";
            this.BottonPanel.Size = new System.Drawing.Size(583, 39);
            this.BottonPanel.TabIndex = 1;
            // 
            // AlipaySettingBtn
            // 
            this.AlipaySettingBtn.BackColor = System.Drawing.Color.White;
            this.AlipaySettingBtn.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.AlipaySettingBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AlipaySettingBtn.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.AlipaySettingBtn.Location = new System.Drawing.Point(271, 0);
            this.AlipaySettingBtn.Name = "AlipaySettingBtn";
            this.AlipaySettingBtn.Size = new System.Drawing.Size(100, 35);
            this.AlipaySettingBtn.TabIndex = 1;
            this.AlipaySettingBtn.Text = "支付宝设置";
            this.AlipaySettingBtn.UseVisualStyleBackColor = false;
            this.AlipaySettingBtn.Click += new System.EventHandler(this.AlipaySettingBtn_Click);
            // 
            // EvtatixSettingBtn
            // 
            this.EvtatixSettingBtn.BackColor = System.Drawing.Color.White;
            this.EvtatixSettingBtn.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.EvtatixSettingBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.EvtatixSettingBtn.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EvtatixSettingBtn.Location = new System.Drawing.Point(153, 0);
            this.EvtatixSettingBtn.Name = "EvtatixSettingBtn";
            this.EvtatixSettingBtn.Size = new System.Drawing.Size(100, 35);
            this.EvtatixSettingBtn.TabIndex = 0;
            this.EvtatixSettingBtn.Text = "享钱设置";
            this.EvtatixSettingBtn.UseVisualStyleBackColor = false;
            this.EvtatixSettingBtn.Click += new System.EventHandler(this.EvtatixSettingBtn_Click);
            // 
            // EvtatixAlipaySetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(589, 572);
            this.Controls.Add(this.SettingTableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "EvtatixAlipaySetting";
            this.Text = "EvtatixAlipaySetting";
            this.Shown += new System.EventHandler(this.EvtatixAlipaySetting_Shown);
            this.SettingTableLayoutPanel.ResumeLayout(false);
            this.BottonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel SettingTableLayoutPanel;
        private System.Windows.Forms.Panel ControlPanel;
        private System.Windows.Forms.Panel BottonPanel;
        private System.Windows.Forms.Button AlipaySettingBtn;
        private System.Windows.Forms.Button EvtatixSettingBtn;
    }
}
