/*
 * Shows a borderless dialog for tare on a weighing scale: a tare typed on the on-screen or real
 * keyboard is validated and sent to the scale as a preset (F1), the scale's own tare is taken and
 * read back (F2), or the tare is cleared (F3). Scale settings are read from system settings at
 * Load, and the scale type picks the behaviour of every factory call. F1–F3 are registered as hot
 * keys only while the form is active, and WndProc sends them to the same methods the buttons call.
 * Only the key tare path stores a weight for TareWeightOut.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.Setting;
using Quanerel.Core;

namespace BravoVo
{
    public partial class SubtractTare : Form
    {
        /// <summary>
        /// Each id is passed to RegisterHotKey and compared with WParam in WndProc, so the three
        /// must stay distinct.
        /// </summary>
        private const int HotKeyIdF1 = 50000;
        private const int HotKeyIdF2 = 50001;
        private const int HotKeyIdF3 = 50002;
        /// <summary>
        /// The Windows message sent to a window when one of its registered hot keys is pressed.
        /// </summary>
        private const int WM_HOTKEY = 0x0312;

        private string[] comParams; //串口的参数
        private string strBaudRate = ""; //波特率
        private string strDataLength = "";//数据位



        private string strPort = "";
        //串口号
        private string strStopLength = "";//停止位
        private string OddEvenType = ""; //奇偶校验
        private string weightScaleType = "";  //电子秤类型

        /// <summary>
        /// Holds -1 until SetTareBykey reads a tare from the scale.
        /// </summary>
        decimal weightOut = -1; //返回重量
        string messageOut = string.Empty;


        public void OnClearKeyAction()//清除键的动作
        {
            QuantityTxt.Text = "";
        }

        //关闭功能按键 Esc
        public void OnCloseKeyAction()
        {
            // Closing through this action returns OK, while the keypad close button and Escape
            // return Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        //回车键
        public void OnEnterKeyAction()
        {

        }



        /// <summary>
        /// Created on first use of CurrentInstance and shared after that.
        /// </summary>
        private static SubtractTare _currentInstance;

        public SubtractTare()
        {
            InitializeComponent();

            this.QuantityTxt.Focus();

            // Registering on Activated and unregistering on Deactivate ties F1–F3 to this form
            // only while it is the active window; while registered, the keys arrive as WM_HOTKEY
            // messages.
            this.Activated += delegate(object o, EventArgs args)
            {
                HotKey.RegisterHotKey(this.Handle, HotKeyIdF1, HotKey.KeyModifiers.None, Keys.F1);
                HotKey.RegisterHotKey(this.Handle, HotKeyIdF2, HotKey.KeyModifiers.None, Keys.F2);
                HotKey.RegisterHotKey(this.Handle, HotKeyIdF3, HotKey.KeyModifiers.None, Keys.F3);
            };
            this.Deactivate += delegate(object o, EventArgs args)
            {
                HotKey.UnregisterHotKey(this.Handle, HotKeyIdF1);
                HotKey.UnregisterHotKey(this.Handle, HotKeyIdF2);
                HotKey.UnregisterHotKey(this.Handle, HotKeyIdF3);
            };
        }

        private void InputQuantity_Load(object sender, EventArgs e)
        {
            numKeyBoard1.labClear.Click += new EventHandler(this.labClear_Click);
            numKeyBoard1.labEnd.Click += new EventHandler(this.labEnd_Click);
            numKeyBoard1.labClose.Click += new EventHandler(this.labClose_Click);

            // Read at each Load, so changed settings take effect the next time the form loads.
            strBaudRate = BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_Scale_BaudRate").Value);//波特率
            strDataLength = BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_Scale_DataLength").Value);//数据位
            strPort = BaseUtil.VarToStr(BufferList.GetSysSettingById("Retail_weighScale_Port").Value);//串口号
            strStopLength = BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_Scale_StopLength").Value);//停止位
            OddEvenType = BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_Scale_OddEven").Value); //校验方式

            comParams = new string[] { strBaudRate, strDataLength, strPort, strStopLength, OddEvenType }; //电子秤参数

            weightScaleType = BaseUtil.VarToStr(BufferList.GetSysSettingById("Retail_WeighScale_Type").Value); //电子秤类型
            this.QuantityTxt.Focus();
            // The text is selected so the first digit typed replaces the default value.
            this.QuantityTxt.Text = "0.000";
            this.QuantityTxt.SelectAll();

            // The designer's "KG" is replaced here: the label shows 斤 when the setting is "1" and
            // kg for any other value.
            label1.Text = BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1" ? "斤" : "kg";
             
        }
        #region 事件集
        private void labClose_Click(object sender, EventArgs e) { this.DialogResult = DialogResult.Cancel; this.Close(); }
        private void labClear_Click(object sender, EventArgs e) { this.QuantityTxt.Text = ""; }
        private void labEnd_Click(object sender, EventArgs e)
        {
        }
        #endregion
        /// <summary>
        /// The checks run in a fixed order: blank, parse, rewrite the text with the parsed number,
        /// decimal places, range 0–9999, then zero. Because the text is rewritten first, trailing
        /// zeros are gone before the decimals are counted; for example, "12.5000" becomes "12.5"
        /// and passes.
        /// </summary>
        private bool SetTare()
        {
            string quantity = this.QuantityTxt.Text;

            if (quantity.Trim() == "")
            {
                MessageHelper.ShowInfo("预置去皮时请输入皮重。");
                this.QuantityTxt.SelectAll();
                return false;
            }

            double quantityNum = 0;
            try
            {
                quantityNum = BaseUtil.VarToFloat(quantity);
            }
            catch
            {
                MessageHelper.ShowInfo("输入的皮重格式不正确。");
                this.QuantityTxt.SelectAll();
                return false;
            }
            this.QuantityTxt.Text = quantityNum.ToString();

            try
            {
                // The decimals are counted as length − 1 − position of the last dot: "1.2345"
                // gives 6 − 1 − 1 = 4, which is more than 3, so it is rejected.
                if (quantityNum.ToString().Contains(".") && quantityNum.ToString().Length - 1 - quantityNum.ToString().LastIndexOf('.') > 3)
                {
                    MessageHelper.ShowInfo("皮重最多只能有三位小数，请确认。");
                    this.QuantityTxt.SelectAll();
                    return false;
                }
            }
            catch
            {
            }

            if (quantityNum < 0 || quantityNum > 9999)
            {
                MessageHelper.ShowInfo("请输入有效的皮重（0-9999）。");
                this.QuantityTxt.SelectAll();
                return false;
            }
            // Zero passes the range check, so it is rejected here with the same message as blank
            // input.
            if (quantityNum == 0)
            {
                MessageHelper.ShowInfo("预置去皮时请输入皮重。");
                this.QuantityTxt.SelectAll();
                return false;
            }

            return true;
        }

        private void QuantityTxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Every key is blocked first, then only the digits 0–9, backspace (8) and '.' (46) are
            // let through.
            e.Handled = true;
            if (e.KeyChar >= 48 && e.KeyChar <= 57)
            {
                e.Handled = false;
            }
            if (e.KeyChar == 8)
            {
                e.Handled = false;
            }
            if (e.KeyChar == 46)  //小数点处理
            {
                e.Handled = false;
            }
        }



        //捕获esc、enter事件
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                // Escape closes with Cancel on key down, and the message is still passed to the
                // base class.
                if (keyData == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }    
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void WndProc(ref Message message)
        {
            if (message.Msg == WM_HOTKEY)
            {
                // WParam carries the id given at registration, which selects the action.
                int wpa = message.WParam.ToInt32();
                switch (wpa)
                {
                    case HotKeyIdF1:
                        SendPreTare();
                        break;
                    case HotKeyIdF2:
                        SetTareBykey();
                        break;
                    case HotKeyIdF3:
                        ClearTare();
                        break;
                    default:
                        break;
                }
            }
            base.WndProc(ref message);
        }
        /// <summary>
        /// 返回去皮重量
        /// </summary>
        public double TareWeightOut
        {
            get
            {

                // tareWeightOut is set only by SetTareBykey, so after a preset or clear it keeps
                // its last value, or 0 if none was read.
                return BaseUtil.VarToFloat(tareWeightOut);
            }
        }

        decimal tareWeightOut;

        private void btnSendPreTare_Click(object sender, EventArgs e)
        {
            SendPreTare();
        }

        private void SendPreTare()
        {
            // The text sent is the one SetTare normalized.
            if (SetTare())
            {
                CalculateWeightScale.weightCalculateFactory.SendPreTare(weightScaleType, this.QuantityTxt.Text);
                MessageHelper.ShowInfo("预置去皮成功。");
            }
        }

        private void btnSetTareBykey_Click(object sender, EventArgs e)
        {
            SetTareBykey();
        }

        private void SetTareBykey()
        {
            try
            {
                // The tare command is sent first, then the scale's return values are read back. A
                // missing "TareWeight" entry or a value that fails to convert throws, and the
                // catch shows the failure message.
                CalculateWeightScale.weightCalculateFactory.SendTare(weightScaleType, "");

                Dictionary<string, string> dicReturnParam = new Dictionary<string, string>();
                CalculateWeightScale.weightCalculateFactory.GetScaleReturnParams(weightScaleType, out dicReturnParam);

                string tareWeight = BaseUtil.VarToStr(dicReturnParam["TareWeight"].Trim());
                // "-1" from the scale is taken as no tare; for example, "1.25" becomes 1.25 and is
                // shown as "1.250".
                weightOut = BaseUtil.VarToDecimal((tareWeight == "-1"? "0.000":tareWeight));
                tareWeightOut = weightOut;

                this.QuantityTxt.Text = Convert.ToString(weightOut.ToString("0.000"));

                MessageHelper.ShowInfo("按键去皮成功。");
            }
            catch
            {
                MessageHelper.ShowInfo("按键去皮失败。");
                return;
            }

         
        }

        private void btnClearTare_Click(object sender, EventArgs e)
        {
            ClearTare();
        }

        private void ClearTare()
        {
            // The text is reset to "0.000" without changing tareWeightOut.
            CalculateWeightScale.weightCalculateFactory.CleanTare(weightScaleType,"0.000");
            QuantityTxt.Text = "0.000";

            MessageHelper.ShowInfo("清皮成功。");
        }

  

        /// <summary>
        /// The first access builds the form; later accesses return that same object.
        /// </summary>
        public static SubtractTare CurrentInstance { get { return _currentInstance ?? (_currentInstance = new SubtractTare()); } }
    }
}
