/*
 * Shows one sale line on a customer-facing screen: the item name, unit price, total and either a
 * quantity or a weight. Each setter formats its value and writes it to a label through
 * CtrlTool.SetLableText. PriceMoney and UnitName both rebuild the price label from the shared
 * fields fPriceMoney and fUnitName, so they may be set in either order. Setting NumberData or
 * Weight picks which of the two label pairs is visible, and the last one set wins.
 */
using TalleNia_Controls;
using BravoVo.App_Code;
using System.Windows.Forms;

namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    public partial class DataShowCtrl : UserControl
    {
        /// <summary>
        /// 单位
        /// </summary>
        public string fUnitName = string.Empty;

        /// <summary>
        /// Read once in the constructor. When true, Weight adds the suffix "斤" instead of "kg"; the
        /// number itself is not changed.
        /// </summary>
        private bool chkKGtoG = false;

        public DataShowCtrl()
        {
            InitializeComponent();
            // Only the exact string "1" turns this on; any other value keeps kg.
            chkKGtoG = BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value == "1" ? true : false;
        }

        /// <summary>
        /// Resets through the property setters so the labels update too. Weight is set after
        /// NumberData, so the weight pair ends up visible.
        /// </summary>
        private void InitData()
        {
            PriceMoney = 0;
            UnitName = string.Empty;
            TotalMoney = 0;
            NumberData = 0;
            Weight = 0;
            ItemName = string.Empty;
        }

        public double fPriceMoney = 0;
        public double PriceMoney
        {
            get { return fPriceMoney; }
            set
            {
                fPriceMoney = value;

                string unitName = string.Empty;
                // A null unit is written as empty text; for example, 12.5 with unit "kg" gives
                // "¥12.50/kg".
                if (fUnitName != null)
                {
                    unitName = fUnitName;
                }

                CtrlTool.SetLableText(PriceMoneyLable, string.Format("{0}{1}/{2}", "¥", value.ToString("f2"), unitName));
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public string UnitName
        {
            get { return fUnitName; }
            set
            {
                fUnitName = value;
                // Uses the stored price, so setting the unit after the price keeps the price. An
                // empty or null unit drops the "/unit" part.
                double unitPriveMoney = 0;
                if (fPriceMoney != 0)
                {
                    unitPriveMoney = fPriceMoney;
                }
                if (!string.IsNullOrEmpty(fUnitName))
                {
                    CtrlTool.SetLableText(PriceMoneyLable, string.Format("{0}{1}/{2}", "¥", unitPriveMoney.ToString("f2"), value));
                }
                else
                {
                    CtrlTool.SetLableText(PriceMoneyLable, string.Format("{0}{1}", "¥", unitPriveMoney.ToString("f2")));
                }
            }
        }

        public double TotalMoney
        {
            set { CtrlTool.SetLableText(TotalMoneyLable, string.Format("{0}{1}", "¥", value.ToString("f2"))); }
        }

        public double NumberData
        {
            set
            {
                CtrlTool.SetLableText(NumberLable, value.ToString("f2"));
                ShowNumberData();
                Invalidate();
            }
        }

        public double Weight
        {
            set
            {
                // Three decimals, so 1.5 shows as "1.500kg".
                CtrlTool.SetLableText(WeightLable, value.ToString("f3") + (chkKGtoG ? "斤" : "kg"));
                
                ShowWeight();
                Invalidate();
            }
        }

        public string ItemName
        {
            set { CtrlTool.SetLableText(ItemTitleLabel, value); }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x02000000 is WS_EX_COMPOSITED, which paints the control and its children
                // double-buffered.
                cp.ExStyle |= 0x02000000;

                if (_SysSetting.IsXpOr2003 == "true")
                {
                    // 524288 is WS_EX_LAYERED. It is added only when the setting is exactly
                    // "true", and that branch returns early.
                    cp.ExStyle |= 524288;
                    return cp;
                }

                cp.ExStyle |= 0x02000000;

                return cp;
            }
        }

        /// <summary>
        /// 显示数量
        /// </summary>
        private void ShowNumberData()
        {
            NumberNameLable.Visible = true;
            NumberLable.Visible = true;

            WeightNameLable.Visible = false;
            WeightLable.Visible = false;

            // The quantity pair and the weight pair share the slot at x=432. The value label
            // starts at the name label's right edge.
            NumberNameLable.Left = 432;
            NumberLable.Left = NumberNameLable.Right;
        }

        /// <summary>
        /// 显示重量
        /// </summary>
        private void ShowWeight()
        {
            NumberNameLable.Visible = false;
            NumberLable.Visible = false;

            WeightNameLable.Visible = true;
            WeightLable.Visible = true;

            WeightNameLable.Left = 432;
            WeightLable.Left = WeightNameLable.Right;
        }
    }
}
