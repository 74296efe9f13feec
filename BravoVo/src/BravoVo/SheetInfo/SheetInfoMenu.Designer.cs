namespace BravoVo.SheetInfo
{
    partial class SheetInfoMenu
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SheetInfoMenu));
            this.lb_SupplierDeliveryReceiving = new System.Windows.Forms.Label();
            this.lb_SockTaking = new System.Windows.Forms.Label();
            this.lb_SupplierDeliveryReturning = new System.Windows.Forms.Label();
            this.lb_BriefStocktaking = new System.Windows.Forms.Label();
            this.panelFoot = new System.Windows.Forms.Panel();
            this.btn_close = new BravoVo.UserControls.UButton();
            this.lb_BOM = new System.Windows.Forms.Label();
            this.lb_DeliveryReturnRequest = new System.Windows.Forms.Label();
            this.lb_ClearOutStocktaking = new System.Windows.Forms.Label();
            this.lb_TransferRequest = new System.Windows.Forms.Label();
            this.lb_DeliveryReceiving = new System.Windows.Forms.Label();
            this.lb_EnquiryRequest = new System.Windows.Forms.Label();
            this.lb_StockAdjust = new System.Windows.Forms.Label();
            this.lb_DeliveryReturning = new System.Windows.Forms.Label();
            this.lb_PriceAdjust = new System.Windows.Forms.Label();
            this.lb_TransferOut = new System.Windows.Forms.Label();
            this.lb_TransferIn = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lb_SalesTicket = new System.Windows.Forms.Label();
            this.lb_sz = new System.Windows.Forms.Label();
            this.panCon.SuspendLayout();
            this.panelFoot.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.Size = new System.Drawing.Size(551, 54);
            this.lableTitle.Text = "业务单据";
            // 
            // panCon
            // 
            this.panCon.Controls.Add(this.flowLayoutPanel1);
            this.panCon.Controls.Add(this.panelFoot);
            this.panCon.Size = new System.Drawing.Size(562, 473);
            // 
            // panClose
            // 
            this.panClose.Location = new System.Drawing.Point(490, 0);
            // 
            // lb_SupplierDeliveryReceiving
            // 
            this.lb_SupplierDeliveryReceiving.BackColor = System.Drawing.Color.Transparent;
            this.lb_SupplierDeliveryReceiving.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_SupplierDeliveryReceiving.Image = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReceiving;
            this.lb_SupplierDeliveryReceiving.Location = new System.Drawing.Point(137, 160);
            this.lb_SupplierDeliveryReceiving.Name = "lb_SupplierDeliveryReceiving";
            this.lb_SupplierDeliveryReceiving.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_SupplierDeliveryReceiving.Size = new System.Drawing.Size(128, 80);
            this.lb_SupplierDeliveryReceiving.TabIndex = 9;
            this.lb_SupplierDeliveryReceiving.Text = "采购收货";
            this.lb_SupplierDeliveryReceiving.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_SupplierDeliveryReceiving.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_SockTaking
            // 
            this.lb_SockTaking.BackColor = System.Drawing.Color.Transparent;
            this.lb_SockTaking.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_SockTaking.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_SockTaking.Location = new System.Drawing.Point(405, 80);
            this.lb_SockTaking.Name = "lb_SockTaking";
            this.lb_SockTaking.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_SockTaking.Size = new System.Drawing.Size(128, 80);
            this.lb_SockTaking.TabIndex = 7;
            this.lb_SockTaking.Text = "盘点录入";
            this.lb_SockTaking.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_SockTaking.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_SupplierDeliveryReturning
            // 
            this.lb_SupplierDeliveryReturning.BackColor = System.Drawing.Color.Transparent;
            this.lb_SupplierDeliveryReturning.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_SupplierDeliveryReturning.Image = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReturning;
            this.lb_SupplierDeliveryReturning.Location = new System.Drawing.Point(271, 160);
            this.lb_SupplierDeliveryReturning.Name = "lb_SupplierDeliveryReturning";
            this.lb_SupplierDeliveryReturning.Padding = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.lb_SupplierDeliveryReturning.Size = new System.Drawing.Size(128, 80);
            this.lb_SupplierDeliveryReturning.TabIndex = 10;
            this.lb_SupplierDeliveryReturning.Text = "采购退货";
            this.lb_SupplierDeliveryReturning.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_SupplierDeliveryReturning.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_BriefStocktaking
            // 
            this.lb_BriefStocktaking.BackColor = System.Drawing.Color.Transparent;
            this.lb_BriefStocktaking.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_BriefStocktaking.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_BriefStocktaking.Location = new System.Drawing.Point(3, 160);
            this.lb_BriefStocktaking.Name = "lb_BriefStocktaking";
            this.lb_BriefStocktaking.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_BriefStocktaking.Size = new System.Drawing.Size(128, 80);
            this.lb_BriefStocktaking.TabIndex = 8;
            this.lb_BriefStocktaking.Text = "快速盘点";
            this.lb_BriefStocktaking.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_BriefStocktaking.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panelFoot
            // 
            this.panelFoot.BackColor = System.Drawing.SystemColors.Window;
            this.panelFoot.Controls.Add(this.btn_close);
            this.panelFoot.Location = new System.Drawing.Point(15, 415);
            this.panelFoot.Name = "panelFoot";
            this.panelFoot.Size = new System.Drawing.Size(538, 51);
            this.panelFoot.TabIndex = 7;
            // 
            // btn_close
            // 
            this.btn_close.BackColor = System.Drawing.Color.White;
            this.btn_close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_close.BackgroundImage")));
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btn_close.defaultBackImage")));
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.IsActive = 2;
            this.btn_close.labColor = System.Drawing.Color.Black;
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(224, 8);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(90, 35);
            this.btn_close.TabIndex = 115;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // lb_BOM
            // 
            this.lb_BOM.BackColor = System.Drawing.Color.Transparent;
            this.lb_BOM.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_BOM.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_BOM.Location = new System.Drawing.Point(137, 240);
            this.lb_BOM.Name = "lb_BOM";
            this.lb_BOM.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_BOM.Size = new System.Drawing.Size(128, 80);
            this.lb_BOM.TabIndex = 13;
            this.lb_BOM.Text = "加工";
            this.lb_BOM.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_BOM.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_DeliveryReturnRequest
            // 
            this.lb_DeliveryReturnRequest.BackColor = System.Drawing.Color.Transparent;
            this.lb_DeliveryReturnRequest.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_DeliveryReturnRequest.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_DeliveryReturnRequest.Location = new System.Drawing.Point(405, 160);
            this.lb_DeliveryReturnRequest.Name = "lb_DeliveryReturnRequest";
            this.lb_DeliveryReturnRequest.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_DeliveryReturnRequest.Size = new System.Drawing.Size(128, 80);
            this.lb_DeliveryReturnRequest.TabIndex = 11;
            this.lb_DeliveryReturnRequest.Text = "配退申请";
            this.lb_DeliveryReturnRequest.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_DeliveryReturnRequest.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_ClearOutStocktaking
            // 
            this.lb_ClearOutStocktaking.BackColor = System.Drawing.Color.Transparent;
            this.lb_ClearOutStocktaking.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_ClearOutStocktaking.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_ClearOutStocktaking.Location = new System.Drawing.Point(271, 240);
            this.lb_ClearOutStocktaking.Name = "lb_ClearOutStocktaking";
            this.lb_ClearOutStocktaking.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_ClearOutStocktaking.Size = new System.Drawing.Size(128, 80);
            this.lb_ClearOutStocktaking.TabIndex = 14;
            this.lb_ClearOutStocktaking.Text = "出清盘点";
            this.lb_ClearOutStocktaking.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_ClearOutStocktaking.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_TransferRequest
            // 
            this.lb_TransferRequest.BackColor = System.Drawing.Color.Transparent;
            this.lb_TransferRequest.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_TransferRequest.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_TransferRequest.Location = new System.Drawing.Point(3, 240);
            this.lb_TransferRequest.Name = "lb_TransferRequest";
            this.lb_TransferRequest.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_TransferRequest.Size = new System.Drawing.Size(128, 80);
            this.lb_TransferRequest.TabIndex = 12;
            this.lb_TransferRequest.Text = "调拨申请";
            this.lb_TransferRequest.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_TransferRequest.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_DeliveryReceiving
            // 
            this.lb_DeliveryReceiving.BackColor = System.Drawing.Color.Transparent;
            this.lb_DeliveryReceiving.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_DeliveryReceiving.Image = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReceiving;
            this.lb_DeliveryReceiving.Location = new System.Drawing.Point(137, 0);
            this.lb_DeliveryReceiving.Name = "lb_DeliveryReceiving";
            this.lb_DeliveryReceiving.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_DeliveryReceiving.Size = new System.Drawing.Size(128, 80);
            this.lb_DeliveryReceiving.TabIndex = 1;
            this.lb_DeliveryReceiving.Text = "配送收货";
            this.lb_DeliveryReceiving.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_DeliveryReceiving.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_EnquiryRequest
            // 
            this.lb_EnquiryRequest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            this.lb_EnquiryRequest.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_EnquiryRequest.Image = global::BravoVo.Properties.Resources.sheetMenu_EnquiryRequest;
            this.lb_EnquiryRequest.Location = new System.Drawing.Point(3, 0);
            this.lb_EnquiryRequest.Name = "lb_EnquiryRequest";
            this.lb_EnquiryRequest.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_EnquiryRequest.Size = new System.Drawing.Size(128, 80);
            this.lb_EnquiryRequest.TabIndex = 0;
            this.lb_EnquiryRequest.Text = "要货申请";
            this.lb_EnquiryRequest.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_EnquiryRequest.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_StockAdjust
            // 
            this.lb_StockAdjust.BackColor = System.Drawing.Color.Transparent;
            this.lb_StockAdjust.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_StockAdjust.Image = global::BravoVo.Properties.Resources.sheetMenu_StockAdjust;
            this.lb_StockAdjust.Location = new System.Drawing.Point(271, 80);
            this.lb_StockAdjust.Name = "lb_StockAdjust";
            this.lb_StockAdjust.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_StockAdjust.Size = new System.Drawing.Size(128, 80);
            this.lb_StockAdjust.TabIndex = 6;
            this.lb_StockAdjust.Text = "报损/领用";
            this.lb_StockAdjust.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_StockAdjust.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_DeliveryReturning
            // 
            this.lb_DeliveryReturning.BackColor = System.Drawing.Color.Transparent;
            this.lb_DeliveryReturning.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_DeliveryReturning.Image = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReturning;
            this.lb_DeliveryReturning.Location = new System.Drawing.Point(271, 0);
            this.lb_DeliveryReturning.Name = "lb_DeliveryReturning";
            this.lb_DeliveryReturning.Padding = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.lb_DeliveryReturning.Size = new System.Drawing.Size(128, 80);
            this.lb_DeliveryReturning.TabIndex = 2;
            this.lb_DeliveryReturning.Text = "配退";
            this.lb_DeliveryReturning.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_DeliveryReturning.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_PriceAdjust
            // 
            this.lb_PriceAdjust.BackColor = System.Drawing.Color.Transparent;
            this.lb_PriceAdjust.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_PriceAdjust.Image = global::BravoVo.Properties.Resources.sheetMenu_PriceAdjust;
            this.lb_PriceAdjust.Location = new System.Drawing.Point(405, 0);
            this.lb_PriceAdjust.Name = "lb_PriceAdjust";
            this.lb_PriceAdjust.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_PriceAdjust.Size = new System.Drawing.Size(128, 80);
            this.lb_PriceAdjust.TabIndex = 3;
            this.lb_PriceAdjust.Text = "调价";
            this.lb_PriceAdjust.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_PriceAdjust.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_TransferOut
            // 
            this.lb_TransferOut.BackColor = System.Drawing.Color.Transparent;
            this.lb_TransferOut.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_TransferOut.Image = global::BravoVo.Properties.Resources.sheetMenu_TransferOut;
            this.lb_TransferOut.Location = new System.Drawing.Point(3, 80);
            this.lb_TransferOut.Name = "lb_TransferOut";
            this.lb_TransferOut.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_TransferOut.Size = new System.Drawing.Size(128, 80);
            this.lb_TransferOut.TabIndex = 4;
            this.lb_TransferOut.Text = "调拨出库";
            this.lb_TransferOut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_TransferOut.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_TransferIn
            // 
            this.lb_TransferIn.BackColor = System.Drawing.Color.Transparent;
            this.lb_TransferIn.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_TransferIn.Image = global::BravoVo.Properties.Resources.sheetMenu_TransferIn;
            this.lb_TransferIn.Location = new System.Drawing.Point(137, 80);
            this.lb_TransferIn.Name = "lb_TransferIn";
            this.lb_TransferIn.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_TransferIn.Size = new System.Drawing.Size(128, 80);
            this.lb_TransferIn.TabIndex = 5;
            this.lb_TransferIn.Text = "调拨入库";
            this.lb_TransferIn.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_TransferIn.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel1.Controls.Add(this.lb_EnquiryRequest);
            this.flowLayoutPanel1.Controls.Add(this.lb_DeliveryReceiving);
            this.flowLayoutPanel1.Controls.Add(this.lb_DeliveryReturning);
            this.flowLayoutPanel1.Controls.Add(this.lb_PriceAdjust);
            this.flowLayoutPanel1.Controls.Add(this.lb_TransferOut);
            this.flowLayoutPanel1.Controls.Add(this.lb_TransferIn);
            this.flowLayoutPanel1.Controls.Add(this.lb_StockAdjust);
            this.flowLayoutPanel1.Controls.Add(this.lb_SockTaking);
            this.flowLayoutPanel1.Controls.Add(this.lb_BriefStocktaking);
            this.flowLayoutPanel1.Controls.Add(this.lb_SupplierDeliveryReceiving);
            this.flowLayoutPanel1.Controls.Add(this.lb_SupplierDeliveryReturning);
            this.flowLayoutPanel1.Controls.Add(this.lb_DeliveryReturnRequest);
            this.flowLayoutPanel1.Controls.Add(this.lb_TransferRequest);
            this.flowLayoutPanel1.Controls.Add(this.lb_BOM);
            this.flowLayoutPanel1.Controls.Add(this.lb_ClearOutStocktaking);
            this.flowLayoutPanel1.Controls.Add(this.lb_SalesTicket);
            this.flowLayoutPanel1.Controls.Add(this.lb_sz);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(15, 10);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(538, 402);
            this.flowLayoutPanel1.TabIndex = 15;
            // 
            // lb_SalesTicket
            // 
            this.lb_SalesTicket.BackColor = System.Drawing.Color.Transparent;
            this.lb_SalesTicket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_SalesTicket.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_SalesTicket.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_SalesTicket.Location = new System.Drawing.Point(405, 240);
            this.lb_SalesTicket.Name = "lb_SalesTicket";
            this.lb_SalesTicket.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_SalesTicket.Size = new System.Drawing.Size(128, 80);
            this.lb_SalesTicket.TabIndex = 15;
            this.lb_SalesTicket.Text = "批发销售";
            this.lb_SalesTicket.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_SalesTicket.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // lb_sz
            // 
            this.lb_sz.BackColor = System.Drawing.Color.Transparent;
            this.lb_sz.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_sz.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_sz.Location = new System.Drawing.Point(3, 320);
            this.lb_sz.Name = "lb_sz";
            this.lb_sz.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_sz.Size = new System.Drawing.Size(128, 80);
            this.lb_sz.TabIndex = 16;
            this.lb_sz.Text = "散装商品盘点";
            this.lb_sz.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_sz.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // SheetInfoMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(564, 532);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SheetInfoMenu";
            this.Text = "业务单据";
            this.TitleSize = new System.Drawing.Size(551, 54);
            this.Load += new System.EventHandler(this.SheetInfoMenu_Load);
            this.panCon.ResumeLayout(false);
            this.panelFoot.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lb_SupplierDeliveryReceiving;
        private System.Windows.Forms.Label lb_SockTaking;
        private System.Windows.Forms.Label lb_SupplierDeliveryReturning;
        private System.Windows.Forms.Label lb_BriefStocktaking;
        private System.Windows.Forms.Panel panelFoot;
        private BravoVo.UserControls.UButton btn_close;
        private System.Windows.Forms.Label lb_BOM;
        private System.Windows.Forms.Label lb_DeliveryReturnRequest;
        private System.Windows.Forms.Label lb_ClearOutStocktaking;
        private System.Windows.Forms.Label lb_TransferRequest;
        private System.Windows.Forms.Label lb_DeliveryReceiving;
        private System.Windows.Forms.Label lb_EnquiryRequest;
        private System.Windows.Forms.Label lb_StockAdjust;
        private System.Windows.Forms.Label lb_DeliveryReturning;
        private System.Windows.Forms.Label lb_PriceAdjust;
        private System.Windows.Forms.Label lb_TransferOut;
        private System.Windows.Forms.Label lb_TransferIn;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lb_SalesTicket;
        private System.Windows.Forms.Label lb_sz;
    }
}
