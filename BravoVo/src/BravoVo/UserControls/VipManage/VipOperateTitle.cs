/*
 * A row of member-function buttons in a panel wider than the control; on Load it reads the current
 * cashier's grant string and hides or removes each button whose flag is not '1'. A click or a
 * hotkey clears the previous selection and raises eleClick with the button as sender, and the two
 * arrow labels scroll the row by moving the panel's Left. The constructor must run
 * InitializeComponent first, because the rename, the Load handler and the hotkey lookup all work
 * on the panel's children. The Load logic depends on the panel's child order.
 */
using PriroVex;
using DorraVik;
using BravoVo.UserControls.Btn;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.UserControls.VipManage
{
    /// <summary>
    /// Toolbar of member functions; buttons are shown or removed per cashier grant on Load, fired
    /// by click or hotkey, and scrolled by the two arrow labels.
    /// </summary>
    public class VipOperateTitle : UserControl
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The panel is 1354 wide inside an 800-wide control, so its Left is the scroll position.
        /// </summary>
        public FlowLayoutPanel flowLayoutPanel1;
        private BtnThree btnThree1;
        private BtnThree btnThree2;
        private BtnThree btnThree3;
        private BtnThree btnThree4;
        private BtnThree btnThree5;
        private BtnThree btnThree6;
        private BtnThree btnThree7;
        private BtnThree btnThree8;
        private BtnThree btnThree9;
        private BtnThree btnThree10;
        /// <summary>
        /// Each arrow label is 37 wide and docked to one side; both scroll methods rely on that
        /// width.
        /// </summary>
        private Label labLeft;
        private Label LabRight;
        private BtnThree btnThree11;
        private BtnThree btnThree12;
        private BtnThree btnThree13;
        private BtnThree btnThree14;
        private BtnThree btnThree15;
        private BtnThree btnThree16;
        private BtnThree btnThree17;
        /// <summary>
        /// 初始化界面上的操作标题
        /// </summary>
        public VipOperateTitle()
        {


            // btnThree11 exists only after this call, so the rename below must follow it.
            InitializeComponent();
            // Renames only while the designer text is still in place, so text set elsewhere is
            // kept.
            if (User.Retail_OpenYs && "购买超级会员".Equals(btnThree11.BtnText))
            {
                btnThree11.BtnText = "购买付费会员";
            }
        }


        /// <summary>
        /// 按钮点击事件，使所有的按钮失去选择状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.ComponentModel.Category("自定义"), System.ComponentModel.Description("功能项点击")]
        public event EventHandler eleClick;

        /// <summary>
        /// Every button's eleClick is wired here. Cast&lt;BtnThree&gt; throws if the panel ever
        /// holds a child of another type.
        /// </summary>
        public void btn_Click(object sender, EventArgs e)
        {
            //获取当前处于选中状态的按钮，并将其选中状态改变
            BtnThree selectedBtn = flowLayoutPanel1.Controls.Cast<BtnThree>().Where(x => x.SelectStatus == BtnThreeSelectStatus.Selected).FirstOrDefault();
            if (selectedBtn != null) selectedBtn.SelectStatus = BtnThreeSelectStatus.Default;
            //调用事件
            if (eleClick != null)
            {
                // The original sender is forwarded, so subscribers learn which button fired from
                // sender and not from this control.
                eleClick(sender, e);
            }
        }
        /// <summary>
        /// 加载时设置权限控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VipOperateTitle_Load(object sender, EventArgs e)
        {
            try
            {
                // If CashierGrant is null, HasGrant returns false, but the Grant.Length checks
                // below throw, so control lands in the catch and every button is hidden.
                string Grant = new OperatorBLL().Load(User.userId).CashierGrant;
                // Grant is a string of '0'/'1' flags; e.g. offset 16 + 9 reads character 25.
                const int grantOffset = 16;

                // Controls[n] is the nth button in InitializeComponent's Add order, not
                // btnThree(n+1), so reordering the Adds changes which grant hides which button.
                flowLayoutPanel1.Controls[0].Visible = HasGrant(Grant, grantOffset + 0);      //开卡
                flowLayoutPanel1.Controls[1].Visible = HasGrant(Grant, grantOffset + 1);      //充值
                flowLayoutPanel1.Controls[2].Visible = HasGrant(Grant, grantOffset + 2);      //补充折扣额度
                flowLayoutPanel1.Controls[3].Visible = HasGrant(Grant, grantOffset + 4);      //换卡
                flowLayoutPanel1.Controls[4].Visible = HasGrant(Grant, grantOffset + 5);      //退卡
                flowLayoutPanel1.Controls[5].Visible = HasGrant(Grant, grantOffset + 6);      //挂失解挂
                flowLayoutPanel1.Controls[6].Visible = HasGrant(Grant, grantOffset + 9);      //积分兑换
                flowLayoutPanel1.Controls[7].Visible = HasGrant(Grant, grantOffset + 8);      //积分明细
                flowLayoutPanel1.Controls[8].Visible = HasGrant(Grant, grantOffset + 30);     //修改基本资料
                if (HasGrant(Grant, grantOffset + 43)) flowLayoutPanel1.Controls[9].Visible = true;        //补全资料
                else flowLayoutPanel1.Controls.Remove(btnThree10);
                // The index-based lines above must run before any Remove, because each Remove
                // shifts the later indices down.
                if (Grant.Length > 65 && HasGrant(User.oper.CashierGrant, 65)) { }
                else { flowLayoutPanel1.Controls.Remove(btnThree11); }  //购买超级会员

                // These checks use absolute positions without grantOffset; the Length guard keeps
                // Substring from throwing on a short string.
                if (Grant.Length > 67 && Grant.Substring(67, 1) == "1") { }
                else { flowLayoutPanel1.Controls.Remove(btnThree16); }  //积分转储值

                if (Grant.Length > 72 && Grant.Substring(72, 1) == "1") { }
                else { flowLayoutPanel1.Controls.Remove(btnThree12); }  //批量积分转储值
                if (Grant.Length > 68 && Grant.Substring(68, 1) == "1") { }
                else { flowLayoutPanel1.Controls.Remove(btnThree13); }  //积分增减
                if (Grant.Length > 41 && Grant.Substring(41, 1) == "1") { }
                else { flowLayoutPanel1.Controls.Remove(btnThree14); }  //挂账回款
                // Merge needs both the store mode and its own flag, unlike the checks above that
                // need only a flag.
                if (User.Retail_OpenYs && Grant.Length > 74 && Grant.Substring(74, 1) == "1") { }
                else { flowLayoutPanel1.Controls.Remove(btnThree17); }  //合并会员
                // Removing a control that is no longer in the collection does nothing, so
                // repeating earlier removals here is harmless.
                if (User.Retail_OpenYs)
                {//优E购模式(未打开优E购不加此限制)下,清除部分功能
                    flowLayoutPanel1.Controls.Remove(btnThree14);   //挂账回款
                    flowLayoutPanel1.Controls.Remove(btnThree15);   //积分清零兑换
                    flowLayoutPanel1.Controls.Remove(btnThree12);
                }
            }
            catch (Exception ex)
            {
                // On any failure every button is hidden, so none stays usable without a checked
                // grant.
                foreach (Control ctl in flowLayoutPanel1.Controls)
                {
                    // Buttons are hidden rather than removed, so TriggetHotKey still finds them
                    // but refuses them through its Visible check.
                    ctl.Visible = false;
                }
                // The exception is logged and not rethrown, so the control still loads with an
                // empty-looking toolbar.
                LogRecorder.AddExceptionRec("VipOperateTitle", "VipOperateTitle_Load", "", "会员管理权限控制出现异常", ex, "");
            }
        }

        /// <summary>
        /// Null grant, a negative index or an index past the end counts as not granted, so a short
        /// grant string hides the button instead of throwing.
        /// </summary>
        private static bool HasGrant(string grant, int index)
        {
            // For example, grant "0110" gives true for index 2 and false for index 4.
            return grant != null && index >= 0 && grant.Length > index && grant[index] == '1';
        }
        /// <summary>
        /// 触发热键
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        public bool TriggetHotKey(Keys keyData)
        {
            // HotKey is compared for exact equality, so keyData must match the whole combined
            // value. If two buttons share a key, the first in panel order wins.
            BtnThree btnThree = flowLayoutPanel1.Controls.Cast<BtnThree>().Where(x => x.HotKey == keyData).FirstOrDefault();
            // Removed buttons are not found and hidden ones are refused, so a hotkey never opens a
            // function the cashier lacks.
            if (btnThree == null || !btnThree.Visible)
            {
                return false;
            }
            // btn_Click clears whichever button is Selected. Selecting first would have this
            // button cleared by its own call, so the order of these two lines matters.
            btn_Click(btnThree, null);
            btnThree.SelectStatus = BtnThreeSelectStatus.Selected;
            // X is relative to the panel; past 710 or under 160 the button may be outside the
            // 800-wide view, so the row is scrolled to the matching end.
            if (btnThree.Location.X > 710) LabRight_Click(null, null);
            // For example, btnThree2 at X 85 is under 160, so the row snaps back to the left.
            if (btnThree.Location.X < 160) labLeft_Click(null, null);
            return true;
        }

        /// <summary>
        /// The query is lazy, so each enumeration reflects the visibility at that moment.
        /// </summary>
        public IEnumerable<BtnThree> OperateTitles
        {
            // Only visible buttons still in the panel; removed ones are gone for good.
            get { return this.flowLayoutPanel1.Controls.Cast<BtnThree>().Where(x => x.Visible); }
        }

        /// <summary>
        /// Restores the panel's designer position.
        /// </summary>
        private void labLeft_Click(object sender, EventArgs e)
        {
            // 37 is the arrow label width, so the first button sits just right of "<<".
            flowLayoutPanel1.Left = 37;
        }

        /// <summary>
        /// Public, so other code can scroll the row to its right end.
        /// </summary>
        public void LabRight_Click(object sender, EventArgs e)
        {
            // Right-aligns the panel against ">>"; e.g. 800 - 1354 - 37 = -591.
            flowLayoutPanel1.Left = this.Width - flowLayoutPanel1.Width - 37 ;
        }
        #region 组件设计器生成的代码
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Add order below fixes the Controls indices that Load reads. Each button is placed at
        /// 6 + 79·n, which is the 6 left padding plus 75 width and 4 margin; for example, the
        /// second button sits at 85.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnThree1 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree2 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree3 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree5 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree6 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree7 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree8 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree9 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree4 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree14 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree10 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree11 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree12 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree16 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree13 = new BravoVo.UserControls.Btn.BtnThree();
            this.btnThree15 = new BravoVo.UserControls.Btn.BtnThree();
            this.labLeft = new System.Windows.Forms.Label();
            this.LabRight = new System.Windows.Forms.Label();
            this.btnThree17 = new BravoVo.UserControls.Btn.BtnThree();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btnThree1);
            this.flowLayoutPanel1.Controls.Add(this.btnThree2);
            this.flowLayoutPanel1.Controls.Add(this.btnThree3);
            this.flowLayoutPanel1.Controls.Add(this.btnThree5);
            this.flowLayoutPanel1.Controls.Add(this.btnThree6);
            this.flowLayoutPanel1.Controls.Add(this.btnThree7);
            this.flowLayoutPanel1.Controls.Add(this.btnThree8);
            this.flowLayoutPanel1.Controls.Add(this.btnThree9);
            this.flowLayoutPanel1.Controls.Add(this.btnThree4);
            this.flowLayoutPanel1.Controls.Add(this.btnThree14);
            this.flowLayoutPanel1.Controls.Add(this.btnThree10);
            this.flowLayoutPanel1.Controls.Add(this.btnThree11);
            this.flowLayoutPanel1.Controls.Add(this.btnThree12);
            this.flowLayoutPanel1.Controls.Add(this.btnThree16);
            this.flowLayoutPanel1.Controls.Add(this.btnThree13);
            this.flowLayoutPanel1.Controls.Add(this.btnThree15);
            this.flowLayoutPanel1.Controls.Add(this.btnThree17);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(37, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(1354, 82);
            this.flowLayoutPanel1.TabIndex = 8;
            // 
            // btnThree1
            // 
            this.btnThree1.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree1.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree1.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree1.BtnText = "开卡";
            this.btnThree1.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree1.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree1.HotKey = System.Windows.Forms.Keys.F4;
            this.btnThree1.Location = new System.Drawing.Point(6, 0);
            this.btnThree1.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree1.Name = "btnThree1";
            this.btnThree1.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree1.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree1.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree1.Size = new System.Drawing.Size(75, 77);
            this.btnThree1.TabIndex = 0;
            this.btnThree1.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree2
            // 
            this.btnThree2.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree2.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree2.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree2.BtnText = "充值";
            this.btnThree2.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree2.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree2.HotKey = System.Windows.Forms.Keys.F5;
            this.btnThree2.Location = new System.Drawing.Point(85, 0);
            this.btnThree2.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree2.Name = "btnThree2";
            this.btnThree2.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree2.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree2.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree2.Size = new System.Drawing.Size(75, 77);
            this.btnThree2.TabIndex = 1;
            this.btnThree2.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree3
            // 
            this.btnThree3.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree3.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree3.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree3.BtnText = "挂失解挂";
            this.btnThree3.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree3.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree3.HotKey = System.Windows.Forms.Keys.F6;
            this.btnThree3.Location = new System.Drawing.Point(164, 0);
            this.btnThree3.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree3.Name = "btnThree3";
            this.btnThree3.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree3.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree3.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree3.Size = new System.Drawing.Size(75, 77);
            this.btnThree3.TabIndex = 2;
            this.btnThree3.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree5
            // 
            this.btnThree5.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree5.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree5.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree5.BtnText = "换卡";
            this.btnThree5.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree5.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree5.HotKey = System.Windows.Forms.Keys.F8;
            this.btnThree5.Location = new System.Drawing.Point(243, 0);
            this.btnThree5.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree5.Name = "btnThree5";
            this.btnThree5.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree5.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree5.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree5.Size = new System.Drawing.Size(75, 77);
            this.btnThree5.TabIndex = 4;
            this.btnThree5.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree6
            // 
            this.btnThree6.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree6.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree6.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree6.BtnText = "退卡";
            this.btnThree6.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree6.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree6.HotKey = System.Windows.Forms.Keys.F9;
            this.btnThree6.Location = new System.Drawing.Point(322, 0);
            this.btnThree6.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree6.Name = "btnThree6";
            this.btnThree6.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree6.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree6.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree6.Size = new System.Drawing.Size(75, 77);
            this.btnThree6.TabIndex = 5;
            this.btnThree6.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree7
            // 
            this.btnThree7.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree7.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree7.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree7.BtnText = "消费明细";
            this.btnThree7.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree7.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree7.HotKey = System.Windows.Forms.Keys.F10;
            this.btnThree7.Location = new System.Drawing.Point(401, 0);
            this.btnThree7.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree7.Name = "btnThree7";
            this.btnThree7.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree7.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree7.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree7.Size = new System.Drawing.Size(75, 77);
            this.btnThree7.TabIndex = 6;
            this.btnThree7.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree8
            // 
            this.btnThree8.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree8.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree8.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree8.BtnText = "积分兑换";
            this.btnThree8.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree8.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree8.HotKey = System.Windows.Forms.Keys.F11;
            this.btnThree8.Location = new System.Drawing.Point(480, 0);
            this.btnThree8.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree8.Name = "btnThree8";
            this.btnThree8.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree8.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree8.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree8.Size = new System.Drawing.Size(75, 77);
            this.btnThree8.TabIndex = 7;
            this.btnThree8.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree9
            // 
            this.btnThree9.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree9.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree9.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree9.BtnText = "修改资料";
            this.btnThree9.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree9.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree9.HotKey = System.Windows.Forms.Keys.F12;
            this.btnThree9.Location = new System.Drawing.Point(560, 0);
            this.btnThree9.Margin = new System.Windows.Forms.Padding(1, 0, 4, 0);
            this.btnThree9.Name = "btnThree9";
            this.btnThree9.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree9.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree9.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree9.Size = new System.Drawing.Size(75, 77);
            this.btnThree9.TabIndex = 8;
            this.btnThree9.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree4
            // 
            this.btnThree4.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree4.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree4.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree4.BtnText = "恢复出厂";
            this.btnThree4.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree4.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree4.HotKey = System.Windows.Forms.Keys.F7;
            this.btnThree4.Location = new System.Drawing.Point(639, 0);
            this.btnThree4.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree4.Name = "btnThree4";
            this.btnThree4.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree4.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree4.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree4.Size = new System.Drawing.Size(75, 77);
            this.btnThree4.TabIndex = 3;
            this.btnThree4.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree14
            // 
            this.btnThree14.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree14.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree14.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree14.BtnText = "挂账回款";
            this.btnThree14.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree14.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree14.HotKey = System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.ShiftKey | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control;
            this.btnThree14.Location = new System.Drawing.Point(718, 0);
            this.btnThree14.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree14.Name = "btnThree14";
            this.btnThree14.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree14.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree14.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree14.Size = new System.Drawing.Size(75, 77);
            this.btnThree14.TabIndex = 14;
            this.btnThree14.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree10
            // 
            this.btnThree10.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree10.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree10.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree10.BtnText = "切换旧卡";
            this.btnThree10.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree10.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree10.HotKey = System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.ShiftKey | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control;
            this.btnThree10.Location = new System.Drawing.Point(797, 0);
            this.btnThree10.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree10.Name = "btnThree10";
            this.btnThree10.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree10.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree10.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree10.Size = new System.Drawing.Size(75, 77);
            this.btnThree10.TabIndex = 10;
            this.btnThree10.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree11
            // 
            this.btnThree11.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree11.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree11.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree11.BtnText = "购买超级会员";
            this.btnThree11.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree11.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree11.HotKey = System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.ShiftKey | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control;
            this.btnThree11.Location = new System.Drawing.Point(876, 0);
            this.btnThree11.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree11.Name = "btnThree11";
            this.btnThree11.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree11.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree11.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree11.Size = new System.Drawing.Size(75, 77);
            this.btnThree11.TabIndex = 11;
            this.btnThree11.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree12
            // 
            this.btnThree12.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree12.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree12.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree12.BtnText = "批量积分转储值";
            this.btnThree12.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree12.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree12.HotKey = System.Windows.Forms.Keys.MButton | System.Windows.Forms.Keys.ShiftKey | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control;
            this.btnThree12.Location = new System.Drawing.Point(955, 0);
            this.btnThree12.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree12.Name = "btnThree12";
            this.btnThree12.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree12.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree12.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree12.Size = new System.Drawing.Size(75, 77);
            this.btnThree12.TabIndex = 12;
            this.btnThree12.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree16
            // 
            this.btnThree16.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree16.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree16.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree16.BtnText = "积分转储值";
            this.btnThree16.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree16.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree16.HotKey = ((System.Windows.Forms.Keys)((((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton)
                            | System.Windows.Forms.Keys.MButton)
                            | System.Windows.Forms.Keys.ShiftKey)
                            | System.Windows.Forms.Keys.Space)
                            | System.Windows.Forms.Keys.Control)));
            this.btnThree16.Location = new System.Drawing.Point(1034, 0);
            this.btnThree16.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree16.Name = "btnThree16";
            this.btnThree16.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree16.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree16.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree16.Size = new System.Drawing.Size(75, 77);
            this.btnThree16.TabIndex = 12;
            this.btnThree16.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree13
            // 
            this.btnThree13.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree13.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree13.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree13.BtnText = "积分增减";
            this.btnThree13.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree13.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree13.HotKey = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
                            | System.Windows.Forms.Keys.ShiftKey)
                            | System.Windows.Forms.Keys.Space)
                            | System.Windows.Forms.Keys.Control)));
            this.btnThree13.Location = new System.Drawing.Point(1113, 0);
            this.btnThree13.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree13.Name = "btnThree13";
            this.btnThree13.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree13.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree13.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree13.Size = new System.Drawing.Size(75, 77);
            this.btnThree13.TabIndex = 13;
            this.btnThree13.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // btnThree15
            // 
            this.btnThree15.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree15.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree15.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree15.BtnText = "积分清零兑换";
            this.btnThree15.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree15.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree15.HotKey = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
                            | System.Windows.Forms.Keys.ShiftKey)
                            | System.Windows.Forms.Keys.Space)
                            | System.Windows.Forms.Keys.Control)));
            this.btnThree15.Location = new System.Drawing.Point(1192, 0);
            this.btnThree15.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree15.Name = "btnThree15";
            this.btnThree15.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree15.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree15.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree15.Size = new System.Drawing.Size(75, 77);
            this.btnThree15.TabIndex = 15;
            this.btnThree15.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // labLeft
            // 
            this.labLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.labLeft.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labLeft.Location = new System.Drawing.Point(0, 0);
            this.labLeft.Margin = new System.Windows.Forms.Padding(0);
            this.labLeft.Name = "labLeft";
            this.labLeft.Size = new System.Drawing.Size(37, 80);
            this.labLeft.TabIndex = 10;
            this.labLeft.Text = "<<";
            this.labLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labLeft.Click += new System.EventHandler(this.labLeft_Click);
            // 
            // LabRight
            // 
            this.LabRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.LabRight.Font = new System.Drawing.Font("宋体", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabRight.Location = new System.Drawing.Point(763, 0);
            this.LabRight.Margin = new System.Windows.Forms.Padding(0);
            this.LabRight.Name = "LabRight";
            this.LabRight.Size = new System.Drawing.Size(37, 80);
            this.LabRight.TabIndex = 11;
            this.LabRight.Text = ">>";
            this.LabRight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.LabRight.Click += new System.EventHandler(this.LabRight_Click);
            // 
            // btnThree17
            // 
            this.btnThree17.BackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree17.BtnFont = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnThree17.BtnForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree17.BtnText = "合并会员";
            this.btnThree17.DefaultBackColor = System.Drawing.Color.FromArgb(208, 214, 226);
            this.btnThree17.DeFaultFontColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnThree17.HotKey = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.ShiftKey)
                            | System.Windows.Forms.Keys.Space)
                            | System.Windows.Forms.Keys.Control)));
            this.btnThree17.Location = new System.Drawing.Point(1271, 0);
            this.btnThree17.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.btnThree17.Name = "btnThree17";
            this.btnThree17.SelectdFontColor = System.Drawing.Color.White;
            this.btnThree17.SelectedBackColor = System.Drawing.Color.FromArgb(4, 146, 255);
            this.btnThree17.SelectStatus = BravoVo.UserControls.Btn.BtnThreeSelectStatus.Default;
            this.btnThree17.Size = new System.Drawing.Size(75, 77);
            this.btnThree17.TabIndex = 15;
            this.btnThree17.eleClick += new System.EventHandler(this.btn_Click);
            // 
            // VipOperateTitle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LabRight);
            this.Controls.Add(this.labLeft);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "VipOperateTitle";
            this.Size = new System.Drawing.Size(800, 80);
            this.Load += new System.EventHandler(this.VipOperateTitle_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
