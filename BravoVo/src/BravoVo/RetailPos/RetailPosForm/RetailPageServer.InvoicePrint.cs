/*
 * Builds a print script for one retail sale from a stored invoice template and runs it, putting
 * sale, item and operator values into the template's statements. InvoicePrint first makes sure the
 * print control is registered, running its installer if not. It then requires a configured invoice
 * printer and a template, and splits the template text into separate statements. Page size,
 * header, footer and plain statements are written in template order, while detail statements are
 * repeated once per sale entry and appended after them. Printer selection and the print call come
 * last, and the finished text goes to LodopPrint.Execute with the sale id.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using DorraVik;
using JalnoVo;
using System.Data;
using BravoVo.App_Code;
using Quanerel.Core;
using System.Windows.Forms;
using BravoVo.WxPrint;
using Microsoft.Win32;
using VelleVel;
using PelroTor;

namespace BravoVo.RetailPos.RetailPosForm
{
   public partial class RetailPageServer
    {
        /// <summary>
        /// 2019-08-28新打印方式lodop方式
        /// </summary>
        /// <param name="PosRetail"></param>
        /// <param name="Headers"></param>
        public void InvoicePrint(Retail PosRetail,string Headers)
        {
            //判断是否安装了打印控件
            if (!CheckLodop())
            {
                // Reached only when CheckLodop finds no registry key. The installer is chosen by
                // OS bitness from the application base directory, and the method waits for it to
                // exit before it goes on building the job.
                MessageHelper.ShowInfo("未安装打印控件,点“确定”自动安装");
                string appsetPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                if (Environment.Is64BitOperatingSystem)
                {
                    appsetPath = appsetPath + "install_lodop64.exe";
                    System.Diagnostics.Process.Start(appsetPath).WaitForExit();
                }
                else
                {
                    appsetPath = appsetPath + "install_lodop32.exe";
                    System.Diagnostics.Process.Start(appsetPath).WaitForExit();
                }              
            }
          

            //查询打印的信息
            if(string.IsNullOrEmpty(BravoVo.App_Code.BufferList.GetSysSettingById("Retail_Invoice_Printer").Value))
            {
                // An empty printer setting stops the whole job before any template work. The same
                // setting is read again near the end to select the printer.
                MessageHelper.ShowInfo("请设置套打打印机");
                return;
            }
            string tbyHeads = string.Empty;
            decimal itemHeigth = 0;
            DataTable dtSheet = new DataTable();

            // Only the first template row is used. Its DetailItemRowHeight is replaced further
            // down whenever the template contains detail statements.
            dtSheet = new InvoicePrintTemplateBLL().GetPrintCode();
            if(dtSheet.Rows.Count <= 0)
            {
                MessageHelper.ShowInfo("请先在系统后台设置好默认的票据打印模板！");
                return;
            }
            itemHeigth=BaseUtil.VarToDecimal(dtSheet.Rows[0]["DetailItemRowHeight"]);
            // Context holds the template as a sequence of statements, each ending in ");".
            tbyHeads = BaseUtil.VarToStr(dtSheet.Rows[0]["Context"]);
            if (string.IsNullOrEmpty(tbyHeads))
            {
                
                MessageHelper.ShowInfo("请先在系统后台设置好默认的发票打印模板内容！");
                return;
            }
            //以行为单位进行分割
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("Lodop.LodopXClass LODOP = new Lodop.LodopXClass();");
            sb.Append(Environment.NewLine);
            // The job title embeds the sale id, so each job is named after its sale.
            sb.Append("LODOP.PRINT_INIT(\"零售单[" + PosRetail.Id + "]\"); ");
            sb.Append(Environment.NewLine);
            // Splitting on ");" strips every terminator, which is why each statement written later
            // gets ");" appended again. For example, "A(1);B(2);" gives "A(1" and "B(2", and empty
            // pieces are dropped.
            string[] rows = tbyHeads.Split(new string[] { ");" }, StringSplitOptions.RemoveEmptyEntries);
            string pageWidth = "";
            string pageHeight = "";
            var styleRows = rows.Where(a => a.Contains("PRINT_INITA"));
            if (styleRows != null && styleRows.Count() > 0)
            {
                // Width and height are taken by comma position from the first PRINT_INITA
                // statement. "LODOP.PRINT_INITA(0,0,800,600" splits so that index 2 is "800" and
                // index 3 is "600", giving a page of "800px" by "600px".
                string[] lines = styleRows.ToList()[0].Split(',');
                pageWidth = BaseUtil.VarToStr(lines[2]) + "px";
                pageHeight = BaseUtil.VarToStr(lines[3]) + "px";
            }
            if(!string.IsNullOrEmpty(pageWidth) && !string.IsNullOrEmpty(pageHeight))
            {
                // The page size statement is written only when both values were found.
                sb.Append("LODOP.SET_PRINT_PAGESIZE(1,\"" + pageWidth + "\",\"" + pageHeight + "\", \"CreateCustomerPage\");");
                sb.Append(Environment.NewLine);
            }         
            //获取所有表体行
            System.Text.StringBuilder sbdetailTerms = new System.Text.StringBuilder();
            System.Text.StringBuilder sbfootTerms = new System.Text.StringBuilder();
            var detailRows = rows.Where(a => a.Contains("DetailTerms@"));
            if(detailRows != null && detailRows.Count() > 0)
            {
                //获取所有明细行 进行清洗
                bool isDetailRow = false;
                ArrayList sum1 = new ArrayList();
                int minTop = 0;
                int maxTop = 0;
                // Collects each DetailTerms@ statement together with the SET_PRINT_STYLEA
                // statements directly after it. Any other statement ends the run, so a style
                // statement that follows a non-detail statement is not collected.
                for (int i = 0; i < rows.Length; i++)
                {
                    if (rows[i].Contains("DetailTerms@") || (rows[i].Contains("LODOP.SET_PRINT_STYLEA") & isDetailRow))
                    {
                        sbdetailTerms.Append(rows[i]);
                        sbdetailTerms.Append(");");
                        isDetailRow = true;
                    }
                    else
                    {
                        isDetailRow = false;
                    }                         
                }
                // The block height runs from the smallest to the largest top of the detail
                // statements, plus the height of the first one. Tops of 100, 100 and 130 with a
                // first height of 20 give 130 - 100 + 20 = 50.
                var maxTops = sbdetailTerms.ToString().Split(new string[] { ");" }, StringSplitOptions.RemoveEmptyEntries).Where(a => a.Contains("DetailTerms@"));
                if (maxTops.ToList().Count > 0)
                {
                    for (int i = 0; i < maxTops.ToList().Count; i++)
                    {
                        sum1.Add(GetLocalTopValue(maxTops.ToList()[i]));
                    }
                    // This is the height of the first detail statement, read with GetLocalHeight,
                    // not of the tallest one.
                    maxTop = GetLocalHeight(maxTops.ToList()[0]);
                }              
                if (sum1.Count > 0)
                {
                    minTop = sum1.Cast<int>().Min();
                    itemHeigth = sum1.Cast<int>().Max() - minTop + maxTop;
                   
                }
                else
                {
                    itemHeigth = Convert.ToDecimal(25);
                }
                string[] detailrows = sbdetailTerms.ToString().Split(new string[] { ");" }, StringSplitOptions.RemoveEmptyEntries);
                //根据商品列表生成明细打印语句
                for (int i = 0; i < PosRetail.RetailEntryList.Count; i++)
                {
                    // The item is looked up by branch and by the entry's item id, and First takes
                    // the first match.
                    Item items = new ItemBLL().SelectItem(User.posBranchId, PosRetail.RetailEntryList[i].ItemId, "", true, "", "", false, false).First();
                    // Every detail statement is written once per entry, and ReplaceString gets the
                    // entry index and block height along with the value. Placeholders are tested
                    // in this order, and only the first matching branch runs for a statement.
                    foreach (string rowss in detailrows)
                    {
                        if (rowss.Contains("@Id"))
                        {
                            sbfootTerms.Append(ReplaceString(rowss, items.Id,itemHeigth,i));
                            sbfootTerms.Append(Environment.NewLine);
                        }
                        else if (rowss.Contains("@Name"))
                        {
                            sbfootTerms.Append(ReplaceString(rowss, items.ItemName, itemHeigth,i));
                            sbfootTerms.Append(Environment.NewLine);
                        }
                        else if (rowss.Contains("@ShortName"))
                        {
                            sbfootTerms.Append(ReplaceString(rowss, items.SubName, itemHeigth,i));
                            sbfootTerms.Append(Environment.NewLine);
                        }
                        else if (rowss.Contains("@Barcode"))
                        {
                            sbfootTerms.Append(ReplaceString(rowss, items.BarCode, itemHeigth,i));
                            sbfootTerms.Append(Environment.NewLine);
                        }
                        else if (rowss.Contains("@AcqtualQty"))
                        {
                            // Quantities and money values are formatted with two decimals ("f2").
                            sbfootTerms.Append(ReplaceString(rowss, PosRetail.RetailEntryList[i].ActualQty.ToString("f2"), itemHeigth,i));
                            sbfootTerms.Append(Environment.NewLine);
                        }
                        else if (rowss.Contains("@SourcePrice"))
                        {
                            sbfootTerms.Append(ReplaceString(rowss, PosRetail.RetailEntryList[i].OriginalPrice.ToString("f2"), itemHeigth,i));
                            sbfootTerms.Append(Environment.NewLine);
                        }
                        else if (rowss.Contains("@AcqtualPrice"))
                        {
                            sbfootTerms.Append(ReplaceString(rowss, PosRetail.RetailEntryList[i].ActualPrice.ToString("f2"), itemHeigth,i));
                            sbfootTerms.Append(Environment.NewLine);
                        }
                        else if (rowss.Contains("@SubAmt"))
                        {
                            sbfootTerms.Append(ReplaceString(rowss, PosRetail.RetailEntryList[i].SubAmt.ToString("f2"), itemHeigth,i));
                            sbfootTerms.Append(Environment.NewLine);
                        }
                        else if (rowss.Contains("@Unit"))
                        {
                            sbfootTerms.Append(ReplaceString(rowss,items.UnitName, itemHeigth,i));
                            sbfootTerms.Append(Environment.NewLine);
                        }
                        else
                        {
                            // Statements without a known placeholder, such as the collected style
                            // statements, are copied for each entry with ");" restored. This keeps
                            // each style next to the item statement it followed.
                            if(!string.IsNullOrEmpty(rowss.ToString()))
                            {
                                sbfootTerms.Append(rowss);
                                sbfootTerms.Append(")");
                                sbfootTerms.Append(";");
                                sbfootTerms.Append(Environment.NewLine);
                            }
                           
                        }
                       
                    }
                }
            }                                         
            //处理头部
            bool inDetailBlock = false;
            // Walks all statements in template order. The detail-block tracking repeats the
            // collection rule above, so style statements already copied into the detail output are
            // not written a second time.
            foreach (string item in rows)
            {
                // Style rows that follow a detail item belong to the detail block and are emitted with it.
                bool isDetailStyle = item.Contains("LODOP.SET_PRINT_STYLEA") && inDetailBlock;
                inDetailBlock = item.Contains("DetailTerms@") || isDetailStyle;
                // A header statement is written only when it names one of the recognised
                // placeholders. A HeaderTerms@ statement with none of them is dropped.
                if (item.Contains("HeaderTerms@"))
                {
                    if (item.Contains("@CompanyName"))
                    {
                        sb.Append(ReplaceString(item,Headers));
                        sb.Append(Environment.NewLine);
                    }
                    else if (item.Contains("@BranchInfo"))
                    {
                        sb.Append(ReplaceString(item, User.posBranchName));
                        sb.Append(Environment.NewLine);
                    }
                    else if (item.Contains("@SheetId"))
                    {
                        sb.Append(ReplaceString(item, PosRetail.Id));
                        sb.Append(Environment.NewLine);
                    }
                    else if (item.Contains("@OperDate"))
                    {
                        sb.Append(ReplaceString(item, PosRetail.OperDate));
                        sb.Append(Environment.NewLine);
                    }
                    else if (item.Contains("@CasherInfo"))
                    {
                        sb.Append(ReplaceString(item, User.oper.Name));
                        sb.Append(Environment.NewLine);
                    }
                    else if (item.Contains("@Salesman") && PosRetail.RetailEntryList.Count > 0)
                    {
                        // The salesman comes from the item of the first entry only, and this
                        // branch is skipped for a sale with no entries.
                        Item items = new ItemBLL().SelectItem(User.posBranchId, PosRetail.RetailEntryList[0].ItemId, "", true, "", "", false, false).First();
                        sb.Append(ReplaceString(item, items.AssistantName));
                        sb.Append(Environment.NewLine);
                    }
                }
                else if(item.Contains("FooterTerms@"))
                {
                    ArrayList sum = new ArrayList();
                    int maxTopMin = 0;
                    // The footer offset is the largest top among the expanded detail statements
                    // that still contain the DetailTerms@ marker, plus 50, or just 50 when none
                    // do. A largest top of 180 gives 230. The offset is recomputed for every
                    // footer statement.
                    var maxTops = sbfootTerms.ToString().Split(new string[] { ");" }, StringSplitOptions.RemoveEmptyEntries).Where(a => a.Contains("DetailTerms@"));
                    if (maxTops.ToList().Count > 0)
                    {
                        for (int i = 0; i < maxTops.ToList().Count; i++)
                        {
                            sum.Add(GetLocalTopValue(maxTops.ToList()[i]));
                        }
                    }
                    if (sum.Count > 0)
                    {
                        
                        maxTopMin = sum.Cast<int>().Max();
                        maxTopMin = maxTopMin + 50;
                    }
                    else
                    {
                        maxTopMin = 50;
                    }
                    if (item.Contains("@SumAmt"))
                    {
                        // Footer statements other than @SumAmt and @UpperDisplay are dropped. The
                        // total is written in figures with two decimals, or passed through
                        // EcanRMB.CmycurD.
                        sb.Append(ReplaceFoorterItemStr(item, PosRetail.Amount.ToString("f2"),maxTopMin));
                        sb.Append(Environment.NewLine);
                    }
                    else if (item.Contains("@UpperDisplay"))
                    {
                        sb.Append(ReplaceFoorterItemStr(item, EcanRMB.CmycurD(PosRetail.Amount.ToString("f2")),maxTopMin));
                        sb.Append(Environment.NewLine);
                    }
                }
                else if(!item.Contains("DetailTerms@") && !isDetailStyle && !item.ToUpper().Contains("LODOP.PRINT_INIT") && !item.ToUpper().Contains("LODOP.ADD_PRINT_SETUP_BKIMG") && !item.ToUpper().Contains("BKIMG_IN_PREVIEW"))
                {
                  
                    // Remaining statements are passed through with ");" restored. PRINT_INIT
                    // statements (which also covers PRINT_INITA) and background-image statements
                    // are skipped by a case-insensitive check, because the script already starts
                    // with its own init and page size statements.
                    sb.Append(item);
                    sb.Append(")");
                    sb.Append(";");
                    sb.Append(Environment.NewLine);
                }
                
            }
            if(!string.IsNullOrEmpty(sbfootTerms.ToString()))
            {
                // The expanded detail statements come after every other template statement and
                // before printer selection.
                sb.Append(sbfootTerms.ToString());
            }
            string printer = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_Invoice_Printer").Value;
            //加个指定打印机
            if(!string.IsNullOrEmpty(printer))
            {
                // Backslashes and double quotes in the printer name are escaped so the name stays
                // inside the quoted string argument of the generated statement. A network path
                // such as a\b becomes a\\b.
                sb.Append("LODOP.SET_PRINTER_INDEXA(\"" + printer.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\");");
                sb.Append(Environment.NewLine);
            }

            // PRINT is the last statement, after page size, content and printer selection.
            // LodopPrint.Execute receives the whole script together with the sale id.
            sb.Append("LODOP.PRINT();");
            sb.Append(Environment.NewLine);
            LodopPrint.Execute(sb.ToString(),PosRetail.Id);
        }
        /// <summary>
        /// 检查lodop是否安装
        /// </summary>
        /// <returns></returns>
        private bool CheckLodop()
        {

            // The control counts as installed when the Lodop.LodopX key exists under
            // HKEY_CLASSES_ROOT. OpenSubKey returns null when the key is absent.
            if (Registry.ClassesRoot.OpenSubKey("Lodop.LodopX") == null)
            {           
                return false;
            }
            else
            {
                return true;
            }
        }

    }
}
