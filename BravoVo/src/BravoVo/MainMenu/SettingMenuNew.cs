/*
 * Shows one settings page at a time inside ContenBox and can upload this machine's settings to the
 * server or download them from it. Every menu button is wired to baseMenuButton0_Click, which
 * reads the last character of the clicked button's name, checks the operator's CashierGrant
 * permission flags, and embeds the matching form as a child of ContenBox. Each embedded page gets
 * CloseChild attached to its CloseFather event. CloseChild calls Setting.ConfigUtil.ReStartApp
 * when RetailStyle.IsUpdateStyle is set, and the Load handler clears that flag first. The upload
 * and download handlers move item/class display rows and system setting rows between the local
 * business layer and CybeLix.Client.ClientApi.
 */
using BravoVo.FuctionForm;
using BravoVo.MainMenu.SystemSetting.RetailSet;
using BravoVo.MainMenu.SystemSetting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.MainMenu
{
    public partial class SettingMenuNew : Pageborder
    {
        /// <summary>
        /// Handler signature for the CloseFather event raised by every embedded settings page;
        /// CloseChild matches it so a page can close this whole window.
        /// </summary>
        public delegate void ChildClose();

        public SettingMenuNew()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so it replaces the 798 x 54 title size set by the
            // designer with 787 x 35.
            this.TitleSize = new System.Drawing.Size(787 , 35);

            //关闭
            this.eleClickClose += SettingMenuNew_eleClickClose;
        }

        //关闭
        private void SettingMenuNew_eleClickClose(object sender, EventArgs e)
        {
            // Goes through CloseChild rather than a plain Close so the restart check runs when the
            // title-bar close is used.
            this.CloseChild();
        }

        /// <summary>
        /// 快捷键ESC退出
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // These are the Win32 message codes for an ordinary key press and a key press with Alt
            // held, so Escape is caught in either form.
            int WM_KEYDOWN = 0x0100;
            int WM_SYSKEYDOWN = 0x0104;
            //判断是否为键盘操作
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape://ESC键退出
                        // Closes directly, which skips CloseChild, so pressing Escape never
                        // triggers the restart prompt even if IsUpdateStyle was set.
                        this.Close();
                        break;
                }
            }
            // The key is still passed to the base class, and its return value decides whether the
            // key counts as handled.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void baseMenuButton0_Click(object sender, EventArgs e)
        {
            // Clearing first means a denied permission leaves the content area empty rather than
            // showing the previous page.
            ContenBox.Controls.Clear();
            // A null sender falls through to page "0" with no highlight change.
            string SelectName = "0";
            if (sender!=null)
            {
                var btn = sender as UserControls.Btn.BaseMenuButton;
                SetBackColor(btn.Name);
                // Page keys come from the final digit of the button name, e.g. "baseMenuButton5"
                // gives "5"; no button ends in 4, so the switch has no case "4".
                SelectName = btn.Name.Last().ToString();
            }
            //获取设置权限
            string cashierGrant = new DorraVik.OperatorBLL().Load(User.userId).CashierGrant;
            string powerString;
            // Strings shorter than 56 characters cannot hold the eight-character block at offset
            // 48, so every flag is treated as "0".
            if (cashierGrant.Length < 56)
            {
                powerString = "00000000";
            }
            else
            {
                // Takes characters 48 to 55; character 0 of this block gates pages 0 to 6 and
                // character 7 gates page 7.
                powerString = cashierGrant.Substring(48, 8);
            }
            if (SelectName == "7")
            {
                // Page 7 hides the upload/download panel; every other page shows it again.
                panUpOrDown.Visible = false;
            }
            else
            {
                panUpOrDown.Visible = true;
            }
            switch (SelectName.ToString())
            {
                case "0":
                    if (powerString.Substring(0, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有修改设置的权限。");
                        // Breaking here leaves ContenBox empty because it was cleared above.
                        break;
                    }
                    NewBaseSetting basesetting = new NewBaseSetting();
                    // A Form must stop being top-level before it can be given a parent control;
                    // setting Parent first would throw.
                    basesetting.TopLevel = false;
                    basesetting.Parent = ContenBox;
                    // Maximized makes the embedded page fill ContenBox.
                    basesetting.WindowState = FormWindowState.Maximized;
                    // Lets the page close this window through CloseChild, which runs the restart
                    // check.
                    basesetting.CloseFather += new ChildClose(CloseChild);
                    basesetting.Show();
                    break;
                case "1":
                    if (powerString.Substring(0, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有修改设置的权限。");
                        break;
                    }
                    BravoVo.MenuSetting.SystemSetting.NewOutterSetting outterSetting = new MenuSetting.SystemSetting.NewOutterSetting();
                    outterSetting.TopLevel = false;
                    outterSetting.Parent = ContenBox;
                    outterSetting.WindowState = FormWindowState.Maximized;
                    outterSetting.CloseFather += new ChildClose(CloseChild);
                    outterSetting.Show();
                   
                    break;
                case "2":
                    if (powerString.Substring(0, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有修改设置的权限。");
                        break;
                    }
                    MainMenu.NewSetting.NewPrintSetting printsetting = new MainMenu.NewSetting.NewPrintSetting();
                    printsetting.TopLevel = false;
                    printsetting.Parent = ContenBox;
                    printsetting.WindowState = FormWindowState.Maximized;
                    printsetting.CloseFather += new ChildClose(CloseChild);
                    printsetting.Show();
                    break;
                case "3":
                    if (powerString.Substring(0, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有修改设置的权限。");
                        break;
                    }
                    BravoVo.MenuSetting.SystemSetting.NewHotKeySetting hotKeySetting = new MenuSetting.SystemSetting.NewHotKeySetting();
                    hotKeySetting.TopLevel = false;
                    hotKeySetting.Parent = ContenBox;
                    hotKeySetting.WindowState = FormWindowState.Maximized;
                    hotKeySetting.CloseFather += new ChildClose(CloseChild);
                    hotKeySetting.Show();
                    break;
                case "5":
                    if (powerString.Substring(0, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有修改设置的权限。");
                        break;
                    }
                    MainMenu.NewSetting.NewRetailSetInfo retailSetInfo = new MainMenu.NewSetting.NewRetailSetInfo();
                    retailSetInfo.TopLevel = false;
                    retailSetInfo.Parent = ContenBox;
                    retailSetInfo.WindowState = FormWindowState.Maximized;
                    retailSetInfo.CloseFather += new ChildClose(CloseChild);
                    retailSetInfo.Show();
                    break;
                case "6":
                    if (powerString.Substring(0,1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有修改设置的权限。");
                        break;
                    }
                     MainMenu.NewSetting.NewPaymentSetting paymentSetting = new MainMenu.NewSetting.NewPaymentSetting();
                            paymentSetting.TopLevel = false;
                            paymentSetting.Parent = ContenBox;
                            paymentSetting.WindowState = FormWindowState.Maximized;
                            paymentSetting.CloseFather += new ChildClose(CloseChild);
                            paymentSetting.Show();
                    break;
                case "7":
                    // Uses the last flag of the eight-character block instead of the first, so
                    // page 7 can be allowed while pages 0 to 6 are denied.
                    if (powerString.Substring(7, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有修改享钱支付设置的权限。");
                        break;
                    }
                    BravoVo.MenuSetting.SystemSetting.NewEvtatixSetInfo xddsetting = new MenuSetting.SystemSetting.NewEvtatixSetInfo();
                    xddsetting.TopLevel = false;
                    xddsetting.Parent = ContenBox;
                    xddsetting.WindowState = FormWindowState.Maximized;
                    xddsetting.CloseFather += new ChildClose(CloseChild);
                    xddsetting.Show();
                   break;
                case "8":
                    // Uses the cached User.oper grant rather than the freshly loaded one, and
                    // checks character 75; a string of 75 characters or fewer has no such
                    // character and is treated as denied.
                    if (User.oper.CashierGrant.Length <= 75 || User.oper.CashierGrant.Substring(75, 1) == "0")
                    {
                        MessageHelper.ShowInfo("您没有修改设置的权限。");
                        break;
                    }
                    BravoVo.MainMenu.SystemSetting.AISetting aisetting = new MainMenu.SystemSetting.AISetting();
                    aisetting.TopLevel = false;
                    aisetting.Parent = ContenBox;
                    aisetting.WindowState = FormWindowState.Maximized;
                    aisetting.CloseFather += new ChildClose(CloseChild);
                    aisetting.Show();
                    break;
                default:
                    break;
            }
        }

        private void CloseChild()
        {
            // IsUpdateStyle is cleared in SettingMenuNew_Load, so it is true here only if an
            // embedded page set it while this window was open.
            if (BravoVo.App_Code._SysSetting.RetailStyle.IsUpdateStyle)
            {
                // Disposes the camera AI instance before the restart call.
                CameraAI.ZHJScaleAI20.Instance().Dispose();
                MessageHelper.ShowInfo("由于保存过系统设置，需要自动重启POS生效。");
                Setting.ConfigUtil.ReStartApp("U", true);
            }
            // Only closed: the function menu shows this screen with ShowDialog, and under Mono a form
            // disposed inside its own modal loop leaves the menu disabled for good.
            this.Close();
        }

        private void SettingMenuNew_Load(object sender, EventArgs e)
        {

            // Resets the shared flag so a change made in an earlier session does not force a
            // restart now.
            App_Code._SysSetting.RetailStyle.IsUpdateStyle = false;
            // Same parsing as in baseMenuButton0_Click: fewer than 56 characters gives "00000000",
            // otherwise characters 48 to 55 are used.
            string cashierGrant = new DorraVik.OperatorBLL().Load(User.userId).CashierGrant;
            string powerString;
            if (cashierGrant.Length < 56)
            {
                powerString = "00000000";
            }
            else
            {
                powerString = cashierGrant.Substring(48, 8);
            }
            // With flag 0 off, every button for pages 0 to 6 and the AI button is hidden.
            if (powerString.Substring(0, 1) == "0")
            {
                baseMenuButton0.Visible = false;
                baseMenuButton1.Visible = false;
                baseMenuButton2.Visible = false;
                baseMenuButton3.Visible = false;
                baseMenuButton5.Visible = false;
                baseMenuButton6.Visible = false;
                baseMenuButton8.Visible = false;
                if (powerString.Substring(0, 7) == "0")
                {
                    baseMenuButton7.Visible = false;
                    baseMenuButton0_Click(baseMenuButton7, null);
                }
            }
            else
            {
                // Passing the button as sender makes the click handler highlight it and open the
                // base settings page on load.
                baseMenuButton0_Click(baseMenuButton0, null);
            }
        }

        private void SetBackColor(string name)
        {
            // The highlighted button is found by colour: 219, 238, 255 is also the designer's
            // starting colour for baseMenuButton0, so on the first call that button is found and
            // reset. Cast assumes every child of flpFunc is a BaseMenuButton, which matches how
            // the designer fills the panel.
            var bmb = flpFunc.Controls.Cast<UserControls.Btn.BaseMenuButton>().Where(x => x.BackgroundColor == Color.FromArgb(255, 219, 238, 255)).FirstOrDefault();
            if (bmb != null)
                bmb.BackgroundColor = Color.White;
            // Highlights the button with the given name; an unknown name leaves every button
            // white.
            var bmb2 = flpFunc.Controls.Cast<UserControls.Btn.BaseMenuButton>().Where(x => x.Name == name).FirstOrDefault();
            if (bmb2 != null)
            {
                bmb2.BackgroundColor = Color.FromArgb(255, 219, 238, 255);
            }
        }

        #region 设置上传与下载
        /// <summary>
        /// 设置上传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panUp_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks the shared connectivity flag before anything is read or sent.
                if (!MenuSetting.MainMenuForm.isInternet)
                {
                    MessageHelper.ShowInfo("断网不允许上传设置信息。");
                    return;
                }
                // Anything other than Yes cancels with no upload.
                if (MessageHelper.ShowYesNo("是否将当前本机配置上传到服务器吗？") != DialogResult.Yes)
                    return;
                CybeLix.Client.ClientApi api=new CybeLix.Client.ClientApi();
                // If this returns null, the item/class display upload is skipped and only system
                // settings are sent.
                DataTable dttemp  = new DorraVik.SysSettingBLL().GetItemOrClsDisplayALL();
                if (dttemp != null)
                {
                    List<ElleRio.BaseInfo.ItemOrClsDisplay> items=new List<ElleRio.BaseInfo.ItemOrClsDisplay>();
                    foreach (DataRow row in dttemp.Rows)
                    {
                        // Rows whose Id is blank after trimming are left out of the upload.
                        string id = Quanerel.Core.BaseUtil.VarToStr(row["Id"]).Trim();
                        if (!string.IsNullOrEmpty(id))
                        {
                            items.Add(new ElleRio.BaseInfo.ItemOrClsDisplay()
                            {
                                DispalyType = Quanerel.Core.BaseUtil.VarToStr(row["DispalyType"]).Trim(),
                                OrginType = Quanerel.Core.BaseUtil.VarToStr(row["OrginType"], "").Trim(),
                                Id = Quanerel.Core.BaseUtil.VarToStr(row["Id"], "").Trim(),
                                Barcode = Quanerel.Core.BaseUtil.VarToStr(row["Barcode"], "").Trim()
                            });
                        }
                    }
                    ElleRio.Api.UploadItemOrClsDisplayRequest request=new ElleRio.Api.UploadItemOrClsDisplayRequest
                    {
                        ListUpload=items
                    };
                    bool resulttemp= api.UpLoadItemOrClsDisplay(request);
                    // A failed display-range upload returns before the system settings are sent,
                    // so the server does not get a partial update from this click.
                    if (!resulttemp)
                    {
                        MessageHelper.ShowInfo("屏蔽商品范围设置上传失败。");
                        return;
                    }
                }
           
                DataTable syssetting = new DorraVik.SysSettingBLL().GetUpLoadSysSetting();//获取上啥数据
                // A null or empty table stops the upload with a prompt to save the settings again
                // first.
                if (syssetting == null || syssetting.Rows.Count < 1)
                {
                    MessageHelper.ShowInfo("未获取到保存的设置信息，请重新保存后上传。");
                    return;
                }
                List<ElleRio.BaseInfo.SysSettingEntity> listsyssetting = new List<ElleRio.BaseInfo.SysSettingEntity>();
                foreach (DataRow row in syssetting.Rows)
                {
                    // As with display rows, only rows with a non-blank trimmed Id are uploaded.
                    string id = Quanerel.Core.BaseUtil.VarToStr(row["Id"]).Trim();
                    if (!string.IsNullOrEmpty(id))
                    {
                        listsyssetting.Add(new ElleRio.BaseInfo.SysSettingEntity()
                        {
                            Id = Quanerel.Core.BaseUtil.VarToStr(row["Id"]).Trim(),
                            Name = Quanerel.Core.BaseUtil.VarToStr(row["Name"], "").Trim(),
                            Value = Quanerel.Core.BaseUtil.VarToStr(row["Value"], "").Trim(),
                            ModifiableFlag = Quanerel.Core.BaseUtil.VarToStr(row["ModifiableFlag"], "").Trim(),
                            Description = Quanerel.Core.BaseUtil.VarToStr(row["Description"], "").Trim()
                        });
                    }
                }
                ElleRio.Api.UpLoadSysSettingRequest request2 = new ElleRio.Api.UpLoadSysSettingRequest
                {
                    ListUpload = listsyssetting
                };
                 // A single success or failure message covers this settings request; the
                 // display-range result was already checked above.
                 bool result= api.UpLoadSysSetting(request2);
                if (result)
                    MessageHelper.ShowInfo("设置上传成功。");
                else
                    MessageHelper.ShowInfo("设置上传失败。");
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("设置上传异常", "panUp_Click", "", ex.Message, ex);
                MessageHelper.ShowInfo(ex.Message);
            }
        }

        /// <summary>
        /// 设置下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (!MenuSetting.MainMenuForm.isInternet)
                {
                    MessageHelper.ShowInfo("断网不允许下载设置信息。");
                    return;
                }
                // The prompt warns that local settings will be overwritten and the program
                // restarted, and anything other than Yes cancels.
                if (MessageHelper.ShowYesNo("下载设置将覆盖本机设置项并重启，是否继续？") != DialogResult.Yes)
                    return;
                CybeLix.Client.ClientApi api=new CybeLix.Client.ClientApi();
                // The downloaded table is reused below for the style XML, the payment list and the
                // final save, each picked out by row Id.
                DataTable syssetting = api.GetDownLoadSysSetting();
                //远程获取设置保存
                if (syssetting == null || syssetting.Rows.Count < 1)
                {
                    MessageHelper.ShowInfo("未获取到保存的设置信息，下载失败。");
                    return;
                }
                try
                {
                    // The row with Id RetailStyle_XML holds the whole cashier style file, written
                    // as RetailStyle.xml in the startup folder.
                    List<System.Data.DataRow> ldtrow = syssetting.Select(" Id='RetailStyle_XML'").ToList<System.Data.DataRow>();
                    if (ldtrow != null && ldtrow.Count > 0)
                    {
                        string RetailStyle_XML = Quanerel.Core.BaseUtil.VarToStr(ldtrow[0]["Value"]);
                        if (!string.IsNullOrEmpty(RetailStyle_XML))
                        {
                            string SavePath = System.IO.Path.Combine(Application.StartupPath, "RetailStyle.xml");
                            System.IO.File.WriteAllText(SavePath, RetailStyle_XML);
                        }
                    }
                }
                catch (Exception exRetailSet)
                {
                    // A failure here is logged and shown, but the download continues with payments
                    // and settings.
                    Share.Log("收银设置下载样式RetailStyle_xml失败：" + exRetailSet.Message, true);
                    MessageHelper.ShowInfo("注意：收银设置下载失败："+ exRetailSet.Message);
                }
              
                try
                {
                    // The LocalPayment_Info value is a ';'-separated list that is passed whole to
                    // PaymentBLL.SavePayment.
                    List<System.Data.DataRow> ldtrow2 = syssetting.Select(" Id='LocalPayment_Info'").ToList<System.Data.DataRow>();
                    if (ldtrow2 != null && ldtrow2.Count > 0)
                    {
                        string LocalPayment = Quanerel.Core.BaseUtil.VarToStr(ldtrow2[0]["Value"]);
                        if (!string.IsNullOrEmpty(LocalPayment))
                        {
                            List<string> listPayment = LocalPayment.Split(';').ToList();
                            if (listPayment != null && listPayment.Count > 0)
                            {
                                DorraVik.PaymentBLL BLLtemp = new DorraVik.PaymentBLL();
                                bool resultz = BLLtemp.SavePayment(listPayment);
                                if (!resultz)
                                {
                                    // A false result only warns; the remaining download steps
                                    // still run.
                                    MessageHelper.ShowInfo("注意：付款设置下载失败。");                                   
                                }
                            }
                        }
                    }
                }
                catch (Exception exPayment)
                {
                    Share.Log("付款设置下载失败："+exPayment.Message, true);
                    MessageHelper.ShowInfo("付款设置下载失败："+exPayment.Message);
                    // Unlike the style step, a payment exception stops the download before the
                    // display ranges and system settings are written.
                    return;
                }
                try
                {
                    // A non-null result is written locally with InsertItemOrClsDisplayALL; a null
                    // result clears the local display-range rows instead.
                    DataTable dttemp = api.GetDownLoadItemOrClsDisplay();
                    if (dttemp != null && dttemp.Rows.Count>=0)
                    {
                        new DorraVik.SysSettingBLL().InsertItemOrClsDisplayALL(dttemp);
                    }
                    else
                    {
                        //无数据则清空本地
                        new DorraVik.SysSettingBLL().ClearAllItemOrClsDisplay();
                    }
                }
                catch (Exception exitem)
                {
                    Share.Log("屏蔽商品范围下载失败："+exitem.Message, true);
                    MessageHelper.ShowInfo("屏蔽商品范围下载失败："+exitem.Message);
                    // An exception here also aborts before the system settings are saved, so no
                    // restart happens.
                    return;
                }
               
                // The full downloaded table is saved last; only a successful save shows success
                // and calls ReStartApp.
                bool result = new DorraVik.SysSettingBLL().DownLoadSyssetting(syssetting);
                if (result)
                {
                    MessageHelper.ShowInfo("设置下载成功。");
                    Setting.ConfigUtil.ReStartApp("U", true);
                }
                else
                    MessageHelper.ShowInfo("设置下载失败。");
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("设置上传异常", "panUp_Click", "", ex.Message, ex);
                // Every other exception in the download handler is logged and its message shown;
                // nothing is retried.
                MessageHelper.ShowInfo(ex.Message);
            }
        }
        #endregion
    }
}
