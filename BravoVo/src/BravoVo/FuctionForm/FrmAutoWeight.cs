/*
 * Shows a borderless waiting dialog that checks a stability flag on each timer tick and closes
 * with OK as soon as the flag is set, or with No once the countdown runs out. The constructor
 * decides which flag is read: type 1 reads YouYouSetting.IsStable and type 2 reads
 * SheetAgent._IsStable. Load starts the timer, and each tick stops it before checking, so ticks
 * never overlap.
 */
using System;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.SheetInfo;

namespace BravoVo.FuctionForm
{
    public partial class FrmAutoWeight : Form
    {
        public double Weight=0;
        /// <summary>
        /// 1、商品类型为秤重的时使用秤器 
        /// 2、商品类型为计数的时使用计数器
        /// </summary>
        private int Type = 1;
        public FrmAutoWeight(int type)
        {
            InitializeComponent();
            this.Type = type;
        }

        /// <summary>
        /// Ticks left in the countdown. Starting from 16, the test index &lt; 0 first passes on the
        /// 17th tick, so with the 200 ms interval the wait lasts at most about 3.4 seconds.
        /// </summary>
        private int index = 16;

        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            index--;
            if (index < 0)
            {
                timer1.Dispose();
                // A type other than 1 or 2 matches neither side of this test, so such a dialog
                // always waits the full time and ends with No.
                if ((this.Type.Equals(1) && YouYouSetting.IsStable )
                    ||(this.Type.Equals(2) && SheetAgent._IsStable))
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    DialogResult = DialogResult.No;
                }
                this.Close();
            }
            else
            {
                if ((this.Type.Equals(1) && YouYouSetting.IsStable)
                    || (this.Type.Equals(2) && SheetAgent._IsStable))
                {
                    timer1.Dispose();
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    timer1.Start();
                }
            }
        }
        /// <summary>
        /// 显示等待中的称重
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmAutoWeight_Load(object sender, EventArgs e)
        {
            // Setting Enabled already starts a WinForms timer, so the Start call adds nothing; the
            // first check comes one interval after Load.
            timer1.Enabled = true;
            this.timer1.Start();
        }
    }
}
