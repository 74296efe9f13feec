/*
 * Declares managed entry points into the native reader library Mwrf32_U100.dll, with no logic of
 * its own. The entries cover device setup over a port or USB, release, version and status queries,
 * a beeper, the *_4442 card calls, hex/ASCII conversion, and the sam_slt_* slot reset and command
 * exchange. Each entry is a static extern whose arguments P/Invoke marshals under the stdcall
 * convention. SetLastError lets a caller read the native error through Marshal.GetLastWin32Error
 * right after a call.
 */
using System;
using System.Runtime.InteropServices;

namespace BravoVo.CardService.MHICFunc
{
    public class MH_SRD_U100_Common
    {
        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int ic_init(Int16 poud, int baud);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int ic_usbinit();

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 ic_exit(int icdev);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 srd_ver(int icdev, int len, Byte[] ver);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 get_status(int icdev, ref Int16 number);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 dv_beep(int icdev, Int16 time);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 chk_4442(int icdev);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 rsct_4442(int icdev, ref Int16 counter);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 swr_4442(int icdev, Int16 offset, Int16 len, Byte[] w_string);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 srd_4442(int icdev, Int16 offset, Int16 len, Byte[] r_string);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 csc_4442(int icdev, Int16 len, Byte[] p_string);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 wsc_4442(int icdev, Int16 len, Byte[] p_string);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 rsc_4442(int icdev, Int16 len, Byte[] p_string);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static System.Int16 asc_hex(Byte[] asc, Byte[] hex, int length);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true, ExactSpelling = true)]
        public extern static Int16 hex_asc(Byte[] hex, Byte[] asc, int length);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true, ExactSpelling = true)]
        public extern static Int16 sam_slt_reset(int icdev, Byte cardSet, ref Int16 len, Byte[] receive_data);

        [DllImport("Mwrf32_U100.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true, ExactSpelling = true)]
        public extern static Int16 sam_slt_protocol(int icdev, Byte CardType, Int16 sLen, Byte[] send_cmd, ref Int16 rLen, Byte[] receive_data);

    }
}
