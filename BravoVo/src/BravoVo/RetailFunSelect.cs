/*
 * A four-button quick-function strip whose ids, captions and hot-key labels come from system
 * settings. Clicks on the first three buttons raise eleFunsClick, and clicks on the fourth raise
 * eleFunsMore. If a button takes function id 20001, it is shared with RetailPageServer, and a
 * timer then runs the automatic online-order routine every 60 seconds while
 * MainMenuForm.isInternet is true. LoadKey sets the hot-key captions and their visibility from the
 * buffered hot-key config.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using Quanerel.Core;

using System.Linq;
using VelleVel;

namespace BravoVo
{
    public partial class RetailFunSelect : UserControl, BravoVo.RetailPos.RetailPosForm.IAutoOnLineOrder
    {
        /// <summary>
        /// Set by ReFreshFun to the button with id 20001 and also handed to RetailPageServer; null
        /// if no such entry.
        /// </summary>
        public BravoVo.UserControls.Btn.HotKeyButton onLineObj;

        public RetailFunSelect()
        {
            InitializeComponent();
            // Runs at construction, so the settings replace the designer's default ids and
            // captions before first display.
            ReFreshFun();
        }

        /// <summary>
        /// Fills the function buttons from RetailStyle.FunList; the hot-function setting screen
        /// calls it again after saving.
        /// </summary>
        public void ReFreshFun()
        {
            if (_SysSetting.RetailStyle.FunList != null)
            {
                // Buttons are taken in panel control order, so entry i of the function list lands
                // on the i-th hotKeyButton; entries past the four buttons (the setting screen's
                // second row) have no button here.
                var lists = panCon.Controls.Cast<Control>().Where(a => a.Name.Contains("hotKeyButton")).ToList();
                // Bounded by both counts: six list entries and four buttons apply only the first
                // four.
                for (int i = 0; i < _SysSetting.RetailStyle.FunList.Count() && i < lists.Count; i++)
                {
                    var tempBtn = lists[i] as BravoVo.UserControls.Btn.HotKeyButton;
                    // Each entry is "id,caption", e.g. "115,会员管理" sets labId "115" and labStr
                    // "会员管理".
                    var tempModel = _SysSetting.RetailStyle.FunList[i].Split(',');
                    tempBtn.labId = tempModel[0];
                    tempBtn.labStr = tempModel[1];
                    if (tempBtn.labId.Length == 3)
                    {
                        // A three-digit id is cast to a Keys value and shown by its name, e.g. 115
                        // becomes "F4".
                        tempBtn.labHotKey = ((Keys)BaseUtil.VarToInt(tempBtn.labId)).ToString();
                    }
                    if (BaseUtil.VarToInt(tempBtn.labId) == 20001)//在线判断   
                    {
                        onLineObj = tempBtn;
                        BravoVo.RetailPos.RetailPosForm.RetailPageServer.onLineObj = onLineObj;
                        // Calling ReFreshFun again re-registers the button and restarts the same
                        // timer.
                        OnlineTime.Start();
                    }
                }
            }
        }

        /// <summary>
        /// 快捷功能项
        /// </summary>
        [Category("自定义")]
        [Description("功能项点击事件")]
        public event EventHandler eleFunsClick;

        private void hotKey_Click(object sender, EventArgs e)
        {
            // Shared by the first three buttons; the sender is the clicked HotKeyButton, so
            // handlers can read its labId.
            if (eleFunsClick != null) eleFunsClick(sender, e);
        }

        /// <summary>
        /// 更多
        /// </summary>
        [Category("自定义")]
        [Description("更多功能项")]
        public event EventHandler eleFunsMore;

        private void labButton1_Click(object sender, EventArgs e)
        {
            // Wired only to the fourth button, so that slot always raises this event whatever id
            // the settings give it.
            if (eleFunsMore != null) eleFunsMore(sender, e);
        }

        public bool hotKeyFlag
        {
            set
            {
                foreach (BravoVo.UserControls.Btn.HotKeyButton item in panCon.Controls.Cast<Control>().Where(a => a.Name.Contains("hotKeyButton")).ToList().Cast<BravoVo.UserControls.Btn.HotKeyButton>().ToList())
                {
                    // Write-only; it shows or hides the hot-key label on every button in the panel
                    // at once.
                    item.btnFunHotKey.Visible = value;
                }
            }
        }

        public void LoadKey()
        {
            bool showHotKeys = BaseUtil.VarToBool(BaseUtil.VarToInt(BufferList.GetSysSettingById("HotKeyFlag").Value));
            foreach (BravoVo.UserControls.Btn.HotKeyButton ele in panCon.Controls.Cast<Control>().Where(a => a.Name.Contains("hotKeyButton")).ToList().Cast<BravoVo.UserControls.Btn.HotKeyButton>().ToList())
            {
                var _resElement = BufferList.getSysHotKeyConfigs().Where(a => a.FuncId.ToString() == ele.labId);
                if (_resElement != null && _resElement.Count() > 0)
                {
                    // Matches config rows whose FuncId text equals the button's labId; with no
                    // match the label keeps its current text.
                    ele.btnFunHotKey.Text = _resElement.ToList().First().KeyName.ToUpper();
                }
                ele.btnFunHotKey.Visible = showHotKeys;
            }
        }

        #region 自动在线订单
        private void OnlineTime_Tick(object sender, EventArgs e)
        {
            // Stopped while working so a slow call cannot overlap the next tick; both paths
            // restart it with a 60000 ms interval, while the first tick uses the timer's initial
            // interval.
            OnlineTime.Stop();
            if (!MainMenuForm.isInternet)
            {
                // When offline this poll is skipped and the timer is restarted for the next check.
                OnlineTime.Interval = 60000;
                OnlineTime.Start();
                return;
            }
            Do(onLineObj);
            OnlineTime.Interval = 60000;
            OnlineTime.Start();
        }

        public void Do(BravoVo.UserControls.Btn.HotKeyButton onLineObj)
        {
            // Public because IAutoOnLineOrder needs it; all the work is in RetailPageServer.
            BravoVo.RetailPos.RetailPosForm.RetailPageServer.AutoOnLineOrderDo(onLineObj);
        }
        #endregion

    }
}
