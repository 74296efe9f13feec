/*
 * Binds to EVTATIXCenterCtrl.dll through a relative subfolder path and declares initialization,
 * command calls with or without output, buffer freeing and error text.
 */
using System;
using System.Runtime.InteropServices;

namespace DorraVik
{
   public static class YsEvtatixAPI
    {
       [DllImport(@"EVTATIXCenterCtrl\EVTATIXCenterCtrl.dll")]
       public static extern int Command(String szCmd, String szParam);


       /// <summary>
       /// Native code fills szOutParam and plLength; that IntPtr points to unmanaged memory outside
       /// garbage collection.
       /// </summary>
       [DllImport(@"EVTATIXCenterCtrl\EVTATIXCenterCtrl.dll")]
       public static extern int CommandGetResult(string szCmd, string szParam, out System.IntPtr szOutParam, out int plLength);

       [DllImport(@"EVTATIXCenterCtrl\EVTATIXCenterCtrl.dll")]
       public static extern int FreeData(IntPtr pData);

       [DllImport(@"EVTATIXCenterCtrl\EVTATIXCenterCtrl.dll")]
       public static extern int Init();

       [DllImport(@"EVTATIXCenterCtrl\EVTATIXCenterCtrl.dll")]
       public static extern int UnInit();

       /// <summary>
       /// szOut is out byte, so a byte array's first element is passed.
       /// </summary>
       [DllImport(@"EVTATIXCenterCtrl\EVTATIXCenterCtrl.dll")]
       public static extern int GetLastErrorDesc(out byte szOut, ref int nSize);
    }
}
