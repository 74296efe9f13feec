/*
 * Runs a goods pre-packaging sheet that prints labels for its lines. On load it reads system
 * settings to decide whether a scale is polled and to fill the barcode prefix, amount decimals and
 * barcode format fields. When a scale type is configured, a timer reads the scale through the
 * weight factory, shows the weight and sets three status panels green or red. Approving validates
 * the sheet, gathers its lines, starts the label printing tool if no matching process is running,
 * and appends label text to a file whose location comes from the same registry value used to start
 * the tool.
 */
using System;
using CalculateWeightScale;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Quanerel.Core;
using PriroVex;
using DorraVik;
using MiraRen;
using BravoVo.App_Code;
using ElleRio.Sheet;
using ZenveVia;
using VelleVel;
using Microsoft.Win32;
using PelroTor;

namespace BravoVo.SheetInfo
{
    public partial class Sheet_YbBarcodePrint : SheetItemBasePage
    {
        public Sheet_YbBarcodePrint()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sheet type is set first because it is passed to LoadItemBox and read by the shared
        /// SheetAgent checks later.
        /// </summary>
        protected override void Info_Load()
        {
            title = "商品预包装";

            Share.Log("进入商品预包装Info_Load", true);

            SheetAgent.sheetType = "YB";
            //不强制要求显示等级
            SheetAgent.isShowGrade = false;
            itemBox1.LoadItemBox(true, false, false, SheetAgent.sheetType);

            #region <称重控制区域>
            // A setting of "0" or empty means no scale and hides the weight display; any other
            // value is passed to the factory as the scale type.
            Retail_WeighScale_Type = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
            //使用类型：0-无电子秤
            if (Retail_WeighScale_Type == "0" || string.IsNullOrEmpty(Retail_WeighScale_Type))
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
                    //加载对应的称参数到当前界面
                    weightCalculateFactory.UIControl(Retail_WeighScale_Type, controlParams);

                    //启动称实时取出来再页面显示称重情况
                    WeightTimer = new System.Windows.Forms.Timer();
                    // The interval comes from controlParams, which UIControl fills; if UIControl
                    // throws or the "Interval" key is missing, the error is logged and the timer
                    // is never enabled, so the form runs without live weight.
                    WeightTimer.Interval = BaseUtil.VarToInt(controlParams["Interval"]);
                    WeightTimer.Enabled = true;
                    WeightTimer.Tick += new EventHandler(WeightTimer_Tick);
                }
                catch (Exception ex)
                {
                    LogRecorder.AddExceptionRec("SheetBarcodePrint", "Info_Load", "", ex.Message, ex);                    
                }
            }
            #endregion

            btnSaveAndApprove.Text = "标签打印";

            /*-----单据打印生成条码初始化-----*/

            //电子称条码标识码：系统设置中的生鲜电子秤条码标识码
            string strCodeStart = BufferList.GetSysSettingById("Fresh_BarCode_Mark").Value;
            //金额小数位数，系统设置中的金额有效小数位数（现仅用于金额码）
            int iAmtCount = Convert.ToInt32(BufferList.GetSysSettingById("Fresh_Money_Decimal").Value);

            //加载到界面
            txtCodeStart.Text = strCodeStart.Trim();
            // Fresh_Money_Decimal must be an integer string; anything else makes Convert.ToInt32
            // throw out of Info_Load.
            txtAmtCount.Text = iAmtCount.ToString();

            //条码格式默认值，系统设置中的生鲜电子称条码标识
            string sel_type = BufferList.GetSysSettingById("Fresh_13ScalesCode_Flag").Value;
            // Only "1" selects index 1 (13-digit weight code); any other value, empty included,
            // selects index 0 (13-digit amount code), the format for which SaveBarcodePrintData
            // builds amount digits.
            if (sel_type.Equals("1"))
            {
                cmbCodeType.SelectedIndex = 1;
            }
            else
            {
                cmbCodeType.SelectedIndex = 0;
            }

        }

        protected override bool Validation()
        {
            Share.Log("进入商品预包装Validation", true);
            if (!SheetAgent.Validation(false)) return false;

            // The stock flag check runs only when the sheet has at least one line.
            if (SheetAgent.ItemListAll.Count > 0)
            {
                if (!SheetAgent.NoStockFlag()) return false;
            }
            // This success log is written before the prefix check, which can still reject the
            // sheet.
            Share.Log("商品预包装Validation_成功", true);

            //验证
            if (String.IsNullOrEmpty(txtCodeStart.Text.Trim()))
            {
                MessageHelper.ShowInfo("请到后台生鲜设置中配置【电子秤标识码】");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds one SheetDetail per line without merging repeated items; SaveBarcodePrintData
        /// sums them by item id. Returns true whether or not the tool started or the file was
        /// written.
        /// </summary>
        protected override bool SaveAndApprove()
        {
            List<SheetDetail> details = new List<SheetDetail>();

            foreach (SheetDetailItem sitem in SheetAgent.ItemListAll)
            {
                SheetDetail detail = new SheetDetail();

                detail.ItemId = sitem.ItemId;
                detail.ItemQty = BaseUtil.VarToFloat(sitem.InputNum);
                detail.ItemName = sitem.ItemName;
                detail.RetailPrice = sitem.RetailPrice;
                detail.Barcode = sitem.ItemBarcode;      //用于打印条码，故新增了条码字段
                details.Add(detail);
            }

            // If the registry gives no path, Process.Start with an empty file name throws,
            // OpenBarcodePrintTool returns false and no label data is written.
            if (OpenBarcodePrintTool())
                SaveBarcodePrintData(details);

            return true;
        }

        /// <summary>
        /// 打开价签打印工具
        /// </summary>
        /// <returns></returns>
        private bool OpenBarcodePrintTool()
        {
            bool bSuccess = false;
            try
            {
                // With one or more matching processes, no new one is started and the method still
                // reports success.
                Process[] p = Process.GetProcessesByName("km_barcode_print");
                if (p.Length < 1)
                {
                    ProcessStartInfo psi = new ProcessStartInfo
                    {
                        FileName = ReadRegPriceTagToolDir(),
                        Arguments = "WXCD/CHUDA",
                        UseShellExecute = false
                    };
                    Process.Start(psi);
                }
                bSuccess = true;
                Share.Log("成功打开价签打印工具！", true);
            }
            catch (Exception ex)
            {
                bSuccess = false;
                LogRecorder.AddExceptionRec("打开价签打印工具失败", "OpenBarcodePrintTool", "", ex.Message, ex);
            }
            return bSuccess;
        }

        /// <summary>
        /// 读取注册表中价签工具路径信息
        /// </summary>
        /// <returns></returns>
        private string ReadRegPriceTagToolDir()
        {
            String positon = String.Empty;
            try
            {
                RegistryKey localMachine = Registry.LocalMachine;
                // The key is opened read-only, so no write rights on HKLM are needed.
                RegistryKey priceTagToolKey = localMachine.OpenSubKey(@"SOFTWARE\VALLANOR\PriceTagTool", false);
                // A missing key leaves the result empty.
                if (priceTagToolKey != null)
                {
                    // If the value is absent, GetValue returns null and ToString throws; the catch
                    // logs it and returns an empty string.
                    positon = priceTagToolKey.GetValue("PriceTagToolDir").ToString();
                    priceTagToolKey.Close();
                }
                localMachine.Close();

                return positon;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("读取注册表价签工具路径信息失败", "ReadRegPriceTagToolDir", "", ex.Message, ex);
                return String.Empty;
            }
        }

        /// <summary>
        /// 保存需要打印标签的商品数据
        /// </summary>
        private void SaveBarcodePrintData(List<SheetDetail> retailEntryList)
        {
            //打印条码单-写入txt中的数据
            FileStream barcodefs = null;
            StreamWriter barcodesw = null;
            try
            {
                //商品的id，以逗号隔开
                IList<string> ItemIds = (retailEntryList.GroupBy(p => p.ItemId).Select(x => x.Key.Trim().Replace("'", "''")).ToList());
                string itemids = "'" + string.Join("','", ItemIds) + "'";


                Dictionary<string, string> dictItemList = null;
                string strItemNum = "";
                dictItemList = new Dictionary<string, string>();
                foreach (var item in retailEntryList)
                {
                    strItemNum = "";
                    dictItemList[item.ItemId] = strItemNum;
                }

                //求商品数量购买合计
                Dictionary<string, double> dict = new Dictionary<string, double>();
                Dictionary<string, string> barCode = new Dictionary<string, string>();
                // Sums ItemQty per item id: two lines of one item with 0.5 and 1.25 give 1.75.
                // Groups use the untrimmed id but keys are trimmed, so two ids differing only by
                // trailing spaces make dict.Add throw, which goes to the retry path.
                var dictItem = (retailEntryList.GroupBy(p => p.ItemId).Select(x => new { ItemId = x.Key.Trim(), ItemNum = x.Sum(p => p.ItemQty) }).ToList());
                foreach (var item in dictItem)
                {
                    dict.Add(item.ItemId, item.ItemNum);
                }

                //打印条码单-写入txt的路径及名称
                string barcodefilename = this.ReadRegPriceTagToolDir().Replace(@"km_barcode_print", "") + @"barcode.txt";
                // An existing file is appended to, so labels from several prints accumulate until
                // the tool clears it.
                if (!File.Exists(barcodefilename))
                {
                    barcodefs = new FileStream(barcodefilename, FileMode.Create, FileAccess.Write);
                }
                else
                {
                    barcodefs = new FileStream(barcodefilename, FileMode.Append, FileAccess.Write);
                }
                // Written in GB2312 so Chinese item names reach the tool in that encoding.
                barcodesw = new StreamWriter(barcodefs, Encoding.GetEncoding("GB2312"));

                ItemBLL bll = new ItemBLL();
                System.Data.DataTable dt = bll.GetSheetBarcodePrintData(itemids, User.posBranchId);

                string BarcodeResult = this.txtCodeStart.Text.Trim();
                int AmtCount = BaseUtil.VarToInt(this.txtAmtCount.Text.Trim());

                foreach (DataRow row in dt.Rows)
                {
                    string thisBarcodeStr = String.Empty;
                    string subNo = BaseUtil.VarToStr(row["item_subno"]).Trim();
                    // Quantity is the summed amount of the dict entries whose trimmed key equals
                    // the row's trimmed item_no; price and amount then come from that count.
                    double count = BaseUtil.VarToFloat
                    (
                        dict.Where(x => x.Key.Trim() == BaseUtil.VarToStr(row["item_no"]).Trim()).Select(x => x.Value).Sum(),
                        3
                    );
                    double price = BaseUtil.VarToFloat(row["sale_price"], 2);
                    double amount = BaseUtil.VarToFloat((count * price), 2);

                    //对应生成13条码
                    thisBarcodeStr = (BarcodeResult + subNo);

                    //生成条码时要分情况只需要电子秤的条码类型
                    if (cmbCodeType.SelectedIndex == 0)
                    {
                        // 金额AmtCount小数
                        int nAmount = Convert.ToInt32(amount * Math.Pow(10, AmtCount));

                        // Scales the amount by 10^AmtCount and pads to five digits; with amount
                        // 22.73 and AmtCount 2 this gives 2273, "02273", and "022730" is appended
                        // after prefix and item_subno. A value over five digits keeps only its
                        // first five: 123456 gives "12345".
                        string StrAmount = nAmount.ToString().PadLeft(5, '0');

                        thisBarcodeStr = thisBarcodeStr + (StrAmount.Substring(0, 5) + "0");
                    }
                    if (cmbCodeType.SelectedIndex == 1)
                    {
                    }
                    if (cmbCodeType.SelectedIndex == 2)// 18位重量金额码
                    {
                    }
                    if (cmbCodeType.SelectedIndex == 3) //18位重量单价码
                    {
                    }
                    if (cmbCodeType.SelectedIndex == 4)  //18位金额重量码
                    {
                    }
                    if (cmbCodeType.SelectedIndex == 5)  //18位单价重量码
                    {
                    }
                        // For every format index other than 0, CodeResult holds only the prefix
                        // and item_subno.
                        row["CodeResult"] = thisBarcodeStr;
                }

                //打印条码单，写入txt中
                string barcodestr = string.Empty;
                // The print text is built from the rows, now holding CodeResult, together with the
                // per-item totals, and written in one call.
                barcodestr = bll.GetSheetBarcodePrintStr(dt, dict);

                barcodesw.Write(barcodestr);
                barcodesw.Flush();
                // The writer is closed before the underlying stream it wraps.
                barcodesw.Close();
                barcodefs.Close();

                Share.Log("成功保存需要打印标签的商品数据！", true);
            }
            catch(Exception ex)
            {
                // iCount is a form field, not reset here, so only the first failure on this form
                // triggers a retry; a failing retry raises it to 2 and stops.
                iCount++;
                LogRecorder.AddExceptionRec("第" + iCount.ToString() + "次保存需要打印标签的商品数据失败", "SaveBarcodePrintData", "", ex.Message, ex);
                try
                {
                    // Releasing the stream lets the retry open the file again.
                    if (barcodefs != null) barcodefs.Dispose();
                }
                catch { }
                //失败时重试一次
                if (iCount == 1)
                {
                    // The one-second wait before retrying blocks the UI thread.
                    System.Threading.Thread.Sleep(1000);
                    SaveBarcodePrintData(retailEntryList);
                }
            }
        }

        /// <summary>
        /// Stopping first keeps a slow scale read from overlapping the next tick; the timer is
        /// restarted at the end even after an error, so polling continues after failures.
        /// </summary>
        private void WeightTimer_Tick(object sender, EventArgs e)
        {
            WeightTimer.Stop();

            string weight = "0.000";
            string weightTare = "0.000";
            bool isOverLoad = false;
            bool IsBelowLoad = false;

            try
            {
                // The factory fills DictSacleParams; a missing key among those read below throws
                // and is logged.
                weightCalculateFactory.GetScaleReturnParams(Retail_WeighScale_Type, out DictSacleParams);

                bool isStable = BaseUtil.VarToBool(DictSacleParams["IsStable"]);
                bool isZero = BaseUtil.VarToBool(DictSacleParams["IsZero"]);
                bool isSuttle = BaseUtil.VarToBool(DictSacleParams["IsSuttle"]);

                isOverLoad = BaseUtil.VarToBool(DictSacleParams["IsOverLoad"]);
                IsBelowLoad = BaseUtil.VarToBool(DictSacleParams["IsBelowLoad"]);

                weight = BaseUtil.VarToStr(DictSacleParams["Weight"].Trim());
                // A bare "0" from the scale is shown as "0.000".
                weight = weight == "0" ? "0.000" : weight;

                weightTare = BaseUtil.VarToStr(DictSacleParams["TareWeight"].Trim());
                weightTare = weightTare == "0" ? "0.000" : weightTare;


                // Stability and the raw weight string are published on SheetAgent for the shared
                // sheet code.
                SheetAgent._IsStable = isStable;
                SheetAgent._weight = weight;
                

                // Drops a " kg" suffix and shows three decimals: "1.5 kg" becomes "1.500".
                lblNumScaleWeight.Text = BaseUtil.VarToFloat(weight.Replace(" kg", "")).ToString("f3");
               
                plStable.BackColor = isStable ? Color.LawnGreen : Color.Red;
                plZero.BackColor = isZero ? Color.LawnGreen : Color.Red;
                plSuttle.BackColor = isSuttle ? Color.LawnGreen : Color.Red;
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("称重异常", "WeightTimer_Tick", "", ex.Message, ex);
                WeightTimer.Stop();

                weight = "0.000";
                weightTare = "0.000";
            }
            WeightTimer.Start();
        }

        /// <summary>
        /// Stops and disposes the timer so no tick reaches disposed controls; errors are swallowed
        /// so base.OnClosed still runs.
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
            catch { }
            base.OnClosed(e);
        }
    }
}
