using System.ComponentModel;
using System.Windows.Forms;

namespace BravoVo.UserControls.RetailPos
{
    public partial class footer
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            tableLayoutPanel13 = new TableLayoutPanel();
            panel1 = new Panel();
            labWeights = new Label();
            labPrint = new Label();
            SellWay = new Label();
            label23 = new Label();
            labKeyStr = new Label();
            label21 = new Label();
            panel2 = new Panel();
            timer1 = new Timer(components);
            tableLayoutPanel13.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel13
            // 
            tableLayoutPanel13.BackColor = System.Drawing.Color.FromArgb( 90, 90, 90 );
            tableLayoutPanel13.ColumnCount = 3;
            tableLayoutPanel13.ColumnStyles.Add(new ColumnStyle( SizeType.Absolute, 400F));
            tableLayoutPanel13.ColumnStyles.Add(new ColumnStyle( SizeType.Percent, 100F));
            tableLayoutPanel13.ColumnStyles.Add(new ColumnStyle( SizeType.Absolute, 400F));
            tableLayoutPanel13.Controls.Add(panel1, 0, 0);
            tableLayoutPanel13.Controls.Add(panel2, 1, 0);
            tableLayoutPanel13.Dock = DockStyle.Fill;
            tableLayoutPanel13.Location = new System.Drawing.Point( 0, 0 );
            tableLayoutPanel13.Margin = new Padding( 0 );
            tableLayoutPanel13.Name = "tableLayoutPanel13";
            tableLayoutPanel13.RowCount = 1;
            tableLayoutPanel13.RowStyles.Add(new RowStyle( SizeType.Percent, 100F));
            tableLayoutPanel13.Size = new System.Drawing.Size( 916, 20 );
            tableLayoutPanel13.TabIndex = 3;
            // 
            // panel1
            // 
            panel1.Controls.Add(labWeights);
            panel1.Controls.Add(labPrint);
            panel1.Controls.Add(SellWay);
            panel1.Controls.Add(label23);
            panel1.Controls.Add(labKeyStr);
            panel1.Controls.Add(label21);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new System.Drawing.Point( 0, 0 );
            panel1.Margin = new Padding( 0 );
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size( 400, 20 );
            panel1.TabIndex = 3;
            // 
            // labWeights
            // 
            labWeights.AutoSize = true;
            labWeights.ForeColor = System.Drawing.Color.White;
            labWeights.Location = new System.Drawing.Point( 277, 4 );
            labWeights.Margin = new Padding( 0 );
            labWeights.Name = "labWeights";
            labWeights.Size = new System.Drawing.Size( 41, 12 );
            labWeights.TabIndex = 5;
            labWeights.Text = "不连称";
            // 
            // labPrint
            // 
            labPrint.AutoSize = true;
            labPrint.ForeColor = System.Drawing.Color.White;
            labPrint.Location = new System.Drawing.Point( 230, 4 );
            labPrint.Margin = new Padding( 0 );
            labPrint.Name = "labPrint";
            labPrint.Size = new System.Drawing.Size( 29, 12 );
            labPrint.TabIndex = 5;
            labPrint.Text = "打印";
            // 
            // SellWay
            // 
            SellWay.AutoSize = true;
            SellWay.ForeColor = System.Drawing.Color.White;
            SellWay.Location = new System.Drawing.Point( 181, 4 );
            SellWay.Margin = new Padding( 0 );
            SellWay.Name = "SellWay";
            SellWay.Size = new System.Drawing.Size( 29, 12 );
            SellWay.TabIndex = 3;
            SellWay.Text = "销售";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.ForeColor = System.Drawing.Color.White;
            label23.Location = new System.Drawing.Point( 144, 4 );
            label23.Margin = new Padding( 0 );
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size( 35, 12 );
            label23.TabIndex = 2;
            label23.Text = "状态:";
            // 
            // labKeyStr
            // 
            labKeyStr.AutoSize = true;
            labKeyStr.ForeColor = System.Drawing.Color.White;
            labKeyStr.Location = new System.Drawing.Point( 76, 4 );
            labKeyStr.Margin = new Padding( 0 );
            labKeyStr.Name = "labKeyStr";
            labKeyStr.Size = new System.Drawing.Size( 29, 12 );
            labKeyStr.TabIndex = 1;
            labKeyStr.Text = "启用";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.ForeColor = System.Drawing.Color.White;
            label21.Location = new System.Drawing.Point( 17, 4 );
            label21.Margin = new Padding( 0 );
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size( 59, 12 );
            label21.TabIndex = 0;
            label21.Text = "快捷键F3:";
            label21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel2
            // 
            panel2.BackColor = System.Drawing.Color.Transparent;
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new System.Drawing.Point( 400, 0 );
            panel2.Margin = new Padding( 0 );
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size( 116, 20 );
            panel2.TabIndex = 5;
            // 
            // timer1
            // 
            timer1.Interval = 800;
            timer1.Tick += timer1_Tick;
            // 
            // footer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel13);
            Margin = new Padding( 0 );
            Name = "footer";
            Size = new System.Drawing.Size( 916, 20 );
            Load += footer_Load;
            tableLayoutPanel13.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
        private TableLayoutPanel tableLayoutPanel13;
        private Timer timer1;
        private Panel panel1;
        private Label labPrint;
        private Label SellWay;
        private Label label23;
        private Label labKeyStr;
        private Label label21;
        private Panel panel2;
        private Label labWeights;
    }
}
