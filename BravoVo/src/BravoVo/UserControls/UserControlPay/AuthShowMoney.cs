/*
 * Suggests up to four quick-pay cash amounts for an amount due and shows them on four number
 * buttons in a single row. AuthReckonAmt splits off the whole hundreds and rounds the remainder up
 * to a multiple of 5. It adds the fixed notes from 5 to 100 that cover the remainder, plus sums of
 * two smaller notes that do. It keeps the four smallest candidates, adds the hundreds back and
 * writes the amounts to the buttons in name order. A click on any button is passed on through this
 * control's own ele_ClickAfter event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BravoVo.Common;
using System.ServiceModel;
using DorraVik;
using JalnoVo;
using BravoVo.App_Code;
using Quanerel.Core;

namespace BravoVo.UserControls.UserControlPay
{
    public partial class AuthShowMoney : UserControl
    {
        public AuthShowMoney()
        {
            InitializeComponent();
            // All four buttons share one handler, which re-raises ele_ClickAfter with the clicked
            // button as sender, so a listener can tell which button was chosen.
            this.baseNum1.ele_ClickAfter += baseNum1_ele_ClickAfter;
            this.baseNum2.ele_ClickAfter += baseNum1_ele_ClickAfter;
            this.baseNum3.ele_ClickAfter += baseNum1_ele_ClickAfter;
            this.baseNum4.ele_ClickAfter += baseNum1_ele_ClickAfter;
        }

        public event EventHandler ele_ClickAfter;

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal receivableAmt { get; set; }

        void baseNum1_ele_ClickAfter(object sender, EventArgs e)
        {
            if (ele_ClickAfter != null)
            {
                this.ele_ClickAfter(sender, e);
            }
        }

        private void AuthShowMoney_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Works only on its argument; the receivableAmt property of the same name is neither read
        /// nor set here.
        /// </summary>
        public void AuthReckonAmt(decimal receivableAmt)
        {
            #region MyRegion
            int[] defaultMoneyArray = new int[] { 5, 10, 20, 50, 100 };
            List<int> payMoneyList = new List<int>();
            List<int> lessMoneyToList = new List<int>();

            //  将个位去掉取整在加百 为了保证 5为最低面值  不能小于实际金额 
            int removePrice = 0;
            //  当为大额时 如443
            if (receivableAmt > 100)
            {
                // 大额统一除一百 转换成 4  再加上百位 让后续的逻辑处理
                removePrice = (int)Math.Floor(receivableAmt / 100);
                // Example: 443 gives removePrice 4 and a remainder of 43. Exactly 100 is not above
                // 100, so it keeps removePrice 0 and is handled whole.
                receivableAmt = receivableAmt - removePrice * 100;
            }
            // Rounds the remainder up to the next multiple of 5, e.g. 43 gives 45 and 12 gives 15.
            // This value is never below the remainder, so the filtered list always keeps at least
            // one entry.
            int firstPrice = (int)Math.Ceiling(receivableAmt / 5) * 5;
            payMoneyList.Add(firstPrice);

            for (int i = 0; i < defaultMoneyArray.Length; i++)
            {
                if (defaultMoneyArray[i] - receivableAmt >= 0)
                {
                    if (!payMoneyList.Contains(defaultMoneyArray[i]))
                    {
                        payMoneyList.Add(defaultMoneyArray[i]);
                    }
                }
                else
                {
                    lessMoneyToList.Add(defaultMoneyArray[i]);
                }
            }
            // Adds the sum of every ordered pair of notes that are too small alone, a note paired
            // with itself included, when the sum covers the remainder. For 1234 the remainder is
            // 34, and of 5, 10 and 20 only 20+20=40 qualifies, so the amounts become 1235, 1240,
            // 1250 and 1300.
            foreach (int item in lessMoneyToList)
            {
                for (int i = 0; i < lessMoneyToList.Count; i++)
                {
                    if (!payMoneyList.Contains(item + lessMoneyToList[i]) && item + lessMoneyToList[i] >= receivableAmt)
                    {
                        payMoneyList.Add(item + lessMoneyToList[i]);
                    }
                }
            }
            payMoneyList.Sort();
            // 只取前四位
            payMoneyList = payMoneyList.Where(x=>(decimal)x >= receivableAmt).Take(4).ToList();
            bool changeFontSize = false;
            //  加上千位的处理
            if (removePrice > 0)
            {
                // Adds the hundreds back to each entry by its position in the list.
                for (int j = 0; j < payMoneyList.Count; j++)
                {
                    int x = payMoneyList[j];
                    payMoneyList[j] = x + (removePrice * 100);
                    // Any amount longer than three digits, such as 1235, switches all four labels
                    // to a 15-point font.
                    if ((x + (removePrice * 100)).ToString().Length > 3 && !changeFontSize) changeFontSize = true;
                }
                    
                    
            }
            if (changeFontSize)
            {
                var firstBaseNum = this.baseNum1.lblNum;
                var secondBaseNum = this.baseNum2.lblNum;
                this.baseNum3.lblNum.Font = this.baseNum4.lblNum.Font = secondBaseNum.Font = firstBaseNum.Font = new System.Drawing.Font("微软雅黑", 15F);
            }
            foreach (BaseNum btn in this.tableLayoutPanel1.Controls.Cast<BaseNum>())
            {
                for (int i = 0; i < payMoneyList.Count; i++)
                {
                    // The button's position comes from the last character of its Name, so baseNum1
                    // takes the first amount and baseNum4 the fourth. Renaming a button breaks
                    // this mapping.
                    if (BaseUtil.VarToInt(btn.Name.Substring(btn.Name.Length - 1)) - 1 == i)
                    {
                        int showMoney = payMoneyList[BaseUtil.VarToInt(btn.Name.Substring(btn.Name.Length - 1)) - 1];
                        var encodingMoney = showMoney.ToString();
                        btn.Key = encodingMoney;
                        btn.KeyName = encodingMoney;
                    }
                    // Buttons past the end of the list are blanked. For example, 443 yields 445,
                    // 450 and 500, so baseNum4 shows "/" with an empty Key.
                    if (BaseUtil.VarToInt(btn.Name.Substring(btn.Name.Length - 1)) > payMoneyList.Count)
                    {
                        btn.Key = "";
                        btn.KeyName = "/";
                    }
                }
            }
            #endregion
        }
    }
}
