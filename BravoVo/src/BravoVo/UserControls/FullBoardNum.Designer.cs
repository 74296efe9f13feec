namespace BravoVo.UserControls
{
    partial class FullBoardNum
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tabBoardLetter = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            this.enterCon30 = new BravoVo.UserControls.enterCon();
            this.enterCon29 = new BravoVo.UserControls.enterCon();
            this.enterCon28 = new BravoVo.UserControls.enterCon();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.enterCon10 = new BravoVo.UserControls.enterCon();
            this.enterCon9 = new BravoVo.UserControls.enterCon();
            this.enterCon8 = new BravoVo.UserControls.enterCon();
            this.enterCon7 = new BravoVo.UserControls.enterCon();
            this.enterCon6 = new BravoVo.UserControls.enterCon();
            this.enterCon5 = new BravoVo.UserControls.enterCon();
            this.enterCon4 = new BravoVo.UserControls.enterCon();
            this.enterCon3 = new BravoVo.UserControls.enterCon();
            this.enterCon2 = new BravoVo.UserControls.enterCon();
            this.enterCon1 = new BravoVo.UserControls.enterCon();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.enterCon21 = new BravoVo.UserControls.enterCon();
            this.enterCon19 = new BravoVo.UserControls.enterCon();
            this.enterCon18 = new BravoVo.UserControls.enterCon();
            this.enterCon17 = new BravoVo.UserControls.enterCon();
            this.enterCon16 = new BravoVo.UserControls.enterCon();
            this.enterCon15 = new BravoVo.UserControls.enterCon();
            this.enterCon14 = new BravoVo.UserControls.enterCon();
            this.enterCon13 = new BravoVo.UserControls.enterCon();
            this.enterCon12 = new BravoVo.UserControls.enterCon();
            this.enterCon11 = new BravoVo.UserControls.enterCon();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.enterCon27 = new BravoVo.UserControls.enterCon();
            this.enterCon26 = new BravoVo.UserControls.enterCon();
            this.enterCon25 = new BravoVo.UserControls.enterCon();
            this.enterCon24 = new BravoVo.UserControls.enterCon();
            this.enterCon22 = new BravoVo.UserControls.enterCon();
            this.enterCon20 = new BravoVo.UserControls.enterCon();
            this.enterCon23 = new BravoVo.UserControls.enterCon();
            this.enterCon46 = new BravoVo.UserControls.enterCon();
            this.tabBoardNum = new System.Windows.Forms.TableLayoutPanel();
            this.enterCon45 = new BravoVo.UserControls.enterCon();
            this.enterCon31 = new BravoVo.UserControls.enterCon();
            this.enterCon36 = new BravoVo.UserControls.enterCon();
            this.enterCon37 = new BravoVo.UserControls.enterCon();
            this.enterCon38 = new BravoVo.UserControls.enterCon();
            this.enterCon39 = new BravoVo.UserControls.enterCon();
            this.enterCon40 = new BravoVo.UserControls.enterCon();
            this.enterCon41 = new BravoVo.UserControls.enterCon();
            this.enterCon42 = new BravoVo.UserControls.enterCon();
            this.enterCon43 = new BravoVo.UserControls.enterCon();
            this.enterCon44 = new BravoVo.UserControls.enterCon();
            this.enterCon47 = new BravoVo.UserControls.enterCon();
            this.tabBoardNumManage = new System.Windows.Forms.TableLayoutPanel();
            this.enterCon35 = new BravoVo.UserControls.enterCon();
            this.enterCon34 = new BravoVo.UserControls.enterCon();
            this.enterCon33 = new BravoVo.UserControls.enterCon();
            this.enterCon32 = new BravoVo.UserControls.enterCon();
            this.flowLayoutPanel1.SuspendLayout();
            this.tabBoardLetter.SuspendLayout();
            this.tableLayoutPanel10.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tabBoardNum.SuspendLayout();
            this.tabBoardNumManage.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.tabBoardLetter);
            this.flowLayoutPanel1.Controls.Add(this.tabBoardNum);
            this.flowLayoutPanel1.Controls.Add(this.tabBoardNumManage);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(754, 205);
            this.flowLayoutPanel1.TabIndex = 8;
            // 
            // tabBoardLetter
            // 
            this.tabBoardLetter.ColumnCount = 1;
            this.tabBoardLetter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabBoardLetter.Controls.Add(this.tableLayoutPanel10, 0, 3);
            this.tabBoardLetter.Controls.Add(this.tableLayoutPanel7, 0, 0);
            this.tabBoardLetter.Controls.Add(this.tableLayoutPanel8, 0, 1);
            this.tabBoardLetter.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tabBoardLetter.Location = new System.Drawing.Point(0, 0);
            this.tabBoardLetter.Margin = new System.Windows.Forms.Padding(0);
            this.tabBoardLetter.Name = "tabBoardLetter";
            this.tabBoardLetter.RowCount = 4;
            this.tabBoardLetter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardLetter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardLetter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardLetter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardLetter.Size = new System.Drawing.Size(500, 200);
            this.tabBoardLetter.TabIndex = 5;
            // 
            // tableLayoutPanel10
            // 
            this.tableLayoutPanel10.ColumnCount = 3;
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19.52191F));
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 61.49194F));
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19.15322F));
            this.tableLayoutPanel10.Controls.Add(this.enterCon30, 2, 0);
            this.tableLayoutPanel10.Controls.Add(this.enterCon29, 1, 0);
            this.tableLayoutPanel10.Controls.Add(this.enterCon28, 0, 0);
            this.tableLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel10.Location = new System.Drawing.Point(0, 150);
            this.tableLayoutPanel10.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel10.Name = "tableLayoutPanel10";
            this.tableLayoutPanel10.RowCount = 1;
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel10.Size = new System.Drawing.Size(500, 50);
            this.tableLayoutPanel10.TabIndex = 11;
            // 
            // enterCon30
            // 
            this.enterCon30.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(185)))), ((int)(((byte)(201)))));
            this.enterCon30.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon30.defaultBackImage = null;
            this.enterCon30.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon30.labColor = System.Drawing.Color.Black;
            this.enterCon30.labFont = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon30.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon30.labStrText = "关闭";
            this.enterCon30.Location = new System.Drawing.Point(406, 3);
            this.enterCon30.Name = "enterCon30";
            this.enterCon30.Size = new System.Drawing.Size(91, 44);
            this.enterCon30.TabIndex = 21;
            this.enterCon30.Click += new System.EventHandler(this.eleclose_Click);
            // 
            // enterCon29
            // 
            this.enterCon29.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.enterCon29.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon29.defaultBackImage = null;
            this.enterCon29.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon29.labColor = System.Drawing.Color.White;
            this.enterCon29.labFont = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon29.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon29.labStrText = "确 定";
            this.enterCon29.Location = new System.Drawing.Point(100, 3);
            this.enterCon29.Name = "enterCon29";
            this.enterCon29.Size = new System.Drawing.Size(300, 44);
            this.enterCon29.TabIndex = 20;
            this.enterCon29.Click += new System.EventHandler(this.eleenter_Click);
            // 
            // enterCon28
            // 
            this.enterCon28.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(185)))), ((int)(((byte)(201)))));
            this.enterCon28.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon28.defaultBackImage = null;
            this.enterCon28.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon28.labColor = System.Drawing.Color.Black;
            this.enterCon28.labFont = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon28.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon28.labStrText = "123";
            this.enterCon28.Location = new System.Drawing.Point(3, 3);
            this.enterCon28.Name = "enterCon28";
            this.enterCon28.Size = new System.Drawing.Size(91, 44);
            this.enterCon28.TabIndex = 19;
            this.enterCon28.Click += new System.EventHandler(this.toNumKey_Click);
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 10;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel7.Controls.Add(this.enterCon10, 9, 0);
            this.tableLayoutPanel7.Controls.Add(this.enterCon9, 8, 0);
            this.tableLayoutPanel7.Controls.Add(this.enterCon8, 7, 0);
            this.tableLayoutPanel7.Controls.Add(this.enterCon7, 6, 0);
            this.tableLayoutPanel7.Controls.Add(this.enterCon6, 5, 0);
            this.tableLayoutPanel7.Controls.Add(this.enterCon5, 4, 0);
            this.tableLayoutPanel7.Controls.Add(this.enterCon4, 3, 0);
            this.tableLayoutPanel7.Controls.Add(this.enterCon3, 2, 0);
            this.tableLayoutPanel7.Controls.Add(this.enterCon2, 1, 0);
            this.tableLayoutPanel7.Controls.Add(this.enterCon1, 0, 0);
            this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel7.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 1;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(500, 50);
            this.tableLayoutPanel7.TabIndex = 8;
            // 
            // enterCon10
            // 
            this.enterCon10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon10.defaultBackImage = null;
            this.enterCon10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon10.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon10.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon10.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon10.labStrText = "P";
            this.enterCon10.Tag = "P";
            this.enterCon10.Location = new System.Drawing.Point(453, 3);
            this.enterCon10.Name = "enterCon10";
            this.enterCon10.Size = new System.Drawing.Size(44, 44);
            this.enterCon10.TabIndex = 18;
            this.enterCon10.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon9
            // 
            this.enterCon9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon9.defaultBackImage = null;
            this.enterCon9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon9.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon9.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon9.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon9.labStrText = "O";
            this.enterCon9.Tag = "O";
            this.enterCon9.Location = new System.Drawing.Point(403, 3);
            this.enterCon9.Name = "enterCon9";
            this.enterCon9.Size = new System.Drawing.Size(44, 44);
            this.enterCon9.TabIndex = 17;
            this.enterCon9.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon8
            // 
            this.enterCon8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon8.defaultBackImage = null;
            this.enterCon8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon8.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon8.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon8.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon8.labStrText = "I";
            this.enterCon8.Tag = "I";
            this.enterCon8.Location = new System.Drawing.Point(353, 3);
            this.enterCon8.Name = "enterCon8";
            this.enterCon8.Size = new System.Drawing.Size(44, 44);
            this.enterCon8.TabIndex = 16;
            this.enterCon8.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon7
            // 
            this.enterCon7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon7.defaultBackImage = null;
            this.enterCon7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon7.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon7.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon7.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon7.labStrText = "U";
            this.enterCon7.Tag = "U";
            this.enterCon7.Location = new System.Drawing.Point(303, 3);
            this.enterCon7.Name = "enterCon7";
            this.enterCon7.Size = new System.Drawing.Size(44, 44);
            this.enterCon7.TabIndex = 15;
            this.enterCon7.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon6
            // 
            this.enterCon6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon6.defaultBackImage = null;
            this.enterCon6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon6.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon6.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon6.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon6.labStrText = "Y";
            this.enterCon6.Tag = "Y";
            this.enterCon6.Location = new System.Drawing.Point(253, 3);
            this.enterCon6.Name = "enterCon6";
            this.enterCon6.Size = new System.Drawing.Size(44, 44);
            this.enterCon6.TabIndex = 14;
            this.enterCon6.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon5
            // 
            this.enterCon5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon5.defaultBackImage = null;
            this.enterCon5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon5.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon5.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon5.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon5.labStrText = "T";
            this.enterCon5.Tag = "T";
            this.enterCon5.Location = new System.Drawing.Point(203, 3);
            this.enterCon5.Name = "enterCon5";
            this.enterCon5.Size = new System.Drawing.Size(44, 44);
            this.enterCon5.TabIndex = 13;
            this.enterCon5.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon4
            // 
            this.enterCon4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon4.defaultBackImage = null;
            this.enterCon4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon4.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon4.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon4.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon4.labStrText = "R";
            this.enterCon4.Tag = "R";
            this.enterCon4.Location = new System.Drawing.Point(153, 3);
            this.enterCon4.Name = "enterCon4";
            this.enterCon4.Size = new System.Drawing.Size(44, 44);
            this.enterCon4.TabIndex = 12;
            this.enterCon4.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon3
            // 
            this.enterCon3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon3.defaultBackImage = null;
            this.enterCon3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon3.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon3.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon3.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon3.labStrText = "E";
            this.enterCon3.Tag = "E";
            this.enterCon3.Location = new System.Drawing.Point(103, 3);
            this.enterCon3.Name = "enterCon3";
            this.enterCon3.Size = new System.Drawing.Size(44, 44);
            this.enterCon3.TabIndex = 11;
            this.enterCon3.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon2
            // 
            this.enterCon2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon2.defaultBackImage = null;
            this.enterCon2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon2.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon2.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon2.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon2.labStrText = "W";
            this.enterCon2.Tag = "W";
            this.enterCon2.Location = new System.Drawing.Point(53, 3);
            this.enterCon2.Name = "enterCon2";
            this.enterCon2.Size = new System.Drawing.Size(44, 44);
            this.enterCon2.TabIndex = 10;
            this.enterCon2.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon1
            // 
            this.enterCon1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon1.defaultBackImage = null;
            this.enterCon1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon1.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon1.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon1.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon1.labStrText = "Q";
            this.enterCon1.Tag = "Q";
            this.enterCon1.Location = new System.Drawing.Point(3, 3);
            this.enterCon1.Name = "enterCon1";
            this.enterCon1.Size = new System.Drawing.Size(44, 44);
            this.enterCon1.TabIndex = 9;
            this.enterCon1.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // tableLayoutPanel8
            // 
            this.tableLayoutPanel8.ColumnCount = 11;
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 1.189514F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.881048F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.881048F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.881048F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.881048F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.881048F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.881048F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.881048F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.881048F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.881048F));
            this.tableLayoutPanel8.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.881048F));
            this.tableLayoutPanel8.Controls.Add(this.enterCon21, 10, 0);
            this.tableLayoutPanel8.Controls.Add(this.enterCon19, 9, 0);
            this.tableLayoutPanel8.Controls.Add(this.enterCon18, 8, 0);
            this.tableLayoutPanel8.Controls.Add(this.enterCon17, 7, 0);
            this.tableLayoutPanel8.Controls.Add(this.enterCon16, 6, 0);
            this.tableLayoutPanel8.Controls.Add(this.enterCon15, 5, 0);
            this.tableLayoutPanel8.Controls.Add(this.enterCon14, 4, 0);
            this.tableLayoutPanel8.Controls.Add(this.enterCon13, 3, 0);
            this.tableLayoutPanel8.Controls.Add(this.enterCon12, 2, 0);
            this.tableLayoutPanel8.Controls.Add(this.enterCon11, 1, 0);
            this.tableLayoutPanel8.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel8.Location = new System.Drawing.Point(0, 50);
            this.tableLayoutPanel8.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            this.tableLayoutPanel8.RowCount = 1;
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel8.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel8.Size = new System.Drawing.Size(500, 50);
            this.tableLayoutPanel8.TabIndex = 9;
            // 
            // enterCon21
            // 
            this.enterCon21.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(185)))), ((int)(((byte)(201)))));
            this.enterCon21.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon21.defaultBackImage = null;
            this.enterCon21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon21.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon21.labFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon21.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon21.labStrText = "清除";
            this.enterCon21.Location = new System.Drawing.Point(449, 3);
            this.enterCon21.Name = "enterCon21";
            this.enterCon21.Size = new System.Drawing.Size(48, 44);
            this.enterCon21.TabIndex = 18;
            this.enterCon21.Click += new System.EventHandler(this.clear_Click);
            // 
            // enterCon19
            // 
            this.enterCon19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon19.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon19.defaultBackImage = null;
            this.enterCon19.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon19.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon19.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon19.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon19.labStrText = "L";
            this.enterCon19.Tag = "L";
            this.enterCon19.Location = new System.Drawing.Point(400, 3);
            this.enterCon19.Name = "enterCon19";
            this.enterCon19.Size = new System.Drawing.Size(43, 44);
            this.enterCon19.TabIndex = 18;
            this.enterCon19.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon18
            // 
            this.enterCon18.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon18.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon18.defaultBackImage = null;
            this.enterCon18.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon18.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon18.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon18.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon18.labStrText = "K";
            this.enterCon18.Tag = "K";
            this.enterCon18.Location = new System.Drawing.Point(351, 3);
            this.enterCon18.Name = "enterCon18";
            this.enterCon18.Size = new System.Drawing.Size(43, 44);
            this.enterCon18.TabIndex = 17;
            this.enterCon18.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon17
            // 
            this.enterCon17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon17.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon17.defaultBackImage = null;
            this.enterCon17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon17.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon17.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon17.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon17.labStrText = "J";
            this.enterCon17.Tag = "J";
            this.enterCon17.Location = new System.Drawing.Point(302, 3);
            this.enterCon17.Name = "enterCon17";
            this.enterCon17.Size = new System.Drawing.Size(43, 44);
            this.enterCon17.TabIndex = 16;
            this.enterCon17.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon16
            // 
            this.enterCon16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon16.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon16.defaultBackImage = null;
            this.enterCon16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon16.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon16.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon16.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon16.labStrText = "H";
            this.enterCon16.Tag = "H";
            this.enterCon16.Location = new System.Drawing.Point(253, 3);
            this.enterCon16.Name = "enterCon16";
            this.enterCon16.Size = new System.Drawing.Size(43, 44);
            this.enterCon16.TabIndex = 15;
            this.enterCon16.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon15
            // 
            this.enterCon15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon15.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon15.defaultBackImage = null;
            this.enterCon15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon15.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon15.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon15.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon15.labStrText = "G";
            this.enterCon15.Tag = "G";
            this.enterCon15.Location = new System.Drawing.Point(204, 3);
            this.enterCon15.Name = "enterCon15";
            this.enterCon15.Size = new System.Drawing.Size(43, 44);
            this.enterCon15.TabIndex = 14;
            this.enterCon15.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon14
            // 
            this.enterCon14.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon14.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon14.defaultBackImage = null;
            this.enterCon14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon14.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon14.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon14.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon14.labStrText = "F";
            this.enterCon14.Tag = "F";
            this.enterCon14.Location = new System.Drawing.Point(155, 3);
            this.enterCon14.Name = "enterCon14";
            this.enterCon14.Size = new System.Drawing.Size(43, 44);
            this.enterCon14.TabIndex = 13;
            this.enterCon14.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon13
            // 
            this.enterCon13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon13.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon13.defaultBackImage = null;
            this.enterCon13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon13.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon13.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon13.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon13.labStrText = "D";
            this.enterCon13.Tag = "D";
            this.enterCon13.Location = new System.Drawing.Point(106, 3);
            this.enterCon13.Name = "enterCon13";
            this.enterCon13.Size = new System.Drawing.Size(43, 44);
            this.enterCon13.TabIndex = 12;
            this.enterCon13.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon12
            // 
            this.enterCon12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon12.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon12.defaultBackImage = null;
            this.enterCon12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon12.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon12.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon12.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon12.labStrText = "S";
            this.enterCon12.Tag = "S";
            this.enterCon12.Location = new System.Drawing.Point(57, 3);
            this.enterCon12.Name = "enterCon12";
            this.enterCon12.Size = new System.Drawing.Size(43, 44);
            this.enterCon12.TabIndex = 11;
            this.enterCon12.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon11
            // 
            this.enterCon11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon11.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon11.defaultBackImage = null;
            this.enterCon11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon11.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon11.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon11.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon11.labStrText = "A";
            this.enterCon11.Tag = "A";
            this.enterCon11.Location = new System.Drawing.Point(8, 3);
            this.enterCon11.Name = "enterCon11";
            this.enterCon11.Size = new System.Drawing.Size(43, 44);
            this.enterCon11.TabIndex = 10;
            this.enterCon11.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1, 36);
            this.panel2.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 11;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.82589F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.82589F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.82589F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.82589F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.82589F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.82589F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.82589F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.82589F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.464285F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.928571F));
            this.tableLayoutPanel2.Controls.Add(this.enterCon27, 7, 0);
            this.tableLayoutPanel2.Controls.Add(this.enterCon26, 6, 0);
            this.tableLayoutPanel2.Controls.Add(this.enterCon25, 5, 0);
            this.tableLayoutPanel2.Controls.Add(this.enterCon24, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.enterCon22, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.enterCon20, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.enterCon23, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.enterCon46, 9, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 100);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(500, 50);
            this.tableLayoutPanel2.TabIndex = 12;
            // 
            // enterCon27
            // 
            this.enterCon27.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon27.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon27.defaultBackImage = null;
            this.enterCon27.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon27.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon27.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon27.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon27.labStrText = "M";
            this.enterCon27.Tag = "M";
            this.enterCon27.Location = new System.Drawing.Point(332, 3);
            this.enterCon27.Name = "enterCon27";
            this.enterCon27.Size = new System.Drawing.Size(41, 44);
            this.enterCon27.TabIndex = 17;
            this.enterCon27.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon26
            // 
            this.enterCon26.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon26.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon26.defaultBackImage = null;
            this.enterCon26.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon26.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon26.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon26.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon26.labStrText = "N";
            this.enterCon26.Tag = "N";
            this.enterCon26.Location = new System.Drawing.Point(285, 3);
            this.enterCon26.Name = "enterCon26";
            this.enterCon26.Size = new System.Drawing.Size(41, 44);
            this.enterCon26.TabIndex = 16;
            this.enterCon26.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon25
            // 
            this.enterCon25.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon25.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon25.defaultBackImage = null;
            this.enterCon25.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon25.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon25.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon25.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon25.labStrText = "B";
            this.enterCon25.Tag = "B";
            this.enterCon25.Location = new System.Drawing.Point(238, 3);
            this.enterCon25.Name = "enterCon25";
            this.enterCon25.Size = new System.Drawing.Size(41, 44);
            this.enterCon25.TabIndex = 15;
            this.enterCon25.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon24
            // 
            this.enterCon24.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon24.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon24.defaultBackImage = null;
            this.enterCon24.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon24.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon24.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon24.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon24.labStrText = "V";
            this.enterCon24.Tag = "V";
            this.enterCon24.Location = new System.Drawing.Point(191, 3);
            this.enterCon24.Name = "enterCon24";
            this.enterCon24.Size = new System.Drawing.Size(41, 44);
            this.enterCon24.TabIndex = 14;
            this.enterCon24.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon22
            // 
            this.enterCon22.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon22.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon22.defaultBackImage = null;
            this.enterCon22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon22.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon22.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon22.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon22.labStrText = "X";
            this.enterCon22.Tag = "X";
            this.enterCon22.Location = new System.Drawing.Point(97, 3);
            this.enterCon22.Name = "enterCon22";
            this.enterCon22.Size = new System.Drawing.Size(41, 44);
            this.enterCon22.TabIndex = 12;
            this.enterCon22.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon20
            // 
            this.enterCon20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon20.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon20.defaultBackImage = null;
            this.enterCon20.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon20.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon20.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon20.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon20.labStrText = "Z";
            this.enterCon20.Tag = "Z";
            this.enterCon20.Location = new System.Drawing.Point(50, 3);
            this.enterCon20.Name = "enterCon20";
            this.enterCon20.Size = new System.Drawing.Size(41, 44);
            this.enterCon20.TabIndex = 10;
            this.enterCon20.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon23
            // 
            this.enterCon23.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon23.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon23.defaultBackImage = null;
            this.enterCon23.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon23.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon23.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon23.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon23.labStrText = "C";
            this.enterCon23.Tag = "C";
            this.enterCon23.Location = new System.Drawing.Point(144, 3);
            this.enterCon23.Name = "enterCon23";
            this.enterCon23.Size = new System.Drawing.Size(41, 44);
            this.enterCon23.TabIndex = 13;
            this.enterCon23.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon46
            // 
            this.enterCon46.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(185)))), ((int)(((byte)(201)))));
            this.enterCon46.BackgroundImage = global::BravoVo.Properties.Resources.btn_delete;
            this.enterCon46.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.enterCon46.defaultBackImage = global::BravoVo.Properties.Resources.btn_delete;
            this.enterCon46.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon46.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon46.labFont = new System.Drawing.Font("微软雅黑", 15.75F);
            this.enterCon46.labImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.enterCon46.labStrText = "";
            this.enterCon46.Location = new System.Drawing.Point(398, 3);
            this.enterCon46.Name = "enterCon46";
            this.enterCon46.Size = new System.Drawing.Size(54, 44);
            this.enterCon46.TabIndex = 18;
            this.enterCon46.MouseUp += new System.Windows.Forms.MouseEventHandler(this.elebackspace_Click);
            // 
            // tabBoardNum
            // 
            this.tabBoardNum.ColumnCount = 3;
            this.tabBoardNum.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tabBoardNum.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tabBoardNum.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tabBoardNum.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tabBoardNum.Controls.Add(this.enterCon45, 2, 3);
            this.tabBoardNum.Controls.Add(this.enterCon31, 0, 3);
            this.tabBoardNum.Controls.Add(this.enterCon36, 0, 0);
            this.tabBoardNum.Controls.Add(this.enterCon37, 1, 0);
            this.tabBoardNum.Controls.Add(this.enterCon38, 2, 0);
            this.tabBoardNum.Controls.Add(this.enterCon39, 0, 1);
            this.tabBoardNum.Controls.Add(this.enterCon40, 1, 1);
            this.tabBoardNum.Controls.Add(this.enterCon41, 2, 1);
            this.tabBoardNum.Controls.Add(this.enterCon42, 1, 2);
            this.tabBoardNum.Controls.Add(this.enterCon43, 0, 2);
            this.tabBoardNum.Controls.Add(this.enterCon44, 2, 2);
            this.tabBoardNum.Controls.Add(this.enterCon47, 1, 3);
            this.tabBoardNum.Location = new System.Drawing.Point(500, 0);
            this.tabBoardNum.Margin = new System.Windows.Forms.Padding(0);
            this.tabBoardNum.Name = "tabBoardNum";
            this.tabBoardNum.RowCount = 4;
            this.tabBoardNum.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardNum.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardNum.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardNum.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardNum.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tabBoardNum.Size = new System.Drawing.Size(150, 200);
            this.tabBoardNum.TabIndex = 6;
            // 
            // enterCon45
            // 
            this.enterCon45.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon45.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon45.defaultBackImage = null;
            this.enterCon45.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon45.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon45.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon45.labStrText = "0";
            this.enterCon45.Tag = "0";
            this.enterCon45.Location = new System.Drawing.Point(103, 153);
            this.enterCon45.Name = "enterCon45";
            this.enterCon45.Size = new System.Drawing.Size(44, 44);
            this.enterCon45.TabIndex = 38;
            this.enterCon45.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon31
            // 
            this.enterCon31.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(185)))), ((int)(((byte)(201)))));
            this.enterCon31.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon31.defaultBackImage = null;
            this.enterCon31.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon31.labColor = System.Drawing.Color.Black;
            this.enterCon31.labFont = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon31.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon31.labStrText = "En";
            this.enterCon31.Location = new System.Drawing.Point(3, 153);
            this.enterCon31.Name = "enterCon31";
            this.enterCon31.Size = new System.Drawing.Size(44, 44);
            this.enterCon31.TabIndex = 28;
            this.enterCon31.Click += new System.EventHandler(this.ToLetter_Click);
            // 
            // enterCon36
            // 
            this.enterCon36.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon36.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon36.defaultBackImage = null;
            this.enterCon36.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon36.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon36.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon36.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon36.labStrText = "7";
            this.enterCon36.Tag = "7";
            this.enterCon36.Location = new System.Drawing.Point(3, 3);
            this.enterCon36.Name = "enterCon36";
            this.enterCon36.Size = new System.Drawing.Size(44, 44);
            this.enterCon36.TabIndex = 29;
            this.enterCon36.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon37
            // 
            this.enterCon37.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon37.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon37.defaultBackImage = null;
            this.enterCon37.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon37.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon37.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon37.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon37.labStrText = "8";
            this.enterCon37.Tag = "8";
            this.enterCon37.Location = new System.Drawing.Point(53, 3);
            this.enterCon37.Name = "enterCon37";
            this.enterCon37.Size = new System.Drawing.Size(44, 44);
            this.enterCon37.TabIndex = 30;
            this.enterCon37.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon38
            // 
            this.enterCon38.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon38.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon38.defaultBackImage = null;
            this.enterCon38.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon38.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon38.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon38.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon38.labStrText = "9";
            this.enterCon38.Tag = "9";
            this.enterCon38.Location = new System.Drawing.Point(103, 3);
            this.enterCon38.Name = "enterCon38";
            this.enterCon38.Size = new System.Drawing.Size(44, 44);
            this.enterCon38.TabIndex = 31;
            this.enterCon38.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon39
            // 
            this.enterCon39.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon39.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon39.defaultBackImage = null;
            this.enterCon39.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon39.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon39.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon39.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon39.labStrText = "4";
            this.enterCon39.Tag = "4";
            this.enterCon39.Location = new System.Drawing.Point(3, 53);
            this.enterCon39.Name = "enterCon39";
            this.enterCon39.Size = new System.Drawing.Size(44, 44);
            this.enterCon39.TabIndex = 32;
            this.enterCon39.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon40
            // 
            this.enterCon40.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon40.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon40.defaultBackImage = null;
            this.enterCon40.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon40.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon40.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon40.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon40.labStrText = "5";
            this.enterCon40.Tag = "5";
            this.enterCon40.Location = new System.Drawing.Point(53, 53);
            this.enterCon40.Name = "enterCon40";
            this.enterCon40.Size = new System.Drawing.Size(44, 44);
            this.enterCon40.TabIndex = 33;
            this.enterCon40.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon41
            // 
            this.enterCon41.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon41.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon41.defaultBackImage = null;
            this.enterCon41.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon41.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon41.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon41.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon41.labStrText = "6";
            this.enterCon41.Tag = "6";
            this.enterCon41.Location = new System.Drawing.Point(103, 53);
            this.enterCon41.Name = "enterCon41";
            this.enterCon41.Size = new System.Drawing.Size(44, 44);
            this.enterCon41.TabIndex = 34;
            this.enterCon41.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon42
            // 
            this.enterCon42.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon42.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon42.defaultBackImage = null;
            this.enterCon42.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon42.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon42.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon42.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon42.labStrText = "2";
            this.enterCon42.Tag = "2";
            this.enterCon42.Location = new System.Drawing.Point(53, 103);
            this.enterCon42.Name = "enterCon42";
            this.enterCon42.Size = new System.Drawing.Size(44, 44);
            this.enterCon42.TabIndex = 35;
            this.enterCon42.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon43
            // 
            this.enterCon43.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon43.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon43.defaultBackImage = null;
            this.enterCon43.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon43.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon43.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon43.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon43.labStrText = "1";
            this.enterCon43.Tag = "1";
            this.enterCon43.Location = new System.Drawing.Point(3, 103);
            this.enterCon43.Name = "enterCon43";
            this.enterCon43.Size = new System.Drawing.Size(44, 44);
            this.enterCon43.TabIndex = 36;
            this.enterCon43.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon44
            // 
            this.enterCon44.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon44.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon44.defaultBackImage = null;
            this.enterCon44.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon44.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon44.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon44.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon44.labStrText = "3";
            this.enterCon44.Tag = "3";
            this.enterCon44.Location = new System.Drawing.Point(103, 103);
            this.enterCon44.Name = "enterCon44";
            this.enterCon44.Size = new System.Drawing.Size(44, 44);
            this.enterCon44.TabIndex = 37;
            this.enterCon44.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // enterCon47
            // 
            this.enterCon47.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(214)))), ((int)(((byte)(226)))));
            this.enterCon47.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon47.defaultBackImage = null;
            this.enterCon47.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(46)))), ((int)(((byte)(52)))));
            this.enterCon47.labFont = new System.Drawing.Font("微软雅黑", 18F);
            this.enterCon47.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon47.labStrText = ".";
            this.enterCon47.Tag = ".";
            this.enterCon47.Location = new System.Drawing.Point(53, 153);
            this.enterCon47.Name = "enterCon47";
            this.enterCon47.Size = new System.Drawing.Size(44, 44);
            this.enterCon47.TabIndex = 39;
            this.enterCon47.MouseDownEvent += new BravoVo.UserControls.enterCon.OnMouseDownDelegate(this.NumClick);
            // 
            // tabBoardNumManage
            // 
            this.tabBoardNumManage.ColumnCount = 1;
            this.tabBoardNumManage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabBoardNumManage.Controls.Add(this.enterCon35, 0, 0);
            this.tabBoardNumManage.Controls.Add(this.enterCon34, 0, 1);
            this.tabBoardNumManage.Controls.Add(this.enterCon33, 0, 2);
            this.tabBoardNumManage.Controls.Add(this.enterCon32, 0, 3);
            this.tabBoardNumManage.Location = new System.Drawing.Point(650, 0);
            this.tabBoardNumManage.Margin = new System.Windows.Forms.Padding(0);
            this.tabBoardNumManage.Name = "tabBoardNumManage";
            this.tabBoardNumManage.RowCount = 4;
            this.tabBoardNumManage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardNumManage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardNumManage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardNumManage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tabBoardNumManage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tabBoardNumManage.Size = new System.Drawing.Size(100, 200);
            this.tabBoardNumManage.TabIndex = 7;
            // 
            // enterCon35
            // 
            this.enterCon35.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(185)))), ((int)(((byte)(201)))));
            this.enterCon35.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon35.defaultBackImage = null;
            this.enterCon35.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon35.labColor = System.Drawing.Color.Black;
            this.enterCon35.labFont = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon35.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon35.labStrText = "←";
            this.enterCon35.Location = new System.Drawing.Point(3, 3);
            this.enterCon35.Name = "enterCon35";
            this.enterCon35.Size = new System.Drawing.Size(94, 44);
            this.enterCon35.TabIndex = 35;
            this.enterCon35.MouseUp += new System.Windows.Forms.MouseEventHandler(this.elebackspace_Click);
            // 
            // enterCon34
            // 
            this.enterCon34.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(185)))), ((int)(((byte)(201)))));
            this.enterCon34.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon34.defaultBackImage = null;
            this.enterCon34.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon34.labColor = System.Drawing.Color.Black;
            this.enterCon34.labFont = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon34.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon34.labStrText = "清除";
            this.enterCon34.Location = new System.Drawing.Point(3, 53);
            this.enterCon34.Name = "enterCon34";
            this.enterCon34.Size = new System.Drawing.Size(94, 44);
            this.enterCon34.TabIndex = 21;
            this.enterCon34.Click += new System.EventHandler(this.clear_Click);
            // 
            // enterCon33
            // 
            this.enterCon33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(185)))), ((int)(((byte)(201)))));
            this.enterCon33.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon33.defaultBackImage = null;
            this.enterCon33.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon33.labColor = System.Drawing.Color.Black;
            this.enterCon33.labFont = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon33.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon33.labStrText = "关闭";
            this.enterCon33.Location = new System.Drawing.Point(3, 103);
            this.enterCon33.Name = "enterCon33";
            this.enterCon33.Size = new System.Drawing.Size(94, 44);
            this.enterCon33.TabIndex = 20;
            this.enterCon33.Click += new System.EventHandler(this.eleclose_Click);
            // 
            // enterCon32
            // 
            this.enterCon32.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.enterCon32.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tabBoardNumManage.SetColumnSpan(this.enterCon32, 2);
            this.enterCon32.defaultBackImage = null;
            this.enterCon32.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterCon32.labColor = System.Drawing.Color.White;
            this.enterCon32.labFont = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon32.labImageLayout = System.Windows.Forms.ImageLayout.None;
            this.enterCon32.labStrText = "确定";
            this.enterCon32.Location = new System.Drawing.Point(3, 153);
            this.enterCon32.Name = "enterCon32";
            this.enterCon32.Size = new System.Drawing.Size(94, 44);
            this.enterCon32.TabIndex = 34;
            this.enterCon32.Click += new System.EventHandler(this.eleenter_Click);
            // 
            // FullBoardNum
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "FullBoardNum";
            this.Size = new System.Drawing.Size(754, 205);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tabBoardLetter.ResumeLayout(false);
            this.tableLayoutPanel10.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tabBoardNum.ResumeLayout(false);
            this.tabBoardNumManage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tabBoardLetter;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel10;
        private enterCon enterCon30;
        private enterCon enterCon29;
        private enterCon enterCon28;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private enterCon enterCon10;
        private enterCon enterCon9;
        private enterCon enterCon8;
        private enterCon enterCon7;
        private enterCon enterCon6;
        private enterCon enterCon5;
        private enterCon enterCon4;
        private enterCon enterCon3;
        private enterCon enterCon2;
        private enterCon enterCon1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private enterCon enterCon21;
        private enterCon enterCon19;
        private enterCon enterCon18;
        private enterCon enterCon17;
        private enterCon enterCon16;
        private enterCon enterCon15;
        private enterCon enterCon14;
        private enterCon enterCon13;
        private enterCon enterCon12;
        private enterCon enterCon11;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private enterCon enterCon27;
        private enterCon enterCon26;
        private enterCon enterCon25;
        private enterCon enterCon24;
        private enterCon enterCon22;
        private enterCon enterCon20;
        private enterCon enterCon23;
        private System.Windows.Forms.TableLayoutPanel tabBoardNum;
        private enterCon enterCon45;
        private enterCon enterCon31;
        private enterCon enterCon36;
        private enterCon enterCon37;
        private enterCon enterCon38;
        private enterCon enterCon39;
        private enterCon enterCon40;
        private enterCon enterCon41;
        private enterCon enterCon42;
        private enterCon enterCon43;
        private enterCon enterCon44;
        private System.Windows.Forms.TableLayoutPanel tabBoardNumManage;
        private enterCon enterCon35;
        private enterCon enterCon34;
        private enterCon enterCon33;
        private enterCon enterCon32;
        private enterCon enterCon46;
        private enterCon enterCon47;
    }
}
