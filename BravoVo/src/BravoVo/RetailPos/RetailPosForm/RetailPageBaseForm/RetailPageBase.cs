using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using CybeLix;
using JalnoVo;
using PelroTor;

namespace BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm
{
    /// <summary>
    /// 销售界面的基类：当前单据（PosRetail）、会员（vipMain）、会员储值流水、挂单号、备注、
    /// 退货/换货状态和表头（retailLogo1）。具体界面（RetailPages 等）重写 SetVipMain、LoadPay、KeySet、AutoSetVip。
    /// </summary>
    public class RetailPageBase : Form
    {
        /// <summary>新加商品行的默认提货方式（"0" 为现场提货）。</summary>
        public static string ItemDefaultPickUpType = "0";

        public RetailLogo retailLogo1;
        public Panel FloatPan;
        public BravoVo.UserControls.FullBoardNum fullBoardNum;
        public System.Windows.Forms.TextBox textBox1;
        /// <summary>表头下方的主体面板，具体界面把内容放在这里。</summary>
        public Panel panel1;

        public Retail PosRetail;
        public Vip vipMain;
        public List<VipCashFlow> vipCashFlowList = new List<VipCashFlow>();
        public List<VipConsumeItemEntity> vipConsumeItemEntityList = new List<VipConsumeItemEntity>();
        public List<ItemRecommend> ItemRecommendList;
        public ReturnICCard returnIcCard;
        public RetailCustomer rCustomer;
        public string memoStr = string.Empty;
        public string HoldedId = string.Empty;
        public bool IsReturnOrExchangeItemBySheetId = false;

        public Vip VipMain
        {
            get { return this.vipMain; }
            set { this.vipMain = value; }
        }

        public RetailPageBase()
        {
            this.retailLogo1 = new RetailLogo();
            this.FloatPan = new Panel();
            this.fullBoardNum = new BravoVo.UserControls.FullBoardNum();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panel1 = new Panel();
            this.panel1.Dock = DockStyle.Fill;
            this.FloatPan.Visible = false;
            this.FloatPan.Size = new Size(703, 253);
            this.FloatPan.Controls.Add(this.fullBoardNum);
            this.fullBoardNum.Dock = DockStyle.Fill;
            this.textBox1.Location = new Point(-100, -100);
            this.textBox1.TabIndex = 1;
            this.Controls.Add(this.FloatPan);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.panel1);

            this.Controls.Add(this.retailLogo1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Maximized;
            this.KeyPreview = true;
        }

        /// <summary>设置当前会员；重写时加载会员等级并刷新界面。</summary>
        public virtual void SetVipMain(Vip vip)
        {
            this.LoadItemRecommendList(vip);
            this.vipMain = vip;
        }

        public virtual void LoadPay()
        {
        }

        public virtual void KeySet()
        {
        }

        public virtual void AutoSetVip()
        {
        }

        /// <summary>练习模式切换后重新载入界面。</summary>
        public virtual void ReLoadPracticeModel()
        {
            this.PosRetail = null;
            this.SetVipMain(null);
            this.memoStr = string.Empty;
            this.HoldedId = string.Empty;
            this.KeySet();
        }

        /// <summary>设置“前台销售自动弹出刷会员卡窗口”（Retail_AutoSetVip_Flag 为 "1"）时，开单即弹出录入会员。</summary>
        public void RetailAutoSetVip()
        {
            if (BufferList.GetSysSettingById("Retail_AutoSetVip_Flag").Value == "1")
            {
                this.AutoSetVip();
            }
        }


        /// <summary>更多功能页面（功能菜单）。</summary>
        public virtual void RetailOther()
        {
            new MenuSetting.FuctionMore(this).ShowDialog();
        }

        /// <summary>重新设置快捷键。</summary>
        public virtual void RetailKeys()
        {
            this.KeySet();
        }

        /// <summary>载入（或清空，posRetail 为 null 时）当前单据。</summary>
        public virtual void LoadRetailPage(Retail posRetail)
        {
            this.PosRetail = posRetail;
            if (posRetail == null)
            {
                this.vipCashFlowList = new List<VipCashFlow>();
                this.vipConsumeItemEntityList = new List<VipConsumeItemEntity>();
                this.rCustomer = null;
                this.returnIcCard = null;
                this.memoStr = string.Empty;
                this.IsReturnOrExchangeItemBySheetId = false;
            }
        }

        /// <summary>联网时取会员的推荐商品；离线或无会员时清空。</summary>
        public void LoadItemRecommendList(Vip vip)
        {
            this.ItemRecommendList = null;
            if (vip == null || !MainMenuForm.isInternet)
            {
                return;
            }
            try
            {
                List<ItemRecommendEntity> list = new VipClient().SelectVipItemRecommend(User.posBranchId, vip.Id);
                if (list != null)
                {
                    this.ItemRecommendList = list.Select(a => new ItemRecommend
                    {
                        VipId = a.VipId,
                        VipName = a.VipName,
                        ItemId = a.ItemId,
                        ItemName = a.ItemName,
                        Size = a.Size
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                Share.Log("LoadItemRecommendList:" + ex.Message, true);
            }
        }
    }
}
