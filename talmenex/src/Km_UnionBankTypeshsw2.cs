/*
 * A card-type picker on Km_UnionBaseForm. The constructor lays out a read-only drop-down with four
 * fixed choices and passes the form's handle to SetForeform. When shown, the form calls
 * SetMouseClick 10 px right of and 20 px below its top-left corner. The OK button goes through
 * FunOk, which stores the choice in Returns and then hands over to the base FunOk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace talmenex
{
    public class Km_UnionBankTypeshsw2 : Km_UnionBaseForm
    {
        private IContainer components = null;
        private Label label1;
        private ComboBox cbx_select;
        private Button button1;

        public Km_UnionBankTypeshsw2()
        {
            InitializeComponent();

            SetForeform(this.Handle);
            this.Activate();
        }

        public string Returns { get; set; }

        private void button1_Click(object sender, EventArgs e)
        {
            FunOk();
        }

        public override void FunOk()
        {
            // With the DropDownList style, Text is either empty or one of the listed items, so
            // this check only separates a real choice from no choice, which gives "".
            if (this.cbx_select.Text.Trim() != "")
            {
                Returns = this.cbx_select.Text;
            }
            else
            {
                Returns = "";
            }
            base.FunOk();
        }

        private void Km_UnionBankTypeshsw2_Shown(object sender, EventArgs e)
        {
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);
        }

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
            this.label1 = new Label();
            this.cbx_select = new ComboBox();
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(40, 67);
            this.label1.Name = "label1";
            this.label1.Size = new Size(121, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "请选择银联卡类型";
            // 
            // cbx_select
            // 
            this.cbx_select.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbx_select.Font = new Font("宋体", 12F);
            this.cbx_select.FormattingEnabled = true;
            this.cbx_select.Items.AddRange(new object[] {
            "银行卡",
            "会员卡",
            "金利卡",
            "银商预付卡"});
            this.cbx_select.Location = new Point(167, 67);
            this.cbx_select.Name = "cbx_select";
            this.cbx_select.Size = new Size(156, 24);
            this.cbx_select.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Font = new Font("宋体", 12F);
            this.button1.Location = new Point(213, 134);
            this.button1.Name = "button1";
            this.button1.Size = new Size(110, 37);
            this.button1.TabIndex = 2;
            this.button1.Text = "确  定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // Km_UnionBankTypeshsw2
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(378, 207);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cbx_select);
            this.Controls.Add(this.label1);
            this.Name = "Km_UnionBankTypeshsw2";
            this.Text = "银联卡类型";
            this.Shown += new EventHandler(this.Km_UnionBankTypeshsw2_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
