/*
 * Declares the functions exported by YLE280_API.dll for a card reader on a numbered port. They
 * cover opening and closing the port, detecting, selecting and halting a card, loading a key and
 * authenticating a sector, changing keys, reading and writing blocks, buzzer and LED control, and
 * text/hex conversion. Every entry returns an int status that YLE280_M1__ICServic counts as
 * success only when it is zero. That service calls Open, GetSerialNo, SelectCard, TransKey and
 * Authentication, then ReadBlock or WriteBlock (plus ModifyKey on a first write), and ends with
 * HaltCard and Close. Each double-underscore name has the same signature as its single-underscore
 * pair; the service calls the single-underscore forms.
 */
using System.Runtime.InteropServices;

namespace BravoVo.CardService.YLE280
{
    public class YLE280_M1_Common
    {
        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_Open(int inComPort);

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_Close();

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_Reset();


        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_GetCardType();

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_GetSerialNo([MarshalAs(UnmanagedType.LPArray)] byte[] serialNoBuff);//序列号10位
        
        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280__GetSerialNo([MarshalAs(UnmanagedType.LPArray)] byte[] serialNoBuff);

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_SelectCard([MarshalAs(UnmanagedType.LPArray)] byte[] serialNoBuff);
        
        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280__SelectCard([MarshalAs(UnmanagedType.LPArray)] byte[] serialNoBuff);


        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_HaltCard();

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_Request(int inMode);




        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_Authentication(int inSectorNo, int inBlockNo, int inMode);


        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_TransKey(int inSectorNo, [MarshalAs(UnmanagedType.LPArray)] byte[] inKeybuff);

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280__TransKey(int inSectorNo, [MarshalAs(UnmanagedType.LPArray)] byte[] inKeybuff);


        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_ModifyKey(int inSectorNo, [MarshalAs(UnmanagedType.LPArray)] byte[] inKeyAbuff, [MarshalAs(UnmanagedType.LPArray)]byte[] inKeyBbuff, [MarshalAs(UnmanagedType.LPArray)]byte[] inCtrlWord, int inMode);

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280__ModifyKey(int inSectorNo, [MarshalAs(UnmanagedType.LPArray)] byte[] inKeyAbuff, [MarshalAs(UnmanagedType.LPArray)]byte[] inKeyBbuff, [MarshalAs(UnmanagedType.LPArray)]byte[] inCtrlWord, int inMode);

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_ReadBlock(int inBlockNo, [MarshalAs(UnmanagedType.LPArray)] byte[] readBuff, int inMode);

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280__ReadBlock(int inBlockNo, [MarshalAs(UnmanagedType.LPArray)] byte[] readBuff, int inMode);

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_WriteBlock(int inBlockNo, [MarshalAs(UnmanagedType.LPArray)] byte[] writeBuff, int inMode);

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280__WriteBlock(int inBlockNo, [MarshalAs(UnmanagedType.LPArray)] byte[] writeBuff, int inMode);



        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_PlayBuzzer(int inTime);

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_BuzzerOn();
        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_BuzzerOff();


        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_RedLedOn();
        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_RedLedOff();


        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_GreenLedOn();
        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int YLE280_GreenLedOff();




        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int UB_Str2Hex([MarshalAs(UnmanagedType.LPArray)] byte[] inStr, [MarshalAs(UnmanagedType.LPArray)] byte[] outHex);

        [DllImport("YLE280_API.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public extern static int UB_Hex2Str([MarshalAs(UnmanagedType.LPArray)] byte[] inHex, int inLen, [MarshalAs(UnmanagedType.LPArray)] byte[] outStr);

    }
}
