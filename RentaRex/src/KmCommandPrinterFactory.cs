/*
 * Finds the printer classes in this assembly by reflection and hands out cached instances of them.
 * GetCommandPrinterTypeTypeList builds a DataTable of every class implementing IKmCommandPrinter
 * only once, creating each class with its parameterless constructor to read CmdPrinterType, and
 * sorts it by that value. GetInstance matches a type name against class names ignoring case and
 * builds the printer with its PrinterInfo constructor. It keeps the printer in a static dictionary
 * keyed by type, port and widths, so callers with equal settings get the same object. Failures
 * inside its try are written with Share.WriteLog and come back as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace RentaRex
{
    /// <summary>
    /// 指令打印机的工厂类（单例模式实现）
    /// </summary>
    public class KmCommandPrinterFactory
    {
        /// <summary>
        /// 静态字典
        /// </summary>
        static Dictionary<string, IKmCommandPrinter> cacheInstance;


        /// <summary>
        /// 打印机类型表----用于界面下拉选项
        /// </summary>
        static DataTable cacheTable;

        /// <summary>
        /// 构造函数----私有构造 防止外部创建实例对象
        /// </summary>
        private KmCommandPrinterFactory()
        {
        }
        /// <summary>
        /// 获得打印机类型表
        /// </summary>
        /// <returns></returns>  
        public static DataTable GetCommandPrinterTypeTypeList()
        {
            // The table is built only on the first successful call. If building throws, the error
            // is logged, cacheTable stays null, null is returned, and the next call tries again.
            if (cacheTable == null)
            {
                try
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Add("CmdPrinterType", typeof(string));
                    dt.Columns.Add("CmdPrinterName", typeof(string));
                    //取得所有实现了IKmCommandPrinter接口的类,并依次添加到dt中
                    var types = typeof(KmCommandPrinterFactory).Assembly.GetTypes().Where(
                        t => t.IsClass && t.GetInterface("IKmCommandPrinter") == typeof(IKmCommandPrinter));
                    // Activator.CreateInstance(t) needs a public parameterless constructor, which
                    // both CommonPosPrinter and WincorNd210Printer provide. A class without one
                    // throws, and the whole table is abandoned.
                    foreach (Type t in types)
                    {
                        IKmCommandPrinter cp = Activator.CreateInstance(t) as IKmCommandPrinter;
                        if (t != null)
                        {
                            dt.Rows.Add(
                                cp.CmdPrinterType,//打印机类型
                                cp.CmdPrinterType//打印机名称
                                );
                        }
                    }

                    // Clone copies the columns but none of the rows. The rows are then re-added in
                    // CmdPrinterType order, so CommonPosPrinter comes before WincorNd210Printer.
                    DataTable dtSorted = dt.Clone();

                    //按CmdPrinterType字段升序排序
                    DataRow[] dr = dt.Select(" 1=1 ", " CmdPrinterType ASC ");
                    for (int i = 0; i < dr.Length; i++)
                    {
                        dtSorted.Rows.Add(dr[i]["CmdPrinterType"].ToString(), dr[i]["CmdPrinterName"].ToString());
                    }

                    cacheTable = dtSorted;
                }
                catch (Exception ex)
                {
                    Share.WriteLog("KmCommandPrinterFactory", "GetCmdPrinterTypeList()", ex);
                }
            }
            return cacheTable;
        }

        /// <summary>
        /// 取一个指令打印机对象实例----方法
        /// </summary>
        /// <param name="cmdPrinterType"></param>
        /// <returns></returns>
        public static IKmCommandPrinter GetInstance(string cmdPrinterType, PrinterInfo printerInfo)
        {
            // A null cmdPrinterType throws here, before the try, so that exception reaches the
            // caller without being logged. Upper-casing lets "commonposprinter" match the class
            // CommonPosPrinter.
            cmdPrinterType = cmdPrinterType.ToUpper();//传入的参数全部设为大写
            try
            {
                // One instance is kept for each type with the same port and widths, so a caller
                // giving other settings gets a printer built with them.
                string cacheKey = cmdPrinterType + "_" + printerInfo?.PrintPort + "_" + printerInfo?.TotalPrintWidth + "_" + printerInfo?.AvaliablePrintWidth;

                if (cacheInstance == null)
                {
                    cacheInstance = new Dictionary<string, IKmCommandPrinter>();
                }

                //如果没有缓存实例，则创建一个实例，并添加到静态字典中
                if (!cacheInstance.ContainsKey(cacheKey))
                {
                    //取得所有实现了IKmCommandPrinter接口的类,并依次在字典中查找
                    IEnumerable<Type> types = typeof(KmCommandPrinterFactory).Assembly.GetTypes().Where(
                        t => t.IsClass && t.Name.ToUpper() == cmdPrinterType && t.GetInterface("IKmCommandPrinter") == typeof(IKmCommandPrinter));
                    // Only a class whose upper-cased name equals cmdPrinterType is tried, and it
                    // needs a constructor that takes a PrinterInfo. Its CmdPrinterType must also
                    // equal the requested name ignoring case before it is cached.
                    foreach (Type t in types)
                    {
                        IKmCommandPrinter cp = Activator.CreateInstance(t, printerInfo) as IKmCommandPrinter;

                        //如果找到对象在字典中没有实例则创建一个放到字典中
                        if (t != null && cp.CmdPrinterType.ToLower() == cmdPrinterType.ToLower() && !cacheInstance.ContainsKey(cacheKey))
                        {
                            // The object stored is built by a second CreateInstance call with the
                            // same arguments. The break stops the loop after the first match.
                            cacheInstance.Add(cacheKey, Activator.CreateInstance(t, printerInfo) as IKmCommandPrinter);
                            break;
                        }
                    }
                }
                //上面没有找到类时，会报KeyNotFoundException异常
                if (!cacheInstance.ContainsKey(cacheKey))
                {
                    // For an unknown type such as "NOSUCHPRINTER", the message is logged here. The
                    // KeyNotFoundException is then caught below, logged again, and turned into a
                    // null return.
                    string msg = "没有找到类型为" + cmdPrinterType + "的打印机实例。";
                    Share.WriteLog("KmCommandPrinterFactory:" + msg, " public static IKmCommandPrinter GetInstance(string cmdPrinterType)", null);
                    throw new System.Collections.Generic.KeyNotFoundException(msg);
                }
                return cacheInstance[cacheKey];
            }
            catch (Exception ex)
            {
                // Any exception raised inside the try, including one thrown by a printer
                // constructor, ends here as a log entry and a null result.
                Share.WriteLog("KmCommandPrinterFactory", string.Format("GetInstance({0})", cmdPrinterType), ex);
                return null;
            }
        }
    }
}
