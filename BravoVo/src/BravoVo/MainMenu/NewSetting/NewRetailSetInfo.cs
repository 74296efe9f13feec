/*
 * Lets the user edit the cashier screen settings. Load copies values from BufferList settings and
 * the shared _SysSetting.RetailStyle into the controls. The preview handler copies them back into
 * RetailStyle, running the range checks in the private getters. Save runs that preview step with a
 * null sender, writes the style to XML, uploads the file text and stores the remaining flags
 * through BufferList.UpdateSessting. Preview, colour reset and restore change RetailStyle in
 * place, and every close calls loadStyle. Esc, Enter and F1–F3 are routed to the buttons in
 * ProcessCmdKey.
 */
using Quanerel.Core;
using MiraRen;
using BravoVo.App_Code;
using BravoVo.FuctionForm;
using BravoVo.MenuSetting.SystemSetting.RetailSet;
using BravoVo.MenuSetting;
using BravoVo.RetailPos;
using BravoVo.UserControls.Btn;
using BravoVo.UserControls.TextBox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BravoVo.UserControls;
using System.Data;

namespace BravoVo.MainMenu.NewSetting
{
    /// <summary>
    /// 收银设置
    /// </summary>
    public partial class NewRetailSetInfo : Form
    {
        /// <summary>
        /// Holds the current item-button layout, 0–5. Preview or save writes it to ItemShowType.
        /// </summary>
        private int SelectIndex = 0;
        /// <summary>
        /// Its Click handler copies the tick into ShowQtyLab and onto the sample button. Save
        /// stores the tick as ShowItemStockQty "1" or "0".
        /// </summary>
        private CheckBox ckShowItemStockQty;
        private UserControls.UButton btnItemOrClsDisSetting;
        private CheckBox SysMerge;
        /// <summary>
        /// Holds four items, and its SelectedIndex is the stored System_QuantityType code, so the
        /// item order and the stored codes must stay aligned.
        /// </summary>
        private ComboBox ComboQuantity;
        private Label label4;
        /// <summary>
        /// Holds five sort options, and its index is stored as RetailStyle.ItemsOrder. Index 4 is
        /// the only one that shows the sale-count period label and combo.
        /// </summary>
        private ComboBox ItemOrder;
        private Label label10;
        private UserControls.TextBox.TextBoxFall txtRetailLeftWeight;
        private CheckBox checkDisplayOrginPrice;
        private CheckBox checkRetailRightShowJin;
        private Label label3;
        private Label label1;
        private GroupBox groupBox1;
        private UserControls.UButton btnPicDownLoad;
        /// <summary>
        /// The 编辑 button in the item-button group. Its Click opens the layout picker through
        /// butSelectItemType_Click.
        /// </summary>
        private UserControls.UButton enterCon2;
        /// <summary>
        /// Sample item button. Load and the layout picker set its two captions, its picture flag
        /// and its stock flag to match the chosen layout.
        /// </summary>
        private BravoVo.UserControls.Btn.labItemSelect labItemSelect;
        private GroupBox groupBox2;
        /// <summary>
        /// Holds the four function buttons. FunClick, load and preview all find them here by a name
        /// containing "hotKeyButton", so they must stay direct children.
        /// </summary>
        private TableLayoutPanel tableLayoutPanelFuns;
        /// <summary>
        /// Each HotKeyButton keeps a function id in labId and its caption in labStr. Preview joins
        /// the two into one "id,name" FunList entry.
        /// </summary>
        private HotKeyButton hotKeyButton1;
        private HotKeyButton hotKeyButton2;
        private HotKeyButton hotKeyButton6;
        private UserControls.UButton enterConRestore;
        private UserControls.UButton enterConPreview;
        private UserControls.UButton enterCon1;
        private UserControls.UButton enterClose;
        private CheckBox ckMnemonicWeighingGoods;
        private ToolTip toolTip1;
        private PictureBox pictureBox1;
        private Label label9;
        /// <summary>
        /// Bound in load to keys 7.75, 8.75, 12 and 16. The selected key becomes
        /// RetailStyle.LeftItemSize and feeds LeftItemLabFont.
        /// </summary>
        private ComboBox txtLeftRetailSize;
        private CheckBox chkLeftItemFontBold;
        private HotKeyButton hotKeyButton3;
        /// <summary>
        /// Holds the white and black radios, so checking one unchecks the other. Both radios'
        /// CheckedChanged handlers run ClearColor.
        /// </summary>
        private Panel panBack;
        private RadioButton rdoBackBlack;
        private RadioButton rdoBackWhite;
        /// <summary>
        /// Groups the four skin radios so only one stays checked. Each coloured panel beside them
        /// checks its radio on click.
        /// </summary>
        private Panel panel1;
        private RadioButton rdoSkinYellow;
        private RadioButton rdoSkinBlue;
        private RadioButton rdoSkinGreen1;
        private RadioButton rdoSkinGreen0;
        private GroupBox groupBox4;
        private Panel panBlue;
        private Panel panYellow;
        private Panel panGreen0;
        private Panel panGreen1;
        private GroupBox groupBox5;
        private Panel panWhite;
        private Panel panBlack;
        /// <summary>
        /// Four periods whose index is stored as SaleQtyQueryType. It is shown only while ItemOrder
        /// is at index 4.
        /// </summary>
        private ComboBox cb_SaleQtyQuery;
        private Label label_SaleQtyQuery;
        private CheckBox chkItemFontBold;
        private CheckBox chkSmallClsFontBold;
        private CheckBox chkBigClsFontBold;
        private CheckBox chkBrandFontBold;
        private Label label5;
        private Label label8;
        private Panel panel12;
        private ComboBox txtMinClsSize;
        private Panel panel9;
        private ComboBox txtMaxClsSize;
        private Label label2;
        private Panel panel7;
        private TextBox txtBrandCount_Y;
        private Panel panel6;
        private TextBox txtBrandCount_X;
        /// <summary>
        /// Brand background swatch. Its BackColor is read back as BrandBGColor, and the
        /// BrandLabColor label inside it carries the brand font colour.
        /// </summary>
        private Panel BrandColor;
        private Label BrandLabColor;
        private Panel panel17;
        private TextBox txtItemCount_Y;
        private Panel panel16;
        private TextBox txtItemCount_X;
        private Panel panel14;
        private TextBox txtMinClsCount_Y;
        private Panel panel13;
        private TextBox txtMinClsCount_X;
        private Panel panel11;
        private TextBox txtMaxClsCount_Y;
        private Panel panel10;
        private TextBox txtMaxClsCount_X;
        private Label label7;
        private Panel ItemColor;
        private Label ItemLabColor;
        private Panel MinClsColor;
        private Label MinClsLabColor;
        private Panel MaxClsColor;
        private Label MaxClsLabColor;
        private Panel panel8;
        private ComboBox txtBrandSize;
        private Panel panel15;
        private ComboBox txtItemSize;
        /// <summary>
        /// btn_ColorUpdate finds a background swatch by name among this table's direct children.
        /// The four swatch panels must therefore stay in this table.
        /// </summary>
        private TableLayoutPanel tablePanColor;
        private Panel MinClsLabColorSet;
        private Panel MaxClsLabColorSet;
        private Panel BrandLabColorSet;
        /// <summary>
        /// The background pickers ItemColorSet, MinClsColorSet, MaxClsColorSet and BrandColorSet
        /// share btn_ColorUpdate. Each font-colour picker has its own handler.
        /// </summary>
        private Panel ItemColorSet;
        private Panel MinClsColorSet;
        private Panel MaxClsColorSet;
        private Label label6;
        private Label label11;
        private Panel BrandColorSet;
        private Panel ItemLabColorSet;
        /// <summary>
        /// Asks for confirmation, then resets all eight swatch colours through ClearColor.
        /// </summary>
        private UserControls.UButton buttonClearColor;
        /// <summary>
        /// Mirrors the stock checkbox and is passed to the layout dialog.
        /// </summary>
        private bool ShowQtyLab = false;
        /// <summary>
        /// Owns toolTip1, which is created with this container, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        //主菜单事件
        public event SettingMenuNew.ChildClose CloseFather;

        #region 构造函数

        /// <summary>
        /// Only builds the controls. Every setting value is filled in by the Load handler.
        /// </summary>
        public NewRetailSetInfo()
        {
            InitializeComponent();
        }

        #endregion

        #region 窗体关闭事件
        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void enterClose_Click(object sender, EventArgs e)
        {
            // The form never closes itself; whoever subscribes to CloseFather does that. With no
            // subscriber, nothing happens.
            if (CloseFather != null)
            {
                this.CloseFather();
            }
        }
        #endregion

        /// <summary>
        /// Wired to enterCon2. It changes the sample button and SelectIndex only; RetailStyle is
        /// not touched until preview or save.
        /// </summary>
        private void butSelectItemType_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current layout index and stock flag. The index is copied
            // back only on OK with a selection.
            SelectItemType type = new SelectItemType(ShowQtyLab);
            type.SelectIndex = SelectIndex;

            DialogResult dr = type.ShowDialog();
            if (dr == DialogResult.OK && type.selectItem != null && dr == DialogResult.OK)
            {
                // The captions come straight from the dialog's chosen item, not from the index
                // table that load uses.
                labItemSelect.str1 = type.selectItem.str1;
                labItemSelect.str2 = type.selectItem.str2;
                // The stock flag is applied again so the sample keeps showing the current checkbox
                // state after a new layout is picked.
                labItemSelect.IsShowQty = ShowQtyLab;
                SelectIndex = type.SelectIndex;

                // Same rule as load: indexes 0–2 are text-only layouts and 3–5 show a picture.
                if (SelectIndex == 0 || SelectIndex == 1 || SelectIndex == 2)
                {
                    labItemSelect.IsShowPic = false;
                }
                else
                {
                    labItemSelect.IsShowPic = true;
                }
            }
        }

        //挑选默认颜色
        private void btn_ColorUpdate(object sender, EventArgs e)
        {
            // Only the four background "ColorSet" panels use this handler. Removing "Set" from the
            // name gives the swatch to recolour, e.g. "MaxClsColorSet" becomes "MaxClsColor".
            // Replace removes every "Set" in the name, and the swatch must be a direct child of
            // tablePanColor, or First throws.
            string label = ((Panel)sender).Name.Replace("Set", "");//取不同颜色选择窗口的点击事件
            // A new dialog opens on each click and is not preset to the swatch's current colour.
            // Cancel leaves the swatch unchanged.
            ColorDialog ColorDia = new ColorDialog();
            DialogResult dr = ColorDia.ShowDialog();
            if (dr == DialogResult.OK)
            {
                tablePanColor.Controls.Cast<Control>().Where(a => a.Name == label).First().BackColor = ColorDia.Color;
            }
        }

        //自定义品牌标签上的字颜色
        private void BrandLabColorSet_Click(object sender, EventArgs e)
        {
            // Font-colour pickers change only the label's ForeColor. Preview later turns that
            // colour into BrandFontColor with ColorTranslator.ToHtml. The three handlers below
            // work the same way for the big-class, small-class and item labels.
            ColorDialog ColorDia = new ColorDialog();
            DialogResult dr = ColorDia.ShowDialog();
            if (dr == DialogResult.OK)
            {
                BrandLabColor.ForeColor = ColorDia.Color;
            }
        }

        //自定义大类文字颜色
        private void MaxClsLabColorSet_Click(object sender, EventArgs e)
        {
            ColorDialog ColorDia = new ColorDialog();
            DialogResult dr = ColorDia.ShowDialog();
            if (dr == DialogResult.OK)
            {
                MaxClsLabColor.ForeColor = ColorDia.Color;
            }
        }

        //自定义小类文字颜色
        private void MinClsLabColorSet_Click(object sender, EventArgs e)
        {
            ColorDialog ColorDia = new ColorDialog();
            DialogResult dr = ColorDia.ShowDialog();
            if (dr == DialogResult.OK)
            {
                MinClsLabColor.ForeColor = ColorDia.Color;
            }
        }

        //自定义默认商品文字颜色
        private void ItemLabColorSet_Click(object sender, EventArgs e)
        {
            ColorDialog ColorDia = new ColorDialog();
            DialogResult dr = ColorDia.ShowDialog();
            if (dr == DialogResult.OK)
            {
                ItemLabColor.ForeColor = ColorDia.Color;
            }
        }

        private void NewItemLabColorSet_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 几个功能图标设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FunClick(object sender, EventArgs e)
        {
            // The slot number is the last character of the button name, e.g. "hotKeyButton3" gives
            // 3. This only works while every button name ends in a single digit.
            int index = Convert.ToInt32((sender as HotKeyButton).Name.Last().ToString());
            // The ids are collected in Controls order, the same order load and preview use for
            // FunList.
            List<string> lst = new List<string>();
            // Collects the ids currently on all four buttons and hands them to the picker.
            List<Control> lstControl = tableLayoutPanelFuns.Controls.Cast<Control>().Where(a => a.Name.Contains("hotKeyButton")).ToList();
            foreach (var c in lstControl)
            {
                lst.Add((c as HotKeyButton).labId);
            }

            // The picker receives the ids of all four slots, the clicked one included.
            FunsSelect selectFun = new FunsSelect(lst);
            DialogResult dr = selectFun.ShowDialog();
            if (dr == DialogResult.OK)
            {
                // Finds the clicked button again by rebuilding its name from the digit. First
                // throws if no button with that name sits directly in tableLayoutPanelFuns.
                HotKeyButton h = tableLayoutPanelFuns.Controls.Cast<Control>().Where(a => a.Name == "hotKeyButton" + index).First() as HotKeyButton;
                // Only the clicked button changes here. FunList is rebuilt from all four buttons
                // when preview or save runs.
                h.labId = selectFun.strId;
                h.labStr = selectFun.strName;
            }
        }

        //窗体显示时将配置的项目赋值
        private void RetailSetInfo_Load(object sender, EventArgs e)
        {
            // The inner textBox of TextBoxFall gets the digit filter here, not in the designer.
            // Restore reruns this method and adds the handler again. The handler only sets
            // Handled, so the repeats change nothing.
            txtRetailLeftWeight.textBox.KeyPress += keyPress;

            // Set to true on every run of load, including the rerun from restore. Nothing in this
            // form sets it back.
            _SysSetting.IsPracticeModel = true;
            #region //常规设置
            // These flags are stored as "1" or "0" strings, and any value other than "1" shows
            // unchecked.
            checkRetailRightShowJin.Checked = BufferList.GetSysSettingById("RetailRightShowJin").Value == "1";
            checkDisplayOrginPrice.Checked = BufferList.GetSysSettingById("RetailDisplayOrginPrice").Value == "1";
            // SysNoMerge is stored inverted. The merge box is checked unless the value is "1", and
            // save writes "0" when it is checked.
            SysMerge.Checked = BufferList.GetSysSettingById("SysNoMerge").Value == "1" ? false : true;
            ckMnemonicWeighingGoods.Checked = BufferList.GetSysSettingById("RetailMnemonicWeighingGoods").Value == "1";

            // The stored width is shown as it is. The 300–900 check runs only when preview or save
            // reads the RetailLeftWeight getter.
            txtRetailLeftWeight.Text = _SysSetting.RetailStyle.RetailLeftWeight.ToString();

            string stock = BufferList.GetSysSettingById("ShowItemStockQty").Value;
            // One assignment keeps ShowQtyLab and the checkbox in step.
            ShowQtyLab = ckShowItemStockQty.Checked = stock == "1";

            // An empty value selects index 0. The stored number must be 0–3 to match the four
            // ComboQuantity items, since SelectedIndex rejects anything else.
            ComboQuantity.SelectedIndex = BufferList.GetSysSettingById("System_QuantityType").Value == "" ? 0 : BaseUtil.VarToInt(BufferList.GetSysSettingById("System_QuantityType").Value);

            // Stored indexes must fit the lists: ItemsOrder 0–4, SaleQtyQueryType 0–3.
            ItemOrder.SelectedIndex = _SysSetting.RetailStyle.ItemsOrder;
            cb_SaleQtyQuery.SelectedIndex = _SysSetting.RetailStyle.SaleQtyQueryType;
            #endregion

            // Reloaded from the style, so after restore a layout that was picked but never saved
            // is replaced by the stored one.
            SelectIndex = _SysSetting.RetailStyle.ItemShowType;
            labItemSelect.IsShowQty = ShowQtyLab;
            // ItemShowType 0–2 shows text only, and 3–5 adds a picture. The pairs 0/3, 1/4 and 2/5
            // share the same two captions below. A value outside 0–5 keeps the designer captions.
            if (SelectIndex == 0 || SelectIndex == 1 || SelectIndex == 2)
            {
                labItemSelect.IsShowPic = false;
            }
            else
            {
                labItemSelect.IsShowPic = true;
            }
            if (SelectIndex == 0 || SelectIndex == 3)
            {
                labItemSelect.str1 = "商品编码";
                labItemSelect.str2 = "商品名称";
            }
            else if (SelectIndex == 1 || SelectIndex == 4)
            {
                labItemSelect.str1 = "商品条码";
                labItemSelect.str2 = "商品名称";
            }
            else if (SelectIndex == 2 || SelectIndex == 5)
            {
                labItemSelect.str1 = "单价 /单位";
                labItemSelect.str2 = "商品名称";
            }

            // The buttons are read in Controls order, which is the order InitializeComponent adds
            // them: hotKeyButton6, 3, 1, 2. FunList position 0 goes to hotKeyButton6, and so on.
            // The preview handler builds FunList in this same order, so both must change together.
            List<Control> lstControl = tableLayoutPanelFuns.Controls.Cast<Control>().Where(a => a.Name.Contains("hotKeyButton")).ToList();
            // A null list leaves the designer ids and captions on all four buttons.
            if (_SysSetting.RetailStyle.FunList != null)
            {
                foreach (string item in _SysSetting.RetailStyle.FunList)
                {
                    // There are only four buttons, so entries past index 3 are skipped. IndexOf
                    // returns the first match, so a repeated entry lands on the slot of its first
                    // occurrence.
                    if (_SysSetting.RetailStyle.FunList.IndexOf(item) < 0 || _SysSetting.RetailStyle.FunList.IndexOf(item) > 3)
                    {
                        continue;
                    }
                    HotKeyButton h = lstControl[_SysSetting.RetailStyle.FunList.IndexOf(item)] as HotKeyButton;
                    // Each entry is "id,name", the format the preview handler writes. The text
                    // before the first comma becomes the id and the next part becomes the label.
                    string[] strtmp = item.Split(',');
                    h.labId = strtmp[0];
                    // Each entry needs at least one comma. With none, strtmp holds one element and
                    // reading index 1 throws IndexOutOfRangeException.
                    h.labStr = strtmp[1];
                }
            }

            #region //商品按钮显示设置
            // Each colour is stored as an HTML string that preview writes with ToHtml, either a
            // colour name such as "White" or a "#RRGGBB" form. FromHtml reads either form back.
            BrandColor.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.BrandBGColor);
            BrandLabColor.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.BrandFontColor);

            MaxClsColor.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsBGColor);
            MaxClsLabColor.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsFontColor);

            MinClsColor.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MinClsBGColor);
            MinClsLabColor.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MinClsFontColor);

            ItemColor.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemBGColor);
            ItemLabColor.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemFontColor);

            // Counts are shown as plain integers. Their range checks run only in the getters when
            // preview or save reads them.
            txtBrandCount_X.Text = _SysSetting.RetailStyle.BrandCount_X.ToString();
            txtBrandCount_Y.Text = _SysSetting.RetailStyle.BrandCount_Y.ToString();

            txtMaxClsCount_X.Text = _SysSetting.RetailStyle.MaxClsCount_X.ToString();
            txtMaxClsCount_Y.Text = _SysSetting.RetailStyle.MaxClsCount_Y.ToString();

            txtMinClsCount_X.Text = _SysSetting.RetailStyle.MinClsCount_X.ToString();
            txtMinClsCount_Y.Text = _SysSetting.RetailStyle.MinClsCount_Y.ToString();

            txtItemCount_X.Text = _SysSetting.RetailStyle.ItemCount_X.ToString();
            txtItemCount_Y.Text = _SysSetting.RetailStyle.ItemCount_Y.ToString();

            //字体选择类型下拉框
            List<KeyValuePair<string, string>> lstBrand = new List<KeyValuePair<string, string>>();
            // Keys are point sizes kept as text, and the combo shows the label. The brand and
            // big-class lists start at 8.75, while the others start at 7.75.
            lstBrand.Add(new KeyValuePair<string, string>("8.75", "小"));
            lstBrand.Add(new KeyValuePair<string, string>("9.75", "普通"));
            lstBrand.Add(new KeyValuePair<string, string>("12", "大"));
            lstBrand.Add(new KeyValuePair<string, string>("16", "超大"));
            txtBrandSize.ValueMember = "Key";
            txtBrandSize.DisplayMember = "Value";
            // ValueMember and DisplayMember are set before DataSource, so the first bind already
            // uses Key as the value and Value as the shown text.
            txtBrandSize.DataSource = lstBrand;

            // Each combo gets its own list instance. Binding two combos to one list would share
            // one position, and choosing a size in one would move the others.
            List<KeyValuePair<string, string>> lstMax = new List<KeyValuePair<string, string>>();
            lstMax.Add(new KeyValuePair<string, string>("8.75", "小"));
            lstMax.Add(new KeyValuePair<string, string>("9.75", "普通"));
            lstMax.Add(new KeyValuePair<string, string>("12", "大"));
            lstMax.Add(new KeyValuePair<string, string>("16", "超大"));
            txtMaxClsSize.ValueMember = "Key";
            txtMaxClsSize.DisplayMember = "Value";
            txtMaxClsSize.DataSource = lstMax;

            List<KeyValuePair<string, string>> lstMin = new List<KeyValuePair<string, string>>();
            lstMin.Add(new KeyValuePair<string, string>("7.75", "小"));
            lstMin.Add(new KeyValuePair<string, string>("8.75", "普通"));
            lstMin.Add(new KeyValuePair<string, string>("12", "大"));
            lstMin.Add(new KeyValuePair<string, string>("16", "超大"));
            txtMinClsSize.ValueMember = "Key";
            txtMinClsSize.DisplayMember = "Value";
            txtMinClsSize.DataSource = lstMin;

            List<KeyValuePair<string, string>> lstSpe = new List<KeyValuePair<string, string>>();
            lstSpe.Add(new KeyValuePair<string, string>("7.75", "小"));
            lstSpe.Add(new KeyValuePair<string, string>("8.75", "普通"));
            lstSpe.Add(new KeyValuePair<string, string>("12", "大"));
            lstSpe.Add(new KeyValuePair<string, string>("16", "超大"));
            txtItemSize.ValueMember = "Key";
            txtItemSize.DisplayMember = "Value";
            txtItemSize.DataSource = lstSpe;

            List<KeyValuePair<string, string>> lstLeft = new List<KeyValuePair<string, string>>();
            lstLeft.Add(new KeyValuePair<string, string>("7.75", "小"));
            lstLeft.Add(new KeyValuePair<string, string>("8.75", "普通"));
            lstLeft.Add(new KeyValuePair<string, string>("12", "大"));
            lstLeft.Add(new KeyValuePair<string, string>("16", "超大"));
            txtLeftRetailSize.ValueMember = "Key";
            txtLeftRetailSize.DisplayMember = "Value";
            txtLeftRetailSize.DataSource = lstLeft;

            // SelectedValue matches the key as a string. A stored size is selected only when its
            // ToString equals a key, e.g. 9.75 gives "9.75". Any other size leaves nothing
            // selected, and save then keeps the stored size.
            txtBrandSize.SelectedValue = _SysSetting.RetailStyle.BrandSize.ToString();
            txtMaxClsSize.SelectedValue = _SysSetting.RetailStyle.MaxClsSize.ToString();
            txtMinClsSize.SelectedValue = _SysSetting.RetailStyle.MinClsSize.ToString();
            txtItemSize.SelectedValue = _SysSetting.RetailStyle.ItemSize.ToString();
            txtLeftRetailSize.SelectedValue = _SysSetting.RetailStyle.LeftItemSize.ToString();

            // Bold flags are "1" or "0" strings, and any other value shows unchecked.
            chkBrandFontBold.Checked = _SysSetting.RetailStyle.BrandFontBold == "1";
            chkBigClsFontBold.Checked = _SysSetting.RetailStyle.MaxClsFontBold == "1";
            chkSmallClsFontBold.Checked = _SysSetting.RetailStyle.MinClsFontBold == "1";
            chkItemFontBold.Checked = _SysSetting.RetailStyle.ItemFontBold == "1";
            chkLeftItemFontBold.Checked = _SysSetting.RetailStyle.LeftItemFontBold == "1";
            #endregion

            #region //后台设置的零售界面背景颜色

            string posBack = BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_Back").Value, "1");
            // The CheckedChanged handlers are detached while these radios are set, so ClearColor
            // does not overwrite the colours loaded above. They are attached again afterwards.
            this.rdoBackBlack.CheckedChanged -= this.rdoBackBlack_CheckedChanged;
            this.rdoBackWhite.CheckedChanged -= this.rdoBackWhite_CheckedChanged;
            // A Pos_Back of "1" checks black. Any other value, including the "1" fallback being
            // replaced by another value, checks white.
            if (posBack == "1")
            {
                this.rdoBackBlack.Checked = true;
                this.rdoBackWhite.Checked = false;
            }
            else
            {
                this.rdoBackBlack.Checked = false;
                this.rdoBackWhite.Checked = true;
            }
            this.rdoBackBlack.CheckedChanged += this.rdoBackBlack_CheckedChanged;
            this.rdoBackWhite.CheckedChanged += this.rdoBackWhite_CheckedChanged;

            string posSkin = BufferList.GetSysSettingById("Pos_Skin").Value;
            if (posSkin == "3")
            {
                this.rdoSkinBlue.Checked = false;
                this.rdoSkinYellow.Checked = false;
                this.rdoSkinGreen0.Checked = false;
                this.rdoSkinGreen1.Checked = true;
            }
            else if (posSkin == "2")
            {
                this.rdoSkinBlue.Checked = false;
                this.rdoSkinYellow.Checked = false;
                this.rdoSkinGreen0.Checked = true;
                this.rdoSkinGreen1.Checked = false;
            }
            else if (posSkin == "1")
            {
                this.rdoSkinBlue.Checked = false;
                this.rdoSkinYellow.Checked = true;
                this.rdoSkinGreen0.Checked = false;
                this.rdoSkinGreen1.Checked = false;
            }
            else
            {
                this.rdoSkinBlue.Checked = true;
                this.rdoSkinYellow.Checked = false;
                this.rdoSkinGreen0.Checked = false;
                this.rdoSkinGreen1.Checked = false;
            }
            #endregion
            //控制商品排序下面标签的显示
            if (ItemOrder.SelectedIndex == 4)
            {
                label_SaleQtyQuery.Visible = true;
                cb_SaleQtyQuery.Visible = true;
            }
            else
            {
                label_SaleQtyQuery.Visible = false;
                cb_SaleQtyQuery.Visible = false;
            }
            //页面定位
            enterCon1.Focus();
        }

        //保存设置
        private void enterCon1_Click(object sender, EventArgs e)
        {
            try
            {
                // Runs the preview handler with a null sender, so every screen value is copied
                // into _SysSetting.RetailStyle without opening the preview window. It must come
                // first. If a range check inside it fails, the exception is rethrown, so SavetoXml
                // and the setting updates below are never reached and nothing is half saved.
                enterConPreview_Click(null, null);//更新哪一个变量的值就更新配置变量
                // The next line reads RetailStyle.xml from the startup folder, the file restore
                // deletes. SavetoXml must therefore run first so the upload sends the style just
                // built.
                _SysSetting.SavetoXml(_SysSetting.RetailStyle);//把设置配置变量的值保留到xml文档中
                // 样式随设置上传（下载设置时按 RetailStyle_XML 写回 RetailStyle.xml）
                BufferList.UpdateSessting("RetailStyle_XML", File.ReadAllText(Path.Combine(Application.StartupPath, "RetailStyle.xml")), false, "", "", "", true);

                BufferList.UpdateSessting("RetailRightShowJin", checkRetailRightShowJin.Checked ? "1" : "0", true);
                BufferList.UpdateSessting("RetailDisplayOrginPrice", checkDisplayOrginPrice.Checked ? "1" : "0", true);
                BufferList.UpdateSessting("ShowItemStockQty", ckShowItemStockQty.Checked ? "1" : "0", true);
                BufferList.UpdateSessting("SysNoMerge", SysMerge.Checked ? "0" : "1", true);
                BufferList.UpdateSessting("RetailMnemonicWeighingGoods", ckMnemonicWeighingGoods.Checked ? "1" : "0", true);
                // The combo index is the stored code. For example, choosing "2位数字" at index 2
                // saves "2".
                BufferList.UpdateSessting("System_QuantityType", ComboQuantity.SelectedIndex.ToString(), false, "数量识别模式 [0]无 [1]1位数字");
                // Black saves "1" and white saves "0", matching load, which checks black only for
                // "1".
                BufferList.UpdateSessting("Pos_Back", this.rdoBackBlack.Checked ? "1" : "0", true);
                string skin = "0";
                // Maps the skin radios to the stored codes blue 0, yellow 1, green0 2, green1 3,
                // the same mapping load reads back. Load treats any unknown code as blue.
                if (this.rdoSkinBlue.Checked)
                {
                    skin = "0";
                }
                else if (this.rdoSkinYellow.Checked)
                {
                    skin = "1";
                }
                else if (this.rdoSkinGreen0.Checked)
                {
                    skin = "2";
                }
                else
                {
                    // The else branch covers green1, and it also covers the case where no skin
                    // radio is checked, which then saves "3".
                    skin = "3";
                }
                BufferList.UpdateSessting("Pos_Skin", skin, true, "", "", "", false);

                // Reloads the same four display lists that the item/class range dialog reloads
                // after it closes.
                BufferList.LoadCanShowCls();
                BufferList.LoadCanRetailCls();
                BufferList.LoadPosSettingDisplayItem();
                // Set last, so the flag is raised only when every write above has succeeded.
                _SysSetting.RetailStyle.IsUpdateStyle = true;

                MessageHelper.ShowInfo("收银设置保存成功");
                MessageHelper.Clear();
                // Sets the save button back to IsActive 1, the value the designer gives it.
                enterCon1.IsActive = 1;
            }
            catch (ExceptionInfo ex)
            {
                // Only ExceptionInfo is caught. That is the type the range getters throw and
                // preview rethrows, and its Info text is shown to the user.
                MessageHelper.ShowInfo(ex.Info);
            }
        }

        //更新显示配置实时预览
        private void enterConPreview_Click(object sender, EventArgs e)
        {
            try
            {
                _SysSetting.RetailStyle.ItemShowType = SelectIndex;
                //列表排序处理
                if (_SysSetting.RetailStyle.ItemsOrder != ItemOrder.SelectedIndex)
                {
                    _SysSetting.RetailStyle.ItemsOrder = ItemOrder.SelectedIndex;
                    CacheInfo.ItemListStor(ItemOrder.SelectedIndex);
                }
                if (_SysSetting.RetailStyle.SaleQtyQueryType != cb_SaleQtyQuery.SelectedIndex)
                {
                    _SysSetting.RetailStyle.SaleQtyQueryType = cb_SaleQtyQuery.SelectedIndex;
                }
                // Each getter may throw ExceptionInfo. The first failure stops the copy and leaves
                // RetailStyle holding the fields already assigned above it, such as ItemsOrder and
                // ItemShowType.
                _SysSetting.RetailStyle.RetailLeftWeight = RetailLeftWeight;
                _SysSetting.RetailStyle.BrandCount_X = BrandCount_X;
                _SysSetting.RetailStyle.BrandCount_Y = BrandCount_Y;
                // ToHtml writes a name for known colours and "#RRGGBB" for others. For example, a
                // swatch set to Color.FromArgb(31, 34, 41) is stored as "#1F2229".
                _SysSetting.RetailStyle.BrandBGColor = ColorTranslator.ToHtml(BrandColor.BackColor);
                _SysSetting.RetailStyle.BrandFontColor = ColorTranslator.ToHtml(BrandLabColor.ForeColor);
                _SysSetting.RetailStyle.MaxClsCount_X = MaxClsCount_X;
                _SysSetting.RetailStyle.MaxClsCount_Y = MaxClsCount_Y;
                _SysSetting.RetailStyle.MaxClsBGColor = ColorTranslator.ToHtml(MaxClsColor.BackColor);
                _SysSetting.RetailStyle.MaxClsFontColor = ColorTranslator.ToHtml(MaxClsLabColor.ForeColor);
                _SysSetting.RetailStyle.MinClsCount_X = MinClsCount_X;
                _SysSetting.RetailStyle.MinClsCount_Y = MinClsCount_Y;
                _SysSetting.RetailStyle.MinClsBGColor = ColorTranslator.ToHtml(MinClsColor.BackColor);
                _SysSetting.RetailStyle.MinClsFontColor = ColorTranslator.ToHtml(MinClsLabColor.ForeColor);
                _SysSetting.RetailStyle.ItemCount_X = ItemCount_X;
                _SysSetting.RetailStyle.ItemCount_Y = ItemCount_Y;
                _SysSetting.RetailStyle.ItemBGColor = ColorTranslator.ToHtml(ItemColor.BackColor);
                _SysSetting.RetailStyle.ItemFontColor = ColorTranslator.ToHtml(ItemLabColor.ForeColor);

                // Turns the selected key back into a float, the reverse of the load step.
                _SysSetting.RetailStyle.BrandSize = txtBrandSize.SelectedValue == null ? _SysSetting.RetailStyle.BrandSize : Convert.ToSingle(txtBrandSize.SelectedValue.ToString());
                _SysSetting.RetailStyle.MaxClsSize = txtMaxClsSize.SelectedValue == null ? _SysSetting.RetailStyle.MaxClsSize : Convert.ToSingle(txtMaxClsSize.SelectedValue.ToString());
                _SysSetting.RetailStyle.MinClsSize = txtMinClsSize.SelectedValue == null ? _SysSetting.RetailStyle.MinClsSize : Convert.ToSingle(txtMinClsSize.SelectedValue.ToString());
                _SysSetting.RetailStyle.ItemSize = txtItemSize.SelectedValue == null ? _SysSetting.RetailStyle.ItemSize : Convert.ToSingle(txtItemSize.SelectedValue.ToString());
                _SysSetting.RetailStyle.LeftItemSize = txtLeftRetailSize.SelectedValue == null ? _SysSetting.RetailStyle.LeftItemSize : Convert.ToSingle(txtLeftRetailSize.SelectedValue.ToString());

                _SysSetting.RetailStyle.BrandFontBold = chkBrandFontBold.Checked ? "1" : "0";
                _SysSetting.RetailStyle.MaxClsFontBold = chkBigClsFontBold.Checked ? "1" : "0";
                _SysSetting.RetailStyle.MinClsFontBold = chkSmallClsFontBold.Checked ? "1" : "0";
                _SysSetting.RetailStyle.ItemFontBold = chkItemFontBold.Checked ? "1" : "0";
                _SysSetting.RetailStyle.LeftItemFontBold = chkLeftItemFontBold.Checked ? "1" : "0";

                FontConverter convert = new FontConverter();
                // Stores each font as an invariant string built from the chosen size and bold
                // flag. It uses the same family and charset as the fonts on this form.
                _SysSetting.RetailStyle.BrandLabFont = convert.ConvertToInvariantString(new Font("微软雅黑", _SysSetting.RetailStyle.BrandSize, _SysSetting.RetailStyle.BrandFontBold == "1" ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point, ((byte)(134))));
                _SysSetting.RetailStyle.MaxClsLabFont = convert.ConvertToInvariantString(new Font("微软雅黑", _SysSetting.RetailStyle.MaxClsSize, _SysSetting.RetailStyle.MaxClsFontBold == "1" ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point, (byte)134));
                _SysSetting.RetailStyle.MinClsLabFont = convert.ConvertToInvariantString(new Font("微软雅黑", _SysSetting.RetailStyle.MinClsSize, _SysSetting.RetailStyle.MinClsFontBold == "1" ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point, (byte)134));
                _SysSetting.RetailStyle.ItemLabFont = convert.ConvertToInvariantString(new Font("微软雅黑", _SysSetting.RetailStyle.ItemSize, _SysSetting.RetailStyle.ItemFontBold == "1" ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point, (byte)134));
                _SysSetting.RetailStyle.LeftItemLabFont = convert.ConvertToInvariantString(new Font("微软雅黑", _SysSetting.RetailStyle.LeftItemSize, _SysSetting.RetailStyle.LeftItemFontBold == "1" ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point, (byte)134));

                //得到功能列表
                List<Control> lstControl = tableLayoutPanelFuns.Controls.Cast<Control>().Where(a => a.Name.Contains("hotKeyButton")).ToList();
                List<string> lst = new List<string>();
                for (int i = 0; i < lstControl.Count(); i++)
                {
                    HotKeyButton h = lstControl[i] as HotKeyButton;
                    lst.Add(h.labId + "," + h.labStr);
                }
                // The old list is replaced, not merged, so FunList holds one entry per button
                // found.
                _SysSetting.RetailStyle.FunList = lst;
                // Only a real sender opens the preview window. Save passes null because it wants
                // the values written, not shown.
                if (sender != null)
                {
                    // Opened modally, so this handler returns only after the preview window
                    // closes.
                    RetailPagePreviewNew rp = new RetailPagePreviewNew();
                    rp.ShowDialog();
                }
            }
            catch (ExceptionInfo ex)
            {
                if (sender != null)
                {
                    MessageHelper.ShowInfo(ex.Info);
                }
                else
                {
                    // A null sender means the call came from save. The exception goes back to
                    // save's catch so that save stops before writing anything. When F2 or the
                    // button calls this, the message is shown here instead.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 处理由 键盘触发的事件 在此BaseForm窗体中点击回车等 删除标签等 功能
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;//键按下的消息
            const int WM_SYSKEYDOWN = 0x104;//系统键按下的消息

            // Only key-down messages act, so one key press runs one action. The key is still
            // passed on to the base handler.
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                // Keys are matched exactly, so a combination such as Ctrl+Enter matches no case.
                switch (keyData)
                {
                    case Keys.Escape://ESC键
                        // enterClose_Click ignores its arguments, so passing null changes nothing.
                        this.enterClose_Click(null, null);//关闭当前
                        break;
                    case Keys.Return://回车键
                        // Enter saves no matter which control has focus.
                        this.enterCon1_Click(null, null);//执行保存
                        break;
                    case Keys.F1:
                        // Restore still asks for confirmation before it deletes the style file.
                        this.enterConRestore_Click(null, null);//恢复默认
                        break;
                    case Keys.F2:
                        // Passing the button as sender makes preview open its window and show
                        // errors itself.
                        this.enterConPreview_Click(this.enterConPreview, null);//更新实时预览
                        break;
                    case Keys.F3:
                        this.btnItemOrClsDisSetting_Click(this.btnItemOrClsDisSetting, null);//商品或者类别赋值
                        break;
                }
            }
            // The base result is returned even after a case has run, so the key is not marked
            // handled here.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #region //值域
        /// <summary>
        /// 右侧区域宽度值
        /// </summary>
        private int RetailLeftWeight
        {
            // Accepts 300 to 900 inclusive. Empty or non-numeric text becomes 0 and fails the
            // check.
            get
            {
                int len = BaseUtil.VarToInt(txtRetailLeftWeight.Text, 0);
                if (len < 300 || len > 900)
                {
                    // The message reaches the user through the catch in preview, or in save when
                    // preview rethrows it.
                    throw new ExceptionInfo("销售区域宽度必须大于300并且小于900");
                }
                return len;
            }
        }

        /// <summary>
        /// 小类商品组之间横向个数
        /// </summary>
        private int BrandCount_X
        {
            get
            {
                // keyPress limits typing to digits and MaxLength limits it to two characters, so
                // typed counts run 0–99. The check still applies to pasted text.
                int len = BaseUtil.VarToInt(txtBrandCount_X.Text);
                if (len < 0)
                {
                    throw new ExceptionInfo("小类横向个数必须大于-1");
                }
                return len;
            }
        }

        /// <summary>
        /// 小类商品组之间纵向个数
        /// </summary>
        private int BrandCount_Y
        {
            get
            {
                int len = BaseUtil.VarToInt(txtBrandCount_Y.Text);
                if (len < -1)
                {
                    throw new ExceptionInfo("小类纵向个数必须大于-1");
                }
                return len;
            }
        }

        /// <summary>
        /// 大类横向
        /// </summary>
        private int MaxClsCount_X
        {
            get
            {
                int len = BaseUtil.VarToInt(txtMaxClsCount_X.Text);
                if (len < 0)
                {
                    throw new ExceptionInfo("小类横向个数必须大于-1");
                }
                return len;
            }
        }
        /// <summary>
        /// 大类纵向
        /// </summary>
        private int MaxClsCount_Y
        {
            get
            {
                int len = BaseUtil.VarToInt(txtMaxClsCount_Y.Text);
                if (len < -1)
                {
                    throw new ExceptionInfo("小类纵向个数必须大于-1");
                }
                return len;
            }
        }

        /// <summary>
        /// 小类横向
        /// </summary>
        private int MinClsCount_X
        {
            get
            {
                int len = BaseUtil.VarToInt(txtMinClsCount_X.Text);
                if (len < 0)
                {
                    throw new ExceptionInfo("小类横向个数必须大于-1");
                }
                return len;
            }
        }

        /// <summary>
        /// 小类纵向
        /// </summary>
        private int MinClsCount_Y
        {
            get
            {
                int len = BaseUtil.VarToInt(txtMinClsCount_Y.Text);
                if (len < -1)
                {
                    throw new ExceptionInfo("小类纵向个数必须大于-1");
                }
                return len;
            }
        }

        /// <summary>
        /// 商品横向
        /// </summary>
        private int ItemCount_X
        {
            get
            {
                int len = BaseUtil.VarToInt(txtItemCount_X.Text);
                // Item columns must be 3 to 19 inclusive.
                if (len < 3 || len > 19)
                {
                    throw new ExceptionInfo("商品横向个数必须大于等于3并且小于20");
                }
                return len;
            }
        }

        /// <summary>
        /// 商品纵向
        /// </summary>
        private int ItemCount_Y
        {
            get
            {
                int len = BaseUtil.VarToInt(txtItemCount_Y.Text);
                // Item rows must be at least 3. The two-character box caps typed values at 99.
                if (len <= 2)
                {
                    throw new ExceptionInfo("商品纵向个数必须大于2");
                }
                return len;
            }
        }
        #endregion

        /// <summary>
        /// 仅允许输入大于0的w整数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void keyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through only backspace and digits. Char.IsDigit accepts any Unicode decimal
            // digit, not just 0–9.
            if (e.KeyChar != '\b' && !Char.IsDigit(e.KeyChar))
            {
                // Setting Handled drops the character before the box receives it.
                e.Handled = true;
            }
        }

        private void RetailSetInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Preview, ClearColor and restore write straight into _SysSetting.RetailStyle. This
            // reload runs on every close, whether or not the changes were saved.
            _SysSetting.loadStyle();
        }
        /// <summary>
        /// 恢复默认设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void enterConRestore_Click(object sender, EventArgs e)
        {
            if (MessageHelper.ShowYesNo("确定恢复默认设置吗?") == DialogResult.Yes)
            {
                // On confirm, the saved style file beside the executable is deleted at once,
                // before any save, and then the style is reloaded. Only the style is reset.
                // BufferList settings such as Pos_Back and Pos_Skin are read back unchanged.
                string path = Path.Combine(Application.StartupPath, "RetailStyle.xml");
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                _SysSetting.loadStyle();
                // Rerunning load rebinds the font lists and repaints every control from the
                // reloaded style.
                RetailSetInfo_Load(null, null);
            }
        }

        /// <summary>
        /// This is wired to Click, not CheckedChanged, so setting Checked in load does not run it.
        /// That is why load sets IsShowQty itself.
        /// </summary>
        private void ckShowItemStockQty_CheckedChanged(object sender, EventArgs e)
        {
            ShowQtyLab = ckShowItemStockQty.Checked;
            labItemSelect.IsShowQty = ShowQtyLab;
        }

        /// <summary>
        /// F3 calls this with the button as sender, and the sender is not used.
        /// </summary>
        private void btnItemOrClsDisSetting_Click(object sender, EventArgs e)
        {
            MainMenu.SystemSetting.FrmItemOrClsDisplay itemOrCls = new MainMenu.SystemSetting.FrmItemOrClsDisplay("0");
            itemOrCls.ShowDialog();
            // The lists are reloaded however the dialog was closed.
            BufferList.LoadCanShowCls();
            BufferList.LoadCanRetailCls();
            BufferList.LoadPosSettingDisplayItem();
        }

        private void btnPicDownLoad_Click(object sender, EventArgs e)
        {
            // Opened modally, and nothing on this form is updated after it closes.
            FrmPicDownLoad picDown = new FrmPicDownLoad();
            picDown.ShowDialog();
        }

        /// <summary>
        /// 点背景色选择框 - 白色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panWhite_Click(object sender, EventArgs e)
        {
            if (!this.rdoBackWhite.Checked)
            {
                // This ClearColor still sees the old radio state. Setting Checked on the next line
                // raises CheckedChanged, which runs ClearColor again with the new state, and that
                // later pass sets the final colours.
                this.ClearColor();
                this.rdoBackWhite.Checked = true;
            }
        }

        /// <summary>
        /// 点背景色选择框 - 黑色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panBlack_Click(object sender, EventArgs e)
        {
            // Follows the same two-pass order as panWhite_Click, ending with the black colours.
            if (!this.rdoBackBlack.Checked)
            {
                this.ClearColor();
                this.rdoBackBlack.Checked = true;
            }
        }

        /// <summary>
        /// 点皮肤颜色选择框 - 蓝色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panBlue_Click(object sender, EventArgs e)
        {
            // The skin radios have no CheckedChanged handler and all sit in panel1. Checking one
            // unchecks the others, and nothing else changes until save.
            this.rdoSkinBlue.Checked = true;
        }

        /// <summary>
        /// 点皮肤颜色选择框 - 橙色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panYellow_Click(object sender, EventArgs e)
        {
            this.rdoSkinYellow.Checked = true;
        }

        /// <summary>
        /// 点皮肤颜色选择框 - 绿色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panGreen0_Click(object sender, EventArgs e)
        {
            this.rdoSkinGreen0.Checked = true;
        }

        /// <summary>
        /// 点皮肤颜色选择框 - 湖绿
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panGreen1_Click(object sender, EventArgs e)
        {
            this.rdoSkinGreen1.Checked = true;
        }

        /// <summary>
        /// 监听事件里面有修改内容的时候进行相关操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItemOrder_SelectedIndexChanged(object sender, EventArgs e)
        {
            //控制商品排序下面标签的显示
            if (ItemOrder.SelectedIndex == 4)
            {
                label_SaleQtyQuery.Visible = true;
                cb_SaleQtyQuery.Visible = true;
            }
            else
            {
                label_SaleQtyQuery.Visible = false;
                cb_SaleQtyQuery.Visible = false;
            }
        }

        /// <summary>
        /// 重置颜色button点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClearColor_Click(object sender, EventArgs e)
        {
            // Declining returns before anything is cleared.
            if (MessageHelper.ShowYesNo("重置后，将清空自定义颜色，使用黑白背景颜色") != DialogResult.Yes) { return; }
            this.ClearColor();
        }

        private void ClearColor()
        {
            // Clearing only empties the eight colour strings in RetailStyle. Preview and save read
            // the swatches back, so once saved the stored strings hold the default colours set
            // below, not empty text.
            _SysSetting.RetailStyle.MaxClsBGColor = "";
            _SysSetting.RetailStyle.MaxClsFontColor = "";
            _SysSetting.RetailStyle.MinClsBGColor = "";
            _SysSetting.RetailStyle.MinClsFontColor = "";
            _SysSetting.RetailStyle.BrandBGColor = "";
            _SysSetting.RetailStyle.BrandFontColor = "";
            _SysSetting.RetailStyle.ItemBGColor = "";
            _SysSetting.RetailStyle.ItemFontColor = "";

            // Swatches follow the white/black choice. White always gives a white back and black
            // text. Black gives a dark back and white text, but only when IsEnableBackGround is
            // true.
            BrandColor.BackColor = ColorTranslator.FromHtml(SetBackColor(this.rdoBackWhite.Checked));
            BrandLabColor.ForeColor = ColorTranslator.FromHtml(SetForeColor(this.rdoBackWhite.Checked));

            MaxClsColor.BackColor = ColorTranslator.FromHtml(SetBackColor(this.rdoBackWhite.Checked));
            MaxClsLabColor.ForeColor = ColorTranslator.FromHtml(SetForeColor(this.rdoBackWhite.Checked));

            MinClsColor.BackColor = ColorTranslator.FromHtml(SetBackColor(this.rdoBackWhite.Checked));
            MinClsLabColor.ForeColor = ColorTranslator.FromHtml(SetForeColor(this.rdoBackWhite.Checked));

            ItemColor.BackColor = ColorTranslator.FromHtml(SetBackColor(this.rdoBackWhite.Checked));
            ItemLabColor.ForeColor = ColorTranslator.FromHtml(SetForeColor(this.rdoBackWhite.Checked));
        }

        /// <summary>
        /// 根据是否是白色显示设置背景，白色背景不需要控件透明，因此可设置背景色为白色
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        private string SetBackColor(bool flag)
        {
            // Example: black chosen with IsEnableBackGround true gives "#1F2229", and every other
            // case gives "#FFFFFF". SetForeColor likewise yields "#FFFFFF" or "#000000".
            if (!flag && _SysSetting.IsEnableBackGround)
            {
                return ColorTranslator.ToHtml(Color.FromArgb(31, 34, 41));
            }
            else
            {
                return ColorTranslator.ToHtml(Color.FromArgb(255, 255, 255));
            }
        }
        
        /// <summary>
        /// 根据是否是白色显示设置前景，白色背景需要设置前景为黑色
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        private string SetForeColor(bool flag)
        {
            if (!flag && _SysSetting.IsEnableBackGround)
            {
                return ColorTranslator.ToHtml(Color.FromArgb(255, 255, 255));
            }
            else
            {
                return ColorTranslator.ToHtml(Color.FromArgb(0, 0, 0));
            }
        }

        /// <summary>
        /// A switch between white and black unchecks one radio and checks the other. Both events
        /// run ClearColor, each reading the radio state at that moment.
        /// </summary>
        private void rdoBackBlack_CheckedChanged(object sender, EventArgs e)
        {
            this.ClearColor();
        }

        private void rdoBackWhite_CheckedChanged(object sender, EventArgs e)
        {
            this.ClearColor();
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so disposing it releases the tooltip along with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewRetailSetInfo));
            this.ckShowItemStockQty = new System.Windows.Forms.CheckBox();
            this.SysMerge = new System.Windows.Forms.CheckBox();
            this.ComboQuantity = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ItemOrder = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.checkDisplayOrginPrice = new System.Windows.Forms.CheckBox();
            this.checkRetailRightShowJin = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnPicDownLoad = new BravoVo.UserControls.UButton();
            this.enterCon2 = new BravoVo.UserControls.UButton();
            this.labItemSelect = new BravoVo.UserControls.Btn.labItemSelect();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelFuns = new System.Windows.Forms.TableLayoutPanel();
            this.hotKeyButton6 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton3 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton1 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.hotKeyButton2 = new BravoVo.UserControls.Btn.HotKeyButton();
            this.ckMnemonicWeighingGoods = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtLeftRetailSize = new System.Windows.Forms.ComboBox();
            this.chkLeftItemFontBold = new System.Windows.Forms.CheckBox();
            this.panBack = new System.Windows.Forms.Panel();
            this.rdoBackBlack = new System.Windows.Forms.RadioButton();
            this.rdoBackWhite = new System.Windows.Forms.RadioButton();
            this.panWhite = new System.Windows.Forms.Panel();
            this.panBlack = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panGreen0 = new System.Windows.Forms.Panel();
            this.panYellow = new System.Windows.Forms.Panel();
            this.panGreen1 = new System.Windows.Forms.Panel();
            this.panBlue = new System.Windows.Forms.Panel();
            this.rdoSkinGreen1 = new System.Windows.Forms.RadioButton();
            this.rdoSkinYellow = new System.Windows.Forms.RadioButton();
            this.rdoSkinGreen0 = new System.Windows.Forms.RadioButton();
            this.rdoSkinBlue = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cb_SaleQtyQuery = new System.Windows.Forms.ComboBox();
            this.label_SaleQtyQuery = new System.Windows.Forms.Label();
            this.chkItemFontBold = new System.Windows.Forms.CheckBox();
            this.chkSmallClsFontBold = new System.Windows.Forms.CheckBox();
            this.chkBigClsFontBold = new System.Windows.Forms.CheckBox();
            this.chkBrandFontBold = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.panel12 = new System.Windows.Forms.Panel();
            this.txtMinClsSize = new System.Windows.Forms.ComboBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.txtMaxClsSize = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.txtBrandCount_Y = new System.Windows.Forms.TextBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.txtBrandCount_X = new System.Windows.Forms.TextBox();
            this.BrandColor = new System.Windows.Forms.Panel();
            this.BrandLabColor = new System.Windows.Forms.Label();
            this.panel17 = new System.Windows.Forms.Panel();
            this.txtItemCount_Y = new System.Windows.Forms.TextBox();
            this.panel16 = new System.Windows.Forms.Panel();
            this.txtItemCount_X = new System.Windows.Forms.TextBox();
            this.panel14 = new System.Windows.Forms.Panel();
            this.txtMinClsCount_Y = new System.Windows.Forms.TextBox();
            this.panel13 = new System.Windows.Forms.Panel();
            this.txtMinClsCount_X = new System.Windows.Forms.TextBox();
            this.panel11 = new System.Windows.Forms.Panel();
            this.txtMaxClsCount_Y = new System.Windows.Forms.TextBox();
            this.panel10 = new System.Windows.Forms.Panel();
            this.txtMaxClsCount_X = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.ItemColor = new System.Windows.Forms.Panel();
            this.ItemLabColor = new System.Windows.Forms.Label();
            this.MinClsColor = new System.Windows.Forms.Panel();
            this.MinClsLabColor = new System.Windows.Forms.Label();
            this.MaxClsColor = new System.Windows.Forms.Panel();
            this.MaxClsLabColor = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.txtBrandSize = new System.Windows.Forms.ComboBox();
            this.panel15 = new System.Windows.Forms.Panel();
            this.txtItemSize = new System.Windows.Forms.ComboBox();
            this.tablePanColor = new System.Windows.Forms.TableLayoutPanel();
            this.MinClsLabColorSet = new System.Windows.Forms.Panel();
            this.MaxClsLabColorSet = new System.Windows.Forms.Panel();
            this.BrandLabColorSet = new System.Windows.Forms.Panel();
            this.ItemColorSet = new System.Windows.Forms.Panel();
            this.MinClsColorSet = new System.Windows.Forms.Panel();
            this.MaxClsColorSet = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.BrandColorSet = new System.Windows.Forms.Panel();
            this.ItemLabColorSet = new System.Windows.Forms.Panel();
            this.txtRetailLeftWeight = new BravoVo.UserControls.TextBox.TextBoxFall();
            this.enterConRestore = new BravoVo.UserControls.UButton();
            this.enterConPreview = new BravoVo.UserControls.UButton();
            this.enterCon1 = new BravoVo.UserControls.UButton();
            this.enterClose = new BravoVo.UserControls.UButton();
            this.btnItemOrClsDisSetting = new BravoVo.UserControls.UButton();
            this.buttonClearColor = new BravoVo.UserControls.UButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanelFuns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panBack.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.BrandColor.SuspendLayout();
            this.panel17.SuspendLayout();
            this.panel16.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel10.SuspendLayout();
            this.ItemColor.SuspendLayout();
            this.MinClsColor.SuspendLayout();
            this.MaxClsColor.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel15.SuspendLayout();
            this.tablePanColor.SuspendLayout();
            this.SuspendLayout();
            // 
            // ckShowItemStockQty
            // 
            this.ckShowItemStockQty.AutoSize = true;
            this.ckShowItemStockQty.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.ckShowItemStockQty.Location = new System.Drawing.Point(409, 80);
            this.ckShowItemStockQty.Margin = new System.Windows.Forms.Padding(0);
            this.ckShowItemStockQty.Name = "ckShowItemStockQty";
            this.ckShowItemStockQty.Size = new System.Drawing.Size(106, 23);
            this.ckShowItemStockQty.TabIndex = 7;
            this.ckShowItemStockQty.Text = "显示实时库存";
            this.ckShowItemStockQty.UseVisualStyleBackColor = true;
            this.ckShowItemStockQty.Click += new System.EventHandler(this.ckShowItemStockQty_CheckedChanged);
            // 
            // SysMerge
            // 
            this.SysMerge.AutoSize = true;
            this.SysMerge.Checked = true;
            this.SysMerge.CheckState = System.Windows.Forms.CheckState.Checked;
            this.SysMerge.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.SysMerge.Location = new System.Drawing.Point(293, 79);
            this.SysMerge.Name = "SysMerge";
            this.SysMerge.Size = new System.Drawing.Size(106, 23);
            this.SysMerge.TabIndex = 3;
            this.SysMerge.Text = "合并相同商品";
            this.SysMerge.UseVisualStyleBackColor = true;
            // 
            // ComboQuantity
            // 
            this.ComboQuantity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboQuantity.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.ComboQuantity.FormattingEnabled = true;
            this.ComboQuantity.Items.AddRange(new object[] {
            "无",
            "1位数字",
            "2位数字",
            "3位数字"});
            this.ComboQuantity.Location = new System.Drawing.Point(103, 79);
            this.ComboQuantity.Margin = new System.Windows.Forms.Padding(0);
            this.ComboQuantity.Name = "ComboQuantity";
            this.ComboQuantity.Size = new System.Drawing.Size(111, 25);
            this.ComboQuantity.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label4.Location = new System.Drawing.Point(9, 80);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 19);
            this.label4.TabIndex = 5;
            this.label4.Text = "数量识别模式";
            // 
            // ItemOrder
            // 
            this.ItemOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ItemOrder.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.ItemOrder.FormattingEnabled = true;
            this.ItemOrder.Items.AddRange(new object[] {
            "编码",
            "价格【从低到高】",
            "价格【从高到低】",
            "助记码",
            "销量"});
            this.ItemOrder.Location = new System.Drawing.Point(102, 44);
            this.ItemOrder.Margin = new System.Windows.Forms.Padding(0);
            this.ItemOrder.Name = "ItemOrder";
            this.ItemOrder.Size = new System.Drawing.Size(110, 25);
            this.ItemOrder.TabIndex = 2;
            this.ItemOrder.SelectedIndexChanged += new System.EventHandler(this.ItemOrder_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label10.Location = new System.Drawing.Point(32, 45);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(61, 19);
            this.label10.TabIndex = 1;
            this.label10.Text = "商品排序";
            // 
            // checkDisplayOrginPrice
            // 
            this.checkDisplayOrginPrice.AutoSize = true;
            this.checkDisplayOrginPrice.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.checkDisplayOrginPrice.Location = new System.Drawing.Point(454, 12);
            this.checkDisplayOrginPrice.Name = "checkDisplayOrginPrice";
            this.checkDisplayOrginPrice.Size = new System.Drawing.Size(119, 23);
            this.checkDisplayOrginPrice.TabIndex = 6;
            this.checkDisplayOrginPrice.Text = "收银区显示原价";
            this.checkDisplayOrginPrice.UseVisualStyleBackColor = true;
            // 
            // checkRetailRightShowJin
            // 
            this.checkRetailRightShowJin.AutoSize = true;
            this.checkRetailRightShowJin.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.checkRetailRightShowJin.Location = new System.Drawing.Point(526, 80);
            this.checkRetailRightShowJin.Name = "checkRetailRightShowJin";
            this.checkRetailRightShowJin.Size = new System.Drawing.Size(80, 23);
            this.checkRetailRightShowJin.TabIndex = 8;
            this.checkRetailRightShowJin.Text = "显示市斤";
            this.checkRetailRightShowJin.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label3.Location = new System.Drawing.Point(212, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(22, 17);
            this.label3.TabIndex = 2;
            this.label3.Text = "px";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label1.Location = new System.Drawing.Point(19, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "收银区宽度";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnPicDownLoad);
            this.groupBox1.Controls.Add(this.enterCon2);
            this.groupBox1.Controls.Add(this.labItemSelect);
            this.groupBox1.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.groupBox1.Location = new System.Drawing.Point(20, 107);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(0);
            this.groupBox1.Size = new System.Drawing.Size(230, 104);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "商品按钮显示设置";
            // 
            // btnPicDownLoad
            // 
            this.btnPicDownLoad.BackColor = System.Drawing.Color.White;
            this.btnPicDownLoad.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPicDownLoad.BackgroundImage")));
            this.btnPicDownLoad.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPicDownLoad.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnPicDownLoad.defaultBackImage")));
            this.btnPicDownLoad.IsActive = 2;
            this.btnPicDownLoad.labColor = System.Drawing.Color.Black;
            this.btnPicDownLoad.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular);
            this.btnPicDownLoad.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPicDownLoad.labStrText = "图片下载";
            this.btnPicDownLoad.Location = new System.Drawing.Point(147, 22);
            this.btnPicDownLoad.Name = "btnPicDownLoad";
            this.btnPicDownLoad.Size = new System.Drawing.Size(75, 32);
            this.btnPicDownLoad.TabIndex = 1;
            this.btnPicDownLoad.Click += new System.EventHandler(this.btnPicDownLoad_Click);
            // 
            // enterCon2
            // 
            this.enterCon2.BackColor = System.Drawing.Color.White;
            this.enterCon2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("enterCon2.BackgroundImage")));
            this.enterCon2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon2.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("enterCon2.defaultBackImage")));
            this.enterCon2.IsActive = 2;
            this.enterCon2.labColor = System.Drawing.Color.Black;
            this.enterCon2.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular);
            this.enterCon2.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon2.labStrText = "编辑";
            this.enterCon2.Location = new System.Drawing.Point(147, 64);
            this.enterCon2.Name = "enterCon2";
            this.enterCon2.Size = new System.Drawing.Size(75, 32);
            this.enterCon2.TabIndex = 2;
            this.enterCon2.Click += new System.EventHandler(this.butSelectItemType_Click);
            // 
            // labItemSelect
            // 
            this.labItemSelect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.labItemSelect.ControlIndex = 0;
            this.labItemSelect.IsGrade = false;
            this.labItemSelect.IsNew = false;
            this.labItemSelect.IsShowPic = true;
            this.labItemSelect.LabForeColor = System.Drawing.SystemColors.ControlText;
            this.labItemSelect.Location = new System.Drawing.Point(8, 24);
            this.labItemSelect.Margin = new System.Windows.Forms.Padding(0);
            this.labItemSelect.Name = "labItemSelect";
            this.labItemSelect.Size = new System.Drawing.Size(129, 74);
            this.labItemSelect.str1 = "0101010111";
            this.labItemSelect.str2 = "商品名称";
            this.labItemSelect.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tableLayoutPanelFuns);
            this.groupBox2.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.groupBox2.Location = new System.Drawing.Point(256, 107);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(354, 104);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "常用功能设置";
            // 
            // tableLayoutPanelFuns
            // 
            this.tableLayoutPanelFuns.ColumnCount = 4;
            this.tableLayoutPanelFuns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelFuns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelFuns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelFuns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelFuns.Controls.Add(this.hotKeyButton6, 0, 0);
            this.tableLayoutPanelFuns.Controls.Add(this.hotKeyButton3, 1, 0);
            this.tableLayoutPanelFuns.Controls.Add(this.hotKeyButton1, 2, 0);
            this.tableLayoutPanelFuns.Controls.Add(this.hotKeyButton2, 3, 0);
            this.tableLayoutPanelFuns.Location = new System.Drawing.Point(2, 19);
            this.tableLayoutPanelFuns.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelFuns.Name = "tableLayoutPanelFuns";
            this.tableLayoutPanelFuns.Padding = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanelFuns.RowCount = 1;
            this.tableLayoutPanelFuns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelFuns.Size = new System.Drawing.Size(355, 79);
            this.tableLayoutPanelFuns.TabIndex = 0;
            // 
            // hotKeyButton6
            // 
            this.hotKeyButton6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotKeyButton6.HotKeyTextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hotKeyButton6.KeyTextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.hotKeyButton6.labHotKey = "点击修改";
            this.hotKeyButton6.labId = "115";
            this.hotKeyButton6.labStr = "会员管理";
            this.hotKeyButton6.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton6.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton6.labStrHotKeyColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(162)))), ((int)(((byte)(232)))));
            this.hotKeyButton6.labStrHotKeyFont = new System.Drawing.Font("微软雅黑", 8.75F);
            this.hotKeyButton6.Location = new System.Drawing.Point(4, 4);
            this.hotKeyButton6.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton6.Name = "hotKeyButton6";
            this.hotKeyButton6.Size = new System.Drawing.Size(83, 71);
            this.hotKeyButton6.TabIndex = 1;
            this.hotKeyButton6.Click += new System.EventHandler(this.FunClick);
            // 
            // hotKeyButton3
            // 
            this.hotKeyButton3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotKeyButton3.HotKeyTextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hotKeyButton3.KeyTextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.hotKeyButton3.labHotKey = "点击修改";
            this.hotKeyButton3.labId = "20001";
            this.hotKeyButton3.labStr = "订单";
            this.hotKeyButton3.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton3.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton3.labStrHotKeyColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(162)))), ((int)(((byte)(232)))));
            this.hotKeyButton3.labStrHotKeyFont = new System.Drawing.Font("微软雅黑", 8.75F);
            this.hotKeyButton3.Location = new System.Drawing.Point(91, 4);
            this.hotKeyButton3.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton3.Name = "hotKeyButton3";
            this.hotKeyButton3.Size = new System.Drawing.Size(83, 71);
            this.hotKeyButton3.TabIndex = 2;
            this.hotKeyButton3.Click += new System.EventHandler(this.FunClick);
            // 
            // hotKeyButton1
            // 
            this.hotKeyButton1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotKeyButton1.HotKeyTextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hotKeyButton1.KeyTextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.hotKeyButton1.labHotKey = "点击修改";
            this.hotKeyButton1.labId = "10004";
            this.hotKeyButton1.labStr = "挂单";
            this.hotKeyButton1.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton1.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton1.labStrHotKeyColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(162)))), ((int)(((byte)(232)))));
            this.hotKeyButton1.labStrHotKeyFont = new System.Drawing.Font("微软雅黑", 8.75F);
            this.hotKeyButton1.Location = new System.Drawing.Point(178, 4);
            this.hotKeyButton1.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton1.Name = "hotKeyButton1";
            this.hotKeyButton1.Size = new System.Drawing.Size(83, 71);
            this.hotKeyButton1.TabIndex = 3;
            this.hotKeyButton1.Click += new System.EventHandler(this.FunClick);
            // 
            // hotKeyButton2
            // 
            this.hotKeyButton2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(199)))), ((int)(((byte)(199)))));
            this.hotKeyButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hotKeyButton2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotKeyButton2.HotKeyTextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hotKeyButton2.KeyTextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.hotKeyButton2.labHotKey = "点击修改";
            this.hotKeyButton2.labId = "10007";
            this.hotKeyButton2.labStr = "营业员";
            this.hotKeyButton2.labStrColor = System.Drawing.SystemColors.ControlText;
            this.hotKeyButton2.labStrFont = new System.Drawing.Font("微软雅黑", 9.75F);
            this.hotKeyButton2.labStrHotKeyColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(162)))), ((int)(((byte)(232)))));
            this.hotKeyButton2.labStrHotKeyFont = new System.Drawing.Font("微软雅黑", 8.75F);
            this.hotKeyButton2.Location = new System.Drawing.Point(265, 4);
            this.hotKeyButton2.Margin = new System.Windows.Forms.Padding(2);
            this.hotKeyButton2.Name = "hotKeyButton2";
            this.hotKeyButton2.Size = new System.Drawing.Size(86, 71);
            this.hotKeyButton2.TabIndex = 4;
            this.hotKeyButton2.Click += new System.EventHandler(this.FunClick);
            // 
            // ckMnemonicWeighingGoods
            // 
            this.ckMnemonicWeighingGoods.AutoSize = true;
            this.ckMnemonicWeighingGoods.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.ckMnemonicWeighingGoods.Location = new System.Drawing.Point(454, 46);
            this.ckMnemonicWeighingGoods.Margin = new System.Windows.Forms.Padding(0);
            this.ckMnemonicWeighingGoods.Name = "ckMnemonicWeighingGoods";
            this.ckMnemonicWeighingGoods.Size = new System.Drawing.Size(158, 23);
            this.ckMnemonicWeighingGoods.TabIndex = 4;
            this.ckMnemonicWeighingGoods.Text = "助记码只检索生鲜商品";
            this.ckMnemonicWeighingGoods.UseVisualStyleBackColor = true;
            this.ckMnemonicWeighingGoods.Click += new System.EventHandler(this.ckShowItemStockQty_CheckedChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Image = global::BravoVo.Properties.Resources.question;
            this.pictureBox1.Location = new System.Drawing.Point(573, 11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(28, 24);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 21;
            this.pictureBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox1, "触摸屏模式请相应调整销售区宽度");
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label9.Location = new System.Drawing.Point(248, 13);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(61, 19);
            this.label9.TabIndex = 3;
            this.label9.Text = "文字大小";
            // 
            // txtLeftRetailSize
            // 
            this.txtLeftRetailSize.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.txtLeftRetailSize.FormattingEnabled = true;
            this.txtLeftRetailSize.Location = new System.Drawing.Point(313, 10);
            this.txtLeftRetailSize.Name = "txtLeftRetailSize";
            this.txtLeftRetailSize.Size = new System.Drawing.Size(73, 25);
            this.txtLeftRetailSize.TabIndex = 4;
            // 
            // chkLeftItemFontBold
            // 
            this.chkLeftItemFontBold.AutoSize = true;
            this.chkLeftItemFontBold.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.chkLeftItemFontBold.Location = new System.Drawing.Point(392, 12);
            this.chkLeftItemFontBold.Name = "chkLeftItemFontBold";
            this.chkLeftItemFontBold.Size = new System.Drawing.Size(54, 23);
            this.chkLeftItemFontBold.TabIndex = 5;
            this.chkLeftItemFontBold.Text = "加粗";
            this.chkLeftItemFontBold.UseVisualStyleBackColor = true;
            // 
            // panBack
            // 
            this.panBack.Controls.Add(this.rdoBackBlack);
            this.panBack.Controls.Add(this.rdoBackWhite);
            this.panBack.Controls.Add(this.panWhite);
            this.panBack.Controls.Add(this.panBlack);
            this.panBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBack.Location = new System.Drawing.Point(3, 17);
            this.panBack.Name = "panBack";
            this.panBack.Size = new System.Drawing.Size(216, 57);
            this.panBack.TabIndex = 17;
            // 
            // rdoBackBlack
            // 
            this.rdoBackBlack.AutoSize = true;
            this.rdoBackBlack.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.rdoBackBlack.Location = new System.Drawing.Point(118, 20);
            this.rdoBackBlack.Name = "rdoBackBlack";
            this.rdoBackBlack.Size = new System.Drawing.Size(14, 13);
            this.rdoBackBlack.TabIndex = 1;
            this.rdoBackBlack.UseVisualStyleBackColor = true;
            this.rdoBackBlack.CheckedChanged += new System.EventHandler(this.rdoBackBlack_CheckedChanged);
            // 
            // rdoBackWhite
            // 
            this.rdoBackWhite.AutoSize = true;
            this.rdoBackWhite.Checked = true;
            this.rdoBackWhite.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.rdoBackWhite.Location = new System.Drawing.Point(10, 20);
            this.rdoBackWhite.Name = "rdoBackWhite";
            this.rdoBackWhite.Size = new System.Drawing.Size(14, 13);
            this.rdoBackWhite.TabIndex = 0;
            this.rdoBackWhite.TabStop = true;
            this.rdoBackWhite.UseVisualStyleBackColor = true;
            this.rdoBackWhite.CheckedChanged += new System.EventHandler(this.rdoBackWhite_CheckedChanged);
            // 
            // panWhite
            // 
            this.panWhite.BackColor = System.Drawing.Color.White;
            this.panWhite.Location = new System.Drawing.Point(34, 5);
            this.panWhite.Name = "panWhite";
            this.panWhite.Size = new System.Drawing.Size(51, 42);
            this.panWhite.TabIndex = 2;
            this.panWhite.Click += new System.EventHandler(this.panWhite_Click);
            // 
            // panBlack
            // 
            this.panBlack.BackColor = System.Drawing.Color.Black;
            this.panBlack.Location = new System.Drawing.Point(143, 5);
            this.panBlack.Name = "panBlack";
            this.panBlack.Size = new System.Drawing.Size(48, 42);
            this.panBlack.TabIndex = 2;
            this.panBlack.Click += new System.EventHandler(this.panBlack_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.panGreen0);
            this.panel1.Controls.Add(this.panYellow);
            this.panel1.Controls.Add(this.panGreen1);
            this.panel1.Controls.Add(this.panBlue);
            this.panel1.Controls.Add(this.rdoSkinGreen1);
            this.panel1.Controls.Add(this.rdoSkinYellow);
            this.panel1.Controls.Add(this.rdoSkinGreen0);
            this.panel1.Controls.Add(this.rdoSkinBlue);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 17);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(348, 57);
            this.panel1.TabIndex = 17;
            // 
            // panGreen0
            // 
            this.panGreen0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(196)))), ((int)(((byte)(45)))));
            this.panGreen0.Location = new System.Drawing.Point(206, 5);
            this.panGreen0.Name = "panGreen0";
            this.panGreen0.Size = new System.Drawing.Size(54, 44);
            this.panGreen0.TabIndex = 2;
            this.panGreen0.Click += new System.EventHandler(this.panGreen0_Click);
            // 
            // panYellow
            // 
            this.panYellow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.panYellow.Location = new System.Drawing.Point(118, 5);
            this.panYellow.Name = "panYellow";
            this.panYellow.Size = new System.Drawing.Size(55, 44);
            this.panYellow.TabIndex = 2;
            this.panYellow.Click += new System.EventHandler(this.panYellow_Click);
            // 
            // panGreen1
            // 
            this.panGreen1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(208)))), ((int)(((byte)(157)))));
            this.panGreen1.Location = new System.Drawing.Point(294, 5);
            this.panGreen1.Name = "panGreen1";
            this.panGreen1.Size = new System.Drawing.Size(50, 44);
            this.panGreen1.TabIndex = 2;
            this.panGreen1.Click += new System.EventHandler(this.panGreen1_Click);
            // 
            // panBlue
            // 
            this.panBlue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(147)))), ((int)(((byte)(255)))));
            this.panBlue.Location = new System.Drawing.Point(30, 5);
            this.panBlue.Name = "panBlue";
            this.panBlue.Size = new System.Drawing.Size(56, 44);
            this.panBlue.TabIndex = 2;
            this.panBlue.Click += new System.EventHandler(this.panBlue_Click);
            // 
            // rdoSkinGreen1
            // 
            this.rdoSkinGreen1.AutoSize = true;
            this.rdoSkinGreen1.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.rdoSkinGreen1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(208)))), ((int)(((byte)(157)))));
            this.rdoSkinGreen1.Location = new System.Drawing.Point(272, 23);
            this.rdoSkinGreen1.Name = "rdoSkinGreen1";
            this.rdoSkinGreen1.Size = new System.Drawing.Size(14, 13);
            this.rdoSkinGreen1.TabIndex = 1;
            this.rdoSkinGreen1.UseVisualStyleBackColor = true;
            // 
            // rdoSkinYellow
            // 
            this.rdoSkinYellow.AutoSize = true;
            this.rdoSkinYellow.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.rdoSkinYellow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(51)))));
            this.rdoSkinYellow.Location = new System.Drawing.Point(95, 21);
            this.rdoSkinYellow.Name = "rdoSkinYellow";
            this.rdoSkinYellow.Size = new System.Drawing.Size(14, 13);
            this.rdoSkinYellow.TabIndex = 1;
            this.rdoSkinYellow.UseVisualStyleBackColor = true;
            // 
            // rdoSkinGreen0
            // 
            this.rdoSkinGreen0.AutoSize = true;
            this.rdoSkinGreen0.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.rdoSkinGreen0.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(196)))), ((int)(((byte)(45)))));
            this.rdoSkinGreen0.Location = new System.Drawing.Point(184, 22);
            this.rdoSkinGreen0.Name = "rdoSkinGreen0";
            this.rdoSkinGreen0.Size = new System.Drawing.Size(14, 13);
            this.rdoSkinGreen0.TabIndex = 0;
            this.rdoSkinGreen0.UseVisualStyleBackColor = true;
            // 
            // rdoSkinBlue
            // 
            this.rdoSkinBlue.AutoSize = true;
            this.rdoSkinBlue.Checked = true;
            this.rdoSkinBlue.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.rdoSkinBlue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(147)))), ((int)(((byte)(255)))));
            this.rdoSkinBlue.Location = new System.Drawing.Point(7, 20);
            this.rdoSkinBlue.Name = "rdoSkinBlue";
            this.rdoSkinBlue.Size = new System.Drawing.Size(14, 13);
            this.rdoSkinBlue.TabIndex = 0;
            this.rdoSkinBlue.TabStop = true;
            this.rdoSkinBlue.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.groupBox4.Controls.Add(this.panel1);
            this.groupBox4.Location = new System.Drawing.Point(256, 209);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(354, 77);
            this.groupBox4.TabIndex = 19;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "皮肤";
            // 
            // groupBox5
            // 
            this.groupBox5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.groupBox5.Controls.Add(this.panBack);
            this.groupBox5.Location = new System.Drawing.Point(20, 209);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(222, 77);
            this.groupBox5.TabIndex = 20;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "背景";
            // 
            // cb_SaleQtyQuery
            // 
            this.cb_SaleQtyQuery.BackColor = System.Drawing.SystemColors.Window;
            this.cb_SaleQtyQuery.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_SaleQtyQuery.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.cb_SaleQtyQuery.FormattingEnabled = true;
            this.cb_SaleQtyQuery.Items.AddRange(new object[] {
            "每天",
            "每周(7天)",
            "每月(30天)",
            "每季(90天)"});
            this.cb_SaleQtyQuery.Location = new System.Drawing.Point(299, 44);
            this.cb_SaleQtyQuery.Margin = new System.Windows.Forms.Padding(0);
            this.cb_SaleQtyQuery.Name = "cb_SaleQtyQuery";
            this.cb_SaleQtyQuery.Size = new System.Drawing.Size(86, 25);
            this.cb_SaleQtyQuery.TabIndex = 22;
            // 
            // label_SaleQtyQuery
            // 
            this.label_SaleQtyQuery.AutoSize = true;
            this.label_SaleQtyQuery.Font = new System.Drawing.Font("微软雅黑", 9.5F);
            this.label_SaleQtyQuery.Location = new System.Drawing.Point(237, 47);
            this.label_SaleQtyQuery.Name = "label_SaleQtyQuery";
            this.label_SaleQtyQuery.Size = new System.Drawing.Size(61, 19);
            this.label_SaleQtyQuery.TabIndex = 21;
            this.label_SaleQtyQuery.Text = "统计周期";
            // 
            // chkItemFontBold
            // 
            this.chkItemFontBold.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkItemFontBold.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.chkItemFontBold.Location = new System.Drawing.Point(557, 154);
            this.chkItemFontBold.Margin = new System.Windows.Forms.Padding(18, 3, 3, 3);
            this.chkItemFontBold.Name = "chkItemFontBold";
            this.chkItemFontBold.Size = new System.Drawing.Size(32, 39);
            this.chkItemFontBold.TabIndex = 27;
            this.chkItemFontBold.UseVisualStyleBackColor = true;
            // 
            // chkSmallClsFontBold
            // 
            this.chkSmallClsFontBold.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkSmallClsFontBold.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.chkSmallClsFontBold.Location = new System.Drawing.Point(557, 112);
            this.chkSmallClsFontBold.Margin = new System.Windows.Forms.Padding(18, 3, 3, 3);
            this.chkSmallClsFontBold.Name = "chkSmallClsFontBold";
            this.chkSmallClsFontBold.Size = new System.Drawing.Size(32, 36);
            this.chkSmallClsFontBold.TabIndex = 27;
            this.chkSmallClsFontBold.UseVisualStyleBackColor = true;
            // 
            // chkBigClsFontBold
            // 
            this.chkBigClsFontBold.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkBigClsFontBold.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.chkBigClsFontBold.Location = new System.Drawing.Point(557, 70);
            this.chkBigClsFontBold.Margin = new System.Windows.Forms.Padding(18, 3, 3, 3);
            this.chkBigClsFontBold.Name = "chkBigClsFontBold";
            this.chkBigClsFontBold.Size = new System.Drawing.Size(32, 36);
            this.chkBigClsFontBold.TabIndex = 27;
            this.chkBigClsFontBold.UseVisualStyleBackColor = true;
            // 
            // chkBrandFontBold
            // 
            this.chkBrandFontBold.AutoSize = true;
            this.chkBrandFontBold.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkBrandFontBold.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.chkBrandFontBold.Location = new System.Drawing.Point(557, 28);
            this.chkBrandFontBold.Margin = new System.Windows.Forms.Padding(18, 3, 3, 3);
            this.chkBrandFontBold.Name = "chkBrandFontBold";
            this.chkBrandFontBold.Size = new System.Drawing.Size(32, 36);
            this.chkBrandFontBold.TabIndex = 27;
            this.chkBrandFontBold.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(266, 0);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(91, 25);
            this.label5.TabIndex = 7;
            this.label5.Text = "横向个数";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(539, 0);
            this.label8.Margin = new System.Windows.Forms.Padding(0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(53, 25);
            this.label8.TabIndex = 24;
            this.label8.Text = "加粗";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.txtMinClsSize);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel12.Location = new System.Drawing.Point(448, 109);
            this.panel12.Margin = new System.Windows.Forms.Padding(0);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(91, 42);
            this.panel12.TabIndex = 26;
            // 
            // txtMinClsSize
            // 
            this.txtMinClsSize.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtMinClsSize.FormattingEnabled = true;
            this.txtMinClsSize.Location = new System.Drawing.Point(11, 10);
            this.txtMinClsSize.Name = "txtMinClsSize";
            this.txtMinClsSize.Size = new System.Drawing.Size(73, 23);
            this.txtMinClsSize.TabIndex = 1;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.txtMaxClsSize);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(448, 67);
            this.panel9.Margin = new System.Windows.Forms.Padding(0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(91, 42);
            this.panel9.TabIndex = 25;
            // 
            // txtMaxClsSize
            // 
            this.txtMaxClsSize.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtMaxClsSize.FormattingEnabled = true;
            this.txtMaxClsSize.Location = new System.Drawing.Point(10, 11);
            this.txtMaxClsSize.Name = "txtMaxClsSize";
            this.txtMaxClsSize.Size = new System.Drawing.Size(73, 23);
            this.txtMaxClsSize.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(448, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 25);
            this.label2.TabIndex = 24;
            this.label2.Text = "文字大小";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.txtBrandCount_Y);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(357, 25);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(91, 42);
            this.panel7.TabIndex = 23;
            // 
            // txtBrandCount_Y
            // 
            this.txtBrandCount_Y.Location = new System.Drawing.Point(11, 11);
            this.txtBrandCount_Y.MaxLength = 2;
            this.txtBrandCount_Y.Name = "txtBrandCount_Y";
            this.txtBrandCount_Y.Size = new System.Drawing.Size(73, 21);
            this.txtBrandCount_Y.TabIndex = 2;
            this.txtBrandCount_Y.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPress);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.txtBrandCount_X);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(266, 25);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(91, 42);
            this.panel6.TabIndex = 22;
            // 
            // txtBrandCount_X
            // 
            this.txtBrandCount_X.Location = new System.Drawing.Point(12, 13);
            this.txtBrandCount_X.MaxLength = 2;
            this.txtBrandCount_X.Name = "txtBrandCount_X";
            this.txtBrandCount_X.Size = new System.Drawing.Size(73, 21);
            this.txtBrandCount_X.TabIndex = 1;
            this.txtBrandCount_X.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPress);
            // 
            // BrandColor
            // 
            this.BrandColor.BackColor = System.Drawing.Color.Gray;
            this.BrandColor.Controls.Add(this.BrandLabColor);
            this.BrandColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BrandColor.Location = new System.Drawing.Point(5, 30);
            this.BrandColor.Margin = new System.Windows.Forms.Padding(5);
            this.BrandColor.Name = "BrandColor";
            this.BrandColor.Size = new System.Drawing.Size(110, 32);
            this.BrandColor.TabIndex = 19;
            // 
            // BrandLabColor
            // 
            this.BrandLabColor.BackColor = System.Drawing.Color.Transparent;
            this.BrandLabColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BrandLabColor.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.BrandLabColor.Location = new System.Drawing.Point(0, 0);
            this.BrandLabColor.Margin = new System.Windows.Forms.Padding(0);
            this.BrandLabColor.Name = "BrandLabColor";
            this.BrandLabColor.Size = new System.Drawing.Size(110, 32);
            this.BrandLabColor.TabIndex = 1;
            this.BrandLabColor.Text = "品牌";
            this.BrandLabColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.txtItemCount_Y);
            this.panel17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel17.Location = new System.Drawing.Point(357, 151);
            this.panel17.Margin = new System.Windows.Forms.Padding(0);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(91, 45);
            this.panel17.TabIndex = 15;
            // 
            // txtItemCount_Y
            // 
            this.txtItemCount_Y.Location = new System.Drawing.Point(11, 12);
            this.txtItemCount_Y.MaxLength = 2;
            this.txtItemCount_Y.Name = "txtItemCount_Y";
            this.txtItemCount_Y.Size = new System.Drawing.Size(73, 21);
            this.txtItemCount_Y.TabIndex = 3;
            this.txtItemCount_Y.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPress);
            // 
            // panel16
            // 
            this.panel16.Controls.Add(this.txtItemCount_X);
            this.panel16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel16.Location = new System.Drawing.Point(266, 151);
            this.panel16.Margin = new System.Windows.Forms.Padding(0);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(91, 45);
            this.panel16.TabIndex = 14;
            // 
            // txtItemCount_X
            // 
            this.txtItemCount_X.Location = new System.Drawing.Point(11, 12);
            this.txtItemCount_X.MaxLength = 2;
            this.txtItemCount_X.Name = "txtItemCount_X";
            this.txtItemCount_X.Size = new System.Drawing.Size(73, 21);
            this.txtItemCount_X.TabIndex = 2;
            this.txtItemCount_X.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPress);
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.txtMinClsCount_Y);
            this.panel14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel14.Location = new System.Drawing.Point(357, 109);
            this.panel14.Margin = new System.Windows.Forms.Padding(0);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(91, 42);
            this.panel14.TabIndex = 12;
            // 
            // txtMinClsCount_Y
            // 
            this.txtMinClsCount_Y.Location = new System.Drawing.Point(12, 11);
            this.txtMinClsCount_Y.MaxLength = 2;
            this.txtMinClsCount_Y.Name = "txtMinClsCount_Y";
            this.txtMinClsCount_Y.Size = new System.Drawing.Size(73, 21);
            this.txtMinClsCount_Y.TabIndex = 4;
            this.txtMinClsCount_Y.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPress);
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.txtMinClsCount_X);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel13.Location = new System.Drawing.Point(266, 109);
            this.panel13.Margin = new System.Windows.Forms.Padding(0);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(91, 42);
            this.panel13.TabIndex = 11;
            // 
            // txtMinClsCount_X
            // 
            this.txtMinClsCount_X.Location = new System.Drawing.Point(11, 11);
            this.txtMinClsCount_X.MaxLength = 2;
            this.txtMinClsCount_X.Name = "txtMinClsCount_X";
            this.txtMinClsCount_X.Size = new System.Drawing.Size(73, 21);
            this.txtMinClsCount_X.TabIndex = 1;
            this.txtMinClsCount_X.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPress);
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.txtMaxClsCount_Y);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(357, 67);
            this.panel11.Margin = new System.Windows.Forms.Padding(0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(91, 42);
            this.panel11.TabIndex = 9;
            // 
            // txtMaxClsCount_Y
            // 
            this.txtMaxClsCount_Y.Location = new System.Drawing.Point(11, 12);
            this.txtMaxClsCount_Y.MaxLength = 2;
            this.txtMaxClsCount_Y.Name = "txtMaxClsCount_Y";
            this.txtMaxClsCount_Y.Size = new System.Drawing.Size(73, 21);
            this.txtMaxClsCount_Y.TabIndex = 1;
            this.txtMaxClsCount_Y.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPress);
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.txtMaxClsCount_X);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Location = new System.Drawing.Point(266, 67);
            this.panel10.Margin = new System.Windows.Forms.Padding(0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(91, 42);
            this.panel10.TabIndex = 8;
            // 
            // txtMaxClsCount_X
            // 
            this.txtMaxClsCount_X.Location = new System.Drawing.Point(11, 12);
            this.txtMaxClsCount_X.MaxLength = 2;
            this.txtMaxClsCount_X.Name = "txtMaxClsCount_X";
            this.txtMaxClsCount_X.Size = new System.Drawing.Size(73, 21);
            this.txtMaxClsCount_X.TabIndex = 0;
            this.txtMaxClsCount_X.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyPress);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new System.Drawing.Point(357, 0);
            this.label7.Margin = new System.Windows.Forms.Padding(0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(91, 25);
            this.label7.TabIndex = 7;
            this.label7.Text = "纵向个数";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ItemColor
            // 
            this.ItemColor.BackColor = System.Drawing.Color.Gray;
            this.ItemColor.Controls.Add(this.ItemLabColor);
            this.ItemColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItemColor.Location = new System.Drawing.Point(5, 156);
            this.ItemColor.Margin = new System.Windows.Forms.Padding(5);
            this.ItemColor.Name = "ItemColor";
            this.ItemColor.Size = new System.Drawing.Size(110, 35);
            this.ItemColor.TabIndex = 2;
            // 
            // ItemLabColor
            // 
            this.ItemLabColor.BackColor = System.Drawing.Color.Transparent;
            this.ItemLabColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItemLabColor.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ItemLabColor.Location = new System.Drawing.Point(0, 0);
            this.ItemLabColor.Margin = new System.Windows.Forms.Padding(0);
            this.ItemLabColor.Name = "ItemLabColor";
            this.ItemLabColor.Size = new System.Drawing.Size(110, 35);
            this.ItemLabColor.TabIndex = 0;
            this.ItemLabColor.Text = "商品";
            this.ItemLabColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MinClsColor
            // 
            this.MinClsColor.BackColor = System.Drawing.Color.Gray;
            this.MinClsColor.Controls.Add(this.MinClsLabColor);
            this.MinClsColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MinClsColor.Location = new System.Drawing.Point(5, 114);
            this.MinClsColor.Margin = new System.Windows.Forms.Padding(5);
            this.MinClsColor.Name = "MinClsColor";
            this.MinClsColor.Size = new System.Drawing.Size(110, 32);
            this.MinClsColor.TabIndex = 1;
            // 
            // MinClsLabColor
            // 
            this.MinClsLabColor.BackColor = System.Drawing.Color.Transparent;
            this.MinClsLabColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MinClsLabColor.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MinClsLabColor.Location = new System.Drawing.Point(0, 0);
            this.MinClsLabColor.Margin = new System.Windows.Forms.Padding(0);
            this.MinClsLabColor.Name = "MinClsLabColor";
            this.MinClsLabColor.Size = new System.Drawing.Size(110, 32);
            this.MinClsLabColor.TabIndex = 0;
            this.MinClsLabColor.Text = "小类";
            this.MinClsLabColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MaxClsColor
            // 
            this.MaxClsColor.BackColor = System.Drawing.Color.Gray;
            this.MaxClsColor.Controls.Add(this.MaxClsLabColor);
            this.MaxClsColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MaxClsColor.Location = new System.Drawing.Point(5, 72);
            this.MaxClsColor.Margin = new System.Windows.Forms.Padding(5);
            this.MaxClsColor.Name = "MaxClsColor";
            this.MaxClsColor.Size = new System.Drawing.Size(110, 32);
            this.MaxClsColor.TabIndex = 0;
            // 
            // MaxClsLabColor
            // 
            this.MaxClsLabColor.BackColor = System.Drawing.Color.Transparent;
            this.MaxClsLabColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MaxClsLabColor.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MaxClsLabColor.Location = new System.Drawing.Point(0, 0);
            this.MaxClsLabColor.Margin = new System.Windows.Forms.Padding(0);
            this.MaxClsLabColor.Name = "MaxClsLabColor";
            this.MaxClsLabColor.Size = new System.Drawing.Size(110, 32);
            this.MaxClsLabColor.TabIndex = 0;
            this.MaxClsLabColor.Text = "大类";
            this.MaxClsLabColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.txtBrandSize);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(448, 25);
            this.panel8.Margin = new System.Windows.Forms.Padding(0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(91, 42);
            this.panel8.TabIndex = 24;
            // 
            // txtBrandSize
            // 
            this.txtBrandSize.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtBrandSize.FormattingEnabled = true;
            this.txtBrandSize.Location = new System.Drawing.Point(10, 11);
            this.txtBrandSize.Name = "txtBrandSize";
            this.txtBrandSize.Size = new System.Drawing.Size(73, 23);
            this.txtBrandSize.TabIndex = 0;
            // 
            // panel15
            // 
            this.panel15.Controls.Add(this.txtItemSize);
            this.panel15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel15.Location = new System.Drawing.Point(448, 151);
            this.panel15.Margin = new System.Windows.Forms.Padding(0);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(91, 45);
            this.panel15.TabIndex = 24;
            // 
            // txtItemSize
            // 
            this.txtItemSize.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtItemSize.FormattingEnabled = true;
            this.txtItemSize.Location = new System.Drawing.Point(10, 10);
            this.txtItemSize.Name = "txtItemSize";
            this.txtItemSize.Size = new System.Drawing.Size(73, 23);
            this.txtItemSize.TabIndex = 1;
            // 
            // tablePanColor
            // 
            this.tablePanColor.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tablePanColor.ColumnCount = 7;
            this.tablePanColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tablePanColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 73F));
            this.tablePanColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 73F));
            this.tablePanColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28F));
            this.tablePanColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28F));
            this.tablePanColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28F));
            this.tablePanColor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16F));
            this.tablePanColor.Controls.Add(this.MinClsLabColorSet, 2, 3);
            this.tablePanColor.Controls.Add(this.MaxClsLabColorSet, 2, 2);
            this.tablePanColor.Controls.Add(this.BrandLabColorSet, 2, 1);
            this.tablePanColor.Controls.Add(this.ItemColorSet, 1, 4);
            this.tablePanColor.Controls.Add(this.MinClsColorSet, 1, 3);
            this.tablePanColor.Controls.Add(this.MaxClsColorSet, 1, 2);
            this.tablePanColor.Controls.Add(this.label6, 2, 0);
            this.tablePanColor.Controls.Add(this.label11, 1, 0);
            this.tablePanColor.Controls.Add(this.panel15, 5, 4);
            this.tablePanColor.Controls.Add(this.panel8, 5, 1);
            this.tablePanColor.Controls.Add(this.MaxClsColor, 0, 2);
            this.tablePanColor.Controls.Add(this.MinClsColor, 0, 3);
            this.tablePanColor.Controls.Add(this.ItemColor, 0, 4);
            this.tablePanColor.Controls.Add(this.label7, 4, 0);
            this.tablePanColor.Controls.Add(this.panel10, 3, 2);
            this.tablePanColor.Controls.Add(this.panel11, 4, 2);
            this.tablePanColor.Controls.Add(this.panel13, 3, 3);
            this.tablePanColor.Controls.Add(this.panel14, 4, 3);
            this.tablePanColor.Controls.Add(this.panel16, 3, 4);
            this.tablePanColor.Controls.Add(this.panel17, 4, 4);
            this.tablePanColor.Controls.Add(this.BrandColor, 0, 1);
            this.tablePanColor.Controls.Add(this.panel6, 3, 1);
            this.tablePanColor.Controls.Add(this.panel7, 4, 1);
            this.tablePanColor.Controls.Add(this.label2, 5, 0);
            this.tablePanColor.Controls.Add(this.panel9, 5, 2);
            this.tablePanColor.Controls.Add(this.panel12, 5, 3);
            this.tablePanColor.Controls.Add(this.label8, 6, 0);
            this.tablePanColor.Controls.Add(this.chkBrandFontBold, 6, 1);
            this.tablePanColor.Controls.Add(this.chkBigClsFontBold, 6, 2);
            this.tablePanColor.Controls.Add(this.chkSmallClsFontBold, 6, 3);
            this.tablePanColor.Controls.Add(this.chkItemFontBold, 6, 4);
            this.tablePanColor.Controls.Add(this.label5, 3, 0);
            this.tablePanColor.Controls.Add(this.BrandColorSet, 1, 1);
            this.tablePanColor.Controls.Add(this.ItemLabColorSet, 2, 4);
            this.tablePanColor.Location = new System.Drawing.Point(21, 289);
            this.tablePanColor.Margin = new System.Windows.Forms.Padding(0);
            this.tablePanColor.Name = "tablePanColor";
            this.tablePanColor.RowCount = 5;
            this.tablePanColor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tablePanColor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tablePanColor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tablePanColor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tablePanColor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tablePanColor.Size = new System.Drawing.Size(592, 196);
            this.tablePanColor.TabIndex = 11;
            // 
            // MinClsLabColorSet
            // 
            this.MinClsLabColorSet.BackColor = System.Drawing.Color.Transparent;
            this.MinClsLabColorSet.BackgroundImage = global::BravoVo.Properties.Resources.SetColorButton;
            this.MinClsLabColorSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.MinClsLabColorSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MinClsLabColorSet.Location = new System.Drawing.Point(194, 110);
            this.MinClsLabColorSet.Margin = new System.Windows.Forms.Padding(1);
            this.MinClsLabColorSet.Name = "MinClsLabColorSet";
            this.MinClsLabColorSet.Size = new System.Drawing.Size(71, 40);
            this.MinClsLabColorSet.TabIndex = 29;
            this.MinClsLabColorSet.Click += new System.EventHandler(this.MinClsLabColorSet_Click);
            // 
            // MaxClsLabColorSet
            // 
            this.MaxClsLabColorSet.BackColor = System.Drawing.Color.Transparent;
            this.MaxClsLabColorSet.BackgroundImage = global::BravoVo.Properties.Resources.SetColorButton;
            this.MaxClsLabColorSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.MaxClsLabColorSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MaxClsLabColorSet.Location = new System.Drawing.Point(194, 68);
            this.MaxClsLabColorSet.Margin = new System.Windows.Forms.Padding(1);
            this.MaxClsLabColorSet.Name = "MaxClsLabColorSet";
            this.MaxClsLabColorSet.Size = new System.Drawing.Size(71, 40);
            this.MaxClsLabColorSet.TabIndex = 29;
            this.MaxClsLabColorSet.Click += new System.EventHandler(this.MaxClsLabColorSet_Click);
            // 
            // BrandLabColorSet
            // 
            this.BrandLabColorSet.BackColor = System.Drawing.Color.Transparent;
            this.BrandLabColorSet.BackgroundImage = global::BravoVo.Properties.Resources.SetColorButton;
            this.BrandLabColorSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BrandLabColorSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BrandLabColorSet.Location = new System.Drawing.Point(194, 26);
            this.BrandLabColorSet.Margin = new System.Windows.Forms.Padding(1);
            this.BrandLabColorSet.Name = "BrandLabColorSet";
            this.BrandLabColorSet.Size = new System.Drawing.Size(71, 40);
            this.BrandLabColorSet.TabIndex = 29;
            this.BrandLabColorSet.Click += new System.EventHandler(this.BrandLabColorSet_Click);
            // 
            // ItemColorSet
            // 
            this.ItemColorSet.BackColor = System.Drawing.Color.Transparent;
            this.ItemColorSet.BackgroundImage = global::BravoVo.Properties.Resources.SetColorButton;
            this.ItemColorSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ItemColorSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItemColorSet.Location = new System.Drawing.Point(121, 152);
            this.ItemColorSet.Margin = new System.Windows.Forms.Padding(1);
            this.ItemColorSet.Name = "ItemColorSet";
            this.ItemColorSet.Size = new System.Drawing.Size(71, 43);
            this.ItemColorSet.TabIndex = 29;
            this.ItemColorSet.Click += new System.EventHandler(this.btn_ColorUpdate);
            // 
            // MinClsColorSet
            // 
            this.MinClsColorSet.BackColor = System.Drawing.Color.Transparent;
            this.MinClsColorSet.BackgroundImage = global::BravoVo.Properties.Resources.SetColorButton;
            this.MinClsColorSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.MinClsColorSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MinClsColorSet.Location = new System.Drawing.Point(121, 110);
            this.MinClsColorSet.Margin = new System.Windows.Forms.Padding(1);
            this.MinClsColorSet.Name = "MinClsColorSet";
            this.MinClsColorSet.Size = new System.Drawing.Size(71, 40);
            this.MinClsColorSet.TabIndex = 29;
            this.MinClsColorSet.Click += new System.EventHandler(this.btn_ColorUpdate);
            // 
            // MaxClsColorSet
            // 
            this.MaxClsColorSet.BackColor = System.Drawing.Color.Transparent;
            this.MaxClsColorSet.BackgroundImage = global::BravoVo.Properties.Resources.SetColorButton;
            this.MaxClsColorSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.MaxClsColorSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MaxClsColorSet.Location = new System.Drawing.Point(121, 68);
            this.MaxClsColorSet.Margin = new System.Windows.Forms.Padding(1);
            this.MaxClsColorSet.Name = "MaxClsColorSet";
            this.MaxClsColorSet.Size = new System.Drawing.Size(71, 40);
            this.MaxClsColorSet.TabIndex = 29;
            this.MaxClsColorSet.Click += new System.EventHandler(this.btn_ColorUpdate);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(193, 0);
            this.label6.Margin = new System.Windows.Forms.Padding(0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(73, 25);
            this.label6.TabIndex = 23;
            this.label6.Text = "字体颜色";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label11.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label11.Location = new System.Drawing.Point(120, 0);
            this.label11.Margin = new System.Windows.Forms.Padding(0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(73, 25);
            this.label11.TabIndex = 24;
            this.label11.Text = "背景颜色";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BrandColorSet
            // 
            this.BrandColorSet.BackColor = System.Drawing.Color.Transparent;
            this.BrandColorSet.BackgroundImage = global::BravoVo.Properties.Resources.SetColorButton;
            this.BrandColorSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BrandColorSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BrandColorSet.Location = new System.Drawing.Point(121, 26);
            this.BrandColorSet.Margin = new System.Windows.Forms.Padding(1);
            this.BrandColorSet.Name = "BrandColorSet";
            this.BrandColorSet.Size = new System.Drawing.Size(71, 40);
            this.BrandColorSet.TabIndex = 28;
            this.BrandColorSet.Click += new System.EventHandler(this.btn_ColorUpdate);
            // 
            // ItemLabColorSet
            // 
            this.ItemLabColorSet.BackColor = System.Drawing.Color.Transparent;
            this.ItemLabColorSet.BackgroundImage = global::BravoVo.Properties.Resources.SetColorButton;
            this.ItemLabColorSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ItemLabColorSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItemLabColorSet.Location = new System.Drawing.Point(194, 152);
            this.ItemLabColorSet.Margin = new System.Windows.Forms.Padding(1);
            this.ItemLabColorSet.Name = "ItemLabColorSet";
            this.ItemLabColorSet.Size = new System.Drawing.Size(71, 43);
            this.ItemLabColorSet.TabIndex = 30;
            this.ItemLabColorSet.Click += new System.EventHandler(this.ItemLabColorSet_Click);
            // 
            // txtRetailLeftWeight
            // 
            this.txtRetailLeftWeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(249)))), ((int)(((byte)(255)))));
            this.txtRetailLeftWeight.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
            this.txtRetailLeftWeight.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.txtRetailLeftWeight.Location = new System.Drawing.Point(101, 9);
            this.txtRetailLeftWeight.Margin = new System.Windows.Forms.Padding(0);
            this.txtRetailLeftWeight.MaxLength = 32767;
            this.txtRetailLeftWeight.Multiline = false;
            this.txtRetailLeftWeight.Name = "txtRetailLeftWeight";
            this.txtRetailLeftWeight.NewBackColor = System.Drawing.SystemColors.Window;
            this.txtRetailLeftWeight.PasswordChar = '\0';
            this.txtRetailLeftWeight.ReadOnly = false;
            this.txtRetailLeftWeight.Size = new System.Drawing.Size(110, 25);
            this.txtRetailLeftWeight.TabIndex = 1;
            this.txtRetailLeftWeight.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtRetailLeftWeight.TextIndex = 0;
            this.txtRetailLeftWeight.UseSystemPasswordChar = false;
            // 
            // enterConRestore
            // 
            this.enterConRestore.BackColor = System.Drawing.Color.White;
            this.enterConRestore.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("enterConRestore.BackgroundImage")));
            this.enterConRestore.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterConRestore.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("enterConRestore.defaultBackImage")));
            this.enterConRestore.IsActive = 2;
            this.enterConRestore.labColor = System.Drawing.Color.Black;
            this.enterConRestore.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterConRestore.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterConRestore.labStrText = "恢复默认(F1)";
            this.enterConRestore.Location = new System.Drawing.Point(199, 523);
            this.enterConRestore.Name = "enterConRestore";
            this.enterConRestore.Size = new System.Drawing.Size(95, 35);
            this.enterConRestore.TabIndex = 13;
            this.enterConRestore.Click += new System.EventHandler(this.enterConRestore_Click);
            // 
            // enterConPreview
            // 
            this.enterConPreview.BackColor = System.Drawing.Color.White;
            this.enterConPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("enterConPreview.BackgroundImage")));
            this.enterConPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterConPreview.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("enterConPreview.defaultBackImage")));
            this.enterConPreview.IsActive = 2;
            this.enterConPreview.labColor = System.Drawing.Color.Black;
            this.enterConPreview.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterConPreview.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterConPreview.labStrText = "预览(F2)";
            this.enterConPreview.Location = new System.Drawing.Point(302, 523);
            this.enterConPreview.Name = "enterConPreview";
            this.enterConPreview.Size = new System.Drawing.Size(95, 35);
            this.enterConPreview.TabIndex = 14;
            this.enterConPreview.Click += new System.EventHandler(this.enterConPreview_Click);
            // 
            // enterCon1
            // 
            this.enterCon1.BackColor = System.Drawing.Color.White;
            this.enterCon1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("enterCon1.BackgroundImage")));
            this.enterCon1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("enterCon1.defaultBackImage")));
            this.enterCon1.IsActive = 1;
            this.enterCon1.labColor = System.Drawing.Color.White;
            this.enterCon1.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterCon1.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterCon1.labStrText = "保存(Enter)";
            this.enterCon1.Location = new System.Drawing.Point(405, 523);
            this.enterCon1.Name = "enterCon1";
            this.enterCon1.Size = new System.Drawing.Size(95, 35);
            this.enterCon1.TabIndex = 15;
            this.enterCon1.Click += new System.EventHandler(this.enterCon1_Click);
            // 
            // enterClose
            // 
            this.enterClose.BackColor = System.Drawing.Color.White;
            this.enterClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("enterClose.BackgroundImage")));
            this.enterClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterClose.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("enterClose.defaultBackImage")));
            this.enterClose.IsActive = 2;
            this.enterClose.labColor = System.Drawing.Color.Black;
            this.enterClose.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.enterClose.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.enterClose.labStrText = "退出(Esc)";
            this.enterClose.Location = new System.Drawing.Point(508, 523);
            this.enterClose.Name = "enterClose";
            this.enterClose.Size = new System.Drawing.Size(95, 35);
            this.enterClose.TabIndex = 16;
            this.enterClose.Click += new System.EventHandler(this.enterClose_Click);
            // 
            // btnItemOrClsDisSetting
            // 
            this.btnItemOrClsDisSetting.BackColor = System.Drawing.Color.White;
            this.btnItemOrClsDisSetting.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnItemOrClsDisSetting.BackgroundImage")));
            this.btnItemOrClsDisSetting.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnItemOrClsDisSetting.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("btnItemOrClsDisSetting.defaultBackImage")));
            this.btnItemOrClsDisSetting.IsActive = 2;
            this.btnItemOrClsDisSetting.labColor = System.Drawing.Color.Black;
            this.btnItemOrClsDisSetting.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnItemOrClsDisSetting.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnItemOrClsDisSetting.labStrText = "屏蔽商品范围(F3)";
            this.btnItemOrClsDisSetting.Location = new System.Drawing.Point(25, 523);
            this.btnItemOrClsDisSetting.Name = "btnItemOrClsDisSetting";
            this.btnItemOrClsDisSetting.Size = new System.Drawing.Size(120, 35);
            this.btnItemOrClsDisSetting.TabIndex = 12;
            this.btnItemOrClsDisSetting.Click += new System.EventHandler(this.btnItemOrClsDisSetting_Click);
            // 
            // buttonClearColor
            // 
            this.buttonClearColor.BackColor = System.Drawing.Color.White;
            this.buttonClearColor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonClearColor.BackgroundImage")));
            this.buttonClearColor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonClearColor.defaultBackImage = ((System.Drawing.Image)(resources.GetObject("buttonClearColor.defaultBackImage")));
            this.buttonClearColor.IsActive = 2;
            this.buttonClearColor.labColor = System.Drawing.Color.Black;
            this.buttonClearColor.labFont = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonClearColor.labImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonClearColor.labStrText = "重置颜色";
            this.buttonClearColor.Location = new System.Drawing.Point(147, 488);
            this.buttonClearColor.Name = "buttonClearColor";
            this.buttonClearColor.Size = new System.Drawing.Size(103, 29);
            this.buttonClearColor.TabIndex = 23;
            this.buttonClearColor.Click += new System.EventHandler(this.buttonClearColor_Click);
            // 
            // NewRetailSetInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(626, 563);
            this.Controls.Add(this.buttonClearColor);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtLeftRetailSize);
            this.Controls.Add(this.cb_SaleQtyQuery);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label_SaleQtyQuery);
            this.Controls.Add(this.chkLeftItemFontBold);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.checkDisplayOrginPrice);
            this.Controls.Add(this.txtRetailLeftWeight);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.enterConRestore);
            this.Controls.Add(this.enterConPreview);
            this.Controls.Add(this.enterCon1);
            this.Controls.Add(this.enterClose);
            this.Controls.Add(this.tablePanColor);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ckMnemonicWeighingGoods);
            this.Controls.Add(this.ckShowItemStockQty);
            this.Controls.Add(this.SysMerge);
            this.Controls.Add(this.ComboQuantity);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnItemOrClsDisSetting);
            this.Controls.Add(this.ItemOrder);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.checkRetailRightShowJin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "NewRetailSetInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " ";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RetailSetInfo_FormClosed);
            this.Load += new System.EventHandler(this.RetailSetInfo_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanelFuns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panBack.ResumeLayout(false);
            this.panBack.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.BrandColor.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            this.panel17.PerformLayout();
            this.panel16.ResumeLayout(false);
            this.panel16.PerformLayout();
            this.panel14.ResumeLayout(false);
            this.panel14.PerformLayout();
            this.panel13.ResumeLayout(false);
            this.panel13.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.ItemColor.ResumeLayout(false);
            this.MinClsColor.ResumeLayout(false);
            this.MaxClsColor.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel15.ResumeLayout(false);
            this.tablePanColor.ResumeLayout(false);
            this.tablePanColor.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
