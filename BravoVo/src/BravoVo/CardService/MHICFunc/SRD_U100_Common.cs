using System;
using System.Runtime.InteropServices;

namespace BravoVo.CardService.MHICFunc
{
    /// <summary>
    /// Bindings for the Mwic_32 reader library, shared by the SRD_U100 and MH_URF_R330 readers.
    /// </summary>
    public class SRD_U100_Common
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
        public static extern Int16 get_status(Int32 icdev, ref Int16 number);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern short ic_exit(Int32 icdev);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int ic_init(Int16 poud, Int32 baud);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rsct_4442(Int32 icdev, ref Int16 counter);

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
