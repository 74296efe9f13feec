/*
 * Shows the available payment methods as one row of HotKeyButtons and forwards their clicks
 * through elePayClick. The Load handler creates the row grid. LoadPay rebuilds the buttons from
 * the buffered payment list, after removing the methods that the current settings and sale mode
 * rule out. hotKeyFlag shows or hides each button's hot-key label. LoadPay and hotKeyFlag both
 * need the grid from the Load handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorraVik;
using TalleNia_Controls;

using JalnoVo;
using Quanerel.Core;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.Properties;
using System.ServiceModel;
using BravoVo.UserControls.Btn;
using PelroTor;

namespace BravoVo
{
    /// <summary>
    /// 付款方式用户控件
    /// </summary>
    public partial class RetailPaySelect : UserControl
    {
        /// <summary>
        /// One-row grid holding the payment buttons; the Load handler creates it.
        /// </summary>
        public TableLayoutPanel maxClsPan;                                        //主页面对象
        private List<Payment> payList = new List<Payment>();
        /// <summary>
        /// 付款方式点击事件
        /// </summary> 
        [Category("自定义"), Description("付款方式点击事件")]
        public event EventHandler elePayClick;

        public RetailPaySelect()
        {
            InitializeComponent();
        }
        private void RetailPaySelect_Load(object sender, EventArgs e)
        {

            maxClsPan = new TableLayoutPanel();
            // Screens wider than 1024 pixels get 5 payment slots and the rest get 3. LoadPay shows
            // no more buttons than this.
            maxClsPan.ColumnCount = Screen.PrimaryScreen.Bounds.Width > 1024 ? 5 : 3;
            maxClsPan.RowCount = 1;


            for (int i = 0; i < maxClsPan.ColumnCount; i++)
                maxClsPan.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100 / maxClsPan.ColumnCount));
            for (int i = 0; i < maxClsPan.RowCount; i++)
                maxClsPan.RowStyles.Add(new RowStyle(SizeType.Percent, 100 / maxClsPan.RowCount));

            maxClsPan.Dock = DockStyle.Fill;
            maxClsPan.Margin = new Padding(0);
            maxClsPan.Padding = new Padding(0);
            this.Controls.Add(maxClsPan);
        }
        /// <summary>
        /// 加载付款方式信息
        /// </summary>
        public void LoadPay()
        {
            BaseUtil.VarToBool(BaseUtil.VarToInt(BufferList.GetSysSettingById("HotKeyFlag").Value));
            payList = BufferList.GetPaymentByList();

            if (User.Retail_OpenYs && payList != null) //药店的处方门诊费不能用来付款
            {
                payList = payList.Where(x => x.Id!="L" && x.Id != "V" && x.Id != "T").ToList();
            }


            // When this condition holds, the SB, YL, YS and SM payment Ids are removed.
            if (MainMenuForm.System_UnionPayType != "2"
                || MainMenuForm.UnionPayFlag != "0")   //不是请选择类型银联 或者 没开通银联
            {
                payList = payList.Where(p => p.Id != "SB").ToList();//需求 132288
                var yls = new string[] { "YL", "YS", "SM" };
                payList = payList.Where(p => !yls.Contains(p.Id)).ToList();                
            }
            // The WS payment stays only when the user flag posEvtatixWSPay is set.
            if (!User.posEvtatixWSPay)
            {
                payList = payList.Where(p => p.Id != "WS").ToList();
            }

            // In exchange sales with Retail_OpenYs set, V, T and E are also removed.
            if (User.Retail_OpenYs && payList != null && TempRetail.Sellwaystr=="换货") //药店的处方门诊费不能用来付款
            {
                payList = payList.Where(x => x.Id!="V" && x.Id != "T" && x.Id!="E").ToList();
            }
            

            // Old buttons are cleared so each call rebuilds the row from the filtered list.
            maxClsPan.Controls.Clear();
            FontConverter fc = new FontConverter();

            for (int i = 0; i < payList.Count(); i++)
            {
                // Payments beyond the column count get no button. With 7 payments on a 3-column
                // row, only the first 3 are shown.
                if (i >= payList.Count() || i >= maxClsPan.ColumnCount)
                    break;

                HotKeyButton btn = new HotKeyButton();

                btn.Dock = DockStyle.Fill;
                // Name holds the payment Id, so elePayClick subscribers can tell the method from
                // the sender.
                btn.Name = payList[i].Id;
                btn.labStrFont = _SysSetting.RetailStyle.RetailPayFont;
                btn.labStr = payList[i].Name;
                btn.labHotKey = payList[i].keyName;
                btn.BackColor = _SysSetting.RetailStyle.PayBjColor;
                btn.Margin = new Padding(3);
                btn.Click += new EventHandler(ele_Click);
                btn.labStrColor = _SysSetting.RetailStyle.PayLabColor;

                maxClsPan.AddChildCtrl(btn);
            }
        }
        /// <summary>
        /// 点击付款方式控件相关事件
        /// </summary>
        private void ele_Click(object sender, EventArgs e)
        {
            if (elePayClick != null)
            {
                elePayClick(sender, e);
            }
        }

        public bool hotKeyFlag
        {
            set
            {
                // Casts every control to HotKeyButton; LoadPay adds only HotKeyButtons to this
                // grid.
                List<HotKeyButton> btnList = maxClsPan.Controls.Cast<HotKeyButton>().ToList();

                foreach (HotKeyButton btn in btnList)
                {
                    btn.btnFunHotKey.Visible = value;
                }
            }
        }
    }
}
