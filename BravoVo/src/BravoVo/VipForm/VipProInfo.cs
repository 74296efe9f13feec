/*
 * Builds an editing grid of customer properties for one member and writes the entered values back
 * through the client API. The constructor loads any stored values when online, then adds one row
 * per property to VipInfos: a caption label in column 0 and, in column 1, an input control chosen
 * by the property's data type and named with the property Id. saveVipProInfo finds those controls
 * again by that name, validates text and number entries, collects every value into an Id-to-string
 * map and sends it in one call. Enter, the confirm button and the on-screen keyboard all route to
 * the same save path.
 */
using BravoVo.UserControls;
using BravoVo.UserControls.UserControlPay;
using BravoVo.UserControls.VipManage;
using ElleRio.BaseInfo;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using CybeLix.Client;
using System.Data;
using BravoVo.MenuSetting;
using System.Text.RegularExpressions;
using System.Text;


namespace BravoVo.VipForm
{
    public partial class VipProInfo : BravoVo.FuctionForm.Pageborder
    {
        /// <summary>
        /// The property definitions that drive both the grid layout and the save; the constructor
        /// replaces this empty list with the caller's list, and the save loops match controls
        /// against it by Id.
        /// </summary>
        List<CustomerPropertyEntity> vipProList = new List<CustomerPropertyEntity>();
        /// <summary>
        /// Member key used both to fetch stored values in the constructor and to address the save
        /// call.
        /// </summary>
        public string vipId = "";
        /// <summary>
        /// Layout and data loading happen here, after InitializeComponent, because rows are added
        /// to VipInfos, which the designer code creates.
        /// </summary>
        public VipProInfo(List<CustomerPropertyEntity> VipProList, string VipId)
        {
            InitializeComponent();

            vipProList = VipProList;
            vipId = VipId;
            // Stays an empty table when offline, so it has no rows and every property then starts
            // with an empty stored value.
            DataTable VipProInfoData = new DataTable();
            if (MainMenuForm.isInternet)
            {
                ClientApi api = new ClientApi();
                VipProInfoData = api.GetVipProInfoData(vipId);
            }
            // Row i of VipInfos holds property i of the list, so the list order is the on-screen
            // order from top to bottom.
            for (int i = 0; i < vipProList.Count; i++)
            {//明细行循环
                CustomerPropertyEntity pro = vipProList.ElementAt(i);
                // 第一列  label
                Label labelName = new Label();
                labelName.AutoSize = true;
                labelName.Dock = DockStyle.Fill;
                labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.75F);
                labelName.ForeColor = Color.FromArgb(51, 51, 51);
                labelName.Location = new System.Drawing.Point(3, 20);
                // Labels are named "label" plus the row index, not a property Id, so the save
                // loops, which match control names to Ids, pass over them.
                labelName.Name = "label" + i;
                labelName.Size = new System.Drawing.Size(110, 40);
                labelName.TabIndex = i + 1;
                // For example, a property named " 生日 " is shown as "生日:", trimmed and followed by
                // a colon, right-aligned against the input column.
                labelName.Text = pro.Name.VarToStr().Trim() + ":";
                labelName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // Column 0 of row i is always the label; the input control for the same property
                // goes into column 1 of the same row.
                VipInfos.Controls.Add(labelName, 0, i);

                // One border style object is shared by the text and number boxes of this row.
                TextBoxBorderStyle style = new TextBoxBorderStyle()
                {
                    Color = Color.FromArgb(142, 142, 142),
                    Style = ButtonBorderStyle.Solid,
                    Width = 1
                };

                // The stored value for this property as a trimmed string, or empty when there is
                // no data row; each control type below parses it differently.
                string id = "";
                if (VipProInfoData != null && VipProInfoData.Rows.Count > 0)
                {
                    // Only the first row of the fetched table is read, and the column is looked up
                    // by the property Id; DataRow's string indexer throws when no column has that
                    // name.
                    id = VipProInfoData.Rows[0][pro.Id].VarToStr().Trim();
                }
                // Values of DataType other than the five listed add no input control, leaving
                // column 1 of that row empty and the property out of the saved map.
                switch (pro.DataType)
                {
                    case "日期":
                        // 第二列  DateTimePicker
                        DateTimePicker dateTime = new DateTimePicker();
                        dateTime.Anchor = AnchorStyles.Left;
                        dateTime.CalendarMonthBackground = System.Drawing.Color.FromArgb(242, 251, 255);
                        dateTime.CalendarTitleBackColor = System.Drawing.Color.FromArgb(163, 224, 255);
                        dateTime.CalendarTitleForeColor = System.Drawing.Color.FromArgb(2, 61, 120);
                        dateTime.CustomFormat = "yyyy-MM-dd";
                        dateTime.Font = new System.Drawing.Font("微软雅黑", 12F);
                        dateTime.Format = DateTimePickerFormat.Custom;
                        dateTime.Margin = new Padding(0);
                        // Naming the control with the property Id is what lets saveVipProInfo find
                        // it again; each of the five input types keeps this rule.
                        dateTime.Name = pro.Id;
                        dateTime.Size = new System.Drawing.Size(200, 30);
                        // Labels take i+1 and inputs 2*i+1, so row 0 gives 1 and 1, row 1 gives 2
                        // and 3, row 2 gives 3 and 5.
                        dateTime.TabIndex = 2 * i + 1;
                        if (VipProInfoData != null)
                        {
                            if (VipProInfoData.Rows.Count > 0)
                            {
                                // A stored value is parsed as a date and shown in the same
                                // yyyy-MM-dd form as CustomFormat; an empty one sets the text to
                                // "".
                                dateTime.Text = (string.IsNullOrEmpty(id)) ? "" : id.VarToDate().ToString("yyyy-MM-dd");
                            }
                        }
                        VipInfos.Controls.Add(dateTime, 1, i);
                        break;
                    case "文本":
                        // 第二列  TextBox
                        TextBoxFlower conText = new TextBoxFlower();
                        conText.Anchor = AnchorStyles.Left;
                        conText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.0F);
                        conText.Margin = new System.Windows.Forms.Padding(0);
                        conText.MaxLength = 32767;
                        conText.Multiline = false;
                        conText.Name = pro.Id;
                        conText.PasswordChar = '\0';
                        conText.ReadOnly = false;
                        conText.Size = new System.Drawing.Size(200, 28);
                        conText.TabIndex = 2 * i + 1;
                        conText.UseSystemPasswordChar = false;
                        conText.FlowerBorderStyle = style;
                        // Text properties show the stored string unchanged apart from the trim
                        // applied when it was read.
                        conText.Text = id.VarToStr();
                        // Entering the box shows the on-screen keyboard beside it and leaving
                        // hides it again; number boxes use the same two handlers.
                        conText.Enter += conText_Enter;
                        conText.Leave += conText_Leave;
                        VipInfos.Controls.Add(conText, 1, i);
                        break;
                    case "单选框":
                        // 第二列  单选按钮面板
                        FlowLayoutPanel flPanel = new FlowLayoutPanel();
                        // DefaultValue holds the option list for radio, check and drop-down types,
                        // separated by semicolons.
                        if (!string.IsNullOrEmpty(pro.DefaultValue))
                        {
                            // For example "男;女;" splits into "男", "女" and a trailing "", and the
                            // empty entry is skipped below, giving two buttons.
                            string[] radioDefaultValue = pro.DefaultValue.Split(';');
                            for (int j = 0; j < radioDefaultValue.Length; j++)
                            {
                                if (string.IsNullOrEmpty(radioDefaultValue.ElementAt(j)))
                                {
                                    continue;
                                }
                                //循环生成单选按钮
                                RadioButton radio_Temp = new RadioButton();
                                radio_Temp.AutoSize = true;
                                radio_Temp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
                                radio_Temp.ForeColor = Color.Black;
                                radio_Temp.Name = "value" + i;
                                radio_Temp.Size = new Size(60, 26);
                                radio_Temp.TabIndex = 100 * j + 1;
                                radio_Temp.Text = radioDefaultValue.ElementAt(j);
                                radio_Temp.UseVisualStyleBackColor = true;

                                // The button whose trimmed text equals the stored value starts
                                // checked; if none matches, no button starts checked.
                                if (radio_Temp.Text.Trim() == id)
                                {
                                    radio_Temp.Checked = true;
                                }
                                flPanel.Controls.Add(radio_Temp);
                            }
                        }
                        else
                        {
                            // With no option list, one blank, pre-checked button is added, so
                            // saving this row yields a single space as its value.
                            RadioButton radio_Temp = new RadioButton();
                            radio_Temp.AutoSize = true;
                            radio_Temp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
                            radio_Temp.ForeColor = Color.Black;
                            radio_Temp.Name = "value" + i;
                            radio_Temp.Size = new Size(60, 26);
                            radio_Temp.TabIndex = 2 * i + 1;
                            radio_Temp.Text = " ";
                            radio_Temp.UseVisualStyleBackColor = true;
                            radio_Temp.Checked = true;
                            flPanel.Controls.Add(radio_Temp);

                        }
                        flPanel.Margin = new Padding(0);
                        flPanel.Padding = new Padding(0, 6, 0, 0);
                        // The panel, not the buttons, carries the property Id; the save step looks
                        // inside it for the checked button.
                        flPanel.Name = pro.Id;
                        flPanel.Size = new Size(300, 30);
                        flPanel.TabIndex = 3 * i + 1;
                        VipInfos.Controls.Add(flPanel, 1, i);
                        break;
                    case "多选框":
                        // 第二列  CheckedListBox
                        CheckedListBox checkedBox = new CheckedListBox();
                        checkedBox.Dock = DockStyle.Fill;
                        checkedBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.0F);
                        checkedBox.ForeColor = Color.Black;
                        checkedBox.Name = pro.Id;
                        checkedBox.TabIndex = 2 * i + 1;
                        checkedBox.Location = new System.Drawing.Point(checkedBox.Location.X, checkedBox.Location.Y + 11);
                        checkedBox.ValueMember = "ID";
                        checkedBox.DisplayMember = "TypeName";
                        checkedBox.ColumnWidth = 70;
                        checkedBox.MultiColumn = true;
                        checkedBox.BorderStyle = BorderStyle.None;
                        checkedBox.Margin = new Padding(0);
                        // This later Dock assignment replaces the Fill set above, so the list sits
                        // at the bottom of its cell.
                        checkedBox.Dock = DockStyle.Bottom;
                        checkedBox.CheckOnClick = true;
                        if (!string.IsNullOrEmpty(pro.DefaultValue))
                        {
                            // Options come from the semicolon-separated DefaultValue, with empty
                            // entries dropped as for radio buttons.
                            string[] checkedDefaultValue = pro.DefaultValue.Split(';');
                            for (int j = 0; j < checkedDefaultValue.Length; j++)
                            {
                                if (string.IsNullOrEmpty(checkedDefaultValue.ElementAt(j)))
                                {
                                    continue;
                                }
                                checkedBox.Items.Add(checkedDefaultValue.ElementAt(j));
                            }
                            for (int j = 0; j < checkedBox.Items.Count; j++)
                            {
                                // The stored value is also semicolon-separated: with options A, B,
                                // C and stored "A;C;", A and C start checked and B unchecked.
                                if (!string.IsNullOrEmpty(id.VarToStr())
                                    && id.VarToStr().Split(';').Contains(checkedBox.Items[j].ToString()))
                                {
                                    checkedBox.SetItemChecked(j, true);
                                }
                                else
                                {
                                    checkedBox.SetItemChecked(j, false);
                                }
                            }
                        }
                        else
                        {
                            // With no option list, a single empty item is added and checked, which
                            // the save step turns into the value ";".
                            checkedBox.Items.Add("");
                            checkedBox.SetItemChecked(0, true);
                        }
                        VipInfos.Controls.Add(checkedBox, 1, i);
                        break;
                    case "下拉框":
                        // 第二列  ComboBox
                        ComboBox cbType = new System.Windows.Forms.ComboBox();
                        cbType.BackColor = System.Drawing.SystemColors.Window;
                        cbType.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
                        cbType.Margin = new System.Windows.Forms.Padding(0);
                        cbType.Font = new System.Drawing.Font("微软雅黑", 12, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                        cbType.FormattingEnabled = true;
                        cbType.Name = pro.Id;
                        cbType.Size = new System.Drawing.Size(200, 31);
                        cbType.TabIndex = 2 * i + 1;
                        cbType.ValueMember = "OptionId";
                        cbType.DisplayMember = "OptionName";
                        string cbValue = pro.DefaultValue;
                        if (!string.IsNullOrEmpty(pro.DefaultValue))
                        {
                            string[] ComboBoxDefaultValue = pro.DefaultValue.Split(';');
                            for (int j = 0; j < ComboBoxDefaultValue.Length; j++)
                            {
                                if (string.IsNullOrEmpty(ComboBoxDefaultValue.ElementAt(j)))
                                {
                                    continue;
                                }
                                cbType.Items.Add(ComboBoxDefaultValue.ElementAt(j));
                            }

                            // An item whose text equals the stored value is selected; with no
                            // match the box starts with no selection.
                            for (int j = 0; j < cbType.Items.Count; j++)
                            {
                                if (!string.IsNullOrEmpty(id.VarToStr())
                                    && id.VarToStr() == cbType.Items[j].ToString())
                                {
                                    cbType.SelectedValue = cbType.Items[j];
                                    cbType.SelectedIndex = j;
                                }
                            }

                        }
                        else
                        {
                            // With no option list the box holds only an empty item, so nothing is
                            // selected at start.
                            cbType.Items.Add("");
                        }

                        cbType.Location = new System.Drawing.Point(cbType.Location.X, cbType.Location.Y + 11);
                        VipInfos.Controls.Add(cbType, 1, i);
                        break;
                    case "数字":
                        // 第二列  TextBox
                        TextBoxFlower txtDesc = new TextBoxFlower();
                        txtDesc.Anchor = AnchorStyles.Left;
                        txtDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.0F);
                        txtDesc.Margin = new Padding(0);
                        txtDesc.MaxLength = 32767;
                        txtDesc.Multiline = false;
                        txtDesc.Name = pro.Id;
                        txtDesc.PasswordChar = '\0';
                        txtDesc.ReadOnly = false;
                        txtDesc.Size = new Size(200, 28);
                        txtDesc.TabIndex = 2 * i + 1;
                        txtDesc.FlowerBorderStyle = style;
                        txtDesc.Enter += conText_Enter; ;
                        txtDesc.Leave += conText_Leave;
                        txtDesc.UseSystemPasswordChar = false;
                        TextBoxFlower numTxt = txtDesc;
                        // An empty stored value shows an empty box; otherwise the value goes
                        // through VarToFloat with argument 4 before display.
                        string amt = (id.VarToStr() == "") ? "" : (id.VarToFloat(4)).ToString();
                        numTxt.Text = amt;
                        VipInfos.Controls.Add(txtDesc, 1, i);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Registers the keyboard's clear and close callbacks once the form has loaded.
        /// </summary>
        private void VipProInfo_Load(object sender, EventArgs e)
        {
            keyBoard1.setClearAction(labClear);
            keyBoard1.setCloseAction(labClose);
        }
        #region 软键盘相关事件

        /// <summary>
        /// Passed to the keyboard as its clear action; the body performs no work.
        /// </summary>
        private void labClear()
        {
        }
        /// <summary>
        /// Closing the keyboard hides it and moves focus to the confirm button, so a following
        /// Enter is handled with that button focused.
        /// </summary>
        private void labClose()
        {
            keyBoard1.Visible = false;
            btn_Confirm.Focus();
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// Closes with DialogResult.Cancel, the same outcome as Escape in ProcessCmdKey.
        /// </summary>
        private void bt_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        #endregion

        #region 按键事件（回车）
        //重写该方法监听键盘事件
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Win32 message codes: 256 is WM_KEYDOWN and 260 is WM_SYSKEYDOWN, so both plain and
            // Alt-modified key presses reach the switch.
            int WM_KEYDOWN = 256;//闭合键
            int WM_SYSKEYDOWN = 260;//系统键

            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                // keyData includes modifier flags, so Shift+Enter or Ctrl+Escape do not equal the
                // plain key values and fall through to base handling.
                switch (keyData)
                {
                    case (System.Windows.Forms.Keys.Escape):
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        this.Close();
                        break;
                    case (System.Windows.Forms.Keys.Enter):
                        // Enter saves from any focused control in the form, the same path as the
                        // confirm button.
                        this.saveVipProInfo();
                        break;
                }

            }
            // The key is still passed to the base handler after Escape or Enter has been acted on,
            // so default processing also runs.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion      

        #region 保存会员特色属性
        /// <summary>
        /// 保存会员特色属性
        /// </summary>
        public void saveVipProInfo()
        {
            // The map takes one entry per matching input control, keyed by property Id; the stack
            // yields controls in reverse order of adding.
            Stack<Control> allControlList = GetAllControlOfWindows(this.VipInfos.Controls);
            Dictionary<string, string> param = new Dictionary<string, string>();
            #region 验证输入的是否正确

            // All checks run before any value is collected, and the first failure returns with a
            // message, so nothing is sent; because the stack enumerates last-added first, the
            // lowest failing row is the one reported.
            foreach (Control ct in allControlList)
            {
                for (int i = 0; i < vipProList.Count; i++)
                {//明细行循环
                    CustomerPropertyEntity pro = vipProList.ElementAt(i);
                    if (pro.Id == ct.Name)
                    {
                        switch (pro.DataType)
                        {
                            case "文本":
                                string strName = ((TextBoxFlower)ct).Text.Trim();
                                // The limit counts bytes in Encoding.Default rather than
                                // characters; the message's 25-character figure assumes two bytes
                                // per Chinese character.
                                int byteCount = Encoding.Default.GetByteCount(strName.Trim());
                                if (byteCount > 50)
                                {
                                    MessageHelper.ShowInfo(pro.Name + "最多支持50个字符(25个汉字)。");
                                    return;
                                }
                                break;
                            case "数字":
                                // Up to seven integer digits with an optional point and one to
                                // four decimals: "1234567.1234" passes, while "12345678",
                                // "1.23456", "-1" and "1," fail.
                                string pattern = @"^\d{1,7}(\.\d{1,4})?$";
                                Regex regx = new Regex(pattern);
                                if (!string.IsNullOrEmpty(((TextBoxFlower)ct).Text.Trim()))
                                {
                                    bool success = regx.IsMatch(((TextBoxFlower)ct).Text.Trim());
                                    if (!success)
                                    {
                                        ((TextBoxFlower)ct).FocusAndSelectAll();
                                        // The failing box has already had its text selected by
                                        // FocusAndSelectAll, so the user can retype it right away.
                                        MessageHelper.ShowInfo("数字类型自定义属性" + pro.Name + "输入错误。");
                                        return;
                                    }
                                }
                                break;
                            case "日期":

                                break;
                            case "下拉框":

                                break;
                            case "多选框":

                                break;
                            case "单选框":

                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            #endregion

            #region 获取界面输入的值

            // Second pass over the same controls: each input whose name matches a property Id adds
            // exactly one map entry.
            foreach (Control ct in allControlList)
            {
                for (int i = 0; i < vipProList.Count; i++)
                {//明细行循环
                    CustomerPropertyEntity pro = vipProList.ElementAt(i);
                    if (pro.Id == ct.Name)
                    {
                        string strCt = "";
                        switch (pro.DataType)
                        {
                            case "文本":
                                strCt = ((TextBoxFlower)ct).Text;
                                // Dictionary.Add throws on a repeated key, so two properties
                                // sharing an Id fail here, before the try block below.
                                param.Add(pro.Id, strCt.Trim());
                                break;
                            case "数字":
                                string amt = ((TextBoxFlower)ct).Text;
                                // An empty number box is sent as "0.0000"; otherwise the trimmed
                                // text goes through VarToFloat with argument 4 and then ToString.
                                param.Add(pro.Id, amt.Trim().VarToStr() == "" ? "0.0000" : amt.Trim().VarToFloat(4).ToString());
                                break;
                            case "日期":
                                string dateStr = ((DateTimePicker)ct).Text;
                                // The picker text is re-parsed and sent as yyyy-MM-dd, or as an
                                // empty string when the text is blank.
                                param.Add(pro.Id, (string.IsNullOrEmpty(dateStr.Trim())) ? "" : (dateStr.Trim().VarToDate().ToString("yyyy-MM-dd")));
                                break;

                            case "下拉框":
                                string selectedItem_Temp = "";
                                ComboBox cb_cmbTest = ((ComboBox)ct);
                                // Sends the selected item's text; with no selection, including the
                                // empty-option case, the value is "".
                                if (cb_cmbTest.SelectedItem != null)
                                {
                                    selectedItem_Temp = cb_cmbTest.SelectedItem.ToString();
                                }
                                else
                                {
                                    selectedItem_Temp = "";
                                }
                                string selectedItem_temp2 = selectedItem_Temp;
                                param.Add(pro.Id, selectedItem_temp2);
                                break;
                            case "多选框":
                                string checkedContrlStr = string.Empty;
                                CheckedListBox checkedList = (CheckedListBox)ct;
                                // Each checked item adds its text and a ";", so A and C checked
                                // give "A;C;", and no checked items give "".
                                for (int j = 0; j < checkedList.Items.Count; j++)
                                {
                                    if (checkedList.GetItemChecked(j))
                                    {
                                        if (checkedContrlStr == string.Empty)
                                        {
                                            checkedContrlStr = checkedContrlStr + checkedList.GetItemText(checkedList.Items[j]) + ";";
                                        }
                                        else
                                        {
                                            checkedContrlStr = checkedContrlStr + checkedList.GetItemText(checkedList.Items[j]) + ";";
                                        }
                                    }
                                }
                                param.Add(pro.Id, checkedContrlStr);
                                break;
                            case "单选框":
                                string radioValue = "";
                                Panel panRadioValue = (Panel)ct;
                                // Every child of the flow panel is a RadioButton created in the
                                // constructor, which makes the cast hold; the text of the checked
                                // one is sent, or "" if none is checked.
                                Stack<Control> radioControlList = GetAllControlOfWindows(panRadioValue.Controls);
                                foreach (Control conRadio in radioControlList)
                                {
                                    RadioButton sectedbtn = (RadioButton)conRadio;
                                    if (sectedbtn.Checked)
                                    {
                                        radioValue = ((RadioButton)conRadio).Text;
                                    }
                                }
                                param.Add(pro.Id, radioValue);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            #endregion
            try
            {
                // The map gets an entry for every matched row whether or not its value changed, so
                // it is empty only when no control matched a property, for example when the list
                // is empty.
                if (param.Count > 0)
                {
                    // The online check runs again at save time, so a form opened online but saved
                    // offline shows the offline message and sends nothing.
                    if (MainMenuForm.isInternet)
                    {
                        ClientApi api = new ClientApi();
                        bool flag = api.saveVipProEntityInfo(param, vipId);
                        // On success the form shows a message and stays open; closing is left to
                        // Escape or the exit button.
                        if (flag)
                        {
                            MessageHelper.ShowInfo("保存成功。");
                            return;
                        }
                        else
                        {
                            MessageHelper.ShowInfo("保存会员自定义特色属性失败。");
                        }
                    }
                    else
                    {
                        MessageHelper.ShowInfo("断网状态，请检查网络。");
                    }
                }
                else
                {
                    MessageHelper.ShowInfo("没有修改的属性。");
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the API call are shown with their message instead of
                // propagating; errors raised in the two loops above are not caught here.
                MessageHelper.ShowInfo("保存会员特色属性失败。" + ex.Message);
            }
        }
        //获取控件集合里面的直接子控件
        private Stack<Control> GetAllControlOfWindows(Control.ControlCollection containChildControlWindow)
        {
            // Only direct children are taken, not nested ones, which is enough because each row's
            // input, including the radio panel, sits directly in VipInfos.
            Stack<Control> conStackPri = new Stack<Control>();
            foreach (Control ctr in containChildControlWindow)
            {
                conStackPri.Push(ctr);
            }
            return conStackPri;
        }

        /// <summary>
        /// 拼接控件集合内的所有控件信息
        /// </summary>
        /// <typeparam name="T">泛型用来指不知道的类型，通常为Control</typeparam>
        /// <param name="controlList">控件集合</param>
        private void ShowControlInfo<T>(Stack<T> controlList)
        {
            // Builds a listing of each control's name and text plus the total count in a local
            // string; a null or empty stack returns at once.
            if (controlList == null || !(controlList.Count > 0))
                return;

            string txt = string.Empty;
            foreach (T ctrlInfo in controlList)
            {
                if (ctrlInfo is Control)
                {
                    var tempCtrl = ctrlInfo as Control;
                    txt += "控件名称【" + tempCtrl.Name
                        + "】 控件描述【" + tempCtrl.Text + "】\r\n";
                }
            }

            // For a stack of three controls the text ends with the line "共有：3 个控件".
            txt += string.Format("\r\n 共有：{0} 个控件", controlList.Count);
        }
        #endregion

        private void conText_Enter(object sender, EventArgs e)
        {
            // Places the keyboard at x 443 and at the entering box's y position within that box's
            // own parent.
            keyBoard1.Visible = true;
            keyBoard1.Location = new Point(443, ((TextBoxFlower)sender).Location.Y);

        }

        private void conText_Leave(object sender, EventArgs e)
        {
            // Any number or text box losing focus hides the keyboard, including when focus moves
            // to the keyboard itself.
            keyBoard1.Visible = false;
        }

        private void btn_Confirm_Click(object sender, EventArgs e)
        {
            // Same save as pressing Enter; validation failures return early and the form stays
            // open.
            saveVipProInfo();
        }

    }
}
