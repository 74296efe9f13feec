/*
 * Builds printable slips as XML: each writer method starts a fresh "root" element, appends one
 * node per printed line through CreatNewNode, and saves the tree to PrintXmlName, replacing the
 * previous slip. Line layout is sized from charWidth, with columns padded by NewString or inline
 * span arithmetic, and long text wrapped by StrToRowLine. The slips cover shift and day
 * settlements, generic item sheets, a convenience-service receipt with payment lines, a pick slip
 * headed by a barcode row, and plain key/value lists. Static helpers render Code128 barcodes and
 * QR codes as images, and private helpers mask member card numbers and names according to system
 * settings.
 */
using BarcodeLib;
using CybeLix;
using BravoVo;
using BravoVo.App_Code;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ZXing;
using ZXing.QrCode;
using JalnoVo;
using PelroTor;

namespace VELTELIX.print
{
	public partial class PosPrintNew
	{
		/// <summary>
		/// Static, so one flag is shared by every instance of this class.
		/// </summary>
		public static bool isCookPrint = false;

		/// <summary>
		/// Static like isCookPrint, so the item id is shared across all instances.
		/// </summary>
		public static string cookPrintItemId = "";

		private PelroTor.Language lang;

		public PosPrintNew()
		{
			// Taken from the shared Language accessor once, when each instance is constructed.
			lang = PelroTor.Language.Instance();
		}

		/// <summary>
		/// Expects dt rows with Group, Name and Value columns. The sections Retail, Vip, Settle,
		/// Convenience and UserLog print in that fixed order, and each appears only when it has
		/// rows, headed by a dash rule, a blank line and a caption. A "Name Value" pair shorter
		/// than charWidth prints on one line; otherwise name and value print on separate lines.
		/// </summary>
		public void WriteShiftsSettlement(DataTable dt, string DutyTime, string title, string OperId = "", string OperName = "")
		{
			XElement root = new XElement("root");
			string strXml = string.Empty;
			string strFont = "8";
			// A non-empty setting replaces the default font size "8" for every line of this slip.
			string val = BufferList.GetSysSettingById("Pos_HandInFontSize").Value;
			if (!string.IsNullOrEmpty(val))
			{
				strFont = val;
			}
			strXml = FormatStr(title, "center", 0, false);
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = FormatStr(User.posBranchName, "center", 0, false);
			root.Add(CreatNewNode(strXml, strFont, null));
			if (!string.IsNullOrEmpty(OperId))
			{
				root.Add(CreatNewNode("收银员：[" + OperId + "]" + OperName, strFont, null));
			}
			if (title == "班结" || title == "日结" || title == "店结")
			{
				root.Add(CreatNewNode("收银机号:" + User.posId, strFont, null));
			}
			root.Add(CreatNewNode("销售日期:" + DutyTime, strFont, null));
			if (title == "班结")
			{
				// DateTime.Parse throws FormatException when the stored shift times are not valid
				// dates, and the slip is then not saved.
				DateTime dateTime = DateTime.Parse(_SysSetting.BeginWorkTime);
				root.Add(CreatNewNode("开始日期:" + dateTime.ToString("yyyy-MM-dd HH:mm:ss"), strFont, null));
				dateTime = DateTime.Parse(_SysSetting.EndWorkTime);
				root.Add(CreatNewNode("结束日期:" + dateTime.ToString("yyyy-MM-dd HH:mm:ss"), strFont, null));
			}
			root.Add(CreatNewNode("打印日期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), strFont, null));
			int formatWidth = charWidth;
			if (dt.Select("Group='Retail'").Length != 0)
			{
				root.Add(CreatNewNode(new string('-', charWidth), strFont, null));
				root.Add(CreatNewNode(new string(' ', charWidth), strFont, null));
				root.Add(CreatNewNode("POS销售", strFont, null));
				// Holds the auto-rounding amount, so that row must come before the total-sales row
				// in dt. Example: rounding 0.05 followed by total 100.05 prints 实付总金额:100.00; in
				// the reverse order diff is still zero and the paid total equals the sales total.
				decimal diff = default(decimal);
				foreach (DataRow dr in dt.Select("Group='Retail'"))
				{
					if (dr != null && dr["Name"].VarToStr().Contains("自动抹零"))
					{
						// An empty Value counts as zero instead of being passed to VarToDecimal.
						diff = ((!(dr["Value"].VarToStr() == "")) ? dr["Value"].VarToDecimal() : decimal.Zero);
					}
					string lineString = dr["Name"].VarToStr() + " " + dr["Value"].VarToStr();
					// The comparison is strict, so a line exactly formatWidth wide takes the
					// two-line form.
					if (BravoVo.App_Code.PosBaseUnit.StrLen(lineString) < formatWidth)
					{
						if (dr != null && dr["Name"].VarToStr().Contains("总销售金额") && (title == "班结" || title == "日结"))
						{
							decimal paidTotal = dr["Value"].VarToDecimal() - diff;
							root.Add(CreatNewNode("实付总金额:" + paidTotal.ToString("f2"), strFont, null));
						}
						root.Add(CreatNewNode(lineString, strFont, null));
						continue;
					}
					if (dr != null && dr["Name"].VarToStr().Contains("总销售金额") && (title == "班结" || title == "日结"))
					{
						decimal paidTotal = dr["Value"].VarToDecimal() - diff;
						root.Add(CreatNewNode("实付总金额:", strFont, null));
						// This two-line branch prints the paid total with default decimal
						// formatting, not "f2", so the scale from the data shows through.
						root.Add(CreatNewNode(paidTotal.ToString(), strFont, null));
					}
					root.Add(CreatNewNode(dr["Name"].VarToStr(), strFont, null));
					root.Add(CreatNewNode(dr["Value"].VarToStr(), strFont, null));
				}
			}
			if (dt.Select("Group='Vip'").Length != 0)
			{
				root.Add(CreatNewNode(new string('-', charWidth), strFont, null));
				root.Add(CreatNewNode(new string(' ', charWidth), strFont, null));
				root.Add(CreatNewNode("会员充值", strFont, null));
				foreach (DataRow dr in dt.Select("Group='Vip'"))
				{
					string lineString = dr["Name"].VarToStr() + " " + dr["Value"].VarToStr();
					if (BravoVo.App_Code.PosBaseUnit.StrLen(lineString) < formatWidth)
					{
						root.Add(CreatNewNode(lineString, strFont, null));
						continue;
					}
					root.Add(CreatNewNode(dr["Name"].VarToStr(), strFont, null));
					root.Add(CreatNewNode(dr["Value"].VarToStr(), strFont, null));
				}
			}
			if (dt.Select("Group='Settle'").Length != 0)
			{
				root.Add(CreatNewNode(new string('-', charWidth), strFont, null));
				root.Add(CreatNewNode(new string(' ', charWidth), strFont, null));
				root.Add(CreatNewNode("挂账回款", strFont, null));
				foreach (DataRow dr in dt.Select("Group='Settle'"))
				{
					string lineString = dr["Name"].VarToStr() + " " + dr["Value"].VarToStr();
					if (BravoVo.App_Code.PosBaseUnit.StrLen(lineString) < formatWidth)
					{
						root.Add(CreatNewNode(lineString, strFont, null));
						continue;
					}
					root.Add(CreatNewNode(dr["Name"].VarToStr(), strFont, null));
					root.Add(CreatNewNode(dr["Value"].VarToStr(), strFont, null));
				}
			}
			if (dt.Select("Group='Convenience'").Length != 0)
			{
				root.Add(CreatNewNode(new string('-', charWidth), strFont, null));
				root.Add(CreatNewNode(new string(' ', charWidth), strFont, null));
				root.Add(CreatNewNode("门店收支", strFont, null));
				foreach (DataRow dr in dt.Select("Group='Convenience'"))
				{
					string lineString = dr["Name"].VarToStr() + " " + dr["Value"].VarToStr();
					if (BravoVo.App_Code.PosBaseUnit.StrLen(lineString) < formatWidth)
					{
						root.Add(CreatNewNode(lineString, strFont, null));
						continue;
					}
					root.Add(CreatNewNode(dr["Name"].VarToStr(), strFont, null));
					root.Add(CreatNewNode(dr["Value"].VarToStr(), strFont, null));
				}
			}
			if (dt.Select("Group='UserLog'").Length != 0)
			{
				root.Add(CreatNewNode(new string('-', charWidth), strFont, null));
				root.Add(CreatNewNode(new string(' ', charWidth), strFont, null));
				root.Add(CreatNewNode("收银日志", strFont, null));
				foreach (DataRow dr in dt.Select("Group='UserLog'"))
				{
					string lineString = dr["Name"].VarToStr() + " " + dr["Value"].VarToStr();
					if (BravoVo.App_Code.PosBaseUnit.StrLen(lineString) < formatWidth)
					{
						root.Add(CreatNewNode(lineString, strFont, null));
						continue;
					}
					root.Add(CreatNewNode(dr["Name"].VarToStr(), strFont, null));
					root.Add(CreatNewNode(dr["Value"].VarToStr(), strFont, null));
				}
			}
			// Two trailing break rows add blank feed after the last line.
			root.Add(CreatNewNode("", strFont, new XAttribute("row", "br")));
			root.Add(CreatNewNode("", strFont, new XAttribute("row", "br")));
			root.Save(PrintXmlName);
		}

		/// <summary>
		/// Lists sheet items with a quantity column and adds a unit-price column only for sheet ids
		/// starting with "RO". The amount total is RetailPrice × ItemQty summed over all details,
		/// whatever the prefix.
		/// </summary>
		public void WriteCommonSheet(string title, string sheetId, string key, string value, List<SheetDetail> sheetDetailList)
		{
			XElement root = new XElement("root");
			string strXml = string.Empty;
			string strFont = "8";
			string sheetPrefix = "";
			// Ids shorter than two characters leave the prefix empty, so no price column is
			// printed.
			if (!string.IsNullOrEmpty(sheetId) && sheetId.Length >= 2)
			{
				sheetPrefix = sheetId.Substring(0, 2);
			}
			strXml = FormatStr(title, "center", 0, false);
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = FormatStr(User.posBranchName, "center", 0, false);
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = "单据编号:" + sheetId;
			root.Add(CreatNewNode(strXml, strFont, null));
			if (key != "")
			{
				strXml = key + value;
				root.Add(CreatNewNode(strXml, strFont, null));
			}
			strXml = "操 作 人:" + User.userName;
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = "打印日期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			root.Add(CreatNewNode(strXml, strFont, null));
			// Each header cell is a third of the line; for example, charWidth 32 gives columns 10
			// wide.
			int columnWidth = charWidth / 3;
			string cellStr = "  商品";
			// NewString measures the trimmed text, so the two leading spaces are not counted and
			// the cell comes out two characters wider than columnWidth.
			strXml = cellStr + NewString(columnWidth, cellStr);
			string priceStr = "  单价";
			if (sheetPrefix == "RO")
			{
				// The price header is padded using the untrimmed length, so its leading spaces
				// count toward the cell width, unlike the other headers.
				strXml = strXml + priceStr + new string(' ', columnWidth - BravoVo.App_Code.PosBaseUnit.StrLen(priceStr));
			}
			cellStr = "  数量";
			strXml = strXml + cellStr + NewString(columnWidth, cellStr);
			root.Add(CreatNewNode(strXml, strFont, null));
			root.Add(CreatNewNode(new string('-', charWidth), strFont, null));
			double qtySum = 0.0;
			double amtSum = 0.0;
			foreach (SheetDetail sheetDetail in sheetDetailList)
			{
				qtySum += sheetDetail.ItemQty;
				amtSum += sheetDetail.RetailPrice * sheetDetail.ItemQty;
				cellStr = "  [" + sheetDetail.Barcode.ToString().Trim() + "]" + sheetDetail.ItemName;
				// Names that fit are padded to the full width; longer ones print as they are.
				if (BravoVo.App_Code.PosBaseUnit.StrLen(cellStr) < charWidth)
				{
					strXml = cellStr + NewString(charWidth, cellStr);
				}
				else
				{
					strXml = cellStr;
				}
				root.Add(CreatNewNode(strXml, strFont, null));
				strXml = "";
				// Each detail takes two lines. The second starts with a blank cell as wide as the
				// product column, so the price and quantity follow under their headers.
				if (sheetPrefix == "RO")
				{
					strXml = "".PadLeft(columnWidth);
					cellStr = "  " + sheetDetail.RetailPrice;
					strXml += cellStr;
				}
				strXml += "".PadLeft(columnWidth);
				cellStr = "  " + sheetDetail.ItemQty;
				strXml = strXml + cellStr + NewString(columnWidth, cellStr);
				root.Add(CreatNewNode(strXml, strFont, null));
			}
			root.Add(CreatNewNode(new string('-', charWidth), strFont, null));
			// The quantity total uses default double formatting; only the amount is fixed to two
			// decimals.
			root.Add(CreatNewNode("合计数量: " + qtySum, strFont, null));
			root.Add(CreatNewNode("合计金额: " + amtSum.ToString("f2"), strFont, null));
			root.Add(CreatNewNode("", strFont, new XAttribute("row", "br")));
			root.Add(CreatNewNode("", strFont, new XAttribute("row", "br")));
			root.Save(PrintXmlName);
		}

		/// <summary>
		/// When ShowVipCard is "1", the first length/2 characters (integer division) become stars.
		/// For example, "12345678" gives "****5678" and "12345" gives "**345". Any other setting
		/// returns the id unchanged.
		/// </summary>
		private static string VagueVipId(string OldVipId)
		{
			string result = "";
			if (BufferList.GetSysSettingById("ShowVipCard").Value == "1")
			{
				double maskLength = Math.Floor((OldVipId.Length / 2).VarToFloat());
				int i = 0;
				string stars = "";
				while ((double)i < maskLength)
				{
					stars += "*";
					i++;
				}
				result = stars + OldVipId.Substring(maskLength.VarToInt(), (OldVipId.Length - maskLength).VarToInt());
			}
			else
			{
				result = OldVipId;
			}
			return result;
		}

		/// <summary>
		/// Empty in this class; a call on an instance that does not override it does nothing.
		/// </summary>
		public virtual void ExecPrint(bool IsPrint = true, bool isasynch = false)
		{
		}

		/// <summary>
		/// Empty here as well; it produces output only in an overriding type.
		/// </summary>
		public virtual void ExecCookPrint(string itemId, string barcode, DataTable dt = null, bool isasynch = false)
		{
		}

		/// <summary>
		/// Reads the configured barcode height through VarToInt; CreateBarcodeImage treats zero or
		/// negative results as unset.
		/// </summary>
		public static int GetPrintBarcodeHeight()
		{
			return BufferList.GetSysSettingById("System_Print_BarcodeHeight").Value.VarToInt();
		}

		/// <summary>
		/// With no positive configured height, the default is 80 when isQuDong is true and 150
		/// otherwise. The width is 200 or 400 on the same flag.
		/// </summary>
		public static Image CreateBarcodeImage(string retailId, bool isQuDong)
		{
			int barcodeHeight = GetPrintBarcodeHeight();
			if (barcodeHeight <= 0)
			{
				barcodeHeight = (isQuDong ? 80 : 150);
			}
			return CreateBarcodeImageByWH(retailId, isQuDong ? 200 : 400, barcodeHeight);
		}

		/// <summary>
		/// Encodes retailId as Code128, black on white, unrotated, with the label centred below the
		/// bars.
		/// </summary>
		public static Image CreateBarcodeImageByWH(string retailId, int width, int height)
		{
			return new Barcode
			{
				RotateFlipType = RotateFlipType.RotateNoneFlipNone,
				LabelPosition = LabelPositions.BOTTOMCENTER
			}.Encode(TYPE.CODE128, retailId, Color.Black, Color.White, width, height);
		}

		/// <summary>
		/// widthAndHeight applies only when isQuDong is true; otherwise the image is a fixed
		/// 400×400 whatever the argument. Text is encoded as UTF-8 with ECI disabled.
		/// </summary>
		public static Bitmap CreateQRCodeImage(string qrCodeStr, bool isQuDong, int widthAndHeight = 200)
		{
			ZXing.Common.EncodingOptions options = null;
			QrCodeEncodingOptions qrOptions = new QrCodeEncodingOptions();
			qrOptions.Width = (isQuDong ? widthAndHeight : 400);
			qrOptions.Height = (isQuDong ? widthAndHeight : 400);
			qrOptions.DisableECI = true;
			qrOptions.CharacterSet = "UTF-8";
			options = qrOptions;
			BarcodeWriter writer = new BarcodeWriter();
			writer.Format = BarcodeFormat.QR_CODE;
			writer.Options = options;
			return writer.Write(qrCodeStr);
		}

		/// <summary>
		/// Prints a header, a four-column table (item, quantity, price, total) with one data row,
		/// then one line per payment detail.
		/// </summary>
		public void WriteConvenceService(ConvenienceServicesEntity entity, ServiceItems item)
		{
			XElement root = new XElement("root");
			string strXml = string.Empty;
			string strFont = "8";
			root.Add(CreatNewNode("", strFont, new XAttribute("row", "br")));
			strXml = FormatStr(User.posBranchName, "center", 0, false);
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = "单  号:" + entity.Id;
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = "收银员:" + User.userName;
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = "日  期:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = new string('-', charWidth);
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = "";
			root.Add(CreatNewNode(strXml, strFont, new XAttribute("row", "br")));
			int columnWidth = charWidth / 4;
			int span = 1;
			string cellStr = "服务项目";
			// Each cell is padded to a quarter of charWidth. If the text already fills or
			// overflows that width, one space is still added so adjacent cells never touch, though
			// later cells shift right.
			span = columnWidth - BravoVo.App_Code.PosBaseUnit.StrLen(cellStr);
			if (span <= 0)
			{
				span = 1;
			}
			strXml = cellStr + new string(' ', span);
			cellStr = " 数量";
			span = columnWidth - BravoVo.App_Code.PosBaseUnit.StrLen(cellStr);
			if (span <= 0)
			{
				span = 1;
			}
			strXml = strXml + cellStr + new string(' ', span);
			cellStr = " 实价";
			span = columnWidth - BravoVo.App_Code.PosBaseUnit.StrLen(cellStr);
			if (span <= 0)
			{
				span = 1;
			}
			strXml = strXml + cellStr + new string(' ', span);
			cellStr = " 合计";
			span = columnWidth - BravoVo.App_Code.PosBaseUnit.StrLen(cellStr);
			if (span <= 0)
			{
				span = 1;
			}
			strXml = strXml + cellStr + new string(' ', span);
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = string.Empty;
			cellStr = (item.Name ?? "");
			span = columnWidth - BravoVo.App_Code.PosBaseUnit.StrLen(cellStr);
			if (span <= 0)
			{
				span = 1;
			}
			strXml = strXml + cellStr + new string(' ', span);
			cellStr = "  " + entity.ActualQty.ToString("0.00");
			span = columnWidth - BravoVo.App_Code.PosBaseUnit.StrLen(cellStr);
			if (span <= 0)
			{
				span = 1;
			}
			strXml = strXml + cellStr + new string(' ', span);
			cellStr = "  " + entity.ActualPrice.ToString("0.00");
			span = columnWidth - BravoVo.App_Code.PosBaseUnit.StrLen(cellStr);
			if (span <= 0)
			{
				span = 1;
			}
			strXml = strXml + cellStr + new string(' ', span);
			cellStr = "  " + entity.Amount.ToString("0.00");
			span = columnWidth - BravoVo.App_Code.PosBaseUnit.StrLen(cellStr);
			if (span <= 0)
			{
				span = 1;
			}
			strXml = strXml + cellStr + new string(' ', span);
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = new string('-', charWidth);
			root.Add(CreatNewNode(strXml, strFont, null));
			// Interpolation uses default numeric formatting here, unlike the "0.00" cells above.
			strXml = $"数量:{entity.ActualQty}    应付:{entity.Amount}  ";
			root.Add(CreatNewNode(strXml, strFont, null));
			// A positive quantity labels the first payment line 实收, and zero or negative labels it
			// 实付.
			string lineLabel = ((entity.ActualQty > 0.0) ? "实收：" : "实付：");
			int formatWidth = charWidth;
			foreach (ConvenienceServicesEntryEntity detaileEntity in entity.Details)
			{
				// Skips a detail when the sell way is "F" (any case) and the pay way is "S", or
				// when the pay way is "X" with a negative amount; every other detail prints.
				if ((!(entity.SellWay.ToUpper() == "F") || !(detaileEntity.PayWay == "S")) && (!(detaileEntity.PayWay == "X") || !(detaileEntity.PayAmt < 0.0)))
				{
					string label = lineLabel;
					// The "享钱-" prefix is removed before the name is cut to a quarter of the line.
					string payWayName = BravoVo.App_Code.PosBaseUnit.GetSubString(detaileEntity.PayWayName.Replace("享钱-", ""), formatWidth / 4);
					string coinName = new string(' ', formatWidth / 4);
					// Pay way "A" shows the currency name from the cached exchange rate, and a
					// negative amount is relabelled as change (找零).
					if (detaileEntity.PayWay == "A")
					{
						coinName = BravoVo.App_Code.PosBaseUnit.GetSubString(BufferList.GetCachedExchangeRateById(detaileEntity.CoinId).Name, formatWidth / 4);
						if (detaileEntity.PayAmt < 0.0)
						{
							payWayName = "找零";
						}
					}
					string payAmount = detaileEntity.PayAmt.ToString("f2").PadLeft(formatWidth / 4);
					// The label and pay-way name fill the left half; the currency and right-padded
					// amount are right-aligned in the other half.
					root.Add(CreatNewNode(FormatStr(label + payWayName, "left", formatWidth / 2, false) + FormatStr(coinName + payAmount, "right", formatWidth / 2, false), strFont, null));
					// After the first printed detail the label becomes six spaces, so later lines
					// indent under it.
					lineLabel = new string(' ', 6);
					// Pay way "C" with a card id adds its own full-width card-number line.
					if (detaileEntity.PayWay == "C" && !string.IsNullOrEmpty(detaileEntity.CardId))
					{
						label = "卡号:" + detaileEntity.CardId;
						root.Add(CreatNewNode(FormatStr(label, "left", formatWidth, true), strFont, null));
					}
				}
			}
			root.Add(CreatNewNode("", strFont, new XAttribute("row", "br")));
			root.Add(CreatNewNode("", strFont, new XAttribute("row", "br")));
			root.Save(PrintXmlName);
		}

		/// <summary>
		/// Writes a pick slip: a blank row, a barcode row carrying AutoNo, then the branch id,
		/// branch name and operator number, each left-aligned to the full line.
		/// </summary>
		public void WritepPickToXml(string branchId, string branchName, string lineNo, string userNo, string AutoNo)
		{
			XElement root = new XElement("root");
			string strXml = string.Empty;
			string strFont = "8";
			root.Add(CreatNewNode("", strFont, new XAttribute("row", "br")));
			root.Add(CreatNewNode(AutoNo, "8", new XAttribute("row", "barcode")));
			strXml = FormatStr("机构编号:" + branchId, "left", charWidth, false);
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = FormatStr("机构名称:" + branchName, "left", charWidth, false);
			root.Add(CreatNewNode(strXml, strFont, null));
			strXml = FormatStr("分栋作业工号:" + userNo, "left", charWidth, false);
			root.Add(CreatNewNode(strXml, strFont, null));
			root.Save(PrintXmlName);
		}

		/// <summary>
		/// Wraps rowStr into lines of at most width. GetSubString reports how many characters it
		/// consumed through len, and start advances by that count. Each non-empty chunk is aligned
		/// by valign. When BaseUtil.IsEmpty reports rowStr empty, nothing is added.
		/// </summary>
		private void StrToRowLine(string rowStr, int width, string valign, string _font, XElement newXml)
		{
			if (!BaseUtil.IsEmpty(rowStr))
			{
				int start = 0;
				while (start < rowStr.Length)
				{
					int len = 0;
					string subString = BravoVo.App_Code.PosBaseUnit.GetSubString(rowStr.Substring(start), width, out len);
					start += len;
					if (subString.Length > 0)
					{
						newXml.Add(CreatNewNode(FormatStr(subString, valign, width, false), _font, null));
					}
				}
			}
		}

		/// <summary>
		/// Returns the spaces needed to bring the trimmed value up to the given width, or an empty
		/// string when it already reaches or exceeds it. The parameter hides the charWidth member
		/// inside this method.
		/// </summary>
		private string NewString(int charWidth, string value)
		{
			string padding = "";
			int valueWidth = BravoVo.App_Code.PosBaseUnit.StrLen(value.Trim());
			if (charWidth > valueWidth)
			{
				padding = new string(' ', charWidth - valueWidth);
			}
			return padding;
		}

		/// <summary>
		/// Adds the advert text and a URL row once per advert count. Each pass overwrites the same
		/// EvtatixAdvert.bmp, which the printer side is expected to read.
		/// </summary>
		public void AddEvtatixAdvert(XElement newXml)
		{
			// Only the setting value "1" enables adverts, and the cached result must have a
			// positive count and a non-empty URL.
			if (BufferList.GetSysSettingById("EvtatixAdvertEnable").Value == "1")
			{
				EvtatixAdvertsResult evtatixAdvertsResult = BufferList.evtatixAdvertsResult;
				if (evtatixAdvertsResult != null && evtatixAdvertsResult.count > 0 && !string.IsNullOrEmpty(evtatixAdvertsResult.url))
				{
					for (int i = 0; i < evtatixAdvertsResult.count; i++)
					{
						StrToRowLine(evtatixAdvertsResult.presentation, charWidth, "left", "8", newXml);
						newXml.Add(CreatNewNode(evtatixAdvertsResult.url, "8", new XAttribute("row", "EvtatixAdvert")));
						// Passing true with 100 yields a 100×100 QR image.
						Bitmap image = CreateQRCodeImage(evtatixAdvertsResult.url, true, 100);
						string filename = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "EvtatixAdvert.bmp";
						try
						{
							image.Save(filename, System.Drawing.Imaging.ImageFormat.Bmp);
						}
						catch (Exception ex)
						{
							int lastWin32Error = Marshal.GetLastWin32Error();
							Share.Log("AddEvtatixAdvert" + ex.Message + ":" + lastWin32Error, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Prints an optional centred title, then each entry as key and value joined with no
		/// separator, then one break row.
		/// </summary>
		public void YsPrint(List<PrintInfoDetail> printList, string Title = "")
		{
			XElement root = new XElement("root");
			string strXml = string.Empty;
			string strFont = "8";
			if (!string.IsNullOrEmpty(Title))
			{
				strXml = FormatStr(Title, "center", 0, false);
				root.Add(CreatNewNode(strXml, strFont, null));
			}
			foreach (PrintInfoDetail print in printList)
			{
				root.Add(CreatNewNode(print.key + print.value, strFont, null));
			}
			root.Add(CreatNewNode("", strFont, new XAttribute("row", "br")));
			root.Save(PrintXmlName);
		}

		/// <summary>
		/// First strips every character that is not an ASCII letter, digit, CJK unified ideograph
		/// or whitespace. When Retail_Print_VipName is "1" and the trimmed name has more than one
		/// character, everything after the first character becomes "**". For example, "张三丰" gives
		/// "张**" and "Li Na" gives "L**", while a single-character name stays unchanged.
		/// </summary>
		private string HideVipName(string vipName)
		{
			vipName = Regex.Replace(vipName, "[^a-zA-Z0-9\\u4e00-\\u9fa5\\s]", "");
			string value = BufferList.GetSysSettingById("Retail_Print_VipName").Value;
			StringBuilder stringBuilder = new StringBuilder(vipName);
			string result = vipName;
			if (value == "1")
			{
				result = ((vipName.Trim().Length > 1) ? stringBuilder.Replace(vipName.Trim().Substring(1, vipName.Trim().Length - 1), "**", 1, vipName.Trim().Length - 1).ToString() : vipName);
			}
			return result;
		}
	}
}
