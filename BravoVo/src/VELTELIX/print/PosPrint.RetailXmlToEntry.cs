/*
 * Builds the XML print file for one retail receipt from the stored POS template and saves it to
 * PrintXmlName; templates of type 1 are handed to PosPrintNew instead. The template sections are
 * read in a fixed order (top blanks, header texts, top_data, item rows per RetailEntry, pay
 * fields, recommendations, customer data, gift certificates, bottom texts, QR codes, trailing
 * blanks), and each printable line becomes a child of one root element through CreatNewNode, so
 * the order of Add calls is the print order. Each node carries a font value, and an optional "row"
 * attribute marks special lines such as br, barcode, QRCode or half. In the field sections only
 * nodes with printFlag "1" are used, sorted by their numeric row, and fields that share a row
 * number are joined into one line. The locals stringBuilder, currentRow and rowNode are shared by
 * all sections, and each section resets them before use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml;
using System.Windows.Forms;
using System.Text;
using CybeLix;
using DorraVik;
using TalleNia_Controls;
using MiraRen;
using VelleVel;
using BravoVo;
using BravoVo.App_Code;
using JalnoVo;
using System.Linq;
using HtmlAgilityPack;
using Microsoft.Win32;
using System.Data.SqlClient;
using Quanerel.Core;
using FenveLix;
using PelroTor;

namespace VELTELIX.print
{
	public partial class PosPrint
	{
		/// <summary>
		/// isRetailPrint only decides whether the all-gift-voucher marker line is added, and
		/// isCookPrintflag is only passed on to the type-1 path. isRepeatPrint goes to the header
		/// builder and also decides whether stored-value card balances come from the sale or from a
		/// live query. PosRetail is read before any null check, so a null sale throws.
		/// </summary>
		public void RetailXmlToEntry(Retail PosRetail, Vip vip, bool isRetailPrint, bool isCookPrintflag = false, bool isRepeatPrint = false)
		{
			// Default font value for separators, blank lines and other plain lines that have no
			// font of their own in the template.
			string row = "8";
			POSTemplate posTemplates = BufferList.PosTemplates;
			// With no template, or with empty template XML, nothing is built and nothing is saved.
			if (posTemplates != null && !string.IsNullOrEmpty(posTemplates.XML))
			{
				// Type 1 delegates all the work and returns; isRetailPrint is not forwarded on
				// that path.
				if (posTemplates.TempType == 1)
				{
					new PosPrintNew().RetailXmlToEntry(PosRetail, vip, isCookPrintflag, isRepeatPrint);
					return;
				}
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(posTemplates.XML);
				// Every printed line is appended under this root, in print order, and the root is
				// saved as a whole at the end.
				XElement root = new XElement("root", new XAttribute("new", "yes"));
				StringBuilder stringBuilder = new StringBuilder();
				string currentRow = "0";
				XElement rowNode = null;
				// The sale id is printed as a barcode line only when the System_Print_IsBarcode
				// setting is exactly "1" and the id is not blank.
				string printBarcode = BufferList.GetSysSettingById("System_Print_IsBarcode").Value;
				if (!string.IsNullOrWhiteSpace(PosRetail.Id) && printBarcode == "1")
				{
					root.Add(CreatNewNode(PosRetail.Id, "8", new XAttribute("row", "barcode")));
				}
				// The top_empty entries are told apart by their name child. The entry named 上空行
				// gives the blank lines before the header and the one named 下空行 gives those after
				// it.
				XmlNodeList topEmptyNodes = xmlDocument.DocumentElement.GetElementsByTagName("top_empty");
				XmlNodeList topTextNodes = xmlDocument.DocumentElement.GetElementsByTagName("top_text");
				// First() throws when no top_empty entry has the name 上空行, so the template must
				// contain one.
				string topBlankValue = (from a in topEmptyNodes.Cast<XmlNode>()
								where a.SelectSingleNode("name").InnerText == "上空行"
								select a).First().SelectSingleNode("value").InnerText;
				// The value text is converted to a count; for example "3" adds three br lines.
				int blankCount = BaseUtil.VarToInt(topBlankValue);
				// When the value text is empty, the count becomes the number of matching entries
				// instead. Since First succeeded that is at least 1, so an empty value still gives
				// one blank line.
				if (string.IsNullOrEmpty(topBlankValue))
				{
					blankCount = (from a in topEmptyNodes.Cast<XmlNode>()
						   where a.SelectSingleNode("name").InnerText == "上空行"
						   select a).Count();
				}
				for (int i = 0; i < blankCount; i++)
				{
					root.Add(CreatNewNode("", row, new XAttribute("row", "br")));
				}
				// A non-empty wmCode marks an order from an outside platform. Its title is "#",
				// the platform's daily sequence, a platform label and the outside order id,
				// printed centered and followed by a blank line.
				if (!string.IsNullOrEmpty(PosRetail.wmCode))
				{
					string orderTitle = "";
					string daySeq = (string.IsNullOrEmpty(PosRetail.thirdDaySeq) ? "" : PosRetail.thirdDaySeq);
					// A stored wmName takes precedence over the code table. For example, daySeq
					// "12", wmName "X" and thirdOrderId "987" give "#12X987".
					if (!string.IsNullOrEmpty(PosRetail.wmName))
					{
						orderTitle = "#" + daySeq + PosRetail.wmName;
					}
					else
					{
						switch (PosRetail.wmCode)
						{
						case "YS":
							orderTitle = "#" + daySeq + "有数订单";
							break;
						case "E_PAY":
							orderTitle = "#" + daySeq + "饿了么订单";
							break;
						case "E_AUTH_PAY":
							orderTitle = "#" + daySeq + "饿了么订单";
							break;
						case "BAIDU_PAY":
							orderTitle = "#" + daySeq + "饿了么星选";
							break;
						case "BAIDU_AUTH":
							orderTitle = "#" + daySeq + "饿了么星选";
							break;
						case "BAIDU_ERP":
							orderTitle = "#" + daySeq + "饿了么星选";
							break;
						case "MEITUAN_PAY":
							orderTitle = "#" + daySeq + "美团外卖";
							break;
						case "MEITUAN_ERP":
							orderTitle = "#" + daySeq + "美团外卖";
							break;
						case "JDDJ_AUTH":
							orderTitle = "#" + daySeq + "京东到家";
							break;
						case "EBLS_AUTH":
							orderTitle = "#" + daySeq + "饿百零售";
							break;
						// An unknown code leaves the label empty, but the outside order id is
						// still appended and the centered line and blank line are still added.
						default:
							orderTitle = "";
							break;
						}
					}
					if (!string.IsNullOrEmpty(PosRetail.thirdOrderId))
					{
						orderTitle += PosRetail.thirdOrderId;
					}
					stringBuilder = new StringBuilder(FormatStr(orderTitle, "center"));
					root.Add(CreatNewNode(stringBuilder.ToString(), row, null));
					root.Add(CreatNewNode("", row, new XAttribute("row", "br")));
				}
				// In practice mode a centered banner line is added before the header.
				if (_SysSetting.IsPracticeModel)
				{
					stringBuilder = new StringBuilder(FormatStr("练习模式", "center"));
					root.Add(CreatNewNode(stringBuilder.ToString(), row, null));
				}
				// Extra blank lines from GetTxtNumTopBlank come after the template's own top
				// blanks and before the title lines.
				blankCount = GetTxtNumTopBlank();
				for (int j = 0; j < blankCount; j++)
				{
					root.Add(CreatNewNode("", row, new XAttribute("row", "br")));
				}
				// Each printerTitleList entry is added as a line with the default font and no
				// extra formatting.
				foreach (string printerTitle in printerTitleList)
				{
					root.Add(CreatNewNode(printerTitle, row));
				}
				string branchName = User.posBranchName;
				// CreateTopTextXml appends the top_text header lines, given the POS branch name
				// and the repeat-print flag.
				CreateTopTextXml(root, topTextNodes, branchName, isRepeatPrint);
				// The 下空行 entry is also required by First(). Its fallback to the entry count is
				// taken only when the 上空行 value was empty, because the test below checks
				// topBlankValue.
				int topDownBlankCount = BaseUtil.VarToInt((from a in topEmptyNodes.Cast<XmlNode>()
											  where a.SelectSingleNode("name").InnerText == "下空行"
											  select a).First().SelectSingleNode("value").InnerText);
				if (string.IsNullOrEmpty(topBlankValue))
				{
					topDownBlankCount = (from a in topEmptyNodes.Cast<XmlNode>()
							where a.SelectSingleNode("name").InnerText == "下空行"
							select a).Count();
				}
				for (int k = 0; k < topDownBlankCount; k++)
				{
					root.Add(CreatNewNode("", row, new XAttribute("row", "br")));
				}
				// When every entry of the sale has a GiftNo, a marker line with row "lqdh" and
				// font "10" is added. For example, 3 entries all with GiftNo give 3 == 3 and the
				// line is added, while one entry without a GiftNo gives 2 != 3 and it is not.
				if (isRetailPrint && PosRetail != null && PosRetail.RetailEntryList != null && PosRetail.RetailEntryList.Any())
				{
					if (PosRetail.RetailEntryList.Count() == PosRetail.RetailEntryList.Count((RetailEntry s) => !string.IsNullOrEmpty(s.GiftNo)))
					{
						root.Add(CreatNewNode("", "10", new XAttribute("row", "lqdh")));
					}
				}
				// Starting from "-1" makes the first top_data field always open a new row element.
				currentRow = "-1";
				rowNode = null;
				// The orderby runs before the where, so Convert.ToInt32 parses the row text of
				// every top_data node, printed or not, and non-numeric row text in any of them
				// throws.
				foreach (XmlNode dataNode in (from a in xmlDocument.DocumentElement.GetElementsByTagName("top_data").Cast<XmlNode>()
										  orderby Convert.ToInt32(a.SelectSingleNode("row").InnerText)
										  where a.SelectSingleNode("printFlag").InnerText == "1"
										  select a).ToList())
				{
					string fieldValue = dataNode.SelectSingleNode("value").InnerText;
					string fieldName = dataNode.SelectSingleNode("name").InnerText;
					string fieldFont = dataNode.SelectSingleNode("font").InnerText;
					string fieldAlign = dataNode.SelectSingleNode("valign").InnerText;
					string printFlag = dataNode.SelectSingleNode("printFlag").InnerText;
					string fieldRow = dataNode.SelectSingleNode("row").InnerText;
					int fieldWidth = Convert.ToInt32(dataNode.SelectSingleNode("width").InnerText);
					// Fields with the same row number share one element. The element is rewritten
					// with the whole builder after each field, so it ends up holding the full
					// joined line; two 16-wide fields on row "2" become one 32-wide line.
					if (currentRow != fieldRow)
					{
						rowNode = CreatNewNode("", fieldFont);
						root.Add(rowNode);
						stringBuilder = new StringBuilder();
						currentRow = fieldRow;
					}
					// The name is filled only for the OperName field.
					string operName = "";
					switch (fieldValue)
					{
					case "Id":
						stringBuilder.Append(FormatStr(fieldName + PosRetail.Id, fieldAlign, fieldWidth));
						break;
					case "OperId":
						stringBuilder.Append(FormatStr(fieldName + PosRetail.OperId, fieldAlign, fieldWidth));
						break;
					case "OperName":
					{
						// The operator is loaded by OperId; if none is found, the logged-in user's
						// name is printed instead.
						OperatorBLL operatorBLL = new OperatorBLL();
						JalnoVo.Operator operatorInfo = operatorBLL.Load(PosRetail.OperId);
						if (operatorInfo != null)
						{
							operName = operatorInfo.Name;
						}
						else
						{
							operName = User.userName;
						}
						stringBuilder.Append(FormatStr(fieldName + operName, fieldAlign, fieldWidth));
						break;
					}
					case "OperDate":
						stringBuilder.Append(FormatStr(fieldName + PosRetail.OperDate, fieldAlign, fieldWidth));
						break;
					case "PosId":
						stringBuilder.Append(FormatStr(fieldName + PosRetail.PosId, fieldAlign, fieldWidth));
						break;
					}
					// A value key that matches no case appends nothing, but the row element it
					// opened is still added, holding whatever the builder already contains.
					rowNode.SetValue(stringBuilder);
				}
				// Only the first xiao_empty node is used; its name text is printed as its own line
				// in its own font, above the item separator.
				XmlNodeList spacerNodes = xmlDocument.DocumentElement.GetElementsByTagName("xiao_empty");
				if (spacerNodes.Count > 0)
				{
					root.Add(CreatNewNode(spacerNodes[0].SelectSingleNode("name").InnerText, spacerNodes[0].SelectSingleNode("font").InnerText));
				}
				// A dashed separator exactly charWidth characters wide opens the item section.
				root.Add(CreatNewNode(new string('-', charWidth), row));
				// The same sorted list of top_xiao field nodes is reused for every entry of the
				// sale.
				List<XmlNode> itemFieldNodes = (from a in xmlDocument.DocumentElement.GetElementsByTagName("top_xiao").Cast<XmlNode>()
									  orderby Convert.ToInt32(a.SelectSingleNode("row").InnerText)
									  where a.SelectSingleNode("printFlag").InnerText == "1"
									  select a).ToList();
				// Holds the last non-empty AssistantName seen in the item loop; it later decides
				// whether the assistant block is printed.
				string assistantName = "";
				// Sum of |Integral| × ActualQty over the entries when Retail_OpenYs is off. It is
				// printed after the payments and subtracted from the member's integral. For
				// example, Integral -5 with quantity 2 adds 10.
				double consumedIntegral = 0.0;
				// One-based entry counter, used for the number prefix in ItemNameAndCode and to
				// leave out the half line after the last entry.
				int entryIndex = 0;
				bool printHalfLine = false;
				// Only the first xiao_half node counts; printFlag "1" turns on a half-line
				// separator between entries.
				XmlNodeList halfLineNodes = xmlDocument.DocumentElement.GetElementsByTagName("xiao_half");
				if (halfLineNodes.Count > 0)
				{
					printHalfLine = halfLineNodes[0].SelectSingleNode("printFlag").InnerText == "1";
				}
				// When the first xiao_yhxs node has printFlag "1", the OriginalPrice and
				// OriginalSubAmt fields print only for entries whose ActualPrice is below their
				// OriginalPrice.
				bool onlyShowDiscounted = false;
				XmlNodeList discountOnlyNodes = xmlDocument.DocumentElement.GetElementsByTagName("xiao_yhxs");
				if (discountOnlyNodes.Count > 0)
				{
					onlyShowDiscounted = discountOnlyNodes[0].SelectSingleNode("printFlag").InnerText == "1";
				}
				foreach (RetailEntry retailEntry in PosRetail.RetailEntryList)
				{
					bool isPrizeItem = false;
					Item itemInfo = new Item();
					PrizeItem prizeItem = new PrizeItem();
					// An ItemId starting with "DJ" is treated as a prize item and loaded through
					// PrizeItemBLL; its name fields get a "(凭证)" prefix and its prices come from
					// the entry.
					if (retailEntry.ItemId.StartsWith("DJ"))
					{
						isPrizeItem = true;
						prizeItem = new PrizeItemBLL().GetPrizeItemById(retailEntry.ItemId);
					}
					else
					{
						// The item is looked up for the POS branch. If nothing is found, an Item
						// is built from the entry's own fields with ViplPrice 0, so a VipPrice
						// field then prints 0.00.
						List<Item> items = new ItemBLL().SelectItem(User.posBranchId, retailEntry.ItemId.Trim(), "", false, "", "").ToList();
						if (items == null || items.Count < 1)
						{
							itemInfo = new Item
							{
								Id = retailEntry.ItemId,
								ItemName = retailEntry.ItemName,
								SubName = retailEntry.ItemName,
								BarCode = retailEntry.BarCode,
								ViplPrice = 0.0,
								ItemSize = retailEntry.ItemSize,
								UnitName = retailEntry.UnitName
							};
						}
						else
						{
							itemInfo = items.First();
						}
					}
					// For barcode-unit entries the name, barcode and unit come from the entry, and
					// the VIP price is fetched by item id and barcode.
					if (retailEntry.IsItemBarcodeUnit)
					{
						itemInfo.IsItemBarcodeUnit = true;
						itemInfo.ItemName = retailEntry.ItemName;
						itemInfo.SubName = retailEntry.ItemName;
						itemInfo.BarCode = retailEntry.BarCode;
						itemInfo.UnitName = retailEntry.UnitName;
						itemInfo.ViplPrice = new ItemBLL().GetVipPrice(retailEntry.ItemId, retailEntry.BarCode);
					}
					entryIndex++;
					if (retailEntry.Integral != 0.0 && !User.Retail_OpenYs)
					{
						consumedIntegral += Math.Abs(retailEntry.Integral) * retailEntry.ActualQty;
					}
					// Each entry collects its rows as RetailPrintInfo objects before any are added
					// to root. This is needed because Preferential and SpecialFlag can mark a row
					// bold after part of its text is already built.
					currentRow = "-1";
					rowNode = null;
					List<RetailPrintInfo> printRows = new List<RetailPrintInfo>();
					RetailPrintInfo retailPrintInfo = null;
					foreach (XmlNode fieldNode in itemFieldNodes)
					{
						string fieldRow = fieldNode.SelectSingleNode("row").InnerText;
						string fieldFont = fieldNode.SelectSingleNode("font").InnerText;
						string fieldValue = fieldNode.SelectSingleNode("value").InnerText;
						string fieldAlign = fieldNode.SelectSingleNode("valign").InnerText;
						if (currentRow != fieldRow)
						{
							retailPrintInfo = new RetailPrintInfo
							{
								RowId = fieldRow,
								RowFont = fieldFont,
								RowStr = string.Empty,
								RowBold = false
							};
							printRows.Add(retailPrintInfo);
							stringBuilder = new StringBuilder();
							currentRow = fieldRow;
						}
						int fieldWidth = Convert.ToInt32(fieldNode.SelectSingleNode("width").InnerText);
						// assistantName is set inside the field loop, so it only changes when the
						// item template has at least one printed field.
						if (!string.IsNullOrEmpty(retailEntry.AssistantName))
						{
							assistantName = retailEntry.AssistantName;
						}
						// showOriginal is false only when discount-only display is on and the
						// entry has no price cut.
						bool showOriginal = false;
						if (!onlyShowDiscounted || retailEntry.ActualPrice < retailEntry.OriginalPrice)
						{
							showOriginal = true;
						}
						switch (fieldValue)
						{
						case "ItemName":
							// A zero SubAmt marks a free gift, so the name gets a "(赠)" prefix;
							// prize items get the "(凭证)" prefix instead.
							stringBuilder.Append(FormatStr((isPrizeItem ? ("(凭证)" + prizeItem.ItemName) : (((retailEntry.SubAmt == 0.0) ? "(赠)" : "") + itemInfo.ItemName)), fieldAlign, fieldWidth));
							break;
						case "SubName":
							stringBuilder.Append(FormatStr(isPrizeItem ? ("(凭证)" + prizeItem.SubName) : itemInfo.SubName, fieldAlign, fieldWidth));
							break;
						case "Barcode":
							stringBuilder.Append(FormatStr(isPrizeItem ? prizeItem.Barcode : itemInfo.BarCode, fieldAlign, fieldWidth));
							break;
						case "ActualQty":
							// Quantity text containing "." is reformatted to three decimals ("1.5"
							// becomes "1.500"), while whole quantities stay as stored. Items whose
							// ValuationFlag is not "0" go through printPriceAndNum with their
							// FreshFlag.
							if (!isPrizeItem && (itemInfo.ValuationFlag != "0"))
							{
								string PrintNum1 = (retailEntry.PrintActualQty.Contains(".") ? BaseUtil.VarToFloat(retailEntry.PrintActualQty).ToString("f3") : retailEntry.PrintActualQty.ToString());
								stringBuilder.Append(printPriceAndNum(itemInfo.FreshFlag, PrintNum1, fieldAlign, fieldWidth));
							}
							else
							{
								stringBuilder.Append(FormatStr((retailEntry.PrintActualQty.Contains(".") ? BaseUtil.VarToFloat(retailEntry.PrintActualQty).ToString("f3") : retailEntry.PrintActualQty.ToString()), fieldAlign, fieldWidth));
							}
							break;
						case "ActualPrice":
							if (!isPrizeItem && (itemInfo.ValuationFlag != "0"))
							{
								stringBuilder.Append(printPriceAndNum(itemInfo.FreshFlag, retailEntry.ActualPrice.ToString("f2"), fieldAlign, fieldWidth));
							}
							else
							{
								stringBuilder.Append(FormatStr(retailEntry.ActualPrice.ToString("f2"), fieldAlign, fieldWidth));
							}
							break;
						case "OriginalPrice":
							// The larger of OriginalPrice and ActualPrice is printed, so an
							// original of 8.00 with an actual of 10.00 prints 10.00.
							if (showOriginal)
							{
								string PrintNum = retailEntry.OriginalPrice.ToString("f2");
								if (retailEntry.OriginalPrice < retailEntry.ActualPrice)
								{
									PrintNum = retailEntry.ActualPrice.ToString("f2");
								}
								stringBuilder.Append(printPriceAndNum(itemInfo.FreshFlag, PrintNum, fieldAlign, fieldWidth));
							}
							break;
						case "OriginalSubAmt":
							if (showOriginal)
							{
								// The amount is max(original, actual) × quantity, rounded half
								// away from zero to two places; for example, max(1.25, 1.00) × 3
								// gives 3.75.
								double originalPrice = retailEntry.OriginalPrice;
								if (retailEntry.OriginalPrice < retailEntry.ActualPrice)
								{
									originalPrice = retailEntry.ActualPrice;
								}
								stringBuilder.Append(printPriceAndNum(itemInfo.FreshFlag, Math.Round(originalPrice * retailEntry.ActualQty, 2, MidpointRounding.AwayFromZero).ToString("f2"), fieldAlign, fieldWidth));
							}
							break;
						case "VipPrice":
							// Prize items show their actual price here; other items show the
							// looked-up VIP price.
							stringBuilder.Append(printPriceAndNum(itemInfo.FreshFlag, (isPrizeItem ? retailEntry.ActualPrice : itemInfo.ViplPrice).ToString("f2"), fieldAlign, fieldWidth));
							break;
						case "Size":
							stringBuilder.Append(FormatStr(isPrizeItem ? "" : itemInfo.ItemSize, fieldAlign, fieldWidth));
							break;
						case "UnitName":
							stringBuilder.Append(FormatStr(isPrizeItem ? prizeItem.UnitName : itemInfo.UnitName, fieldAlign, fieldWidth));
							break;
						case "SubAmt":
							stringBuilder.Append(FormatStr(retailEntry.SubAmt.ToString("f2"), fieldAlign, fieldWidth));
							break;
						case "AssistantName":
							stringBuilder.Append(FormatStr((retailEntry.AssistantName == "") ? "" : retailEntry.AssistantName, fieldAlign, fieldWidth));
							break;
						case "Discount":
							// Nothing prints unless the original price is above the actual one. A
							// promotion sheet with PromotionModel "2" prints "特". Otherwise the
							// ratio is printed as a whole percent: 8 against 10 gives "80%", and a
							// ratio that rounds to "100" prints nothing.
							if (!(retailEntry.OriginalPrice > retailEntry.ActualPrice))
							{
								break;
							}
							if (retailEntry.PromotionSheet != "" && retailEntry.PromotionSheet != null && retailEntry.PromotionModel == "2")
							{
								stringBuilder.Append(FormatStr("特", fieldAlign, fieldWidth));
								break;
							}
							string discountRate = (retailEntry.ActualPrice / retailEntry.OriginalPrice * 100.0).ToString("0");
							if (discountRate != "100")
							{
								stringBuilder.Append(FormatStr(discountRate + "%", fieldAlign, fieldWidth));
							}
							break;
						case "Preferential":
							// Prints the template name and the saving (original − actual) ×
							// quantity, so (10 − 8) × 3 shows 6.00. It also makes the row holding
							// this field print bold.
							if (retailEntry.OriginalPrice > retailEntry.ActualPrice)
							{
								if (retailPrintInfo != null)
								{
									retailPrintInfo.RowBold = true;
								}
								stringBuilder.Append(FormatStr(fieldNode.SelectSingleNode("name").InnerText + " " + Math.Round((retailEntry.OriginalPrice - retailEntry.ActualPrice) * retailEntry.ActualQty, 2).ToString("f2"), fieldAlign, fieldWidth));
							}
							else
							{
								stringBuilder.Append(FormatStr("", fieldAlign, fieldWidth));
							}
							break;
						case "SpecialFlag":
							if (retailEntry.OriginalPrice > retailEntry.ActualPrice)
							{
								if (retailPrintInfo != null)
								{
									retailPrintInfo.RowBold = true;
								}
								stringBuilder.Append(FormatStr(fieldNode.SelectSingleNode("name").InnerText, fieldAlign, fieldWidth));
							}
							else
							{
								stringBuilder.Append(FormatStr("", fieldAlign, fieldWidth));
							}
							break;
						case "Promotion":
							// Only one mark is printed, checked in this order: a negative quantity
							// gives the return mark, a zero SubAmt the gift mark, a price cut the
							// discount mark, and none of these prints nothing.
							if (retailEntry.ActualQty < 0.0)
							{
								stringBuilder.Append(FormatStr("退", fieldAlign, fieldWidth));
							}
							else if (retailEntry.SubAmt == 0.0)
							{
								stringBuilder.Append(FormatStr("赠", fieldAlign, fieldWidth));
							}
							else if (retailEntry.ActualPrice < retailEntry.OriginalPrice)
							{
								stringBuilder.Append(FormatStr("惠", fieldAlign, fieldWidth));
							}
							break;
						case "PickUpType":
						{
							string PrintNum2 = string.Empty;
							// PickUpType codes "1" to "3" map to fixed labels and any other code
							// prints empty. A sale with SheetSource "3" and a YSshippingType
							// prints that text instead.
							switch (retailEntry.PickUpType)
							{
							case "1":
								PrintNum2 = "货到自提";
								break;
							case "2":
								PrintNum2 = "仓库配送";
								break;
							case "3":
								PrintNum2 = "门店配送";
								break;
							}
							if (PosRetail.SheetSource == "3" && !string.IsNullOrEmpty(PosRetail.YSshippingType))
							{
								PrintNum2 = PosRetail.YSshippingType;
							}
							stringBuilder.Append(FormatStr(PrintNum2, fieldAlign, fieldWidth));
							break;
						}
						case "ItemNameAndCode":
						{
							// The line is prefixed with the one-based entry number, for example
							// "2." followed by the barcode and the name.
							string nameAndCode = (isPrizeItem ? ("(凭证)" + prizeItem.Barcode + " " + prizeItem.ItemName) : (((retailEntry.SubAmt == 0.0) ? "(赠)" : "") + itemInfo.BarCode + " " + itemInfo.ItemName));
							stringBuilder.Append(FormatStr(entryIndex + "." + nameAndCode, fieldAlign, fieldWidth));
							break;
						}
						case "ActualQtyAndPrice":
						{
							// Prize items and non-fresh items print quantity × price, for example
							// "1.500×12.80". Fresh items print real figures only when
							// Fresh_NotPrintPriceAndNum is exactly "0"; otherwise they print the
							// "--×--" placeholder.
							string qtyTimesPrice = "--×--";
							if (isPrizeItem || itemInfo.FreshFlag != "1")
							{
								qtyTimesPrice = BaseUtil.VarToFloat(retailEntry.PrintActualQty).ToString("f3") + "×" + retailEntry.ActualPrice.ToString("f2");
								stringBuilder.Append(FormatStr(qtyTimesPrice, fieldAlign, fieldWidth));
							}
							else
							{
								string notPrintFresh = BufferList.GetSysSettingById("Fresh_NotPrintPriceAndNum").Value;
								if (!string.IsNullOrEmpty(notPrintFresh) && notPrintFresh == "0")
								{
									qtyTimesPrice = BaseUtil.VarToFloat(retailEntry.PrintActualQty).ToString("f3") + "×" + retailEntry.ActualPrice.ToString("f2");
									stringBuilder.Append(FormatStr(qtyTimesPrice, fieldAlign, fieldWidth));
								}
								else
								{
									stringBuilder.Append(FormatStr("--×--", fieldAlign, fieldWidth));
								}
							}
							break;
						}
						}
						// RowStr is rewritten after every field, so it always holds the whole
						// joined text of its row.
						if (retailPrintInfo != null)
						{
							retailPrintInfo.RowStr = stringBuilder.ToString();
						}
					}
					// Each non-empty row is cut into pieces that fit charWidth. GetSubString
					// reports through Len how many characters it used, and every piece keeps the
					// row's font and bold flag.
					foreach (RetailPrintInfo printRow in printRows)
					{
						string rowStr = printRow.RowStr;
						if (BaseUtil.IsEmpty(rowStr))
						{
							continue;
						}
						int position = 0;
						while (position < rowStr.Length)
						{
							int Len = 0;
							// The loop moves forward only by Len, so it depends on GetSubString
							// using at least one character each time.
							string subString = PosBaseUnit.GetSubString(rowStr.Substring(position), charWidth, out Len);
							position += Len;
							if (subString.Length > 0)
							{
								XElement lineNode = CreatNewNode(subString, printRow.RowFont);
								if (printRow.RowBold)
								{
									lineNode.SetAttributeValue("bold", "1");
								}
								root.Add(lineNode);
							}
						}
					}
					// The half line goes between entries only; with 3 entries it follows the first
					// and the second.
					if (printHalfLine && entryIndex < PosRetail.RetailEntryList.Count())
					{
						root.Add(CreatNewNode("", row, new XAttribute("row", "half")));
					}
				}
				// A separator closes the item section before the pay fields.
				root.Add(CreatNewNode(new string('-', charWidth), row));
				List<XmlNode> payNodes = (from a in xmlDocument.DocumentElement.GetElementsByTagName("pay").Cast<XmlNode>()
									   orderby Convert.ToInt32(a.SelectSingleNode("row").InnerText)
									   where a.SelectSingleNode("printFlag").InnerText == "1"
									   select a).ToList();
				currentRow = "-1";
				rowNode = null;
				// Value-style pay keys write the builder into the current row element and set this
				// to true. List-style keys add their own elements and set it to false. After a
				// list key, the next field does not open a new row element and keeps adding to the
				// previous builder and element.
				bool needRowValue = true;
				// Running maximum of the pay field widths seen so far. Only fields up to and
				// including SubAmt count toward the width of its fee lines.
				int maxWidth = 0;
				foreach (XmlNode payNode in payNodes)
				{
					string fieldRow = payNode.SelectSingleNode("row").InnerText;
					string fieldFont = payNode.SelectSingleNode("font").InnerText;
					if (currentRow != fieldRow && needRowValue)
					{
						rowNode = CreatNewNode("", fieldFont);
						root.Add(rowNode);
						stringBuilder = new StringBuilder();
						currentRow = fieldRow;
					}
					string fieldValue = payNode.SelectSingleNode("value").InnerText;
					string fieldName = payNode.SelectSingleNode("name").InnerText;
					string fieldAlign = payNode.SelectSingleNode("valign").InnerText;
					int fieldWidth = Convert.ToInt32(payNode.SelectSingleNode("width").InnerText);
					if (maxWidth < fieldWidth)
					{
						maxWidth = fieldWidth;
					}
					// The space left after the label, measured with StrLen, is used to right-align
					// the amount; when the label fills the width or more, a pad of 8 is used
					// instead.
					int padWidth = fieldWidth - PosBaseUnit.StrLen(fieldName);
					if (padWidth <= 0)
					{
						padWidth = 8;
					}
					switch (fieldValue)
					{
					case "OriginalAmt":
					{
						// Sum of each entry's max(original, actual) × quantity, each rounded to
						// two places.
						double originalAmt = PosRetail.RetailEntryList.Sum((RetailEntry a) => Math.Round(Math.Max(a.OriginalPrice, a.ActualPrice) * a.ActualQty, 2));
						stringBuilder.Append(FormatStr(fieldName + originalAmt.ToString("f2").PadLeft(padWidth), fieldAlign, fieldWidth));
						needRowValue = true;
						break;
					}
					case "SumAmt":
					{
						// The line savings of discounted entries plus pay-way "Y" amounts, printed
						// negative; for example, savings of 6 plus a Y payment of 2 print -8.00. A
						// total of zero prints no text.
						double discountAmt = PosRetail.RetailEntryList.Where((RetailEntry a) => a.OriginalPrice > a.ActualPrice).Sum((RetailEntry a) => Math.Round((a.OriginalPrice - a.ActualPrice) * a.ActualQty, 2));
						if (PosRetail.RetailPayList != null)
						{
							discountAmt += PosRetail.RetailPayList.Where((RetailPay a) => a.PayWay == "Y").Sum((RetailPay a) => a.PayAmt);
						}
						if (discountAmt != 0.0)
						{
							discountAmt *= -1.0;
							stringBuilder.Append(FormatStr(fieldName + discountAmt.ToString("f2").PadLeft(padWidth), fieldAlign, fieldWidth));
						}
						needRowValue = true;
						break;
					}
					case "ActualQty":
					{
						// Non-fresh entries whose quantity text has no "." count as |quantity|,
						// and every other entry counts 1. For example, quantity 3 plus one fresh
						// 0.75 gives 4.
						int qtyCount = Math.Abs(BaseUtil.VarToInt(PosRetail.RetailEntryList.Sum((RetailEntry a) => (!a.IsFresh && !a.PrintActualQty.Contains(".")) ? Math.Abs(a.ActualQty) : 1.0)));
						stringBuilder.Append(FormatStr(fieldName + qtyCount.ToString().PadLeft(padWidth), fieldAlign, fieldWidth));
						needRowValue = true;
						break;
					}
					case "Number":
					{
						// Non-fresh entries with ValuationFlag "0" count as |quantity|, and every
						// other entry counts 1; the total goes through VarToInt and Math.Abs.
						double itemCount = Math.Abs(BaseUtil.VarToInt(PosRetail.RetailEntryList.Sum((RetailEntry a) => (!a.IsFresh && a.ValuationFlag == "0") ? Math.Abs(a.ActualQty) : 1.0)));
						stringBuilder.Append(FormatStr(fieldName + itemCount.ToString().PadLeft(padWidth), fieldAlign, fieldWidth));
						needRowValue = true;
						break;
					}
					case "SubAmt":
					{
						// When any platform fee is positive, each positive fee gets its own
						// right-aligned line, inserted before the current row element. The payable
						// amount is Amount minus the platform and shop discounts plus the service,
						// packing and shipping fees; for example, 50 − 5 shop discount + 3
						// shipping prints 48.00. rowNode must already exist at this point.
						if (PosRetail.actPlatformFee > 0.0 || PosRetail.actShopFee > 0.0 || PosRetail.platformServiceFee > 0.0 || PosRetail.packingFee > 0.0 || PosRetail.shippingFee > 0.0)
						{
							double payableAmt = PosRetail.Amount;
							if (PosRetail.actPlatformFee > 0.0)
							{
								rowNode.AddBeforeSelf(CreatNewNode(FormatStr("平台优惠金额：" + PosRetail.actPlatformFee.ToString("f2").PadLeft(padWidth), "right", maxWidth), fieldFont));
								payableAmt -= PosRetail.actPlatformFee;
							}
							if (PosRetail.actShopFee > 0.0)
							{
								rowNode.AddBeforeSelf(CreatNewNode(FormatStr("商家优惠金额：" + PosRetail.actShopFee.ToString("f2").PadLeft(padWidth), "right", maxWidth), fieldFont));
								payableAmt -= PosRetail.actShopFee;
							}
							if (PosRetail.platformServiceFee > 0.0)
							{
								rowNode.AddBeforeSelf(CreatNewNode(FormatStr("平台服务费：" + PosRetail.platformServiceFee.ToString("f2").PadLeft(padWidth), "right", maxWidth), fieldFont));
								payableAmt += PosRetail.platformServiceFee;
							}
							if (PosRetail.packingFee > 0.0)
							{
								rowNode.AddBeforeSelf(CreatNewNode(FormatStr("餐盒费：" + PosRetail.packingFee.ToString("f2").PadLeft(padWidth), "right", maxWidth), fieldFont));
								payableAmt += PosRetail.packingFee;
							}
							if (PosRetail.shippingFee > 0.0)
							{
								rowNode.AddBeforeSelf(CreatNewNode(FormatStr("配送费：" + PosRetail.shippingFee.ToString("f2").PadLeft(padWidth), "right", maxWidth), fieldFont));
								payableAmt += PosRetail.shippingFee;
							}
							stringBuilder.Append(FormatStr(fieldName + payableAmt.ToString("f2").PadLeft(padWidth), fieldAlign, fieldWidth));
						}
						else
						{
							stringBuilder.Append(FormatStr(fieldName + PosRetail.Amount.ToString("f2").PadLeft(padWidth), fieldAlign, fieldWidth));
						}
						needRowValue = true;
						break;
					}
					case "Receipts":
						// When any "X" payments exist, their total is taken off Amount; otherwise
						// Amount is printed unchanged.
						if (PosRetail.RetailPayList != null && PosRetail.RetailPayList.Where((RetailPay a) => a.PayWay == "X").Count() > 0)
						{
							double receiptAmt = PosRetail.Amount - PosRetail.RetailPayList.Where((RetailPay a) => a.PayWay == "X").Sum((RetailPay b) => b.PayAmt);
							stringBuilder.Append(FormatStr(fieldName + receiptAmt.ToString("f2").PadLeft(padWidth), fieldAlign, fieldWidth));
						}
						else
						{
							stringBuilder.Append(FormatStr(fieldName + PosRetail.Amount.ToString("f2").PadLeft(padWidth), fieldAlign, fieldWidth));
						}
						needRowValue = true;
						break;
					// One line is printed per payment, leaving out change rows (SellWay "D"). Each
					// line puts the name left in 3/4 of the width and the amount right in 1/4; a
					// width of 32 gives 24 + 8. For a sale with SellWay "F", "S" payments are
					// skipped.
					case "nameDesc":
						if (PosRetail.RetailPayList != null)
						{
							root.Add(CreatNewNode(new string('-', charWidth), row));
							foreach (RetailPay pay in PosRetail.RetailPayList.Where((RetailPay a) => a.SellWay != "D"))
							{
								if (PosRetail.SellWay.ToUpper() == "F" && pay.PayWay == "S")
								{
									continue;
								}
								string cardText = "";
								string payWayName = pay.PayWayName.Replace("享钱-", "");
								string amountText = pay.PayAmt.ToString("f2").PadLeft(fieldWidth / 4);
								// Pay ways that contain "X" but are not exactly "X" and have a
								// positive AfterBalanceAmt print PayAmt − AfterBalanceAmt on the
								// main line, followed by a separate line with the AfterBalanceAmt;
								// 20 and 5 print 15.00 and 5.00.
								if (pay.PayWay.Contains("X") && pay.PayWay != "X" && pay.AfterBalanceAmt > 0.0)
								{
									amountText = (pay.PayAmt - pay.AfterBalanceAmt).ToString("f2").PadLeft(fieldWidth / 4);
								}
								string line = FormatStr(cardText + payWayName, "left", fieldWidth / 4 * 3) + FormatStr(amountText, "right", fieldWidth / 4);
								root.Add(CreatNewNode(line, fieldFont));
								if (pay.PayWay.Contains("X") && pay.PayWay != "X" && pay.AfterBalanceAmt > 0.0)
								{
									amountText = pay.AfterBalanceAmt.ToString("f2").PadLeft(fieldWidth / 4);
									string discountLine = FormatStr("优惠金额", "left", fieldWidth / 4 * 3) + FormatStr(amountText, "right", fieldWidth / 4);
									root.Add(CreatNewNode(discountLine, fieldFont));
								}
								// Card payments ("C") with a card id get a card-number line, "F"
								// payments print their Memo, and a positive ShopCouponAmt splits
								// into a paid line and a shop-discount line.
								if (pay.PayWay == "C" && !string.IsNullOrEmpty(pay.CardId))
								{
									cardText = "卡号:" + pay.CardId;
									string cardLine = FormatStr(cardText, "left", fieldWidth);
									root.Add(CreatNewNode(cardLine, fieldFont));
								}
								if (pay.PayWay == "F")
								{
									root.Add(CreatNewNode(pay.Memo, fieldFont));
								}
								if (pay.ShopCouponAmt > 0.0)
								{
									line = FormatStr("实付", "left", fieldWidth / 4 * 3) + FormatStr((pay.PayAmt - pay.ShopCouponAmt).ToString("f2"), "right", fieldWidth / 4);
									root.Add(CreatNewNode(line, fieldFont));
									line = FormatStr("商家优惠金额", "left", fieldWidth / 4 * 3) + FormatStr(pay.ShopCouponAmt.ToString("f2"), "right", fieldWidth / 4);
									root.Add(CreatNewNode(line, fieldFont));
								}
							}
							// The integral collected in the item loop is printed after the payment
							// lines when Retail_OpenYs is off.
							if (consumedIntegral != 0.0 && !User.Retail_OpenYs)
							{
								string integralLine = FormatStr("消费积分:", "left", fieldWidth / 4 * 3) + FormatStr(consumedIntegral.ToString("f2"), "right", fieldWidth / 4);
								root.Add(CreatNewNode(integralLine, fieldFont));
							}
						}
						needRowValue = false;
						break;
					// Change rows are those with SellWay "D", leaving out PayWay "N" and "T" ways
					// whose name starts with "享钱". PayWay "A" uses the fixed change title and
					// other ways use their own name. A separator follows.
					case "zhaolin":
						if (PosRetail.RetailPayList != null)
						{
							string changeTitle = "找零";
							foreach (RetailPay change in PosRetail.RetailPayList.Where((RetailPay a) => a.SellWay == "D" && a.PayWay != "N"))
							{
								if (change.PayWay.StartsWith("T") && change.PayWayName.StartsWith("享钱"))
								{
									continue;
								}
								string changeName = changeTitle;
								string changeSuffix = "";
								if (change.PayWay != "A")
								{
									changeName = change.PayWayName;
								}
								string changeAmt = change.PayAmt.ToString("f2").PadLeft(fieldWidth / 4);
								string changeLine = FormatStr(changeName + changeSuffix, "left", fieldWidth / 4 * 3) + FormatStr(changeAmt, "right", fieldWidth / 4);
								root.Add(CreatNewNode(changeLine, fieldFont));
							}
							root.Add(CreatNewNode(new string('-', charWidth), row));
						}
						needRowValue = false;
						break;
					case "ChuZhiCard":
						if (PosRetail.RetailPayList != null)
						{
							// Stored-value ("E") payments are grouped by card, and each card's
							// balance is the AfterBalanceAmt of its row with the highest Sequence.
							foreach (var card in (from a in PosRetail.RetailPayList.Where((RetailPay a) => a.PayWay == "E")
												   group a by a.CardId into g
												   select new
												   {
													   cardId = g.Key,
													   balanceAmt = g.OrderBy((RetailPay item) => item.Sequence).LastOrDefault().AfterBalanceAmt
												   }).ToList())
							{
								root.Add(CreatNewNode("会员储值卡：" + VagueVipId(card.cardId), fieldFont));
								// Offline, or on a repeat print, the balance recorded on the sale
								// is printed. Otherwise the balance is queried live through
								// VipClient, and a null result prints only the card line.
								if (!BravoVo.MenuSetting.MainMenuForm.isInternet || isRepeatPrint)
								{
									root.Add(CreatNewNode("卡余额(本金)：" + BaseUtil.VarToFloat(card.balanceAmt).ToString("f2"), fieldFont));
								}
								else
								{
									VipAssetsEntity vipAssetsEntity = new VipClient().GetVipAssetsById(card.cardId, User.loginKey);
									if (vipAssetsEntity != null)
									{
										root.Add(CreatNewNode("卡余额：" + BaseUtil.VarToFloat(vipAssetsEntity.Balance).ToString("f2"), fieldFont));
									}
								}
							}
						}
						needRowValue = false;
						break;
					case "VipCard":
						if (vip != null && vip.Id != "")
						{
							// With Retail_OpenYs on, the number printed is InputCode, or CardId
							// when CardFlag is "1". Otherwise vip.Id is printed through
							// VagueVipId, followed by the gift-balance lines.
							if (User.Retail_OpenYs && vip.InputCode != null && vip.InputCode != "" && vip.CardFlag != "1")
							{
								root.Add(CreatNewNode("会员卡号：" + VagueMiddleVipId(vip.InputCode), fieldFont));
							}
							else if (User.Retail_OpenYs && vip.CardFlag == "1")
							{
								root.Add(CreatNewNode("会员卡号：" + VagueMiddleVipId(vip.CardId), fieldFont));
							}
							else
							{
								root.Add(CreatNewNode("会员卡号：" + VagueVipId(vip.Id), fieldFont));
								double presentAmt = (PosRetail.RetailPayList != null) ? PosRetail.RetailPayList.Sum((RetailPay a) => a.PayPresentAmt) : 0.0;
								// The remaining gift balance is PresentBalance minus the gift
								// amount used in this sale, for example 30 − 10 = 20.00. These
								// lines print only when Retail_OpenYs is off.
								if (presentAmt > 0.0 || vip.PresentBalance >= 0.0)
								{
									if (!User.Retail_OpenYs)
									{
										root.Add(CreatNewNode("赠送金额消费：" + presentAmt.ToString("f2"), fieldFont));
										root.Add(CreatNewNode("赠送金额余额：" + (vip.PresentBalance - presentAmt).ToString("f2"), fieldFont));
									}
								}
							}
							// When Retail_Vip_SmallChangeAmt is positive, the change balance is
							// SmallChange − "V" payments + "W" payments, for example 5 − 2 + 1 =
							// 4.00. It prints only if positive.
							if (BaseUtil.VarToFloat(BufferList.GetSysSettingById("Retail_Vip_SmallChangeAmt").Value) > 0.0)
							{
								double smallChange = 0.0;
								if (PosRetail.RetailPayList != null)
								{
									smallChange = vip.SmallChange - PosRetail.RetailPayList.Where((RetailPay a) => a.PayWay == "V").Sum((RetailPay a) => a.PayAmt) + PosRetail.RetailPayList.Where((RetailPay a) => a.PayWay == "W").Sum((RetailPay a) => a.PayAmt);
								}
								if (smallChange > 0.0)
								{
									root.Add(CreatNewNode("电子零钱：" + smallChange.ToString("f2"), fieldFont));
								}
							}
						}
						needRowValue = false;
						break;
					case "VipMobile":
						// This key leaves needRowValue unchanged.
						if (vip != null && vip.Mobile != null)
						{
							root.Add(CreatNewNode("手机号码：" + VagueMiddleVipId(vip.Mobile), fieldFont));
						}
						break;
					case "VipName":
						if (vip != null && vip.VipName != null)
						{
							// A non-blank name goes through HideVipName; a blank one prints only
							// the label.
							if (!string.IsNullOrEmpty(vip.VipName.Trim()))
							{
								root.Add(CreatNewNode("会员姓名：" + HideVipName(vip.VipName.Trim()), fieldFont));
							}
							else
							{
								root.Add(CreatNewNode("会员姓名：" + vip.VipName.Trim(), fieldFont));
							}
						}
						needRowValue = false;
						break;
					case "VipIntegral":
						if (vip != null)
						{
							Share.Log("打印积分判断是否是有数版本", isWrite: true);
							if (User.Retail_OpenYs)
							{
								Share.Log("生成积分打印文件", isWrite: true);
								// An overIntegralLimit of exactly 1 adds the earned amount in
								// parentheses after the capped printIntegral.
								if (PosRetail.overIntegralLimit == 1.0)
								{
									root.Add(CreatNewNode("本次积分：" + PosRetail.printIntegral.ToString("f2") + "(已达积分限额，应得" + PosRetail.deservedIntegral.ToString("f2") + ")", fieldFont));
								}
								else
								{
									root.Add(CreatNewNode("本次积分：" + PosRetail.printIntegral.ToString("f2"), fieldFont));
								}
								root.Add(CreatNewNode("有效积分：" + vip.Integral.ToString("f2"), fieldFont));
							}
							else if (vip.VipClsMode != null && vip.VipClsMode.IntegralFlag == "1")
							{
								// The integral is cut, not rounded, to two decimals: 12.349 × 100
								// = 1234.9, cast to 1234, printed as 12.34. The effective integral
								// subtracts this sale's consumed integral.
								root.Add(CreatNewNode("本次积分：" + ((int)(PosRetail.printIntegral * 100.0) / 100.0).ToString(), fieldFont));
								root.Add(CreatNewNode("有效积分：" + (vip.Integral - consumedIntegral).ToString("f2"), fieldFont));
							}
						}
						needRowValue = false;
						break;
					case "VipMonthAmount":
						if (vip != null)
						{
							// The stored month total plus this sale's DiscountAmount; the year
							// total below is built the same way.
							double monthAmount = vip.MonthDiscountAmount + PosRetail.DiscountAmount;
							root.Add(CreatNewNode("本月累计优惠金额：" + monthAmount.ToString("f2"), fieldFont));
						}
						needRowValue = false;
						break;
					case "VipYearAmount":
						if (vip != null)
						{
							double yearAmount = vip.YearDiscountAmount + PosRetail.DiscountAmount;
							root.Add(CreatNewNode("本年累计优惠金额：" + yearAmount.ToString("f2"), fieldFont));
						}
						needRowValue = false;
						break;
					case "TotalAmt":
					{
						// Unlike OriginalAmt, this is the plain unrounded sum of OriginalPrice ×
						// ActualQty, padded to a fixed 8.
						double totalAmt = PosRetail.RetailEntryList.Sum((RetailEntry a) => a.OriginalPrice * a.ActualQty);
						stringBuilder.Append(FormatStr(fieldName + totalAmt.ToString("f2").PadLeft(8), fieldAlign, fieldWidth));
						needRowValue = true;
						break;
					}
					}
					if (needRowValue)
					{
						// Writes the joined text into the current row element; list-style keys
						// skip this because they added their own lines.
						rowNode.SetValue(stringBuilder.ToString());
					}
				}
				// At most five recommendations are printed. The centered header has its spaces,
				// including the centering padding, replaced by '-'. Each item is wrapped to
				// charWidth, and promotional items get an extra line with the activity dates.
				if (PosRetail.RecommendList != null && PosRetail.RecommendList.Count > 0)
				{
					root.Add(CreatNewNode(new string('-', charWidth), row));
					stringBuilder = new StringBuilder(FormatStr("❤科脉海豚AI·你可能还喜欢", "center"));
					root.Add(CreatNewNode(stringBuilder.Replace(' ', '-').ToString(), row));
					foreach (ItemRecommend recommend in PosRetail.RecommendList.Take(5))
					{
						string recommendText = BaseUtil.VarToStr(recommend.ItemName);
						if (!string.IsNullOrEmpty(recommend.Size))
						{
							recommendText = recommendText + "(" + recommend.Size + ")";
						}
						if (!string.IsNullOrEmpty(recommend.PromotionFun))
						{
							recommendText += string.Format("特价：{0:F2}（原价：{1:F2}）", recommend.PromotionPrice, recommend.RetailPrice);
						}
						else
						{
							recommendText += string.Format("售价：{0:F2}", recommend.RetailPrice);
						}
						int position = 0;
						while (position < recommendText.Length)
						{
							int Len2 = 0;
							string subString2 = PosBaseUnit.GetSubString(recommendText.Substring(position), charWidth, out Len2);
							position += Len2;
							if (subString2.Length > 0)
							{
								root.Add(CreatNewNode(subString2, row));
							}
						}
						if (!string.IsNullOrEmpty(recommend.PromotionFun))
						{
							recommendText = string.Format("活动日期：{0}至{1}", recommend.PromotionStartDate, recommend.PromotionEndDate);
							root.Add(CreatNewNode(recommendText, row));
						}
					}
				}
				if (vip != null && vip.PrintProjectInfo.Count() > 0)
				{
					// Each project-info string from the member is printed as its own line.
					foreach (string projectInfo in vip.PrintProjectInfo)
					{
						root.Add(CreatNewNode(projectInfo, row));
					}
				}
				// The assistant block uses the top_cunstomer nodes but prints only fields whose
				// value is AssistantName.
				if (assistantName != "")
				{
					foreach (XmlNode customerNode in from a in xmlDocument.DocumentElement.GetElementsByTagName("top_cunstomer").Cast<XmlNode>()
												orderby Convert.ToInt32(a.SelectSingleNode("row").InnerText)
												where a.SelectSingleNode("printFlag").InnerText == "1"
												select a)
					{
						stringBuilder = new StringBuilder();
						string fieldValue = customerNode.SelectSingleNode("value").InnerText;
						string fieldName = customerNode.SelectSingleNode("name").InnerText;
						string fieldFont = customerNode.SelectSingleNode("font").InnerText;
						string fieldAlign = customerNode.SelectSingleNode("valign").InnerText;
						int fieldWidth = Convert.ToInt32(customerNode.SelectSingleNode("width").InnerText);
						if (fieldValue == "AssistantName" && assistantName != "")
						{
							stringBuilder.Append(FormatStr(fieldName + assistantName, fieldAlign, fieldWidth));
						}
						// The builder is printed in pieces of fieldWidth. Each piece is removed
						// with Replace, which takes out every occurrence of it, until the builder
						// is empty.
						while (stringBuilder.Length != 0)
						{
							string line = PosBaseUnit.GetSubString(stringBuilder.ToString(), fieldWidth);
							rowNode = CreatNewNode(line, fieldFont);
							root.Add(rowNode);
							stringBuilder = stringBuilder.Replace(line, "");
						}
					}
				}
				// Delivery details print consignee, phone, address and send date when each is
				// non-empty. The address is trimmed but not padded, so the wrap loop below cuts it
				// to the field width.
				if (PosRetail.RetailCustomer != null)
				{
					List<XmlNode> customerNodes = (from a in xmlDocument.DocumentElement.GetElementsByTagName("top_cunstomer").Cast<XmlNode>()
										   orderby Convert.ToInt32(a.SelectSingleNode("row").InnerText)
										   where a.SelectSingleNode("printFlag").InnerText == "1"
										   select a).ToList();
					// Each customer field starts a fresh builder and prints its own lines, so
					// currentRow is not used to join fields here.
					currentRow = "0";
					rowNode = null;
					foreach (XmlNode customerNode in customerNodes)
					{
						stringBuilder = new StringBuilder();
						string fieldValue = customerNode.SelectSingleNode("value").InnerText;
						string fieldName = customerNode.SelectSingleNode("name").InnerText;
						string fieldFont = customerNode.SelectSingleNode("font").InnerText;
						string fieldAlign = customerNode.SelectSingleNode("valign").InnerText;
						int fieldWidth = Convert.ToInt32(customerNode.SelectSingleNode("width").InnerText);
						switch (fieldValue)
						{
						case "Consignee":
							if (!string.IsNullOrEmpty(PosRetail.RetailCustomer.Consignee))
							{
								stringBuilder.Append(FormatStr(fieldName + PosRetail.RetailCustomer.Consignee.ToString(), fieldAlign, fieldWidth));
							}
							break;
						case "ConMobile":
							if (!string.IsNullOrEmpty(PosRetail.RetailCustomer.ConMobile))
							{
								stringBuilder.Append(FormatStr(fieldName + PosRetail.RetailCustomer.ConMobile.ToString(), fieldAlign, fieldWidth));
							}
							break;
						case "ConAddr":
							if (!string.IsNullOrEmpty(PosRetail.RetailCustomer.ConAddr))
							{
								stringBuilder.Append(fieldName + PosRetail.RetailCustomer.ConAddr.Trim());
							}
							break;
						case "SendDate":
							if (!string.IsNullOrEmpty(PosRetail.RetailCustomer.SendDate))
							{
								stringBuilder.Append(FormatStr(fieldName + PosRetail.RetailCustomer.SendDate.ToString(), fieldAlign, fieldWidth));
							}
							break;
						}
						while (stringBuilder.Length != 0)
						{
							string line = PosBaseUnit.GetSubString(stringBuilder.ToString(), fieldWidth);
							rowNode = CreatNewNode(line, fieldFont);
							root.Add(rowNode);
							stringBuilder = stringBuilder.Replace(line, "");
						}
					}
				}
				// Gift certificates print only when Retail_Print_GiftCertificate is "1" and the
				// sale has certificate info.
				if (BufferList.GetSysSettingById("Retail_Print_GiftCertificate").Value == "1" && PosRetail.PrintGiftCertificateInfo != null && PosRetail.PrintGiftCertificateInfo.Any())
				{
					root.Add(CreatNewNode(new string('-', charWidth), row));
					string html = "";
					for (int l = 0; l < PosRetail.PrintGiftCertificateInfo.Count(); l++)
					{
						JalnoVo.PrintGiftInfo printGiftInfo = PosRetail.PrintGiftCertificateInfo[l];
						// The Memo is wrapped in a <p> and parsed as HTML, and every p element
						// found prints its inner text as one line.
						html = "<p>" + printGiftInfo.Memo + "</p>";
						HtmlAgilityPack.HtmlDocument htmlDocument = new HtmlAgilityPack.HtmlDocument();
						htmlDocument.LoadHtml(html);
						foreach (HtmlNode paragraph in htmlDocument.DocumentNode.Descendants().Where((HtmlNode a) => a.Name == "p").ToList())
						{
							string rowFont = row;
							IEnumerable<HtmlNode> styledNodes = paragraph.ChildNodes.Where((HtmlNode a) => a.Attributes["style"] != null);
							if (styledNodes != null && styledNodes.Count() > 0)
							{
								// The font comes from the first styled child's font-size with "pt"
								// removed, so "font-size:12pt" gives "12"; without it the default
								// font is used.
								IEnumerable<string> fontSizes = styledNodes.First().Attributes["style"].Value.Split(';').Where((string a) => a.Contains("font-size"));
								if (fontSizes != null && fontSizes.Count() > 0)
								{
									rowFont = fontSizes.First().Split(':')[1].Replace("pt", "");
								}
							}
							root.Add(CreatNewNode(paragraph.InnerText, rowFont));
						}
						StrToRowLine(printGiftInfo.ActivityName, charWidth, "left", row, root);
						StrToRowLine(printGiftInfo.ItemName, charWidth, "left", row, root);
						StrToRowLine(printGiftInfo.ValidDays, charWidth, "left", row, root);
						StrToRowLine(printGiftInfo.Conditions, charWidth, "left", row, root);
						// The ticket id is printed as a barcode after the activity, item, validity
						// and condition lines.
						root.Add(CreatNewNode(printGiftInfo.GiftTicketId, row, new XAttribute("row", "barcode")));
					}
				}
				XmlNodeList bottomNodes = xmlDocument.DocumentElement.GetElementsByTagName("bottom");
				XmlNodeList bottomDescNodes = xmlDocument.DocumentElement.GetElementsByTagName("bottom_desc");
				// The bottom section reads its 上空行 entry the same way as the top one, and First()
				// again requires the entry to exist.
				int bottomBlankCount = BaseUtil.VarToInt((from a in bottomNodes.Cast<XmlNode>()
											   where a.SelectSingleNode("name").InnerText == "上空行"
											   select a).First().SelectSingleNode("value").InnerText);
				if (string.IsNullOrEmpty(topBlankValue))
				{
					bottomBlankCount = (from a in bottomNodes.Cast<XmlNode>()
							 where a.SelectSingleNode("name").InnerText == "上空行"
							 select a).Count();
				}
				for (int n = 0; n < bottomBlankCount; n++)
				{
					root.Add(CreatNewNode("", row, new XAttribute("row", "br")));
				}
				if (bottomDescNodes.Count > 0)
				{
					string descName = bottomDescNodes[0].SelectSingleNode("name").InnerText;
					int descWidth = int.Parse(bottomDescNodes[0].SelectSingleNode("width").InnerText);
					string descFont = bottomDescNodes[0].SelectSingleNode("font").InnerText;
					// The && binds before the ||: the memo prints when the flag is "1" and the
					// memo is non-empty, or whenever the memo contains "商户单号", whatever the flag.
					if (bottomDescNodes[0].SelectSingleNode("printFlag").InnerText == "1" && PosRetail.Memo != "" || PosRetail.Memo.Contains("商户单号"))
					{
						// A memo that starts with that label prints as it is; any other memo gets
						// the template name as a prefix.
						if (PosRetail.Memo.StartsWith("商户单号"))
						{
							stringBuilder = new StringBuilder(PosRetail.Memo.Trim());
						}
						else
						{
							stringBuilder = new StringBuilder(descName + PosRetail.Memo.Trim());
						}
						while (stringBuilder.Length != 0)
						{
							string line = PosBaseUnit.GetSubString(stringBuilder.ToString(), descWidth);
							rowNode = CreatNewNode(line, descFont);
							root.Add(rowNode);
							stringBuilder = stringBuilder.Replace(line, "");
						}
					}
				}
				// When printerFooterList is empty, the bottom_center template lines print.
				// Otherwise each footer string is wrapped to charWidth and padded left-aligned.
				if (printerFooterList.Count == 0)
				{
					foreach (XmlNode centerNode in xmlDocument.DocumentElement.GetElementsByTagName("bottom_center"))
					{
						string centerText = centerNode.SelectSingleNode("name").InnerText;
						string centerFont = centerNode.SelectSingleNode("font").InnerText;
						string centerAlign = centerNode.SelectSingleNode("valign").InnerText;
						stringBuilder = new StringBuilder(FormatStr(centerText, centerAlign));
						root.Add(CreatNewNode(stringBuilder.ToString(), centerFont));
					}
				}
				else
				{
					foreach (string footer in printerFooterList)
					{
						int position = 0;
						while (position < footer.Length)
						{
							int Len3 = 0;
							string subString3 = PosBaseUnit.GetSubString(footer.Substring(position), charWidth, out Len3);
							position += Len3;
							if (subString3.Length > 0)
							{
								root.Add(CreatNewNode(FormatStr(subString3, "left", charWidth), row));
							}
						}
					}
				}
				// A non-blank System_Print_QRCodeStr is added as a QRCode line with font "10" and
				// also passed to printInvoiceQrCode at width 200.
				string qrCodeStr = BufferList.GetSysSettingById("System_Print_QRCodeStr").Value;
				// notCmdPrint is true only when Retail_IsUsingCmdPrint is exactly "0".
				bool notCmdPrint = ((BufferList.GetSysSettingById("Retail_IsUsingCmdPrint").Value == "0") ? true : false);
				if (!string.IsNullOrWhiteSpace(qrCodeStr))
				{
					root.Add(CreatNewNode(qrCodeStr, "10", new XAttribute("row", "QRCode")));
					printInvoiceQrCode(qrCodeStr, notCmdPrint, 200);
				}
				string receiptCode = PosRetail.EleReceiptTDCode;
				string codeType = "1";
				// Without Retail_OpenYs, and for a SellWay other than "B", the code switches to
				// the branch e-invoice link and the prompt-less layout ("0").
				if (!User.Retail_OpenYs && PosRetail.SellWay != "B")
				{
					string eInvoiceUrl = new BranchBLL().Load(User.posBranchId).EInvoiceUrl;
					codeType = "0";
					// The text after the last '/' of the branch URL is the key given to
					// Des3EncodeECB, and the part up to and including the '/' is the link prefix.
					// When no such '/' exists, receiptCode stays the sale's stored code, still
					// with codeType "0".
					int slashIndex = eInvoiceUrl.LastIndexOf('/');
					if (slashIndex > 0)
					{
						string iv = eInvoiceUrl.Substring(slashIndex + 1, eInvoiceUrl.Length - slashIndex - 1);
						eInvoiceUrl = eInvoiceUrl.Substring(0, slashIndex + 1);
						// The payload joins id, amount × 100, business date and operator name with
						// commas; an amount of 12.5 gives 1250.
						string invoiceData = PosRetail.Id + "," + (PosRetail.Amount * 100.0) + "," + PosRetail.BusinessDate + "," + User.oper.Name;
						// The characters '/', '+' and '=' are replaced by "_a", "_b" and "_c" so
						// the encoded text can be appended to the link.
						invoiceData = BravoVo.StreamUtil.Des3EncodeECB(invoiceData, iv).Replace("/", "_a").Replace("+", "_b")
							.Replace("=", "_c");
						receiptCode = eInvoiceUrl + invoiceData;
					}
				}
				if (!string.IsNullOrEmpty(receiptCode))
				{
					int width = 200;
					string eleReceiptTDCodePrompt = "";
					string eleReceiptTDCodePrompt2 = "";
					string eleReceiptTDCodePrompt3 = "";
					// Code type "0" prints a label and then the QR line. Code type "1" prints a
					// blank line, a separator, up to three non-blank centered prompts and the
					// centered QR line, using the sale's EleReceiptTDCodeShape as the width.
					switch (codeType)
					{
					case "0":
						root.Add(CreatNewNode("电子发票二维码：", row));
						root.Add(CreatNewNode(receiptCode, row, new XAttribute("row", "QRCode")));
						break;
					case "1":
						width = PosRetail.EleReceiptTDCodeShape;
						eleReceiptTDCodePrompt = PosRetail.EleReceiptTDCodePrompt1;
						eleReceiptTDCodePrompt2 = PosRetail.EleReceiptTDCodePrompt2;
						eleReceiptTDCodePrompt3 = PosRetail.EleReceiptTDCodePrompt3;
						root.Add(CreatNewNode("", row, new XAttribute("row", "br")));
						root.Add(CreatNewNode(new string('-', charWidth), row));
						if (!string.IsNullOrWhiteSpace(eleReceiptTDCodePrompt))
						{
							root.Add(CreatNewNode(FormatStr(eleReceiptTDCodePrompt, "center", charWidth), row));
						}
						if (!string.IsNullOrWhiteSpace(eleReceiptTDCodePrompt2))
						{
							root.Add(CreatNewNode(FormatStr(eleReceiptTDCodePrompt2, "center", charWidth), row));
						}
						if (!string.IsNullOrWhiteSpace(eleReceiptTDCodePrompt3))
						{
							root.Add(CreatNewNode(FormatStr(eleReceiptTDCodePrompt3, "center", charWidth), row));
						}
						root.Add(CreatNewNode(FormatStr(receiptCode, "center", charWidth), "8", new XAttribute("row", "QRCode")));
						break;
					}
					printInvoiceQrCode(receiptCode, notCmdPrint, width);
				}
				// AddEvtatixAdvert appends its lines after the receipt codes and before the bottom
				// blank lines.
				AddEvtatixAdvert(root);
				// The base64 picture is added as a WXQRCode line, with a centered notice after it.
				if (!string.IsNullOrEmpty(PosRetail.picCode64))
				{
					root.Add(CreatNewNode(PosRetail.picCode64, row, new XAttribute("row", "WXQRCode")));
					string notice = FormatStr("注意：扫码关注即可领劵！", "center");
					root.Add(CreatNewNode(notice, row));
				}
				// Bottom 下空行 entry; its count fallback again depends on the top 上空行 value being
				// empty.
				bottomBlankCount = BaseUtil.VarToInt((from a in bottomNodes.Cast<XmlNode>()
											   where a.SelectSingleNode("name").InnerText == "下空行"
											   select a).First().SelectSingleNode("value").InnerText);
				if (string.IsNullOrEmpty(topBlankValue))
				{
					bottomBlankCount = (from a in bottomNodes.Cast<XmlNode>()
							 where a.SelectSingleNode("name").InnerText == "下空行"
							 select a).Count();
				}
				for (int downIndex = 0; downIndex < bottomBlankCount; downIndex++)
				{
					root.Add(CreatNewNode("", row, new XAttribute("row", "br")));
				}
				// Extra trailing blank lines from GetTxtNumDownBlank follow the template's own
				// bottom blank lines.
				blankCount = GetTxtNumDownBlank();
				for (int extraIndex = 0; extraIndex < blankCount; extraIndex++)
				{
					root.Add(CreatNewNode("", row, new XAttribute("row", "br")));
				}
				// The finished document is written to PrintXmlName, replacing any file already
				// there.
				root.Save(PrintXmlName);
			}
		}
	}
}
