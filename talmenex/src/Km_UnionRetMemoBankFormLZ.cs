/*
 * Dialog that gathers the original receipt number, original order number and payment channel for a
 * refund or reprint, then hands them back through public properties. The parameterized constructor
 * brings the window forward, keeps the caller's parameters and sets the title from RetType.
 * Confirming fills Returns with "1" plus the trimmed inputs and a channel string. Refunds must
 * name at least one original number before the base confirm runs. Cancelling clears Returns, and
 * F2–F6 move focus or pick the channel.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace talmenex
{
    public partial class Km_UnionRetMemoBankFormLZ : Km_UnionBaseForm
    {
        /// <summary>
        /// Replaced by the caller's object in the parameterized constructor; its RetType drives
        /// both the title and the refund check in FunOk.
        /// </summary>
        Km_UnionPayParm _auo_param = new Km_UnionPayParm();//接收表单传值
        //------------------------参数初始------------------------
        public Km_UnionRetMemoBankFormLZ()
        {
            InitializeComponent();
        }
        public Km_UnionRetMemoBankFormLZ(Km_UnionPayParm auo_param)
        {
            InitializeComponent();
            //----- 置前显示-------
            SetForeform(this.Handle);
            this.Activate();
            //---------------------
            _auo_param = auo_param;//接收表单传值
            InitOpen(_auo_param);    //----初始表单界面
        }


        private void InitOpen(Km_UnionPayParm auo_param)
        {
            // Only "重打印" gets a rewritten title; any other RetType is shown verbatim.
            if (auo_param.RetType == "重打印")
            {
                lb_title.Text = "重打印交易";
            }
            else
            {
                lb_title.Text = auo_param.RetType;
            }
        }

        public string Returns { set; get; }
        public string OrgSerialNo { set; get; }
        public string OrgAuthId { set; get; }
        public string OrgReferNo { set; get; }

        private void Km_RetMemoBankForm_Load(object sender, EventArgs e)
        {
        }

        //------------------------按钮控制------------------------

        private void button_ok_Click(object sender, EventArgs e)
        {
            FunOk();
        }

        private void button_cancle_Click(object sender, EventArgs e)
        {
            Returns = "";
            FunCan();
        }

        /// <summary>
        /// Returns true only when Convert.ToInt32 succeeds: "12" gives true, "1.5" or "" give
        /// false, and null gives true because it converts to 0.
        /// </summary>
        private bool isNumberic(string oText)
        {
            try
            {
                int number = Convert.ToInt32(oText);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override void FunCan()
        {
            Returns = "";
            base.FunCan();
        }

        public override void FunOk()
        {
            Returns = "1";
            // Properties are filled before validation, so a rejected refund still leaves Returns
            // at "1" while the dialog stays open.
            OrgSerialNo = txt_param1.Text.Trim();
            OrgAuthId = txt_param2.Text.Trim();
            OrgReferNo = "";
            // rbwx starts checked, and the final else covers rbun, so OrgReferNo always gets one
            // of the three channel strings.
            if (rbwx.Checked)
            {
                OrgReferNo = "WeiXIN";
            }
            else if(rbzfb.Checked)
            {
                OrgReferNo = "AlipayClient";
            }
            else
            {
                OrgReferNo = "UnionPay";
            }

            // Only "退货交易" requires a receipt or order number; other RetType values confirm with
            // both boxes empty.
            if (_auo_param.RetType == "退货交易")
            {
                if (string.IsNullOrEmpty(OrgSerialNo) && string.IsNullOrEmpty(OrgAuthId))
                {
                    MessageBox.Show("请输入原交易小票号或平台订单号进行退款!", "提示");
                    txt_param1.Focus();
                    return;
                }
            }
            base.FunOk();
        }

        private void Km_RetMemoBankForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                txt_param1.Focus();
            }
            if (e.KeyCode == Keys.F3)
            {
                txt_param2.Focus();
            }
            if (e.KeyCode == Keys.F4)
            {
                rbwx.Checked = true;
            }
            if (e.KeyCode == Keys.F5)
            {
                rbzfb.Checked = true;
            }
            if (e.KeyCode == Keys.F6)
            {
                rbun.Checked = true;
            }
        }

        private void Km_UnionRetMemoBankForm_Shown(object sender, EventArgs e)
        {
            // Passes a point 10 px right of and 20 px below the form's top-left corner to
            // SetMouseClick.
            SetMouseClick(this.Location.X + 10, this.Location.Y + 20);
        }
    }
}
