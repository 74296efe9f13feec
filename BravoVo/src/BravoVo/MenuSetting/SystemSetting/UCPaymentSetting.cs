/*
 * Lets the user choose which payment methods the POS offers and in what order, shown as a top-down
 * stack of PaymentDeatil rows in panCons. On load it gets the configurable payments from
 * PaymentBLL, passes them through EvtatixPayBLL.GetERPPayWay, and adds one row for each payment
 * whose PosFlag is "1". Row events select, move, move to top or remove a row. Moves swap payId and
 * payName between rows and leave the controls in place, so each row's seq stays equal to its
 * position. F2 opens a picker of server-allowed payments not yet listed, and Confirm saves the
 * payIds in panel order.
 */
using BravoVo.App_Code;
using BravoVo.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Quanerel.Core;
using DorraVik;
using BravoVo.WCF.Common;
using MireLio.Contract.IShopService;
using JalnoVo;
using BravoVo.FuctionForm;

namespace BravoVo.MenuSetting.SystemSetting
{
    public partial class UCPaymentSetting : UserControl, ISysSetting, ISysSettingHotkey
    {
        /// <summary>
        /// On key-down or system-key-down, F2 acts as a click on lab_load. The base call still
        /// runs, so the key is not reported as handled here.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //读取按键消息
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                if (keyData == (Keys.F2))
                {
                    InvokeOnClick(lab_load, null);
                }

            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Holds every payment after ERP filtering; lab_load_Click chooses its candidates from this
        /// list.
        /// </summary>
        private List<Payment> AllPayMent = new List<Payment>();
        public UCPaymentSetting()
        {
            InitializeComponent();
        }

        private void UCPaymentSetting_Load(object sender, EventArgs e)
        {
            this.AllPayMent = new PaymentBLL().LoadPosPayMent();//服务器返回的可配置付款方式
            if (this.AllPayMent != null)
            {
                ERPSwitchDtoData seq = null;
                // seq is the switch data returned by GetERPPayWay; it is kept in
                // BufferList.ErpSwitchTdo, never null for its readers.
                AllPayMent = EvtatixPayBLL.GetERPPayWay(AllPayMent, ref seq);
                BufferList.ErpSwitchTdo = seq ?? new ERPSwitchDtoData();
            }
            // PosFlag "1" marks a payment as already configured. The order of this list becomes
            // the row order.
            List<Payment> posPayMents = AllPayMent.Where(a => a.PosFlag == "1").ToList();//已配置的付款方式

            if (posPayMents.Count > 0)
            {
                foreach (Payment payMent in posPayMents)//循环创建
                {
                    // seq is the 1-based position in the panel. With 3 rows already present, the
                    // new row gets 4.
                    int seq = panCons.Controls.Count + 1;
                    PaymentDeatil payDetail = CreatePaymentDetail(seq, payMent.Id, payMent.Name);
                    panCons.Controls.Add(payDetail);
                }
            }

        }

        /// <summary>
        /// Every row, whether built at load or added with F2, is wired to the same four handlers.
        /// </summary>
        private PaymentDeatil CreatePaymentDetail(int seq, string PayId, string PayName)
        {
            PaymentDeatil ele = new PaymentDeatil(seq, PayId, PayName);
            ele.eleMoveClick += new EventHandler(ele_eleMoveClick);
            ele.eleRemoveClick += new EventHandler(eleRemoveClick);
            ele.eleMoveTopClick += new EventHandler(ele_eleMoveTopClick);
            ele.eleClick += new EventHandler(ele_eleClick);
            return ele;
        }

        private void ele_eleClick(object sender, EventArgs e)
        {
            ResetSelect();
            (sender as PaymentDeatil).Selected = true;
        }
        private void ResetSelect()
        {
            // The cast assumes panCons holds only PaymentDeatil rows. Any other control would
            // throw InvalidCastException.
            List<PaymentDeatil> eles = panCons.Controls.Cast<PaymentDeatil>().ToList();

            foreach (PaymentDeatil ele in eles)
            {
                ele.Selected = false;
            }
        }

        private void ele_eleMoveTopClick(object sender, EventArgs e)
        {
            ResetSelect();
            PaymentDeatil ele = (sender as PaymentDeatil);
            string newPayId = ele.payId;
            string newPayName = ele.payName;
            // Relies on panel order matching ascending seq. With rows A,B,C,D and move-to-top on C
            // (seq 3), eles is [A,B,C]. The loop shifts A and B down a place, then C's data goes
            // into row 0, giving C,A,B,D.
            List<PaymentDeatil> eles = panCons.Controls.Cast<PaymentDeatil>().Where(a => a.seq <= ele.seq).ToList();
            for (int i = eles.Count - 2; i >= 0; i--)
            {
                eles[i + 1].payId = eles[i].payId;
                eles[i + 1].payName = eles[i].payName;
            }
            eles[0].payId = newPayId;
            eles[0].payName = newPayName;
            eles[0].Selected = true;
        }

        private void ele_eleMoveClick(object sender, EventArgs e)
        {
            ResetSelect();
            PaymentDeatil ele = (sender as PaymentDeatil);
            ele.Selected = false;
            // The target seq is seq + moveflag − 1. From seq 3, a moveflag of 0 targets 2 and a
            // moveflag of 2 targets 4. If no row has that seq, as at the top or bottom edge,
            // nothing changes.
            int NeweleIndex = ele.seq + (ele.moveflag).VarToInt() - 1;
            var eles = panCons.Controls.Cast<PaymentDeatil>().Where(a => a.seq == NeweleIndex);
            if (eles != null && eles.Count() > 0)//如果对应的可交换位置也存在
            {
                string newPayId = ele.payId;
                string newPayName = ele.payName;
                ele.payId = eles.First().payId;
                ele.payName = eles.First().payName;
                eles.First().payId = newPayId;
                eles.First().payName = newPayName; 
                eles.First().Selected = true;
            }
        }

        private void eleRemoveClick(object sender, EventArgs e)
        {
            PaymentDeatil ele = (sender as PaymentDeatil);
            DialogResult d = MessageHelper.ShowYesNo("确定停用" + ele.payName + "付款方式吗?");
            if ( d== DialogResult.Yes)
            {
                // Removal only affects the panel; nothing is stored until Confirm. Renumbering seq
                // to 1..n afterwards keeps the seq lookups used by the move handlers lined up with
                // positions.
                panCons.Controls.Remove(ele);
                List<PaymentDeatil> eles = panCons.Controls.Cast<PaymentDeatil>().ToList();
                for (int i = 0; i < eles.Count; i++)
                {
                    eles[i].seq = i + 1;
                }

            }
        }

        private void lab_load_Click(object sender, EventArgs e)
        {
            try
            {
                // Adding needs the server. When offline, an ExceptionInfo is thrown, and the catch
                // below shows its message.
                if (!MainMenuForm.isInternet)
                {
                    throw new ExceptionInfo("断网状态下,不能添加付款方式");
                }
                //获取本地付款方式Id集
                List<string> LoadPayIds = panCons.Controls.Cast<PaymentDeatil>().Select(a => a.payId).ToList();
                //获取服务器可配置的付款方式Id集
                IShopWCFService service = ChannelService.BuilderService<IShopWCFService>(true);
                List<string> ServicePayIds = service.GetPosPayMentList();
                //需要添加的付款方式列表
                List<Payment> PayMents = AllPayMent.Where(a => ServicePayIds.Contains(a.Id) && !LoadPayIds.Contains(a.Id)).ToList<Payment>(); 
                MainMenu.NewSetting.frmSelectPayment sp = new MainMenu.NewSetting.frmSelectPayment(PayMents);
                DialogResult dg = sp.ShowDialog();
                // Only OK adds a row, and it is appended at the end with the next seq.
                if (dg == DialogResult.OK)
                {
                    int seq = panCons.Controls.Count + 1;
                    PaymentDeatil payDetail = CreatePaymentDetail(seq, sp.PayId, sp.PayName);
                    panCons.Controls.Add(payDetail);
                }
            }
            catch (ExceptionInfo ex)
            {
                MessageHelper.ShowInfo(ex.Info);
            }
        }

        /// <summary>
        /// Saves the rows' payIds in display order. The LocalPayment setting is written before the
        /// save, so it stays set even when the save fails. On success the buffers are reset. Any
        /// exception shows a message, is logged and returns false.
        /// </summary>
        public bool Confirm()
        {
            try
            {
                var eles = panCons.Controls.Cast<PaymentDeatil>();
                var payIds = eles.Select(a => a.payId).ToList();
                BufferList.UpdateSessting("LocalPayment", "1", true);

                PaymentBLL paybll = new PaymentBLL();
                bool f = paybll.SavePayment(payIds);
                if (f)
                {
                    BufferList.ResetBufferList();
                    Share.Log("付款方式设置保存成功。");
                    return true;
                }
                else
                {
                    MessageHelper.ShowInfo("保存失败。");
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("保存失败。");
                Share.Log("付款方式设置保存失败。" + ex.Message, true);
                return false;
            }
        }

        /// <summary>
        /// Uses the same F2 check as ProcessCmdKey, but returns true when it handles the key so the
        /// caller can stop processing it.
        /// </summary>
        public bool RegisterHotKey(ref Message msg, Keys keyData)
        {
            //读取按键消息
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                if (keyData == (Keys.F2))
                {
                    InvokeOnClick(lab_load, null);
                    return true;
                }

            }
            return false;
        }
    }
}
