/*
 * Lets the cashier choose how the highlighted sale line will be collected or delivered, and from
 * which branch, then saves that choice to that line or to every line. The constructor keeps the
 * line list and picks the highlighted line. Load checks the radio for the line's current mode,
 * disables modes missing from BufferList.GetPickUpTypeDt, works out branchId and only then
 * attaches the radio Click handler. Mouse clicks and F1 to F4 both go through RadPickUpType_Click,
 * which may run a stock check and resets branchId; for mode 3, the branch button or F6 can
 * override branchId. Enter or F5 reads the checked radio and branchId, saves each changed line
 * with TempRetail.RetailEntryToXml and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BravoVo.UserControls.RetailPos;
using DorraVik;
using BravoVo.App_Code;
using BravoVo.RetailPos;
using BravoVo.RetailPos.RetailPosForm.RetailPageBaseForm;
using PelroTor;

namespace BravoVo.FuctionForm
{
    public partial class itemPickUpinfo : Pageborder
    {
        //当前使用中的提货方式分支号
        public string branchId;
        //当前选中的
        private ItemSellDetailEntry selectEntry;
        //商品明细列表
        private List<ItemSellDetailEntry> itemEntrys;

        /*
         *   params eles 传入的商品明细信息
         *  构造函数
         * */
        public itemPickUpinfo(List<ItemSellDetailEntry> eles)
        {
            // Must run first so the radios and labels exist before the code below uses them.
            InitializeComponent();
            itemEntrys = eles;
            // First() throws when no entry has IsHighLight set, so a line must be highlighted
            // before the form opens; if several are highlighted, the earliest in list order is
            // used.
            selectEntry = itemEntrys.Where(a => a.IsHighLight).ToList().First();
        }

        /*
         * function 提货方式切换
         * params sender的触发者，e事件的参数
         * 
         * 实现思路 选择不同的提货方式 显示对应的配送机构
         * 
         * 备注 
         * 提货方式 0 现场取货 1 货到自提 2 仓库配送 3 门店配送 
         * */
        void RadPickUpType_Click(object sender, EventArgs e)
        {
            //提货方式 0 现场取货 1 货到自提 2 仓库配送 3 门店配送 
            try
            {
                string RadPickUpTyper = string.Empty;
                if (sender != null)
                {
                    // The mode code is the last character of the radio's name, so RadPickUpType2
                    // gives "2"; renaming a radio changes its code.
                    RadPickUpTyper = (sender as RadioButton).Name.Last().ToString();

                    //设置默认选项
                    RetailPageBase.ItemDefaultPickUpType = (sender as RadioButton).Name.Last().ToString();

                    //判断是否够库存
                    if (RadPickUpTyper == "0")
                    {
                        JalnoVo.Item ItemHeadModel = new ItemBLL().SelectItem(User.posBranchId, selectEntry.ItemId, "", true).First();
                        // calNum sums the quantity of lines of the same item already set to "0";
                        // for example, lines of 3 and 2 give 5. When CheckStock1 throws
                        // ExceptionInfo, the rest is skipped, so branchId, the label and the
                        // radios stay as they were, but the shared default set above has already
                        // changed.
                        double calNum = itemEntrys.Where(a => a.ItemId == selectEntry.ItemId && a.PickUpType == "0").ToList().Sum(a => a.ItemQuantity);
                        Verification.SellVerification.CheckStock1(ItemHeadModel, 0, selectEntry.ItemQuantity, calNum, RadPickUpTyper);
                    }


                    // Modes 0, 1 and 3 use the POS's own branch and mode 2 uses the delivery
                    // branch; this replaces any branch picked earlier through the branch button.
                    if (RadPickUpTyper == "0" || RadPickUpTyper == "1" || RadPickUpTyper == "3")
                    {
                        branchId = User.posBranchId;
                    }
                    else
                    {
                        branchId = User.deliveryBranchId;
                    }

                    labpickupName.Text = "[" + branchId + "]" + new DorraVik.BranchBLL().Load(branchId).Name;


                }

                // The radios have AutoCheck off, so Checked is set by hand here; because the
                // default was just set to the clicked code, only the clicked radio ends up
                // checked. With a null sender the code stays empty, the branch button hides and
                // the checks follow the stored default alone.
                enterConSelectBranch.Visible = (RadPickUpTyper == "3");//选择机构按钮
                if (RadPickUpType0 != null)
                {
                    RadPickUpType0.Checked = RetailPageBase.ItemDefaultPickUpType == "0" || RadPickUpTyper == "0";
                }

                if (RadPickUpType1 != null)
                {
                    RadPickUpType1.Checked = RetailPageBase.ItemDefaultPickUpType == "1" || RadPickUpTyper == "1";
                }

                if (RadPickUpType2 != null)
                {
                    RadPickUpType2.Checked = RetailPageBase.ItemDefaultPickUpType == "2" || RadPickUpTyper == "2";
                }

                if (RadPickUpType3 != null)
                {
                    RadPickUpType3.Checked = RetailPageBase.ItemDefaultPickUpType == "3" || RadPickUpTyper == "3";
                }

            }
            catch (ExceptionInfo ex)
            {
                // Only ExceptionInfo is caught; one with IsShow false is dropped without a
                // message.
                if (ex.IsShow)
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
            }
        }

        /*
         * function 确定按钮的单击事件
         *      
         * 实现思路 确定选择了不同的提货方式后 进行提货方式修改
         * 
         * */
        private void btn_ok_Click(object sender, EventArgs e)
        {
            //1 检测提货方式必须选择一个
            string PickUpType = (this.Controls.Cast<Control>().Where(a => a.GetType().ToString().Contains("RadioButton")).Cast<RadioButton>().Where(a => a.Checked).ToList().First().Name.Last().ToString());
            // PickUpType above comes from the checked radio among the form's direct controls (the
            // radios sit on the form, not on panCon); First() throws if none is checked.
            selectEntry.PickUpType =PickUpType;
            selectEntry.DeliveryBranchId = branchId;
            selectEntry.IsHasManage = false;
            // Saves the edited line; IsHasManage is cleared just before this call.
            TempRetail.RetailEntryToXml(selectEntry);
            string PickUpTypename = String.Empty;
            // The switch only builds a readable name for the log; a code outside 0 to 3 logs an
            // empty name.
            switch (selectEntry.PickUpType)
            {
                case "0":
                    PickUpTypename = "现场取货";
                    break;
                case "1":
                    PickUpTypename = "货到自提";
                    break;
                case "2":
                    PickUpTypename = "仓库配送";
                    break;
                case "3":
                    PickUpTypename = "门店配送";
                    break;
            }
            Share.Log("商品：" + selectEntry.ItemId + "[" + selectEntry.ItemName + "]设置提货方式：" + PickUpTypename + " 成功", true);
            Close();

        }

        /// <summary>
        /// Applies the checked mode and the current branchId to every line, not just the
        /// highlighted one.
        /// </summary>
        private void btn_all_ok_Click(object sender, EventArgs e)
        {
            //1 检测提货方式必须选择一个
            string PickUpType = (this.Controls.Cast<Control>().Where(a => a.GetType().ToString().Contains("RadioButton")).Cast<RadioButton>().Where(a => a.Checked).ToList().First().Name.Last().ToString());
            foreach (var ele in itemEntrys)
            {
                if (PickUpType == "0")
                {
                    try
                    {
                        //判断是否够库存
                        JalnoVo.Item ItemHeadModel = new DorraVik.ItemBLL().SelectItem(User.posBranchId, ele.ItemId, "", true).First();
                        // calNum is recomputed on each pass, so lines switched to "0" earlier in
                        // this loop count toward later lines of the same item.
                        double calNum = itemEntrys.Where(a => a.ItemId == ele.ItemId && a.PickUpType == "0").ToList().Sum(a => a.ItemQuantity);
                        Verification.SellVerification.CheckStock1(ItemHeadModel, 0, ele.ItemQuantity, calNum, PickUpType);
                    }
                    catch (ExceptionInfo)
                    {
                        // A line that fails the stock check is skipped with no message and keeps
                        // its old mode and branch; the other lines still change.
                        continue;
                    }
                }



                ele.PickUpType = PickUpType;
                ele.DeliveryBranchId = branchId;

                TempRetail.RetailEntryToXml(ele);

                // Unlike the single-line path, this logs the mode code rather than its name.
                Share.Log("商品：" + ele.ItemId + "[" + ele.ItemName + "]设置提货方式：" + ele.PickUpType + " 成功", true);


            }
            // Only the highlighted line has IsHasManage cleared, and this happens after the loop's
            // RetailEntryToXml calls.
            selectEntry.IsHasManage = false;
            Close();
        }

        /*
        * function 退出按钮的单击事件
        *      
        * 实现思路 直接退出页面
        * */
        private void btn_close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /*
         * function 页面加载
         * params sender的触发者，e事件的参数
         * 
         * 实现思路 在页面加载时 选中提货方式 显示提货机构
         * */
        private void itemPickUpinfo_Load(object sender, EventArgs e)
        {
            string pro = new DorraVik.BranchBLL().Load(User.posBranchId).Property;
            if ("68".Contains(pro))
            {
                // When the POS branch's Property is contained in the literal "68", the button is
                // moved off screen; enterConSelectBranch_Click requires a positive X, so F6 then
                // does nothing even though the button may still count as visible.
                enterConSelectBranch.Location = new System.Drawing.Point(-100, -100);
            }
            //2 检测当前的提货方式 选中 与配送机构展示
            if (selectEntry.PickUpType == "0" || selectEntry.PickUpType == "1" || selectEntry.PickUpType == "3")
            {
                branchId = User.posBranchId;

                // For mode 3, a branch already saved on the line takes priority over the POS
                // branch, so reopening the form shows the store chosen before.
                if (!string.IsNullOrEmpty(selectEntry.DeliveryBranchId) && selectEntry.PickUpType == "3")
                {
                    branchId = selectEntry.DeliveryBranchId;
                }
            }
            else
            {
                branchId = User.deliveryBranchId;
            }


            // The branch button shows only for mode 3. Next, the radio whose name ends in the
            // line's code is checked; First() throws when the code is not 0 to 3. No stock check
            // runs for this initial mode.
            enterConSelectBranch.Visible = (selectEntry.PickUpType == "3");//选择机构按钮

            //单选按钮选中
            this.Controls.Cast<Control>().Where
                (a => a.GetType().ToString().Contains("RadioButton")

                    && a.Name.Last().ToString() == selectEntry.PickUpType
                    ).Cast<RadioButton>().First().Checked = true;
            //提货方式不可用
            if (BufferList.GetPickUpTypeDt.AsEnumerable().Where(a => a["Id"].ToString() == "Retail_PickUpType_Now").ToList().Count == 0)
            {
                // A mode is disabled when no row of the cached pickup type table has its Id; the
                // radio checked above can still end up disabled, and a disabled radio also ignores
                // its F key.
                RadPickUpType0.Enabled = false;
            }
            if (BufferList.GetPickUpTypeDt.AsEnumerable().Where(a => a["Id"].ToString() == "Retail_PickUpType_SelfTake").ToList().Count == 0)
            {
                RadPickUpType1.Enabled = false;
            }
            if (BufferList.GetPickUpTypeDt.AsEnumerable().Where(a => a["Id"].ToString() == "Retail_PickUpType_Send").ToList().Count == 0)
            {
                RadPickUpType2.Enabled = false;
            }
            if (BufferList.GetPickUpTypeDt.AsEnumerable().Where(a => a["Id"].ToString() == "Retail_PickUpType_OurSelfSend").ToList().Count == 0)
            {
                RadPickUpType3.Enabled = false;
            }


            //3 商品名称更新
            labItemName.Text = selectEntry.ItemName;
            // Shows "[id]name", the same format the click handler and branch dialog use.
            labpickupName.Text = "[" + branchId + "]" + new DorraVik.BranchBLL().Load(branchId).Name;

            //4 为提货方式添加了点击的监听事件
            RadPickUpType1.Click += new EventHandler(RadPickUpType_Click);
            // The handlers are attached at the end of Load, after the initial check and branch are
            // set; Load never calls RadPickUpType_Click itself.
            RadPickUpType2.Click += new EventHandler(RadPickUpType_Click);
            RadPickUpType3.Click += new EventHandler(RadPickUpType_Click);
            RadPickUpType0.Click += new EventHandler(RadPickUpType_Click);

        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Both normal and system key-down messages are mapped, so the shortcuts act on the key
            // press, not on its release.
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_SYSKEYDOWN) || (msg.Msg == WM_KEYDOWN))
            {
                switch (keyData)
                {

                    // F1 to F4 call the same handler as a mouse click, with the radio as sender,
                    // but only while that mode is enabled.
                    case Keys.F1:
                        //提货方式可用时切换
                        if (RadPickUpType0.Enabled)
                        {
                            RadPickUpType_Click(RadPickUpType0, null);
                        }
                        break;
                    case Keys.F2:
                        //提货方式可用时切换
                        if (RadPickUpType1.Enabled)
                        {
                            RadPickUpType_Click(RadPickUpType1, null);
                        }
                        break;
                    case Keys.F3:
                        //提货方式可用时切换
                        if (RadPickUpType2.Enabled)
                        {
                            RadPickUpType_Click(RadPickUpType2, null);
                        }
                        break;
                    case Keys.F4:
                        //提货方式可用时切换
                        if (RadPickUpType3.Enabled)
                        {
                            RadPickUpType_Click(RadPickUpType3, null);
                        }
                        break;
                    case Keys.F5:
                        // F5, F6 and Enter call the handlers with null arguments, which those
                        // handlers do not read.
                        btn_all_ok_Click(null, null);
                        break;
                    case Keys.F6:
                        enterConSelectBranch_Click(null, null);
                        break;
                    case Keys.Enter:
                        btn_ok_Click(null, null);
                        break;
                    case Keys.Escape:
                        Close();
                        break;
                }
            }
            // The base call runs even after a shortcut is handled, so the key is not consumed
            // here.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void enterConSelectBranch_Click(object sender, EventArgs e)
        {
            // The dialog opens only while the button is visible (mode 3) and on screen; these
            // checks matter because F6 reaches here without a click.
            if (enterConSelectBranch.Visible)//选择机构按钮
            {
                if (enterConSelectBranch.Location.X > 0)
                {
                    //选择机构按钮
                    SelectBranch selectbr = new SelectBranch()
                    {
                        selectedBranchId = string.IsNullOrEmpty(branchId) ? User.posBranchId : branchId
                    };
                    // The dialog starts on the current branchId, or on the POS branch if that is
                    // empty; on Cancel, branchId stays unchanged. On OK, the new branch is used by
                    // the next Enter or F5 until another mode click resets it.
                    if (selectbr.ShowDialog() == DialogResult.OK)
                    {
                        branchId = selectbr.selectedBranchId;
                        labpickupName.Text = "[" + selectbr.selectedBranchId + "]" + selectbr.selectedBranchName;
                    }
                }

            }

        }
    }
}
