namespace BravoVo.MainMenu.NewSetting
{
    partial class NewYBPrintSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewYBPrintSetting));
            this.btnExit = new BravoVo.UserControls.UButton();
            this.btnSave = new BravoVo.UserControls.UButton();
            this.cbYBZPrinter = new System.Windows.Forms.ComboBox();
            this.numYbPrintHeight = new System.Windows.Forms.NumericUpDown();
            this.numYbPrintWidth = new System.Windows.Forms.NumericUpDown();
            this.ckbYbPrintItemId = new System.Windows.Forms.CheckBox();
            this.ckbYbPrintItemOriginalAmt = new System.Windows.Forms.CheckBox();
            this.ckbYbPrintItemAmt = new System.Windows.Forms.CheckBox();
            this.ckbYbPrintItemPrice = new System.Windows.Forms.CheckBox();
            this.ckbYbPrintItemWeight = new System.Windows.Forms.CheckBox();
            this.ckbYbPrintItemValidData = new System.Windows.Forms.CheckBox();
            this.label23 = new System.Windows.Forms.Label();
            this.ckbYbPrintItemName = new System.Windows.Forms.CheckBox();
            this.ckbYbPrintItemBarcode = new System.Windows.Forms.CheckBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtAmtPace = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.txtYbCode13 = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtYbStartCode = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.ckbYbPrintBranchName = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panCon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYbPrintHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYbPrintWidth)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(784, 54);
            this.lableTitle.Text = "预包装";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.panel1);
            this.panCon.Size = new System.Drawing.Size(796, 541);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(735, 0);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.White;
            this.btnExit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnExit.BackgroundImage")));
            this.btnExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnExit.defaultBackImage")));
            this.btnExit.IsActive = 2;
            this.btnExit.labColor = System.Drawing.Color.Black;
            this.btnExit.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExit.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExit.labStrText = "退出(Esc)";
            this.btnExit.Location = new System.Drawing.Point(408, 486);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(95, 35);
            this.btnExit.TabIndex = 22;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.White;
            this.btnSave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSave.BackgroundImage")));
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnSave.defaultBackImage")));
            this.btnSave.IsActive = 1;
            this.btnSave.labColor = System.Drawing.Color.White;
            this.btnSave.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSave.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSave.labStrText = "保存(F1)";
            this.btnSave.Location = new System.Drawing.Point(286, 487);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(95, 35);
            this.btnSave.TabIndex = 21;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // cbYBZPrinter
            // 
            this.cbYBZPrinter.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbYBZPrinter.FormattingEnabled = true;
            this.cbYBZPrinter.Location = new System.Drawing.Point(142, 17);
            this.cbYBZPrinter.Name = "cbYBZPrinter";
            this.cbYBZPrinter.Size = new System.Drawing.Size(159, 25);
            this.cbYBZPrinter.TabIndex = 1;
            // 
            // numYbPrintHeight
            // 
            this.numYbPrintHeight.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numYbPrintHeight.Location = new System.Drawing.Point(679, 13);
            this.numYbPrintHeight.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.numYbPrintHeight.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numYbPrintHeight.Name = "numYbPrintHeight";
            this.numYbPrintHeight.Size = new System.Drawing.Size(53, 26);
            this.numYbPrintHeight.TabIndex = 6;
            this.numYbPrintHeight.Value = new decimal(new int[] {
            19,
            0,
            0,
            0});
            // 
            // numYbPrintWidth
            // 
            this.numYbPrintWidth.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numYbPrintWidth.Location = new System.Drawing.Point(579, 13);
            this.numYbPrintWidth.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.numYbPrintWidth.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numYbPrintWidth.Name = "numYbPrintWidth";
            this.numYbPrintWidth.Size = new System.Drawing.Size(52, 26);
            this.numYbPrintWidth.TabIndex = 4;
            this.numYbPrintWidth.Value = new decimal(new int[] {
            32,
            0,
            0,
            0});
            // 
            // ckbYbPrintItemId
            // 
            this.ckbYbPrintItemId.AutoSize = true;
            this.ckbYbPrintItemId.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.ckbYbPrintItemId.Location = new System.Drawing.Point(195, 146);
            this.ckbYbPrintItemId.Name = "ckbYbPrintItemId";
            this.ckbYbPrintItemId.Size = new System.Drawing.Size(106, 23);
            this.ckbYbPrintItemId.TabIndex = 14;
            this.ckbYbPrintItemId.Text = "打印商品编码";
            this.ckbYbPrintItemId.UseVisualStyleBackColor = true;
            // 
            // ckbYbPrintItemOriginalAmt
            // 
            this.ckbYbPrintItemOriginalAmt.AutoSize = true;
            this.ckbYbPrintItemOriginalAmt.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.ckbYbPrintItemOriginalAmt.Location = new System.Drawing.Point(195, 187);
            this.ckbYbPrintItemOriginalAmt.Name = "ckbYbPrintItemOriginalAmt";
            this.ckbYbPrintItemOriginalAmt.Size = new System.Drawing.Size(106, 23);
            this.ckbYbPrintItemOriginalAmt.TabIndex = 19;
            this.ckbYbPrintItemOriginalAmt.Text = "打印原价金额";
            this.ckbYbPrintItemOriginalAmt.UseVisualStyleBackColor = true;
            // 
            // ckbYbPrintItemAmt
            // 
            this.ckbYbPrintItemAmt.AutoSize = true;
            this.ckbYbPrintItemAmt.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.ckbYbPrintItemAmt.Location = new System.Drawing.Point(343, 187);
            this.ckbYbPrintItemAmt.Name = "ckbYbPrintItemAmt";
            this.ckbYbPrintItemAmt.Size = new System.Drawing.Size(106, 23);
            this.ckbYbPrintItemAmt.TabIndex = 20;
            this.ckbYbPrintItemAmt.Text = "打印商品金额";
            this.ckbYbPrintItemAmt.UseVisualStyleBackColor = true;
            // 
            // ckbYbPrintItemPrice
            // 
            this.ckbYbPrintItemPrice.AutoSize = true;
            this.ckbYbPrintItemPrice.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.ckbYbPrintItemPrice.Location = new System.Drawing.Point(33, 187);
            this.ckbYbPrintItemPrice.Name = "ckbYbPrintItemPrice";
            this.ckbYbPrintItemPrice.Size = new System.Drawing.Size(106, 23);
            this.ckbYbPrintItemPrice.TabIndex = 18;
            this.ckbYbPrintItemPrice.Text = "打印商品价格";
            this.ckbYbPrintItemPrice.UseVisualStyleBackColor = true;
            // 
            // ckbYbPrintItemWeight
            // 
            this.ckbYbPrintItemWeight.AutoSize = true;
            this.ckbYbPrintItemWeight.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.ckbYbPrintItemWeight.Location = new System.Drawing.Point(633, 146);
            this.ckbYbPrintItemWeight.Name = "ckbYbPrintItemWeight";
            this.ckbYbPrintItemWeight.Size = new System.Drawing.Size(106, 23);
            this.ckbYbPrintItemWeight.TabIndex = 17;
            this.ckbYbPrintItemWeight.Text = "打印商品重量";
            this.ckbYbPrintItemWeight.UseVisualStyleBackColor = true;
            // 
            // ckbYbPrintItemValidData
            // 
            this.ckbYbPrintItemValidData.AutoSize = true;
            this.ckbYbPrintItemValidData.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.ckbYbPrintItemValidData.Location = new System.Drawing.Point(343, 146);
            this.ckbYbPrintItemValidData.Name = "ckbYbPrintItemValidData";
            this.ckbYbPrintItemValidData.Size = new System.Drawing.Size(119, 23);
            this.ckbYbPrintItemValidData.TabIndex = 15;
            this.ckbYbPrintItemValidData.Text = "打印商品有效期";
            this.ckbYbPrintItemValidData.UseVisualStyleBackColor = true;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label23.Location = new System.Drawing.Point(31, 19);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(48, 19);
            this.label23.TabIndex = 0;
            this.label23.Text = "打印机";
            // 
            // ckbYbPrintItemName
            // 
            this.ckbYbPrintItemName.AutoSize = true;
            this.ckbYbPrintItemName.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.ckbYbPrintItemName.Location = new System.Drawing.Point(495, 146);
            this.ckbYbPrintItemName.Name = "ckbYbPrintItemName";
            this.ckbYbPrintItemName.Size = new System.Drawing.Size(106, 23);
            this.ckbYbPrintItemName.TabIndex = 16;
            this.ckbYbPrintItemName.Text = "打印商品名称";
            this.ckbYbPrintItemName.UseVisualStyleBackColor = true;
            // 
            // ckbYbPrintItemBarcode
            // 
            this.ckbYbPrintItemBarcode.AutoSize = true;
            this.ckbYbPrintItemBarcode.Checked = true;
            this.ckbYbPrintItemBarcode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbYbPrintItemBarcode.Enabled = false;
            this.ckbYbPrintItemBarcode.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.ckbYbPrintItemBarcode.Location = new System.Drawing.Point(34, 146);
            this.ckbYbPrintItemBarcode.Name = "ckbYbPrintItemBarcode";
            this.ckbYbPrintItemBarcode.Size = new System.Drawing.Size(119, 23);
            this.ckbYbPrintItemBarcode.TabIndex = 13;
            this.ckbYbPrintItemBarcode.Text = "打印商品生鲜码";
            this.ckbYbPrintItemBarcode.UseVisualStyleBackColor = true;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label19.Location = new System.Drawing.Point(433, 94);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(139, 19);
            this.label19.TabIndex = 11;
            this.label19.Text = "条码金额有效小数位数";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label18.Location = new System.Drawing.Point(29, 94);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(90, 19);
            this.label18.TabIndex = 9;
            this.label18.Text = "13位秤码格式";
            // 
            // txtAmtPace
            // 
            this.txtAmtPace.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtAmtPace.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtAmtPace.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtAmtPace.Location = new System.Drawing.Point(573, 90);
            this.txtAmtPace.Margin = new System.Windows.Forms.Padding(0);
            this.txtAmtPace.MaxLength = 32767;
            this.txtAmtPace.Multiline = false;
            this.txtAmtPace.Name = "txtAmtPace";
            this.txtAmtPace.NewBackColor = System.Drawing.SystemColors.Window;
            this.txtAmtPace.PasswordChar = '\0';
            this.txtAmtPace.ReadOnly = true;
            this.txtAmtPace.Size = new System.Drawing.Size(159, 25);
            this.txtAmtPace.TabIndex = 12;
            this.txtAmtPace.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtAmtPace.TextIndex = 0;
            this.txtAmtPace.UseSystemPasswordChar = false;
            // 
            // txtYbCode13
            // 
            this.txtYbCode13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtYbCode13.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtYbCode13.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtYbCode13.Location = new System.Drawing.Point(142, 90);
            this.txtYbCode13.Margin = new System.Windows.Forms.Padding(0);
            this.txtYbCode13.MaxLength = 32767;
            this.txtYbCode13.Multiline = false;
            this.txtYbCode13.Name = "txtYbCode13";
            this.txtYbCode13.NewBackColor = System.Drawing.SystemColors.Window;
            this.txtYbCode13.PasswordChar = '\0';
            this.txtYbCode13.ReadOnly = true;
            this.txtYbCode13.Size = new System.Drawing.Size(159, 25);
            this.txtYbCode13.TabIndex = 10;
            this.txtYbCode13.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtYbCode13.TextIndex = 0;
            this.txtYbCode13.UseSystemPasswordChar = false;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(651, 18);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(19, 15);
            this.label22.TabIndex = 5;
            this.label22.Text = "高";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label21.Location = new System.Drawing.Point(554, 18);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(19, 15);
            this.label21.TabIndex = 3;
            this.label21.Text = "宽";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label20.Location = new System.Drawing.Point(477, 19);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(67, 19);
            this.label20.TabIndex = 2;
            this.label20.Text = "标签(mm)";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label16.Location = new System.Drawing.Point(31, 57);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(87, 19);
            this.label16.TabIndex = 7;
            this.label16.Text = "电子秤标识码";
            // 
            // txtYbStartCode
            // 
            this.txtYbStartCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtYbStartCode.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtYbStartCode.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtYbStartCode.Location = new System.Drawing.Point(142, 53);
            this.txtYbStartCode.Margin = new System.Windows.Forms.Padding(0);
            this.txtYbStartCode.MaxLength = 32767;
            this.txtYbStartCode.Multiline = false;
            this.txtYbStartCode.Name = "txtYbStartCode";
            this.txtYbStartCode.NewBackColor = System.Drawing.SystemColors.Window;
            this.txtYbStartCode.PasswordChar = '\0';
            this.txtYbStartCode.ReadOnly = true;
            this.txtYbStartCode.Size = new System.Drawing.Size(160, 25);
            this.txtYbStartCode.TabIndex = 8;
            this.txtYbStartCode.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtYbStartCode.TextIndex = 0;
            this.txtYbStartCode.UseSystemPasswordChar = false;
            // 
            // ckbYbPrintBranchName
            // 
            this.ckbYbPrintBranchName.AutoSize = true;
            this.ckbYbPrintBranchName.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.ckbYbPrintBranchName.Location = new System.Drawing.Point(495, 187);
            this.ckbYbPrintBranchName.Name = "ckbYbPrintBranchName";
            this.ckbYbPrintBranchName.Size = new System.Drawing.Size(106, 23);
            this.ckbYbPrintBranchName.TabIndex = 17;
            this.ckbYbPrintBranchName.Text = "打印门店名称";
            this.ckbYbPrintBranchName.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label23);
            this.panel1.Controls.Add(this.txtYbStartCode);
            this.panel1.Controls.Add(this.label19);
            this.panel1.Controls.Add(this.cbYBZPrinter);
            this.panel1.Controls.Add(this.ckbYbPrintItemBarcode);
            this.panel1.Controls.Add(this.numYbPrintHeight);
            this.panel1.Controls.Add(this.label18);
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.Controls.Add(this.ckbYbPrintItemName);
            this.panel1.Controls.Add(this.numYbPrintWidth);
            this.panel1.Controls.Add(this.txtAmtPace);
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.txtYbCode13);
            this.panel1.Controls.Add(this.ckbYbPrintItemId);
            this.panel1.Controls.Add(this.ckbYbPrintItemValidData);
            this.panel1.Controls.Add(this.label20);
            this.panel1.Controls.Add(this.label22);
            this.panel1.Controls.Add(this.ckbYbPrintItemOriginalAmt);
            this.panel1.Controls.Add(this.ckbYbPrintItemWeight);
            this.panel1.Controls.Add(this.ckbYbPrintItemAmt);
            this.panel1.Controls.Add(this.ckbYbPrintBranchName);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.ckbYbPrintItemPrice);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(796, 541);
            this.panel1.TabIndex = 23;
            // 
            // NewYBPrintSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "NewYBPrintSetting";
            this.Text = "NewYBPrintSetting";
            this.TitleSize = new System.Drawing.Size(796, 54);
            this.Load += new System.EventHandler(this.NewYBPrintSetting_Load);
            this.panCon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numYbPrintHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYbPrintWidth)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private BravoVo.UserControls.UButton btnExit;
        private BravoVo.UserControls.UButton btnSave;
        private System.Windows.Forms.ComboBox cbYBZPrinter;
        private System.Windows.Forms.NumericUpDown numYbPrintHeight;
        private System.Windows.Forms.NumericUpDown numYbPrintWidth;
        private System.Windows.Forms.CheckBox ckbYbPrintItemId;
        private System.Windows.Forms.CheckBox ckbYbPrintItemOriginalAmt;
        private System.Windows.Forms.CheckBox ckbYbPrintItemAmt;
        private System.Windows.Forms.CheckBox ckbYbPrintItemPrice;
        private System.Windows.Forms.CheckBox ckbYbPrintItemWeight;
        private System.Windows.Forms.CheckBox ckbYbPrintItemValidData;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.CheckBox ckbYbPrintItemName;
        private System.Windows.Forms.CheckBox ckbYbPrintItemBarcode;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private BravoVo.UserControls.TextBox.TextBoxFall txtAmtPace;
        private BravoVo.UserControls.TextBox.TextBoxFall txtYbCode13;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label16;
        private BravoVo.UserControls.TextBox.TextBoxFall txtYbStartCode;
        private System.Windows.Forms.CheckBox ckbYbPrintBranchName;
        private System.Windows.Forms.Panel panel1;
    }
}
