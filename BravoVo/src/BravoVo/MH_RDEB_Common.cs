/*
 * Declares static P/Invoke bindings to the native Mwic_32 library: opening a link by port and baud
 * or over USB, closing it, reading version and status, beeping, the 4442 group of calls, and two
 * SAM slot calls for reset and command exchange. Apart from asc_hex and hex_asc, each call takes
 * the int icdev from ic_init or ic_usbinit. Unlike the mwrf32 bindings, most buffers travel with
 * an explicit length. Several counts are ref Int16, so the library both reads and replaces the
 * caller's value.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BravoVo
{
    public class MH_RDEB_Common
    {
        //connect the PCD and pcs
        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int ic_init(Int16 poud, Int32 baud);

        /// <summary>
        /// An alternative to ic_init for USB with no port or baud arguments; either result serves
        /// as icdev.
        /// </summary>
        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int ic_usbinit();

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern short ic_exit(Int32 icdev);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 srd_ver(Int32 icdev, Int32 len, Byte[] ver);

        /// <summary>
        /// number is ref, so the caller's value goes in and whatever the library writes is copied
        /// back.
        /// </summary>
        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 get_status(Int32 icdev, ref Int16 number);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 dv_beep(Int32 icdev, Int16 time);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 chk_4442(Int32 icdev);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rsct_4442(Int32 icdev, ref Int16 counter);

        /// <summary>
        /// offset and len are Int16, so neither can exceed 32767.
        /// </summary>
        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 swr_4442(Int32 icdev, Int16 offset, Int16 len, Byte[] w_string);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 srd_4442(Int32 icdev, Int16 offset, Int16 len, Byte[] r_string);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 csc_4442(Int32 icdev, Int16 len, Byte[] p_string);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 wsc_4442(Int32 icdev, Int16 len, Byte[] p_string);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rsc_4442(Int32 icdev, Int16 len, Byte[] p_string);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 asc_hex(Byte[] asc, Byte[] hex, Int32 length);
        /// <summary>
        /// ExactSpelling binds only this exact export name, whereas asc_hex above lets CharSet.Auto
        /// try a suffixed variant first on Windows.
        /// </summary>
        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true, ExactSpelling = true)]
        public static extern Int16 hex_asc(Byte[] hex, Byte[] asc, Int32 length);

        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true, ExactSpelling = true)]
        public static extern Int16 sam_slt_reset(int icdev, Byte cardSet, ref Int16 len, Byte[] receive_data);

        /// <summary>
        /// sLen counts the bytes of send_cmd; rLen is ref, so it goes in and comes back holding the
        /// library's value for receive_data.
        /// </summary>
        [DllImport("Mwic_32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true, ExactSpelling = true)]
        public static extern Int16 sam_slt_protocol(int icdev, byte CardType, Int16 sLen, Byte[] send_cmd, ref Int16 rLen, Byte[] receive_data);
    }
}
