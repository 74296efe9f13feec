using System.ComponentModel;
using System.Windows.Forms;

namespace BravoVo.UserControls.UserControlPay
{
    partial class AuthShowMoney
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.baseNum4 = new BravoVo.Common.BaseNum();
            this.baseNum3 = new BravoVo.Common.BaseNum();
            this.baseNum2 = new BravoVo.Common.BaseNum();
            this.baseNum1 = new BravoVo.Common.BaseNum();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Controls.Add(this.baseNum4, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.baseNum3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.baseNum2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.baseNum1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 67F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(325, 67);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // baseNum4
            // 
            this.baseNum4.BackColor = System.Drawing.Color.FromArgb (((int) (((byte) (207)))), ((int) (((byte) (214)))), ((int) (((byte) (226)))));
            this.baseNum4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.baseNum4.Key = "NumPad2,NumPad0";
            this.baseNum4.KeyName = "20";
            this.baseNum4.Location = new System.Drawing.Point(246, 3);
            this.baseNum4.Name = "baseNum4";
            this.baseNum4.Size = new System.Drawing.Size(76, 61);
            this.baseNum4.TabIndex = 3;
            // 
            // baseNum3
            // 
            this.baseNum3.BackColor = System.Drawing.Color.FromArgb (((int) (((byte) (207)))), ((int) (((byte) (214)))), ((int) (((byte) (226)))));
            this.baseNum3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.baseNum3.Key = "NumPad1,NumPad5";
            this.baseNum3.KeyName = "15";
            this.baseNum3.Location = new System.Drawing.Point(165, 3);
            this.baseNum3.Name = "baseNum3";
            this.baseNum3.Size = new System.Drawing.Size(75, 61);
            this.baseNum3.TabIndex = 2;
            // 
            // baseNum2
            // 
            this.baseNum2.BackColor = System.Drawing.Color.FromArgb (((int) (((byte) (207)))), ((int) (((byte) (214)))), ((int) (((byte) (226)))));
            this.baseNum2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.baseNum2.Key = "NumPad1,NumPad0";
            this.baseNum2.KeyName = "10";
            this.baseNum2.Location = new System.Drawing.Point(84, 3);
            this.baseNum2.Name = "baseNum2";
            this.baseNum2.Size = new System.Drawing.Size(75, 61);
            this.baseNum2.TabIndex = 1;
            // 
            // baseNum1
            // 
            this.baseNum1.BackColor = System.Drawing.Color.FromArgb (((int) (((byte) (207)))), ((int) (((byte) (214)))), ((int) (((byte) (226)))));
            this.baseNum1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.baseNum1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.baseNum1.Key = "NumPad5";
            this.baseNum1.KeyName = "5";
            this.baseNum1.Location = new System.Drawing.Point(3, 3);
            this.baseNum1.Name = "baseNum1";
            this.baseNum1.Size = new System.Drawing.Size(75, 61);
            this.baseNum1.TabIndex = 0;
            // 
            // AuthShowMoney
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AuthShowMoney";
            this.Size = new System.Drawing.Size(325, 67);
            this.Load += new System.EventHandler(this.AuthShowMoney_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BravoVo.Common.BaseNum baseNum2;
        private BravoVo.Common.BaseNum baseNum3;
        private BravoVo.Common.BaseNum baseNum4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private BravoVo.Common.BaseNum baseNum1;
    }
}
