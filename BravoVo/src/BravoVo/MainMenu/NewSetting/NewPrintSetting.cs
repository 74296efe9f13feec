using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BravoVo.App_Code;
using Quanerel.Core;

namespace BravoVo.MainMenu.NewSetting
{
    /// <summary>
    /// 打印设置：驱动打印机、打印模板、指令打印端口和型号、打印份数、小票标题和页脚；预包装标签打印在子页设置。
    /// </summary>
    public partial class NewPrintSetting : SettingPage
    {
        /// <summary>
        /// 加载时显示的值，保存时只写入修改过的项
        /// </summary>
        private Dictionary<string, string> loaded = new Dictionary<string, string>();

        public NewPrintSetting()
        {
            InitializeComponent();
        }

        private void NewPrintSetting_Load(object sender, EventArgs e)
        {
            KeyValuePair<string, string> none = new KeyValuePair<string, string>("", "无");
            List<KeyValuePair<string, string>> printers = new List<KeyValuePair<string, string>> { none };
            try
            {
                //获取本地打印机列表
                foreach (string item in MenuSetting.SystemSetting.SetPrinter.LocalPrinter.GetLocalPrinters())
                {
                    printers.Add(new KeyValuePair<string, string>(item, item));
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("获取打印机列表异常。");
                Share.Log("打印设置--获取打印机列表异常:" + ex.Message, true);
            }
            SettingPageTool.Bind(cbRetailPrinter, new List<KeyValuePair<string, string>>(printers));
            SettingPageTool.Bind(cbCookPrinter, new List<KeyValuePair<string, string>>(printers));
            SettingPageTool.Bind(cbInvoicePrinter, new List<KeyValuePair<string, string>>(printers));
            // "" (and "4") mean no template: the receipt then goes through the default PosPrint.
            SettingPageTool.Bind(cbPrintType, SettingPageTool.ToList(BufferList.PosTemplatesAllCache, "Id", "Name", none));
            SettingPageTool.Bind(cbCookPrintType, SettingPageTool.ToList(BufferList.PosTemplatesAllCache, "Id", "Name", none));
            SettingPageTool.Bind(cbCmdType, SettingPageTool.ToList(RentaRex.KmCommandPrinterFactory.GetCommandPrinterTypeTypeList(), "CmdPrinterType", "CmdPrinterName", none));

            SettingPageTool.Select(cbRetailPrinter, SettingPageTool.Value("retailPrinter"));
            SettingPageTool.Select(cbCookPrinter, SettingPageTool.Value("CookPrinter") == "无" ? "" : SettingPageTool.Value("CookPrinter"));
            SettingPageTool.Select(cbInvoicePrinter, SettingPageTool.Value("Retail_Invoice_Printer"));
            chkOtherPrint.Checked = SettingPageTool.Value("Retail_IsUsingOtherPrint") == "1";
            SettingPageTool.Select(cbPrintType, SettingPageTool.Value("PrintType"));
            SettingPageTool.Select(cbCookPrintType, SettingPageTool.Value("CookPrintType"));
            chkCmdPrint.Checked = SettingPageTool.Value("Retail_IsUsingCmdPrint") == "1";
            chkPrintCut.Checked = SettingPageTool.Value("Print_Cut") == "1";
            SettingPageTool.Select(cbCmdType, SettingPageTool.Value("Retail_CmdPrint_Type"));
            SetNumber(numPrintWidth, "Retail_CmdPrint_PrintWidth");
            cbPrintPort.Text = SettingPageTool.Value("Retail_CmdPrint_Port");
            cbPrintPort2.Text = SettingPageTool.Value("Retail_CmdPrint_Port2");
            SetNumber(numCookPrintWidth, "Retail_CookCmdPrint_PrintWidth");
            SetNumber(numPrintPageNum, "Pos_PrintPageNum");
            SetNumber(numVipPrintPageNum, "Pos_VipPrintPageNum");
            SetNumber(txtNumTopBlank, "txtNumTopBlank");
            SetNumber(txtNumDownBlank, "txtNumDownBlank");
            txtTitle1.Text = SettingPageTool.Value("PrinterTitle1");
            txtTitle2.Text = SettingPageTool.Value("PrinterTitle2");
            txtTitle3.Text = SettingPageTool.Value("PrinterTitle3");
            txtFooter1.Text = SettingPageTool.Value("PrinterFooter1");
            txtFooter2.Text = SettingPageTool.Value("PrinterFooter2");
            txtFooter3.Text = SettingPageTool.Value("PrinterFooter3");
            chkPrintUnionPay.Checked = SettingPageTool.Value("Print_UnionPay") == "1";
            loaded = Current();
        }

        /// <summary>
        /// A stored number outside the control's range is clamped rather than throwing.
        /// </summary>
        private static void SetNumber(NumericUpDown num, string id)
        {
            num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, BaseUtil.VarToInt(SettingPageTool.Value(id))));
        }

        /// <summary>
        /// 设置项与当前显示的值
        /// </summary>
        private Dictionary<string, string> Current()
        {
            return new Dictionary<string, string> {
                { "retailPrinter", SettingPageTool.Selected(cbRetailPrinter) },
                { "CookPrinter", SettingPageTool.Selected(cbCookPrinter) },
                { "Retail_Invoice_Printer", SettingPageTool.Selected(cbInvoicePrinter) },
                { "Retail_IsUsingOtherPrint", SettingPageTool.Flag(chkOtherPrint.Checked) },
                { "PrintType", SettingPageTool.Selected(cbPrintType) },
                { "CookPrintType", SettingPageTool.Selected(cbCookPrintType) },
                { "Retail_IsUsingCmdPrint", SettingPageTool.Flag(chkCmdPrint.Checked) },
                { "Print_Cut", SettingPageTool.Flag(chkPrintCut.Checked) },
                { "Retail_CmdPrint_Type", SettingPageTool.Selected(cbCmdType) },
                { "Retail_CmdPrint_PrintWidth", numPrintWidth.Value.ToString("0") },
                { "Retail_CmdPrint_Port", cbPrintPort.Text.Trim() },
                { "Retail_CmdPrint_Port2", cbPrintPort2.Text.Trim() },
                { "Retail_CookCmdPrint_PrintWidth", numCookPrintWidth.Value.ToString("0") },
                { "Pos_PrintPageNum", numPrintPageNum.Value.ToString("0") },
                { "Pos_VipPrintPageNum", numVipPrintPageNum.Value.ToString("0") },
                { "txtNumTopBlank", txtNumTopBlank.Value.ToString("0") },
                { "txtNumDownBlank", txtNumDownBlank.Value.ToString("0") },
                { "PrinterTitle1", txtTitle1.Text.Trim() },
                { "PrinterTitle2", txtTitle2.Text.Trim() },
                { "PrinterTitle3", txtTitle3.Text.Trim() },
                { "PrinterFooter1", txtFooter1.Text.Trim() },
                { "PrinterFooter2", txtFooter2.Text.Trim() },
                { "PrinterFooter3", txtFooter3.Text.Trim() },
                { "Print_UnionPay", SettingPageTool.Flag(chkPrintUnionPay.Checked) }
            };
        }

        protected override void btnSave_Click(object sender, EventArgs e)
        {
            Save("打印设置", () =>
            {
                Dictionary<string, string> current = Current();
                bool changed = SettingPageTool.SaveChanged(loaded, current);
                // The kitchen template stays cached until restart (ResetBufferList keeps it).
                if (loaded["CookPrintType"] != current["CookPrintType"])
                {
                    _SysSetting.RetailStyle.IsUpdateStyle = true;
                }
                loaded = current;
                return changed;
            });
        }

        /// <summary>
        /// 预包装标签打印设置
        /// </summary>
        private void btnYBPrint_Click(object sender, EventArgs e)
        {
            using (NewYBPrintSetting frm = new NewYBPrintSetting())
            {
                frm.ShowDialog();
            }
        }

        protected override void PageKey(Keys keyData)
        {
            if (keyData == Keys.F2)
            {
                btnYBPrint_Click(null, null);
            }
        }
    }
}
