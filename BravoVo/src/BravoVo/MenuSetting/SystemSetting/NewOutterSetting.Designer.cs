using System.Windows.Forms;
using BravoVo.MainMenu.NewSetting;

namespace BravoVo.MenuSetting.SystemSetting
{
    partial class NewOutterSetting
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            Control main = this.Frame(true, 200, 330);
            GroupBox gDouble = SettingPageTool.AddGroup(main, "副屏", 5, 1);
            this.chkDoubleScreen = SettingPageTool.Add(gDouble, "", SettingPageTool.Check("启用双屏"), 0, 0);
            this.chkEnableWMP = SettingPageTool.Add(gDouble, "", SettingPageTool.Check("启用WMP播放"), 0, 1);

            GroupBox gBox = SettingPageTool.AddGroup(main, "钱箱", 70, 2);
            this.cbMoneyBoxPort = SettingPageTool.Add(gBox, "钱箱端口", SettingPageTool.Edit("NONE", "LPT1"), 0, 0);
            this.cbMoneyBoxPort.Items.AddRange(SettingPageTool.ComPorts);
            this.cbQxBaudRate = SettingPageTool.Add(gBox, "波特率", SettingPageTool.Edit(SettingPageTool.BaudRates), 0, 1);
            this.txtMoneyBoxDictate = SettingPageTool.Add(gBox, "钱箱指令", new TextBox(), 1, 0);
            this.txtMoneyBoxProgram = SettingPageTool.Add(gBox, "开钱箱程序", new TextBox(), 1, 1);

            GroupBox gDisplay = SettingPageTool.AddGroup(main, "客显", 167, 4);
            this.chkCustomerDisplay = SettingPageTool.Add(gDisplay, "", SettingPageTool.Check("启用客显"), 0, 0);
            this.chkDynamicPrice = SettingPageTool.Add(gDisplay, "", SettingPageTool.Check("动态显示单价"), 0, 1);
            this.cbDisplayType = SettingPageTool.Add(gDisplay, "客显类型", SettingPageTool.Pick(), 1, 0);
            this.cbDisplayPort = SettingPageTool.Add(gDisplay, "客显端口", SettingPageTool.Edit(SettingPageTool.ComPorts), 1, 1);
            this.cbShowInfo = SettingPageTool.Add(gDisplay, "显示内容", SettingPageTool.Pick(), 2, 0);
            this.chkOpenCurrencyBox = SettingPageTool.Add(gDisplay, "", SettingPageTool.Check("客显开钱箱"), 2, 1);
            this.chkUseSpeak = SettingPageTool.Add(gDisplay, "", SettingPageTool.Check("启用语音播报"), 3, 0);

            GroupBox gCard = SettingPageTool.AddGroup(main, "读写卡器", 328, 1);
            this.cbCardWriterType = SettingPageTool.Add(gCard, "读卡器类型", SettingPageTool.Pick(), 0, 0);
            this.cbCardPort = SettingPageTool.Add(gCard, "读卡器端口", SettingPageTool.Edit(SettingPageTool.ComPorts), 0, 1);

            GroupBox gScale = SettingPageTool.AddGroup(main, "电子秤", 393, 4);
            this.cbScaleType = SettingPageTool.Add(gScale, "称重类型", SettingPageTool.Pick(), 0, 0);
            this.cbScalePort = SettingPageTool.Add(gScale, "称重端口", SettingPageTool.Edit(SettingPageTool.ComPorts), 0, 1);
            this.cbBaudRate = SettingPageTool.Add(gScale, "波特率", SettingPageTool.Edit(SettingPageTool.BaudRates), 1, 0);
            this.cbDataLength = SettingPageTool.Add(gScale, "数据位", SettingPageTool.Edit("5", "6", "7", "8"), 1, 1);
            this.cbStopLength = SettingPageTool.Add(gScale, "停止位", SettingPageTool.Pick(), 2, 0);
            this.cbOddEven = SettingPageTool.Add(gScale, "奇偶校验", SettingPageTool.Pick(), 2, 1);
            this.chkSuccessionWeight = SettingPageTool.Add(gScale, "", SettingPageTool.Check("连续称重"), 3, 0);
            this.chkKGtoG = SettingPageTool.Add(gScale, "", SettingPageTool.Check("千克转斤"), 3, 1);

            GroupBox gOther = SettingPageTool.AddGroup(main, "其他", 554, 1);
            this.cbUnionPayType = SettingPageTool.Add(gOther, "银联类型", SettingPageTool.Pick(), 0, 0);
            this.cbFaceType = SettingPageTool.Add(gOther, "人脸识别", SettingPageTool.Pick(), 0, 1);
            this.Load += new System.EventHandler(this.NewOutterSetting_Load);
            this.ResumeLayout(false);
        }

        private CheckBox chkDoubleScreen;
        private CheckBox chkEnableWMP;
        private ComboBox cbMoneyBoxPort;
        private ComboBox cbQxBaudRate;
        private TextBox txtMoneyBoxDictate;
        private TextBox txtMoneyBoxProgram;
        private CheckBox chkCustomerDisplay;
        private CheckBox chkDynamicPrice;
        private ComboBox cbDisplayType;
        private ComboBox cbDisplayPort;
        private ComboBox cbShowInfo;
        private CheckBox chkOpenCurrencyBox;
        private CheckBox chkUseSpeak;
        private ComboBox cbCardWriterType;
        private ComboBox cbCardPort;
        private ComboBox cbScaleType;
        private ComboBox cbScalePort;
        private ComboBox cbBaudRate;
        private ComboBox cbDataLength;
        private ComboBox cbStopLength;
        private ComboBox cbOddEven;
        private CheckBox chkSuccessionWeight;
        private CheckBox chkKGtoG;
        private ComboBox cbUnionPayType;
        private ComboBox cbFaceType;
    }
}
