/*
 * Lets the user view and change how the retail sales screen lays out and behaves, and then preview
 * or store those settings. On Load the form copies the shared _SysSetting.RetailStyle object and
 * several BufferList system flags into its controls. The user then edits colors, font sizes, grid
 * counts and hot-key buttons locally through dialogs. Preview validates the controls through
 * private getters that throw ExceptionInfo and copies them back into RetailStyle. Save runs
 * Preview first, then writes the XML and the flags. Closing the form reloads the style, so any
 * edits that reached RetailStyle without a Save are lost.
 */
using BravoVo.App_Code;
using BravoVo.MainMenu;
using BravoVo.MenuSetting.SystemSetting.RetailSet;
using BravoVo.RetailPos;
using BravoVo.UserControls.Btn;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PelroTor;
namespace BravoVo.MenuSetting
{
	/// <summary>
	/// Settings form for the retail sales screen. Preview writes the form into
	/// _SysSetting.RetailStyle in memory, and Save also persists it along with the system flags.
	/// </summary>
	public class RetailSetInfo : Form
	{
		/// <summary>
		/// Display type chosen for the sample item button. Load, the type picker and Preview all
		/// share this value, and it only reaches RetailStyle.ItemShowType when Preview runs.
		/// </summary>
		private int SelectIndex;

		/// <summary>
		/// Designer component container. Dispose releases it only when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Panel panel1;
		private Label label1;
		private UserControls.enterCon enterCon2;
		/// <summary>
		/// Sample item button. Its two captions and its picture flag show the currently chosen
		/// display type.
		/// </summary>
		private UserControls.Btn.labItemSelect labItemSelect;
		/// <summary>
		/// Holds the hot-key buttons. Load and Preview both pick buttons by their position in
		/// Controls, so reordering the children changes which FunList slot each button uses.
		/// labButton1 sits here too, but the "hotKeyButton" name filter skips it.
		/// </summary>
		private TableLayoutPanel tableLayoutPanelFuns;
		private HotKeyButton hotKeyButton4;
		private HotKeyButton hotKeyButton5;
		private HotKeyButton hotKeyButton6;
		private labButton labButton1;
		/// <summary>
		/// Its SelectedIndex is stored directly as ItemsOrder, so the three designer items map to
		/// 0, 1 and 2 in the order they are added.
		/// </summary>
		private ComboBox ItemOrder;
		/// <summary>
		/// btn_ColorUpdate finds the background swatches by name among the direct children of this
		/// panel, so the swatch panels must stay direct children.
		/// </summary>
		private TableLayoutPanel tablePanColor;
		private Panel ItemLabColorSet;
		private Panel MinClsLabColorSet;
		private Panel MaxClsLabColorSet;
		private Panel MaxClsColor;
		private Label MaxClsLabColor;
		private Panel MinClsColor;
		private Label MinClsLabColor;
		private Panel ItemColor;
		private Label ItemLabColor;
		private Label label5;
		private Panel MaxClsColorSet;
		private Label label6;
		private Label label7;
		private Panel panel10;
		/// <summary>
		/// Each count box allows at most two characters. Its text is parsed and range-checked only
		/// when the matching private getter is read during Preview.
		/// </summary>
		private System.Windows.Forms.TextBox txtMaxClsCount_X;
		private Panel panel11;
		private System.Windows.Forms.TextBox txtMaxClsCount_Y;
		private Panel MinClsColorSet;
		private Panel panel13;
		private System.Windows.Forms.TextBox txtMinClsCount_X;
		private Panel panel14;
		private System.Windows.Forms.TextBox txtMinClsCount_Y;
		private Panel ItemColorSet;
		private Panel panel16;
		private System.Windows.Forms.TextBox txtItemCount_X;
		private Panel panel17;
		private System.Windows.Forms.TextBox txtItemCount_Y;
		private Label label11;
		private Label label10;
		/// <summary>
		/// Only this box gets the digit-only KeyPress filter, which Load attaches to its inner
		/// textBox.
		/// </summary>
		private UserControls.TextBox.TextBoxFall txtRetailLeftWeight;
		private Label label3;
		private CheckBox checkRetailRightShowJin;
		private UserControls.enterCon enterConRestore;
		private UserControls.enterCon enterConPreview;
		private UserControls.enterCon enterCon1;
		private UserControls.enterCon enterClose;
		private TableLayoutPanel tableLayoutPanel1;
		private Panel panel3;
		private Panel panel4;
		private Label label2;
		private Panel panel6;
		private Panel panel7;
		private Label label4;
		private Panel panel9;
		private Label label12;
		private Panel panel15;
		private Label label13;
		private Panel panel20;
		private Label label14;
		private Panel panel2;
		private Panel panel5;
		private Panel panel8;
		private Panel panel12;
		private Panel panel18;
		private Panel panel19;
		private Panel panel21;
		private Panel panel23;
		private Panel panel24;
		private Panel panel22;
		private CheckBox SameItemMerge;
		private Label label16;
		private Panel panel25;
		/// <summary>
		/// The three size combo boxes are bound in Load to lists from Sizelist, whose keys are the
		/// strings "8" to "24".
		/// </summary>
		private ComboBox txtMaxClsSize;
		private Panel panel26;
		private ComboBox txtMinClsSize;
		private Panel panel27;
		private ComboBox txtItemSize;
		private UserControls.enterCon enterPicDownLoad;
		private UserControls.enterCon enterItemOrClsDisplay;
		private CheckBox AutomaticOrder;
		private CheckBox IsMcodeFreshcheckBox;
		private Panel panel28;
		private Panel panel30;
		private Label label8;
		private CheckBox AutoSetVip;
		private Panel panel29;

		/// <summary>
		/// Raised by Close and by Esc. The owner decides how the form is closed.
		/// </summary>
		public event SystemSetting.SettingMenu.ChildClose CloseFather;

		/// <summary>
		/// Only builds the controls. Their values are filled later by the Load handler.
		/// </summary>
		public RetailSetInfo()
		{
			// InitializeComponent must run before the visibility check below, because it is what
			// creates AutomaticOrder.
			this.InitializeComponent();
			// When Retail_OpenYs is set, the auto-accept box is hidden. Its value is still loaded
			// and saved.
			if (User.Retail_OpenYs)
			{
				this.AutomaticOrder.Visible = false;
			}
		}

		/// <summary>
		/// When no handler is attached, this does nothing, so both the close button and Esc leave
		/// the form open.
		/// </summary>
		private void enterClose_Click(object sender, EventArgs e)
		{
			if (this.CloseFather != null)
			{
				this.CloseFather();
			}
		}

		/// <summary>
		/// The picker is seeded with the current SelectIndex. The captions change at once, but the
		/// new type reaches RetailStyle only on the next Preview or Save.
		/// </summary>
		private void butSelectItemType_Click(object sender, EventArgs e)
		{
			SelectItemType selectItemType = new SelectItemType();
			selectItemType.SelectIndex = this.SelectIndex;
			// The selection is applied only when the dialog returns OK and an item was chosen.
			if (selectItemType.ShowDialog() == DialogResult.OK && selectItemType.selectItem != null)
			{
				this.labItemSelect.str1 = selectItemType.selectItem.str1;
				this.labItemSelect.str2 = selectItemType.selectItem.str2;
				this.SelectIndex = selectItemType.SelectIndex;
				// Only type 3 shows the product picture on the sample button.
				if (this.SelectIndex == 3)
				{
					this.labItemSelect.IsShowPic = true;
					return;
				}
				this.labItemSelect.IsShowPic = false;
			}
		}

		/// <summary>
		/// Shared Click handler for the three background swatch buttons. The chosen color stays on
		/// the swatch panel until Preview converts it to HTML text.
		/// </summary>
		private void btn_ColorUpdate(object sender, EventArgs e)
		{
			// The sender's name with "Set" removed is the swatch to recolour, for example
			// "MaxClsColorSet" becomes "MaxClsColor". First() throws if no control in
			// tablePanColor has that name.
			string controlName = (sender as Panel).Name.Replace("Set", "");
			ColorDialog colorDialog = new ColorDialog();
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.tablePanColor.Controls.Cast<Control>().Where((Control a) => a.Name == controlName).First<Control>().BackColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// Font-color pickers set ForeColor on the label inside a swatch, so the swatch shows the
		/// text color on its background. Preview reads this ForeColor back.
		/// </summary>
		private void MaxClsLabColorSet_Click(object sender, EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.MaxClsLabColor.ForeColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// Same as MaxClsLabColorSet_Click, but for MinClsLabColor.
		/// </summary>
		private void MinClsLabColorSet_Click(object sender, EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.MinClsLabColor.ForeColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// Same as MaxClsLabColorSet_Click, but for ItemLabColor.
		/// </summary>
		private void ItemLabColorSet_Click(object sender, EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				this.ItemLabColor.ForeColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// Reassigns the function shown on one hot-key button. If the picker is cancelled, the
		/// button keeps its id and text.
		/// </summary>
		private void FunClick(object sender, EventArgs e)
		{
			// The button number comes from the last character of its name, so "hotKeyButton5"
			// gives 5. This only works while the suffixes stay single digits.
			int buttonNo = Quanerel.Core.BaseUtil.VarToInt((sender as HotKeyButton).Name.Last<char>().ToString());
			// Gathers the labId of every hot-key button, including the one that was clicked.
			List<string> list = new List<string>();
			// The ids already in use are passed to the picker together.
			foreach (Control item in this.tableLayoutPanelFuns.Controls.Cast<Control>().Where((Control a) => a.Name.Contains("hotKeyButton")).ToList<Control>())
			{
				list.Add((item as HotKeyButton).labId);
			}
			FuctionForm.FunsSelect funsSelect = new FuctionForm.FunsSelect(list);
			if (funsSelect.ShowDialog() == DialogResult.OK)
			{
				// The button is found again by rebuilding its name from buttonNo. For example, 5
				// becomes "hotKeyButton5".
				HotKeyButton hotKeyButton = this.tableLayoutPanelFuns.Controls.Cast<Control>().Where((Control a) => a.Name == "hotKeyButton" + buttonNo.ToString()).First<Control>() as HotKeyButton;
				hotKeyButton.labId = funsSelect.strId;
				hotKeyButton.labStr = funsSelect.strName;
			}
		}

		/// <summary>
		/// Supplies the font-size choices. Load matches SelectedValue against these keys, and
		/// Preview parses the selected key back into a float.
		/// </summary>
		private List<KeyValuePair<string, string>> Sizelist()
		{
			List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
			// This gives font sizes 8 to 24 inclusive, 17 entries. Key and Value are the same
			// text.
			for (int i = 8; i <= 24; i++)
			{
				list.Add(new KeyValuePair<string, string>(i.ToString(), i.ToString()));
			}
			return list;
		}

		/// <summary>
		/// Fills every control from RetailStyle and BufferList. Restore also calls this method with
		/// null arguments, so it must work on a form that is already filled.
		/// </summary>
		private void RetailSetInfo_Load(object sender, EventArgs e)
		{
			// loadStyle runs first, so the controls show the stored style and not an earlier
			// unsaved preview.
			_SysSetting.loadStyle();
			this.txtRetailLeftWeight.textBox.KeyPress += new KeyPressEventHandler(this.keyPress);
			// Nothing in this form resets IsPracticeModel after it is set here.
			_SysSetting.IsPracticeModel = true;
			// Each setting is true only when its stored text is exactly "1".
			this.checkRetailRightShowJin.Checked = (BufferList.GetSysSettingById("RetailRightShowJin").Value == "1");
			this.txtRetailLeftWeight.Text = _SysSetting.RetailStyle.RetailLeftWeight.ToString();
			// ItemsOrder must lie between -1 and 2 to match the three designer items. ComboBox
			// throws for any other index.
			this.ItemOrder.SelectedIndex = _SysSetting.RetailStyle.ItemsOrder;
			this.SameItemMerge.Checked = (BufferList.GetSysSettingById("SysNoMerge").Value != "1");
			this.AutomaticOrder.Checked = (BufferList.GetSysSettingById("AutomaticOrderTag").Value == "1");
			this.AutoSetVip.Checked = (BufferList.GetSysSettingById("Retail_AutoSetVip_Flag").Value == "1");
			this.IsMcodeFreshcheckBox.Checked = (BufferList.GetSysSettingById("IsMcodeFresh").Value == "1");
			this.SelectIndex = _SysSetting.RetailStyle.ItemShowType;
			// ItemShowType values 0 to 3 map to the caption pairs below. Any other value keeps the
			// designer captions.
			if (this.SelectIndex == 0)
			{
				this.labItemSelect.str1 = "商品编码";
				this.labItemSelect.str2 = "商品名称";
			}
			else
			{
				if (this.SelectIndex == 1)
				{
					this.labItemSelect.str1 = "商品条码";
					this.labItemSelect.str2 = "商品名称";
				}
				else
				{
					if (this.SelectIndex == 2 || this.SelectIndex == 3)
					{
						this.labItemSelect.str1 = "单价 /单位";
						this.labItemSelect.str2 = "商品名称";
					}
				}
			}
			if (this.SelectIndex == 3)
			{
				this.labItemSelect.IsShowPic = true;
			}
			else
			{
				this.labItemSelect.IsShowPic = false;
			}
			// The buttons come back in designer order, hotKeyButton4, 5 and then 6, so FunList[0]
			// fills hotKeyButton4. A FunList with more than three entries would index past this
			// list.
			List<Control> list = this.tableLayoutPanelFuns.Controls.Cast<Control>().Where((Control a) => a.Name.Contains("hotKeyButton")).ToList<Control>();
			// When FunList is null, the buttons keep the labId and labStr set in the designer.
			if (_SysSetting.RetailStyle.FunList != null)
			{
				using (List<string>.Enumerator enumerator = _SysSetting.RetailStyle.FunList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						string current = enumerator.Current;
						// The button is picked by the entry's first index in FunList. Each entry
						// must be "id,name" because parts[1] is read.
						HotKeyButton hotKeyButton = list[_SysSetting.RetailStyle.FunList.IndexOf(current)] as HotKeyButton;
						string[] parts = current.Split(new char[]
						{
							','
						});
						hotKeyButton.labId = parts[0];
						hotKeyButton.labStr = parts[1];
					}
				}
			}
			// Colors are stored as HTML color strings. Preview writes them back with
			// ColorTranslator.ToHtml, so the two directions match.
			this.MaxClsColor.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsBackGround);
			this.MaxClsLabColor.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsLabColor);
			this.MinClsColor.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MinClsBackGround);
			this.MinClsLabColor.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.MinClsLabColor);
			this.ItemColor.BackColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemBackGround);
			this.ItemLabColor.ForeColor = ColorTranslator.FromHtml(_SysSetting.RetailStyle.ItemLabColor);
			// Counts are shown exactly as stored. They are checked only when Preview reads them
			// through the getters.
			this.txtMaxClsCount_X.Text = _SysSetting.RetailStyle.MaxClsCount_X.ToString();
			this.txtMaxClsCount_Y.Text = _SysSetting.RetailStyle.MaxClsCount_Y.ToString();
			this.txtMinClsCount_X.Text = _SysSetting.RetailStyle.MinClsCount_X.ToString();
			this.txtMinClsCount_Y.Text = _SysSetting.RetailStyle.MinClsCount_Y.ToString();
			this.txtItemCount_X.Text = _SysSetting.RetailStyle.ItemCount_X.ToString();
			this.txtItemCount_Y.Text = _SysSetting.RetailStyle.ItemCount_Y.ToString();
			// ValueMember and DisplayMember are set before DataSource, so the binding uses Key and
			// Value as soon as the list arrives.
			this.txtMaxClsSize.ValueMember = "Key";
			this.txtMaxClsSize.DisplayMember = "Value";
			// Each combo box gets its own list. Sharing one DataSource would tie the three
			// selections together.
			this.txtMaxClsSize.DataSource = this.Sizelist();
			this.txtMinClsSize.ValueMember = "Key";
			this.txtMinClsSize.DisplayMember = "Value";
			this.txtMinClsSize.DataSource = this.Sizelist();
			this.txtItemSize.ValueMember = "Key";
			this.txtItemSize.DisplayMember = "Value";
			this.txtItemSize.DataSource = this.Sizelist();
			// SelectedValue must be a string to match the string Keys. A stored size outside 8 to
			// 24 leaves nothing selected, and Preview then falls back to 16.
			this.txtMaxClsSize.SelectedValue = _SysSetting.RetailStyle.MaxClsSize.ToString();
			this.txtMinClsSize.SelectedValue = _SysSetting.RetailStyle.MinClsSize.ToString();
			this.txtItemSize.SelectedValue = _SysSetting.RetailStyle.ItemSize.ToString();
		}

		/// <summary>
		/// Saves the whole form: RetailStyle goes to XML and five flags go through BufferList. An
		/// ExceptionInfo from any step is shown as a message, and the steps after it are skipped.
		/// </summary>
		private void enterCon1_Click(object sender, EventArgs e)
		{
			try
			{
				// Preview runs first with a null sender, so it copies the form into RetailStyle
				// without opening a dialog and rethrows any ExceptionInfo. A bad field therefore
				// stops the save before the XML or any setting is written.
				this.enterConPreview_Click(null, null);
				_SysSetting.SavetoXml(_SysSetting.RetailStyle);
				// This flag is written with true and three empty strings. The other four pass
				// false, a caption, a default of "1" and a value description.
				BufferList.UpdateSessting("RetailRightShowJin", this.checkRetailRightShowJin.Checked ? "1" : "0", true, "", "", "");
				// The stored flag is inverted: a ticked "merge" box writes "0" and an unticked one
				// writes "1". This matches the read in Load, where "1" unticks the box.
				BufferList.UpdateSessting("SysNoMerge", this.SameItemMerge.Checked ? "0" : "1", false, "销售相同商品合并", "1", "0、合并；1、不合并");
				BufferList.UpdateSessting("AutomaticOrderTag", this.AutomaticOrder.Checked ? "1" : "0", false, "商城订单自动接单", "1", "0、手动；1、自动");
				BufferList.UpdateSessting("Retail_AutoSetVip_Flag", this.AutoSetVip.Checked ? "1" : "0", false, "前台销售自动弹出刷会员卡窗口", "1", "0、手动；1、自动");
				BufferList.UpdateSessting("IsMcodeFresh", this.IsMcodeFreshcheckBox.Checked ? "1" : "0", false, "助记码只检索生鲜商品", "1", "0、否；1、是");
				// The class lists are reloaded after the settings are written, so they are built
				// from the new values.
				BufferList.LoadCanShowCls();
				BufferList.LoadCanRetailCls();
				MessageHelper.ShowInfo("设置成功", null);
			}
			catch (ExceptionInfo ex)
			{
				MessageHelper.ShowInfo(ex.Info, null);
			}
		}

		/// <summary>
		/// Copies the controls into RetailStyle one field at a time. When a getter throws, fields
		/// assigned earlier keep their new values. For example, a width of 200 fails only after
		/// ItemShowType and ItemsOrder are already set and the re-sort has run.
		/// </summary>
		private void enterConPreview_Click(object sender, EventArgs e)
		{
			try
			{
				_SysSetting.RetailStyle.ItemShowType = this.SelectIndex;
				// The cached item list is re-sorted only when the order actually changes. This
				// avoids a re-sort on every preview.
				if (_SysSetting.RetailStyle.ItemsOrder != this.ItemOrder.SelectedIndex)
				{
					_SysSetting.RetailStyle.ItemsOrder = this.ItemOrder.SelectedIndex;
					// The cache is re-sorted at once, before the remaining fields are validated.
					MiraRen.CacheInfo.ItemListStor(this.ItemOrder.SelectedIndex);
				}
				// The getters below throw ExceptionInfo on bad input. The order of these lines
				// decides which error the user sees first.
				_SysSetting.RetailStyle.RetailLeftWeight = this.RetailLeftWeight;
				_SysSetting.RetailStyle.MaxClsCount_X = this.MaxClsCount_X;
				_SysSetting.RetailStyle.MaxClsCount_Y = this.MaxClsCount_Y;
				_SysSetting.RetailStyle.MaxClsBackGround = ColorTranslator.ToHtml(this.MaxClsColor.BackColor);
				_SysSetting.RetailStyle.MaxClsLabColor = ColorTranslator.ToHtml(this.MaxClsLabColor.ForeColor);
				_SysSetting.RetailStyle.MinClsCount_X = this.MinClsCount_X;
				_SysSetting.RetailStyle.MinClsCount_Y = this.MinClsCount_Y;
				_SysSetting.RetailStyle.MinClsBackGround = ColorTranslator.ToHtml(this.MinClsColor.BackColor);
				_SysSetting.RetailStyle.MinClsLabColor = ColorTranslator.ToHtml(this.MinClsLabColor.ForeColor);
				_SysSetting.RetailStyle.ItemCount_X = this.ItemCount_X;
				_SysSetting.RetailStyle.ItemCount_Y = this.ItemCount_Y;
				_SysSetting.RetailStyle.ItemBackGround = ColorTranslator.ToHtml(this.ItemColor.BackColor);
				_SysSetting.RetailStyle.ItemLabColor = ColorTranslator.ToHtml(this.ItemLabColor.ForeColor);
				// With no size selected, 16 is used. SelectedValue is the string Key from Sizelist
				// and is parsed back to a float.
				_SysSetting.RetailStyle.MaxClsSize = ((this.txtMaxClsSize.SelectedValue == null) ? 16f : Convert.ToSingle(this.txtMaxClsSize.SelectedValue.ToString()));
				_SysSetting.RetailStyle.MinClsSize = ((this.txtMinClsSize.SelectedValue == null) ? 16f : Convert.ToSingle(this.txtMinClsSize.SelectedValue.ToString()));
				_SysSetting.RetailStyle.ItemSize = ((this.txtItemSize.SelectedValue == null) ? 16f : Convert.ToSingle(this.txtItemSize.SelectedValue.ToString()));
				// Fonts are stored as invariant strings in pixel units with charset 134.
				// NewItemLabFont reuses the item size.
				_SysSetting.RetailStyle.MaxClsLabFont = new FontConverter().ConvertToInvariantString(new System.Drawing.Font("微软雅黑", _SysSetting.RetailStyle.MaxClsSize, FontStyle.Regular, GraphicsUnit.Pixel, 134));
				_SysSetting.RetailStyle.MinClsLabFont = new FontConverter().ConvertToInvariantString(new System.Drawing.Font("微软雅黑", _SysSetting.RetailStyle.MinClsSize, FontStyle.Regular, GraphicsUnit.Pixel, 134));
				_SysSetting.RetailStyle.ItemLabFont = new FontConverter().ConvertToInvariantString(new System.Drawing.Font("微软雅黑", _SysSetting.RetailStyle.ItemSize, FontStyle.Regular, GraphicsUnit.Pixel, 134));
				_SysSetting.RetailStyle.NewItemLabFont = new FontConverter().ConvertToInvariantString(new System.Drawing.Font("微软雅黑", _SysSetting.RetailStyle.ItemSize, FontStyle.Regular, GraphicsUnit.Pixel, 134));
				// The list order follows the order of Controls, the same order Load uses to fill
				// the buttons. That keeps each FunList slot tied to the same button.
				List<Control> list = (from a in this.tableLayoutPanelFuns.Controls.Cast<Control>()
				where a.Name.Contains("hotKeyButton")
				select a).ToList<Control>();
				for (int i = 0; i < list.Count<Control>(); i++)
				{
					HotKeyButton hotKeyButton = list[i] as HotKeyButton;
					// FunList is written by position and is never resized. It must already hold at
					// least as many entries as there are hotKeyButton controls.
					_SysSetting.RetailStyle.FunList[i] = hotKeyButton.labId + "," + hotKeyButton.labStr;
				}
				// A null sender means the call came from Save. In that case the preview dialog is
				// skipped and validation errors are rethrown to the caller instead of shown here.
				if (sender != null)
				{
					new RetailPagePreview().ShowDialog();
				}
			}
			catch (ExceptionInfo ex)
			{
				if (sender != null)
				{
					MessageHelper.ShowInfo(ex.Info, null);
				}
				else
				{
					throw ex;
				}
			}
		}

		/// <summary>
		/// Runs the form's shortcuts before the focused control sees the key. The message is then
		/// always passed to the base, so the shortcut does not mark the key as handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			int WM_KEYDOWN = 256;
			int WM_SYSKEYDOWN = 260;
			// 256 and 260 are WM_KEYDOWN and WM_SYSKEYDOWN, so each shortcut fires once per press.
			// Key-up messages are ignored.
			if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
			{
				switch (keyData)
				{
				case Keys.Escape:
					this.enterClose_Click(null, null);
					break;
				// Enter saves from anywhere on the form, including while a text box has focus.
				case Keys.Return:
					this.enterCon1_Click(null, null);
					break;
				// The restore handler still asks for confirmation, so F1 alone does not delete
				// anything.
				case Keys.F1:
					this.enterConRestore_Click(null, null);
					break;
				case Keys.F2:
					// The preview button is passed as the sender so the dialog opens. Passing null
					// here would make F2 act as a silent validation only.
					this.enterConPreview_Click(this.enterConPreview, null);
					break;
				// F3 opens the same dialog as the button, with the same "0" argument.
				case Keys.F3:
					this.enterItemOrClsDisplay_Click(null, null);
					break;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Only Preview reads this property, so validation happens only there. A failed parse
		/// defaults to 0, which falls outside the range.
		/// </summary>
		private int RetailLeftWeight
		{
			get
			{
				// Non-numeric or empty text becomes 0 and is rejected. The accepted range is 300
				// to 900 inclusive.
				int width = Quanerel.Core.BaseUtil.VarToInt(this.txtRetailLeftWeight.Text, 0);
				if (width < 300 || width > 900)
				{
					throw new ExceptionInfo("销售区域宽度必须大于300并且小于900");
				}
				return width;
			}
		}

		/// <summary>
		/// Zero passes and only negative values are rejected. For example, "0" returns 0.
		/// </summary>
		private int MaxClsCount_X
		{
			get
			{
				int count = Quanerel.Core.BaseUtil.VarToInt(this.txtMaxClsCount_X.Text);
				if (count < 0)
				{
					throw new ExceptionInfo("小类横向个数必须大于-1");
				}
				return count;
			}
		}

		/// <summary>
		/// Any value from -1 up passes. For example, "-1" returns -1 and "-2" throws.
		/// </summary>
		private int MaxClsCount_Y
		{
			get
			{
				int count = Quanerel.Core.BaseUtil.VarToInt(this.txtMaxClsCount_Y.Text);
				if (count < -1)
				{
					throw new ExceptionInfo("小类纵向个数必须大于-1");
				}
				return count;
			}
		}

		/// <summary>
		/// Same check as MaxClsCount_X: zero passes and negative values throw.
		/// </summary>
		private int MinClsCount_X
		{
			get
			{
				int count = Quanerel.Core.BaseUtil.VarToInt(this.txtMinClsCount_X.Text);
				if (count < 0)
				{
					throw new ExceptionInfo("小类横向个数必须大于-1");
				}
				return count;
			}
		}

		/// <summary>
		/// Same check as MaxClsCount_Y: -1 passes and -2 throws.
		/// </summary>
		private int MinClsCount_Y
		{
			get
			{
				int count = Quanerel.Core.BaseUtil.VarToInt(this.txtMinClsCount_Y.Text);
				if (count < -1)
				{
					throw new ExceptionInfo("小类纵向个数必须大于-1");
				}
				return count;
			}
		}

		/// <summary>
		/// Worked range: "2" throws, "3" and "19" pass, and "20" throws.
		/// </summary>
		private int ItemCount_X
		{
			get
			{
				int count = Quanerel.Core.BaseUtil.VarToInt(this.txtItemCount_X.Text);
				// The accepted range is 3 to 19 inclusive. The text boxes allow at most two
				// characters.
				if (count <= 2 || count > 19)
				{
					throw new ExceptionInfo("商品横向个数必须大于2并且小于20");
				}
				return count;
			}
		}

		private int ItemCount_Y
		{
			get
			{
				int count = Quanerel.Core.BaseUtil.VarToInt(this.txtItemCount_Y.Text);
				// Three or more is required, with no upper bound beyond the two-character limit.
				if (count <= 2)
				{
					throw new ExceptionInfo("商品纵向个数必须大于2");
				}
				return count;
			}
		}

		/// <summary>
		/// The count text boxes have no key filter, so for them the getters are the only check.
		/// </summary>
		private void keyPress(object sender, KeyPressEventArgs e)
		{
			// Only digits and Backspace can be typed. Pasted text is not filtered here, so the
			// getters still validate it.
			if (e.KeyChar != '\b' && !char.IsDigit(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		private void RetailSetInfo_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Reloading on close drops any preview changes that were never saved back into
			// RetailStyle.
			_SysSetting.loadStyle();
		}

		/// <summary>
		/// Restore only resets the style file. The BufferList flags keep their values, and Load
		/// reads them back into the check boxes unchanged. The defaults are written to disk only
		/// when the user saves.
		/// </summary>
		private void enterConRestore_Click(object sender, EventArgs e)
		{
			if (MessageHelper.ShowYesNo("确定恢复默认设置吗?") == DialogResult.Yes)
			{
				// Deleting the saved style file makes loadStyle fall back to defaults. The form is
				// then refilled from those defaults.
				string stylePath = Application.StartupPath + "\\RetailStyle.xml";
				if (File.Exists(stylePath))
				{
					File.Delete(stylePath);
				}
				_SysSetting.loadStyle();
				// Load is re-run, so the sender is null here as well. The KeyPress handler is
				// attached again on every restore.
				this.RetailSetInfo_Load(null, null);
			}
		}

		/// <summary>
		/// Opens the picture download dialog modally and reads no result from it.
		/// </summary>
		private void enterPicDownLoad_Click(object sender, EventArgs e)
		{
			new MainMenu.FrmPicDownLoad().ShowDialog();
		}

		/// <summary>
		/// Shared by the button and F3. It opens the dialog modally and refreshes nothing in this
		/// form afterwards.
		/// </summary>
		private void enterItemOrClsDisplay_Click(object sender, EventArgs e)
		{
			new MainMenu.SystemSetting.FrmItemOrClsDisplay("0").ShowDialog();
		}

		/// <summary>
		/// Disposes the designer components, then lets the base form release its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and places every control, wires the Click, Load and FormClosed handlers, and
		/// sets the hot-key defaults that remain when RetailStyle.FunList is null.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetailSetInfo));
			this.panel1 = new Panel();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.panel29 = new Panel();
			this.label2 = new Label();
			this.tableLayoutPanelFuns = new TableLayoutPanel();
			this.hotKeyButton4 = new HotKeyButton();
			this.hotKeyButton5 = new HotKeyButton();
			this.hotKeyButton6 = new HotKeyButton();
			this.labButton1 = new labButton();
			this.panel3 = new Panel();
			this.enterClose = new UserControls.enterCon();
			this.enterCon1 = new UserControls.enterCon();
			this.enterConPreview = new UserControls.enterCon();
			this.enterConRestore = new UserControls.enterCon();
			this.panel4 = new Panel();
			this.panel6 = new Panel();
			this.panel7 = new Panel();
			this.panel22 = new Panel();
			this.ItemOrder = new ComboBox();
			this.label1 = new Label();
			this.txtRetailLeftWeight = new UserControls.TextBox.TextBoxFall();
			this.checkRetailRightShowJin = new CheckBox();
			this.label3 = new Label();
			this.label10 = new Label();
			this.panel9 = new Panel();
			this.enterItemOrClsDisplay = new UserControls.enterCon();
			this.panel15 = new Panel();
			this.enterPicDownLoad = new UserControls.enterCon();
			this.enterCon2 = new UserControls.enterCon();
			this.labItemSelect = new UserControls.Btn.labItemSelect();
			this.panel20 = new Panel();
			this.tablePanColor = new TableLayoutPanel();
			this.ItemLabColorSet = new Panel();
			this.MinClsLabColorSet = new Panel();
			this.MaxClsLabColorSet = new Panel();
			this.MaxClsColor = new Panel();
			this.MaxClsLabColor = new Label();
			this.MinClsColor = new Panel();
			this.MinClsLabColor = new Label();
			this.ItemColor = new Panel();
			this.ItemLabColor = new Label();
			this.label5 = new Label();
			this.MaxClsColorSet = new Panel();
			this.label6 = new Label();
			this.label7 = new Label();
			this.panel10 = new Panel();
			this.txtMaxClsCount_X = new System.Windows.Forms.TextBox();
			this.panel11 = new Panel();
			this.txtMaxClsCount_Y = new System.Windows.Forms.TextBox();
			this.MinClsColorSet = new Panel();
			this.panel13 = new Panel();
			this.txtMinClsCount_X = new System.Windows.Forms.TextBox();
			this.panel14 = new Panel();
			this.txtMinClsCount_Y = new System.Windows.Forms.TextBox();
			this.ItemColorSet = new Panel();
			this.panel16 = new Panel();
			this.txtItemCount_X = new System.Windows.Forms.TextBox();
			this.panel17 = new Panel();
			this.txtItemCount_Y = new System.Windows.Forms.TextBox();
			this.label11 = new Label();
			this.label16 = new Label();
			this.panel26 = new Panel();
			this.txtMinClsSize = new ComboBox();
			this.panel25 = new Panel();
			this.txtMaxClsSize = new ComboBox();
			this.panel27 = new Panel();
			this.txtItemSize = new ComboBox();
			this.label4 = new Label();
			this.label12 = new Label();
			this.label13 = new Label();
			this.label14 = new Label();
			this.panel2 = new Panel();
			this.panel5 = new Panel();
			this.panel8 = new Panel();
			this.panel12 = new Panel();
			this.panel18 = new Panel();
			this.panel19 = new Panel();
			this.panel21 = new Panel();
			this.panel23 = new Panel();
			this.panel24 = new Panel();
			this.panel28 = new Panel();
			this.panel30 = new Panel();
			this.AutoSetVip = new CheckBox();
			this.IsMcodeFreshcheckBox = new CheckBox();
			this.SameItemMerge = new CheckBox();
			this.AutomaticOrder = new CheckBox();
			this.label8 = new Label();
			this.panel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanelFuns.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel7.SuspendLayout();
			this.panel22.SuspendLayout();
			this.panel9.SuspendLayout();
			this.panel15.SuspendLayout();
			this.panel20.SuspendLayout();
			this.tablePanColor.SuspendLayout();
			this.MaxClsColor.SuspendLayout();
			this.MinClsColor.SuspendLayout();
			this.ItemColor.SuspendLayout();
			this.panel10.SuspendLayout();
			this.panel11.SuspendLayout();
			this.panel13.SuspendLayout();
			this.panel14.SuspendLayout();
			this.panel16.SuspendLayout();
			this.panel17.SuspendLayout();
			this.panel26.SuspendLayout();
			this.panel25.SuspendLayout();
			this.panel27.SuspendLayout();
			this.panel30.SuspendLayout();
			this.SuspendLayout();
			this.panel1.Controls.Add(this.tableLayoutPanel1);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Location = new Point(20, 5);
			this.panel1.Margin = new Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(604, 598);
			this.panel1.TabIndex = 0;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			this.tableLayoutPanel1.Controls.Add(this.panel29, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.label2, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelFuns, 1, 14);
			this.tableLayoutPanel1.Controls.Add(this.panel3, 1, 20);
			this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 19);
			this.tableLayoutPanel1.Controls.Add(this.panel6, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel7, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.panel9, 1, 8);
			this.tableLayoutPanel1.Controls.Add(this.panel15, 1, 11);
			this.tableLayoutPanel1.Controls.Add(this.panel20, 1, 17);
			this.tableLayoutPanel1.Controls.Add(this.label4, 1, 6);
			this.tableLayoutPanel1.Controls.Add(this.label12, 1, 9);
			this.tableLayoutPanel1.Controls.Add(this.label13, 1, 12);
			this.tableLayoutPanel1.Controls.Add(this.label14, 1, 15);
			this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 6);
			this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 9);
			this.tableLayoutPanel1.Controls.Add(this.panel8, 0, 12);
			this.tableLayoutPanel1.Controls.Add(this.panel12, 0, 15);
			this.tableLayoutPanel1.Controls.Add(this.panel18, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.panel19, 0, 7);
			this.tableLayoutPanel1.Controls.Add(this.panel21, 0, 10);
			this.tableLayoutPanel1.Controls.Add(this.panel23, 0, 13);
			this.tableLayoutPanel1.Controls.Add(this.panel24, 0, 16);
			this.tableLayoutPanel1.Controls.Add(this.panel28, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.panel30, 1, 5);
			this.tableLayoutPanel1.Controls.Add(this.label8, 1, 3);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(0, 0);
			this.tableLayoutPanel1.Margin = new Padding(0, 2, 0, 2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 21;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1f));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 55f));
			this.tableLayoutPanel1.Size = new Size(604, 598);
			this.tableLayoutPanel1.TabIndex = 168;
			this.panel29.BackColor = Color.Gainsboro;
			this.tableLayoutPanel1.SetColumnSpan(this.panel29, 2);
			this.panel29.Dock = DockStyle.Fill;
			this.panel29.Location = new Point(0, 73);
			this.panel29.Margin = new Padding(0);
			this.panel29.Name = "panel29";
			this.panel29.Size = new Size(604, 1);
			this.panel29.TabIndex = 24;
			this.label2.AutoSize = true;
			this.label2.Dock = DockStyle.Fill;
			this.label2.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label2.ForeColor = Color.FromArgb(51, 51, 51, 51);
			this.label2.Location = new Point(23, 0);
			this.label2.Name = "label2";
			this.label2.Size = new Size(578, 20);
			this.label2.TabIndex = 0;
			this.label2.Text = "商品列表设置";
			this.label2.TextAlign = ContentAlignment.MiddleLeft;
			this.tableLayoutPanelFuns.ColumnCount = 4;
			this.tableLayoutPanelFuns.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
			this.tableLayoutPanelFuns.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
			this.tableLayoutPanelFuns.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
			this.tableLayoutPanelFuns.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
			this.tableLayoutPanelFuns.Controls.Add(this.hotKeyButton4, 0, 0);
			this.tableLayoutPanelFuns.Controls.Add(this.hotKeyButton5, 1, 0);
			this.tableLayoutPanelFuns.Controls.Add(this.hotKeyButton6, 2, 0);
			this.tableLayoutPanelFuns.Controls.Add(this.labButton1, 3, 0);
			this.tableLayoutPanelFuns.Location = new Point(20, 314);
			this.tableLayoutPanelFuns.Margin = new Padding(0, 8, 0, 2);
			this.tableLayoutPanelFuns.Name = "tableLayoutPanelFuns";
			this.tableLayoutPanelFuns.Padding = new Padding(2);
			this.tableLayoutPanelFuns.RowCount = 1;
			this.tableLayoutPanelFuns.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			this.tableLayoutPanelFuns.RowStyles.Add(new RowStyle(SizeType.Absolute, 46f));
			this.tableLayoutPanelFuns.Size = new Size(356, 50);
			this.tableLayoutPanelFuns.TabIndex = 0;
			this.hotKeyButton4.BackColor = Color.FromArgb(252, 252, 252);
			this.hotKeyButton4.BackgroundImageLayout = ImageLayout.Stretch;
			this.hotKeyButton4.BorderColor = Color.FromArgb(221, 221, 221);
			this.hotKeyButton4.Dock = DockStyle.Fill;
			this.hotKeyButton4.IsPaintBorder = true;
			this.hotKeyButton4.labHotKey = "";
			this.hotKeyButton4.labId = "10011";
			this.hotKeyButton4.labStr = "钱箱";
			this.hotKeyButton4.labStrColor = Color.FromArgb(51, 51, 51);
			this.hotKeyButton4.labStrFont = new System.Drawing.Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.hotKeyButton4.Location = new Point(4, 4);
			this.hotKeyButton4.Margin = new Padding(2);
			this.hotKeyButton4.Name = "hotKeyButton4";
			this.hotKeyButton4.Padding = new Padding(2);
			this.hotKeyButton4.Size = new Size(84, 42);
			this.hotKeyButton4.TabIndex = 4;
			this.hotKeyButton4.Click += new EventHandler(this.FunClick);
			this.hotKeyButton5.BackColor = Color.FromArgb(252, 252, 252);
			this.hotKeyButton5.BackgroundImageLayout = ImageLayout.Stretch;
			this.hotKeyButton5.BorderColor = Color.FromArgb(221, 221, 221);
			this.hotKeyButton5.Dock = DockStyle.Fill;
			this.hotKeyButton5.IsPaintBorder = true;
			this.hotKeyButton5.labHotKey = "";
			this.hotKeyButton5.labId = "10009";
			this.hotKeyButton5.labStr = "赠送";
			this.hotKeyButton5.labStrColor = Color.FromArgb(51, 51, 51);
			this.hotKeyButton5.labStrFont = new System.Drawing.Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.hotKeyButton5.Location = new Point(92, 4);
			this.hotKeyButton5.Margin = new Padding(2);
			this.hotKeyButton5.Name = "hotKeyButton5";
			this.hotKeyButton5.Padding = new Padding(2);
			this.hotKeyButton5.Size = new Size(84, 42);
			this.hotKeyButton5.TabIndex = 5;
			this.hotKeyButton5.Click += new EventHandler(this.FunClick);
			this.hotKeyButton6.BackColor = Color.FromArgb(252, 252, 252);
			this.hotKeyButton6.BackgroundImageLayout = ImageLayout.Stretch;
			this.hotKeyButton6.BorderColor = Color.FromArgb(221, 221, 221);
			this.hotKeyButton6.Dock = DockStyle.Fill;
			this.hotKeyButton6.IsPaintBorder = true;
			this.hotKeyButton6.labHotKey = "";
			this.hotKeyButton6.labId = "115";
			this.hotKeyButton6.labStr = "会员管理";
			this.hotKeyButton6.labStrColor = Color.FromArgb(51, 51, 51);
			this.hotKeyButton6.labStrFont = new System.Drawing.Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.hotKeyButton6.Location = new Point(180, 4);
			this.hotKeyButton6.Margin = new Padding(2);
			this.hotKeyButton6.Name = "hotKeyButton6";
			this.hotKeyButton6.Padding = new Padding(2);
			this.hotKeyButton6.Size = new Size(84, 42);
			this.hotKeyButton6.TabIndex = 6;
			this.hotKeyButton6.Click += new EventHandler(this.FunClick);
			this.labButton1.BackColor = Color.FromArgb(199, 199, 199);
			this.labButton1.BackgroundImageLayout = ImageLayout.Stretch;
			this.labButton1.defaultColor = Color.FromArgb(199, 199, 199);
			this.labButton1.defaultForeColor = Color.Empty;
			this.labButton1.Dock = DockStyle.Fill;
			this.labButton1.Enabled = false;
			this.labButton1.labFont = new System.Drawing.Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.labButton1.labForeColor = SystemColors.ControlText;
			this.labButton1.labText = "更多";
			this.labButton1.Location = new Point(268, 4);
			this.labButton1.Margin = new Padding(2);
			this.labButton1.Name = "labButton1";
			this.labButton1.Size = new Size(84, 42);
			this.labButton1.TabIndex = 7;
			this.labButton1.Visible = false;
			this.panel3.Controls.Add(this.enterClose);
			this.panel3.Controls.Add(this.enterCon1);
			this.panel3.Controls.Add(this.enterConPreview);
			this.panel3.Controls.Add(this.enterConRestore);
			this.panel3.Dock = DockStyle.Fill;
			this.panel3.Location = new Point(20, 543);
			this.panel3.Margin = new Padding(0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(584, 55);
			this.panel3.TabIndex = 1;
			this.enterClose.BackgroundImage = (Image)resources.GetObject("enterClose.BackgroundImage");
			this.enterClose.BackgroundImageLayout = ImageLayout.Stretch;
			this.enterClose.defaultBackImage = (Image)resources.GetObject("enterClose.defaultBackImage");
			this.enterClose.IsActive = 0;
			this.enterClose.labColor = Color.FromArgb(51, 51, 51);
			this.enterClose.labFont = new System.Drawing.Font("微软雅黑", 15f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.enterClose.labImageLayout = ImageLayout.Stretch;
			this.enterClose.labStrText = "退出(Esc)";
			this.enterClose.Location = new Point(150, 8);
			this.enterClose.Name = "enterClose";
			this.enterClose.Size = new Size(97, 39);
			this.enterClose.TabIndex = 158;
			this.enterClose.Click += new EventHandler(this.enterClose_Click);
			this.enterCon1.BackgroundImage = (Image)resources.GetObject("enterCon1.BackgroundImage");
			this.enterCon1.BackgroundImageLayout = ImageLayout.Stretch;
			this.enterCon1.defaultBackImage = (Image)resources.GetObject("enterCon1.defaultBackImage");
			this.enterCon1.IsActive = 0;
			this.enterCon1.labColor = Color.FromArgb(232, 239, 251);
			this.enterCon1.labFont = new System.Drawing.Font("微软雅黑", 15f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.enterCon1.labImageLayout = ImageLayout.Stretch;
			this.enterCon1.labStrText = "确定(Enter)";
			this.enterCon1.Location = new Point(471, 8);
			this.enterCon1.Name = "enterCon1";
			this.enterCon1.Size = new Size(97, 39);
			this.enterCon1.TabIndex = 159;
			this.enterCon1.Click += new EventHandler(this.enterCon1_Click);
			this.enterConPreview.BackgroundImage = (Image)resources.GetObject("enterConPreview.BackgroundImage");
			this.enterConPreview.BackgroundImageLayout = ImageLayout.Stretch;
			this.enterConPreview.defaultBackImage = (Image)resources.GetObject("enterConPreview.defaultBackImage");
			this.enterConPreview.IsActive = 0;
			this.enterConPreview.labColor = Color.FromArgb(232, 239, 251);
			this.enterConPreview.labFont = new System.Drawing.Font("微软雅黑", 15f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.enterConPreview.labImageLayout = ImageLayout.Stretch;
			this.enterConPreview.labStrText = "预览(F2)";
			this.enterConPreview.Location = new Point(363, 8);
			this.enterConPreview.Name = "enterConPreview";
			this.enterConPreview.Size = new Size(97, 39);
			this.enterConPreview.TabIndex = 160;
			this.enterConPreview.Click += new EventHandler(this.enterConPreview_Click);
			this.enterConRestore.BackgroundImage = global::BravoVo.Properties.Resources.btnBlue;
			this.enterConRestore.BackgroundImageLayout = ImageLayout.Stretch;
			this.enterConRestore.defaultBackImage = global::BravoVo.Properties.Resources.btnBlue;
			this.enterConRestore.IsActive = 0;
			this.enterConRestore.labColor = Color.FromArgb(232, 239, 251);
			this.enterConRestore.labFont = new System.Drawing.Font("微软雅黑", 15f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.enterConRestore.labImageLayout = ImageLayout.Stretch;
			this.enterConRestore.labStrText = "恢复默认(F1)";
			this.enterConRestore.Location = new Point(259, 8);
			this.enterConRestore.Name = "enterConRestore";
			this.enterConRestore.Size = new Size(97, 39);
			this.enterConRestore.TabIndex = 161;
			this.enterConRestore.Click += new EventHandler(this.enterConRestore_Click);
			this.panel4.BackColor = Color.Gainsboro;
			this.tableLayoutPanel1.SetColumnSpan(this.panel4, 2);
			this.panel4.Dock = DockStyle.Fill;
			this.panel4.Location = new Point(0, 542);
			this.panel4.Margin = new Padding(0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new Size(604, 1);
			this.panel4.TabIndex = 2;
			this.panel6.BackgroundImage = global::BravoVo.Properties.Resources.syssettingtitle;
			this.panel6.BackgroundImageLayout = ImageLayout.Center;
			this.panel6.Location = new Point(0, 0);
			this.panel6.Margin = new Padding(0);
			this.panel6.Name = "panel6";
			this.panel6.Size = new Size(20, 20);
			this.panel6.TabIndex = 4;
			this.panel7.AutoSize = true;
			this.panel7.Controls.Add(this.panel22);
			this.panel7.Controls.Add(this.label1);
			this.panel7.Controls.Add(this.txtRetailLeftWeight);
			this.panel7.Controls.Add(this.checkRetailRightShowJin);
			this.panel7.Controls.Add(this.label3);
			this.panel7.Controls.Add(this.label10);
			this.panel7.Dock = DockStyle.Fill;
			this.panel7.Location = new Point(20, 23);
			this.panel7.Margin = new Padding(0, 2, 0, 0);
			this.panel7.Name = "panel7";
			this.panel7.Size = new Size(584, 30);
			this.panel7.TabIndex = 5;
			this.panel22.BackColor = Color.FromArgb(231, 231, 231);
			this.panel22.Controls.Add(this.ItemOrder);
			this.panel22.Location = new Point(442, 0);
			this.panel22.Margin = new Padding(0);
			this.panel22.Name = "panel22";
			this.panel22.Padding = new Padding(1);
			this.panel22.Size = new Size(130, 29);
			this.panel22.TabIndex = 168;
			this.ItemOrder.Dock = DockStyle.Fill;
			this.ItemOrder.FlatStyle = FlatStyle.Popup;
			this.ItemOrder.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.ItemOrder.ForeColor = Color.FromArgb(51, 51, 51);
			this.ItemOrder.FormattingEnabled = true;
			this.ItemOrder.Items.AddRange(new object[]
			{
				"编码",
				"价格【从低到高】",
				"价格【从高到低】"
			});
			this.ItemOrder.Location = new Point(1, 1);
			this.ItemOrder.Margin = new Padding(0);
			this.ItemOrder.Name = "ItemOrder";
			this.ItemOrder.Size = new Size(128, 27);
			this.ItemOrder.TabIndex = 167;
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label1.ForeColor = Color.FromArgb(51, 51, 51);
			this.label1.Location = new Point(0, 6);
			this.label1.Name = "label1";
			this.label1.Size = new Size(87, 19);
			this.label1.TabIndex = 154;
			this.label1.Text = "销售区域宽度";
			this.txtRetailLeftWeight.AutoSize = true;
			this.txtRetailLeftWeight.BackColor = Color.FromArgb(242, 249, 255);
			this.txtRetailLeftWeight.BorderColor = Color.FromArgb(197, 197, 197);
			this.txtRetailLeftWeight.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.txtRetailLeftWeight.ForeColor = Color.FromArgb(51, 51, 51);
			this.txtRetailLeftWeight.Location = new Point(102, 1);
			this.txtRetailLeftWeight.Margin = new Padding(0);
			this.txtRetailLeftWeight.MaxLength = 32767;
			this.txtRetailLeftWeight.Multiline = false;
			this.txtRetailLeftWeight.Name = "txtRetailLeftWeight";
			this.txtRetailLeftWeight.PasswordChar = '\0';
			this.txtRetailLeftWeight.ReadOnly = false;
			this.txtRetailLeftWeight.Size = new Size(68, 27);
			this.txtRetailLeftWeight.TabIndex = 165;
			this.txtRetailLeftWeight.TextAlignn = HorizontalAlignment.Left;
			this.txtRetailLeftWeight.TextIndex = 0;
			this.txtRetailLeftWeight.UseSystemPasswordChar = false;
			this.checkRetailRightShowJin.AutoSize = true;
			this.checkRetailRightShowJin.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.checkRetailRightShowJin.ForeColor = Color.FromArgb(51, 51, 51);
			this.checkRetailRightShowJin.Location = new Point(220, 4);
			this.checkRetailRightShowJin.Name = "checkRetailRightShowJin";
			this.checkRetailRightShowJin.Size = new Size(132, 23);
			this.checkRetailRightShowJin.TabIndex = 163;
			this.checkRetailRightShowJin.Text = "商品列表显示市斤";
			this.checkRetailRightShowJin.UseVisualStyleBackColor = true;
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label3.ForeColor = Color.FromArgb(51, 51, 51);
			this.label3.Location = new Point(176, 6);
			this.label3.Name = "label3";
			this.label3.Size = new Size(24, 19);
			this.label3.TabIndex = 162;
			this.label3.Text = "px";
			this.label10.AutoSize = true;
			this.label10.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label10.ForeColor = Color.FromArgb(51, 51, 51);
			this.label10.Location = new Point(371, 6);
			this.label10.Name = "label10";
			this.label10.Size = new Size(61, 19);
			this.label10.TabIndex = 166;
			this.label10.Text = "商品排序";
			this.panel9.AutoSize = true;
			this.panel9.Controls.Add(this.enterItemOrClsDisplay);
			this.panel9.Dock = DockStyle.Fill;
			this.panel9.Location = new Point(20, 145);
			this.panel9.Margin = new Padding(0);
			this.panel9.Name = "panel9";
			this.panel9.Size = new Size(584, 39);
			this.panel9.TabIndex = 7;
			this.enterItemOrClsDisplay.BackColor = Color.FromArgb(192, 255, 255);
			this.enterItemOrClsDisplay.BackgroundImage = (Image)resources.GetObject("enterItemOrClsDisplay.BackgroundImage");
			this.enterItemOrClsDisplay.BackgroundImageLayout = ImageLayout.Stretch;
			this.enterItemOrClsDisplay.defaultBackImage = (Image)resources.GetObject("enterItemOrClsDisplay.defaultBackImage");
			this.enterItemOrClsDisplay.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.enterItemOrClsDisplay.IsActive = 0;
			this.enterItemOrClsDisplay.labColor = Color.FromArgb(51, 51, 51);
			this.enterItemOrClsDisplay.labFont = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.enterItemOrClsDisplay.labImageLayout = ImageLayout.Stretch;
			this.enterItemOrClsDisplay.labStrText = "屏蔽商品范围(F3)";
			this.enterItemOrClsDisplay.Location = new Point(2, 3);
			this.enterItemOrClsDisplay.Margin = new Padding(4, 5, 4, 5);
			this.enterItemOrClsDisplay.Name = "enterItemOrClsDisplay";
			this.enterItemOrClsDisplay.Size = new Size(123, 31);
			this.enterItemOrClsDisplay.TabIndex = 134;
			this.enterItemOrClsDisplay.Click += new EventHandler(this.enterItemOrClsDisplay_Click);
			this.panel15.AutoSize = true;
			this.panel15.Controls.Add(this.enterPicDownLoad);
			this.panel15.Controls.Add(this.enterCon2);
			this.panel15.Controls.Add(this.labItemSelect);
			this.panel15.Dock = DockStyle.Fill;
			this.panel15.Location = new Point(20, 205);
			this.panel15.Margin = new Padding(0);
			this.panel15.Name = "panel15";
			this.panel15.Padding = new Padding(0, 0, 0, 1);
			this.panel15.Size = new Size(584, 80);
			this.panel15.TabIndex = 9;
			this.enterPicDownLoad.BackColor = Color.FromArgb(192, 255, 255);
			this.enterPicDownLoad.BackgroundImage = (Image)resources.GetObject("enterPicDownLoad.BackgroundImage");
			this.enterPicDownLoad.BackgroundImageLayout = ImageLayout.Stretch;
			this.enterPicDownLoad.defaultBackImage = (Image)resources.GetObject("enterPicDownLoad.defaultBackImage");
			this.enterPicDownLoad.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.enterPicDownLoad.IsActive = 0;
			this.enterPicDownLoad.labColor = Color.FromArgb(51, 51, 51);
			this.enterPicDownLoad.labFont = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.enterPicDownLoad.labImageLayout = ImageLayout.Stretch;
			this.enterPicDownLoad.labStrText = "图片下载";
			this.enterPicDownLoad.Location = new Point(136, 42);
			this.enterPicDownLoad.Margin = new Padding(4, 5, 4, 5);
			this.enterPicDownLoad.Name = "enterPicDownLoad";
			this.enterPicDownLoad.Size = new Size(75, 31);
			this.enterPicDownLoad.TabIndex = 4;
			this.enterPicDownLoad.Click += new EventHandler(this.enterPicDownLoad_Click);
			this.enterCon2.BackColor = Color.FromArgb(192, 255, 255);
			this.enterCon2.BackgroundImage = (Image)resources.GetObject("enterCon2.BackgroundImage");
			this.enterCon2.BackgroundImageLayout = ImageLayout.Stretch;
			this.enterCon2.defaultBackImage = (Image)resources.GetObject("enterCon2.defaultBackImage");
			this.enterCon2.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.enterCon2.IsActive = 0;
			this.enterCon2.labColor = Color.FromArgb(51, 51, 51);
			this.enterCon2.labFont = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.enterCon2.labImageLayout = ImageLayout.Stretch;
			this.enterCon2.labStrText = "编辑";
			this.enterCon2.Location = new Point(136, 5);
			this.enterCon2.Margin = new Padding(4, 5, 4, 5);
			this.enterCon2.Name = "enterCon2";
			this.enterCon2.Size = new Size(75, 31);
			this.enterCon2.TabIndex = 3;
			this.enterCon2.Click += new EventHandler(this.butSelectItemType_Click);
			this.labItemSelect.BackColor = Color.FromArgb(243, 243, 243);
			this.labItemSelect.BackgroundImageLayout = ImageLayout.Stretch;
			this.labItemSelect.BorderColor = Color.FromArgb(221, 221, 221);
			this.labItemSelect.IsGrade = false;
			this.labItemSelect.IsItemBarcodeUnit = false;
			this.labItemSelect.IsNew = false;
			this.labItemSelect.IsSelect = true;
			this.labItemSelect.IsShowPic = false;
			this.labItemSelect.LabItemFont = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.labItemSelect.LabStr1ForeColor = Color.FromArgb(51, 51, 51);
			this.labItemSelect.Location = new Point(7, 4);
			this.labItemSelect.Margin = new Padding(0);
			this.labItemSelect.Name = "labItemSelect";
			this.labItemSelect.Padding = new Padding(2);
			this.labItemSelect.Size = new Size(120, 75);
			this.labItemSelect.str1 = "0101010111";
			this.labItemSelect.str2 = "商品名称";
			this.labItemSelect.TabIndex = 0;
			this.panel20.Controls.Add(this.tablePanColor);
			this.panel20.Dock = DockStyle.Fill;
			this.panel20.Location = new Point(20, 387);
			this.panel20.Margin = new Padding(0);
			this.panel20.Name = "panel20";
			this.panel20.Size = new Size(584, 200);
			this.panel20.TabIndex = 11;
			this.tablePanColor.ColumnCount = 6;
			this.tablePanColor.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80f));
			this.tablePanColor.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80f));
			this.tablePanColor.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80f));
			this.tablePanColor.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80f));
			this.tablePanColor.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 82f));
			this.tablePanColor.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			this.tablePanColor.Controls.Add(this.ItemLabColorSet, 2, 3);
			this.tablePanColor.Controls.Add(this.MinClsLabColorSet, 2, 2);
			this.tablePanColor.Controls.Add(this.MaxClsLabColorSet, 2, 1);
			this.tablePanColor.Controls.Add(this.MaxClsColor, 0, 1);
			this.tablePanColor.Controls.Add(this.MinClsColor, 0, 2);
			this.tablePanColor.Controls.Add(this.ItemColor, 0, 3);
			this.tablePanColor.Controls.Add(this.label5, 1, 0);
			this.tablePanColor.Controls.Add(this.MaxClsColorSet, 1, 1);
			this.tablePanColor.Controls.Add(this.label6, 3, 0);
			this.tablePanColor.Controls.Add(this.label7, 4, 0);
			this.tablePanColor.Controls.Add(this.panel10, 3, 1);
			this.tablePanColor.Controls.Add(this.panel11, 4, 1);
			this.tablePanColor.Controls.Add(this.MinClsColorSet, 1, 2);
			this.tablePanColor.Controls.Add(this.panel13, 3, 2);
			this.tablePanColor.Controls.Add(this.panel14, 4, 2);
			this.tablePanColor.Controls.Add(this.ItemColorSet, 1, 3);
			this.tablePanColor.Controls.Add(this.panel16, 3, 3);
			this.tablePanColor.Controls.Add(this.panel17, 4, 3);
			this.tablePanColor.Controls.Add(this.label11, 2, 0);
			this.tablePanColor.Controls.Add(this.label16, 5, 0);
			this.tablePanColor.Controls.Add(this.panel26, 5, 2);
			this.tablePanColor.Controls.Add(this.panel25, 5, 1);
			this.tablePanColor.Controls.Add(this.panel27, 5, 3);
			this.tablePanColor.Location = new Point(4, 0);
			this.tablePanColor.Margin = new Padding(0);
			this.tablePanColor.Name = "tablePanColor";
			this.tablePanColor.RowCount = 5;
			this.tablePanColor.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			this.tablePanColor.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
			this.tablePanColor.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
			this.tablePanColor.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
			this.tablePanColor.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			this.tablePanColor.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			this.tablePanColor.Size = new Size(509, 128);
			this.tablePanColor.TabIndex = 0;
			this.ItemLabColorSet.BackgroundImage = (Image)resources.GetObject("ItemLabColorSet.BackgroundImage");
			this.ItemLabColorSet.BackgroundImageLayout = ImageLayout.Center;
			this.ItemLabColorSet.Dock = DockStyle.Fill;
			this.ItemLabColorSet.Location = new Point(161, 91);
			this.ItemLabColorSet.Margin = new Padding(1);
			this.ItemLabColorSet.Name = "ItemLabColorSet";
			this.ItemLabColorSet.Size = new Size(78, 33);
			this.ItemLabColorSet.TabIndex = 6;
			this.ItemLabColorSet.Click += new EventHandler(this.ItemLabColorSet_Click);
			this.MinClsLabColorSet.BackgroundImage = (Image)resources.GetObject("MinClsLabColorSet.BackgroundImage");
			this.MinClsLabColorSet.BackgroundImageLayout = ImageLayout.Center;
			this.MinClsLabColorSet.Dock = DockStyle.Fill;
			this.MinClsLabColorSet.Location = new Point(161, 56);
			this.MinClsLabColorSet.Margin = new Padding(1);
			this.MinClsLabColorSet.Name = "MinClsLabColorSet";
			this.MinClsLabColorSet.Size = new Size(78, 33);
			this.MinClsLabColorSet.TabIndex = 6;
			this.MinClsLabColorSet.Click += new EventHandler(this.MinClsLabColorSet_Click);
			this.MaxClsLabColorSet.BackgroundImage = (Image)resources.GetObject("MaxClsLabColorSet.BackgroundImage");
			this.MaxClsLabColorSet.BackgroundImageLayout = ImageLayout.Center;
			this.MaxClsLabColorSet.Dock = DockStyle.Fill;
			this.MaxClsLabColorSet.Location = new Point(161, 21);
			this.MaxClsLabColorSet.Margin = new Padding(1);
			this.MaxClsLabColorSet.Name = "MaxClsLabColorSet";
			this.MaxClsLabColorSet.Size = new Size(78, 33);
			this.MaxClsLabColorSet.TabIndex = 6;
			this.MaxClsLabColorSet.Click += new EventHandler(this.MaxClsLabColorSet_Click);
			this.MaxClsColor.BackColor = Color.Gray;
			this.MaxClsColor.Controls.Add(this.MaxClsLabColor);
			this.MaxClsColor.Dock = DockStyle.Fill;
			this.MaxClsColor.Location = new Point(5, 25);
			this.MaxClsColor.Margin = new Padding(5);
			this.MaxClsColor.Name = "MaxClsColor";
			this.MaxClsColor.Size = new Size(70, 25);
			this.MaxClsColor.TabIndex = 0;
			this.MaxClsLabColor.BackColor = Color.Transparent;
			this.MaxClsLabColor.Dock = DockStyle.Fill;
			this.MaxClsLabColor.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.MaxClsLabColor.Location = new Point(0, 0);
			this.MaxClsLabColor.Margin = new Padding(0);
			this.MaxClsLabColor.Name = "MaxClsLabColor";
			this.MaxClsLabColor.Size = new Size(70, 25);
			this.MaxClsLabColor.TabIndex = 0;
			this.MaxClsLabColor.Text = "大类";
			this.MaxClsLabColor.TextAlign = ContentAlignment.MiddleCenter;
			this.MinClsColor.BackColor = Color.Gray;
			this.MinClsColor.Controls.Add(this.MinClsLabColor);
			this.MinClsColor.Dock = DockStyle.Fill;
			this.MinClsColor.Location = new Point(5, 60);
			this.MinClsColor.Margin = new Padding(5);
			this.MinClsColor.Name = "MinClsColor";
			this.MinClsColor.Size = new Size(70, 25);
			this.MinClsColor.TabIndex = 1;
			this.MinClsLabColor.BackColor = Color.Transparent;
			this.MinClsLabColor.Dock = DockStyle.Fill;
			this.MinClsLabColor.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.MinClsLabColor.Location = new Point(0, 0);
			this.MinClsLabColor.Margin = new Padding(0);
			this.MinClsLabColor.Name = "MinClsLabColor";
			this.MinClsLabColor.Size = new Size(70, 25);
			this.MinClsLabColor.TabIndex = 0;
			this.MinClsLabColor.Text = "小类";
			this.MinClsLabColor.TextAlign = ContentAlignment.MiddleCenter;
			this.ItemColor.BackColor = Color.Gray;
			this.ItemColor.Controls.Add(this.ItemLabColor);
			this.ItemColor.Dock = DockStyle.Fill;
			this.ItemColor.Location = new Point(5, 95);
			this.ItemColor.Margin = new Padding(5);
			this.ItemColor.Name = "ItemColor";
			this.ItemColor.Size = new Size(70, 25);
			this.ItemColor.TabIndex = 2;
			this.ItemLabColor.BackColor = Color.Transparent;
			this.ItemLabColor.Dock = DockStyle.Fill;
			this.ItemLabColor.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.ItemLabColor.Location = new Point(0, 0);
			this.ItemLabColor.Margin = new Padding(0);
			this.ItemLabColor.Name = "ItemLabColor";
			this.ItemLabColor.Size = new Size(70, 25);
			this.ItemLabColor.TabIndex = 0;
			this.ItemLabColor.Text = "商品";
			this.ItemLabColor.TextAlign = ContentAlignment.MiddleCenter;
			this.label5.AutoSize = true;
			this.label5.Dock = DockStyle.Fill;
			this.label5.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label5.ForeColor = Color.FromArgb(51, 51, 51);
			this.label5.Location = new Point(80, 0);
			this.label5.Margin = new Padding(0);
			this.label5.Name = "label5";
			this.label5.Size = new Size(80, 20);
			this.label5.TabIndex = 3;
			this.label5.Text = "背景颜色";
			this.label5.TextAlign = ContentAlignment.MiddleCenter;
			this.MaxClsColorSet.BackgroundImage = global::BravoVo.Properties.Resources.logo_selectcolor;
			this.MaxClsColorSet.BackgroundImageLayout = ImageLayout.Center;
			this.MaxClsColorSet.Dock = DockStyle.Fill;
			this.MaxClsColorSet.Location = new Point(81, 21);
			this.MaxClsColorSet.Margin = new Padding(1);
			this.MaxClsColorSet.Name = "MaxClsColorSet";
			this.MaxClsColorSet.Size = new Size(78, 33);
			this.MaxClsColorSet.TabIndex = 5;
			this.MaxClsColorSet.Click += new EventHandler(this.btn_ColorUpdate);
			this.label6.AutoSize = true;
			this.label6.Dock = DockStyle.Fill;
			this.label6.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label6.ForeColor = Color.FromArgb(51, 51, 51);
			this.label6.Location = new Point(240, 0);
			this.label6.Margin = new Padding(0);
			this.label6.Name = "label6";
			this.label6.Size = new Size(80, 20);
			this.label6.TabIndex = 6;
			this.label6.Text = "横向个数";
			this.label6.TextAlign = ContentAlignment.MiddleCenter;
			this.label7.AutoSize = true;
			this.label7.Dock = DockStyle.Fill;
			this.label7.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label7.ForeColor = Color.FromArgb(51, 51, 51);
			this.label7.Location = new Point(320, 0);
			this.label7.Margin = new Padding(0);
			this.label7.Name = "label7";
			this.label7.Size = new Size(82, 20);
			this.label7.TabIndex = 7;
			this.label7.Text = "纵向个数";
			this.label7.TextAlign = ContentAlignment.MiddleCenter;
			this.panel10.Controls.Add(this.txtMaxClsCount_X);
			this.panel10.Dock = DockStyle.Fill;
			this.panel10.Location = new Point(240, 20);
			this.panel10.Margin = new Padding(0);
			this.panel10.Name = "panel10";
			this.panel10.Size = new Size(80, 35);
			this.panel10.TabIndex = 8;
			this.txtMaxClsCount_X.Location = new Point(4, 7);
			this.txtMaxClsCount_X.MaxLength = 2;
			this.txtMaxClsCount_X.Name = "txtMaxClsCount_X";
			this.txtMaxClsCount_X.Size = new Size(74, 21);
			this.txtMaxClsCount_X.TabIndex = 0;
			this.panel11.Controls.Add(this.txtMaxClsCount_Y);
			this.panel11.Dock = DockStyle.Fill;
			this.panel11.Location = new Point(320, 20);
			this.panel11.Margin = new Padding(0);
			this.panel11.Name = "panel11";
			this.panel11.Size = new Size(82, 35);
			this.panel11.TabIndex = 9;
			this.txtMaxClsCount_Y.Location = new Point(5, 7);
			this.txtMaxClsCount_Y.MaxLength = 2;
			this.txtMaxClsCount_Y.Name = "txtMaxClsCount_Y";
			this.txtMaxClsCount_Y.Size = new Size(74, 21);
			this.txtMaxClsCount_Y.TabIndex = 1;
			this.MinClsColorSet.BackgroundImage = (Image)resources.GetObject("MinClsColorSet.BackgroundImage");
			this.MinClsColorSet.BackgroundImageLayout = ImageLayout.Center;
			this.MinClsColorSet.Dock = DockStyle.Fill;
			this.MinClsColorSet.Location = new Point(81, 56);
			this.MinClsColorSet.Margin = new Padding(1);
			this.MinClsColorSet.Name = "MinClsColorSet";
			this.MinClsColorSet.Size = new Size(78, 33);
			this.MinClsColorSet.TabIndex = 10;
			this.MinClsColorSet.Click += new EventHandler(this.btn_ColorUpdate);
			this.panel13.Controls.Add(this.txtMinClsCount_X);
			this.panel13.Dock = DockStyle.Fill;
			this.panel13.Location = new Point(240, 55);
			this.panel13.Margin = new Padding(0);
			this.panel13.Name = "panel13";
			this.panel13.Size = new Size(80, 35);
			this.panel13.TabIndex = 11;
			this.txtMinClsCount_X.Location = new Point(4, 7);
			this.txtMinClsCount_X.MaxLength = 2;
			this.txtMinClsCount_X.Name = "txtMinClsCount_X";
			this.txtMinClsCount_X.Size = new Size(74, 21);
			this.txtMinClsCount_X.TabIndex = 1;
			this.panel14.Controls.Add(this.txtMinClsCount_Y);
			this.panel14.Dock = DockStyle.Fill;
			this.panel14.Location = new Point(320, 55);
			this.panel14.Margin = new Padding(0);
			this.panel14.Name = "panel14";
			this.panel14.Size = new Size(82, 35);
			this.panel14.TabIndex = 12;
			this.txtMinClsCount_Y.Location = new Point(5, 7);
			this.txtMinClsCount_Y.MaxLength = 2;
			this.txtMinClsCount_Y.Name = "txtMinClsCount_Y";
			this.txtMinClsCount_Y.Size = new Size(74, 21);
			this.txtMinClsCount_Y.TabIndex = 4;
			this.ItemColorSet.BackgroundImage = (Image)resources.GetObject("ItemColorSet.BackgroundImage");
			this.ItemColorSet.BackgroundImageLayout = ImageLayout.Center;
			this.ItemColorSet.Dock = DockStyle.Fill;
			this.ItemColorSet.Location = new Point(81, 91);
			this.ItemColorSet.Margin = new Padding(1);
			this.ItemColorSet.Name = "ItemColorSet";
			this.ItemColorSet.Size = new Size(78, 33);
			this.ItemColorSet.TabIndex = 13;
			this.ItemColorSet.Click += new EventHandler(this.btn_ColorUpdate);
			this.panel16.Controls.Add(this.txtItemCount_X);
			this.panel16.Dock = DockStyle.Fill;
			this.panel16.Location = new Point(240, 90);
			this.panel16.Margin = new Padding(0);
			this.panel16.Name = "panel16";
			this.panel16.Size = new Size(80, 35);
			this.panel16.TabIndex = 14;
			this.txtItemCount_X.Location = new Point(3, 7);
			this.txtItemCount_X.MaxLength = 2;
			this.txtItemCount_X.Name = "txtItemCount_X";
			this.txtItemCount_X.Size = new Size(74, 21);
			this.txtItemCount_X.TabIndex = 2;
			this.panel17.Controls.Add(this.txtItemCount_Y);
			this.panel17.Dock = DockStyle.Fill;
			this.panel17.Location = new Point(320, 90);
			this.panel17.Margin = new Padding(0);
			this.panel17.Name = "panel17";
			this.panel17.Size = new Size(82, 35);
			this.panel17.TabIndex = 15;
			this.txtItemCount_Y.Location = new Point(4, 7);
			this.txtItemCount_Y.MaxLength = 2;
			this.txtItemCount_Y.Name = "txtItemCount_Y";
			this.txtItemCount_Y.Size = new Size(74, 21);
			this.txtItemCount_Y.TabIndex = 3;
			this.label11.AutoSize = true;
			this.label11.Dock = DockStyle.Fill;
			this.label11.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label11.ForeColor = Color.FromArgb(51, 51, 51);
			this.label11.Location = new Point(160, 0);
			this.label11.Margin = new Padding(0);
			this.label11.Name = "label11";
			this.label11.Size = new Size(80, 20);
			this.label11.TabIndex = 16;
			this.label11.Text = "字体颜色";
			this.label11.TextAlign = ContentAlignment.MiddleCenter;
			this.label16.AutoSize = true;
			this.label16.Dock = DockStyle.Fill;
			this.label16.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label16.ForeColor = Color.FromArgb(51, 51, 51);
			this.label16.Location = new Point(402, 0);
			this.label16.Margin = new Padding(0);
			this.label16.Name = "label16";
			this.label16.Size = new Size(107, 20);
			this.label16.TabIndex = 20;
			this.label16.Text = "字体大小";
			this.label16.TextAlign = ContentAlignment.MiddleCenter;
			this.panel26.Controls.Add(this.txtMinClsSize);
			this.panel26.Location = new Point(405, 58);
			this.panel26.Name = "panel26";
			this.panel26.Size = new Size(101, 29);
			this.panel26.TabIndex = 18;
			this.txtMinClsSize.FormattingEnabled = true;
			this.txtMinClsSize.Location = new Point(12, 5);
			this.txtMinClsSize.Name = "txtMinClsSize";
			this.txtMinClsSize.Size = new Size(74, 20);
			this.txtMinClsSize.TabIndex = 0;
			this.panel25.Controls.Add(this.txtMaxClsSize);
			this.panel25.Location = new Point(405, 23);
			this.panel25.Name = "panel25";
			this.panel25.Size = new Size(101, 29);
			this.panel25.TabIndex = 17;
			this.txtMaxClsSize.FormattingEnabled = true;
			this.txtMaxClsSize.Location = new Point(12, 5);
			this.txtMaxClsSize.Name = "txtMaxClsSize";
			this.txtMaxClsSize.Size = new Size(74, 20);
			this.txtMaxClsSize.TabIndex = 0;
			this.panel27.Controls.Add(this.txtItemSize);
			this.panel27.Location = new Point(405, 93);
			this.panel27.Name = "panel27";
			this.panel27.Size = new Size(101, 29);
			this.panel27.TabIndex = 18;
			this.txtItemSize.FormattingEnabled = true;
			this.txtItemSize.Location = new Point(12, 5);
			this.txtItemSize.Name = "txtItemSize";
			this.txtItemSize.Size = new Size(74, 20);
			this.txtItemSize.TabIndex = 0;
			this.label4.AutoSize = true;
			this.label4.Dock = DockStyle.Fill;
			this.label4.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label4.ForeColor = Color.FromArgb(51, 51, 51, 51);
			this.label4.Location = new Point(23, 124);
			this.label4.Name = "label4";
			this.label4.Size = new Size(578, 20);
			this.label4.TabIndex = 0;
			this.label4.Text = "屏蔽商品范围";
			this.label4.TextAlign = ContentAlignment.MiddleLeft;
			this.label12.AutoSize = true;
			this.label12.Dock = DockStyle.Fill;
			this.label12.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label12.ForeColor = Color.FromArgb(51, 51, 51, 51);
			this.label12.Location = new Point(23, 184);
			this.label12.Name = "label12";
			this.label12.Size = new Size(578, 20);
			this.label12.TabIndex = 0;
			this.label12.Text = "商品按钮显示设置";
			this.label12.TextAlign = ContentAlignment.MiddleLeft;
			this.label13.AutoSize = true;
			this.label13.Dock = DockStyle.Fill;
			this.label13.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label13.ForeColor = Color.FromArgb(51, 51, 51, 51);
			this.label13.Location = new Point(23, 285);
			this.label13.Name = "label13";
			this.label13.Size = new Size(578, 20);
			this.label13.TabIndex = 0;
			this.label13.Text = "常用功能设置";
			this.label13.TextAlign = ContentAlignment.MiddleLeft;
			this.label14.AutoSize = true;
			this.label14.Dock = DockStyle.Fill;
			this.label14.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.label14.ForeColor = Color.FromArgb(51, 51, 51, 51);
			this.label14.Location = new Point(23, 366);
			this.label14.Name = "label14";
			this.label14.Size = new Size(578, 20);
			this.label14.TabIndex = 0;
			this.label14.Text = "颜色、大小设置";
			this.label14.TextAlign = ContentAlignment.MiddleLeft;
			this.panel2.BackgroundImage = global::BravoVo.Properties.Resources.syssettingtitle;
			this.panel2.BackgroundImageLayout = ImageLayout.Center;
			this.panel2.Location = new Point(0, 124);
			this.panel2.Margin = new Padding(0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(20, 20);
			this.panel2.TabIndex = 12;
			this.panel5.BackgroundImage = (Image)resources.GetObject("panel5.BackgroundImage");
			this.panel5.BackgroundImageLayout = ImageLayout.Center;
			this.panel5.Location = new Point(0, 184);
			this.panel5.Margin = new Padding(0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new Size(20, 20);
			this.panel5.TabIndex = 13;
			this.panel8.BackgroundImage = (Image)resources.GetObject("panel8.BackgroundImage");
			this.panel8.BackgroundImageLayout = ImageLayout.Center;
			this.panel8.Location = new Point(0, 285);
			this.panel8.Margin = new Padding(0);
			this.panel8.Name = "panel8";
			this.panel8.Size = new Size(20, 20);
			this.panel8.TabIndex = 14;
			this.panel12.BackgroundImage = (Image)resources.GetObject("panel12.BackgroundImage");
			this.panel12.BackgroundImageLayout = ImageLayout.Center;
			this.panel12.Location = new Point(0, 366);
			this.panel12.Margin = new Padding(0);
			this.panel12.Name = "panel12";
			this.panel12.Size = new Size(20, 20);
			this.panel12.TabIndex = 15;
			this.panel18.BackColor = Color.Gainsboro;
			this.tableLayoutPanel1.SetColumnSpan(this.panel18, 2);
			this.panel18.Dock = DockStyle.Fill;
			this.panel18.Location = new Point(0, 20);
			this.panel18.Margin = new Padding(0);
			this.panel18.Name = "panel18";
			this.panel18.Size = new Size(604, 1);
			this.panel18.TabIndex = 16;
			this.panel19.BackColor = Color.Gainsboro;
			this.tableLayoutPanel1.SetColumnSpan(this.panel19, 2);
			this.panel19.Dock = DockStyle.Fill;
			this.panel19.Location = new Point(0, 144);
			this.panel19.Margin = new Padding(0);
			this.panel19.Name = "panel19";
			this.panel19.Size = new Size(604, 1);
			this.panel19.TabIndex = 17;
			this.panel21.BackColor = Color.Gainsboro;
			this.tableLayoutPanel1.SetColumnSpan(this.panel21, 2);
			this.panel21.Dock = DockStyle.Fill;
			this.panel21.Location = new Point(0, 204);
			this.panel21.Margin = new Padding(0);
			this.panel21.Name = "panel21";
			this.panel21.Size = new Size(604, 1);
			this.panel21.TabIndex = 18;
			this.panel23.BackColor = Color.Gainsboro;
			this.tableLayoutPanel1.SetColumnSpan(this.panel23, 2);
			this.panel23.Dock = DockStyle.Fill;
			this.panel23.Location = new Point(0, 305);
			this.panel23.Margin = new Padding(0);
			this.panel23.Name = "panel23";
			this.panel23.Size = new Size(604, 1);
			this.panel23.TabIndex = 19;
			this.panel24.BackColor = Color.Gainsboro;
			this.tableLayoutPanel1.SetColumnSpan(this.panel24, 2);
			this.panel24.Dock = DockStyle.Fill;
			this.panel24.Location = new Point(0, 386);
			this.panel24.Margin = new Padding(0);
			this.panel24.Name = "panel24";
			this.panel24.Size = new Size(604, 1);
			this.panel24.TabIndex = 20;
			this.panel28.BackgroundImage = global::BravoVo.Properties.Resources.syssettingtitle;
			this.panel28.BackgroundImageLayout = ImageLayout.Center;
			this.panel28.Location = new Point(0, 53);
			this.panel28.Margin = new Padding(0);
			this.panel28.Name = "panel28";
			this.panel28.Size = new Size(20, 20);
			this.panel28.TabIndex = 13;
			this.panel30.Controls.Add(this.AutoSetVip);
			this.panel30.Controls.Add(this.IsMcodeFreshcheckBox);
			this.panel30.Controls.Add(this.SameItemMerge);
			this.panel30.Controls.Add(this.AutomaticOrder);
			this.panel30.Dock = DockStyle.Fill;
			this.panel30.Location = new Point(20, 74);
			this.panel30.Margin = new Padding(0);
			this.panel30.Name = "panel30";
			this.panel30.Size = new Size(584, 50);
			this.panel30.TabIndex = 22;
			this.AutoSetVip.AutoSize = true;
			this.AutoSetVip.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.AutoSetVip.ForeColor = Color.FromArgb(51, 51, 51);
			this.AutoSetVip.Location = new Point(10, 25);
			this.AutoSetVip.Margin = new Padding(0);
			this.AutoSetVip.Name = "AutoSetVip";
			this.AutoSetVip.Size = new Size(210, 23);
			this.AutoSetVip.TabIndex = 171;
			this.AutoSetVip.Text = "前台销售自动弹出刷会员卡窗口";
			this.AutoSetVip.UseVisualStyleBackColor = true;
			this.IsMcodeFreshcheckBox.AutoSize = true;
			this.IsMcodeFreshcheckBox.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.IsMcodeFreshcheckBox.ForeColor = Color.FromArgb(51, 51, 51);
			this.IsMcodeFreshcheckBox.Location = new Point(330, 1);
			this.IsMcodeFreshcheckBox.Name = "IsMcodeFreshcheckBox";
			this.IsMcodeFreshcheckBox.Size = new Size(158, 23);
			this.IsMcodeFreshcheckBox.TabIndex = 170;
			this.IsMcodeFreshcheckBox.Text = "助记码只检索生鲜商品";
			this.IsMcodeFreshcheckBox.UseVisualStyleBackColor = true;
			this.SameItemMerge.AutoSize = true;
			this.SameItemMerge.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.SameItemMerge.ForeColor = Color.FromArgb(51, 51, 51);
			this.SameItemMerge.Location = new Point(10, 1);
			this.SameItemMerge.Margin = new Padding(0);
			this.SameItemMerge.Name = "SameItemMerge";
			this.SameItemMerge.Size = new Size(132, 23);
			this.SameItemMerge.TabIndex = 137;
			this.SameItemMerge.Text = "销售相同商品合并";
			this.SameItemMerge.UseVisualStyleBackColor = true;
			this.AutomaticOrder.AutoSize = true;
			this.AutomaticOrder.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.AutomaticOrder.ForeColor = Color.FromArgb(51, 51, 51);
			this.AutomaticOrder.Location = new Point(170, 1);
			this.AutomaticOrder.Margin = new Padding(0);
			this.AutomaticOrder.Name = "AutomaticOrder";
			this.AutomaticOrder.Size = new Size(132, 23);
			this.AutomaticOrder.TabIndex = 169;
			this.AutomaticOrder.Text = "商城订单自动接单";
			this.AutomaticOrder.UseVisualStyleBackColor = true;
			this.label8.AutoSize = true;
			this.label8.Dock = DockStyle.Fill;
			this.label8.Font = new System.Drawing.Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
			this.label8.Location = new Point(23, 53);
			this.label8.Name = "label8";
			this.label8.Size = new Size(578, 20);
			this.label8.TabIndex = 23;
			this.label8.Text = "参数设置";
			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(253, 250, 251);
			this.ClientSize = new Size(644, 603);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "RetailSetInfo";
			this.Padding = new Padding(20, 5, 20, 0);
			this.Text = "收银设置";
			this.FormClosed += new FormClosedEventHandler(this.RetailSetInfo_FormClosed);
			this.Load += new EventHandler(this.RetailSetInfo_Load);
			this.panel1.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanelFuns.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.panel7.PerformLayout();
			this.panel22.ResumeLayout(false);
			this.panel9.ResumeLayout(false);
			this.panel15.ResumeLayout(false);
			this.panel20.ResumeLayout(false);
			this.tablePanColor.ResumeLayout(false);
			this.tablePanColor.PerformLayout();
			this.MaxClsColor.ResumeLayout(false);
			this.MinClsColor.ResumeLayout(false);
			this.ItemColor.ResumeLayout(false);
			this.panel10.ResumeLayout(false);
			this.panel10.PerformLayout();
			this.panel11.ResumeLayout(false);
			this.panel11.PerformLayout();
			this.panel13.ResumeLayout(false);
			this.panel13.PerformLayout();
			this.panel14.ResumeLayout(false);
			this.panel14.PerformLayout();
			this.panel16.ResumeLayout(false);
			this.panel16.PerformLayout();
			this.panel17.ResumeLayout(false);
			this.panel17.PerformLayout();
			this.panel26.ResumeLayout(false);
			this.panel25.ResumeLayout(false);
			this.panel27.ResumeLayout(false);
			this.panel30.ResumeLayout(false);
			this.panel30.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
