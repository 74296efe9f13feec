/*
 * Declares static P/Invoke entry points into the native mwrf32MH library, so managed code can open
 * a reader link, drive its beeper, backlight and display, load keys and work with contactless
 * cards. Apart from the a_hex and hex_a converters, every call takes an Int32 icdev naming the
 * link opened by rf_init, and rf_exit closes that link. Card access is a chain in which each
 * output feeds the next call: rf_request, then rf_anticoll yielding a UInt32 serial that rf_select
 * takes, then authentication before block reads and writes. Byte arrays cross as pinned pointers
 * with no length, so callers size every buffer themselves.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BravoVo
{
   /// <summary>
   /// Holds no state, since each member is a static extern bound to the library on first call, so
   /// it is used through the type name alone.
   /// </summary>
   public class MHCommon
   {
       //connect the PCD and pcs
       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern int rf_init(Int16 port, Int32 baud);//port=100 (USB mode), port = 0(COM1) port=1(COM2)

       /// <summary>
       /// Pairs with rf_init and belongs after the last call on a link, because every other device
       /// call names the link by this same icdev.
       /// </summary>
       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_exit(Int32 icdev);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_beep(Int32 icdev, Int32 msec);

       /// <summary>
       /// state is a caller-allocated buffer; a byte array is pinned rather than copied, so
       /// whatever the library writes appears in the same array.
       /// </summary>
       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_get_status(Int32 icdev, Byte[] state);//get communiation status between the PCD and the PCs

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_load_key(Int32 icdev, Int32 mode, Int32 secnr, Byte[] keybuff);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_load_key_hex(Int32 icdev, Int32 mode, Int32 secnr, Byte[] keybuff);

       /// <summary>
       /// Works without an open link because it takes no icdev; len is the only size the library
       /// receives, so both arrays must already be large enough for it.
       /// </summary>
       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 a_hex(Byte[] asc, Byte[] hex, Int32 len);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 hex_a(Byte[] hex, Byte[] asc, Int32 len);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_reset(Int32 icdev, Int32 msec);

       /// <summary>
       /// tagtype is out, so C# treats it as assigned even when the Int16 result reports failure;
       /// check the result before using it.
       /// </summary>
       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_request(Int32 icdev, Int32 mode, out UInt16 tagtype);

       /// <summary>
       /// The UInt32 written to snr is exactly the type rf_select takes by value, so it can be
       /// passed straight on.
       /// </summary>
       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_anticoll(Int32 icdev, Int32 bcnt, out UInt32 snr);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_select(Int32 icdev, UInt32 snr,out Byte size);

       /// <summary>
       /// Takes the serial as a byte buffer instead of the UInt32 used by rf_anticoll and
       /// rf_select.
       /// </summary>
       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_card(Int32 icdev, Int32 mode, Byte[] snr);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_authentication(Int32 icdev, Int32 mode, Int32 secnr);

       /// <summary>
       /// Adds keynr and blocknr beside mode, so a key slot and a block are named directly, where
       /// rf_authentication names a sector.
       /// </summary>
       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_authentication_2(Int32 icdev, Int32 mode, Int32 keynr, Int32 blocknr);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_read(Int32 icdev, Int32 blocknr, Byte[] databuff);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_read_hex(Int32 icdev, Int32 blocknr, Byte[] databuff);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_write_hex(Int32 icdev, Int32 blocknr, Byte[] databuff);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_write(Int32 icdev, Int32 blocknr, Byte[] databuff);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_halt(Int32 icdev);

       /// <summary>
       /// keya and keyb go out as bare pointers, so both arrays must hold complete keys; B0 to B3
       /// and Bk are passed as plain Int32 values.
       /// </summary>
       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_changeb3(Int32 icdev, Int32 sector, Byte[] keya, Int32 B0, Int32 B1, Int32 B2, Int32 B3, Int32 Bk, Byte[] keyb);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_pro_rst(Int32 icdev, Byte[] _Data);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_pro_trn(Int32 icdev, Byte[] problock, Byte[] recv);

       /// <summary>
       /// mode is a Byte here, while the mwrf32 import in MTCommon takes Int32, so values must fit
       /// 0 to 255.
       /// </summary>
       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_ctl_mode(Int32 icdev, Byte mode);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_CtlBackLight(Int32 icdev, Byte cOpenFlag);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_LcdClrScrn(Int32 icdev, Byte cLine);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_DispMainMenu(Int32 icdev);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_DispLcd(Int32 icdev, Byte line, Byte type);

       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_DispInfo(Int32 icdev, Byte line, Byte offset, Byte[] data);

       /// <summary>
       /// disp_len is Int32 here, whereas MTCommon's rf_disp8 takes an Int16 mode in that position.
       /// </summary>
       [DllImport("mwrf32MH", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
       public static extern Int16 rf_disp8(Int32 icdev, Int32 disp_len, Byte[] disp_str);



   }
}
