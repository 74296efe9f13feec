/*
 * Declares the winspool.drv SetDefaultPrinter import, which makes the named printer the Windows
 * default.
 */
using System.Runtime.InteropServices;
namespace BravoVo.MenuSetting.SystemSetting.SetPrinter
{
   internal class Externs
    {
       //获取使用winspool.drv 
       [DllImport("winspool.drv")]
       public static extern bool SetDefaultPrinter(string Name);
    }
}
