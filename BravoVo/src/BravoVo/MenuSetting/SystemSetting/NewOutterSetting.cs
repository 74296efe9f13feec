using System;
using System.Collections.Generic;
using BravoVo.App_Code;
using BravoVo.MainMenu.NewSetting;

namespace BravoVo.MenuSetting.SystemSetting
{
    /// <summary>
    /// 外设设置：副屏、钱箱、客显、读写卡器、电子秤、银联类型、人脸识别。
    /// 设备在启动时初始化，保存过修改后关闭设置时重启 POS。
    /// </summary>
    public partial class NewOutterSetting : SettingPage
    {
        /// <summary>
        /// 加载时的设置值，保存时比较，只写入修改过的项
        /// </summary>
        private SysOutterSettingView SysOutterSettingView = new SysOutterSettingView();

        public NewOutterSetting()
        {
            InitializeComponent();
        }

        private void NewOutterSetting_Load(object sender, EventArgs e)
        {
            SettingPageTool.Bind(cbShowInfo, new List<KeyValuePair<string, string>> {
                new KeyValuePair<string, string>("", "无"),
                new KeyValuePair<string, string>("PRICE", "单价"),
                new KeyValuePair<string, string>("TOTAL", "小计"),
                new KeyValuePair<string, string>("SUMTOTAL", "合计") });
            // 类型值与 ICCardService 中的读卡器分支一致
            SettingPageTool.Bind(cbCardWriterType, new List<KeyValuePair<string, string>> {
                new KeyValuePair<string, string>("0", "无"),
                new KeyValuePair<string, string>("1", "满泰矽谷"),
                new KeyValuePair<string, string>("2", "华视美达"),
                new KeyValuePair<string, string>("3", "卡鑫"),
                new KeyValuePair<string, string>("4", "华视美达新F1"),
                new KeyValuePair<string, string>("5", "华美飞华视美达YLE280M1"),
                new KeyValuePair<string, string>("6", "华视美达U010高频射频卡"),
                new KeyValuePair<string, string>("7", "宏烨SRD-U100M"),
                new KeyValuePair<string, string>("8", "华视美达-飞华视美达SRD-U100M") });
            SettingPageTool.Bind(cbStopLength, new List<KeyValuePair<string, string>> {
                new KeyValuePair<string, string>("1", "1"),
                new KeyValuePair<string, string>("2", "2"),
                new KeyValuePair<string, string>("3", "1.5") });
            SettingPageTool.Bind(cbOddEven, new List<KeyValuePair<string, string>> {
                new KeyValuePair<string, string>("0", "无"),
                new KeyValuePair<string, string>("1", "奇校验"),
                new KeyValuePair<string, string>("2", "偶校验"),
                new KeyValuePair<string, string>("3", "Mark"),
                new KeyValuePair<string, string>("4", "Space") });
            // 0 不启用，1 云知声，2 bfd（见 BufferList.PosEnableFaceRecognition / PosEnableFrogFace）
            SettingPageTool.Bind(cbFaceType, new List<KeyValuePair<string, string>> {
                new KeyValuePair<string, string>("0", "不启用"),
                new KeyValuePair<string, string>("1", "云知声"),
                new KeyValuePair<string, string>("2", "bfd") });
            KeyValuePair<string, string> none = new KeyValuePair<string, string>("0", "无");
            SettingPageTool.Bind(cbDisplayType, SettingPageTool.ToList(IxtaLor.CustomerDisplayFactory.GetCustomerDisplayTypeList(), "CustomerDisplayType", "CustomerDisplayName", null));
            SettingPageTool.Bind(cbUnionPayType, SettingPageTool.ToList(Factoty_PayUnionPay.PayUnionPayFactory.GetUnionPayTypeList(), "UnionPayType", "UnionPayType", none));
            try
            {
                // The list already starts with the "0" (none) row.
                SettingPageTool.Bind(cbScaleType, SettingPageTool.ToList(CalculateWeightScale.weightCalculateFactory.GetWeightSacleTypeList(), "ScaleType", "ScaleName", null));
            }
            catch (Exception ex)
            {
                SettingPageTool.Bind(cbScaleType, new List<KeyValuePair<string, string>> { none });
                Share.Log("外接设备设置--获取电子秤类型异常:" + ex.Message, true);
            }

            SysOutterSettingView = ReadSettings();
            ShowView(SysOutterSettingView);
            // Subscribed after loading, so only a type the user picks fills in its default port values.
            cbScaleType.SelectionChangeCommitted += cbScaleType_SelectionChangeCommitted;
        }

        /// <summary>
        /// 选择电子秤类型后带出该秤的默认串口参数
        /// </summary>
        private void cbScaleType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Dictionary<string, string> args = CalculateWeightScale.weightCalculateFactory.GetScaleSetting(SettingPageTool.Selected(cbScaleType));
            if (args == null)
                return;
            string value;
            if (args.TryGetValue("WeighPort", out value)) cbScalePort.Text = value;
            if (args.TryGetValue("BaudRate", out value)) cbBaudRate.Text = value;
            if (args.TryGetValue("DataLength", out value)) cbDataLength.Text = value;
            if (args.TryGetValue("StopLength", out value)) SettingPageTool.Select(cbStopLength, value);
            if (args.TryGetValue("OddEven", out value)) SettingPageTool.Select(cbOddEven, value);
        }

        /// <summary>
        /// 从系统设置读取
        /// </summary>
        private static SysOutterSettingView ReadSettings()
        {
            SysOutterSettingView view = new SysOutterSettingView();
            view.ISEnableDoubleScreen = SettingPageTool.Value("IsDoubleScreen") == "1";
            view.IsEnableWMP = SettingPageTool.Value("IsEnableWMP") == "1";
            view.MoneyBoxPort = SettingPageTool.Value("Retail_MoneyBox_Port");
            view.QxBaudRate = SettingPageTool.Value("Pos_Scale_QxBaudRate");
            view.MoneyBoxDictate = SettingPageTool.Value("Retail_MoneyBox_Dictate");
            view.MoneyBoxProgram = SettingPageTool.Value("Retail_MoneyBox_Program");
            view.IsActiveCustomerDisplay = SettingPageTool.Value("Customer_Display_IsActive") == "1";
            view.IsDisplayDynamicPrice = SettingPageTool.Value("Customer_Display_IsDynamicPrice") == "1";
            view.IsOpenCurrencyBox = SettingPageTool.Value("Customer_Display_IsOpenCurrencyBox") == "1";
            view.IsUseSpeak = SettingPageTool.Value("Customer_Display_IsUseSpeak") == "1";
            view.CustomerDisplayType = SettingPageTool.Value("Customer_Display_Type");
            view.DisplayPortName = SettingPageTool.Value("Customer_Display_PortName");
            view.CustomerDisplayShowInfo = SettingPageTool.Value("Pos_CustomerDisplay_ShowInfo");
            view.PosCardWriterType = SettingPageTool.Value("Pos_CardWriterType");
            view.PosCardPort = SettingPageTool.Value("Pos_CardPort");
            view.WeighScaleType = SettingPageTool.Value("Retail_WeighScale_Type");
            view.WeighScalePort = SettingPageTool.Value("Retail_weighScale_Port");
            view.BaudRate = SettingPageTool.Value("Pos_Scale_BaudRate");
            view.ScaleDataLength = SettingPageTool.Value("Pos_Scale_DataLength");
            view.ScaleStopLength = SettingPageTool.Value("Pos_Scale_StopLength");
            view.ScaleOddEven = SettingPageTool.Value("Pos_Scale_OddEven");
            view.ScaleSuccessionWeight = SettingPageTool.Value("Pos_Scale_SuccessionWeight") == "1";
            view.Pos_Scale_KGtoG = SettingPageTool.Value("Pos_Scale_KGtoG") == "1";
            view.UnionPayType = SettingPageTool.Value("Pay_UnionPay_Type");
            view.PosFaceType = SettingPageTool.Value("Pos_FaceType");
            return view;
        }

        /// <summary>
        /// 设置项与保存值
        /// </summary>
        private static Dictionary<string, string> ToSettings(SysOutterSettingView view)
        {
            return new Dictionary<string, string> {
                { "IsDoubleScreen", SettingPageTool.Flag(view.ISEnableDoubleScreen) },
                { "IsEnableWMP", SettingPageTool.Flag(view.IsEnableWMP) },
                { "Retail_MoneyBox_Port", view.MoneyBoxPort },
                { "Pos_Scale_QxBaudRate", view.QxBaudRate },
                { "Retail_MoneyBox_Dictate", view.MoneyBoxDictate },
                { "Retail_MoneyBox_Program", view.MoneyBoxProgram },
                { "Customer_Display_IsActive", SettingPageTool.Flag(view.IsActiveCustomerDisplay) },
                { "Customer_Display_IsDynamicPrice", SettingPageTool.Flag(view.IsDisplayDynamicPrice) },
                { "Customer_Display_IsOpenCurrencyBox", SettingPageTool.Flag(view.IsOpenCurrencyBox) },
                { "Customer_Display_IsUseSpeak", SettingPageTool.Flag(view.IsUseSpeak) },
                { "Customer_Display_Type", view.CustomerDisplayType },
                { "Customer_Display_PortName", view.DisplayPortName },
                { "Pos_CustomerDisplay_ShowInfo", view.CustomerDisplayShowInfo },
                { "Pos_CardWriterType", view.PosCardWriterType },
                { "Pos_CardPort", view.PosCardPort },
                { "Retail_WeighScale_Type", view.WeighScaleType },
                { "Retail_weighScale_Port", view.WeighScalePort },
                { "Pos_Scale_BaudRate", view.BaudRate },
                { "Pos_Scale_DataLength", view.ScaleDataLength },
                { "Pos_Scale_StopLength", view.ScaleStopLength },
                { "Pos_Scale_OddEven", view.ScaleOddEven },
                { "Pos_Scale_SuccessionWeight", SettingPageTool.Flag(view.ScaleSuccessionWeight) },
                { "Pos_Scale_KGtoG", SettingPageTool.Flag(view.Pos_Scale_KGtoG) },
                { "Pay_UnionPay_Type", view.UnionPayType },
                { "Pos_FaceType", view.PosFaceType }
            };
        }

        private void ShowView(SysOutterSettingView view)
        {
            chkDoubleScreen.Checked = view.ISEnableDoubleScreen;
            chkEnableWMP.Checked = view.IsEnableWMP;
            cbMoneyBoxPort.Text = view.MoneyBoxPort;
            cbQxBaudRate.Text = view.QxBaudRate;
            txtMoneyBoxDictate.Text = view.MoneyBoxDictate;
            txtMoneyBoxProgram.Text = view.MoneyBoxProgram;
            chkCustomerDisplay.Checked = view.IsActiveCustomerDisplay;
            chkDynamicPrice.Checked = view.IsDisplayDynamicPrice;
            chkOpenCurrencyBox.Checked = view.IsOpenCurrencyBox;
            chkUseSpeak.Checked = view.IsUseSpeak;
            SettingPageTool.Select(cbDisplayType, view.CustomerDisplayType);
            cbDisplayPort.Text = view.DisplayPortName;
            SettingPageTool.Select(cbShowInfo, view.CustomerDisplayShowInfo);
            SettingPageTool.Select(cbCardWriterType, view.PosCardWriterType);
            cbCardPort.Text = view.PosCardPort;
            SettingPageTool.Select(cbScaleType, view.WeighScaleType);
            cbScalePort.Text = view.WeighScalePort;
            cbBaudRate.Text = view.BaudRate;
            cbDataLength.Text = view.ScaleDataLength;
            SettingPageTool.Select(cbStopLength, view.ScaleStopLength);
            SettingPageTool.Select(cbOddEven, view.ScaleOddEven);
            chkSuccessionWeight.Checked = view.ScaleSuccessionWeight;
            chkKGtoG.Checked = view.Pos_Scale_KGtoG;
            SettingPageTool.Select(cbUnionPayType, view.UnionPayType);
            SettingPageTool.Select(cbFaceType, view.PosFaceType);
        }

        private SysOutterSettingView ReadControls()
        {
            SysOutterSettingView view = new SysOutterSettingView();
            view.ISEnableDoubleScreen = chkDoubleScreen.Checked;
            view.IsEnableWMP = chkEnableWMP.Checked;
            view.MoneyBoxPort = cbMoneyBoxPort.Text.Trim();
            view.QxBaudRate = cbQxBaudRate.Text.Trim();
            view.MoneyBoxDictate = txtMoneyBoxDictate.Text.Trim();
            view.MoneyBoxProgram = txtMoneyBoxProgram.Text.Trim();
            view.IsActiveCustomerDisplay = chkCustomerDisplay.Checked;
            view.IsDisplayDynamicPrice = chkDynamicPrice.Checked;
            view.IsOpenCurrencyBox = chkOpenCurrencyBox.Checked;
            view.IsUseSpeak = chkUseSpeak.Checked;
            view.CustomerDisplayType = SettingPageTool.Selected(cbDisplayType);
            view.DisplayPortName = cbDisplayPort.Text.Trim();
            view.CustomerDisplayShowInfo = SettingPageTool.Selected(cbShowInfo);
            view.PosCardWriterType = SettingPageTool.Selected(cbCardWriterType);
            view.PosCardPort = cbCardPort.Text.Trim();
            view.WeighScaleType = SettingPageTool.Selected(cbScaleType);
            view.WeighScalePort = cbScalePort.Text.Trim();
            view.BaudRate = cbBaudRate.Text.Trim();
            view.ScaleDataLength = cbDataLength.Text.Trim();
            view.ScaleStopLength = SettingPageTool.Selected(cbStopLength);
            view.ScaleOddEven = SettingPageTool.Selected(cbOddEven);
            view.ScaleSuccessionWeight = chkSuccessionWeight.Checked;
            view.Pos_Scale_KGtoG = chkKGtoG.Checked;
            view.UnionPayType = SettingPageTool.Selected(cbUnionPayType);
            view.PosFaceType = SettingPageTool.Selected(cbFaceType);
            return view;
        }

        protected override void btnSave_Click(object sender, EventArgs e)
        {
            Save("外接设备设置", () =>
            {
                SysOutterSettingView view = ReadControls();
                bool changed = SettingPageTool.SaveChanged(ToSettings(SysOutterSettingView), ToSettings(view));
                SysOutterSettingView = view;
                if (changed)
                {
                    // Scale, customer display, second screen and card reader are set up at start.
                    _SysSetting.RetailStyle.IsUpdateStyle = true;
                }
                return changed;
            });
        }
    }
}
