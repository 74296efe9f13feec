using System;
using System.Runtime.InteropServices;

namespace BravoVo.CardService.MHICFunc
{
    /// <summary>
    /// Bindings for the MH_RF_U010 reader library (mwrf32).
    /// </summary>
    public class MH_RF_U010_Common
    {
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 a_hex(Byte[] asc, Byte[] hex, Int32 len);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 hex_a(Byte[] hex, Byte[] asc, Int32 len);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_authentication(Int32 icdev, Int32 mode, Int32 secnr);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_beep(Int32 icdev, Int32 msec);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_card(Int32 icdev, Int32 mode, Byte[] snr);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_changeb3(Int32 icdev, Int32 sector, Byte[] keya, Int32 B0, Int32 B1, Int32 B2, Int32 B3, Int32 Bk, Byte[] keyb);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_load_key(Int32 icdev, Int32 mode, Int32 secnr, Byte[] keybuff);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_read(Int32 icdev, Int32 blocknr, Byte[] databuff);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_write(Int32 icdev, Int32 blocknr, Byte[] databuff);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int rf_usbopen();

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_usbclose(Int32 icdev);

    }
}
