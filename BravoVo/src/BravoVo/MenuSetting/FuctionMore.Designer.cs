namespace BravoVo.MenuSetting
{
    partial class FuctionMore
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FuctionMore));
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblVersionNumber = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblSysInfo = new System.Windows.Forms.Label();
            this.panSysInfo = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblSheetInfo = new System.Windows.Forms.Label();
            this.panSheetInfo = new System.Windows.Forms.Panel();
            this.tlpSys = new System.Windows.Forms.TableLayoutPanel();
            this.btnHandInMoney = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnTransfer = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnServerLogin = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnSysSetting = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnLeaveSeat = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnReSoldItem = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnTransferLog = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnUpdatePw = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnChangeStock = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnPractice = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnReceiveCash = new BravoVo.UserControls.MainMenuMinBtn();
            this.mainMenuMinBtn22 = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnCancel = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnDaySettlement = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnShiftsSettlement = new BravoVo.UserControls.MainMenuMinBtn();
            this.tlpSheet = new System.Windows.Forms.TableLayoutPanel();
            this.btnNewItemApply = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnEnquiryRequest = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnDeliveryReceiving = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnDeliveryReturning = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnPriceAdjust = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnClearOutStocktaking = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnTransferOut = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnTransferIn = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnStockAdjust = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnStockTaking = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnBriefStocktaking = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnSupplierDeliveryReceiving = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnSupplierDeliveryReturning = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnDeliveryReturnRequest = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnTransferRequest = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnSalesTicket = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnBOM = new BravoVo.UserControls.MainMenuMinBtn();
            this.btnSZ = new BravoVo.UserControls.MainMenuMinBtn();
            this.panLineTop = new System.Windows.Forms.Panel();
            this.panLineCenter = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.picBack = new System.Windows.Forms.PictureBox();
            this.lblBack = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tlpMain.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tlpSys.SuspendLayout();
            this.tlpSheet.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBack)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.BackColor = System.Drawing.Color.Transparent;
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpMain.Controls.Add(this.lblVersionNumber, 1, 7);
            this.tlpMain.Controls.Add(this.panel3, 1, 5);
            this.tlpMain.Controls.Add(this.panel1, 1, 2);
            this.tlpMain.Controls.Add(this.tlpSys, 1, 6);
            this.tlpMain.Controls.Add(this.tlpSheet, 1, 3);
            this.tlpMain.Controls.Add(this.panLineTop, 0, 1);
            this.tlpMain.Controls.Add(this.panLineCenter, 1, 4);
            this.tlpMain.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 8;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpMain.Size = new System.Drawing.Size(800, 600);
            this.tlpMain.TabIndex = 1;
            // 
            // lblVersionNumber
            // 
            this.lblVersionNumber.AutoSize = true;
            this.lblVersionNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblVersionNumber.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.lblVersionNumber.Location = new System.Drawing.Point(33, 570);
            this.lblVersionNumber.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.lblVersionNumber.Name = "lblVersionNumber";
            this.lblVersionNumber.Size = new System.Drawing.Size(734, 25);
            this.lblVersionNumber.TabIndex = 20;
            this.lblVersionNumber.Text = "版本号 ";
            this.lblVersionNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblSysInfo);
            this.panel3.Controls.Add(this.panSysInfo);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(33, 314);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(486, 34);
            this.panel3.TabIndex = 4;
            // 
            // lblSysInfo
            // 
            this.lblSysInfo.AutoSize = true;
            this.lblSysInfo.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.lblSysInfo.Location = new System.Drawing.Point(14, 5);
            this.lblSysInfo.Name = "lblSysInfo";
            this.lblSysInfo.Size = new System.Drawing.Size(50, 25);
            this.lblSysInfo.TabIndex = 20;
            this.lblSysInfo.Text = "系统";
            // 
            // panSysInfo
            // 
            this.panSysInfo.Location = new System.Drawing.Point(5, 6);
            this.panSysInfo.Name = "panSysInfo";
            this.panSysInfo.Size = new System.Drawing.Size(4, 20);
            this.panSysInfo.TabIndex = 20;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblSheetInfo);
            this.panel1.Controls.Add(this.panSheetInfo);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(30, 51);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(164, 40);
            this.panel1.TabIndex = 1;
            // 
            // lblSheetInfo
            // 
            this.lblSheetInfo.AutoSize = true;
            this.lblSheetInfo.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.lblSheetInfo.Location = new System.Drawing.Point(14, 10);
            this.lblSheetInfo.Name = "lblSheetInfo";
            this.lblSheetInfo.Size = new System.Drawing.Size(88, 25);
            this.lblSheetInfo.TabIndex = 20;
            this.lblSheetInfo.Text = "业务单据";
            // 
            // panSheetInfo
            // 
            this.panSheetInfo.Location = new System.Drawing.Point(5, 11);
            this.panSheetInfo.Name = "panSheetInfo";
            this.panSheetInfo.Size = new System.Drawing.Size(4, 20);
            this.panSheetInfo.TabIndex = 19;
            // 
            // tlpSys
            // 
            this.tlpSys.ColumnCount = 9;
            this.tlpSys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSys.Controls.Add(this.btnHandInMoney, 4, 0);
            this.tlpSys.Controls.Add(this.btnTransfer, 0, 0);
            this.tlpSys.Controls.Add(this.btnServerLogin, 1, 0);
            this.tlpSys.Controls.Add(this.btnSysSetting, 2, 0);
            this.tlpSys.Controls.Add(this.btnLeaveSeat, 3, 0);
            this.tlpSys.Controls.Add(this.btnReSoldItem, 5, 0);
            this.tlpSys.Controls.Add(this.btnTransferLog, 6, 0);
            this.tlpSys.Controls.Add(this.btnUpdatePw, 7, 0);
            this.tlpSys.Controls.Add(this.btnChangeStock, 8, 0);
            this.tlpSys.Controls.Add(this.btnPractice, 2, 2);
            this.tlpSys.Controls.Add(this.btnReceiveCash, 8, 2);
            this.tlpSys.Controls.Add(this.mainMenuMinBtn22, 4, 2);
            this.tlpSys.Controls.Add(this.btnCancel, 3, 2);
            this.tlpSys.Controls.Add(this.btnDaySettlement, 0, 2);
            this.tlpSys.Controls.Add(this.btnShiftsSettlement, 1, 2);
            this.tlpSys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSys.Location = new System.Drawing.Point(30, 351);
            this.tlpSys.Margin = new System.Windows.Forms.Padding(0);
            this.tlpSys.Name = "tlpSys";
            this.tlpSys.RowCount = 4;
            this.tlpSys.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpSys.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSys.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpSys.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSys.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSys.Size = new System.Drawing.Size(740, 219);
            this.tlpSys.TabIndex = 0;
            // 
            // btnHandInMoney
            // 
            this.btnHandInMoney.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnHandInMoney.backImg = global::BravoVo.Properties.Resources.newSysHandInMoney;
            this.btnHandInMoney.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnHandInMoney.HideHotKey = false;
            this.btnHandInMoney.hotKey = "F6";
            this.btnHandInMoney.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnHandInMoney.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnHandInMoney.labStr = "交款";
            this.btnHandInMoney.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnHandInMoney.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnHandInMoney.Location = new System.Drawing.Point(328, 0);
            this.btnHandInMoney.Margin = new System.Windows.Forms.Padding(0);
            this.btnHandInMoney.Name = "btnHandInMoney";
            this.tlpSys.SetRowSpan(this.btnHandInMoney, 2);
            this.btnHandInMoney.Size = new System.Drawing.Size(82, 109);
            this.btnHandInMoney.TabIndex = 0;
            this.btnHandInMoney.Click += new System.EventHandler(this.btnHandInMoney_Click);
            // 
            // btnTransfer
            // 
            this.btnTransfer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnTransfer.backImg = global::BravoVo.Properties.Resources.newSysTransfer;
            this.btnTransfer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnTransfer.HideHotKey = false;
            this.btnTransfer.hotKey = "F5";
            this.btnTransfer.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTransfer.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnTransfer.labStr = "同步数据";
            this.btnTransfer.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTransfer.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnTransfer.Location = new System.Drawing.Point(0, 0);
            this.btnTransfer.Margin = new System.Windows.Forms.Padding(0);
            this.btnTransfer.Name = "btnTransfer";
            this.tlpSys.SetRowSpan(this.btnTransfer, 2);
            this.btnTransfer.Size = new System.Drawing.Size(82, 109);
            this.btnTransfer.TabIndex = 0;
            this.btnTransfer.Click += new System.EventHandler(this.btnSyncData_Click);
            // 
            // btnServerLogin
            // 
            this.btnServerLogin.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnServerLogin.backImg = global::BravoVo.Properties.Resources.newSysLoginHome;
            this.btnServerLogin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnServerLogin.HideHotKey = false;
            this.btnServerLogin.hotKey = "";
            this.btnServerLogin.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnServerLogin.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnServerLogin.labStr = "登录后台";
            this.btnServerLogin.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnServerLogin.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnServerLogin.Location = new System.Drawing.Point(82, 0);
            this.btnServerLogin.Margin = new System.Windows.Forms.Padding(0);
            this.btnServerLogin.Name = "btnServerLogin";
            this.tlpSys.SetRowSpan(this.btnServerLogin, 2);
            this.btnServerLogin.Size = new System.Drawing.Size(82, 109);
            this.btnServerLogin.TabIndex = 0;
            this.btnServerLogin.Click += new System.EventHandler(this.btnServerLogin_Click);
            // 
            // btnSysSetting
            // 
            this.btnSysSetting.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnSysSetting.backImg = global::BravoVo.Properties.Resources.newSysSetting;
            this.btnSysSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSysSetting.HideHotKey = false;
            this.btnSysSetting.hotKey = "F11";
            this.btnSysSetting.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSysSetting.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSysSetting.labStr = "设置 ";
            this.btnSysSetting.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSysSetting.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSysSetting.Location = new System.Drawing.Point(164, 0);
            this.btnSysSetting.Margin = new System.Windows.Forms.Padding(0);
            this.btnSysSetting.Name = "btnSysSetting";
            this.tlpSys.SetRowSpan(this.btnSysSetting, 2);
            this.btnSysSetting.Size = new System.Drawing.Size(82, 109);
            this.btnSysSetting.TabIndex = 0;
            this.btnSysSetting.Click += new System.EventHandler(this.btnSysSetting_Click);
            // 
            // btnLeaveSeat
            // 
            this.btnLeaveSeat.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnLeaveSeat.backImg = global::BravoVo.Properties.Resources.newSysLeaveSeat;
            this.btnLeaveSeat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnLeaveSeat.HideHotKey = false;
            this.btnLeaveSeat.hotKey = "F2";
            this.btnLeaveSeat.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnLeaveSeat.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnLeaveSeat.labStr = "班中离机 ";
            this.btnLeaveSeat.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnLeaveSeat.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnLeaveSeat.Location = new System.Drawing.Point(246, 0);
            this.btnLeaveSeat.Margin = new System.Windows.Forms.Padding(0);
            this.btnLeaveSeat.Name = "btnLeaveSeat";
            this.tlpSys.SetRowSpan(this.btnLeaveSeat, 2);
            this.btnLeaveSeat.Size = new System.Drawing.Size(82, 109);
            this.btnLeaveSeat.TabIndex = 0;
            this.btnLeaveSeat.Click += new System.EventHandler(this.btnLeaveSeat_Click);
            // 
            // btnReSoldItem
            // 
            this.btnReSoldItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnReSoldItem.backImg = global::BravoVo.Properties.Resources.newSysReSoldItem;
            this.btnReSoldItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnReSoldItem.HideHotKey = false;
            this.btnReSoldItem.hotKey = "F1";
            this.btnReSoldItem.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnReSoldItem.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnReSoldItem.labStr = "生鲜传称 ";
            this.btnReSoldItem.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnReSoldItem.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnReSoldItem.Location = new System.Drawing.Point(410, 0);
            this.btnReSoldItem.Margin = new System.Windows.Forms.Padding(0);
            this.btnReSoldItem.Name = "btnReSoldItem";
            this.tlpSys.SetRowSpan(this.btnReSoldItem, 2);
            this.btnReSoldItem.Size = new System.Drawing.Size(82, 109);
            this.btnReSoldItem.TabIndex = 0;
            this.btnReSoldItem.Click += new System.EventHandler(this.btnReSoldItem_Click);
            // 
            // btnTransferLog
            // 
            this.btnTransferLog.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnTransferLog.backImg = global::BravoVo.Properties.Resources.newSysTransLog;
            this.btnTransferLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnTransferLog.HideHotKey = false;
            this.btnTransferLog.hotKey = "F4";
            this.btnTransferLog.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTransferLog.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnTransferLog.labStr = "上传日志";
            this.btnTransferLog.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTransferLog.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnTransferLog.Location = new System.Drawing.Point(493, 1);
            this.btnTransferLog.Margin = new System.Windows.Forms.Padding(1);
            this.btnTransferLog.Name = "btnTransferLog";
            this.tlpSys.SetRowSpan(this.btnTransferLog, 2);
            this.btnTransferLog.Size = new System.Drawing.Size(80, 107);
            this.btnTransferLog.TabIndex = 0;
            this.btnTransferLog.Click += new System.EventHandler(this.btnTransferLog_Click);
            // 
            // btnUpdatePw
            // 
            this.btnUpdatePw.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnUpdatePw.backImg = global::BravoVo.Properties.Resources.newSysUpdatePwd;
            this.btnUpdatePw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnUpdatePw.HideHotKey = false;
            this.btnUpdatePw.hotKey = "F3";
            this.btnUpdatePw.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnUpdatePw.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnUpdatePw.labStr = "修改密码 ";
            this.btnUpdatePw.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnUpdatePw.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnUpdatePw.Location = new System.Drawing.Point(574, 0);
            this.btnUpdatePw.Margin = new System.Windows.Forms.Padding(0);
            this.btnUpdatePw.Name = "btnUpdatePw";
            this.tlpSys.SetRowSpan(this.btnUpdatePw, 2);
            this.btnUpdatePw.Size = new System.Drawing.Size(82, 109);
            this.btnUpdatePw.TabIndex = 0;
            this.btnUpdatePw.Click += new System.EventHandler(this.btnUpdatePw_Click);
            // 
            // btnChangeStock
            // 
            this.btnChangeStock.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnChangeStock.backImg = global::BravoVo.Properties.Resources.newSysChangeStock;
            this.btnChangeStock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnChangeStock.HideHotKey = false;
            this.btnChangeStock.hotKey = "";
            this.btnChangeStock.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnChangeStock.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnChangeStock.labStr = "换出货仓";
            this.btnChangeStock.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnChangeStock.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnChangeStock.Location = new System.Drawing.Point(657, 1);
            this.btnChangeStock.Margin = new System.Windows.Forms.Padding(1);
            this.btnChangeStock.Name = "btnChangeStock";
            this.tlpSys.SetRowSpan(this.btnChangeStock, 2);
            this.btnChangeStock.Size = new System.Drawing.Size(82, 107);
            this.btnChangeStock.TabIndex = 0;
            this.btnChangeStock.Click += new System.EventHandler(this.btnChangeStock_Click);
            // 
            // btnPractice
            // 
            this.btnPractice.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnPractice.backImg = global::BravoVo.Properties.Resources.newSysPractice;
            this.btnPractice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnPractice.HideHotKey = false;
            this.btnPractice.hotKey = "F9";
            this.btnPractice.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPractice.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnPractice.labStr = "练习 ";
            this.btnPractice.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPractice.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnPractice.Location = new System.Drawing.Point(164, 109);
            this.btnPractice.Margin = new System.Windows.Forms.Padding(0);
            this.btnPractice.Name = "btnPractice";
            this.tlpSys.SetRowSpan(this.btnPractice, 2);
            this.btnPractice.Size = new System.Drawing.Size(82, 110);
            this.btnPractice.TabIndex = 0;
            this.btnPractice.Click += new System.EventHandler(this.btnPractice_Click);
            // 
            // btnReceiveCash
            // 
            this.btnReceiveCash.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnReceiveCash.backImg = null;
            this.btnReceiveCash.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnReceiveCash.HideHotKey = false;
            this.btnReceiveCash.hotKey = "Return";
            this.btnReceiveCash.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnReceiveCash.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnReceiveCash.labStr = "收银";
            this.btnReceiveCash.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnReceiveCash.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnReceiveCash.Location = new System.Drawing.Point(656, 109);
            this.btnReceiveCash.Margin = new System.Windows.Forms.Padding(0);
            this.btnReceiveCash.Name = "btnReceiveCash";
            this.tlpSys.SetRowSpan(this.btnReceiveCash, 2);
            this.btnReceiveCash.Size = new System.Drawing.Size(84, 110);
            this.btnReceiveCash.TabIndex = 0;
            this.btnReceiveCash.Visible = false;
            this.btnReceiveCash.Click += new System.EventHandler(this.btnReceiveCash_Click);
            // 
            // mainMenuMinBtn22
            // 
            this.mainMenuMinBtn22.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.mainMenuMinBtn22.backImg = global::BravoVo.Properties.Resources.newSysEsc;
            this.mainMenuMinBtn22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainMenuMinBtn22.HideHotKey = false;
            this.mainMenuMinBtn22.hotKey = "Esc";
            this.mainMenuMinBtn22.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.mainMenuMinBtn22.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.mainMenuMinBtn22.labStr = "退出";
            this.mainMenuMinBtn22.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.mainMenuMinBtn22.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.mainMenuMinBtn22.Location = new System.Drawing.Point(329, 110);
            this.mainMenuMinBtn22.Margin = new System.Windows.Forms.Padding(1);
            this.mainMenuMinBtn22.Name = "mainMenuMinBtn22";
            this.tlpSys.SetRowSpan(this.mainMenuMinBtn22, 2);
            this.mainMenuMinBtn22.Size = new System.Drawing.Size(80, 108);
            this.mainMenuMinBtn22.TabIndex = 0;
            this.mainMenuMinBtn22.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnCancel.backImg = global::BravoVo.Properties.Resources.newSysCancel;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.HideHotKey = false;
            this.btnCancel.hotKey = "F12";
            this.btnCancel.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnCancel.labStr = "注销";
            this.btnCancel.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnCancel.Location = new System.Drawing.Point(247, 110);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(1);
            this.btnCancel.Name = "btnCancel";
            this.tlpSys.SetRowSpan(this.btnCancel, 2);
            this.btnCancel.Size = new System.Drawing.Size(80, 108);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Click += new System.EventHandler(this.btnCancela_Click);
            // 
            // btnDaySettlement
            // 
            this.btnDaySettlement.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDaySettlement.backImg = global::BravoVo.Properties.Resources.newSysChangeStock;
            this.btnDaySettlement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDaySettlement.HideHotKey = false;
            this.btnDaySettlement.hotKey = "F7";
            this.btnDaySettlement.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDaySettlement.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnDaySettlement.labStr = "日结";
            this.btnDaySettlement.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDaySettlement.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnDaySettlement.Location = new System.Drawing.Point(0, 109);
            this.btnDaySettlement.Margin = new System.Windows.Forms.Padding(0);
            this.btnDaySettlement.Name = "btnDaySettlement";
            this.tlpSys.SetRowSpan(this.btnDaySettlement, 2);
            this.btnDaySettlement.Size = new System.Drawing.Size(82, 110);
            this.btnDaySettlement.TabIndex = 0;
            this.btnDaySettlement.Click += new System.EventHandler(this.btnDaySettlement_Click);
            // 
            // btnShiftsSettlement
            // 
            this.btnShiftsSettlement.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnShiftsSettlement.backImg = global::BravoVo.Properties.Resources.newSysShiftsSettlement;
            this.btnShiftsSettlement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnShiftsSettlement.HideHotKey = false;
            this.btnShiftsSettlement.hotKey = "F8";
            this.btnShiftsSettlement.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnShiftsSettlement.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnShiftsSettlement.labStr = "班结 ";
            this.btnShiftsSettlement.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnShiftsSettlement.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnShiftsSettlement.Location = new System.Drawing.Point(82, 109);
            this.btnShiftsSettlement.Margin = new System.Windows.Forms.Padding(0);
            this.btnShiftsSettlement.Name = "btnShiftsSettlement";
            this.tlpSys.SetRowSpan(this.btnShiftsSettlement, 2);
            this.btnShiftsSettlement.Size = new System.Drawing.Size(82, 110);
            this.btnShiftsSettlement.TabIndex = 0;
            this.btnShiftsSettlement.Click += new System.EventHandler(this.btnShiftsSettlement_Click);
            // 
            // tlpSheet
            // 
            this.tlpSheet.ColumnCount = 9;
            this.tlpSheet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSheet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSheet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSheet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSheet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSheet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSheet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSheet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSheet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11111F));
            this.tlpSheet.Controls.Add(this.btnNewItemApply, 7, 2);
            this.tlpSheet.Controls.Add(this.btnEnquiryRequest, 0, 0);
            this.tlpSheet.Controls.Add(this.btnDeliveryReceiving, 1, 0);
            this.tlpSheet.Controls.Add(this.btnDeliveryReturning, 2, 0);
            this.tlpSheet.Controls.Add(this.btnPriceAdjust, 3, 0);
            this.tlpSheet.Controls.Add(this.btnClearOutStocktaking, 7, 2);
            this.tlpSheet.Controls.Add(this.btnTransferOut, 4, 0);
            this.tlpSheet.Controls.Add(this.btnTransferIn, 5, 0);
            this.tlpSheet.Controls.Add(this.btnStockAdjust, 6, 0);
            this.tlpSheet.Controls.Add(this.btnStockTaking, 7, 0);
            this.tlpSheet.Controls.Add(this.btnBriefStocktaking, 8, 0);
            this.tlpSheet.Controls.Add(this.btnSupplierDeliveryReceiving, 0, 2);
            this.tlpSheet.Controls.Add(this.btnSupplierDeliveryReturning, 1, 2);
            this.tlpSheet.Controls.Add(this.btnDeliveryReturnRequest, 2, 2);
            this.tlpSheet.Controls.Add(this.btnTransferRequest, 3, 2);
            this.tlpSheet.Controls.Add(this.btnSalesTicket, 4, 2);
            this.tlpSheet.Controls.Add(this.btnBOM, 5, 2);
            this.tlpSheet.Controls.Add(this.btnSZ, 6, 2);
            this.tlpSheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSheet.Location = new System.Drawing.Point(30, 91);
            this.tlpSheet.Margin = new System.Windows.Forms.Padding(0);
            this.tlpSheet.Name = "tlpSheet";
            this.tlpSheet.RowCount = 4;
            this.tlpSheet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpSheet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSheet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpSheet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSheet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSheet.Size = new System.Drawing.Size(740, 219);
            this.tlpSheet.TabIndex = 5;
            // 
            // btnNewItemApply
            // 
            this.btnNewItemApply.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnNewItemApply.backImg = global::BravoVo.Properties.Resources.newSheetNewItemApply;
            this.btnNewItemApply.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnNewItemApply.HideHotKey = true;
            this.btnNewItemApply.hotKey = "";
            this.btnNewItemApply.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnNewItemApply.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnNewItemApply.labStr = "新品申请";
            this.btnNewItemApply.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnNewItemApply.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnNewItemApply.Location = new System.Drawing.Point(575, 110);
            this.btnNewItemApply.Margin = new System.Windows.Forms.Padding(1);
            this.btnNewItemApply.Name = "btnNewItemApply";
            this.tlpSheet.SetRowSpan(this.btnNewItemApply, 2);
            this.btnNewItemApply.Size = new System.Drawing.Size(80, 108);
            this.btnNewItemApply.TabIndex = 1;
            this.btnNewItemApply.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnEnquiryRequest
            // 
            this.btnEnquiryRequest.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnEnquiryRequest.backImg = global::BravoVo.Properties.Resources.newEnquiryRequest;
            this.btnEnquiryRequest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnEnquiryRequest.HideHotKey = true;
            this.btnEnquiryRequest.hotKey = "";
            this.btnEnquiryRequest.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnEnquiryRequest.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnEnquiryRequest.labStr = "要货申请";
            this.btnEnquiryRequest.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnEnquiryRequest.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnEnquiryRequest.Location = new System.Drawing.Point(1, 1);
            this.btnEnquiryRequest.Margin = new System.Windows.Forms.Padding(1);
            this.btnEnquiryRequest.Name = "btnEnquiryRequest";
            this.tlpSheet.SetRowSpan(this.btnEnquiryRequest, 2);
            this.btnEnquiryRequest.Size = new System.Drawing.Size(80, 107);
            this.btnEnquiryRequest.TabIndex = 0;
            this.btnEnquiryRequest.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnDeliveryReceiving
            // 
            this.btnDeliveryReceiving.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDeliveryReceiving.backImg = global::BravoVo.Properties.Resources.newSheetDeliveryReceive;
            this.btnDeliveryReceiving.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDeliveryReceiving.HideHotKey = true;
            this.btnDeliveryReceiving.hotKey = "";
            this.btnDeliveryReceiving.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDeliveryReceiving.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnDeliveryReceiving.labStr = "配送收货";
            this.btnDeliveryReceiving.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDeliveryReceiving.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnDeliveryReceiving.Location = new System.Drawing.Point(83, 1);
            this.btnDeliveryReceiving.Margin = new System.Windows.Forms.Padding(1);
            this.btnDeliveryReceiving.Name = "btnDeliveryReceiving";
            this.tlpSheet.SetRowSpan(this.btnDeliveryReceiving, 2);
            this.btnDeliveryReceiving.Size = new System.Drawing.Size(80, 107);
            this.btnDeliveryReceiving.TabIndex = 0;
            this.btnDeliveryReceiving.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnDeliveryReturning
            // 
            this.btnDeliveryReturning.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDeliveryReturning.backImg = global::BravoVo.Properties.Resources.newSheetDeliveryReturning;
            this.btnDeliveryReturning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDeliveryReturning.HideHotKey = true;
            this.btnDeliveryReturning.hotKey = "";
            this.btnDeliveryReturning.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDeliveryReturning.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnDeliveryReturning.labStr = "配退";
            this.btnDeliveryReturning.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDeliveryReturning.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnDeliveryReturning.Location = new System.Drawing.Point(165, 1);
            this.btnDeliveryReturning.Margin = new System.Windows.Forms.Padding(1);
            this.btnDeliveryReturning.Name = "btnDeliveryReturning";
            this.tlpSheet.SetRowSpan(this.btnDeliveryReturning, 2);
            this.btnDeliveryReturning.Size = new System.Drawing.Size(80, 107);
            this.btnDeliveryReturning.TabIndex = 0;
            this.btnDeliveryReturning.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnPriceAdjust
            // 
            this.btnPriceAdjust.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnPriceAdjust.backImg = global::BravoVo.Properties.Resources.newSheetPriceAdjust;
            this.btnPriceAdjust.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnPriceAdjust.HideHotKey = true;
            this.btnPriceAdjust.hotKey = "";
            this.btnPriceAdjust.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPriceAdjust.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnPriceAdjust.labStr = "调价";
            this.btnPriceAdjust.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPriceAdjust.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnPriceAdjust.Location = new System.Drawing.Point(247, 1);
            this.btnPriceAdjust.Margin = new System.Windows.Forms.Padding(1);
            this.btnPriceAdjust.Name = "btnPriceAdjust";
            this.tlpSheet.SetRowSpan(this.btnPriceAdjust, 2);
            this.btnPriceAdjust.Size = new System.Drawing.Size(80, 107);
            this.btnPriceAdjust.TabIndex = 0;
            this.btnPriceAdjust.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnClearOutStocktaking
            // 
            this.btnClearOutStocktaking.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnClearOutStocktaking.backImg = global::BravoVo.Properties.Resources.newSheetClearOutStocktaking;
            this.btnClearOutStocktaking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnClearOutStocktaking.HideHotKey = true;
            this.btnClearOutStocktaking.hotKey = "";
            this.btnClearOutStocktaking.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClearOutStocktaking.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnClearOutStocktaking.labStr = "出清盘点";
            this.btnClearOutStocktaking.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClearOutStocktaking.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnClearOutStocktaking.Location = new System.Drawing.Point(657, 110);
            this.btnClearOutStocktaking.Margin = new System.Windows.Forms.Padding(1);
            this.btnClearOutStocktaking.Name = "btnClearOutStocktaking";
            this.tlpSheet.SetRowSpan(this.btnClearOutStocktaking, 2);
            this.btnClearOutStocktaking.Size = new System.Drawing.Size(82, 108);
            this.btnClearOutStocktaking.TabIndex = 0;
            this.btnClearOutStocktaking.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnTransferOut
            // 
            this.btnTransferOut.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnTransferOut.backImg = global::BravoVo.Properties.Resources.newSheetTransferOut;
            this.btnTransferOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnTransferOut.HideHotKey = true;
            this.btnTransferOut.hotKey = "";
            this.btnTransferOut.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTransferOut.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnTransferOut.labStr = "调拨出库";
            this.btnTransferOut.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTransferOut.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnTransferOut.Location = new System.Drawing.Point(329, 1);
            this.btnTransferOut.Margin = new System.Windows.Forms.Padding(1);
            this.btnTransferOut.Name = "btnTransferOut";
            this.tlpSheet.SetRowSpan(this.btnTransferOut, 2);
            this.btnTransferOut.Size = new System.Drawing.Size(80, 107);
            this.btnTransferOut.TabIndex = 0;
            this.btnTransferOut.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnTransferIn
            // 
            this.btnTransferIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnTransferIn.backImg = global::BravoVo.Properties.Resources.newSheetTransferIn;
            this.btnTransferIn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnTransferIn.HideHotKey = true;
            this.btnTransferIn.hotKey = "";
            this.btnTransferIn.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTransferIn.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnTransferIn.labStr = "调拨入库";
            this.btnTransferIn.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTransferIn.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnTransferIn.Location = new System.Drawing.Point(411, 1);
            this.btnTransferIn.Margin = new System.Windows.Forms.Padding(1);
            this.btnTransferIn.Name = "btnTransferIn";
            this.tlpSheet.SetRowSpan(this.btnTransferIn, 2);
            this.btnTransferIn.Size = new System.Drawing.Size(80, 107);
            this.btnTransferIn.TabIndex = 0;
            this.btnTransferIn.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnStockAdjust
            // 
            this.btnStockAdjust.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnStockAdjust.backImg = global::BravoVo.Properties.Resources.newSheetStockAdjust;
            this.btnStockAdjust.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStockAdjust.HideHotKey = true;
            this.btnStockAdjust.hotKey = "";
            this.btnStockAdjust.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStockAdjust.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnStockAdjust.labStr = "报损";
            this.btnStockAdjust.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStockAdjust.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnStockAdjust.Location = new System.Drawing.Point(493, 1);
            this.btnStockAdjust.Margin = new System.Windows.Forms.Padding(1);
            this.btnStockAdjust.Name = "btnStockAdjust";
            this.tlpSheet.SetRowSpan(this.btnStockAdjust, 2);
            this.btnStockAdjust.Size = new System.Drawing.Size(80, 107);
            this.btnStockAdjust.TabIndex = 0;
            this.btnStockAdjust.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnStockTaking
            // 
            this.btnStockTaking.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnStockTaking.backImg = global::BravoVo.Properties.Resources.newSheetStockTaking;
            this.btnStockTaking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStockTaking.HideHotKey = true;
            this.btnStockTaking.hotKey = "";
            this.btnStockTaking.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStockTaking.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnStockTaking.labStr = "盘点录入";
            this.btnStockTaking.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStockTaking.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnStockTaking.Location = new System.Drawing.Point(575, 1);
            this.btnStockTaking.Margin = new System.Windows.Forms.Padding(1);
            this.btnStockTaking.Name = "btnStockTaking";
            this.tlpSheet.SetRowSpan(this.btnStockTaking, 2);
            this.btnStockTaking.Size = new System.Drawing.Size(80, 107);
            this.btnStockTaking.TabIndex = 0;
            this.btnStockTaking.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnBriefStocktaking
            // 
            this.btnBriefStocktaking.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnBriefStocktaking.backImg = global::BravoVo.Properties.Resources.newSheetBriefStocktaking;
            this.btnBriefStocktaking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBriefStocktaking.HideHotKey = true;
            this.btnBriefStocktaking.hotKey = "";
            this.btnBriefStocktaking.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBriefStocktaking.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnBriefStocktaking.labStr = "快速盘点";
            this.btnBriefStocktaking.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBriefStocktaking.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnBriefStocktaking.Location = new System.Drawing.Point(657, 1);
            this.btnBriefStocktaking.Margin = new System.Windows.Forms.Padding(1);
            this.btnBriefStocktaking.Name = "btnBriefStocktaking";
            this.tlpSheet.SetRowSpan(this.btnBriefStocktaking, 2);
            this.btnBriefStocktaking.Size = new System.Drawing.Size(82, 107);
            this.btnBriefStocktaking.TabIndex = 0;
            this.btnBriefStocktaking.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnSupplierDeliveryReceiving
            // 
            this.btnSupplierDeliveryReceiving.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnSupplierDeliveryReceiving.backImg = global::BravoVo.Properties.Resources.newSheetSupplierDeliveryReceiving;
            this.btnSupplierDeliveryReceiving.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSupplierDeliveryReceiving.HideHotKey = true;
            this.btnSupplierDeliveryReceiving.hotKey = "";
            this.btnSupplierDeliveryReceiving.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSupplierDeliveryReceiving.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSupplierDeliveryReceiving.labStr = "采购收货";
            this.btnSupplierDeliveryReceiving.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSupplierDeliveryReceiving.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSupplierDeliveryReceiving.Location = new System.Drawing.Point(1, 110);
            this.btnSupplierDeliveryReceiving.Margin = new System.Windows.Forms.Padding(1);
            this.btnSupplierDeliveryReceiving.Name = "btnSupplierDeliveryReceiving";
            this.tlpSheet.SetRowSpan(this.btnSupplierDeliveryReceiving, 2);
            this.btnSupplierDeliveryReceiving.Size = new System.Drawing.Size(80, 108);
            this.btnSupplierDeliveryReceiving.TabIndex = 0;
            this.btnSupplierDeliveryReceiving.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnSupplierDeliveryReturning
            // 
            this.btnSupplierDeliveryReturning.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnSupplierDeliveryReturning.backImg = global::BravoVo.Properties.Resources.newSheetSupplierDeliveryReturning;
            this.btnSupplierDeliveryReturning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSupplierDeliveryReturning.HideHotKey = true;
            this.btnSupplierDeliveryReturning.hotKey = "";
            this.btnSupplierDeliveryReturning.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSupplierDeliveryReturning.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSupplierDeliveryReturning.labStr = "采购退货";
            this.btnSupplierDeliveryReturning.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSupplierDeliveryReturning.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSupplierDeliveryReturning.Location = new System.Drawing.Point(83, 110);
            this.btnSupplierDeliveryReturning.Margin = new System.Windows.Forms.Padding(1);
            this.btnSupplierDeliveryReturning.Name = "btnSupplierDeliveryReturning";
            this.tlpSheet.SetRowSpan(this.btnSupplierDeliveryReturning, 2);
            this.btnSupplierDeliveryReturning.Size = new System.Drawing.Size(80, 108);
            this.btnSupplierDeliveryReturning.TabIndex = 0;
            this.btnSupplierDeliveryReturning.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnDeliveryReturnRequest
            // 
            this.btnDeliveryReturnRequest.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDeliveryReturnRequest.backImg = global::BravoVo.Properties.Resources.newSheetDeliveryReturnRequest;
            this.btnDeliveryReturnRequest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDeliveryReturnRequest.HideHotKey = true;
            this.btnDeliveryReturnRequest.hotKey = "";
            this.btnDeliveryReturnRequest.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDeliveryReturnRequest.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnDeliveryReturnRequest.labStr = "配退申请";
            this.btnDeliveryReturnRequest.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDeliveryReturnRequest.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnDeliveryReturnRequest.Location = new System.Drawing.Point(165, 110);
            this.btnDeliveryReturnRequest.Margin = new System.Windows.Forms.Padding(1);
            this.btnDeliveryReturnRequest.Name = "btnDeliveryReturnRequest";
            this.tlpSheet.SetRowSpan(this.btnDeliveryReturnRequest, 2);
            this.btnDeliveryReturnRequest.Size = new System.Drawing.Size(80, 108);
            this.btnDeliveryReturnRequest.TabIndex = 0;
            this.btnDeliveryReturnRequest.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnTransferRequest
            // 
            this.btnTransferRequest.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnTransferRequest.backImg = global::BravoVo.Properties.Resources.newSheetTransferRequest;
            this.btnTransferRequest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnTransferRequest.HideHotKey = true;
            this.btnTransferRequest.hotKey = "";
            this.btnTransferRequest.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTransferRequest.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnTransferRequest.labStr = "调拨申请";
            this.btnTransferRequest.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTransferRequest.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnTransferRequest.Location = new System.Drawing.Point(247, 110);
            this.btnTransferRequest.Margin = new System.Windows.Forms.Padding(1);
            this.btnTransferRequest.Name = "btnTransferRequest";
            this.tlpSheet.SetRowSpan(this.btnTransferRequest, 2);
            this.btnTransferRequest.Size = new System.Drawing.Size(80, 108);
            this.btnTransferRequest.TabIndex = 0;
            this.btnTransferRequest.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnSalesTicket
            // 
            this.btnSalesTicket.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnSalesTicket.backImg = global::BravoVo.Properties.Resources.newSheetSalesTicket;
            this.btnSalesTicket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSalesTicket.HideHotKey = true;
            this.btnSalesTicket.hotKey = "";
            this.btnSalesTicket.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSalesTicket.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSalesTicket.labStr = "批发销售";
            this.btnSalesTicket.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSalesTicket.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSalesTicket.Location = new System.Drawing.Point(329, 110);
            this.btnSalesTicket.Margin = new System.Windows.Forms.Padding(1);
            this.btnSalesTicket.Name = "btnSalesTicket";
            this.tlpSheet.SetRowSpan(this.btnSalesTicket, 2);
            this.btnSalesTicket.Size = new System.Drawing.Size(80, 108);
            this.btnSalesTicket.TabIndex = 0;
            this.btnSalesTicket.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnBOM
            // 
            this.btnBOM.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnBOM.backImg = global::BravoVo.Properties.Resources.newSheetBOM;
            this.btnBOM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBOM.HideHotKey = true;
            this.btnBOM.hotKey = "";
            this.btnBOM.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBOM.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnBOM.labStr = "加工";
            this.btnBOM.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBOM.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnBOM.Location = new System.Drawing.Point(411, 110);
            this.btnBOM.Margin = new System.Windows.Forms.Padding(1);
            this.btnBOM.Name = "btnBOM";
            this.tlpSheet.SetRowSpan(this.btnBOM, 2);
            this.btnBOM.Size = new System.Drawing.Size(80, 108);
            this.btnBOM.TabIndex = 0;
            this.btnBOM.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // btnSZ
            // 
            this.btnSZ.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnSZ.backImg = global::BravoVo.Properties.Resources.newSheetSZ;
            this.btnSZ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSZ.HideHotKey = true;
            this.btnSZ.hotKey = "";
            this.btnSZ.hotKeyFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSZ.hotKeyForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSZ.labStr = "散装盘点";
            this.btnSZ.labStrFont = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSZ.labStrForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnSZ.Location = new System.Drawing.Point(493, 110);
            this.btnSZ.Margin = new System.Windows.Forms.Padding(1);
            this.btnSZ.Name = "btnSZ";
            this.tlpSheet.SetRowSpan(this.btnSZ, 2);
            this.btnSZ.Size = new System.Drawing.Size(80, 108);
            this.btnSZ.TabIndex = 0;
            this.btnSZ.Click += new System.EventHandler(this.BtnSheetClick);
            // 
            // panLineTop
            // 
            this.tlpMain.SetColumnSpan(this.panLineTop, 3);
            this.panLineTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLineTop.Location = new System.Drawing.Point(0, 50);
            this.panLineTop.Margin = new System.Windows.Forms.Padding(0);
            this.panLineTop.Name = "panLineTop";
            this.panLineTop.Size = new System.Drawing.Size(800, 1);
            this.panLineTop.TabIndex = 6;
            // 
            // panLineCenter
            // 
            this.panLineCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLineCenter.Location = new System.Drawing.Point(30, 310);
            this.panLineCenter.Margin = new System.Windows.Forms.Padding(0);
            this.panLineCenter.Name = "panLineCenter";
            this.panLineCenter.Size = new System.Drawing.Size(740, 1);
            this.panLineCenter.TabIndex = 7;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tlpMain.SetColumnSpan(this.tableLayoutPanel1, 3);
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.Controls.Add(this.lblTitle, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.picBack, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblBack, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(800, 50);
            this.tableLayoutPanel1.TabIndex = 8;
            this.tableLayoutPanel1.Click += new System.EventHandler(this.picBack_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.Font = new System.Drawing.Font("微软雅黑", 15F);
            this.lblTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTitle.Location = new System.Drawing.Point(203, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(394, 50);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "更多功能";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picBack
            // 
            this.picBack.Cursor = System.Windows.Forms.Cursors.Default;
            this.picBack.Dock = System.Windows.Forms.DockStyle.Right;
            this.picBack.Image = global::BravoVo.Properties.Resources.newPicLeftWhiteBig;
            this.picBack.Location = new System.Drawing.Point(20, 0);
            this.picBack.Margin = new System.Windows.Forms.Padding(0);
            this.picBack.Name = "picBack";
            this.picBack.Size = new System.Drawing.Size(30, 50);
            this.picBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picBack.TabIndex = 3;
            this.picBack.TabStop = false;
            this.picBack.Click += new System.EventHandler(this.picBack_Click);
            // 
            // lblBack
            // 
            this.lblBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBack.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblBack.Location = new System.Drawing.Point(53, 0);
            this.lblBack.Margin = new System.Windows.Forms.Padding(3, 0, 25, 0);
            this.lblBack.Name = "lblBack";
            this.lblBack.Size = new System.Drawing.Size(122, 50);
            this.lblBack.TabIndex = 2;
            this.lblBack.Text = "回到收银 (Enter)";
            this.lblBack.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblBack.Click += new System.EventHandler(this.picBack_Click);
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(555, 17);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(236, 97);
            this.panel2.TabIndex = 14;
            // 
            // FuctionMore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.tlpMain);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FuctionMore";
            this.Text = "更多功能";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Shown += new System.EventHandler(this.FuctionMore_Shown);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tlpSys.ResumeLayout(false);
            this.tlpSheet.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBack)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.TableLayoutPanel tlpSys;
        private BravoVo.UserControls.MainMenuMinBtn btnReceiveCash;
        private BravoVo.UserControls.MainMenuMinBtn btnDaySettlement;
        private BravoVo.UserControls.MainMenuMinBtn btnShiftsSettlement;
        private BravoVo.UserControls.MainMenuMinBtn btnHandInMoney;
        private BravoVo.UserControls.MainMenuMinBtn btnReSoldItem;
        private BravoVo.UserControls.MainMenuMinBtn btnServerLogin;
        private BravoVo.UserControls.MainMenuMinBtn btnPractice;
        private BravoVo.UserControls.MainMenuMinBtn btnLeaveSeat;
        private BravoVo.UserControls.MainMenuMinBtn btnUpdatePw;
        private BravoVo.UserControls.MainMenuMinBtn btnSysSetting;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picBack;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panSheetInfo;
        private System.Windows.Forms.Panel panSysInfo;
        private System.Windows.Forms.Label lblSheetInfo;
        private System.Windows.Forms.Label lblSysInfo;
        private System.Windows.Forms.TableLayoutPanel tlpSheet;
        private BravoVo.UserControls.MainMenuMinBtn btnEnquiryRequest;
        private BravoVo.UserControls.MainMenuMinBtn btnDeliveryReceiving;
        private BravoVo.UserControls.MainMenuMinBtn btnDeliveryReturning;
        private BravoVo.UserControls.MainMenuMinBtn btnPriceAdjust;
        private BravoVo.UserControls.MainMenuMinBtn btnTransferOut;
        private BravoVo.UserControls.MainMenuMinBtn btnTransferIn;
        private BravoVo.UserControls.MainMenuMinBtn btnStockAdjust;
        private BravoVo.UserControls.MainMenuMinBtn btnStockTaking;
        private BravoVo.UserControls.MainMenuMinBtn btnBriefStocktaking;
        private BravoVo.UserControls.MainMenuMinBtn btnSupplierDeliveryReceiving;
        private BravoVo.UserControls.MainMenuMinBtn btnSupplierDeliveryReturning;
        private BravoVo.UserControls.MainMenuMinBtn btnDeliveryReturnRequest;
        private BravoVo.UserControls.MainMenuMinBtn btnTransferRequest;
        private BravoVo.UserControls.MainMenuMinBtn btnSalesTicket;
        private BravoVo.UserControls.MainMenuMinBtn btnBOM;
        private BravoVo.UserControls.MainMenuMinBtn btnSZ;
        private BravoVo.UserControls.MainMenuMinBtn btnTransfer;
        private BravoVo.UserControls.MainMenuMinBtn btnTransferLog;
        private BravoVo.UserControls.MainMenuMinBtn btnChangeStock;
        private BravoVo.UserControls.MainMenuMinBtn mainMenuMinBtn22;
        private BravoVo.UserControls.MainMenuMinBtn btnClearOutStocktaking;
        private BravoVo.UserControls.MainMenuMinBtn btnCancel;
        private System.Windows.Forms.Panel panLineTop;
        private System.Windows.Forms.Panel panLineCenter;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblBack;
        private System.Windows.Forms.Label lblVersionNumber;
        private BravoVo.UserControls.MainMenuMinBtn btnNewItemApply;
    }
}
