using DorraVik;
using VelleVel;
using PelroTor;
using BravoVo.App_Code;
using BravoVo.UserControls.Btn;
using BravoVo.UserControls.function;
using BravoVo.UserControls.VipManage;
using BravoVo.WCF.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo.VipManage
{
    /// <summary>
    /// 会员管理：上方 VipOperateTitle 的功能按钮切换下方的功能页（开卡、充值、修改资料、积分兑换、
    /// 积分转储值、批量积分转储值、积分增减、积分清零兑换），三个公共按钮交给当前页处理。
    /// </summary>
    public class VipManageMain : Form
    {
        /// <summary>
        /// 会员管理消息委托（如充值成功 "VipDepositOK"，数据为充值后的会员）
        /// </summary>
        public delegate void VipManageDelegate(string msgType, object data);

        /// <summary>
        /// 会员管理消息（销售界面据此刷新当前会员）
        /// </summary>
        public event VipManageDelegate VipManageEvent;

        /// <summary>
        /// 销售界面当前会员卡号，充值页以此为默认卡号
        /// </summary>
        public string RetailVipId { get; set; }

        /// <summary>
        /// 只做充值：直接进入充值页，不能切换其它功能
        /// </summary>
        public bool IsJustDeposit { get; set; }

        private Timer autoAction;

        public VipManageMain()
            : this("")
        {
        }

        public VipManageMain(string retailVipId)
        {
            this.RetailVipId = retailVipId;
            this.InitializeComponent();
            this.vipOperateTitle1.eleClick += vipOperateTitle1_eleClick;
            this.btnChoose.eleClick += btnChoose_eleClick;
            this.btnConfirm.eleClick += btnConfirm_eleClick;
            this.btnCancel.eleClick += btnCancel_eleClick;
            this.Load += VipManageMain_Load;
            this.Shown += VipManageMain_Shown;
            this.FormClosed += VipManageMain_FormClosed;
        }

        private void VipManageMain_Load(object sender, EventArgs e)
        {
            _SysSetting.CheckTime();
            Share.Log("进入会员管理", true);
            label_branch.Text = User.posBranchName;
            label_date.Text = DateTime.Today.ToString("yyyy-MM-dd");

            BtnThree btnThree = this.IsJustDeposit
                ? this.vipOperateTitle1.OperateTitles.FirstOrDefault(x => x.BtnText == "充值")
                : this.vipOperateTitle1.OperateTitles.FirstOrDefault();
            if (this.IsJustDeposit)
            {
                this.vipOperateTitle1.Enabled = false;
            }
            if (btnThree != null)
            {
                vipOperateTitle1_eleClick(btnThree, null);
                btnThree.SelectStatus = BtnThreeSelectStatus.Selected;
            }
        }

        /// <summary>
        /// 设置了读卡器且“IC_AutoRead”开启时，每秒让当前页自动读卡（与会员录入相同）。
        /// </summary>
        private void VipManageMain_Shown(object sender, EventArgs e)
        {
            bool autoRead = BufferList.GetSysSettingById("IC_AutoRead").Value == "1";
            if (ICCardService.ValidateSetting(true) & autoRead)
            {
                ICCardService.IsAuto = true;
                autoAction = new Timer();
                autoAction.Interval = 1000;
                autoAction.Tick += AutoAction_Tick;
                autoAction.Start();
            }
            else
            {
                ICCardService.IsAuto = false;
            }
        }

        private void AutoAction_Tick(object sender, EventArgs e)
        {
            autoAction.Stop();
            var Icontrol = this.CurrentLoadFun as IVipManageChildControlAutoToDo;
            if (Icontrol != null)
            {
                Icontrol.AutoToDo();
            }
            if (autoAction != null)
            {
                autoAction.Start();
            }
        }

        private void VipManageMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (autoAction != null)
            {
                autoAction.Stop();
                autoAction.Dispose();
                autoAction = null;
            }
            ICCardService.IsAuto = false;
        }

        private void btnCancel_eleClick(object sender, EventArgs e)
        {
            if (this.panelContainer.Controls.Count > 0)
            {
                var Icontrol = this.panelContainer.Controls[0] as IVipManageChildControlLeaveToDo;
                if (Icontrol != null)
                {
                    Icontrol.LeaveToDo();
                }
            }
            Share.Log("退出会员管理", true);
            this.Close();
        }

        private void btnConfirm_eleClick(object sender, EventArgs e)
        {
            var Icontrol = this.CurrentLoadFun as IVipManageChildControlConfirmToDo;
            if (Icontrol != null)
            {
                Icontrol.ConfirmToDo();
            }
        }

        private void btnChoose_eleClick(object sender, EventArgs e)
        {
            var Icontrol = this.CurrentLoadFun as IVipManageChildControlChooseToDo;
            if (Icontrol != null)
            {
                Icontrol.ChooseToDo();
            }
        }

        private void vipOperateTitle1_eleClick(object sender, EventArgs e)
        {
            var btn = sender as BtnThree;
            if (btn == null)
            {
                return;
            }
            switch (btn.BtnText)
            {
                case "开卡":
                    LoadFun(new OpenCard());
                    break;
                case "充值":
                    CardDeposit deposit = new CardDeposit(this.RetailVipId);
                    deposit.DepositEvent += (msgType, data) =>
                    {
                        if (this.VipManageEvent != null)
                        {
                            this.VipManageEvent(msgType, data);
                        }
                    };
                    LoadFun(deposit);
                    break;
                case "修改资料":
                    LoadFun(new VipInfo());
                    break;
                case "积分兑换":
                    LoadFun(new IntegralExChange());
                    break;
                case "积分转储值":
                case "批量积分转储值":
                    LoadFun(new IntegralToBalanceVip());
                    break;
                case "积分增减":
                    LoadFun(new IntegralIncreaseOrDecrease());
                    break;
                case "积分清零兑换":
                    LoadFun(new IntegralResetOrder());
                    break;
                default:
                    break;
            }
        }

        private bool RegisterCurrentChildControlHotKey(KeyEventArgs keyData)
        {
            var child = this.CurrentLoadFun as IVipManageRegisterHotKey;
            return child == null ? false : child.RegisterHotKey(this, keyData);
        }

        private void LoadFun(Control vipOperatorFunction)
        {
            vipOperatorFunction.Location = new Point(0, 0);
            if (this.panelContainer.Controls.Count > 0)
            {
                var Icontrol = this.panelContainer.Controls[0] as IVipManageChildControlLeaveToDo;
                if (Icontrol != null)
                {
                    Icontrol.LeaveToDo();
                }
            }
            this.panelContainer.Controls.Clear();
            this.panelContainer.Controls.Add(vipOperatorFunction);

            CurrentLoadFun = vipOperatorFunction;
            var Ientry = CurrentLoadFun as IVipManageChildControlFirstToDo;
            if (Ientry != null)
            {
                Ientry.HoldButton(this.btnChoose, this.btnConfirm, this.btnCancel);
                Ientry.FirstToDo();
            }
        }

        private Control CurrentLoadFun
        {
            get;
            set;
        }

        /// <summary>
        /// 子容器接受相应的快捷元素
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                if (keyData == Keys.Escape)
                {
                    this.btnCancel_eleClick(null, null);
                    return true;
                }
                else if (!this.IsJustDeposit && this.vipOperateTitle1.TriggetHotKey(keyData))
                {
                    return true;
                }
                else if (this.RegisterCurrentChildControlHotKey(new KeyEventArgs(keyData)))
                {
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region 窗体设计器生成的代码

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pageBorder1 = new pageBorder();
            this.panel4 = new Panel();
            this.label1 = new Label();
            this.label_branch = new Label();
            this.label3 = new Label();
            this.label_date = new Label();
            this.btnChoose = new BtnTwo();
            this.btnConfirm = new BtnTwo();
            this.btnCancel = new BtnTwo();
            this.vipOperateTitle1 = new VipOperateTitle();
            this.panelContainer = new Panel();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.label1);
            this.panel4.Controls.Add(this.label_branch);
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.label_date);
            this.panel4.Controls.Add(this.btnChoose);
            this.panel4.Controls.Add(this.btnConfirm);
            this.panel4.Controls.Add(this.btnCancel);
            this.panel4.Location = new Point(0, 30);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(800, 43);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(10, 12);
            this.label1.Name = "label1";
            this.label1.Text = "门店:";
            // 
            // label_branch
            // 
            this.label_branch.AutoSize = true;
            this.label_branch.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label_branch.Location = new Point(56, 12);
            this.label_branch.Name = "label_branch";
            this.label_branch.Text = "branch_name";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new Point(260, 12);
            this.label3.Name = "label3";
            this.label3.Text = "日期:";
            // 
            // label_date
            // 
            this.label_date.AutoSize = true;
            this.label_date.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label_date.Location = new Point(306, 12);
            this.label_date.Name = "label_date";
            this.label_date.Text = "2019-01-01";
            // 
            // btnChoose
            // 
            this.btnChoose.BackColor = Color.White;
            this.btnChoose.BtnFont = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnChoose.BtnForeColor = Color.Black;
            this.btnChoose.BtnText = "选择(F2)";
            this.btnChoose.defaultBackColor = Color.White;
            this.btnChoose.Location = new Point(554, 7);
            this.btnChoose.Name = "btnChoose";
            this.btnChoose.Size = new Size(75, 29);
            // 
            // btnConfirm
            // 
            this.btnConfirm.BackColor = Color.FromArgb(65, 200, 12);
            this.btnConfirm.BtnFont = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnConfirm.BtnForeColor = Color.White;
            this.btnConfirm.BtnText = "确定(F1)";
            this.btnConfirm.defaultBackColor = Color.FromArgb(65, 200, 12);
            this.btnConfirm.Location = new Point(637, 7);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size(75, 29);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.FromArgb(243, 114, 95);
            this.btnCancel.BtnFont = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.BtnForeColor = Color.White;
            this.btnCancel.BtnText = "退出 ( Esc )";
            this.btnCancel.defaultBackColor = Color.FromArgb(243, 114, 95);
            this.btnCancel.Location = new Point(720, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(74, 29);
            // 
            // vipOperateTitle1
            // 
            this.vipOperateTitle1.Location = new Point(0, 73);
            this.vipOperateTitle1.Name = "vipOperateTitle1";
            this.vipOperateTitle1.Size = new Size(800, 82);
            // 
            // panelContainer
            // 
            this.panelContainer.Location = new Point(0, 156);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new Size(800, 464);
            // 
            // pageBorder1
            // 
            this.pageBorder1.BackColor = Color.White;
            this.pageBorder1.Dock = DockStyle.Fill;
            this.pageBorder1.labStrText = "会员管理";
            this.pageBorder1.Location = new Point(0, 0);
            this.pageBorder1.Name = "pageBorder1";
            this.pageBorder1.ShowClose = false;
            this.pageBorder1.Size = new Size(800, 620);
            this.pageBorder1.TitleBackColor = Color.FromArgb(97, 116, 140);
            // 
            // VipManageMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(800, 620);
            this.ControlBox = false;
            this.Controls.Add(this.panelContainer);
            this.Controls.Add(this.vipOperateTitle1);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.pageBorder1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VipManageMain";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "会员管理";
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
        }

        private pageBorder pageBorder1;
        private Panel panel4;
        private Label label1;
        private Label label_branch;
        private Label label3;
        private Label label_date;
        private BtnTwo btnChoose;
        private BtnTwo btnConfirm;
        private BtnTwo btnCancel;
        private VipOperateTitle vipOperateTitle1;
        private Panel panelContainer;

        #endregion
    }
}
