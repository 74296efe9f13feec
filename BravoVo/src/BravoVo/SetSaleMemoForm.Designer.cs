namespace BravoVo
{
    partial class SetSaleMemoForm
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
            this.txtMemo = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.fullKeyBoard1 = new BravoVo.UserControls.FullBoardNum();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.SuspendLayout();
            // 
            // txtMemo
            // 
            this.txtMemo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txtMemo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMemo.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtMemo.Location = new System.Drawing.Point(24, 42);
            this.txtMemo.MaxLength = 100;
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.Size = new System.Drawing.Size(607, 46);
            this.txtMemo.TabIndex = 0;
            this.txtMemo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMemo_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(52)))), ((int)(((byte)(83)))), ((int)(((byte)(145)))));
            this.label1.Location = new System.Drawing.Point(48, 325);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(546, 22);
            this.label1.TabIndex = 57;
            this.label1.Text = "温馨小提示:使用Ctrl+Enter快捷键确认输入,使用Esc快捷键关闭窗口";
            // 
            // fullKeyBoard1
            // 
            this.fullKeyBoard1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.fullKeyBoard1.Location = new System.Drawing.Point(3, 105);
            this.fullKeyBoard1.Name = "fullKeyBoard1";
            this.fullKeyBoard1.ShowType = "";
            this.fullKeyBoard1.Size = new System.Drawing.Size(652, 204);
            this.fullKeyBoard1.TabIndex = 77;
            // 
            // pageBorder1
            // 
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "开单备注";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new System.Drawing.Size(656, 369);
            this.pageBorder1.TabIndex = 0;
            // 
            // SetSaleMemoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(656, 369);
            this.Controls.Add(this.fullKeyBoard1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtMemo);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetSaleMemoForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "开单备注";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtMemo;
        private System.Windows.Forms.Label label1;
        private BravoVo.UserControls.function.pageBorder pageBorder1;
        private BravoVo.UserControls.FullBoardNum fullKeyBoard1;
    }
}
