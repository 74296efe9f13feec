/*
 * Runs the retail checkout window. It wires the designer-built controls to a RetailPageServer,
 * which the retailPageServer property creates anew on each access and which carries out sale
 * functions chosen by method name through reflection. Input comes from the scan box (Enter and
 * debounced typing), from hot keys in ProcessCmdKey, from function and payment buttons, and from
 * Windows messages in WndProc sent by the modules that the constructor registers with this form's
 * handle. Product data is loaded after the form is shown, through a one-shot timer. Takeout orders
 * go from a message through FileToOrder and EVTATIXToRetail to SaveAndUploadRetail, and
 * cancellations go through ReturnAmt and GetReturnRetailEntity to that same save routine.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.Common;
using BravoVo.FuctionForm;
using Quanerel.Core;
using CybeLix;
using DorraVik;
using MiraRen;
using VelleVel;
using JalnoVo;
using BravoVo.MenuSetting;
using BravoVo.SheetInfo;
using BravoVo.UserControls.RetailPos;
using BravoVo.UserControls.Btn;
using Newtonsoft.Json;
using RentaRex;
using BravoVo.CameraAI;
using PelroTor;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;

namespace BravoVo.RetailPos
{
    public partial class RetailPages : RetailPageBase
    {
        /// <summary>
        /// Window handle captured in RetailPages_Shown and passed to SetForegroundWindow there.
        /// </summary>
        public IntPtr han;
        /// <summary>
        /// One-shot timer created in RetailPages_Shown. Its first tick stops it and runs
        /// PosItemLoad, so products load only after the form is on screen.
        /// </summary>
        public System.Windows.Forms.Timer PosTimer;
        /// <summary>
        /// Static payment form that the "hyzf" branch of WndProc updates. That branch sets the
        /// field back to null once it has applied the member payment, so the next message of that
        /// kind finds it empty unless something assigns it again.
        /// </summary>
        public static PayMentForm retailPayMentForm;
        public static VipManage.OpenCard retailOpenCard;
        /// <summary>
        /// Created only when the AutomaticOrderTag setting is "1" and Retail_OpenYs is off. It is
        /// set to null by MicroMallOrderTimerClear, which is why the tick handler checks it for
        /// null before re-enabling.
        /// </summary>
        public System.Timers.Timer MicroMallOrderTimer;
        /// <summary>
        /// Every read builds a new RetailPageServer over the same input box, left list and function
        /// bar. No server-side state carries from one call to the next unless the server keeps it
        /// in the controls or in statics.
        /// </summary>
        private RetailPosForm.RetailPageServer retailPageServer {
            get{ return new RetailPosForm.RetailPageServer(this.InputItemTxt, this.leftList1, retailFunSelect1, null, null, null, this); } 
        }

        /// <summary>
        /// 窗体样式
        /// </summary>
        protected override CreateParams CreateParams
        {
            // Extends the base window styles with one extended-style bit in all cases. A second
            // bit is added only when the IsXpOr2003 setting is exactly the string "true".
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                if (_SysSetting.IsXpOr2003 == "true")
                {
                    cp.ExStyle |= 0x80000;
                }
                return cp;
            }
        }

        #region 窗体初始化
        
        public static FuctionForm.ShowAIItemInfo sAIItemInfo;
        /// <summary>
        /// The order of steps matters. The style is loaded and the payment buffer cleared before
        /// InitializeComponent builds the controls, and the sizes taken from RetailStyle are
        /// applied after the controls exist. The takeout, face-device and WSPay modules each
        /// receive this.Handle, and reading Handle forces the window handle to be created, so their
        /// later messages reach WndProc.
        /// </summary>
        public RetailPages()
        {
            // Runs before InitializeComponent so that the RetailStyle values read a few lines
            // below are already set.
            _SysSetting.loadStyle();//给程序安放样式
            _SysSetting.RetailStyle.IsKeyRetail = false;
            BufferList.clearPaymentList();

            InitializeComponent();
            // The left column's width comes from the loaded style and replaces the designer's 320
            // pixels.
            this.retailLeftPan.Width = _SysSetting.RetailStyle.RetailLeftWeight;
            _SysSetting.RetailStyle.ItemeleHeight = 60;
            // Enter in the scan box is handled by InputItemTxt_KeyPress. It is attached here
            // rather than in the designer file, next to the TextChanged handler there.
            this.InputItemTxt.KeyPress += new KeyPressEventHandler(InputItemTxt_KeyPress);

            // Takeout assistance is started only when the main menu enabled it and practice mode
            // is off. The handle passed to assistant is the target for the order and cancel
            // messages handled in WndProc.
            if (MainMenuForm.EvtatixTakeOut && !_SysSetting.IsPracticeModel) {

                EvtatixPayBLL.food_auto_sync("{\"switch\":\"1\"}");
                EvtatixPayBLL.assistant(this.Handle);

            }

            // Face recognition type "2" opens a serial port named by Pos_FrogFace_Port. Only when
            // it opens does the code set the global flag, clear the previous face member, and
            // register this handle for the 0x1318 message that FroeReqString parses.
            if (BufferList.GetSysSettingById("Pos_FaceType").Value == "2" && !_SysSetting.IsPracticeModel) {
                string port = BufferList.GetSysSettingById("Pos_FrogFace_Port").Value;
                string msg = string.Empty;
                if (KmQwCommBLL.OpenForeFaceCom(port, out msg)) {
                    BravoVo.MenuSetting.MainMenuForm.OpenFrogFaceCom = true;
                    BravoVo.MenuSetting.MainMenuForm.FroeVip = null;
                    KmQwCommBLL.ForeFaceRegisterNotify(this.Handle);
                }
            }
            // Marks the sheet agent as working on retail sheets ("RT"). That is the same type code
            // given to the takeout and return sheets built below.
            SheetAgent.sheetType = "RT";



            // WSPay is initialised with this handle only when posEvtatixWSPay is on. The same flag
            // governs TranVipInfoToWx in SetVipMain.
            if (User.posEvtatixWSPay) {
                WSPayCommon.Init(this.Handle);
            }
        }
        #endregion

        /// <summary>
        /// 设置变量Value
        /// </summary>
        /// <param name="vip"></param>
        public override void SetVipMain(Vip vip)
        {
            // The recommendation list is loaded from the incoming vip before VipMain is replaced.
            // ShowItemCommendPicture2.SetVipId then uses both.
            LoadItemRecommendList(vip);
            VipMain = vip;
            if (VipMain != null)
            {
                // The member class is loaded again for each member set. With Retail_OpenYs on, a
                // remote plus-member query follows. When that query returns true, the class Id and
                // Name are overwritten, so later code sees Id "Plus" whatever the loaded class
                // was.
                VipMain.VipClsMode = new VipClsBLL().Load(VipMain.VipClsId, User.Retail_OpenYs, VipMain);

                if (User.Retail_OpenYs) {
                    VipClient vcc = new VipClient();
                    VipMEntity ve = new VipMEntity();
                    ve.Id = VipMain.userId;
                    ve.loginKey = User.loginKey;
                    bool plusMemberFlag = vcc.GetVipIsPlusMember_Ys(ve);
                    // YsVipModel may be null, so the flag is stored only when it exists. The class
                    // override below does not depend on it.
                    if (VipMain.YsVipModel != null) {
                        VipMain.YsVipModel.plusMemberFlag = plusMemberFlag;
                    }
                    if (plusMemberFlag) {
                        VipMain.VipClsMode.Id = "Plus";
                        VipMain.VipClsMode.Name = "付费会员";
                    }
                }
            }
            
            ShowItemCommendPicture2.SetVipId(VipMain, ItemRecommendList);
            // A null member leaves the balance and points blank and switches the panel to its
            // no-member description. Otherwise the balance is shown with two decimals, so 12.5
            // becomes "12.50".
            retailVip1.BalanceAmt = VipMain == null ? "" : VipMain.Balance.ToString("0.00");
            retailVip1.Integral = VipMain == null ? "" : VipMain.Integral.ToString();
            retailVip1.ShowNoVipDesc = VipMain == null ? true : false;

            // The member is passed on as received, including null, so a cleared member is sent as
            // well.
            if (User.posEvtatixWSPay) {
                BravoVo.Common.WSPayCommon.TranVipInfoToWx(vip);
            }
        }

        #region 窗体加载
        
        /// <summary>
        ///  窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RetailPages_Load(object sender, EventArgs e)
        {
            // Losing focus immediately refocuses the scan box, so scans always land there. Any
            // control that needs keyboard input on this form competes with this handler.
            this.InputItemTxt.LostFocus += new EventHandler(InputItemTxt_LostFocus);
            this.retailLogo1.EscClick += new EventHandler(retailLogo1_EscClick);
            this.fullBoardNum.eleClearClick += new EventHandler(fullBoardNum_eleClearClick);
            this.fullBoardNum.elecloseClick += new EventHandler(fullBoardNum_elecloseClick);
            this.fullBoardNum.eleenterClick += new EventHandler(fullBoardNum_eleenterClick);
            // On screens 1024 pixels wide or narrower, the floating keyboard panel and the
            // keyboard inside it are shrunk to fixed sizes, 703 by 253 and 700 by 250.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width <= 1024) {
                this.FloatPan.Size = new System.Drawing.Size(703, 253);
                ((Control)this.fullBoardNum).Size = new System.Drawing.Size(700,250);
            }
            
            // The width is compared as text, so only a width of exactly 800 keeps textBox1
            // visible. For every other width the helper box is hidden and the panel loses 30
            // pixels of height, for example 253 becomes 223 on a 1024-wide screen.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width.ToString() != "800")
            {
                this.textBox1.Visible = false;
                this.FloatPan.Height = this.FloatPan.Height - 30;
            }
            _SysSetting.ShowTimeTip();

            // AI recognition is turned on by the OpenAI setting "1". The camera is opened once
            // here, and the header's ShowAIItem event is routed to
            // AForgeCameraPhoto_RecognitionAction.
            YouYouSetting.isOpenAI = (BufferList.GetSysSettingById("OpenAI").Value == "1");
            if (YouYouSetting.isOpenAI) {
                //开启摄像头
                AForgeCameraPhoto.Instance().OpenCamera();
                this.retailLogo1.headerBalance1.ShowAIItem += () =>{ AForgeCameraPhoto_RecognitionAction(); };
            }
        }

        /// <summary>
        /// 左侧选中商品相加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftList1_ItemSumEvent(object sender, EventArgs e)
        {
            //计算选中项目的总合
            double itemAmt = this.leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().Sum(a => a.ItemPriceSum);
            // The same control list is enumerated twice, once to sum ItemPriceSum and once to pass
            // the entries. Every control in ItemListPanel must be an ItemSellDetailEntry, or Cast
            // throws.
            this.retailLogo1.headerBalance1.showInfo(this.leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList(), itemAmt);
        }

        /// <summary>
        /// 根据左侧选中的商品行管理商品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftList1_ItemManagerEvent(object sender, EventArgs e)
        {
            // The button's Name minus its first character is read as an integer and cast to
            // RetailFun, and the enum name is the method looked up below. For a Name such as
            // "x12", 12 is used. A number with no enum member gives digits as the name, GetMethod
            // finds nothing, and the click does nothing.
            string funName = ((RetailFun)BaseUtil.VarToInt((sender as labButton).Name.Remove(0, 1))).ToString();

            RetailPosForm.RetailPageServer r = this.retailPageServer;
            MethodInfo mi = r.GetType().GetMethod(funName);
            if (mi != null)
            {
                // The target must be a public instance method with no parameters on
                // RetailPageServer. A name with no such method is silently ignored.
                mi.Invoke(r, new object[] { });
            }
        }

        #endregion

        #region 热键定义

        /// <summary>
        /// Standard Win32 key-down and key-up message numbers. Only key-down, together with the
        /// system key-down below, is inspected.
        /// </summary>
        const int WM_KEYDOWN = 0x100;
        const int WM_KEYUP = 0x101;

        /// <summary>
        /// 定义快捷键
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // System key-down arrives for Alt combinations, which is how Alt+F4 reaches the check
            // below.
            int WM_SYSKEYDOWN = 0x104;

            // Returning true marks a key as consumed. Returning false for the left Windows key
            // skips base.ProcessCmdKey as well. Alt+F4 is swallowed so the window cannot be closed
            // that way.
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                if (keyData == Keys.LWin)
                {
                    return false;
                }

                if (keyData == (Keys.Alt | Keys.F4))
                {
                    return true;
                }

                // The key code is mapped to a RetailFun number, and that number's name is the
                // default function.
                int EnumNum = HotKeyEnum.GetEnumCode(((int)keyData).ToString());
                string funName = ((RetailFun)EnumNum).ToString();
                // Configured hot keys override the default. The first character of KeyName,
                // upper-cased, is compared as a char code with EnumNum, so KeyName "a" matches
                // when EnumNum is 65. An empty KeyName yields -1 and never matches. When several
                // match, the first one's FuncId wins.
                List<SysHotKeyConfig> sysHotKeyConfigList = BufferList.getSysHotKeyConfigs().Where(a => { return (!string.IsNullOrEmpty(a.KeyName) ? a.KeyName.ToUpper().ToCharArray().First() : -1) == EnumNum; }).ToList();
                if (sysHotKeyConfigList.Count() > 0)
                {
                    funName = ((RetailFun)sysHotKeyConfigList.First().FuncId).ToString();
                }
                // With hot keys on, the function named RetailOther opens the extended-function
                // picker instead of calling a server method.
                if (funName == "RetailOther" && TempRetail.IsOpenKeys)
                {
                    retailFunSelect1_eleFunsMore(null, null);
                    return true;
                }

                // With hot keys on, this one code is redirected to the server method named
                // openMessage.
                if (EnumNum == 131149 && TempRetail.IsOpenKeys) {
                    funName = "openMessage";
                }

                RetailPosForm.RetailPageServer r = this.retailPageServer;
                MethodInfo mi = r.GetType().GetMethod(funName);

                // Changing the weighing state is refused while the order quantity isn't "0" and
                // WeighScale_Type is set. This branch does not return, so control goes on to the
                // Tab and payment-key checks below.
                if (funName == "IsOpenPosWeights" &&  this.retailPageServer.leftList1.itemQty.Text != "0" && SuccessionWeight.WeighScale_Type) {
                    MessageHelper.ShowInfo("本单还没结束，不能改变称重状态。");
                } else if (
                    TempRetail.IsOpenKeys &&
                    (new Keys[] { Keys.H, Keys.W }.Contains(keyData))) 
                {
                    // With hot keys on, H and W are refused outright and consumed. The warning
                    // tells the user to enter the key again.
                    MessageHelper.ShowWarning("H、W不能为快捷键，或者扫描到二维码，请重新输入", "退出(Esc)");
                    return true;
                }
                else if (mi != null && (((!TempRetail.IsOpenKeys) && (keyData == Keys.F3 || keyData == Keys.Escape)) || TempRetail.IsOpenKeys))
                {
                    mi.Invoke(r, new object[] { });
                    // After the weighing state is switched by reflection, SuccessionWeight
                    // receives the key name and the header refreshes the scale weight display.
                    // eleFunsMore repeats this step.
                    if (funName == "IsOpenPosWeights") {
                        SuccessionWeight.SuccessionWeightNewKey(funName);
                        this.retailLogo1.headerBalance1.ShowScaleWeight();
                    }

                    return true;
                }

                // Tab is consumed so focus cannot move away from the scan box.
                if (keyData == Keys.Tab)
                {
                    return true;
                }

                // Payment buttons match when their labHotKey text equals the key's name, for
                // example "F5". With hot keys on, the first match is treated as a click on that
                // button. Every control in maxClsPan must be a HotKeyButton, or Cast throws.
                List<HotKeyButton> paySelect = retailPaySelect1.maxClsPan.Controls.Cast<HotKeyButton>().Where(a => { return a.labHotKey == keyData.ToString(); }).ToList();
                if(paySelect.Count()>0&& TempRetail.IsOpenKeys){
                    retailPaySelect1_elePayClick(paySelect.First(), null);
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        public override void KeySet()
        {
            // Mirrors the current hot-key state into the function bar, then tells the user whether
            // hot keys are on or off.
            retailFunSelect1.hotKeyFlag = TempRetail.IsOpenKeys;
            MessageHelper.ShowInfo(TempRetail.IsOpenKeys ? "快捷键已开启" : "快捷键已关闭");
        }


        #endregion

        #region 营业员权限

        private void RetailPages_Shown(object sender, EventArgs e)
        {
            // A new Windows Forms timer with its default interval. Its first tick stops it and
            // loads products, which defers the load until after the Shown event returns.
            PosTimer = new System.Windows.Forms.Timer();

            PosTimer.Tick += new EventHandler(PosTimer_Tick);
            PosTimer.Start();

            // Micro-mall orders are polled every 5 seconds, repeating, only when AutomaticOrderTag
            // is "1" and Retail_OpenYs is off. Elapsed on a System.Timers.Timer is raised on a
            // thread-pool thread, not on the UI thread.
            if (BufferList.GetSysSettingById("AutomaticOrderTag").Value == "1" && !User.Retail_OpenYs) {
                MicroMallOrderTimer = new System.Timers.Timer();
                MicroMallOrderTimer.Elapsed += new System.Timers.ElapsedEventHandler(MicroMallOrderTimer_Tick);
                MicroMallOrderTimer.Interval = 5000;
                MicroMallOrderTimer.AutoReset = true; 
                MicroMallOrderTimer.Start();
            }
            // Hot-key labels are loaded into the function bar, then the scan box gets focus and
            // the window is pushed to the foreground so scanner input reaches it.
            retailFunSelect1.LoadKey();

            this.InputItemTxt.Focus();

            han = this.Handle;
            SetForegroundWindow(han);//抢夺窗体焦点
        }

        public override void AutoSetVip() {
            // Same entry point as a click on the member panel, retailVip1_VipClick.
            retailPageServer.SetVip();
        }

        /// <summary>练习模式进入或退出后（更多功能的练习、收银）：重新载入销售界面。</summary>
        public override void ReLoadPracticeModel() {
            // Practice mode entered or left: payment methods, product box, page state and the
            // scale display are reloaded through PosItemLoad.
            PosItemLoad();
        }
        private void PosTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes this a one-shot load. Without it, PosItemLoad would repeat on
            // every interval.
            PosTimer.Stop();
            PosItemLoad();
        }

        /// <summary>
        /// 获取商品数据
        /// </summary>
        private void PosItemLoad()
        {
            // Each load is logged as practice or sales mode.
            Share.Log(_SysSetting.IsPracticeModel ? "练习模式" : "销售模式", true);

            // Order of loading: payment buttons, then the product box showing only items flagged
            // PosSalesFlag, then page state through a fresh server, then the scale weight, then
            // the practice notice, then any automatic member.
            retailPaySelect1.LoadPay();//加载付款方式
            this.itemBox1.IsShowGrade = false;
            this.itemBox1.LoadItemBox(false, true, true, "PosSalesFlag");//商品盒子动态加载
            this.retailPageServer.LoadRetailPage(null, null, true);
            this.retailLogo1.headerBalance1.ScaleWeightLoad();
            if (_SysSetting.IsPracticeModel) {
                MessageHelper.ShowInfo("练习模式");
            }

            RetailAutoSetVip();
        }
        #region 微商城定时接单
        /// <summary>
        /// 定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MicroMallOrderTimer_Tick(object sender, System.EventArgs e) {
            // Nothing is done while MainMenuForm.isInternet is false. The timer keeps firing, and
            // the next tick tries again.
            if (MainMenuForm.isInternet) {
                Share.Log("自动接单微商城订单", true);
                // The timer is disabled while AutomaticToOrder runs, so a slow run is not
                // overlapped by the next 5-second tick. It is re-enabled afterwards only if
                // MicroMallOrderTimerClear has not nulled it in the meantime.
                MicroMallOrderTimer.Enabled = false;
                RetailPosForm.RetailPageServer.AutomaticToOrder(retailFunSelect1.onLineObj);
                if (MicroMallOrderTimer != null) {
                    MicroMallOrderTimer.Enabled = true;
                }

            }
        }

        /// <summary>
        /// 清除定时器
        /// </summary>
        public void MicroMallOrderTimerClear() {
            // Stops, disposes and forgets the polling timer. Any exception is swallowed, and a
            // call when no timer exists does nothing, so repeated calls are harmless.
            try {
                if (MicroMallOrderTimer != null) {
                    MicroMallOrderTimer.Stop();
                    MicroMallOrderTimer.Dispose();
                    MicroMallOrderTimer = null;
                }

            } catch {

            }

        }

  
        #endregion
        #endregion


        #region 文本框事件
        /// <summary>
        /// 获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InputItemTxt_LostFocus(object sender, EventArgs e)
        {
            // Re-taking focus on every loss keeps the scan box the target of keyboard and scanner
            // input.
            this.InputItemTxt.Focus();
        }
        #endregion

        #region 快捷键

        /// <summary>
        /// 退出鼠标点击查询是点击返回或ESC键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void retailLogo1_EscClick(object sender, EventArgs e)
        {
            // Camera shutdown and timer cleanup run only when RetailExc returns 0. Any other
            // return leaves the camera and the polling timer running.
            if (retailPageServer.RetailExc() == 0) {
                if (YouYouSetting.isOpenAI) {
                    AForgeCameraPhoto.Instance().CloseConnect();
                }
                this.retailLogo1.headerBalance1.ShowAIItem -= () => { AForgeCameraPhoto_RecognitionAction(); };
                MicroMallOrderTimerClear();
            }
        }
        #endregion
        #region 商品盒子单击

        /// <summary>
        /// 商品盒子单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemBox1_itemClick(object sender, EventArgs e)
        {
            // A null sender is ignored. Otherwise the sender must be a labItemSelect, or the cast
            // throws.
            if (sender == null)
            {
                return;
            }
            BravoVo.UserControls.Btn.labItemSelect it = (BravoVo.UserControls.Btn.labItemSelect)sender;
            // Barcode-unit items are added by their BarCode and the rest by the control's Name.
            // IsItemBarcodeUnit is passed on so the server treats the text the same way.
            string str_itemNameOrcode = it.IsItemBarcodeUnit ? it.BarCode : it.Name;
            this.retailPageServer.AddItemToList(str_itemNameOrcode, true, "", false, "", false, 0, false, it.IsItemBarcodeUnit, false, null, false);
        }
        #endregion

        #region 左侧功能选项单击

        /// <summary>
        /// 主菜单按钮双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void retailFunSelect1_eleFunsClick(object sender, EventArgs e)
        {
            // The button's labId is converted to an integer, cast to RetailFun, and the enum name
            // selects the server method, as in leftList1_ItemManagerEvent.
            string funName = ((RetailFun)BaseUtil.VarToInt((sender as BravoVo.UserControls.Btn.HotKeyButton).labId)).ToString();

            RetailPosForm.RetailPageServer r = this.retailPageServer;
            MethodInfo mi = r.GetType().GetMethod(funName);
            if (mi != null)
            {
                mi.Invoke(r, new object[] { });
            }
        }
        #endregion

        #region 扩展按钮打开
        private void retailFunSelect1_eleFunsMore(object sender, EventArgs e)
        {
            // The picker is modal, so strId is read only after it closes. An empty strId means
            // nothing was chosen and nothing runs.
            FunsSelect frm = new FunsSelect(null);
            frm.ShowDialog();

            // With id "119" chosen while the order quantity isn't "0" and WeighScale_Type is set,
            // the same refusal as in ProcessCmdKey is shown and no method runs.
            if (frm.strId == "119" &&  this.retailPageServer.leftList1.itemQty.Text != "0" && SuccessionWeight.WeighScale_Type) {
                MessageHelper.ShowInfo("本单还没结束，不能改变称重状态。");
            } else if (!String.IsNullOrEmpty(frm.strId))
            {
                string funName = ((RetailFun)BaseUtil.VarToInt(frm.strId)).ToString();

                RetailPosForm.RetailPageServer r = this.retailPageServer;
                MethodInfo mi = r.GetType().GetMethod(funName);
                if (mi != null)
                {
                    // The method is invoked with a null argument list, which works the same as an
                    // empty array for a parameterless method.
                    mi.Invoke(r, null);
                }

                if (funName == "IsOpenPosWeights") {
                    SuccessionWeight.SuccessionWeightNewKey(funName);
                    this.retailLogo1.headerBalance1.ShowScaleWeight();
                }
            }
        }
        #endregion

        #region 付款方式单击操作
        private void retailPaySelect1_elePayClick(object sender, EventArgs e)
        {
            // The payment button's Name holds the payment id, and an empty second argument means
            // no scanned payment code, in contrast to EvtatixFastPay.
            String payId = (sender as BravoVo.UserControls.Btn.HotKeyButton).Name; // name存储的payId

            this.retailPageServer.Payment(payId, "");
        }
        #endregion


        #region 键盘点击
        private void panKey_Click(object sender, EventArgs e)
        {
            // Toggles the floating keyboard and returns when it has just been hidden, so
            // positioning runs only on show.
            this.FloatPan.Visible = !this.FloatPan.Visible;
            if (!this.FloatPan.Visible) return;
            int screenWidth = Screen.PrimaryScreen.Bounds.Width;
            int screenHetight = Screen.PrimaryScreen.Bounds.Height;

            // Horizontal position: next to the left list, its width plus 5, when the product box
            // is wider than the keyboard. Otherwise the keyboard is aligned to the screen's right
            // edge, for example 1024 - 703 = 321.
            int lWidth = this.itemBox1.Width > this.FloatPan.Width ? this.leftList1.Width + 5 : screenWidth - this.FloatPan.Width;
            // Vertical position: the form height minus the keyboard height minus 124, for example
            // 768 - 253 - 124 = 391. On 600-pixel-high screens it becomes 600 minus the keyboard
            // height, which places the keyboard at the bottom edge.
            int Height =  this.Height - this.FloatPan.Height - 124;
            if(screenHetight == 600){
            Height = 600 - this.FloatPan.Height;
            }
            this.FloatPan.Location = new Point(lWidth, Height);
        }

        /// <summary>
        /// 全键盘确认输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fullBoardNum_eleenterClick(object sender, EventArgs e)
        {
            // The whole scan-box text is added without the Enter-key processing, so discount codes
            // and the quick-payment check in InputItemTxt_KeyPress are not applied here.
            this.retailPageServer.AddItemToList(this.InputItemTxt.Text, false, "", false, "", false, 0, false, false, true, null, false);
        }
 
        /// <summary>
        /// 关闭全键盘弹出层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fullBoardNum_elecloseClick(object sender, EventArgs e)
        {
            // The helper text box gets tab index 1 so it does not become the default input, and
            // the keyboard is hidden.
            this.textBox1.TabIndex = 1;//全键盘不成为默认输入框
            this.FloatPan.Visible = false;
        }

        /// <summary>
        /// 全键盘清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fullBoardNum_eleClearClick(object sender, EventArgs e)
        {
            // Clearing the text raises TextChanged, which copies the empty text to textBox1 when
            // item change is on.
            this.InputItemTxt.Text = "";
        }

        /// <summary>
        /// 扫码枪输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fullBoardNum_eleHandOutClick(object sender, EventArgs e)
        {
        }
        #endregion

        #region 商品输入窗口
        /// <summary>
        /// Time the first character was typed. All later lengths measure from this moment, not from
        /// the previous keystroke.
        /// </summary>
        private DateTime dt;
        private void InputItemTxt_TextChanged(object sender, EventArgs e)
        {

            // Live search runs only when Pos_EnableItemChang is "1". textBox1 always mirrors the
            // input while it does.
            if (BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_EnableItemChang").Value) == "1") {
                this.textBox1.Text = this.InputItemTxt.Text;

                if (!String.IsNullOrEmpty(this.InputItemTxt.Text.Trim())) {
                    // The wait required since the first character grows with length: over 100 ms
                    // for 2 characters, 200 for 3, 300 for 4 and 900 for 5 or more. A scanner that
                    // sends 13 digits within 50 ms never triggers a search. A person typing "12"
                    // with 150 ms between keys triggers one at the second key.
                    if (this.InputItemTxt.Text.Trim().Length == 1) {
                        dt = DateTime.Now;
                    } else if (this.InputItemTxt.Text.Trim().Length == 2) {
                        if ((DateTime.Now - dt).TotalMilliseconds > 100) {
                            this.itemBox1.searchItemByCode(this.InputItemTxt.Text);
                        }
                    } else if (this.InputItemTxt.Text.Trim().Length == 3) {
                        if ((DateTime.Now - dt).TotalMilliseconds > 200) {
                            this.itemBox1.searchItemByCode(this.InputItemTxt.Text);
                        }
                    } else if (this.InputItemTxt.Text.Trim().Length == 4) {
                        if ((DateTime.Now - dt).TotalMilliseconds > 300) {
                            this.itemBox1.searchItemByCode(this.InputItemTxt.Text);
                        }
                    } else {
                        if ((DateTime.Now - dt).TotalMilliseconds > 900) {
                            this.itemBox1.searchItemByCode(this.InputItemTxt.Text);
                        }
                    }
                }

            }
        }

        //回车时处理输入项
        private void InputItemTxt_KeyPress(object sender, KeyPressEventArgs e) {
            // Only Enter (code 13) is acted on. The quick-payment flag is cleared before and after
            // handling, so a value left from an earlier scan cannot trigger payment.
            if (BaseUtil.VarToInt(e.KeyChar) == 13) {
                Share.DebugLog("条码输入完成，开始查找商品", true);
                BufferList.IsPayEvtatixBarcode = false;
                // Enter in an empty box means finish the sale: each discount code in the list is
                // checked for reuse first, and payment is started only when no reuse was found.
                if (BaseUtil.IsEmpty(this.InputItemTxt.Text)) {
                    bool isUsed1 = false;
                    bool isUsed2 = false;
                    string message = string.Empty;
                    List<ItemSellDetailEntry> entryList = this.leftList1.ItemListPanel.Controls.Cast<ItemSellDetailEntry>().ToList();
                    Share.DebugLog("判断折扣码使用", true);
                    // Distinct().Any() is true whenever the list has at least one entry, so the
                    // loop runs for any non-empty order.
                    if (entryList.Select(s => s.DiscountCode).Distinct().Any()) {
                        entryList.ForEach(s =>
                        {
                            // Codes with ReuseFlag "1" are skipped. Other codes are checked twice
                            // on the server, once by item and once by item class, and either hit
                            // counts as used.
                            if (!string.IsNullOrEmpty(s.DiscountCode) && s.ReuseFlag != "1") {
                                if (s.DiscountCode.StartsWith("Z")) {
                                    isUsed1 = new FreshDiscountCodeClient().CheckedFreshDiscountCodeUsed(User.posStorageId, s.DiscountCode, s.ItemId, string.Empty);
                                    isUsed2 = new FreshDiscountCodeClient().CheckedFreshDiscountCodeUsed(User.posStorageId, s.DiscountCode, string.Empty, s.ItemClsId);
                                    if (isUsed1 || isUsed2) {
                                        message = "不能重复使用生鲜折扣码";
                                        // return leaves the lambda for this entry only, so later
                                        // entries are still checked. message, once set, is never
                                        // cleared, so any reused code blocks payment.
                                        return;
                                    }

                                } else if (s.DiscountCode.StartsWith("B")) {
                                    isUsed1 = new CommonDiscountCodeClient().CheckedCommonDiscountCodeUsed(User.posStorageId, s.DiscountCode, s.ItemId, string.Empty);
                                    isUsed2 = new CommonDiscountCodeClient().CheckedCommonDiscountCodeUsed(User.posStorageId, s.DiscountCode, string.Empty, s.ItemClsId);
                                    if (isUsed1 || isUsed2) {
                                        message = "不能重复使用标品折扣码";
                                        return;
                                    }
                                }
                            }
                        });
                    }
                    Share.DebugLog("判断折扣码使用完成", true);
                    // The box is cleared before the message or the payment, so both paths leave it
                    // empty.
                    this.InputItemTxt.Text = "";
                    if (!string.IsNullOrEmpty(message)) {
                        MessageHelper.ShowInfo(message);
                    } else {
                        this.retailPageServer.Payment(null, "");//直接打印
                    }
                } else {
                    // Any text containing "http" is taken to be a QR code and rejected, and the
                    // box is cleared.
                    if (this.InputItemTxt.Text.Contains("http")) {//存在已http开头的即为二维码
                        MessageHelper.ShowInfo("本次扫描为二维码，请重新扫描");
                        this.InputItemTxt.Text = "";
                        return;
                    }
                    string barcode = BaseUtil.VarToStr(this.InputItemTxt.Text).Trim();
                    // Text starting with "Z" or "B" is a discount code for the current list, not
                    // an item. After applying it, the recommendation picture is refreshed from the
                    // list.
                    if (barcode.StartsWith("Z") || barcode.StartsWith("B")) {
                        string message = null;
                        this.leftList1.DiscountByCode(barcode, out message);
                        if (!string.IsNullOrEmpty(message)) {
                            MessageHelper.ShowInfo(message);
                        }
                        ShowItemCommendPicture2.Exec(this.leftList1);
                        this.InputItemTxt.Text = "";
                    } else {
                        // With IsMcodeFresh "1", the last argument lets AddItemToList treat a
                        // mini-program code as a fresh barcode.
                        bool isMcodeFresh = BufferList.GetSysSettingById("IsMcodeFresh").Value == "1";//小程序码也可以当做生鲜码来称重
                        this.retailPageServer.AddItemToList(this.InputItemTxt.Text, false, "", false, "", true, 0, false, false, true, null, isMcodeFresh);
                        // BufferList.IsPayEvtatixBarcode can be set while the barcode is being added.
                        // That flag is what triggers the quick payment, and it is reset to false
                        // again after handling.
                        EvtatixFastPay(barcode);
                    }
                }
                BufferList.IsPayEvtatixBarcode = false;
            }
        }

        /// <summary>
        /// Pays the whole order with a scanned payment code. It acts only if adding the scan set
        /// IsPayEvtatixBarcode and PaymentCodeTool accepts the code. The sale mode must be the one
        /// the literal names, and exactly one local payment method must carry the matching Name.
        /// With zero or several, a message is shown and nothing is paid.
        /// </summary>
        public void EvtatixFastPay(string barcode) {
            Share.DebugLog("使用快捷支付", true);
            if (BufferList.IsPayEvtatixBarcode && PaymentCodeTool.IsEvtatixPay(barcode)) {
                if (!"销售".Equals(TempRetail.Sellwaystr)) {
                    MessageHelper.ShowInfo("销售模式下才能使用享钱快捷支付");
                    return;
                }
                List<JalnoVo.Payment> Paylist = BufferList.GetPaymentByList();
                if (Paylist == null || Paylist.Count < 1) {
                    MessageHelper.ShowInfo("支付方式：享钱支付未开启，不允许使用扫码支付！");
                    return;
                }
                List<JalnoVo.Payment> sqPaylist = Paylist.Where(x => "享钱支付".Equals(x.Name)).ToList();
                if (Paylist == null || sqPaylist.Count() < 1) {
                    MessageHelper.ShowInfo("支付方式：享钱支付未开启，不允许使用扫码支付！");
                    return;
                }
                if (sqPaylist.Count() > 1) {
                    MessageHelper.ShowInfo("本地存在多条享钱支付的付款方式，不允许使用扫码支付！");
                    return;
                }
                // The single match's Id, trimmed, becomes the payment id, and the scanned code is
                // passed as the payment code.
                string cashId = BaseUtil.VarToStr(sqPaylist[0].Id).Trim();
                this.retailPageServer.Payment(cashId, barcode);
                this.InputItemTxt.Text = "";
            }
            Share.DebugLog("使用快捷支付完成", true);
        }
        #endregion

        public override void LoadPay()
        {
            // Refreshes the payment buttons, for example after payment methods change.
            retailPaySelect1.LoadPay();
        }

        private void retailVip1_VipClick(object sender, EventArgs e)
        {
            // Same as AutoSetVip: the server's SetVip runs for the member panel click.
            this.retailPageServer.SetVip();
        }

        #region 用户控件FloatPan遮住窗体

        /// <summary>
        /// 返回指定窗体的句柄，如果没有指定此参数或此参数为空则返回激活窗口的句柄。 
        /// </summary>
        /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// [SetForegroundWindow]该函数可以将创建指定窗口的线程设置到前台，并且激活该窗口。键盘输入转向该窗口，并为用户改各种可视的记号。
        /// </summary>
        /// <param name="hWnd">将被激活并被调入前台的窗口句柄</param>
        /// <returns>如果窗口设入了前台，返回值为true,如果窗口未被设入前台，返回值为false</returns>
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        #endregion

	    #region 监听消息接收参数

        /// <summary>
        /// Has the same value as the 0x0BB8 case handled in WndProc.
        /// </summary>
        public const int WM_COPYDATA = 3000;
        /// <summary>
        /// Sequential layout, with lpData marshalled as an ANSI string pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;

            [MarshalAs(UnmanagedType.LPStr)]
            public String lpData;

        }

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// window message
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // The messages below are handled here in full and never reach base.WndProc. Only
            // unlisted messages are passed on.
            IntPtr wParamStr = m.WParam;
            string resJson;
            switch (m.Msg) {

                //-----------赋值
                case 0x131A://4890
                    // WParam points to an ANSI string. It is copied to a managed string before
                    // EvtatixPayBLL.FreeString releases it, and reading after the free would use
                    // released memory.
                    resJson = Marshal.PtrToStringAnsi(wParamStr);
                    EvtatixPayBLL.FreeString(wParamStr);
                    InterfaceLog.AddEventRec("操作享钱副屏[SubMonitorControl]", "wParamStr:" + resJson, false, "享钱支付");
                    FaceInfo info = JsonConvert.DeserializeObject<FaceInfo>(resJson);
                    // Tag "hycx" looks a member up from face data and sets it only when one is
                    // found. Tag "hyzf" applies member payment to the open payment form.
                    if (info.tag == "hycx") {
                        var vip = WSPayCommon.StartWcFace(info);
                        if (vip != null) {
                            SetVipMain(vip);
                        }
                    } else if (info.tag == "hyzf") {
                        if (retailPayMentForm != null) {
                            // Payment id "E" must be among the form's payments. It is applied and
                            // confirmed, and if TheOweAmt is still above 0 the rest goes to "WS".
                            // The form reference is then dropped.
                            if (retailPayMentForm.Paylist.Where(w => w.Id == "E").Count() > 0) {
                                retailPayMentForm.UpdateRealPay("E", false);
                                retailPayMentForm.OnEnterPayKeyAction();
                                if (BaseUtil.VarToFloat(retailPayMentForm.TheOweAmt) > 0) {
                                    retailPayMentForm.UpdateRealPay("WS", false);
                                }
                                retailPayMentForm = null;
                            } else {
                                MessageHelper.ShowInfo("会员支付付款方式不存在或未开启");
                            }

                        }

                    }
                    break;
                //----------接单-on
                case 0x0BB8://3000
                case 0x0BCC://3020
                    // The order id arrives in LParam. A value that doesn't parse, or is 0 or
                    // negative, is ignored without a message.
                    Share.Log("进入接单:" + m.Msg.ToString() + "  单号：" + m.LParam.ToString(), true);
                    string OrderId = m.LParam.ToString();
                    int orderid = 0;
                    int.TryParse(OrderId, out orderid);
                    if (orderid > 0) {
                        // A result of 0 means the order was accepted. Any other code is turned
                        // into text by EVTATIXMsg.
                        int re = EvtatixPayBLL.food_comfirm(orderid);
                        if (re == 0) {
                            // The order file is expected as evtatix_data\<OrderId>.txt under the
                            // program folder. A missing file makes File.Copy throw, which the
                            // catch logs.
                            string orderfile = Path.Combine(Application.StartupPath, "evtatix_data\\" + OrderId + ".txt");//O2O接单的外卖订单文件
                            string transfiledir = Path.Combine(Application.StartupPath, "evtatix_transferdata");
                            string transfile = Path.Combine(transfiledir, OrderId + ".txt");
                            try {
                                //复制订单转单的订单文件
                                if (!Directory.Exists(transfiledir)) {
                                    Directory.CreateDirectory(transfiledir);
                                }
                                // The order file is copied into evtatix_transferdata before
                                // conversion. FileToOrder reads only that folder and deletes the
                                // copy once the order is stored.
                                File.Copy(orderfile, transfile, true);
                                FileToOrder(OrderId);
                            } catch (Exception e) {
                                InterfaceLog.AddEventRec("复制享多多文件出错", "orderId:" + OrderId + ",msg:" + e.Message, true, "享钱接单");
                            }
                        } else {
                            // A non-zero confirm code is shown as text from EVTATIXMsg, and no
                            // file is processed.
                            MessageHelper.ShowInfo("接单失败," + EVTATIXMsg(re));
                        }
                    }
                    break;
                //-------接单-off


                
                //----------退单-on
                case 0x0BEA://3050
                    try {
                        // These two messages carry no order id, so only the evtatix_data\wm folder
                        // is scanned for cancellations.
                        ReturnAmt("");
                    } catch (Exception e) {
                        Share.Log("享钱转单失败！" + e.Message, false);
                        InterfaceLog.AddEventRec("享钱转单失败！", e.Message, true, "享钱取消订单");
                    }
                    break;
                case 0x0BF4://3060
                    try {
                        ReturnAmt("");
                    } catch (Exception e) {
                        Share.Log("享钱转单失败！" + e.Message, false);
                        InterfaceLog.AddEventRec("享钱转单失败！", e.Message, true, "享钱取消订单");
                    }
                    break;
                case 0x0BB9://3001
                    try {
                        // This message carries the order id in WParam, as a number in text form.
                        // That order is returned first, then the folder is scanned as well.
                        ReturnAmt(m.WParam.ToString());
                    } catch (Exception e) {
                        Share.Log("享钱转单失败！" + e.Message, false);
                        InterfaceLog.AddEventRec("享钱转单失败！", e.Message, true, "享钱取消订单");
                    }
                    break;
                //-------退单-off

                //----------刷脸-on
                case 0x1318://4888
                    try {
                        // WParam points to an ANSI JSON string. Unlike the 0x131A case, it is not
                        // freed here.
                        resJson = Marshal.PtrToStringAnsi(m.WParam);
                        Share.Log("青蛙刷脸会员返回结果打印" + resJson, true);
                        FroeReqString(resJson);
                    } catch (Exception e) {
                        Share.Log("青蛙刷脸会员失败！" + e.Message, true);
                        InterfaceLog.AddEventRec("青蛙刷脸会员失败！", e.Message, true, "青蛙刷脸会员");
                    }
                    break;
                //-------刷脸-off
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        //错误码
        public static string EVTATIXMsg(int result) {
            // Maps a module result code to a message. An unlisted code returns its own digits, so
            // 42 gives "42".
            string msg = result.ToString();
            switch (result) {
            case -1:
                msg = "其它平台错误"; break;
            case 0:
                msg = "成功"; break;
            case 3:
                msg = "签名失败"; break;
            case 4:
                msg = "签名参数无效"; break;
            case 200:
                msg = "订单不能找到"; break;
            case 501:
                msg = "控件未登录"; break;
            case 10000:
                msg = "未知错误"; break;
            case 10001:
                msg = "模块未找到或未支持"; break;
            case 10002:
                msg = "配置参数错误"; break;
            case 10003:
                msg = "不支持此功能"; break;
            case 10004:
                msg = "参数错误或为空"; break;
            case 10005:
                msg = "数据不能找到"; break;
            case 10006:
                msg = "商户编码不能为空"; break;
            case 1001:
                msg = "支付余额不足"; break;
            case 1002:
                msg = "支付密码错误"; break;
            case 1003:
                msg = "未开通此支付权限"; break;
            case 1004:
                msg = "获取支付通道错误"; break;
            case 1005:
                msg = "缓存与入库失败"; break;
            case 1006:
                msg = "金额错误"; break;
            case 1007:
                msg = "没有找到相应支付订单"; break;
            case 1008:
                msg = "退款密码错误"; break;
            case 1009:
                msg = "没有找到退款单号"; break;
            case 1010:
                msg = "多次退款不能超过总金额"; break;
            case 1011:
                msg = "订单已取消"; break;
            case 1012:
                msg = "订单已超时"; break;
            case 1013:
                msg = "订单未支付"; break;
            case 1014:
                msg = "订单已退款"; break;
            case 1015:
                msg = "没有找到相应付款单"; break;
            case 1016:
                msg = "付款单已存在"; break;
            case 1017:
                msg = "订单不支持退款"; break;
            case 1018:
                msg = "订单不支持部分退款"; break;
            case 1019:
                msg = "订单已关闭"; break;
            case 1020:
                msg = "订单已撤销"; break;
            case 1021:
                msg = "订单支付失败"; break;
            case 1022:
                msg = "等待用户付款"; break;
            case 1023:
                msg = "订单退款失败"; break;
            case 1024:
                msg = "订单已部分退款"; break;
            case 1025:
                msg = "订单已冲正"; break;
            case 1026:
                msg = "订单未退款"; break;
            case 2001:
                msg = "外卖订单已被其它用户处理"; break;
            case 2002:
                msg = "外卖订单已取消"; break;
            case 2003:
                msg = "订单线上平台已处理"; break;
            case 2004:
                msg = "订单线上平台已取消或退款"; break;
            case 2005:
                msg = "订单超时取消"; break;
            }
            return msg;
        }

        /// <summary>
        /// 外卖订单接单
        /// </summary>
        /// <param name="OrderId"></param>
        /// <returns></returns>
        public static void FileToOrder(string OrderId = "") {
            // Turns order files in evtatix_transferdata into local sales. An order already stored
            // locally has its file deleted unconverted. A new order is stored, its file deleted,
            // and it is converted and saved. If storing fails, the file stays for a later call.
            DirectoryInfo directoryinfo_th = new DirectoryInfo(Path.Combine(Application.StartupPath, "evtatix_transferdata"));
            if (directoryinfo_th.Exists) {
                FileInfo[] files_th = directoryinfo_th.GetFiles();
                // The file list is taken once before the loop, so files deleted during the loop
                // don't shift the index.
                for (int myi = 0; myi < files_th.Count(); myi++) {
                    FileInfo o = files_th[myi];

                    // With an empty OrderId every file in evtatix_transferdata is processed. With an
                    // OrderId only the file named <OrderId>.txt is.
                    if (!(OrderId != "" && (o.Name != OrderId + ".txt"))) {
                        if (o.Extension.ToLower() == ".txt") {

                            string Json = "";
                            using (FileStream fs = o.OpenRead()) {
                                // Files are read as GB2312 text. An empty file is skipped and left
                                // in the folder.
                                using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("gb2312"))) {
                                    Json = sr.ReadToEnd();
                                }
                            }
                            if (Json != "") {
                                //将json字符串转为实体类
                                EVTATIXRetail xddretail = new EVTATIXRetail();
                                try {
                                    // If parsing fails, xddretail stays as a new empty EVTATIXRetail
                                    // and the steps below still run with it.
                                    xddretail = JsonToObject<EVTATIXRetail>(Json);
                                } catch (Exception e) {
                                    Share.Log("享钱文件转换实体失败！orderId:" + o.Name + ",msg:" + e.Message, false);
                                    InterfaceLog.AddEventRec("享钱文件转换实体失败", "orderId:" + o.Name + ",msg:" + e.Message, true, "享钱文件转实体");
                                    if (OrderId != "" && o.Name == OrderId + ".txt") {
                                        MessageHelper.ShowInfo("享钱文件转换实体失败,orderId:" + OrderId + ",msg:" + e.Message);
                                    }
                                }

                                //保存享钱订单实体
                                List<EVTATIXRetail> xddlist = new EvtatixRetailBLL().GetEvtatixRetailList("", OrderId);
                                if (xddlist == null || xddlist.Count == 0) {
                                    // The partner order is stored first. Only on success is the
                                    // file deleted and the sale built, so a failed save leaves the
                                    // file to be picked up again.
                                    bool xddSaved = SaveXDDretail(xddretail);
                                    if (xddSaved) {
                                        try {
                                            //转单成功，清除文件
                                            o.Delete();
                                        } catch (Exception e) {
                                            Share.Log("删除文件失败！orderId:" + o.Name, false);
                                            InterfaceLog.AddEventRec("删除文件失败", "orderId:" + o.Name, true, "享钱转单");
                                            if (OrderId != "" && o.Name == OrderId + ".txt") {
                                                MessageHelper.ShowInfo("删除文件失败,请手动删除线上订单文件,orderId:" + OrderId + ",msg:" + e.Message + "。");
                                            }
                                        }
                                    }
                                    //上传销售单
                                    try {
                                        // This runs only when SaveXDDretail succeeded, so no sale
                                        // is created without a stored partner order.
                                        if (xddSaved) SaveAndUploadRetail(EVTATIXToRetail(xddretail));
                                    } catch (Exception e) {
                                        // EVTATIXToRetail calls First() on an item lookup, which
                                        // throws "Sequence contains no elements" when the item
                                        // isn't found. That text, in either language, is replaced
                                        // with a product-not-found message.
                                        MessageHelper.ShowInfo(e.Message.Replace("序列不包含任何元素", "商品不存在。").Replace("Sequence contains no elements", "商品不存在。"));
                                    }
                                } else {
                                    try {
                                        //订单已存在，清除文件
                                        o.Delete();
                                    } catch (Exception e) {
                                        Share.Log("删除文件失败！orderId:" + o.Name, false);
                                        InterfaceLog.AddEventRec("删除文件失败", "orderId:" + o.Name, true, "享钱转单");
                                        if (OrderId != "" && o.Name == OrderId + ".txt") {
                                            MessageHelper.ShowInfo("删除文件失败,请手动删除线上订单文件,orderId:" + OrderId + ",msg:" + e.Message + "。");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 享钱存储	
        /// </summary>
        /// <param name="xddretail"></param>
        /// <returns></returns>
        public static bool SaveXDDretail(EVTATIXRetail xddretail) {
            // Returns the insert result, which FileToOrder uses to decide whether to delete the
            // file and build the sale.
            return new EvtatixRetailBLL().InsertEvtatixRetail(xddretail);
        }
        /// <summary>
        /// 享钱单转化为正常pos单
        /// </summary>
        /// <param name="xddretail"></param>
        /// <returns></returns>
        public static Retail EVTATIXToRetail(EVTATIXRetail xddretail) {
            // Builds a sale of type "RT", sell way "A" and source "2" from a partner order, with
            // one payment line and one entry per order item. The amount set first from
            // shopReceiptAmount is overwritten at the end by the sum of the entry subtotals.
            Retail retail = new Retail();
            // Formatting with N2 and parsing back rounds to two decimals. N2 also adds group
            // separators, so the parse depends on the current culture reading them.
            retail.Amount = Convert.ToDouble(xddretail.shopReceiptAmount.ToString("N2"));
            retail.actPlatformFee = xddretail.actPlatformFee;
            retail.actShopFee = xddretail.actShopFee;
            retail.packingFee = xddretail.packingFee;
            retail.platformServiceFee = xddretail.platformServiceFee;
            retail.shippingFee = xddretail.shippingFee;
            retail.AssistantId = null;
            retail.BranchId = User.posBranchId;
            retail.BusinessDate = DateTime.Now.ToString("yyyy-MM-dd");
            retail.CrmReceiptNo = null;
            retail.EarnedReward = 0;
            //主键
            retail.Id = RetailPosForm.RetailPageServer.GetUniqueSerial();
            retail.IntegralFlow = 0;
            retail.Memo = (xddretail.caution ?? "").Replace("\n", "");
            retail.OperBranchId = User.oper.BranchId;
            retail.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            retail.OperId = User.userId;
            retail.OperName = null;
            retail.PosId = User.posId;
            retail.PrintGiftCertificateInfo = null;
            retail.printIntegral = 0;
            retail.SellWay = "A";
            retail.SellWayName = null;
            retail.SheetIntegralAmt = 0;
            retail.ShiftId = null;
            retail.TicketChangedFlag = null;
            retail.Type = "RT";
            retail.UniquenessStr = xddretail.id.ToString();
            retail.vip = null;
            retail.VipId = null;
            retail.VoucherId = null;
            retail.wmCode = xddretail.wmCode;
            retail.wmName = xddretail.wmName;
            retail.thirdDaySeq = xddretail.thirdDaySeq;
            retail.thirdOrderId = xddretail.thirdOrderId;
            retail.DutyTime = _SysSetting.DutyTime;
            retail.PosId = User.posId;
            retail.SheetSource = "2";//代表享钱来源
            //销售单顾客信息实体类
            RetailCustomer rc = new RetailCustomer();
            rc.ConAddr = xddretail.recipientAddress;
            rc.ConMemo = xddretail.caution;
            rc.ConMobile = xddretail.recipientPhone;
            rc.Consignee = xddretail.recipientName;
            rc.Id = 0;
            // Delivery date source: a range "a~b" uses b with the current year prefixed, so "05-01
            // 10:00~05-01 11:00" becomes "<year>-05-01 11:00". A single value is used as is, and
            // no value falls back to createDate. Convert.ToDateTime throws on text it cannot
            // parse.
            string baseTime = "";
            if (!string.IsNullOrEmpty(xddretail.specifiedDeliveryTime)) {
                string[] arry = xddretail.specifiedDeliveryTime.Split('~');
                if (arry.Count() > 1)
                    baseTime = DateTime.Now.Year.ToString() + "-" + arry[1].Trim();
                else
                    baseTime = xddretail.specifiedDeliveryTime;
            } else
                baseTime = xddretail.createDate;
            rc.SendDate = Convert.ToDateTime(baseTime).ToString("yyyy年MM月dd日");
            rc.SheetId = null;
            rc.TakeDate = Convert.ToDateTime(baseTime).ToString("yyyy年MM月dd日");
            rc.TakeMemo = "";
            rc.Taker = "";
            rc.TakerMobile = "";
            retail.RetailCustomer = rc;
            //销售单付款实体类
            List<RetailPay> rpList = new List<RetailPay>();
            RetailPay r = new RetailPay();
            r.AfterBalanceAmt = 0;
            r.BeforeBalanceAmt = 0;
            r.CardBalance = 0;
            r.CardId = "";
            r.CoinId = "RMB";
            r.CoinName = null;
            r.ExchangeRate = 1;
            r.FlowId = 0;
            r.Memo = null;
            r.PayAmt = retail.Amount;
            // payType 2 is recorded as "OP", online payment. Any other value is recorded as "S",
            // collect on delivery.
            r.PayWay = xddretail.payType == 2 ? "OP" : "S";//线上服务支付为银行卡功能，用于记录线上支付方式
            r.PayWayName = xddretail.payType == 2 ? "线上支付" : "送货待收";
            r.SellWay = "A";
            r.Sequence = 1;
            r.SheetId = null;
            rpList.Add(r);
            retail.RetailPayList = rpList;
            //销售单商品明细实体类
            List<RetailEntry> rr = new List<RetailEntry>();
            int re_number = 1;
            double amt = 0d;
            for (var i = 0; i < xddretail.orderItems.Count; i++) {
                EVTATIXRetailEntry x = xddretail.orderItems[i];
                RetailEntry a = new RetailEntry();

                ItemBLL itemBll = new ItemBLL();
                // Each item is looked up by appFoodCode and name for the branch. First() throws
                // when nothing matches, and FileToOrder catches that to show a product-not-found
                // message.
                var item = itemBll.SelectItem(User.posBranchId, x.appFoodCode, "", true, x.foodName, "", false, false).First();

                a.ActualPrice = BaseUtil.VarToFloat(x.price);
                a.ActualQty = x.quantity;
                a.AssistantId = "";
                a.AssistantName = "";
                //是否有多条码，条码
                a.BarCode = item.BarCode;
                a.CommisionOper = null;
                a.CommissionAmt = 0;
                //取送货门店
                a.DeliveryBranchId = User.posBranchId;
                a.FlowId = 0;
                a.GiftNo = null;
                a.InvoiceFlag = "0";
                a.IsFresh = false;
                a.IsItemBarcodeUnit = false;
                a.ItemId = x.appFoodCode;
                a.ItemName = x.foodName;
                a.ItemPriceStatus = null;
                a.ItemSize = null;
                a.Memo = null;
                a.OriginalPrice = item.RetailPrice;
                a.ParentId = null;
                a.PickUpType = "3"; //享钱销售单直接打包
                a.PosPrintFlag = item.PosPrintFlag;
                a.PresentFlag = null;
                a.PrintActualQty = x.quantity.ToString();
                a.PromotionFlag = "0";
                a.PromotionSheet = null;
                a.PromotionModel = null;
                a.Sequence = re_number;
                a.SheetId = retail.Id;
                // Subtotal is price times quantity. With items 3.5 × 2 and 4 × 1, amt ends at 11,
                // which becomes both the sale amount and the single payment amount.
                a.SubAmt = BaseUtil.VarToFloat(x.price * x.quantity);
                a.SubName = null;
                a.TaxRate = 0;
                a.UnitFactor = item.UnitFactor;
                a.UnitId = null;
                a.UnitName = null;
                a.AllPromotionSheet = null;
                rr.Add(a);
                amt += a.SubAmt;
                re_number++;

            }
            // Overwrites the receipt-based amount so the sale and its payment equal the entry
            // total exactly.
            retail.Amount = amt;
            retail.RetailPayList[0].PayAmt = amt;
            retail.RetailEntryList = rr;
            return retail;
        }

        /// <summary>
        /// 本地保存并上传享钱订单
        /// </summary>
        public static void SaveAndUploadRetail(Retail retail) {
            // Saves a sale locally, marks the partner order status "1", prints it, and uploads it
            // when online outside practice mode. Upload success sets status "2" and starts a sync.
            // On insert failure, a non-empty UniquenessStr shows a message and nothing else runs.
            retail.DutyTime = _SysSetting.DutyTime;
            if (!new RetailBLL().InsertRetail(retail, null)) {
                Share.Log("享钱转单失败！orderId:" + retail.UniquenessStr.ToString(), true);
                InterfaceLog.AddEventRec("享钱转单失败", "orderId:" + retail.UniquenessStr.ToString(), true, "享钱转单");
                if (retail.UniquenessStr.ToString() != "") {
                    MessageHelper.ShowInfo("转单失败,orderId:" + retail.UniquenessStr.ToString() + "。");
                    return;
                }

            } else {
                new EvtatixRetailBLL().UpdateSheetStatus(retail.UniquenessStr.ToString(), "1");

                if (retail != null && !string.IsNullOrEmpty(retail.Id) && !_SysSetting.IsPracticeModel) {
                    // The sheet id is cached only outside practice mode.
                    SheetIdInfo.KeepSheetId = retail.Id;//缓存订单号 
                }
                //打印
                try {
                    // Print data is built once. A failure here is logged and the print loop below
                    // still runs.
                    new VELTELIX.print.PosPrint().RetailEntryToXml(retail, null, 0);
                } catch (Exception ex) {
                    PriroVex.LogRecorder.AddExceptionRec("RetailPages", "SaveAndUploadRetail", "", ex.Message, ex, "");
                }

                // Copies come from Pos_PrintPageNum, raised to at least 1, so "0" prints one copy
                // and "3" prints three.
                int printNumber = BaseUtil.VarToInt(BufferList.GetSysSettingById("Pos_PrintPageNum").Value);
                if (printNumber < 1)
                {
                    printNumber = 1;
                }
                for (int i = 0; i < printNumber; i++)
                {
                    VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
                }

                if (MainMenuForm.isInternet && !_SysSetting.IsPracticeModel) {
                    var a = UploadSheet.RetailExec(retail, null);
                    // Status "2" and the sync happen only when the upload result's text equals
                    // ResultStatus.Success. Otherwise the order stays at "1".
                    if (a.retailUploadStatu.ToString() == ResultStatus.Success.ToString()) {
                        new EvtatixRetailBLL().UpdateSheetStatus(retail.UniquenessStr.ToString(), "2");
                        PriroVex.Service.SyncEngine engin = new PriroVex.Service.SyncEngine(null, false, false, 4, "InsertEvtatixRetailEntity");//享钱单上传
                        engin.StartSync();
                    }
                }
            }
        }



        /// <summary>
        /// JSON转换为对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="jsonText"></param>
        /// <returns></returns>
        public static T JsonToObject<T>(string jsonText) {
            // Deserialises with DataContractJsonSerializer from the UTF-8 bytes of the text.
            // Unknown or malformed content throws to the caller, as FileToOrder expects.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            MemoryStream mStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonText));
            T jsonObject = (T)serializer.ReadObject(mStream);
            mStream.Dispose();
            return jsonObject;
        }

        /// <summary>
        /// 对象转换为JSON
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string ObjectToJSON<T>(T obj) {
            DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(T));
            string szJSON = string.Empty;
            using (MemoryStream stream = new MemoryStream()) {
                // The stream is rewound to 0 after writing, otherwise the reader would start at
                // the end and return an empty string.
                json.WriteObject((Stream)stream, (object)obj);
                stream.Position = 0;
                using (StreamReader sr = new StreamReader(stream)) {
                    szJSON = sr.ReadToEnd();
                }
            }
            return szJSON;
        }

        /// <summary>
        /// 退单转单操作
        /// </summary>
        /// <param name="OrderId"></param>
        /// <returns></returns>
        public static void ReturnAmt(string OrderId = "") {
            // A given id is turned into a return sale first. Then every .txt file in
            // evtatix_data\wm is processed whether or not an id was given.
            if (!string.IsNullOrEmpty(OrderId)) {
                string Status = "";
                Retail returnretail = GetReturnRetailEntity(OrderId, out Status);
                // GetReturnRetailEntity returns null when the order can't be returned, and an
                // empty Retail with a null Id when no sale matches. Both end up in the failure
                // log.
                if (returnretail != null && returnretail.Id != null) {
                    try {
                        //转销售单
                        SaveAndUploadRetail(returnretail);
                    } catch (Exception e) {
                        Share.Log("外卖订单退订失败！外卖单号" + OrderId + "。" + e.Message, false);
                        InterfaceLog.AddEventRec("外卖订单退订失败！外卖单号" + OrderId, e.Message, true, "享钱取消订单");
                    }
                } else {
                    Share.Log("外卖订单退订失败！没有找到外卖订单" + OrderId, true);
                    InterfaceLog.AddEventRec("外卖订单退订失败！没有找到外卖订单" + OrderId, OrderId, true, "享钱取消订单");
                }
            }
            DirectoryInfo directoryinfo_th = new DirectoryInfo(Path.Combine(Application.StartupPath, "evtatix_data\\wm"));
            if (directoryinfo_th.Exists) {
                FileInfo[] files_th = directoryinfo_th.GetFiles();

                for (int myj = 0; myj < files_th.Count(); myj++) {
                    FileInfo o = files_th[myj];
                    if (o.Extension.ToLower() == ".txt") {

                        string Json = "";
                        using (FileStream fs = o.OpenRead()) {
                            using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("gb2312"))) {
                                Json = sr.ReadToEnd();
                            }
                        }
                        if (Json != "") {
                            // Only files containing "status":9 or "status":11 have their id
                            // extracted: {"status":9,"id":123,"x":1} gives "123". Any other file's
                            // whole text is passed on as the id and normally matches no sale.
                            if (Json.IndexOf("\"status\":9") > 0 || Json.IndexOf("\"status\":11") > 0) {
                                if (Json.IndexOf("\"id\":") > 0) {
                                    Json = Json.Substring(Json.IndexOf("\"id\":") + 5);
                                    if (Json.IndexOf(",") > 0)
                                        Json = Json.Substring(0, Json.IndexOf(","));
                                }
                            }

                            string Status = "";
                            Retail returnretail = GetReturnRetailEntity(Json, out Status);
                            // Status "3" or "4" means no return is possible. The file is moved to
                            // evtatix_data\wm9 with a timestamp prefix, so it isn't processed
                            // again.
                            if (Status == "3" || Status == "4")
                            {
                                //已取消订单
                                try {
                                    string backupfiledir9 = Path.Combine(Application.StartupPath, "evtatix_data\\wm9");
                                    string backupfile9 = Path.Combine(backupfiledir9, DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + o.Name);
                                    if (!Directory.Exists(backupfiledir9)) {
                                        Directory.CreateDirectory(backupfiledir9);
                                    }
                                    o.MoveTo(backupfile9);
                                } catch (Exception e) {
                                    Share.Log("外卖订单移动文件失败！" + e.Message + " evtatix_data\\wm:" + o.Name, false);
                                    InterfaceLog.AddEventRec("外卖订单移动文件失败 evtatix_data\\wm:" + o.Name, e.Message, true, "享钱取消订单");
                                    // If the move fails, the file stays in evtatix_data\wm and is
                                    // scanned again on the next cancel message.
                                    continue;
                                }
                            } else if (returnretail != null && returnretail.Id != null) {
                                try {
                                    //转销售单
                                    SaveAndUploadRetail(returnretail);
                                    //移动文件到退订完成文件夹
                                    string backupfiledir9 = Path.Combine(Application.StartupPath, "evtatix_data\\wm9");
                                    string backupfile9 = Path.Combine(backupfiledir9, DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + o.Name);
                                    if (!Directory.Exists(backupfiledir9)) {
                                        Directory.CreateDirectory(backupfiledir9);
                                    }
                                    o.MoveTo(backupfile9);
                                } catch (Exception e) {
                                    Share.Log("外卖订单退订失败！" + e.Message + " evtatix_data\\wm:" + o.Name, false);
                                    InterfaceLog.AddEventRec("外卖订单退订失败", e.Message, true, "享钱取消订单");
                                    continue;
                                }
                            }
                        }

                    }
                }
            }
        }
        /// <summary>
        /// 退订查找数据库
        /// </summary>
        /// <param name="xddid"></param>
        /// <returns></returns>
        public static Retail GetReturnRetailEntity(string xddid, out string Status) {
            // Status stays "" when no sale or no server return record is found. Callers use only
            // "3" and "4".
            Status = "";
            Retail retail = new RetailBLL().GetRetailByxddid(xddid);
            Retail returnretail = new Retail();
            // The original sale is found by partner id. Only when the server has a return record
            // for it is a negative mirror sale built.
            if (retail != null && retail.Id != null) {
                RetailClient retailsev = new RetailClient();
                DataTable table = retailsev.GetReturnMoneyById(retail.Id, User.posBranchId);
                // Server status "3" or "4" returns null, with Status set so ReturnAmt can archive
                // the file.
                if (table.Rows.Count > 0) {
                    Status = table.Rows[0]["Status"].ToString();
                    if (Status == "3") {
                        Share.Log("订单" + retail.Id + "已送货，不能退订。", true);
                        InterfaceLog.AddEventRec("订单" + retail.Id + "已送货，不能退订。", "", true, "享钱取消订单");
                        return null;
                    } else if (Status == "4") {
                        Share.Log("订单" + retail.Id + "已退订金，不能再退。", true);
                        InterfaceLog.AddEventRec("订单" + retail.Id + "已退订金，不能再退。", "", true, "享钱取消订单");
                        return null;
                    }
                    DateTime dt = DateTime.Now;
                    returnretail.Id = RetailPosForm.RetailPageServer.GetUniqueSerial();
                    returnretail.Type = "RT";
                    returnretail.VoucherId = retail.Id;
                    returnretail.BranchId = User.posStorageId;
                    returnretail.SellWay = "F";
                    // The return amount is minus the absolute sum of OrderAmt and ReceivalAmt.
                    // With 20 and 5 it is -25.
                    returnretail.Amount = Math.Abs(BaseUtil.VarToFloat(table.Rows[0]["OrderAmt"].ToString()) + BaseUtil.VarToFloat(table.Rows[0]["ReceivalAmt"].ToString())) * -1;
                    returnretail.BusinessDate = dt.ToString("yyyy-MM-dd");
                    returnretail.OperId = User.userId;
                    returnretail.OperBranchId = User.oper.BranchId;
                    returnretail.OperDate = dt.ToString("yyyy-MM-dd HH:mm:ss");
                    returnretail.Memo = "";
                    // The "-return" suffix keeps the return's UniquenessStr distinct from the
                    // original sale, which uses the bare partner id.
                    returnretail.UniquenessStr = xddid + "-return";//享钱订单退款做标识小计重传
                    returnretail.SheetSource = "2";//代表享钱来源
                    returnretail.PosId = User.posId;
                    //退单详情
                    List<RetailEntry> rrlist = new List<RetailEntry>();
                    int re_number = 1;
                    foreach (RetailEntry item in retail.RetailEntryList) {
                        RetailEntry re = new RetailEntry();
                        re.SheetId = returnretail.Id;
                        re.Sequence = re_number;
                        re.ItemId = item.ItemId;
                        re.ItemClsId = item.ItemClsId;
                        re.BarCode = item.BarCode;
                        re.ItemName = item.ItemName;
                        // Quantity and subtotal are negated per line, while prices stay positive,
                        // so the lines sum to the negative amount.
                        re.ActualQty = -item.ActualQty;
                        re.PrintActualQty = (-item.ActualQty).ToString();
                        re.OriginalPrice = item.OriginalPrice;
                        re.ActualPrice = item.ActualPrice;
                        re.SubAmt = -item.SubAmt;
                        re.PromotionFlag = item.PromotionFlag;
                        re.PromotionSheet = item.PromotionSheet;
                        re.InvoiceFlag = "0";
                        re.UnitFactor = item.UnitFactor;
                        re.PickUpType = "0";
                        re.ParentId = item.ParentId;
                        re.PromotionFlag = item.PromotionFlag;
                        re.DeliveryBranchId = item.DeliveryBranchId;
                        re.Memo = "";
                        re.CommisionOper = item.CommisionOper;
                        re_number++;
                        rrlist.Add(re);
                    }
                    returnretail.RetailEntryList = rrlist;
                    //付款
                    List<RetailPay> rplist = new List<RetailPay>();
                    re_number = 1;
                    // Each positive amount adds a negative payment line. With 20 and 5 the lines
                    // are OP -20 at sequence 1 and S -5 at sequence 2. With OrderAmt 0 the S line
                    // takes sequence 1.
                    if (BaseUtil.VarToFloat(table.Rows[0]["OrderAmt"].ToString()) > 0) {
                        RetailPay rp = new RetailPay();
                        rp.SheetId = returnretail.Id;
                        rp.Sequence = re_number;
                        rp.PayWay = PayWay.OP.ToString();
                        rp.PayWayName = "线上支付";
                        rp.CardId = "";
                        rp.CoinId = "RMB";
                        rp.SellWay = "F";
                        rp.PayAmt = Math.Abs(BaseUtil.VarToFloat(table.Rows[0]["OrderAmt"].ToString())) * -1;
                        rp.ExchangeRate = 1;
                        rplist.Add(rp);
                        re_number++;
                    }
                    if (BaseUtil.VarToFloat(table.Rows[0]["ReceivalAmt"].ToString()) > 0) {
                        RetailPay rp = new RetailPay();
                        rp.SheetId = returnretail.Id;
                        rp.Sequence = re_number;
                        rp.PayWay = PayWay.S.ToString();
                        rp.PayWayName = "待收";
                        rp.CardId = "";
                        rp.CoinId = "RMB";
                        rp.SellWay = "F";
                        rp.PayAmt = Math.Abs(BaseUtil.VarToFloat(table.Rows[0]["ReceivalAmt"].ToString())) * -1;
                        rp.ExchangeRate = 1;
                        rplist.Add(rp);
                    }
                    returnretail.RetailPayList = rplist;
                    // The server's return record is marked by its Id before the caller saves the
                    // return locally, so a later save failure leaves the server already updated.
                    UpdateStateByReturnIdRequest p = new UpdateStateByReturnIdRequest();
                    p.returnAmtIdNum = table.Rows[0]["Id"].ToString();
                    retailsev.UpdateStateByReturnId(p);
                }
            }
            return returnretail;
        }


        /// <summary>
        /// 青蛙刷脸回调处理
        /// </summary>
        /// <param name="resJson"></param>
        public void FroeReqString(string resJson) {
            // Text containing "qwxz" is a payment confirmation whose isUse goes to the server.
            // Anything else is face-member data, stored on MainMenuForm and passed to
            // ClearFaceItem.
            if (resJson.Contains("qwxz")) {
                VipPayResult result = JsonToObject<VipPayResult>(resJson);
                this.retailPageServer.FroeFoceVipPay(result.isUse);
            } else {
                BravoVo.MenuSetting.MainMenuForm.FroeVip = JsonToObject<FroeVip>(resJson);
                KmQwCommBLL.ClearFaceItem(BravoVo.MenuSetting.MainMenuForm.FroeVip);
            }

        }
        private void AForgeCameraPhoto_RecognitionAction()
        {
            // Recognition results are matched to cached items by sku_code with its first character
            // removed, so "X1001" matches Id "1001". Each result is compared with every cached
            // item, and each match is added.
            List<YouYouMatchingResponseItem> matchingResult = YouYouAIUtil.matching(AForgeCameraPhoto.Instance().GetPhoto());
            List<Item> aiItemList = new List<Item>();
            foreach (YouYouMatchingResponseItem item in matchingResult)
            {
                foreach (Item loaditem in CacheInfo.ItemBarcodeList)
                {
                    if (item.sku_code.ToString().Remove(0, 1) == loaditem.Id)
                    {
                        aiItemList.Add(loaditem);
                    }
                }
            }
            // A new picker opens only when none is showing and the last form in
            // Application.OpenForms is this one. BeginInvoke queues the modal dialog on the UI
            // thread, and a chosen ItemId is added to the sale.
            if (!YouYouSetting.ShowItemIsOpen && Application.OpenForms.Cast<Form>().Last().Name == "RetailPages")
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    sAIItemInfo = new ShowAIItemInfo(aiItemList, retailLogo1.headerBalance1);
                    if (sAIItemInfo.ShowDialog() == DialogResult.OK)
                    {
                        String itemId = sAIItemInfo.ItemId;
                        this.retailPageServer.AddItemToList(itemId, true, "", false, "", false, 0, false, false, false, null, false);
                    }
                }));
                return;
            }
            // This point is reached while a picker is open or another form is topmost. sAIItemInfo
            // is set only when the first dialog is created, so nothing is refreshed before that.
            if (sAIItemInfo == null)
            {
                return;
            }
            // An open picker is refreshed with the new matches through Invoke when called from
            // another thread, or directly on the UI thread.
            if (sAIItemInfo.InvokeRequired)
            {
                sAIItemInfo.Invoke(new Action(() =>
                {
                    sAIItemInfo.YYItem = aiItemList;
                    sAIItemInfo.ShowItem();
                }));
                return;
            }
            sAIItemInfo.YYItem = aiItemList;
            sAIItemInfo.ShowItem();
        }
        #endregion
    }
}
