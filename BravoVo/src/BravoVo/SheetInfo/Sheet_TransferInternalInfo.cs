/*
 * A Windows Forms sheet page for the "IO" internal transfer sheet (移仓单). It moves goods from the
 * POS branch to a destination branch picked in a dialog. State is shared through the base page's
 * SheetAgent. Info_Load fixes the sheet type and function id and, when a weigh scale is
 * configured, starts a timer that polls the scale into the weight label and indicator lights.
 * Drafts go to a per-branch, per-operator XML file, and SetPageData reloads an existing sheet by
 * SQL, locking it when approved. Validation must pass before Save or SaveAndApprove build a header
 * plus detail lines from SheetAgent.ItemListAll and send them through SheetClient.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using BravoVo.App_Code;
using Quanerel.Core;
using PriroVex;
using CybeLix;
using VELTELIX.print;
using PelroTor;

namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 采移仓单
    /// </summary>
    public class Sheet_TransferInternalInfo : SheetItemBasePage
    {
        public DataTable dt;
        public bool UseWeightScale = false;

        /// <summary>
        /// Adds extra extended window style bits to every instance of this form, and one more bit
        /// only when the XP-or-2003 system setting is exactly the string "true".
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= 0x2000000;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    createParams.ExStyle |= 0x00080000;
                }
                return createParams;
            }
        }

        ///// <summary>
        ///// 草稿文件名称（Main）
        ///// </summary>
        public string DraftfileName = "\\TransferInternalInfo" + User.posBranchId + "_" + User.oper.Id + ".xml";
        //////// <summary>
        //////// 草稿文件名称(2)
        //////// </summary>
        public string DraftfileName2 = "\\TransferInternalInfo2_" + User.posBranchId + "_" + User.oper.Id + ".xml";

        /// <summary>
        /// Builds the controls only; sheet-specific setup happens later in Info_Load.
        /// </summary>
        public Sheet_TransferInternalInfo()
        {
            InitializeComponent();
        }

        private void btn_VoucherId_eleClick(object sender, EventArgs e)
        {
            // Picking a destination needs a connection, so the dialog is refused while the main
            // menu reports no network.
            if (!MenuSetting.MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网，无法选择");                
                return;
            }
            ShowSelectOne();
        }

        protected override void ShowSelectOne()
        {
            // Only a new sheet may change its destination; SetPageData also disables the button
            // for loaded sheets.
            if (!SheetAgent.IsNewEntity) { return; } //非新建单据则不允许选择
       

             SheetInfoForm.SelectDCBranch select = new SheetInfoForm.SelectDCBranch(SheetAgent.sheetType);
             if (select.ShowDialog() == DialogResult.OK)
             {
                 this.txt_DestBranchId.Text = select._BranchIdAndName;
                 // Marks the draft as changed so the new destination is written out with the next
                 // draft save.
                 SheetAgent.isUpdateDraft = true;
             }

            
        }


        /// <summary>
        /// Configures the page as the "IO" sheet with function id "04002", then sets up the
        /// optional weigh scale.
        /// </summary>
        protected override void Info_Load()
        {
            title = "移仓单";
            Share.Log("进入采移仓单Info_Load", true);
            SheetAgent.sheetType = "IO";
            SheetAgent.FuncId = "04002";
            SheetAgent.isShowGrade = false;
            itemBox1.LoadItemBox(true, false, false);

            ////计重设备
            Retail_WeighScale_Type = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;

             // A setting of "0" or an empty value means no scale: the lights and weight panel are
             // hidden and WeightTimer is never created, so it stays null.
             if (Retail_WeighScale_Type == "0" || (string.IsNullOrEmpty(Retail_WeighScale_Type)))
             {
                 SheetAgent.isUseBalance = false;
                 tableLayoutPanelLightType.Visible = false;
                 panel_WeightNum.Visible = false;
             }
             else
             {
                 SheetAgent.isUseBalance = true;
                 try
                 {
                     // The setting only changes the label text between 斤 and kg; no value is
                     // converted here.
                     if (BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1")////显示斤
                     {
                         label5.Text = "重量(斤)";
                     }
                     else
                     {
                         label5.Text = "重量(kg)";
                     }
                     // Lets the scale factory fill controlParams for this scale type; the
                     // "Interval" entry read next is expected to come from it.
                     CalculateWeightScale.weightCalculateFactory.UIControl(Retail_WeighScale_Type, controlParams);

                     WeightTimer = new System.Windows.Forms.Timer();
                     // The polling period is taken from controlParams["Interval"] and converted
                     // with VarToInt.
                     WeightTimer.Interval = BaseUtil.VarToInt(controlParams["Interval"]);
                     WeightTimer.Enabled = true;
                     WeightTimer.Tick += WeightTimer_Tick;

                 }
                 catch (Exception ex)
                 {
                     // A failure is only logged; isUseBalance stays true even if the timer was
                     // never started.
                     LogRecorder.AddExceptionRec("BalanceUI", "BalanceUI_Load", "", ex.Message, ex, "");
                   
                 }
             }
           
        }

        /// <summary>
        /// Restores the header fields kept in panel2 from this operator's draft file.
        /// </summary>
        protected override void LoadDraft()
        {
            SheetAgent.LoadDraft(this.panel2, DraftfileName);
        }

        protected override void SaveDraft()
        {
         
            // With no destination and no items there is nothing to keep. An explicit save shows a
            // message, while leaving the page deletes any old draft file instead.
            if (string.IsNullOrEmpty(this.txt_DestBranchId.Text) && SheetAgent.ItemListAll.Count == 0)
            {
                if (!SheetAgent.isLeave)
                {
                    MessageHelper.ShowInfo("没有信息,无法保存");
                    return;
                }
                SheetAgent.ClearFile(DraftfileName);
                return;
            }
          

            // The destination text is the only header field saved; item lines are handled inside
            // SheetAgent.SaveDraft.
            SheetAgent.SaveDraft(
                new List<SheetMasterTable>
                    {
                        new SheetMasterTable("txt_DestBranchId", this.txt_DestBranchId.Text)                        
                    },
                DraftfileName);
        }


        /// <summary>
        /// Checks run in order and stop at the first failure. The destination must be present.
        /// Empty branch ids are filled in, then items are pruned and validated by SheetAgent. Stock
        /// is checked last.
        /// </summary>
        protected override bool Validation()
        {
            Share.Log("进入移仓单Validation", true);
          
            if (string.IsNullOrEmpty(this.txt_DestBranchId.Text))
            {
                MessageHelper.ShowInfo("调入仓不能为空。");
                return false;
            }
            // An empty source branch defaults to the POS branch, which is also what Save sends as
            // BranchId.
            if (SheetAgent.BranchId == "")
            {
                SheetAgent.BranchId = User.posBranchId;
            }
            // Stores the decoded destination id on SheetAgent before its own Validation runs.
            SheetAgent.DestBranchId = this.txt_DestBranchId.Text.DecodeKeyAsStr();

            // When RemoveItemList returns true, validation stops and saving does not proceed.
            if (SheetAgent.RemoveItemList())
            {
                return false;
            }

            if (!SheetAgent.Validation())
            {
                return false;
            }

            // The stock check runs only when there are items; an empty list passes this step.
            if (SheetAgent.ItemListAll.Count>0&&!SheetAgent.NoStockFlag())
            {    
                return false;    
            }

            Share.Log("移仓单Validation_成功", true);
            return true;
        }

        /// <summary>
        /// Same as Save except the request asks the server to approve too (IsApprove = true) and
        /// the log and message texts differ.
        /// </summary>
        protected override bool SaveAndApprove()
        {
            try
            {
                Share.Log("进入移仓单SaveAndApprove", true);
                SheetClient sClient = new SheetClient();
                string sheetid = SheetAgent.SheetId;
                // A new sheet has no id yet, so a number is requested from the server for type
                // "IO" and the operator's branch. An existing id is reused, so saving again
                // updates that sheet.
                if (sheetid.IsEmpty())
                {
                    sheetid = sClient.GetSheetNo("IO", User.oper.BranchId);
                }

                // The header amount is the sum from the left item list, and both timestamps use
                // minute precision, for example "2024-01-31 09:05".
                TransferInternal main = new TransferInternal
                {
                    Id = sheetid,
                    Type = "IO",
                    BranchId = User.posBranchId,
                    DestBranchId = this.txt_DestBranchId.Text.DecodeKeyAsStr(),
                    Amount = SheetAgent.leftItemList.SumAmt(),
                    OperId = User.oper.Id,
                    OperBranchId = User.oper.BranchId,
                    OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    ApproveFlag = "1",
                    ApproveOper = User.oper.Id,
                    ApproveDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    StageId = "",
                    Memo = "[" + User.posBranchName + "]门店POS生成移仓单"
                };

                // Each item becomes one detail line. The typed quantity InputNum is converted with
                // VarToFloat, and the sequence number is sent as a string.
                List<SheetDetail> detail = new List<SheetDetail>();
                foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    SheetDetail entity = new SheetDetail();
                    entity.FlowId = item.FlowId;
                    entity.ItemId = item.ItemId;
                    entity.Barcode = item.ItemBarcode;
                    entity.ItemQty = item.InputNum.VarToFloat();
                    entity.RetailPrice = item.RetailPrice;
                    entity.Sequence = item.SeqNum.ToString();
                    detail.Add(entity);
                }


                SaveAndApproveTransferInternaRequest request = new SaveAndApproveTransferInternaRequest();
                request.TransferInternal = main;
                request.SheetDetailList = detail;
                request.IsApprove = true;

                bool success = sClient.SaveAndApproveTransferInternal(request);

                // On success the destination field is cleared and the draft file deleted, so the
                // next sheet starts empty; on failure both are kept.
                if (success)
                {
                    Share.Log("保存审核成功,移仓单SaveAndApprove_" + sheetid, true);
                    MessageHelper.ShowInfo("保存审核成功");
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存审核失败,移仓单SaveAndApprove_" + sheetid, true);
                    MessageHelper.ShowInfo("保存审核失败");
                }

                return success;
            }
            catch (Exception ex)
            {
                // Any exception, including one from GetSheetNo, is logged and shown to the user,
                // and the method reports failure.
                LogRecorder.AddExceptionRec("移仓单保存审核异常", "SaveAndApprove", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
    }

        /// <summary>
        /// 界面右键，其中一个行触发时，对界面进行绑定
        /// </summary>
        protected override void SetPageData()
        {
            // Only existing sheets are loaded here; a new sheet keeps whatever the user entered.
            if (SheetAgent.IsNewEntity) { return; }

            // Column aliases match what SheetAgent.ShowHistorySheet reads. RetailPrice takes the
            // barcode-unit price first, then the branch price, then the item price.
            string cols = "b.FlowId,a.Id,a.Type,a.BranchId,a.DestBranchId,d.Name DCBranchName,a.OperId,a.OperBranchId,a.ApproveOper,a.ApproveFlag,a.StageId,a.Memo as Memo,b.Sequence SeqNum, b.ItemId,b.Barcode ItemBarcode,isnull(e.BarcodeName, c.Name) as ItemName,b.TransferQty ItemQuantity,\r\n                c.Size ItemSize,ISNULL(e.RetailPrice,ISNULL(ib.RetailPrice,c.RetailPrice)) as RetailPrice,c.DeliveryUnitFactor,c.ValuationFlag,b.UnitFactor  ";

            string tables = " TransferInternal a " +
                            " inner join TransferInternalEntry b on a.Id = b.SheetId" +
                            " left join Item c on b.ItemId = c.Id" +
                            " left join ItemBarcodeUnit e on e.ItemId=b.ItemId and e.Barcode=b.Barcode" +
                            " left join   ItemBranch ib on b.ItemId = b.ItemId and ib.BranchId = a.BranchId   and ib.ItemId = b.ItemId" +
                            " left join Branch d on a.DestBranchId=d.Id  ";
            // Doubles single quotes so the id stays one SQL string literal, for example O'1
            // becomes 'O''1'; a null id becomes ''.
            string where = "and a.Id='" + (SheetAgent.SheetId ?? string.Empty).Replace("'", "''") + "'";
            SheetClient sClient = new SheetClient();
            DataTable _SheetTable = sClient.GetTableBySql(cols, tables, where);
            // A missing result means the sheet no longer exists, so the id is cleared and the form
            // closes.
            if (_SheetTable == null || _SheetTable.Rows.Count < 1) { MessageHelper.ShowInfo("单据已被删除"); SheetAgent.SheetId = string.Empty; this.Close(); return; }

            string bid = _SheetTable.Rows[0]["DestBranchId"].VarToStr();
            string bidname = _SheetTable.Rows[0]["DCBranchName"].VarToStr();
            // Rebuilds the "[id]name" text from the destination id and the branch name.
            this.txt_DestBranchId.Text = "[" + bid + "]"+bidname;
            this.btn_VoucherId.Enabled = false;
            SheetAgent.BranchId = _SheetTable.Rows[0]["BranchId"].VarToStr();
            // A sheet counts as approved only when ApproveFlag is exactly "1".
            SheetAgent.ApproveFlag = _SheetTable.Rows[0]["ApproveFlag"].VarToStr() == "1";

            // Approved sheets are read-only. The list, save buttons, item input, F5 label and item
            // box are all enabled or hidden from this one flag.
            bool isEdit = !SheetAgent.ApproveFlag;
            leftItemList1.ReSetItemList(isEdit);
            IsSaveAndApprove(isEdit);
            InputItemTxt.Visible = isEdit;
            lb_f5.Visible = isEdit;
            itemBox1.Enabled = isEdit;
            // Hands the whole result table to SheetAgent to fill the item list.
            SheetAgent.ShowHistorySheet(_SheetTable);
        }

        protected override void Print()
        {
            // An empty print list stops here with a message and prints nothing.
            List<SheetDetail> printlist = SheetAgent.GetPrintSheet();
            if (printlist.Count == 0)
            {
                MessageHelper.ShowInfo("没有可打印的数据");
                return;
            }

            PosPrint ppright = new PosPrint();
            // Prints the destination as the value decoded from the text box, under the label
            // "调入仓:".
            ppright.WriteCommonSheet("移仓单", SheetAgent.SheetId, "调入仓:", this.txt_DestBranchId.Text.DecodeValueAsStr(), printlist);  
            FactoryPrint.GetPrintObj().ExecPrint(true);    
      
        }

        /// <summary>
        /// Saves without approval (IsApprove = false). On success it clears the header and draft
        /// exactly like SaveAndApprove.
        /// </summary>
        protected override bool Save()
        {
            try
            {
                Share.Log("进入移仓单Save", true);
                SheetClient sClient = new SheetClient();
                string sheetid = SheetAgent.SheetId;
                if (sheetid.IsEmpty())
                { 
                    sheetid=sClient.GetSheetNo("IO", User.oper.BranchId);
                }

                TransferInternal main = new TransferInternal
                {
                    Id = sheetid,
                    Type = "IO",
                    BranchId = User.posBranchId,
                    DestBranchId = this.txt_DestBranchId.Text.DecodeKeyAsStr(),
                    Amount = SheetAgent.leftItemList.SumAmt(),
                    OperId = User.oper.Id,
                    OperBranchId = User.oper.BranchId,
                    OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    ApproveFlag = "1",
                    ApproveOper = User.oper.Id,
                    ApproveDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    StageId = "",
                    Memo = "[" + User.posBranchName + "]门店POS生成移仓单"
                };

                List<SheetDetail> detail = new List<SheetDetail>();

                foreach (SheetDetailItem item in SheetAgent.ItemListAll)
                {
                    SheetDetail entity = new SheetDetail();
                    entity.FlowId = item.FlowId;
                    entity.ItemId = item.ItemId;
                    entity.Barcode = item.ItemBarcode;
                    entity.ItemQty = item.InputNum.VarToFloat();
                    entity.RetailPrice = item.RetailPrice;
                    entity.Sequence = item.SeqNum.ToString();
                    detail.Add(entity);
                }

                SaveAndApproveTransferInternaRequest request = new SaveAndApproveTransferInternaRequest();
                request.TransferInternal = main;
                request.SheetDetailList = detail;
                request.IsApprove = false;

                bool success = sClient.SaveAndApproveTransferInternal(request);

                if (success)
                {
                    Share.Log("保存成功,移仓单Save_" + sheetid, true);
                    MessageHelper.ShowInfo("保存成功");
                    ClearHeader();
                    SheetAgent.ClearFile(DraftfileName);
                }
                else
                {
                    Share.Log("保存失败,移仓单Save_" + sheetid, true);
                    MessageHelper.ShowInfo("保存失败");
                }

                return success;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("移仓单保存异常", "Save", "", ex.Message, ex, "");
                MessageHelper.ShowInfo(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 从内存中 清除头部资料
        /// </summary>
        public void ClearHeader() {
            this.txt_DestBranchId.Text = "";
        }


        /// <summary>
        /// Scale type read from settings in Info_Load and passed to the scale factory on every
        /// tick.
        /// </summary>
        string Retail_WeighScale_Type = "";
        public System.Windows.Forms.Timer WeightTimer;
        /// <summary>
        /// Filled by the scale factory's UIControl call; Info_Load reads "Interval" from it.
        /// </summary>
        public Dictionary<string, string> controlParams = new Dictionary<string, string>();
        /// <summary>
        /// Replaced on every tick by the factory's out parameter.
        /// </summary>
        public Dictionary<string, string> DictSacleParams;

        /// <summary>
        /// 定时加载称重
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WeightTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps ticks from overlapping while the scale is read; Start at the
            // end runs after both success and failure, so polling continues.
            WeightTimer.Stop();
            String wrs = "0.000";
            String tmp = "0.000";
            try
            {
                CalculateWeightScale.weightCalculateFactory.GetScaleReturnParams(Retail_WeighScale_Type, out DictSacleParams);

                Boolean isstable = BaseUtil.VarToBool(DictSacleParams["IsStable"]);
                Boolean isZero = BaseUtil.VarToBool(DictSacleParams["IsZero"]);
                Boolean isSuttle = BaseUtil.VarToBool(DictSacleParams["IsSuttle"]);//是否为净重
                Boolean isOverload = BaseUtil.VarToBool(DictSacleParams["IsOverLoad"]);
                Boolean isbelowload = BaseUtil.VarToBool(DictSacleParams["IsBelowLoad"]);
                // A reading of exactly "0" is normalised to "0.000"; any other string is kept as
                // the scale returned it.
                wrs = BaseUtil.VarToStr(DictSacleParams["Weight"].Trim());
                wrs = wrs == "0" ? "0.000" : wrs;

                tmp = BaseUtil.VarToStr(DictSacleParams["TareWeight"].Trim());//皮重
                tmp = tmp == "0" ? "0.000" : tmp;

                // Publishes stability and the raw weight string on SheetAgent, replacing the
                // previous reading.
                SheetAgent._IsStable = isstable;
                SheetAgent._weight = wrs;

                // Drops a " kg" suffix and shows three decimals, for example "1.25 kg" becomes
                // 1.250.
                this.lblNumScaleWeight.Text = BaseUtil.VarToFloat(wrs.Replace(" kg", "")).ToString("f3");
                // Each light is green when its flag is true and red otherwise.
                plStable.BackColor = isstable ? Color.LawnGreen : Color.Red;
                plZero.BackColor = isZero ? Color.LawnGreen : Color.Red;
                plSuttle.BackColor = isSuttle ? Color.LawnGreen : Color.Red;
            }
            catch (Exception ex)
            {
                // Missing keys or conversion errors are logged; the lights and label keep their
                // last values.
                LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex, "");
                WeightTimer.Stop();
                wrs = "0.000";
                tmp = "0.000";
            }
            WeightTimer.Start();
        }

        /// <summary>
        /// Stops and disposes the scale timer when one was created, ignoring any error, so the base
        /// close logic still runs.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                if (WeightTimer != null)
                {
                    WeightTimer.Stop();
                    WeightTimer.Dispose();
                }
            }
            catch
            {
            }
            base.OnClosed(e);
        }
        #region 窗口自动生成代码，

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
            // Designer components are disposed only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btn_VoucherId = new BravoVo.UserControls.enterCon();
            this.panel9 = new System.Windows.Forms.Panel();
            this.txt_DestBranchId = new System.Windows.Forms.TextBox();
            this.lb_VoucherId = new System.Windows.Forms.Label();
            this.panel11 = new System.Windows.Forms.Panel();
            this.tableLayoutPanelweight = new System.Windows.Forms.TableLayoutPanel();
            this.panel_WeightNum = new System.Windows.Forms.Panel();
            this.lblNumScaleWeight = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tableLayoutPanelLightType = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.plZero = new System.Windows.Forms.Panel();
            this.plSuttle = new System.Windows.Forms.Panel();
            this.plStable = new System.Windows.Forms.Panel();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel11.SuspendLayout();
            this.tableLayoutPanelweight.SuspendLayout();
            this.panel_WeightNum.SuspendLayout();
            this.tableLayoutPanelLightType.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tableLayoutPanel7);
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 2;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 600F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.panel11, 1, 0);
            this.tableLayoutPanel7.Location = new System.Drawing.Point(0, -1);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 1;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(800, 60);
            this.tableLayoutPanel7.TabIndex = 169;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btn_VoucherId);
            this.panel3.Controls.Add(this.panel9);
            this.panel3.Controls.Add(this.lb_VoucherId);
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(600, 60);
            this.panel3.TabIndex = 0;
            // 
            // btn_VoucherId
            // 
            this.btn_VoucherId.BackgroundImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_VoucherId.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_VoucherId.defaultBackImage = global::BravoVo.Properties.Resources.btn_blue;
            this.btn_VoucherId.IsActive = 0;
            this.btn_VoucherId.labColor = System.Drawing.Color.White;
            this.btn_VoucherId.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_VoucherId.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_VoucherId.labStrText = "选择(F3)";
            this.btn_VoucherId.Location = new System.Drawing.Point(204, 15);
            this.btn_VoucherId.Name = "btn_VoucherId";
            this.btn_VoucherId.Size = new System.Drawing.Size(70, 35);
            this.btn_VoucherId.TabIndex = 176;
            this.btn_VoucherId.Click += new System.EventHandler(this.btn_VoucherId_eleClick);
            // 
            // panel9
            // 
            this.panel9.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panel9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel9.Controls.Add(this.txt_DestBranchId);
            this.panel9.Location = new System.Drawing.Point(67, 18);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(130, 27);
            this.panel9.TabIndex = 171;
            // 
            // txt_DestBranchId
            // 
            this.txt_DestBranchId.BackColor = System.Drawing.Color.White;
            this.txt_DestBranchId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_DestBranchId.Font = new System.Drawing.Font("宋体", 12F);
            this.txt_DestBranchId.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txt_DestBranchId.Location = new System.Drawing.Point(3, 3);
            this.txt_DestBranchId.Name = "txt_DestBranchId";
            this.txt_DestBranchId.ReadOnly = true;
            this.txt_DestBranchId.Size = new System.Drawing.Size(124, 19);
            this.txt_DestBranchId.TabIndex = 146;
            // 
            // lb_VoucherId
            // 
            this.lb_VoucherId.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lb_VoucherId.AutoSize = true;
            this.lb_VoucherId.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_VoucherId.Location = new System.Drawing.Point(1, 23);
            this.lb_VoucherId.Name = "lb_VoucherId";
            this.lb_VoucherId.Size = new System.Drawing.Size(63, 14);
            this.lb_VoucherId.TabIndex = 169;
            this.lb_VoucherId.Text = "调入仓：";
            // 
            // panel11
            // 
            this.panel11.AutoSize = true;
            this.panel11.Controls.Add(this.tableLayoutPanelweight);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(600, 0);
            this.panel11.Margin = new System.Windows.Forms.Padding(0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(200, 60);
            this.panel11.TabIndex = 1;
            // 
            // tableLayoutPanelweight
            // 
            this.tableLayoutPanelweight.AutoScroll = true;
            this.tableLayoutPanelweight.ColumnCount = 4;
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanelweight.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelweight.Controls.Add(this.panel_WeightNum, 2, 0);
            this.tableLayoutPanelweight.Controls.Add(this.tableLayoutPanelLightType, 1, 0);
            this.tableLayoutPanelweight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelweight.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelweight.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelweight.Name = "tableLayoutPanelweight";
            this.tableLayoutPanelweight.RowCount = 1;
            this.tableLayoutPanelweight.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelweight.Size = new System.Drawing.Size(200, 60);
            this.tableLayoutPanelweight.TabIndex = 145;
            // 
            // panel_WeightNum
            // 
            this.panel_WeightNum.AutoSize = true;
            this.panel_WeightNum.Controls.Add(this.lblNumScaleWeight);
            this.panel_WeightNum.Controls.Add(this.label5);
            this.panel_WeightNum.Location = new System.Drawing.Point(70, 0);
            this.panel_WeightNum.Margin = new System.Windows.Forms.Padding(0);
            this.panel_WeightNum.Name = "panel_WeightNum";
            this.panel_WeightNum.Size = new System.Drawing.Size(110, 57);
            this.panel_WeightNum.TabIndex = 141;
            // 
            // lblNumScaleWeight
            // 
            this.lblNumScaleWeight.AutoSize = true;
            this.lblNumScaleWeight.Font = new System.Drawing.Font("宋体", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNumScaleWeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblNumScaleWeight.Location = new System.Drawing.Point(0, 22);
            this.lblNumScaleWeight.Margin = new System.Windows.Forms.Padding(0);
            this.lblNumScaleWeight.Name = "lblNumScaleWeight";
            this.lblNumScaleWeight.Size = new System.Drawing.Size(110, 35);
            this.lblNumScaleWeight.TabIndex = 1;
            this.lblNumScaleWeight.Text = "0.000";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(24, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 21);
            this.label5.TabIndex = 0;
            this.label5.Text = "重量(kg)";
            // 
            // tableLayoutPanelLightType
            // 
            this.tableLayoutPanelLightType.AutoScroll = true;
            this.tableLayoutPanelLightType.ColumnCount = 2;
            this.tableLayoutPanelLightType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelLightType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelLightType.Controls.Add(this.label4, 1, 1);
            this.tableLayoutPanelLightType.Controls.Add(this.label12, 1, 0);
            this.tableLayoutPanelLightType.Controls.Add(this.label3, 1, 2);
            this.tableLayoutPanelLightType.Controls.Add(this.plZero, 0, 2);
            this.tableLayoutPanelLightType.Controls.Add(this.plSuttle, 0, 1);
            this.tableLayoutPanelLightType.Controls.Add(this.plStable, 0, 0);
            this.tableLayoutPanelLightType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelLightType.Location = new System.Drawing.Point(10, 0);
            this.tableLayoutPanelLightType.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelLightType.Name = "tableLayoutPanelLightType";
            this.tableLayoutPanelLightType.RowCount = 3;
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanelLightType.Size = new System.Drawing.Size(60, 60);
            this.tableLayoutPanelLightType.TabIndex = 142;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(20, 20);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 19);
            this.label4.TabIndex = 143;
            this.label4.Text = "净重";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label12.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.Location = new System.Drawing.Point(20, 0);
            this.label12.Margin = new System.Windows.Forms.Padding(0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(40, 20);
            this.label12.TabIndex = 141;
            this.label12.Text = "稳定";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(20, 40);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 20);
            this.label3.TabIndex = 142;
            this.label3.Text = "零位";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // plZero
            // 
            this.plZero.BackColor = System.Drawing.Color.Red;
            this.plZero.Location = new System.Drawing.Point(3, 43);
            this.plZero.Name = "plZero";
            this.plZero.Size = new System.Drawing.Size(14, 14);
            this.plZero.TabIndex = 142;
            // 
            // plSuttle
            // 
            this.plSuttle.BackColor = System.Drawing.Color.Red;
            this.plSuttle.Location = new System.Drawing.Point(3, 23);
            this.plSuttle.Name = "plSuttle";
            this.plSuttle.Size = new System.Drawing.Size(14, 13);
            this.plSuttle.TabIndex = 142;
            // 
            // plStable
            // 
            this.plStable.BackColor = System.Drawing.Color.Red;
            this.plStable.Location = new System.Drawing.Point(3, 3);
            this.plStable.Name = "plStable";
            this.plStable.Size = new System.Drawing.Size(14, 13);
            this.plStable.TabIndex = 141;
            // 
            // Sheet_TransferInternalInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Sheet_TransferInternalInfo";
            this.Text = "DeliveryReturningInfo";
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.tableLayoutPanelweight.ResumeLayout(false);
            this.tableLayoutPanelweight.PerformLayout();
            this.panel_WeightNum.ResumeLayout(false);
            this.panel_WeightNum.PerformLayout();
            this.tableLayoutPanelLightType.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Panel panel3;

        private BravoVo.UserControls.enterCon btn_VoucherId;
        private System.Windows.Forms.Panel panel9;
        /// <summary>
        /// Read-only in the designer; in this class its text is set only by ShowSelectOne,
        /// SetPageData and ClearHeader.
        /// </summary>
        private System.Windows.Forms.TextBox txt_DestBranchId;
        private System.Windows.Forms.Label lb_VoucherId;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelweight;
        private System.Windows.Forms.Panel panel_WeightNum;
        private System.Windows.Forms.Label lblNumScaleWeight;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelLightType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel plZero;
        private System.Windows.Forms.Panel plSuttle;
        private System.Windows.Forms.Panel plStable;

        #endregion
    }
}
