/*
 * Runs a borderless menu form whose 2 x 4 grid of panels act as tiles, all addressed by one shared
 * index, currentNum, equal to a panel's TabIndex. Arrow keys reach ProcessCmdKey, which has
 * GetCurrentPannlNum move the index with wrapping and then GetCurrentPanel move the highlight to
 * the matching visible panel, tracked in CurrentPanel. Enter, or a click on a tile's label, runs
 * EnterEvent. EnterEvent reads the signed-in operator's permission flags and either shows a denial
 * message or opens that tile's document window modally. Esc closes the form. The Load handler must
 * set CurrentPanel before any highlight move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using BravoVo.Common;
using BravoVo.UserControls.function;
using BravoVo.App_Code;
using MiraRen;
using BravoVo.SheetInfo;
using JalnoVo;
using System.Drawing.Drawing2D;
using DorraVik;
using PelroTor;

namespace BravoVo.Bulletin
{
    /// <summary>
    /// Message centre tile menu. The selection index, keyboard and clicks all address tiles by
    /// TabIndex.
    /// </summary>
    public class MessageMenu : Form
    {
        /// <summary>
        /// Index of the selected tile, matching a panel's TabIndex.
        /// </summary>
        int currentNum = 0;
        /// <summary>
        /// 当前面板
        /// </summary>
        Panel CurrentPanel;
        /// <summary>
        /// Builds the controls only; CurrentPanel stays null until the Load handler runs.
        /// </summary>
        public MessageMenu()
        {
            InitializeComponent();
        }

        private void SettingMenu_Load(object sender, EventArgs e)
        {
            // The designer already paints this panel highlighted, so the first arrow key clears it
            // correctly.
            CurrentPanel = panel_EnquiryRequest;
        }

        /// <summary>
        /// 绘制当前面板
        /// </summary>
        private void GetCurrentPanel()
        {
            try
            {
                // Cast needs every child of the grid to be a Panel; any other control type throws
                // InvalidCastException, which the catch below takes, so the highlight would never
                // move. The designer adds eight panels.
                List<Panel> lstRootControl = tableLayoutPanel.Controls.Cast<Panel>().ToList();
                if (lstRootControl.Count > 0)
                {
                    // A tile is found only by TabIndex, so each visible panel needs a distinct
                    // TabIndex. A duplicate makes SingleOrDefault throw, which is caught below. If
                    // no visible panel matches, the highlight stays where it was.
                    Panel ctrNow = lstRootControl.Where(x => x.TabIndex == currentNum && x.Visible).SingleOrDefault();
                    if (ctrNow != null)
                    {
                        // CurrentPanel must already be set, which the Load handler does, or this
                        // line throws.
                        CurrentPanel.BackColor = Color.Transparent;
                        CurrentPanel = ctrNow;
                        // Same colour the designer gives the first tile, so the start state and
                        // keyboard highlight look alike.
                        CurrentPanel.BackColor = Color.FromArgb(255, 219, 238, 255);
                        // Focus gives keyboard focus to the highlighted panel; arrow keys still
                        // arrive through the form's ProcessCmdKey.
                        CurrentPanel.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, and the previous highlight stays as it
                // was.
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// 设置当前编号
        /// </summary>
        /// <param name="keyData">按键值</param>
        private void GetCurrentPannlNum(Keys keyData)
        {
            // Read from the grid on each key press, so changing RowCount or ColumnCount in the
            // designer changes the wrapping with no other edits.
            int rows = tableLayoutPanel.RowCount;//行数
            int cols = tableLayoutPanel.ColumnCount;//列数
            // For the designer's 2 x 4 grid, total is 8. When VersionType is not "E" it is 7,
            // which keeps the last cell out of Left/Right wrapping.
            int total = rows * cols;//总格数
            if (_SysSetting.VersionType != "E")
            {
                total = total - 1;
            }
            switch (keyData)
            {
                case Keys.Up:
                    // On the top row, Up wraps to the same column on the bottom row. With 4
                    // columns and 2 rows, 1 becomes 1 + 4 = 5.
                    if (currentNum <= cols - 1)
                    {
                        currentNum += cols * (rows - 1);
                    }
                    else
                    {
                        // Any lower row moves up one row, e.g. 6 becomes 6 - 4 = 2.
                        currentNum -= cols;
                    }
                    break;
                case Keys.Down:
                    // Down wraps upward when the index is within one row of total. With total 7,
                    // index 3 gives 7 - 3 = 4 <= 4, so it becomes 3 - 4 = -1, and the clamp below
                    // sets that to 0.
                    if ((total - currentNum) <= cols)
                    {
                        // With total 8 and index 5, 8 - 5 = 3 <= 4, so it becomes 5 - 4 = 1, the
                        // same column on the top row.
                        currentNum -= cols * (rows - 1);
                    }
                    else
                    {
                        // With total 8 and index 1, 8 - 1 = 7 > 4, so it moves one row down to 5.
                        currentNum += cols;
                    }
                    break;
                case Keys.Left:
                    // Left from the first tile wraps to the last counted cell, which is index 7
                    // when total is 8 or 6 when it is 7.
                    if (currentNum == 0)
                    {
                        currentNum = total - 1;
                    }
                    else
                    {
                        currentNum--;
                    }
                    break;
                case Keys.Right:
                    // Right from the last counted cell wraps to 0. Panels 5 to 7 have no
                    // EnterEvent case, so stepping onto them highlights a tile that Enter ignores.
                    if (currentNum == total - 1)
                    {
                        currentNum = 0;
                    }
                    else
                    {
                        currentNum++;
                    }
                    break;
            }
            // Wrapping arithmetic can go negative when total is less than rows * cols, so the
            // index is floored at 0.
            if (currentNum < 0)
                currentNum = 0;
        }
        /// <summary>
        /// 点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickAndEnter(object sender, EventArgs e)
        {
            // A null sender acts on the first tile.
            if (sender != null)
            {
                // The designer wires this handler only to the tiles' large labels. The red badge
                // labels sit above them and have no Click handler, so a click on a badge is not
                // handled here.
                Label lb = sender as Label;
                // Each clickable label's TabIndex equals its panel's TabIndex, which is how a
                // click maps to a tile index.
                currentNum = lb.TabIndex;
            }
            else
                currentNum = 0;
            // ShowDialog blocks, so the highlight moves only after the opened document window
            // closes.
            EnterEvent();
            // Clicks change currentNum without the arrow path, so this call is what moves the
            // highlight to the clicked tile.
            GetCurrentPanel();
        }

        /// <summary>
        /// 按下时
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Standard Win32 message codes for a key press, and for a key press with Alt held or
            // F10.
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            // Only key-down messages are acted on; key auto-repeat sends repeated key-down
            // messages, so a held arrow keeps moving the selection.
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        // Esc closes the window from any tile.
                        btnExit_Click(null, null);
                        break;
                    case Keys.Enter:
                        // Enter leaves the index unchanged, so it opens whichever tile is
                        // highlighted.
                        EnterEvent();
                        break;
                    default:
                        // Only arrow keys move the selection. Every key still reaches the base
                        // handler below.
                        if (keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right)
                        {
                            // The index must change first, because GetCurrentPanel reads the new
                            // currentNum to find the panel.
                            GetCurrentPannlNum(keyData);
                            GetCurrentPanel();
                        }
                        break;
                }
            }
            // The result of the base call is returned, so key handling is not marked handled here.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// 功能按钮事件  Enter
        /// </summary>
        private void EnterEvent()
        {
            // CashierGrant must hold at least 46 characters. Its 13 characters from offset 33 are
            // per-document flags, and "0" in a tile's position denies that tile.
            string btnGrant = new DorraVik.OperatorBLL().Load(User.userId).CashierGrant.Substring(33, 13);
            // Each case is the tile's TabIndex. Tile 2 reads flag offset 10, not 2, so flag
            // position and tile index are separate mappings. Indexes with no case do nothing.
            switch (currentNum)
            {
                // Tiles 0 to 4 read flag offsets 0, 1, 10, 3 and 4 in turn.
                case 0:
                    if (btnGrant.Substring(0, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做要货申请单的权限。");
                    }
                    else
                    {
                        // A new document window is created on each Enter and shown modally, so
                        // this menu waits until it closes.
                        Sheet_EnquiryRequestInfo frm = new Sheet_EnquiryRequestInfo();
                        frm.ShowDialog();
                    }
                    break;
                case 1:
                    if (btnGrant.Substring(1, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做配送收货单的权限。");
                    }
                    else
                    {
                        Sheet_DeliveryReceivingInfo frm = new Sheet_DeliveryReceivingInfo();
                        frm.ShowDialog();
                    }
                    break;
                case 2:
                    if (btnGrant.Substring(10, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做采购收货的权限。");
                    }
                    else
                    {
                        Sheet_SupplierDeliveryReceivingInfo frm = new Sheet_SupplierDeliveryReceivingInfo();
                        frm.ShowDialog();
                    }
                    break;
                case 3:
                    if (btnGrant.Substring(3, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调价单的权限。");
                    }
                    else
                    {
                        Sheet_PriceAdjustInfoNew frm = new Sheet_PriceAdjustInfoNew();
                        frm.ShowDialog();
                    }
                    break;
                // Tile 4 is the last tile with a case; tiles 5 to 7 pass through the switch
                // without effect.
                case 4:
                    if (btnGrant.Substring(4, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有做调拨出库单的权限。");
                    }
                    else
                    {
                        Sheet_TransferOutInfo frm = new Sheet_TransferOutInfo();
                        frm.ShowDialog();
                    }
                    break;

            }
        }



        private void btnExit_Click(object sender, EventArgs e)
        {
            // Reached from the footer button's Click and from Esc in ProcessCmdKey.
            this.Close();
        }

        private void lb_Num1_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.Drawing2D.GraphicsPath Shape = new System.Drawing.Drawing2D.GraphicsPath();
            // Clips the badge label to an ellipse of its own size. The labels are 22 x 22, so it
            // is a circle.
            Shape.AddEllipse(0, 0, lb_Num1.Height, lb_Num1.Width);
            // Each Paint rebuilds the clip from the label's current size and replaces its previous
            // Region.
            lb_Num1.Region = new Region(Shape);
        }
        /// <summary>
        /// Same ellipse clip as lb_Num1, for the second badge.
        /// </summary>
        private void lb_Num2_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.Drawing2D.GraphicsPath Shape = new System.Drawing.Drawing2D.GraphicsPath();
            Shape.AddEllipse(0, 0, lb_Num2.Height, lb_Num2.Width);
            lb_Num2.Region = new Region(Shape);
        }

        /// <summary>
        /// Same ellipse clip, for the third badge.
        /// </summary>
        private void lb_Num3_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.Drawing2D.GraphicsPath Shape = new System.Drawing.Drawing2D.GraphicsPath();
            Shape.AddEllipse(0, 0, lb_Num3.Height, lb_Num3.Width);
            lb_Num3.Region = new Region(Shape);
        }

        /// <summary>
        /// Same ellipse clip, for the fourth badge.
        /// </summary>
        private void lb_Num4_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.Drawing2D.GraphicsPath Shape = new System.Drawing.Drawing2D.GraphicsPath();
            Shape.AddEllipse(0, 0, lb_Num4.Height, lb_Num4.Width);
            lb_Num4.Region = new Region(Shape);
        }

        /// <summary>
        /// Same ellipse clip, for the fifth badge on the second row.
        /// </summary>
        private void lb_Num5_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.Drawing2D.GraphicsPath Shape = new System.Drawing.Drawing2D.GraphicsPath();
            Shape.AddEllipse(0, 0, lb_Num5.Height, lb_Num5.Width);
            lb_Num5.Region = new Region(Shape);
        }

        /// <summary>
        /// Container for designer components to dispose; the designer code here creates none, so it
        /// stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose, not during finalization, and
            // only if one exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelFoot = new System.Windows.Forms.Panel();
            this.btn_close = new BravoVo.UserControls.enterCon();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel_EnquiryRequest = new System.Windows.Forms.Panel();
            this.lb_Num1 = new System.Windows.Forms.Label();
            this.lb_Bulletin = new System.Windows.Forms.Label();
            this.panel_DeliveryReceiving = new System.Windows.Forms.Panel();
            this.lb_Num2 = new System.Windows.Forms.Label();
            this.lb_DeliveryReceiving = new System.Windows.Forms.Label();
            this.panel_DeliveryReturning = new System.Windows.Forms.Panel();
            this.lb_Num3 = new System.Windows.Forms.Label();
            this.lb_SupplierDeliveryReceiving = new System.Windows.Forms.Label();
            this.panel_PriceAdjust = new System.Windows.Forms.Panel();
            this.lb_Num4 = new System.Windows.Forms.Label();
            this.lb_PriceAdjust = new System.Windows.Forms.Label();
            this.panel_TransferOut = new System.Windows.Forms.Panel();
            this.lb_Num5 = new System.Windows.Forms.Label();
            this.lb_TransferOut = new System.Windows.Forms.Label();
            this.panel_TransferIn = new System.Windows.Forms.Panel();
            this.panel_StockAdjust = new System.Windows.Forms.Panel();
            this.panel_SockTaking = new System.Windows.Forms.Panel();
            this.pageBorder1 = new BravoVo.UserControls.function.pageBorder();
            this.panelFoot.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.panel_EnquiryRequest.SuspendLayout();
            this.panel_DeliveryReceiving.SuspendLayout();
            this.panel_DeliveryReturning.SuspendLayout();
            this.panel_PriceAdjust.SuspendLayout();
            this.panel_TransferOut.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFoot
            // 
            this.panelFoot.BackColor = System.Drawing.SystemColors.Window;
            this.panelFoot.Controls.Add(this.btn_close);
            this.panelFoot.Location = new System.Drawing.Point(2, 206);
            this.panelFoot.Name = "panelFoot";
            this.panelFoot.Size = new System.Drawing.Size(533, 69);
            this.panelFoot.TabIndex = 1;
            // 
            // btn_close
            // 
            this.btn_close.BackgroundImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.defaultBackImage = global::BravoVo.Properties.Resources.btn_white;
            this.btn_close.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_close.labColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btn_close.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_close.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_close.labStrText = "退出(Esc)";
            this.btn_close.Location = new System.Drawing.Point(221, 21);
            this.btn_close.Margin = new System.Windows.Forms.Padding(0);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(90, 35);
            this.btn_close.TabIndex = 115;
            this.btn_close.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel.ColumnCount = 4;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel.Controls.Add(this.panel_EnquiryRequest, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.panel_DeliveryReceiving, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.panel_DeliveryReturning, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.panel_PriceAdjust, 3, 0);
            this.tableLayoutPanel.Controls.Add(this.panel_TransferOut, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.panel_TransferIn, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.panel_StockAdjust, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.panel_SockTaking, 3, 1);
            this.tableLayoutPanel.Location = new System.Drawing.Point(2, 30);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(533, 175);
            this.tableLayoutPanel.TabIndex = 5;
            // 
            // panel_EnquiryRequest
            // 
            this.panel_EnquiryRequest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            this.panel_EnquiryRequest.Controls.Add(this.lb_Num1);
            this.panel_EnquiryRequest.Controls.Add(this.lb_Bulletin);
            this.panel_EnquiryRequest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_EnquiryRequest.Location = new System.Drawing.Point(0, 0);
            this.panel_EnquiryRequest.Margin = new System.Windows.Forms.Padding(0);
            this.panel_EnquiryRequest.Name = "panel_EnquiryRequest";
            this.panel_EnquiryRequest.Size = new System.Drawing.Size(133, 87);
            this.panel_EnquiryRequest.TabIndex = 0;
            // 
            // lb_Num1
            // 
            this.lb_Num1.BackColor = System.Drawing.Color.Red;
            this.lb_Num1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_Num1.ForeColor = System.Drawing.Color.White;
            this.lb_Num1.Location = new System.Drawing.Point(78, 11);
            this.lb_Num1.Name = "lb_Num1";
            this.lb_Num1.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lb_Num1.Size = new System.Drawing.Size(22, 22);
            this.lb_Num1.TabIndex = 6;
            this.lb_Num1.Text = "2";
            this.lb_Num1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb_Num1.Paint += new System.Windows.Forms.PaintEventHandler(this.lb_Num1_Paint);
            // 
            // lb_Bulletin
            // 
            this.lb_Bulletin.BackColor = System.Drawing.Color.Transparent;
            this.lb_Bulletin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_Bulletin.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_Bulletin.Image = global::BravoVo.Properties.Resources.sheetMeun_StockTaking;
            this.lb_Bulletin.Location = new System.Drawing.Point(0, 0);
            this.lb_Bulletin.Name = "lb_Bulletin";
            this.lb_Bulletin.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_Bulletin.Size = new System.Drawing.Size(133, 87);
            this.lb_Bulletin.TabIndex = 0;
            this.lb_Bulletin.Text = "公告";
            this.lb_Bulletin.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_Bulletin.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_DeliveryReceiving
            // 
            this.panel_DeliveryReceiving.BackColor = System.Drawing.SystemColors.Window;
            this.panel_DeliveryReceiving.Controls.Add(this.lb_Num2);
            this.panel_DeliveryReceiving.Controls.Add(this.lb_DeliveryReceiving);
            this.panel_DeliveryReceiving.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_DeliveryReceiving.Location = new System.Drawing.Point(133, 0);
            this.panel_DeliveryReceiving.Margin = new System.Windows.Forms.Padding(0);
            this.panel_DeliveryReceiving.Name = "panel_DeliveryReceiving";
            this.panel_DeliveryReceiving.Size = new System.Drawing.Size(133, 87);
            this.panel_DeliveryReceiving.TabIndex = 1;
            // 
            // lb_Num2
            // 
            this.lb_Num2.BackColor = System.Drawing.Color.Red;
            this.lb_Num2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_Num2.ForeColor = System.Drawing.Color.White;
            this.lb_Num2.Location = new System.Drawing.Point(74, 11);
            this.lb_Num2.Name = "lb_Num2";
            this.lb_Num2.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lb_Num2.Size = new System.Drawing.Size(22, 22);
            this.lb_Num2.TabIndex = 8;
            this.lb_Num2.Text = "21";
            this.lb_Num2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb_Num2.Paint += new System.Windows.Forms.PaintEventHandler(this.lb_Num2_Paint);
            // 
            // lb_DeliveryReceiving
            // 
            this.lb_DeliveryReceiving.BackColor = System.Drawing.Color.Transparent;
            this.lb_DeliveryReceiving.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_DeliveryReceiving.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_DeliveryReceiving.Image = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReceiving;
            this.lb_DeliveryReceiving.Location = new System.Drawing.Point(0, 0);
            this.lb_DeliveryReceiving.Name = "lb_DeliveryReceiving";
            this.lb_DeliveryReceiving.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_DeliveryReceiving.Size = new System.Drawing.Size(133, 87);
            this.lb_DeliveryReceiving.TabIndex = 1;
            this.lb_DeliveryReceiving.Text = "配送收货";
            this.lb_DeliveryReceiving.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_DeliveryReceiving.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_DeliveryReturning
            // 
            this.panel_DeliveryReturning.Controls.Add(this.lb_Num3);
            this.panel_DeliveryReturning.Controls.Add(this.lb_SupplierDeliveryReceiving);
            this.panel_DeliveryReturning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_DeliveryReturning.Location = new System.Drawing.Point(269, 3);
            this.panel_DeliveryReturning.Name = "panel_DeliveryReturning";
            this.panel_DeliveryReturning.Size = new System.Drawing.Size(127, 81);
            this.panel_DeliveryReturning.TabIndex = 2;
            // 
            // lb_Num3
            // 
            this.lb_Num3.BackColor = System.Drawing.Color.Red;
            this.lb_Num3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_Num3.ForeColor = System.Drawing.Color.White;
            this.lb_Num3.Location = new System.Drawing.Point(71, 8);
            this.lb_Num3.Name = "lb_Num3";
            this.lb_Num3.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lb_Num3.Size = new System.Drawing.Size(22, 22);
            this.lb_Num3.TabIndex = 9;
            this.lb_Num3.Text = "2";
            this.lb_Num3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb_Num3.Paint += new System.Windows.Forms.PaintEventHandler(this.lb_Num3_Paint);
            // 
            // lb_SupplierDeliveryReceiving
            // 
            this.lb_SupplierDeliveryReceiving.BackColor = System.Drawing.Color.Transparent;
            this.lb_SupplierDeliveryReceiving.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_SupplierDeliveryReceiving.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_SupplierDeliveryReceiving.Image = global::BravoVo.Properties.Resources.sheetMenu_DeliveryReceiving;
            this.lb_SupplierDeliveryReceiving.Location = new System.Drawing.Point(0, 0);
            this.lb_SupplierDeliveryReceiving.Name = "lb_SupplierDeliveryReceiving";
            this.lb_SupplierDeliveryReceiving.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_SupplierDeliveryReceiving.Size = new System.Drawing.Size(127, 81);
            this.lb_SupplierDeliveryReceiving.TabIndex = 2;
            this.lb_SupplierDeliveryReceiving.Text = "采购收货";
            this.lb_SupplierDeliveryReceiving.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_SupplierDeliveryReceiving.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_PriceAdjust
            // 
            this.panel_PriceAdjust.Controls.Add(this.lb_Num4);
            this.panel_PriceAdjust.Controls.Add(this.lb_PriceAdjust);
            this.panel_PriceAdjust.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_PriceAdjust.Location = new System.Drawing.Point(402, 3);
            this.panel_PriceAdjust.Name = "panel_PriceAdjust";
            this.panel_PriceAdjust.Size = new System.Drawing.Size(128, 81);
            this.panel_PriceAdjust.TabIndex = 3;
            // 
            // lb_Num4
            // 
            this.lb_Num4.BackColor = System.Drawing.Color.Red;
            this.lb_Num4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_Num4.ForeColor = System.Drawing.Color.White;
            this.lb_Num4.Location = new System.Drawing.Point(70, 8);
            this.lb_Num4.Name = "lb_Num4";
            this.lb_Num4.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lb_Num4.Size = new System.Drawing.Size(22, 22);
            this.lb_Num4.TabIndex = 10;
            this.lb_Num4.Text = "8";
            this.lb_Num4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb_Num4.Paint += new System.Windows.Forms.PaintEventHandler(this.lb_Num4_Paint);
            // 
            // lb_PriceAdjust
            // 
            this.lb_PriceAdjust.BackColor = System.Drawing.Color.Transparent;
            this.lb_PriceAdjust.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_PriceAdjust.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_PriceAdjust.Image = global::BravoVo.Properties.Resources.sheetMenu_PriceAdjust;
            this.lb_PriceAdjust.Location = new System.Drawing.Point(0, 0);
            this.lb_PriceAdjust.Name = "lb_PriceAdjust";
            this.lb_PriceAdjust.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_PriceAdjust.Size = new System.Drawing.Size(128, 81);
            this.lb_PriceAdjust.TabIndex = 3;
            this.lb_PriceAdjust.Text = "调价";
            this.lb_PriceAdjust.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_PriceAdjust.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_TransferOut
            // 
            this.panel_TransferOut.BackColor = System.Drawing.SystemColors.Window;
            this.panel_TransferOut.Controls.Add(this.lb_Num5);
            this.panel_TransferOut.Controls.Add(this.lb_TransferOut);
            this.panel_TransferOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_TransferOut.Location = new System.Drawing.Point(0, 87);
            this.panel_TransferOut.Margin = new System.Windows.Forms.Padding(0);
            this.panel_TransferOut.Name = "panel_TransferOut";
            this.panel_TransferOut.Size = new System.Drawing.Size(133, 88);
            this.panel_TransferOut.TabIndex = 4;
            // 
            // lb_Num5
            // 
            this.lb_Num5.BackColor = System.Drawing.Color.Red;
            this.lb_Num5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_Num5.ForeColor = System.Drawing.Color.White;
            this.lb_Num5.Location = new System.Drawing.Point(78, 10);
            this.lb_Num5.Name = "lb_Num5";
            this.lb_Num5.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lb_Num5.Size = new System.Drawing.Size(22, 22);
            this.lb_Num5.TabIndex = 7;
            this.lb_Num5.Text = "23";
            this.lb_Num5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb_Num5.Paint += new System.Windows.Forms.PaintEventHandler(this.lb_Num5_Paint);
            // 
            // lb_TransferOut
            // 
            this.lb_TransferOut.BackColor = System.Drawing.Color.Transparent;
            this.lb_TransferOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_TransferOut.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lb_TransferOut.Image = global::BravoVo.Properties.Resources.sheetMenu_TransferOut;
            this.lb_TransferOut.Location = new System.Drawing.Point(0, 0);
            this.lb_TransferOut.Name = "lb_TransferOut";
            this.lb_TransferOut.Padding = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.lb_TransferOut.Size = new System.Drawing.Size(133, 88);
            this.lb_TransferOut.TabIndex = 4;
            this.lb_TransferOut.Text = "促销";
            this.lb_TransferOut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lb_TransferOut.Click += new System.EventHandler(this.ClickAndEnter);
            // 
            // panel_TransferIn
            // 
            this.panel_TransferIn.BackColor = System.Drawing.SystemColors.Window;
            this.panel_TransferIn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_TransferIn.Location = new System.Drawing.Point(133, 87);
            this.panel_TransferIn.Margin = new System.Windows.Forms.Padding(0);
            this.panel_TransferIn.Name = "panel_TransferIn";
            this.panel_TransferIn.Size = new System.Drawing.Size(133, 88);
            this.panel_TransferIn.TabIndex = 5;
            // 
            // panel_StockAdjust
            // 
            this.panel_StockAdjust.BackColor = System.Drawing.SystemColors.Window;
            this.panel_StockAdjust.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_StockAdjust.Location = new System.Drawing.Point(266, 87);
            this.panel_StockAdjust.Margin = new System.Windows.Forms.Padding(0);
            this.panel_StockAdjust.Name = "panel_StockAdjust";
            this.panel_StockAdjust.Size = new System.Drawing.Size(133, 88);
            this.panel_StockAdjust.TabIndex = 6;
            // 
            // panel_SockTaking
            // 
            this.panel_SockTaking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_SockTaking.Location = new System.Drawing.Point(402, 90);
            this.panel_SockTaking.Name = "panel_SockTaking";
            this.panel_SockTaking.Size = new System.Drawing.Size(128, 82);
            this.panel_SockTaking.TabIndex = 7;
            // 
            // pageBorder1
            // 
            this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageBorder1.labStrText = "消息中心";
            this.pageBorder1.Location = new System.Drawing.Point(0, 0);
            this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.Size = new System.Drawing.Size(538, 276);
            this.pageBorder1.TabIndex = 6;
            // 
            // MessageMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 276);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.panelFoot);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageMenu";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "基础设置";
            this.Load += new System.EventHandler(this.SettingMenu_Load);
            this.panelFoot.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.panel_EnquiryRequest.ResumeLayout(false);
            this.panel_DeliveryReceiving.ResumeLayout(false);
            this.panel_DeliveryReturning.ResumeLayout(false);
            this.panel_PriceAdjust.ResumeLayout(false);
            this.panel_TransferOut.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// Title border that fills the whole form behind the grid and footer.
        /// </summary>
        private UserControls.function.pageBorder pageBorder1;
        private System.Windows.Forms.Panel panelFoot;
        private UserControls.enterCon btn_close;
        /// <summary>
        /// Its eight children are the tiles. Their order in Controls does not matter, since tiles
        /// are looked up by TabIndex.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel panel_DeliveryReceiving;
        private System.Windows.Forms.Panel panel_TransferOut;
        /// <summary>
        /// panel_TransferIn, panel_StockAdjust and panel_SockTaking have no label, so clicks cannot
        /// select them. Arrow keys can still highlight them through TabIndex 5 to 7.
        /// </summary>
        private System.Windows.Forms.Panel panel_TransferIn;
        private System.Windows.Forms.Panel panel_StockAdjust;
        private System.Windows.Forms.Panel panel_EnquiryRequest;
        private System.Windows.Forms.Panel panel_DeliveryReturning;
        private System.Windows.Forms.Label lb_DeliveryReceiving;
        private System.Windows.Forms.Label lb_TransferOut;
        private System.Windows.Forms.Panel panel_PriceAdjust;
        private System.Windows.Forms.Label lb_PriceAdjust;
        private System.Windows.Forms.Panel panel_SockTaking;
        /// <summary>
        /// The label inside panel_EnquiryRequest; ClickAndEnter copies its TabIndex 0 as the tile
        /// index.
        /// </summary>
        private System.Windows.Forms.Label lb_Bulletin;
        private System.Windows.Forms.Label lb_SupplierDeliveryReceiving;
        /// <summary>
        /// Red count badges. Their TabIndex values 6 to 10 are never read as tile indexes, and
        /// nothing in this class changes their text after the designer sets it.
        /// </summary>
        private System.Windows.Forms.Label lb_Num1;
        private System.Windows.Forms.Label lb_Num2;
        private System.Windows.Forms.Label lb_Num3;
        private System.Windows.Forms.Label lb_Num4;
        private System.Windows.Forms.Label lb_Num5;
    }
}
