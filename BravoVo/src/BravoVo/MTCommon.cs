/*
 * Binds the native mwrf32 library through static P/Invoke declarations covering several areas:
 * opening and closing the reader link, status, beeper and keys, display, clock and port byte,
 * control bits and EEPROM, encrypt and decrypt helpers, and card select, authentication and block
 * access. Every call except a_hex, hex_a, rf_encrypt, rf_decrypt and lib_ver takes the Int32
 * handle that rf_init returns. rf_ctl_mode and rf_disp8 share names with MHCommon imports but not
 * their parameter types, so the two classes cannot be swapped even where names match. Byte arrays
 * go out pinned as pointers to their first element, with no length attached.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace BravoVo
{
    /// <summary>
    /// Combines one instance field with static imports that never touch it, so an instance only
    /// matters as somewhere to keep a handle.
    /// </summary>
    public class MTCommon
    {
        /// <summary>
        /// Nothing here reads or writes icdev; each static call needs the handle passed explicitly,
        /// so a value stored here has effect only when the caller forwards it.
        /// </summary>
        public int icdev;
        //Create Connectiong Between PC and PCD
        //[port:0 = COM1,1=COM2,2-COM3……,100=USB]
        //[baud:band rate,such as 9600,115200……]
        //return value: if successed,return icdev;
        //if failed,return < 1
        // open serial presis.
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int32 rf_init(Int16 port, Int32 baud);

        //close serial presis
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_exit(Int32 icdev);

        // get serial presis status
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_get_status(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] state);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_beep(Int32 icdev, Int32 msec);

        /// <summary>
        /// The explicit LPArray marshaling equals the default for a byte array, so this behaves
        /// like the undecorated MHCommon form: a pointer with no length.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_load_key(Int32 icdev, Int32 mode, Int32 secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keybuff);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_load_key_hex(Int32 icdev, Int32 mode, Int32 secnr, [MarshalAs(UnmanagedType.LPArray)] byte[] keybuff);

        //convert ASCII to hex,len is the key length ,len=12
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 a_hex([MarshalAs(UnmanagedType.LPArray)] byte[] asc, [MarshalAs(UnmanagedType.LPArray)] byte[] hex, Int32 len);

        //convert hex to ASCII ,len is the key length ,len=6
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 hex_a([MarshalAs(UnmanagedType.LPArray)] byte[] hex, [MarshalAs(UnmanagedType.LPArray)] byte[] asc, Int32 len);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_reset(Int32 icdev, Int32 msec);

        /// <summary>
        /// rf_clr_control_bit and rf_set_control_bit share one signature, so choosing the wrong one
        /// still compiles; _b is passed through unchecked.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_clr_control_bit(Int32 icdev, Int32 _b);


        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_set_control_bit(Int32 icdev, Int32 _b);

        /// <summary>
        /// mode is Int16 here, whereas MHCommon's rf_disp8 takes an Int32 length in that position.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_disp8(Int32 icdev, Int16 mode, [MarshalAs(UnmanagedType.LPArray)] byte[] disp);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_disp(Int32 icdev, Int16 mode, Int32 digit);

        /// <summary>
        /// Takes no icdev, so it needs no open link; key, source and destination are bare pointers
        /// and only len travels with them, so the caller sizes ptrdest.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_encrypt([MarshalAs(UnmanagedType.LPArray)] byte[] key, [MarshalAs(UnmanagedType.LPArray)] byte[] ptrsource, Int32 len, [MarshalAs(UnmanagedType.LPArray)] byte[] ptrdest);

        /// <summary>
        /// Same shape as rf_encrypt; the library learns no buffer size other than len.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_decrypt([MarshalAs(UnmanagedType.LPArray)] byte[] key, [MarshalAs(UnmanagedType.LPArray)] byte[] ptrsource, Int32 len, [MarshalAs(UnmanagedType.LPArray)] byte[] ptrdest);

        /// <summary>
        /// offset and len pick the EEPROM span; databuff must hold len bytes because its own length
        /// is never passed.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_srd_eeprom(Int32 icdev, Int32 offset, Int32 len, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_swr_eeprom(Int32 icdev, Int32 offset, Int32 len, [MarshalAs(UnmanagedType.LPArray)] byte[] databuff);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_setport(Int32 icdev, byte _byte);

        /// <summary>
        /// _byte is out, so C# treats it as assigned even when the result reports failure.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_getport(Int32 icdev, out byte _byte);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_gettime(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] time);

        /// <summary>
        /// The time calls come in plain and _hex pairs with identical managed signatures, so only
        /// the name decides how the buffer is read or filled.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_gettime_hex(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] time);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_settime_hex(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] time);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_settime(Int32 icdev, [MarshalAs(UnmanagedType.LPArray)] byte[] time);

        /// <summary>
        /// bright is one byte, so values outside 0 to 255 cannot be expressed.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_setbright(Int32 icdev, byte bright);

        /// <summary>
        /// mode is Int32 here, whereas MHCommon's rf_ctl_mode takes a Byte.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_ctl_mode(Int32 icdev, Int32 mode);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 rf_disp_mode(Int32 icdev, Int32 mode);

        /// <summary>
        /// Takes no icdev, so it needs no open link handle; ver is filled with no length passed.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern Int16 lib_ver([MarshalAs(UnmanagedType.LPArray)] byte[] ver);

    
        // card select, authentication and block access, used by MTICService
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_card(Int32 icdev, Int32 mode, Byte[] snr);

        /// <summary>
        /// Takes a sector number; this class has no counterpart to MHCommon's rf_authentication_2
        /// with its key slot and block arguments.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_authentication(Int32 icdev, Int32 mode, Int32 secnr);

        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_read(Int32 icdev, Int32 blocknr, Byte[] databuff);

        /// <summary>
        /// databuff goes out as a bare pointer, so the caller decides its size and the library is
        /// never told it.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_write(Int32 icdev, Int32 blocknr, Byte[] databuff);

        /// <summary>
        /// keya and keyb must hold full keys, as no length accompanies them; the Int32 arguments
        /// are passed unchanged.
        /// </summary>
        [DllImport("mwrf32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_changeb3(Int32 icdev, Int32 sector, Byte[] keya, Int32 B0, Int32 B1, Int32 B2, Int32 B3, Int32 Bk, Byte[] keyb);
    }
}
