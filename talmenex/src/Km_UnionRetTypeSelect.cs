/*
 * Lets the user pick one of two operation types. OK runs FunOk, which copies the combo box text
 * into Returns and then calls the base FunOk; Cancel runs FunCan, which empties Returns first.
 * When shown, the form calls SetMouseClick 10 px right of and 20 px below its top-left corner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace talmenex
{
    public class Km_UnionRetTypeSelect : Km_UnionBaseForm
    {
        private IContainer components = null;
        private Label lbl_select;
        private ComboBox cbx_select;
        private Button btn_ok;
        private Button btn_cancel;

        public Km_UnionRetTypeSelect()
        {
            InitializeComponent();
            SetForeform(this.Handle);
            this.Activate();
        }

        public string Returns { get; set; }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            FunOk();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            FunCan();
        }

        public override void FunOk()
        {
            // The combo box keeps the default editable style, so Returns may hold untrimmed typed
            // text outside the list, or "" when nothing is chosen.
            Returns = this.cbx_select.Text;
            base.FunOk();
        }

        public override void FunCan()
        {
            Returns = "";
            base.FunCan();
        }

        private void Km_RetTypeSelect_Load(object sender, EventArgs e)
        {
        }

        private void Km_UnionRetTypeSelect_Shown(object sender, EventArgs e)
        {
            SetMouseClick(Location.X + 10, Location.Y + 20);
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
            this.lbl_select = new Label();
            this.cbx_select = new ComboBox();
            this.btn_ok = new Button();
            this.btn_cancel = new Button();
            this.SuspendLayout();
            // 
            // lbl_select
            // 
            this.lbl_select.AutoSize = true;
            this.lbl_select.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lbl_select.Location = new Point(83, 63);
            this.lbl_select.Name = "lbl_select";
            this.lbl_select.Size = new Size(110, 20);
            this.lbl_select.TabIndex = 0;
            this.lbl_select.Text = "请选择操作类型:";
            // 
            // cbx_select
            // 
            this.cbx_select.FormattingEnabled = true;
            this.cbx_select.Items.AddRange(new object[] {
            "退货",
            "撤消交易"});
            this.cbx_select.Location = new Point(85, 92);
            this.cbx_select.Name = "cbx_select";
            this.cbx_select.Size = new Size(194, 20);
            this.cbx_select.TabIndex = 1;
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new Point(85, 172);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new Size(84, 33);
            this.btn_ok.TabIndex = 2;
            this.btn_ok.Text = "确定";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new Point(195, 172);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new Size(84, 33);
            this.btn_cancel.TabIndex = 3;
            this.btn_cancel.Text = "取消";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new EventHandler(this.btn_cancel_Click);
            // 
            // Km_UnionRetTypeSelect
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(351, 227);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.cbx_select);
            this.Controls.Add(this.lbl_select);
            this.Name = "Km_UnionRetTypeSelect";
            this.Text = "银联操作类型";
            this.Load += new EventHandler(this.Km_RetTypeSelect_Load);
            this.Shown += new EventHandler(this.Km_UnionRetTypeSelect_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
