/*
 * Prints a pre-packaged fresh-goods label. ExecPrint validates an item and builds a scale-style
 * barcode string from a prefix, the 5-digit item code and either the amount or the weight. It
 * stores that with the other label text in _printInfo and sends a PrintDocument to the configured
 * printer. The PrintPage handler reads _printInfo and _printRowCount, draws a Code 128 image from
 * CreateBarcodeImage, the barcode text and each enabled field, then clears that shared state.
 * Label size, field switches and barcode settings are read once, when the instance is created.
 */
using PriroVex;

using Quanerel.Core;

using BravoVo.App_Code;
using BravoVo.RetailPos;

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

using System.ServiceModel;

using BarcodeLib;


namespace BravoVo.WxPrint
{
    /// <summary>
    /// Owns a brush, two fonts and possibly a barcode image, so callers should dispose each
    /// instance after printing.
    /// </summary>
    public class YbPrint:IDisposable
    {
        /// <summary>
        /// Label width and height in millimetres, 32 by 19 when the setting is not a number;
        /// ExecPrint converts them to hundredths of an inch for the paper size.
        /// </summary>
        int _printWidth = BaseUtil.VarToInt(BufferList.GetSysSettingById("YbPrintWidth").Value, 32);
        int _printHeight = BaseUtil.VarToInt(BufferList.GetSysSettingById("YbPrintHeight").Value, 19);
        /// <summary>
        /// Number of layout rows: one for the barcode plus one per enabled field, recomputed by
        /// each ExecPrint call.
        /// </summary>
        int _printRowCount = 1;
        bool _isYbPrintItemId = BufferList.GetSysSettingById("YbPrintItemId").Value == "1";
        bool _isYbPrintItemName = BufferList.GetSysSettingById("YbPrintItemName").Value == "1";
        bool _isYbPrintItemWeight = BufferList.GetSysSettingById("YbPrintItemWeight").Value == "1";
        bool _isYbPrintItemAmt = BufferList.GetSysSettingById("YbPrintItemAmt").Value == "1";
        bool _isYbPrintItemValidData = BufferList.GetSysSettingById("YbPrintItemValidData").Value == "1";
        bool _isYbPrintItemPrice = BufferList.GetSysSettingById("YbPrintItemPrice").Value == "1";

        System.Drawing.Brush _myBrush = new SolidBrush(Color.Black);
        //条码内容字体
        System.Drawing.Font _myBaecodeFont = new Font("宋体", 8, System.Drawing.FontStyle.Regular);

        System.Drawing.Font _myFont = new Font("宋体", 9, System.Drawing.FontStyle.Regular);

        private Image _barcodeImage { get; set; }
        private int _barcodeImageloctionX { get; set; }
        private int _bracodeLoctionX { get; set; }
        private RetailPos.YBPrintInfo _printInfo = new RetailPos.YBPrintInfo();
        /// <summary>
        /// Decimal places used when the amount is scaled into the barcode; it also sets the amount
        /// limits checked in ExecPrint.
        /// </summary>
        int _pointCount = BaseUtil.VarToInt(BufferList.GetSysSettingById("Fresh_Money_Decimal").Value, 2);
        string _startCode = BaseUtil.VarToStr(BufferList.GetSysSettingById("Fresh_BarCode_Mark").Value, "22");
        /// <summary>
        /// "0" puts the amount in the barcode; any other value puts the weight in grams.
        /// </summary>
        string cmbCodeType = BaseUtil.VarToStr(BufferList.GetSysSettingById("Fresh_13ScalesCode_Flag").Value, "0");
        bool Pos_Scale_KGtoG = BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1";

        #region 预包装打印

        /// <summary>
        /// 预包装打印
        /// </summary>
        /// <param name="item"></param>
        public void ExecPrint(JalnoVo.Item item)
        {
            // Keeps the weight below 100, so qty*1000 in the weight branch stays within five
            // digits.
            if (item.ItemQty >= 100)
            {
                throw new ExceptionInfo(string.Format("商品{0}[{1}]数量必须小于100，请核实！", item.Id, item.ItemName));
            }
            // The barcode carries exactly five item-code characters after the prefix.
            if (item.BarCode.Trim().Length != 5)
            {
                throw new ExceptionInfo("生鲜商品条码必须为5位");
            }
            
            double retailAmt = item.ItemQty * item.RetailPrice;
            // Each limit keeps the amount, scaled by 10^_pointCount, within five digits. With 2
            // places, 999.99 becomes 99999; 1000 would need six.
            if (_pointCount == 0 && retailAmt >= 100000)
            {
                throw new ExceptionInfo(string.Format("生鲜设置：条码金额有效小数位数为0位，商品{0}[{1}]金额必须小于100000，请核实！", item.Id, item.ItemName));
            }
            if (_pointCount == 1 && retailAmt >= 10000)
            {
                throw new ExceptionInfo(string.Format("生鲜设置：条码金额有效小数位数为1位，商品{0}[{1}]金额必须小于10000，请核实！", item.Id, item.ItemName));
            }
            if (_pointCount >= 2 && retailAmt >= 1000)
            {
                throw new ExceptionInfo(string.Format("生鲜设置：条码金额有效小数位数为2位，商品{0}[{1}]金额必须小于1000，请核实！", item.Id, item.ItemName));
            }

            string printerName = BufferList.GetSysSettingById("YBZ_Printer").Value;
            if (string.IsNullOrEmpty(printerName)) {
                throw new ExceptionInfo(string.Format("请选择预包装打印机"));
            }

            // Counts the barcode row plus each enabled field. With no fields the count is raised
            // to 2, so PrintPage never divides by a one-row layout.
            _printRowCount = 1;
            _printRowCount = _isYbPrintItemId ? _printRowCount += 1 : _printRowCount;
            _printRowCount = _isYbPrintItemName ? _printRowCount += 1 : _printRowCount;
            _printRowCount = _isYbPrintItemWeight ? _printRowCount += 1 : _printRowCount;
            _printRowCount = _isYbPrintItemAmt ? _printRowCount += 1 : _printRowCount;
            _printRowCount = _isYbPrintItemValidData ? _printRowCount += 1 : _printRowCount;
            _printRowCount = _isYbPrintItemPrice ? _printRowCount += 1 : _printRowCount;
            if (_printRowCount == 1)
            {
                _printRowCount = _printRowCount + 1;
            }
            
            // Labels under 20 mm high get a smaller font, 7 pt with more than four rows and 8 pt
            // otherwise.
            if (_printHeight < 20)
            {
                _myFont = new System.Drawing.Font("宋体", _printRowCount > 4 ? 7 : 8, System.Drawing.FontStyle.Regular);
            }

            string sxBarcode = string.Empty;

            string barCode = BaseUtil.VarToStr(item.BarCode).Trim();
            double qty = BaseUtil.VarToFloat(item.ItemQty, 3);
            double rPrice = BaseUtil.VarToFloat(item.RetailPrice, 2);
            double rAmt = BaseUtil.VarToFloat(rPrice * qty, 2);

            sxBarcode = _startCode + barCode;



            // Amount branch example: 12.34 with 2 places gives 1234, padded to "01234"; with
            // prefix "22" and code "12345" the result is "2212345012340".
            if (cmbCodeType.Equals("0"))
            {
                string x = Convert.ToInt32(rAmt * Math.Pow(10, _pointCount)).ToString().PadLeft(5, '0');
                sxBarcode = sxBarcode + x.Substring(0, 5) + "0";
            }
            else
            {
                // Weight branch example: 1.25 kg gives "1250", padded to "01250". Only the first
                // five characters are kept, which drops any digits past five.
                string x = (qty * 1000).ToString().PadLeft(5, '0').Substring(0, 5);
                sxBarcode = sxBarcode + x + "0";
            }


            // A fresh YBPrintInfo is filled here because PrintPage sets _printInfo to null after
            // drawing.
            _printInfo = new YBPrintInfo();
            _printInfo.ItemId = item.Id;
            _printInfo.ItemName = item.ItemName;

            _printInfo.SxBarcode = sxBarcode;

            // Items with ValuationFlag "1" are sold by weight and show "斤" or "kg", depending on
            // the Pos_Scale_KGtoG setting. Other items show their own unit name.
            _printInfo.UnitName = BaseUtil.VarToStr("1".Equals(item.ValuationFlag) ? Pos_Scale_KGtoG ? "斤" : "kg" : item.UnitName);
            _printInfo.RetailQty = BaseUtil.VarToStr(qty);
            _printInfo.RetailAmt = BaseUtil.VarToStr(rAmt);
            _printInfo.RetailPrice = BaseUtil.VarToStr(rPrice);
            // Expiry is today plus the shelf life in days. It is left empty when the shelf life is
            // zero or less, and PrintPage then skips that row.
            _printInfo.VailidData = BaseUtil.VarToInt(item.ShelfLife) <= 0 ? "" : DateTime.Now.AddDays(BaseUtil.VarToInt(item.ShelfLife)).ToString("yyyy-MM-dd");

            var mainPrintDocument = new PrintDocument();
            try
            {
                mainPrintDocument.DocumentName = _printInfo.ItemId + "_" + DateTime.Now.ToString("HHmmss");
              

                //设置打印纸张大小
                mainPrintDocument.DefaultPageSettings.PaperSize = new PaperSize("Custom", (int)(_printWidth / 25.4 * 100), (int)(_printHeight / 25.4 * 100));
                mainPrintDocument.PrintPage += new PrintPageEventHandler(this.mainPrintDocument_PrintPage);

                // StandardPrintController prints without the status dialog that a default WinForms
                // print shows.
                mainPrintDocument.PrintController = new StandardPrintController();
                mainPrintDocument.PrinterSettings.PrinterName = printerName;
                mainPrintDocument.Print();
            }
            catch (Exception ex)
            {
                // Print errors are logged, then rethrown with the printer name so the caller sees
                // which device failed.
                LogRecorder.AddExceptionRec("YbPrint", "ExecPrint","", "驱动打印错误("+printerName+")", ex);
                throw new ExceptionInfo("驱动打印错误(" + printerName + ")" + ex.Message);
            }
            finally
            {
                // Runs whether or not printing succeeded.
                mainPrintDocument.Dispose();
            }

        }

        int _loctionX { get; set; }
        int _loctionY=0;
        /// <summary>
        /// Draws the one-page label from _printInfo set by ExecPrint. Rows go in this order:
        /// barcode image, barcode text, code, name, expiry, weight, price, amount.
        /// </summary>
        private void mainPrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            int printWidth = 0;
            int printHeight = 0;

            printWidth = e.PageSettings.PaperSize.Width;
            printHeight = e.PageSettings.PaperSize.Height;
            // Returns if the label was already drawn and _printInfo was cleared.
            if (_printInfo == null) return;
            // The image gets four fifths of the page width and one row's share of the height. With
            // a 125-wide page that is 100, which is also the minimum CreateBarcodeImage allows.
            _barcodeImage = CreateBarcodeImage(_printInfo.SxBarcode, printWidth * 4 / 5, printHeight / _printRowCount);
            // Text left margin: half the space left after n-1 rows' share of the width. With width
            // 125 and 3 rows, 125*2/3 = 83 and (125-83)/2 = 21.
            _loctionX = (printWidth - printWidth * (_printRowCount - 1) / _printRowCount) / 2;

            _barcodeImageloctionX = BaseUtil.VarToInt((printWidth - _barcodeImage.Width) / 2);
            try
            {
                e.Graphics.DrawImage(_barcodeImage, _barcodeImageloctionX, 2, _barcodeImage.Width, _barcodeImage.Height);

                // Leaves the height below the image, less a 10-unit gap, to be split evenly among
                // the text rows.
                printHeight = printHeight - _barcodeImage.Height - 10;

                _loctionY = _barcodeImage.Height + 2;
                //打印条码字符

                try
                {
                    // Centres the barcode digits under the image; if measuring fails, they start
                    // at the text margin instead.
                    SizeF temp = e.Graphics.MeasureString(_printInfo.SxBarcode, _myBaecodeFont);
                    _bracodeLoctionX = BaseUtil.VarToInt((printWidth - temp.Width) / 2);
                }
                catch (Exception) {
                    _bracodeLoctionX = _loctionX;
                };
                e.Graphics.DrawString(_printInfo.SxBarcode, _myBaecodeFont, _myBrush, _bracodeLoctionX, _loctionY);

                int lineheight = printHeight / _printRowCount;
                // i counts rows drawn and starts at 1, so the first field sits one row below the
                // barcode text. The j*i term adds one unit of spacing per row.
                int i = 1, j = 1;
                //编码
                if (_isYbPrintItemId)
                {
                    e.Graphics.DrawString("编码:" + _printInfo.ItemId, _myFont, _myBrush, _loctionX, _loctionY + (i * lineheight + j * i));
                    i++;
                }
                //名称
                if (_isYbPrintItemName)
                {
                    e.Graphics.DrawString("名称:" + _printInfo.ItemName, _myFont, Brushes.Black, _loctionX, _loctionY + (i * lineheight + j * i));
                    i++;
                }
                //有效期
                if (_isYbPrintItemValidData&&!string.IsNullOrEmpty(_printInfo.VailidData))
                {
                    e.Graphics.DrawString("有效期:" + _printInfo.VailidData, _myFont, _myBrush, _loctionX, _loctionY + (i * lineheight + j * i));
                    i++;
                }
                //重量
                if (_isYbPrintItemWeight)
                {
                    e.Graphics.DrawString("重量:" + _printInfo.RetailQty + (string.IsNullOrEmpty(_printInfo.UnitName) ? "" : _printInfo.UnitName), _myFont, _myBrush, _loctionX, _loctionY + (i * lineheight + j * i));
                    i++;
                }
                //单价
                if (_isYbPrintItemPrice)
                {
                    e.Graphics.DrawString("价格:" + _printInfo.RetailPrice, _myFont, _myBrush, _loctionX, _loctionY + (i * lineheight + j * i));
                    i++;
                }
                //金额
                if (_isYbPrintItemAmt)
                {
                    e.Graphics.DrawString("金额:￥" + _printInfo.RetailAmt, _myFont, _myBrush, _loctionX, _loctionY + (i * lineheight + j * i));
                    i++;
                }

                // A label is always a single page.
                e.HasMorePages = false;
            }
            catch (Exception ex)
            {
                throw new ExceptionInfo(string.Format("商品预包装:{0}[{1}]打印失败", _printInfo.ItemId, _printInfo.ItemName) + ex.Message);
            }
            // Clears the per-label state so a repeated PrintPage call draws nothing.
            _barcodeImage = null;
            _loctionX = 0;
            _bracodeLoctionX = 0;
            _printInfo = null;
        }

        /// <summary>
        /// 创建条形码图片
        /// </summary>
        /// <param name="barcodeStr"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Image CreateBarcodeImage(string barcodeStr, int width, int height)
        {

            // Widths under 100 are raised to 100, so the requested width is a lower bound.
            if (width < 100) { width = 100; };
            Barcode wbarcode = new Barcode();
            wbarcode.RotateFlipType = RotateFlipType.RotateNoneFlipNone;
            // Asks BarcodeLib to put its text label at the bottom centre of the image.
            wbarcode.LabelPosition = LabelPositions.BOTTOMCENTER;

            Image barcode = wbarcode.Encode(
                BarcodeLib.TYPE.CODE128,
                barcodeStr,
                Color.Black,
                Color.White,
                width,
                height
            );

            return barcode;
        }

        #endregion


        #region 释放资源
        /// <summary>
        /// Disposes the current _myFont, the barcode font, the brush and any barcode image still
        /// held.
        /// </summary>
        public void Dispose()
        {
            _myFont.Dispose();
            _myBaecodeFont.Dispose();
            _myBrush.Dispose();
            if (_barcodeImage != null)
            {
                _barcodeImage.Dispose();
            }
        }

        #endregion
    }
}
