/*
 * Writes a finished retail sale to a dated XML file under the application's print folder and
 * builds the text lines of a receipt header. RetailEntryToXml can first attach an
 * electronic-receipt QR link. It builds that link by encrypting sale fields with a key read from
 * the configured address's query string. It then serializes the sale, calls RetailXmlToEntry for
 * the detail XML, and calls CookXmlToEntry once per entry line. CreateTopTextXml groups configured
 * header items into rows, pads each item to its width, and wraps each row at charWidth into nodes
 * on the target element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;

namespace VELTELIX.print
{
    using System.Xml.Linq;
    using JalnoVo;
    using BravoVo;
    using BravoVo.App_Code;
    using DorraVik;
    using Quanerel.Core;
using PelroTor;

    public partial class PosPrint
    {
        public void RetailEntryToXml(Retail PosRetail, Vip vip, double printIntegral = 0)
        {
            #region 电子小票
            // printIntegral and vip are set on the sale before serialization so they are part of
            // the written XML.
            PosRetail.printIntegral = printIntegral;
            PosRetail.vip = vip;
            string EleReceiptTDCodeAdress = BufferList.GetSysSettingById("EleReceiptTDCodeAdress").Value;  // 电子小票二维码网址
            string ysMid = BufferList.GetSysSettingById("Ys_Mid").Value;//云闪付Mid
            // 新增配置电子发票开关判断，电子发票二维码地址非空表示开启电子发票，可以生成电子小票，否则不生成
            if (!string.IsNullOrEmpty(EleReceiptTDCodeAdress) && User.Retail_OpenYs && PosRetail.SellWay == "A" && !PosRetail.RetailEntryList.Exists(a => a.ActualQty < 0))
            {
                // With no '?' (or one at position 0) the link is not encrypted and
                // EleReceiptTDCode stays unset, while the prompts and shape are still applied.
                int index = EleReceiptTDCodeAdress.LastIndexOf('?');//二维码连接地址中最后一个?
                int EleReceiptTDCodeShape = 200;
                string sysShape = BufferList.GetSysSettingById("EleReceiptTDCodeShape").Value;
                PosRetail.EleReceiptTDCodePrompt1 = BufferList.GetSysSettingById("EleReceiptTDCodePrompt1").Value;
                PosRetail.EleReceiptTDCodePrompt2 = BufferList.GetSysSettingById("EleReceiptTDCodePrompt2").Value;
                PosRetail.EleReceiptTDCodePrompt3 = BufferList.GetSysSettingById("EleReceiptTDCodePrompt3").Value;

                // Codes "0" to "3" give 126, 168, 210 and 252, steps of 42; any other value, empty
                // included, gives 168, so the initial 200 never survives.
                switch (sysShape)
                {
                    case "0":
                        EleReceiptTDCodeShape = 126;
                        break;
                    case "1":
                        EleReceiptTDCodeShape = 168;
                        break;
                    case "2":
                        EleReceiptTDCodeShape = 210;
                        break;
                    case "3":
                        EleReceiptTDCodeShape = 252;
                        break;
                    default:
                        EleReceiptTDCodeShape = 168;
                        break;
                }

                if (index > 0)
                {
                    #region 获取加密后的二维码链接
                    string key = "";
                    // Everything after the last '?' is split on '&'; for "…?a=1&secretKey=K" this
                    // gives "a=1" and "secretKey=K".
                    string[] parameters = EleReceiptTDCodeAdress.Substring(index + 1, EleReceiptTDCodeAdress.Length - index - 1).Split('&');
                    if (parameters.Count() > 0)
                    {
                        foreach (var parameter in parameters)
                        {
                            if (!string.IsNullOrEmpty(parameter))
                            {
                                var secretKey = parameter.Split('=');

                                // Only a parameter named exactly secretKey supplies the key; if it
                                // appears more than once, the last one wins.
                                if (secretKey[0] == "secretKey" && secretKey.Count() > 0)
                                {
                                    key = secretKey[1];
                                }
                            }
                        }
                    }

                    // The amount is sent in hundredths, so an Amount of 12.5 becomes "1250" in the
                    // comma-joined payload.
                    string value = PosRetail.Id + "," + PosRetail.BusinessDate + "," + (PosRetail.Amount * 100).ToString() + "," + PosRetail.BranchId + "," + ysMid;
                    // '/', '+' and '=' in the encoded text become _a, _b and _c so the value can
                    // sit inside the link.
                    value = BravoVo.StreamUtil.Des3EncodeECB(value, key, "utf-8").Replace("/", "_a").Replace("+", "_b").Replace("=", "_c");
                    // Every occurrence of the key text in the address is replaced by the encrypted
                    // payload.
                    PosRetail.EleReceiptTDCode = EleReceiptTDCodeAdress.Replace(key, value);
                    #endregion
                }

                PosRetail.EleReceiptTDCodeShape = EleReceiptTDCodeShape;
            }
            #endregion

            DateTime operDateTime = Convert.ToDateTime(PosRetail.OperDate);
            // The folder name is "Retail" followed by the operation date as yyyyMMdd, so each
            // day's sales share a folder.
            string retailSavePath = Application.StartupPath + "/print/Retail/Retail" + operDateTime.ToString("yyyyMMdd");
            if (!Directory.Exists(retailSavePath)) Directory.CreateDirectory(retailSavePath);
            var retailXml = XmlUtil.Serializer(typeof(Retail), PosRetail);
            // The file is named after the sale Id, so saving the same sale again on that day
            // overwrites it.
            File.WriteAllText(retailSavePath + "/" + PosRetail.Id + ".xml", retailXml);
            RetailXmlToEntry(PosRetail, vip, true);//解析主单xml生成明细xml
            string cookType = BufferList.GetSysSettingById("CookPrintType").Value;
            // Cook printing is skipped when CookPrintType is "无" or empty.
            if (cookType != "无" && cookType != "")
            {
                int cookLineCount = 0;
                for (int i = 0; i < PosRetail.RetailEntryList.Count; i++)
                {
                  cookLineCount += CookXmlToEntry(PosRetail.RetailEntryList[i], PosRetail.OperDate, vip);
                }
                // isCookPrint is only ever set to true here, never cleared.
                if (cookLineCount > 0) isCookPrint = true;
            }
            
        }

        private void CreateTopTextXml(XElement newXml, XmlNodeList topTextList, string branchStr = "", bool isRepeatPrint = false)
        {
            List<RetailPrintInfo> contents = new List<RetailPrintInfo>();
            RetailPrintInfo retailPrintInfo = null;
            string rowStr = "";
            // The "-1" start value makes the first item always open a new row.
            string preRowId = "-1";
            // 行号排序
            var topTextSort = topTextList.Cast<XmlNode>().ToList();
            // Items are sorted by row number only when none has row 0; otherwise the configured
            // order is kept, and each row-0 item becomes its own line.
            if (!topTextSort.Any(a => BaseUtil.VarToInt(a.SelectSingleNode("row").InnerText) == 0))
            {
                topTextSort = topTextSort.OrderBy(a => Convert.ToInt32(a.SelectSingleNode("row").InnerText)).ToList();
            }

            if (isRepeatPrint)
            {
                string rowFont = "8";
                // The reprint marker goes in first, centred with font "8", above all header rows.
                newXml.Add(CreatNewNode(FormatStr("（重打印）", "center"), rowFont));
            }
            foreach (XmlNode item in topTextSort)
            {
                string rowId = item.SelectSingleNode("row").InnerText;
                string rowFont = item.SelectSingleNode("font").InnerText;
                string name = item.SelectSingleNode("name").InnerText;
                string valign = item.SelectSingleNode("valign").InnerText;
                int nameWidth = Convert.ToInt32(item.SelectSingleNode("width").InnerText);
                // 如果行号不同 或者行号为0，都作为另起一行处理
                if (preRowId != rowId || rowId == "0")
                {
                    // rowStr is reset here so items sharing this row number append to the same
                    // line.
                    retailPrintInfo = new RetailPrintInfo { RowId = rowId, RowFont = rowFont, RowStr = string.Empty };
                    contents.Add(retailPrintInfo);
                    rowStr = string.Empty;
                    preRowId = rowId;
                }
                if (name == "[机构]")
                {
                    int nLen = 0;
                    for (int i = 0; i < branchStr.Length; i = i + nLen)
                    {
                        nLen = 0;
                        // The branch text is cut into pieces that fit nameWidth; each piece is
                        // padded to nameWidth and added to the same row.
                        string subStr = PosBaseUnit.GetSubString(branchStr.Substring(i), nameWidth, out nLen);
                        if (subStr.Length > 0)
                        {
                            rowStr += FormatStr(subStr, valign, nameWidth);
                        }
                    }
                }
                else
                {
                    rowStr += FormatStr(name, valign, nameWidth);
                }
                // RowStr is refreshed after every item so the row holds everything appended so
                // far.
                if (retailPrintInfo != null)
                    retailPrintInfo.RowStr = rowStr;
            }

            foreach (var content in contents)
            {
                string rowStr1 = content.RowStr;
                int nLen = 0;
                for (int i = 0; i < rowStr1.Length; i = i + nLen)
                {
                    nLen = 0;
                    // Each row is cut into pieces that fit charWidth, and each piece becomes its
                    // own node with the row's font, so an overlong row wraps across several
                    // printed lines.
                    string subStr = PosBaseUnit.GetSubString(rowStr1.Substring(i), charWidth, out nLen);
                    if (subStr.Length > 0)
                    {
                        newXml.Add(CreatNewNode(subStr, content.RowFont));
                    }
                }
            }
        }
    }
}
