/*
 * Lists the payment methods that are switched on for the till as a reorderable column of rows and
 * saves their order. On load, payments with PosFlag "1" become PaymentDeatil rows in panCons, each
 * wired to the move, move-to-top and remove handlers. Each row's seq is its 1-based position, and
 * the move handlers use it to find their targets. Save sends the row ids in panel order to
 * PaymentBLL and mirrors them into local settings. The add handler offers only payments that the
 * server lists and the panel lacks.
 */
using JalnoVo;
using DorraVik;
using BravoVo.App_Code;
using BravoVo.FuctionForm;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using CybeLix.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo.MainMenu.NewSetting
{
    public partial class NewPaymentSetting : Form
    {
        /// <summary>
        /// Full payment list from the load step, kept so the add handler can pick candidates from
        /// it without reloading.
        /// </summary>
        List<Payment> AllPayMent = new List<Payment>();
        public event SettingMenuNew.ChildClose CloseFather;//关闭事件  
        public NewPaymentSetting()
        {
            InitializeComponent();
        }

        private void PaymentSetting_Load(object sender, EventArgs e)
        {
            AllPayMent = new DorraVik.PaymentBLL().LoadPosPayMent();
            if (AllPayMent != null)
            {
                JalnoVo.ERPSwitchDtoData mode = null;
                // GetERPPayWay returns the list to keep and hands back a mode through ref; an
                // empty ERPSwitchDtoData replaces a null mode so BufferList.ErpSwitchTdo is set
                // after any non-null load.
                AllPayMent = DorraVik.EvtatixPayBLL.GetERPPayWay(AllPayMent, ref mode);
                BufferList.ErpSwitchTdo = mode;
                if (BufferList.ErpSwitchTdo == null)
                    BufferList.ErpSwitchTdo = new ERPSwitchDtoData();
            }
            List<Payment> list = AllPayMent.Where(a => a.PosFlag == "1").ToList();
            if (list.Count > 0)//用于判断数据库里是否有开启的
            {
                // Id "EZ" is never given a row, and each row gets seq = current row count + 1, so
                // the rows are numbered 1, 2, 3 in panel order.
                list = list.Where(x => x.Id != "EZ").ToList();
                foreach (var item in list)
                {
                    int seq = panCons.Controls.Count + 1;
                    PaymentDeatil ele = CreatePaymentDetail(seq, item.Id, item.Name);
                    panCons.Controls.Add(ele);
                }
            }
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            try
            {
                // Reading the ids in control order makes the on-screen order the order that is
                // saved.
                List<string> Str = panCons.Controls.Cast<PaymentDeatil>().Select(a => a.payId).ToList();
                // The "LocalPayment" flag is written before SavePayment runs, so it is set even
                // when the save then fails.
                BufferList.UpdateSessting("LocalPayment", "1", true, "", "", "", true);
                PaymentBLL cpBll = new PaymentBLL();
                bool resulet = cpBll.SavePayment(Str);
                if (resulet)//修改成功
                {
                    string eles = string.Empty;
                    if (Str != null && Str.Count > 0)
                    {
                        // Joins the ids with ';' and trims the trailing one, e.g. ["A","B"]
                        // becomes "A;B"; with no rows this setting is left as it was.
                        foreach (string ele in Str)
                        {
                            eles = eles + ele + ";";
                        }
                        BufferList.UpdateSessting("LocalPayment_Info", eles.TrimEnd(';'), true, "", "", "", true);
                    }
                    _SysSetting.RetailStyle.IsUpdateStyle = true;        //付款方式修改  左侧按钮需要更新
                    MessageHelper.ShowInfo("保存成功。");
                    BufferList.ResetBufferList();//重置付款方式信息
                    Share.Log("付款方式设置保存成功。");
                }
                else//修改错误
                {
                    MessageHelper.ShowInfo("保存失败。");
                    Share.Log("付款方式设置保存失败。");
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("保存失败。");
                Share.Log("付款方式设置保存失败。" + ex.Message, true);
            }
        }
        void ele_eleMoveClick(object sender, EventArgs e)
        {
            PaymentDeatil ele = sender as PaymentDeatil;
            // Target seq is the row's seq plus moveflag minus one, e.g. seq 3 with a moveflag that
            // converts to 0 targets the row with seq 2; when no row has that seq, nothing changes.
            int NeweleIndex = ele.seq + Quanerel.Core.BaseUtil.VarToInt(ele.moveflag) - 1;//要替换的索引
            var list = panCons.Controls.Cast<PaymentDeatil>().Where(a => a.seq == NeweleIndex);
            if (list != null && list.Count() > 0)
            {
                string paymentId = ele.payId;//要替换的付款方式数据保存变量
                string paymentName = ele.payName;
                //付款方式互换
                ele.payId = list.First().payId;
                ele.payName = list.First().payName;
                list.First().payId = paymentId;
                list.First().payName = paymentName;
            }

        }
        void ele_eleMoveTopClick(object sender, EventArgs e)
        {
            PaymentDeatil ele = sender as PaymentDeatil;
            string paymentId = ele.payId;//要替换的付款方式数据保存变量
            string paymentName = ele.payName;
            // Relies on control order matching seq, which the add and remove handlers keep. Rows
            // A,B,C with C clicked: the loop shifts A and B down one place, then C's data goes
            // first, giving C,A,B.
            List<PaymentDeatil> list = panCons.Controls.Cast<PaymentDeatil>().Where(a => a.seq <= ele.seq).ToList();
            for (int i = list.Count - 2; i >= 0; i--)//z这样写为了让他等于自己的原来的数值i+1=i,依次前进
            {
                list[i + 1].payId = list[i].payId;
                list[i + 1].payName = list[i].payName;
            }
            list[0].payId = paymentId;
            list[0].payName = paymentName;//赋值完成
        }
        //创建一行
        private PaymentDeatil CreatePaymentDetail(int seq, string PayId, string PayName)
        {
            PaymentDeatil ele = new PaymentDeatil(seq, PayId, PayName);
            // Every row gets all three handlers here, whether it was built at load or added later.
            ele.eleMoveClick += ele_eleMoveClick;
            ele.eleRemoveClick += eleRemoveClick;
            ele.eleMoveTopClick += ele_eleMoveTopClick;
            return ele;
        }
        /// <summary>
        /// 删除一组付款方式
        /// </summary>
        /// <param name="sender">事件发出者</param>
        /// <param name="e">事件参数</param>
        void eleRemoveClick(object sender, EventArgs e)
        {
            PaymentDeatil ele = sender as PaymentDeatil;
            DialogResult re = MessageHelper.ShowYesNo("确定停用" + ele.payName + "付款方式吗?");
            if (re == DialogResult.Yes)
            {
                // After a row is removed, seq is renumbered from 1 so the move handlers' seq
                // lookups still match panel positions.
                panCons.Controls.Remove(ele);//删除
                List<PaymentDeatil> list = panCons.Controls.Cast<PaymentDeatil>().ToList();//删除以后排序
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].seq = i + 1;
                }
            }
        }
        #region  //关闭
        private void btnExit_Click(object sender, EventArgs e)
        {

            // With no subscriber, Exit and Esc do nothing.
            if (CloseFather != null)
            {
                CloseFather();//关闭的事件  调用父窗口中的subform_close（子窗口关闭时触发父窗口的事件去关闭本身）
            }
        }
        #endregion

        #region 快捷键
        /// <summary>
        /// 快捷键
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            //监听键盘按下（WM_KEYDOWN）和系统键按下（WM_SYSKEYDOWN）
            int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        this.InvokeOnClick(btnExit, null);
                        break;
                    case Keys.F2:
                        this.InvokeOnClick(lbl_load, null);
                        break;
                    case Keys.Return:
                        this.InvokeOnClick(btn_ok, null);
                        // Returning true marks Enter as handled, so it does not also reach the
                        // focused control.
                        return true;
                    default:
                        break;
                }
            }
            // Shortcut keys other than Enter are still passed on to base processing after the button is invoked.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
        /// <summary>
        /// 添加付款方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_load_Click(object sender, EventArgs e)
        {
            try
            {
                // The thrown ExceptionInfo is caught below, and its Info text is shown to the
                // user.
                if (!MainMenuForm.isInternet)
                {
                    throw new ExceptionInfo("断网状态下,不能添加付款方式");
                }
                List<string> LoadPayIds = panCons.Controls.Cast<PaymentDeatil>().Select(a => a.payId).ToList();
                //获取服务器付款方式
                ClientApi client = new ClientApi();
                List<string> ServicePayIds = client.GetPosPayMentList();
                // Candidates must be in the loaded list, be listed by the server, and not already
                // have a row.
                List<Payment> Payments = AllPayMent.Where(a => ServicePayIds.Contains(a.Id) && !LoadPayIds.Contains(a.Id)).ToList();
                frmSelectPayment frm = new frmSelectPayment(Payments);
                DialogResult re = frm.ShowDialog();
                if (re == DialogResult.OK)
                {
                    // The new row goes at the end with the next seq, the same rule the load step
                    // uses.
                    int seq = panCons.Controls.Count + 1;
                    PaymentDeatil ele = CreatePaymentDetail(seq, frm.PayId, frm.PayName);
                    panCons.Controls.Add(ele);
                }
            }
            catch (App_Code.ExceptionInfo ee)
            {
                MessageHelper.ShowInfo(ee.Info);
            }
        }
    }
}
