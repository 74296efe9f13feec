/*
 * Lets a cashier pick one of a parent service's store income or expense items from a paged row of
 * image buttons, enter price, quantity or amount, and record the entry. On load the items come
 * from ServiceItemsBLL.GetServiceItems, and LoadServiceItems lays out one page of up to four
 * buttons, filling _DicShortCut so ProcessCmdKey can map F-keys to buttons. A click or shortcut
 * goes through lb_item_Click, which pages or hands the item to LoadControl; that sets
 * _CurrentServiceItem and which fields show. SaveServiceItem validates against that item, may open
 * the payment form, uploads when online, saves locally, then logs, prints and closes.
 */
using DorraVik;
using CybeLix;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.ServiceItem
{
	/// <summary>
	/// Each instance serves one parent service, whose name is shown in the title bar and combined
	/// with item names to pick button images.
	/// </summary>
	public class FrmServiceItemInput : Form
	{
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// 0x02000000 is WS_EX_COMPOSITED, which double-buffers child painting to reduce
				// flicker; 0x00080000 is WS_EX_LAYERED, added only when the system setting says
				// so.
				cp.ExStyle |= 0x02000000;
				// The setting is compared with the exact string "true", so any other text, such as
				// "True", leaves the layered style off.
				if (_SysSetting.IsXpOr2003 == "true")
				{
					cp.ExStyle |= 0x00080000;
				}
				return cp;
			}
		}

		/// <summary>
		/// The quantity, price and refund handlers are attached here in code, while the paging,
		/// confirm and close handlers are attached inside InitializeComponent.
		/// </summary>
		public FrmServiceItemInput(string serviceId, string serviceName)
		{
			this.InitializeComponent();
			// Both boxes share one handler, so editing either price or quantity recomputes the
			// amount.
			this.txtQty.TextChanged += this.txtNum_TextChanged;
			this.txtPrice.TextChanged += this.txtNum_TextChanged;
			this.chkBack.CheckedChanged += this.chkBack_CheckedChanged;
			this._ServiceId = serviceId;
			// The business object must exist before the form loads, because the Load handler calls
			// it at once.
			this._servicebll = new ServiceItemsBLL();
			this._fatherName = serviceName;
			this.pageBorder1.labStrText = serviceName;
		}

		/// <summary>
		/// With a null or empty list no buttons are built and _CurrentServiceItem stays null, so a
		/// later save only shows the "not selected" prompt.
		/// </summary>
		private void FrmServiceItemInput_Load(object sender, EventArgs e)
		{
			this._ListServiceItems = this._servicebll.GetServiceItems(2, this._ServiceId);
			bool isEmpty = this._ListServiceItems == null || this._ListServiceItems.Count == 0;
			if (!isEmpty)
			{
				this.LoadServiceItems(0);
			}
		}

		/// <summary>
		/// Rebuilds the button row for the given zero-based page and selects its first button. With
		/// 6 items and page size 4, _PageCount becomes 2; page 0 forces remaining to 6, which is
		/// more than 4, so the full-page loop adds items 0 to 3; page 1 gives remaining 6 - 4 = 2,
		/// so the second loop adds items 4 and 5.
		/// </summary>
		public void LoadServiceItems(int index)
		{
			bool isEmpty = this._ListServiceItems == null || this._ListServiceItems.Count == 0;
			if (!isEmpty)
			{
				// Old buttons are removed first; flpItems has four equal columns in one row, so
				// the new buttons fill the cells in the order they are added.
				this.flpItems.Controls.Clear();
				this._DicShortCut.Clear();
				// Page count rounds up: 9 items with a page size of 4 give 9/4 = 2 full pages plus
				// one for the remainder, so 3 pages.
				bool hasSeveralPages = this._ListServiceItems.Count > this._PageSize;
				// _PageCount is only recomputed here, so a list that fits on one page keeps its
				// starting value of 1.
				if (hasSeveralPages)
				{
					this.bHasNextPage = true;
					this._PageCount = this._ListServiceItems.Count / this._PageSize;
					bool hasRest = this._ListServiceItems.Count % this._PageSize > 0;
					if (hasRest)
					{
						this._PageCount++;
					}
				}
				bool fitsOnePage = this._ListServiceItems.Count <= this._PageSize;
				if (fitsOnePage)
				{
					this.lb_NextPage.Visible = false;
					this.lb_prePage.Visible = false;
				}
				// With 9 items, page 1 gives 9 - 4 = 5 and takes the full-page branch for items 4
				// to 7, while page 2 gives 1 and takes the partial branch for item 8 alone.
				int remaining = this._ListServiceItems.Count - this._PageSize * index;
				bool isFirstPage = index == 0;
				if (isFirstPage)
				{
					// On the first page the whole list counts as remaining, so any list longer
					// than one page shows the full-page branch.
					remaining = this._ListServiceItems.Count;
				}
				bool moreThanPage = remaining > this._PageSize;
				if (moreThanPage)
				{
					this.bHasNextPage = true;
				}
				else
				{
					this.bHasNextPage = false;
				}
				bool hasNextPage = this.bHasNextPage;
				if (hasNextPage)
				{
					// This branch always fills a complete page, which relies on remaining being
					// larger than the page size so that every index exists.
					for (int i = this._PageSize * index; i < this._PageSize * (index + 1); i++)
					{
						ServiceItems item = this._ListServiceItems[i];
						// Each item button is created fresh on every page load, so any earlier
						// handlers and highlight state go away with the cleared controls.
						global::BravoVo.UserControls.Btn.Btn_Img button = new global::BravoVo.UserControls.Btn.Btn_Img();
						button.PaintBorder = false;
						// The last argument is false for every newly built button and is true only
						// for the selected button in lb_item_Click.
						button.BackgroundImage = Share.GetImageByName(item.Name, this._fatherName, false);
						button.BackgroundImageLayout = ImageLayout.Stretch;
						button.BorderColor = ColorTranslator.FromHtml("#D8D8D8");
						button.Dock = DockStyle.Fill;
						// The "lb_" prefix is stripped again in lb_item_Click to recover the item
						// id, and the shortcut table stores this name to find the button later.
						button.Name = "lb_" + item.Id;
						button.TabIndex = i;
						// Only the first items of a page get F-key shortcuts; the key number is i
						// - index*4 + 1, so with page size 4 the second page (index 1, i from 4 to
						// 7) gets F1 to F4 again.
						bool noShortCut = i - index * 4 > 4;
						if (noShortCut)
						{
							button.Text = item.Name;
						}
						else
						{
							button.label1.Text = item.Name + "F" + (i - index * 4 + 1).ToString();
							// _DicShortCut is cleared before each page is built, so the same F-key
							// names can be reused on every page without duplicate keys.
							this._DicShortCut.Add("F" + (i - index * 4 + 1).ToString(), button.Name);
						}
						// The item travels in Tag, so lb_item_Click normally reads it directly
						// instead of searching the list by id.
						button.eleClick += this.lb_item_Click;
						button.Tag = item;
						this.flpItems.Controls.Add(button);
					}
				}
				else
				{
					// The partial page runs from the page start to the end of the list, so it can
					// add fewer than four buttons.
					for (int j = this._PageSize * index; j < this._ListServiceItems.Count; j++)
					{
						ServiceItems item = this._ListServiceItems[j];
						global::BravoVo.UserControls.Btn.Btn_Img button = new global::BravoVo.UserControls.Btn.Btn_Img();
						button.PaintBorder = false;
						button.BackgroundImage = Share.GetImageByName(item.Name, this._fatherName, false);
						button.BackgroundImageLayout = ImageLayout.Stretch;
						button.BorderColor = ColorTranslator.FromHtml("#D8D8D8");
						button.Dock = DockStyle.Fill;
						button.Name = "lb_" + item.Id;
						button.TabIndex = j;
						// In this branch fewer than five items remain from the page start, so the
						// offset j - index*4 stays between 0 and 3 and every button here gets an
						// F-key.
						bool noShortCut = j - index * 4 > 7;
						if (noShortCut)
						{
							button.Text = item.Name;
						}
						else
						{
							button.label1.Text = item.Name + "F" + (j - index * 4 + 1).ToString();
							this._DicShortCut.Add("F" + (j - index * 4 + 1).ToString(), button.Name);
						}
						button.Tag = item;
						button.eleClick += this.lb_item_Click;
						this.flpItems.Controls.Add(button);
					}
				}
				// Selecting the first button on every load keeps an item current after paging;
				// this assumes at least one button was added.
				this.lb_item_Click(this.flpItems.Controls[0], null);
			}
		}

		/// <summary>
		/// Runs before the focused control handles the key, so F6, F7, F8, Escape, Enter and the
		/// item shortcuts work even while a text box has focus.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool result;
			switch (keyData)
			{
			case Keys.Escape:
				this.Close();
				result = true;
				return result;
			// F6 and F7 do nothing when their box is disabled, as LoadControl does to the price
			// box when the item has a preset price, but the key is still consumed.
			case Keys.F6:
				bool priceEnabled = this.txtPrice.Enabled;
				if (priceEnabled)
				{
					this.txtPrice.Focus();
					this.txtPrice.SelectAll();
				}
				result = true;
				return result;
			case Keys.F7:
				bool qtyEnabled = this.txtQty.Enabled;
				if (qtyEnabled)
				{
					this.txtQty.Focus();
					this.txtQty.SelectAll();
				}
				result = true;
				return result;
			// F8 only toggles the refund box while it is visible; toggling it runs
			// chkBack_CheckedChanged, which rewrites the quantity and amount signs.
			case Keys.F8:
				bool backVisible = this.chkBack.Visible;
				if (backVisible)
				{
					this.chkBack.Checked = !this.chkBack.Checked;
				}
				result = true;
				return result;
			case Keys.Return:
			{
				// Enter in the price box only moves to quantity; Enter anywhere else saves the
				// entry.
				bool priceFocused = this.txtPrice.Focused;
				if (priceFocused)
				{
					this.txtQty.Focus();
					result = true;
				}
				else
				{
					this.SaveServiceItem();
					result = true;
				}
				return result;
			}
			default:
			{
				// Any other key is looked up by its name, such as "F1", in the shortcut table
				// built for the current page; unmatched keys fall back to the default handling.
				bool isShortCut = this._DicShortCut.ContainsKey(keyData.ToString());
				if (isShortCut)
				{
					string controlName = this._DicShortCut[keyData.ToString()];
					// The cast assumes every child of flpItems is a Btn_Img, which holds because
					// LoadServiceItems adds nothing else to that panel.
					global::BravoVo.UserControls.Btn.Btn_Img button = this.flpItems.Controls.Cast<global::BravoVo.UserControls.Btn.Btn_Img>().ToList<global::BravoVo.UserControls.Btn.Btn_Img>().Find((global::BravoVo.UserControls.Btn.Btn_Img x) => x.Name == controlName);
					bool found = button != null;
					if (found)
					{
						this.lb_item_Click(button, null);
						result = true;
						return result;
					}
				}
				result = base.ProcessCmdKey(ref msg, keyData);
				return result;
			}
			}
		}

		/// <summary>
		/// Serves the item buttons, the previous and next page buttons wired in
		/// InitializeComponent, and shortcut and first-button calls that pass null for e. The id is
		/// the control name without "lb_", so "lb_NextPage" becomes "NextPage", which lowercased
		/// matches "nextpage".
		/// </summary>
		private void lb_item_Click(object sender, EventArgs e)
		{
			global::BravoVo.UserControls.Btn.Btn_Img btn_Img = (global::BravoVo.UserControls.Btn.Btn_Img)sender;
			string id = btn_Img.Name.Replace("lb_", "");
			string labelText = btn_Img.label1.Text;
			// The paging buttons sit in flpItems1 rather than flpItems, so for them no match is
			// found and the highlight step is skipped.
			global::BravoVo.UserControls.Btn.Btn_Img selected = this.flpItems.Controls.Cast<global::BravoVo.UserControls.Btn.Btn_Img>().Where((global::BravoVo.UserControls.Btn.Btn_Img x) => x.Name == btn_Img.Name).FirstOrDefault<global::BravoVo.UserControls.Btn.Btn_Img>();
			bool isInList = selected != null;
			if (isInList)
			{
				this.flpItems.Controls.Cast<global::BravoVo.UserControls.Btn.Btn_Img>().ToList<global::BravoVo.UserControls.Btn.Btn_Img>().ForEach(delegate(global::BravoVo.UserControls.Btn.Btn_Img x)
				{
					// Every button is first reset to its normal image by its label text, then only
					// the clicked one gets the highlighted image.
					x.BackgroundImage = Share.GetImageByName(x.label1.Text, this._fatherName, false);
				});
				selected.BackgroundImage = Share.GetImageByName(labelText, this._fatherName, true);
			}
			bool isNextPage = id.ToLower() == "nextpage";
			if (isNextPage)
			{
				// With 6 items and _PageCount 2, pressing next on page 1 raises the index to 2,
				// which equals the count, so it drops back to 1 and no reload happens.
				this._PageIndex++;
				// Stepping past the last page undoes the increment instead of reloading, so
				// _PageIndex stays in 0.._PageCount-1.
				bool isPastEnd = this._PageIndex == this._PageCount;
				if (isPastEnd)
				{
					this._PageIndex--;
				}
				else
				{
					this.LoadServiceItems(this._PageIndex);
				}
			}
			else
			{
				bool isPrePage = id.ToLower() == "prepage";
				if (isPrePage)
				{
					this._PageIndex--;
					// Stepping before the first page is undone the same way, so the index never
					// goes below 0.
					bool isBeforeStart = this._PageIndex == -1;
					if (isBeforeStart)
					{
						this._PageIndex++;
					}
					else
					{
						this.LoadServiceItems(this._PageIndex);
					}
				}
				else
				{
					// If a button has no Tag, the item is looked up in the loaded list by the id
					// taken from its name.
					ServiceItems currentServiceItem = new ServiceItems();
					bool hasNoTag = btn_Img.Tag == null;
					if (hasNoTag)
					{
						currentServiceItem = this._ListServiceItems.Find((ServiceItems x) => x.Id == id);
					}
					else
					{
						currentServiceItem = btn_Img.Tag as ServiceItems;
					}
					bool notFound = currentServiceItem == null;
					// When no item is found, an error is shown and the form fields and
					// _CurrentServiceItem stay as they were.
					if (notFound)
					{
						MessageHelper.ShowError("获取界面数据异常，请关闭后重新进入！");
					}
					else
					{
						this.LoadControl(currentServiceItem);
						this.flpItems.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Non-numeric text is read through BaseUtil.VarToFloat rather than double.Parse, and the
		/// product is written with two decimals, so a price of 12.5 and a quantity of 3 give
		/// "37.50".
		/// </summary>
		private void txtNum_TextChanged(object sender, EventArgs e)
		{
			double price = BaseUtil.VarToFloat(this.txtPrice.Text);
			double qty = BaseUtil.VarToFloat(this.txtQty.Text);
			// Typing a positive quantity clears the refund box, because a refund requires negative
			// values.
			bool isPositive = qty > 0.0;
			if (isPositive)
			{
				bool backVisible = this.chkBack.Visible;
				if (backVisible)
				{
					// Unchecking here fires chkBack_CheckedChanged, which rewrites txtQty and so
					// runs this handler again before the amount line below.
					this.chkBack.Checked = false;
				}
			}
			// Assigning the amount here also runs when LoadControl or chkBack_CheckedChanged set
			// the price or quantity text, because those assignments raise TextChanged.
			this.txtAmount.Text = (price * qty).ToString("0.00");
		}

		/// <summary>
		/// Setting txtQty first raises txtNum_TextChanged, which recomputes the amount from price
		/// times the new quantity, and the amount line then forces its sign again. With price 10
		/// and quantity 2, checking the box gives quantity -2 and amount -20.
		/// </summary>
		private void chkBack_CheckedChanged(object sender, EventArgs e)
		{
			bool @checked = this.chkBack.Checked;
			if (@checked)
			{
				// Checking refund forces the quantity and amount negative and unchecking makes
				// them positive, using Math.Abs so repeated toggles do not flip the sign twice.
				this.txtQty.Text = (-1.0 * Math.Abs(BaseUtil.VarToFloat(this.txtQty.Text))).ToString();
				this.txtAmount.Text = (-1.0 * Math.Abs(BaseUtil.VarToFloat(this.txtAmount.Text))).ToString();
			}
			else
			{
				this.txtQty.Text = Math.Abs(BaseUtil.VarToFloat(this.txtQty.Text)).ToString();
				this.txtAmount.Text = Math.Abs(BaseUtil.VarToFloat(this.txtAmount.Text)).ToString();
			}
		}

		/// <summary>
		/// Wired to the confirm label's Click in InitializeComponent, so clicking confirm saves
		/// just as Enter does.
		/// </summary>
		private void BoardKey_eleenterClick(object sender, EventArgs e)
		{
			this.SaveServiceItem();
		}

		private void BoardKey_eleEnClick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Wired to the title bar's close event in InitializeComponent.
		/// </summary>
		private void BoardKey_elecloseClick(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Only an editable, enabled text box that currently has focus is emptied; any other
		/// focused control is left alone.
		/// </summary>
		private void BoardKey_eleClearClick(object sender, EventArgs e)
		{
			Control focusedControl = ControlExt.GetFocusedControl(this);
			bool canClear = focusedControl is TextBox && !((TextBox)focusedControl).ReadOnly && ((TextBox)focusedControl).Enabled;
			if (canClear)
			{
				focusedControl.Text = "";
			}
		}

		/// <summary>
		/// Fills the input fields for the chosen item and makes it the current item. ServiceType
		/// "1" is treated as income with price, quantity and refund fields; any other value is
		/// handled as an expense that only takes an amount.
		/// </summary>
		private void LoadControl(ServiceItems item)
		{
			bool isIncome = item.ServiceType == "1";
			if (isIncome)
			{
				// Setting the price and quantity text runs txtNum_TextChanged, so the amount is
				// computed once more before it is set directly to the item price.
				this.txtPrice.Text = item.ServicePrice.ToString("0.00");
				this.txtQty.Text = "1.00";
				this.txtAmount.Text = item.ServicePrice.ToString("0.00");
				this.lbPrice.Visible = true;
				this.txtPrice.Visible = true;
				this.lbQty.Visible = true;
				this.txtQty.Visible = true;
				this.chkBack.Visible = true;
				// These focus and visibility changes are deferred with BeginInvoke so they run
				// after the current event finishes and are not overridden by focus handling still
				// in progress.
				base.BeginInvoke(new MethodInvoker(delegate()
				{
					// The refund box is shown only when the item's RefundsFlag is "1"; save
					// validation then uses this visibility.
					bool allowRefund = item.RefundsFlag == "1";
					if (allowRefund)
					{
						this.chkBack.Visible = true;
					}
					else
					{
						this.chkBack.Visible = false;
					}
					// A preset price locks the price box and moves focus to quantity; a zero price
					// lets the cashier enter one.
					bool hasPrice = item.ServicePrice > 0m;
					if (hasPrice)
					{
						this.txtPrice.Enabled = false;
						this.txtQty.Focus();
					}
					else
					{
						this.txtPrice.Enabled = true;
						this.txtPrice.Focus();
					}
				}));
			}
			else
			{
				this.lbPrice.Visible = false;
				this.txtPrice.Visible = false;
				this.lbQty.Visible = false;
				this.txtQty.Visible = false;
				// Expense items only take an amount, so price, quantity and refund are hidden and
				// the amount box gets focus.
				this.chkBack.Visible = false;
				base.BeginInvoke(new MethodInvoker(delegate()
				{
					this.txtAmount.Focus();
				}));
			}
			// The read-only type box shows 收 for ServiceType "1" and 支 otherwise, matching the
			// same branch test above.
			this.txtServiceType.Text = ((item.ServiceType == "1") ? "收" : "支");
			// The item is stored last, and SaveServiceItem and its validation read it from this
			// field.
			this._CurrentServiceItem = item;
		}

		/// <summary>
		/// Public so callers outside the form can trigger a save, as Enter, the confirm label and
		/// the keypad enter event do here. For income items the checks run in a fixed order: price,
		/// quantity parse, sign against the refund box, missing quantity, zero quantity, then
		/// range, and the first failure shows a prompt and returns without saving.
		/// </summary>
		public void SaveServiceItem()
		{
			bool noItem = this._CurrentServiceItem == null;
			if (noItem)
			{
				MessageHelper.ShowInfo("未选择门店收支方式！", null);
			}
			else
			{
				double price = 0.0;
				double qty = 0.0;
				// The amount is read from the box as typed, not recomputed, and for expense items
				// it is the only value used.
				double amount = BaseUtil.VarToFloat(this.txtAmount.Text);
				string memo = this.txtMemo.Text;
				bool isIncome = this._CurrentServiceItem.ServiceType == "1";
				if (isIncome)
				{
					try
					{
						// double.Parse throws on empty or non-numeric text; the catch turns that
						// into a prompt instead of a crash.
						price = double.Parse(this.txtPrice.Text);
						bool isZeroPrice = price == 0.0;
						if (isZeroPrice)
						{
							MessageHelper.ShowInfo("单价不能为0!", null);
							this.txtPrice.Focus();
							this.txtPrice.SelectAll();
							return;
						}
					}
					catch (Exception)
					{
						MessageHelper.ShowInfo("请输入正确的单价!", null);
						this.txtPrice.Focus();
						this.txtPrice.SelectAll();
						return;
					}
					try
					{
						// No zero check is made here; zero is caught further down, after the sign
						// checks.
						qty = double.Parse(this.txtQty.Text);
					}
					catch (Exception)
					{
						MessageHelper.ShowInfo("请输入正确的服务次数!", null);
						this.txtQty.Focus();
						this.txtQty.SelectAll();
						return;
					}
					// The refund box must match the sign: negative values need it checked and
					// positive values need it unchecked.
					bool negativeWithoutRefund = !this.chkBack.Checked && (qty < 0.0 || amount < 0.0);
					if (negativeWithoutRefund)
					{
						MessageHelper.ShowInfo("未勾选退款时，不允许输入负数!", null);
						return;
					}
					else
					{
						bool positiveWithRefund = this.chkBack.Checked && (qty > 0.0 || amount > 0.0);
						if (positiveWithRefund)
						{
							MessageHelper.ShowInfo("已勾选退款时，但金额为正，请取消勾选!", null);
							return;
						}
						else
						{
							// When refunds are allowed but not chosen, a quantity of zero or less
							// is rejected as missing.
							bool missingQty = qty <= 0.0 && this.chkBack.Visible && !this.chkBack.Checked;
							if (missingQty)
							{
								MessageHelper.ShowInfo("请输入服务次数!", null);
								this.txtQty.Focus();
								this.txtQty.SelectAll();
								return;
							}
							else
							{
								// A zero quantity gets here when the refund box is hidden, because
								// the check above only applies while the box is visible and
								// unchecked.
								bool isZeroQty = qty == 0.0;
								if (isZeroQty)
								{
									MessageHelper.ShowInfo("服务次数不能为0!", null);
									this.txtQty.Focus();
									this.txtQty.SelectAll();
									return;
								}
								else
								{
									// Quantities beyond 9999 in either direction are rejected.
									bool qtyOutOfRange = qty > 9999.0 || qty < -9999.0;
									if (qtyOutOfRange)
									{
										MessageHelper.ShowInfo("数量不能超过9999!", null);
										this.txtQty.Focus();
										this.txtQty.SelectAll();
										return;
									}
								}
							}
						}
					}
				}
				try
				{
					ConvenienceServicesEntity convenienceServicesEntity = new ConvenienceServicesEntity();
					// The sheet id comes from SheetIdInfo for sheet type "VB", and the same type
					// is stored in Type below.
					convenienceServicesEntity.Id = SheetIdInfo.GetNewServiceItemSheetID(this._sheetType);
					convenienceServicesEntity.BranchId = User.posBranchId;
					convenienceServicesEntity.OperId = User.userId;
					convenienceServicesEntity.OperBranchId = User.oper.BranchId;
					convenienceServicesEntity.OperDate = DateTime.Now;
					bool isIncomeEntry = this._CurrentServiceItem.ServiceType == "1";
					if (isIncomeEntry)
					{
						convenienceServicesEntity.Amount = amount;
						convenienceServicesEntity.ActualQty = qty;
						convenienceServicesEntity.ActualPrice = price;
					}
					else
					{
						// Expense entries are stored with the entered amount negated, as one unit
						// priced at that negated amount, so an entered 50.00 is saved as Amount
						// -50, ActualQty 1, ActualPrice -50.
						convenienceServicesEntity.Amount = -1.0 * amount;
						convenienceServicesEntity.ActualQty = 1.0;
						convenienceServicesEntity.ActualPrice = -1.0 * amount;
					}
					convenienceServicesEntity.ServiceId = this._CurrentServiceItem.Id;
					convenienceServicesEntity.Type = this._sheetType;
					convenienceServicesEntity.TransFlag = "0";
					// Refunds and expense items (ServiceType "0") are both written with sell way
					// "B"; ordinary income is "A".
					convenienceServicesEntity.SellWay = ((this.chkBack.Checked || this._CurrentServiceItem.ServiceType == "0") ? "B" : "A");
					convenienceServicesEntity.Memo = memo;
					convenienceServicesEntity.DutyTime = _SysSetting.DutyTime;
					convenienceServicesEntity.PosId = User.posId;
					convenienceServicesEntity.Details = new List<ConvenienceServicesEntryEntity>();
					List<RetailPay> list = new List<RetailPay>();
					double changeAmount = 0.0;
					// A zero amount skips the payment screen and is saved with no payment details;
					// cancelling the payment screen returns without saving anything.
					bool needsPayment = Math.Abs(amount) > 0.0;
					if (needsPayment)
					{
						PayMentForm payMentForm = new PayMentForm();
						// The payment form's sell way follows the refund box, while the stored
						// SellWay above also turns to "B" for expense items.
						payMentForm.theSellway = (this.chkBack.Checked ? eSellway.ConvenienceServiceReturn : eSellway.ConvenienceService);
						payMentForm.theMainId = this._CurrentServiceItem.Id;
						// The total is the stored Amount rounded to two places, so an expense of
						// 50 is sent to the payment form as -50.
						payMentForm.TotalMoney = Math.Round(convenienceServicesEntity.Amount, 2).ToString();
						bool paid = payMentForm.ShowDialog() == DialogResult.OK;
						if (paid)
						{
							list = payMentForm.RetailPayList;
						}
						else
						{
							return;
						}
						// Each payment line from the payment form becomes one detail row sharing
						// the sheet id, with its order kept in Sequence.
						foreach (RetailPay retailPay in list)
						{
							string payWayName = retailPay.PayWayName;
							ConvenienceServicesEntryEntity convenienceServicesEntryEntity = new ConvenienceServicesEntryEntity();
							convenienceServicesEntryEntity.SheetId = convenienceServicesEntity.Id;
							convenienceServicesEntryEntity.Sequence = retailPay.Sequence;
							convenienceServicesEntryEntity.PayWay = retailPay.PayWay;
							convenienceServicesEntryEntity.CardId = retailPay.CardId;
							convenienceServicesEntryEntity.CoinId = retailPay.CoinId;
							convenienceServicesEntryEntity.ExchangeRate = retailPay.ExchangeRate;
							// The balance after payment is kept only for pay way "E" or for pay
							// way names that contain the listed text.
							bool isCardPay = retailPay.PayWay == "E" || payWayName.Contains("享钱");
							if (isCardPay)
							{
								convenienceServicesEntryEntity.CardBalance = retailPay.AfterBalanceAmt;
							}
							// Payment lines with sell way "D" are change handed back: they are
							// stored as negative amounts and summed separately so the total change
							// can be shown after saving.
							bool isChange = retailPay.SellWay == "D";
							if (isChange)
							{
								changeAmount += retailPay.PayAmt;
								convenienceServicesEntryEntity.PayAmt = -retailPay.PayAmt;
							}
							else
							{
								convenienceServicesEntryEntity.PayAmt = retailPay.PayAmt;
							}
							convenienceServicesEntryEntity.PayWayName = payWayName;
							convenienceServicesEntryEntity.Memo = "";
							convenienceServicesEntity.Details.Add(convenienceServicesEntryEntity);
						}
					}
					// The upload is attempted only when online; a failed or skipped upload leaves
					// TransFlag "0" on the sheet and its details, so the local copy still records
					// that it has not been sent.
					bool uploaded = MainMenuForm.isInternet && new RetailClient().SaveConvenienceServices(convenienceServicesEntity);
					if (uploaded)
					{
						convenienceServicesEntity.TransFlag = "1";
						convenienceServicesEntity.Details.ForEach(delegate(ConvenienceServicesEntryEntity x)
						{
							x.TransFlag = "1";
						});
					}
					// The local save always runs, whether or not the upload succeeded, so the
					// entry is kept even when offline; only the outcome of this save decides
					// whether the success message, log, print and close follow.
					bool saved = this._servicebll.SaveConvenienceServices(this.ConventToConvenceService(convenienceServicesEntity));
					if (saved)
					{
						bool hasChange = changeAmount > 0.0;
						if (hasChange)
						{
							// The change total is shown with two decimals, so change lines of 3.5
							// and 1 give 4.50.
							MessageHelper.ShowInfo("找零" + changeAmount.ToString("F2") + "，操作成功。", null);
						}
						else
						{
							MessageHelper.ShowInfo("操作成功。", null);
						}
						// The log records the item name, quantity and entered amount; for expense
						// items the quantity stays 0 because it is never parsed.
						Share.Log(string.Concat(new string[]
						{
							"门店收支--服务方式：",
							this._CurrentServiceItem.Name,
							",服务次数：",
							qty.ToString(),
							",总金额：",
							amount.ToString()
						}), true);
						// The sheet is written to the receipt printer together with the current
						// item, and printing then runs before the form closes.
						new VELTELIX.print.PosPrint().WriteConvenceService(convenienceServicesEntity, this._CurrentServiceItem);
						VELTELIX.print.FactoryPrint.GetPrintObj("").ExecPrint(true, false);
						this.Close();
					}
					else
					{
						// The form stays open after a failed local save, even though the payment
						// screen may already have finished.
						MessageHelper.ShowError("本地保存失败，款项已收取，请勿重复收款！");
					}
				}
				catch (Exception ex)
				{
					// The failure log carries the full exception text and a false flag, unlike the
					// success log above.
					Share.Log(string.Concat(new string[]
					{
						"门店收支--服务方式：",
						this._CurrentServiceItem.Name,
						",服务次数：",
						qty.ToString(),
						",总金额：",
						amount.ToString(),
						"保存失败:",
						ex.ToString()
					}), false);
					MessageHelper.ShowError("保存失败：" + ex.Message);
					// The failure is logged and shown, then rethrown, so the caller also sees the
					// exception and the form stays open.
					throw ex;
				}
			}
		}

		/// <summary>
		/// Copies the entity into the local model; card balance and pay way name are not carried
		/// into the detail rows, and detail memo is always empty.
		/// </summary>
		public ConvenienceServices ConventToConvenceService(ConvenienceServicesEntity entity)
		{
			// Header memo is not set here, so only the fields listed below reach the local model.
			ConvenienceServices convenienceServices = new ConvenienceServices();
			convenienceServices.Id = entity.Id;
			convenienceServices.BranchId = entity.BranchId;
			convenienceServices.OperId = entity.OperId;
			convenienceServices.OperBranchId = entity.OperBranchId;
			convenienceServices.OperDate = entity.OperDate;
			convenienceServices.Amount = entity.Amount;
			convenienceServices.ActualQty = entity.ActualQty;
			convenienceServices.ActualPrice = entity.ActualPrice;
			convenienceServices.ServiceId = entity.ServiceId;
			convenienceServices.Type = entity.Type;
			convenienceServices.TransFlag = entity.TransFlag;
			convenienceServices.SellWay = entity.SellWay;
			convenienceServices.DutyTime = entity.DutyTime;
			convenienceServices.PosId = entity.PosId;
			convenienceServices.Details = new List<ConvenienceServicesEntry>();
			// Details is never null here when called from SaveServiceItem, which always sets it to
			// a new list, even when empty for a zero amount.
			entity.Details.ForEach(delegate(ConvenienceServicesEntryEntity x)
			{
				convenienceServices.Details.Add(new ConvenienceServicesEntry
				{
					SheetId = x.SheetId,
					Sequence = x.Sequence,
					PayWay = x.PayWay,
					CardId = x.CardId,
					CoinId = x.CoinId,
					ExchangeRate = x.ExchangeRate,
					PayAmt = x.PayAmt,
					Memo = ""
				});
			});
			return convenienceServices;
		}

		/// <summary>
		/// Releases the designer components container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			bool disposeComponents = disposing && this.components != null;
			if (disposeComponents)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the fixed layout: a title border, a three-column row with previous page, the
		/// four-column item table and next page, then the input panel, the keypad, two thin divider
		/// panels and a confirm label. The four columns of flpItems match the page size of 4.
		/// </summary>
		private void InitializeComponent()
		{
			this.flpItems1 = new System.Windows.Forms.TableLayoutPanel();
			this.flpItems = new System.Windows.Forms.TableLayoutPanel();
			this.lb_prePage = new global::BravoVo.UserControls.Btn.Btn_Img();
			this.lb_NextPage = new global::BravoVo.UserControls.Btn.Btn_Img();
			this.panelMain = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.BoardKey = new global::BravoVo.UserControls.NewKeyNum();
			this.panel1 = new System.Windows.Forms.Panel();
			this.txtMemo = new global::BravoVo.UserControls.TextBox.TextBoxFall();
			this.txtServiceType = new global::BravoVo.UserControls.TextBox.TextBoxFall();
			this.txtAmount = new global::BravoVo.UserControls.TextBox.TextBoxFall();
			this.txtQty = new global::BravoVo.UserControls.TextBox.TextBoxFall();
			this.txtPrice = new global::BravoVo.UserControls.TextBox.TextBoxFall();
			this.lbPrice = new System.Windows.Forms.Label();
			this.chkBack = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lbQty = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.pageBorder1 = new global::BravoVo.UserControls.function.pageBorder();
			this.flpItems1.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			base.SuspendLayout();
			// flpItems1
			this.flpItems1.ColumnCount = 3;
			this.flpItems1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40f));
			this.flpItems1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			this.flpItems1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40f));
			this.flpItems1.Controls.Add(this.flpItems, 1, 0);
			this.flpItems1.Controls.Add(this.lb_prePage, 0, 0);
			this.flpItems1.Controls.Add(this.lb_NextPage, 2, 0);
			this.flpItems1.Location = new System.Drawing.Point(0, 30);
			this.flpItems1.Margin = new System.Windows.Forms.Padding(0);
			this.flpItems1.Name = "flpItems1";
			this.flpItems1.RowCount = 1;
			this.flpItems1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80f));
			this.flpItems1.Size = new System.Drawing.Size(486, 80);
			this.flpItems1.TabIndex = 0;
			// flpItems
			this.flpItems.ColumnCount = 4;
			this.flpItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25f));
			this.flpItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25f));
			this.flpItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25f));
			this.flpItems.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25f));
			this.flpItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flpItems.Location = new System.Drawing.Point(40, 0);
			this.flpItems.Margin = new System.Windows.Forms.Padding(0);
			this.flpItems.Name = "flpItems";
			this.flpItems.RowCount = 1;
			this.flpItems.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			this.flpItems.Size = new System.Drawing.Size(406, 80);
			this.flpItems.TabIndex = 0;
			// lb_prePage
			this.lb_prePage.BackgroundImage = global::BravoVo.Properties.Resources.retailpre;
			this.lb_prePage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.lb_prePage.BorderColor = System.Drawing.Color.Empty;
			this.lb_prePage.hideName = null;
			this.lb_prePage.LabFont = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.lb_prePage.LabFontColor = System.Drawing.SystemColors.ControlText;
			this.lb_prePage.Location = new System.Drawing.Point(3, 3);
			this.lb_prePage.LogoImage = null;
			this.lb_prePage.LogoImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.lb_prePage.Name = "lb_prePage";
			this.lb_prePage.PaintBorder = false;
			this.lb_prePage.Size = new System.Drawing.Size(34, 74);
			this.lb_prePage.TabIndex = 3;
			this.lb_prePage.eleClick += new System.EventHandler(this.lb_item_Click);
			// lb_NextPage
			this.lb_NextPage.BackgroundImage = global::BravoVo.Properties.Resources.retailnext;
			this.lb_NextPage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.lb_NextPage.BorderColor = System.Drawing.Color.Empty;
			this.lb_NextPage.hideName = null;
			this.lb_NextPage.LabFont = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.lb_NextPage.LabFontColor = System.Drawing.SystemColors.ControlText;
			this.lb_NextPage.Location = new System.Drawing.Point(449, 3);
			this.lb_NextPage.LogoImage = null;
			this.lb_NextPage.LogoImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.lb_NextPage.Name = "lb_NextPage";
			this.lb_NextPage.PaintBorder = false;
			this.lb_NextPage.Size = new System.Drawing.Size(34, 74);
			this.lb_NextPage.TabIndex = 4;
			this.lb_NextPage.eleClick += new System.EventHandler(this.lb_item_Click);
			// panelMain
			this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.panelMain.Controls.Add(this.tableLayoutPanel1);
			this.panelMain.Location = new System.Drawing.Point(0, 110);
			this.panelMain.Margin = new System.Windows.Forms.Padding(0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(486, 480);
			this.panelMain.TabIndex = 1;
			// tableLayoutPanel1
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			this.tableLayoutPanel1.Controls.Add(this.BoardKey, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 4);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 180f));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1f));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1f));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 68f));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(486, 479);
			this.tableLayoutPanel1.TabIndex = 15;
			// BoardKey
			this.BoardKey.BtnBackColor = System.Drawing.Color.Transparent;
			this.BoardKey.BtnBackStyle = System.Windows.Forms.BorderStyle.None;
			this.BoardKey.BtnForeColor = System.Drawing.Color.FromArgb(81, 51, 51);
			this.BoardKey.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BoardKey.Location = new System.Drawing.Point(1, 182);
			this.BoardKey.Margin = new System.Windows.Forms.Padding(1);
			this.BoardKey.Name = "BoardKey";
			this.BoardKey.PanBackStyle = System.Windows.Forms.BorderStyle.None;
			this.BoardKey.Size = new System.Drawing.Size(484, 227);
			this.BoardKey.TabIndex = 14;
			// panel1
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.txtMemo);
			this.panel1.Controls.Add(this.txtServiceType);
			this.panel1.Controls.Add(this.txtAmount);
			this.panel1.Controls.Add(this.txtQty);
			this.panel1.Controls.Add(this.txtPrice);
			this.panel1.Controls.Add(this.lbPrice);
			this.panel1.Controls.Add(this.chkBack);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.lbQty);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Margin = new System.Windows.Forms.Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(486, 180);
			this.panel1.TabIndex = 13;
			// txtMemo
			this.txtMemo.BackColor = System.Drawing.Color.White;
			this.txtMemo.BorderColor = System.Drawing.Color.FromArgb(221, 221, 221);
			this.txtMemo.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.txtMemo.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.txtMemo.Location = new System.Drawing.Point(113, 141);
			this.txtMemo.Margin = new System.Windows.Forms.Padding(0);
			this.txtMemo.MaxLength = 32767;
			this.txtMemo.Multiline = false;
			this.txtMemo.Name = "txtMemo";
			this.txtMemo.PasswordChar = '\0';
			this.txtMemo.ReadOnly = false;
			this.txtMemo.Size = new System.Drawing.Size(325, 31);
			this.txtMemo.TabIndex = 16;
			this.txtMemo.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtMemo.TextIndex = 0;
			this.txtMemo.UseSystemPasswordChar = false;
			// txtServiceType
			this.txtServiceType.BackColor = System.Drawing.Color.White;
			this.txtServiceType.BorderColor = System.Drawing.Color.FromArgb(221, 221, 221);
			this.txtServiceType.Enabled = false;
			this.txtServiceType.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.txtServiceType.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.txtServiceType.Location = new System.Drawing.Point(113, 97);
			this.txtServiceType.Margin = new System.Windows.Forms.Padding(0);
			this.txtServiceType.MaxLength = 32767;
			this.txtServiceType.Multiline = false;
			this.txtServiceType.Name = "txtServiceType";
			this.txtServiceType.PasswordChar = '\0';
			this.txtServiceType.ReadOnly = false;
			this.txtServiceType.Size = new System.Drawing.Size(85, 31);
			this.txtServiceType.TabIndex = 15;
			this.txtServiceType.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtServiceType.TextIndex = 0;
			this.txtServiceType.UseSystemPasswordChar = false;
			// txtAmount
			this.txtAmount.BackColor = System.Drawing.Color.White;
			this.txtAmount.BorderColor = System.Drawing.Color.FromArgb(221, 221, 221);
			this.txtAmount.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.txtAmount.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.txtAmount.Location = new System.Drawing.Point(113, 53);
			this.txtAmount.Margin = new System.Windows.Forms.Padding(0);
			this.txtAmount.MaxLength = 32767;
			this.txtAmount.Multiline = false;
			this.txtAmount.Name = "txtAmount";
			this.txtAmount.PasswordChar = '\0';
			this.txtAmount.ReadOnly = false;
			this.txtAmount.Size = new System.Drawing.Size(85, 31);
			this.txtAmount.TabIndex = 15;
			this.txtAmount.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtAmount.TextIndex = 0;
			this.txtAmount.UseSystemPasswordChar = false;
			// txtQty
			this.txtQty.BackColor = System.Drawing.Color.White;
			this.txtQty.BorderColor = System.Drawing.Color.FromArgb(221, 221, 221);
			this.txtQty.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.txtQty.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.txtQty.Location = new System.Drawing.Point(353, 9);
			this.txtQty.Margin = new System.Windows.Forms.Padding(0);
			this.txtQty.MaxLength = 32767;
			this.txtQty.Multiline = false;
			this.txtQty.Name = "txtQty";
			this.txtQty.PasswordChar = '\0';
			this.txtQty.ReadOnly = false;
			this.txtQty.Size = new System.Drawing.Size(85, 31);
			this.txtQty.TabIndex = 14;
			this.txtQty.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtQty.TextIndex = 0;
			this.txtQty.UseSystemPasswordChar = false;
			// txtPrice
			this.txtPrice.BackColor = System.Drawing.Color.White;
			this.txtPrice.BorderColor = System.Drawing.Color.FromArgb(221, 221, 221);
			this.txtPrice.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.txtPrice.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.txtPrice.Location = new System.Drawing.Point(113, 9);
			this.txtPrice.Margin = new System.Windows.Forms.Padding(0);
			this.txtPrice.MaxLength = 32767;
			this.txtPrice.Multiline = false;
			this.txtPrice.Name = "txtPrice";
			this.txtPrice.PasswordChar = '\0';
			this.txtPrice.ReadOnly = false;
			this.txtPrice.Size = new System.Drawing.Size(85, 31);
			this.txtPrice.TabIndex = 13;
			this.txtPrice.TextAlignn = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtPrice.TextIndex = 0;
			this.txtPrice.UseSystemPasswordChar = false;
			// lbPrice
			this.lbPrice.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.lbPrice.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.lbPrice.Location = new System.Drawing.Point(37, 12);
			this.lbPrice.Name = "lbPrice";
			this.lbPrice.Size = new System.Drawing.Size(66, 23);
			this.lbPrice.TabIndex = 7;
			this.lbPrice.Text = "单价(F6)";
			// chkBack
			this.chkBack.AutoSize = true;
			this.chkBack.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.chkBack.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.chkBack.Location = new System.Drawing.Point(277, 60);
			this.chkBack.Name = "chkBack";
			this.chkBack.Size = new System.Drawing.Size(85, 24);
			this.chkBack.TabIndex = 12;
			this.chkBack.Text = "退款(F8)";
			this.chkBack.UseVisualStyleBackColor = true;
			// label3
			this.label3.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.label3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label3.Location = new System.Drawing.Point(43, 144);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(52, 23);
			this.label3.TabIndex = 11;
			this.label3.Text = "备注";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// label5
			this.label5.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.label5.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label5.Location = new System.Drawing.Point(41, 100);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(54, 23);
			this.label5.TabIndex = 11;
			this.label5.Text = "收支类型";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// label2
			this.label2.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.label2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label2.Location = new System.Drawing.Point(41, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 23);
			this.label2.TabIndex = 11;
			this.label2.Text = "金额";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// lbQty
			this.lbQty.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.lbQty.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.lbQty.Location = new System.Drawing.Point(273, 13);
			this.lbQty.Name = "lbQty";
			this.lbQty.Size = new System.Drawing.Size(70, 23);
			this.lbQty.TabIndex = 9;
			this.lbQty.Text = "数量(F7)";
			// panel2
			this.panel2.BackColor = System.Drawing.Color.Gainsboro;
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 180);
			this.panel2.Margin = new System.Windows.Forms.Padding(0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(486, 1);
			this.panel2.TabIndex = 15;
			// panel3
			this.panel3.BackColor = System.Drawing.Color.Gainsboro;
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(0, 410);
			this.panel3.Margin = new System.Windows.Forms.Padding(0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(486, 1);
			this.panel3.TabIndex = 16;
			// label4 (confirm button)
			this.label4.AutoSize = true;
			this.label4.BackColor = System.Drawing.Color.FromArgb(82, 166, 252);
			this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label4.Font = new System.Drawing.Font("微软雅黑", 24f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
			this.label4.ForeColor = System.Drawing.Color.White;
			this.label4.Location = new System.Drawing.Point(0, 411);
			this.label4.Margin = new System.Windows.Forms.Padding(0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(486, 68);
			this.label4.TabIndex = 17;
			this.label4.Text = "确认";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label4.Click += new System.EventHandler(this.BoardKey_eleenterClick);
			// pageBorder1
			this.pageBorder1.BackColor = System.Drawing.Color.White;
			this.pageBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pageBorder1.labStrText = "label1";
			this.pageBorder1.Location = new System.Drawing.Point(0, 0);
			this.pageBorder1.Margin = new System.Windows.Forms.Padding(0);
			this.pageBorder1.Name = "pageBorder1";
			this.pageBorder1.ShowClose = true;
			this.pageBorder1.Size = new System.Drawing.Size(488, 590);
			this.pageBorder1.TabIndex = 14;
			this.pageBorder1.TitleBackColor = System.Drawing.Color.FromArgb(97, 116, 140);
			this.pageBorder1.eleClickClose += new System.EventHandler(this.BoardKey_elecloseClick);
			// FrmServiceItemInput
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(488, 590);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.flpItems1);
			this.Controls.Add(this.pageBorder1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FrmServiceItemInput";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FrmServiceItemInput";
			this.Load += new System.EventHandler(this.FrmServiceItemInput_Load);
			this.flpItems1.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Holds the parent service name that the constructor sets; it is passed to every image
		/// lookup.
		/// </summary>
		private string _fatherName = "";

		/// <summary>
		/// The parent service id that the Load handler uses to fetch this form's items.
		/// </summary>
		private string _ServiceId;

		private List<ServiceItems> _ListServiceItems;

		private ServiceItemsBLL _servicebll;

		/// <summary>
		/// Sheet type used both to generate the sheet id and as the saved Type.
		/// </summary>
		private string _sheetType = "VB";

		/// <summary>
		/// Null until an item is chosen; SaveServiceItem refuses to save while it is null.
		/// </summary>
		private ServiceItems _CurrentServiceItem;

		/// <summary>
		/// Item buttons per page; the shortcut numbering in LoadServiceItems uses the literal 4,
		/// which matches this value.
		/// </summary>
		private int _PageSize = 4;

		/// <summary>
		/// Recomputed on every LoadServiceItems call and read only there to choose the full-page or
		/// partial-page loop.
		/// </summary>
		private bool bHasNextPage = false;

		private int _PageCount = 1;

		/// <summary>
		/// Changed only by the paging buttons in lb_item_Click; the Load handler builds page 0
		/// without touching it.
		/// </summary>
		private int _PageIndex = 0;

		/// <summary>
		/// Maps key names such as "F1" to button names on the current page; it is cleared and
		/// refilled on every page load.
		/// </summary>
		private Dictionary<string, string> _DicShortCut = new Dictionary<string, string>();

		private IContainer components = null;

		private TableLayoutPanel flpItems1;

		private Panel panelMain;

		private Label lbPrice;

		private Label label2;

		private Label lbQty;

		/// <summary>
		/// Refund box; its Checked and Visible state drive the sign rules in SaveServiceItem.
		/// </summary>
		private CheckBox chkBack;

		private Label label3;

		private Panel panel1;

		private global::BravoVo.UserControls.function.pageBorder pageBorder1;

		private global::BravoVo.UserControls.TextBox.TextBoxFall txtPrice;

		private global::BravoVo.UserControls.TextBox.TextBoxFall txtMemo;

		private global::BravoVo.UserControls.TextBox.TextBoxFall txtAmount;

		private global::BravoVo.UserControls.TextBox.TextBoxFall txtQty;

		private global::BravoVo.UserControls.NewKeyNum BoardKey;

		private TableLayoutPanel tableLayoutPanel1;

		private Panel panel2;

		/// <summary>
		/// Acts as the confirm button through its Click handler, although it is a plain label.
		/// </summary>
		private Label label4;

		/// <summary>
		/// Holds only the item buttons of the current page; the paging buttons live in flpItems1.
		/// </summary>
		private TableLayoutPanel flpItems;

		private global::BravoVo.UserControls.Btn.Btn_Img lb_prePage;

		private global::BravoVo.UserControls.Btn.Btn_Img lb_NextPage;

		private Panel panel3;

		private Label label5;

		private global::BravoVo.UserControls.TextBox.TextBoxFall txtServiceType;
	}
}
