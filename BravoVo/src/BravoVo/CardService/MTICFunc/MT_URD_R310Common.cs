using System;
using System.Runtime.InteropServices;

namespace BravoVo.CardService.MTICFunc
{
    /// <summary>
    /// Bindings for the MT_URD_R310Common reader library (Mwic_32).
    /// </summary>
    public class MT_URD_R310Common
    {
        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 asc_hex(Byte[] asc, Byte[] hex, Int32 length);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 chk_4442(Int32 icdev);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 csc_4442(Int32 icdev, Int16 len, Byte[] p_string);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 dv_beep(Int32 icdev, Int16 time);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 get_status(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] state);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern short ic_exit(Int32 icdev);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int ic_init(Int16 poud, Int32 baud);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rsct_4442(Int32 icdev, out byte counter);


        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 srd_4442(Int32 icdev, Int16 offset, Int16 len, Byte[] r_string);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 srd_ver(Int32 icdev, Int32 len, Byte[] ver);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 swr_4442(Int32 icdev, Int16 offset, Int16 len, Byte[] w_string);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 wsc_4442(Int32 icdev, Int16 len, Byte[] p_string);


    }
}
