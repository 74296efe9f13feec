using System.Windows.Forms;

namespace BravoVo.MainMenu.NewSetting
{
    partial class NewPrintSetting
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            Control main = this.Frame(true, 120, 410);
            GroupBox gDriver = SettingPageTool.AddGroup(main, "驱动打印", 5, 2);
            this.cbRetailPrinter = SettingPageTool.Add(gDriver, "小票打印机", SettingPageTool.Pick(), 0, 0);
            this.cbCookPrinter = SettingPageTool.Add(gDriver, "厨打打印机", SettingPageTool.Pick(), 0, 1);
            this.cbInvoicePrinter = SettingPageTool.Add(gDriver, "发票打印机", SettingPageTool.Pick(), 1, 0);
            this.chkOtherPrint = SettingPageTool.Add(gDriver, "", SettingPageTool.Check("串口其他打印机"), 1, 1);

            GroupBox gTemplate = SettingPageTool.AddGroup(main, "打印模板", 102, 1);
            this.cbPrintType = SettingPageTool.Add(gTemplate, "小票模板", SettingPageTool.Pick(), 0, 0);
            this.cbCookPrintType = SettingPageTool.Add(gTemplate, "厨打模板", SettingPageTool.Pick(), 0, 1);

            GroupBox gCmd = SettingPageTool.AddGroup(main, "指令打印", 167, 4);
            this.chkCmdPrint = SettingPageTool.Add(gCmd, "", SettingPageTool.Check("启用指令打印"), 0, 0);
            this.chkPrintCut = SettingPageTool.Add(gCmd, "", SettingPageTool.Check("打印后切纸"), 0, 1);
            this.cbCmdType = SettingPageTool.Add(gCmd, "打印机型号", SettingPageTool.Pick(), 1, 0);
            this.numPrintWidth = SettingPageTool.Add(gCmd, "小票宽度", SettingPageTool.Number(200), 1, 1);
            this.cbPrintPort = SettingPageTool.Add(gCmd, "打印端口", SettingPageTool.Edit("LPT1"), 2, 0);
            this.cbPrintPort.Items.AddRange(SettingPageTool.ComPorts);
            this.cbPrintPort2 = SettingPageTool.Add(gCmd, "厨打端口", SettingPageTool.Edit("无", "LPT1"), 2, 1);
            this.cbPrintPort2.Items.AddRange(SettingPageTool.ComPorts);
            this.numCookPrintWidth = SettingPageTool.Add(gCmd, "厨打宽度", SettingPageTool.Number(200), 3, 0);

            GroupBox gContent = SettingPageTool.AddGroup(main, "打印内容", 328, 6);
            this.numPrintPageNum = SettingPageTool.Add(gContent, "小票份数", SettingPageTool.Number(10), 0, 0);
            this.numVipPrintPageNum = SettingPageTool.Add(gContent, "会员单份数", SettingPageTool.Number(10), 0, 1);
            this.txtNumTopBlank = SettingPageTool.Add(gContent, "顶部空行", SettingPageTool.Number(20), 1, 0);
            this.txtNumDownBlank = SettingPageTool.Add(gContent, "底部空行", SettingPageTool.Number(20), 1, 1);
            this.txtTitle1 = SettingPageTool.Add(gContent, "标题1", new TextBox(), 2, 0);
            this.txtFooter1 = SettingPageTool.Add(gContent, "页脚1", new TextBox(), 2, 1);
            this.txtTitle2 = SettingPageTool.Add(gContent, "标题2", new TextBox(), 3, 0);
            this.txtFooter2 = SettingPageTool.Add(gContent, "页脚2", new TextBox(), 3, 1);
            this.txtTitle3 = SettingPageTool.Add(gContent, "标题3", new TextBox(), 4, 0);
            this.txtFooter3 = SettingPageTool.Add(gContent, "页脚3", new TextBox(), 4, 1);
            this.chkPrintUnionPay = SettingPageTool.Add(gContent, "", SettingPageTool.Check("打印银联签购单"), 5, 0);

            this.btnYBPrint = SettingPageTool.Button(this.panBottom, "预包装打印(F2)", false, 250, 7);
            this.btnYBPrint.Click += new System.EventHandler(this.btnYBPrint_Click);
            // Tab order: Save, pre-packed print, Exit.
            this.panBottom.Controls.SetChildIndex(this.btnYBPrint, 1);
            this.Load += new System.EventHandler(this.NewPrintSetting_Load);
            this.ResumeLayout(false);
        }

        private ComboBox cbRetailPrinter;
        private ComboBox cbCookPrinter;
        private ComboBox cbInvoicePrinter;
        private CheckBox chkOtherPrint;
        private ComboBox cbPrintType;
        private ComboBox cbCookPrintType;
        private CheckBox chkCmdPrint;
        private CheckBox chkPrintCut;
        private ComboBox cbCmdType;
        private NumericUpDown numPrintWidth;
        private ComboBox cbPrintPort;
        private ComboBox cbPrintPort2;
        private NumericUpDown numCookPrintWidth;
        private NumericUpDown numPrintPageNum;
        private NumericUpDown numVipPrintPageNum;
        private NumericUpDown txtNumTopBlank;
        private NumericUpDown txtNumDownBlank;
        private TextBox txtTitle1;
        private TextBox txtTitle2;
        private TextBox txtTitle3;
        private TextBox txtFooter1;
        private TextBox txtFooter2;
        private TextBox txtFooter3;
        private CheckBox chkPrintUnionPay;
        private UserControls.UButton btnYBPrint;
    }
}
