using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenveVia
{
    /// <summary>
    /// Wraps a serial port opened through kernel32 calls; the handle lives in hComm and stays
    /// INVALID_HANDLE_VALUE until CreateFile succeeds, so every I/O method checks it first.
    /// </summary>
    public class ComPortUtilUsingKernel32dll
    {
        //Construct the declerations of win32 API
        [DllImport("kernel32.dll",EntryPoint="CreateFile")]
        private static extern int CreateFile(    //open file(?) For COM
		    string lpFileName,
		    uint dwDesireAcess, 
		    int dwShareMode,
            int lpSecurityAttributes,
		    int dwCreationDisposition,
		    int dwFlagsAndAttributes,
		    int hTemplateFile 
		); 

        /// <summary>
        /// Fills a DCB with the port's current settings, so Open only overrides the fields it sets
        /// and keeps the rest.
        /// </summary>
        [DllImport("kernel32.dll",EntryPoint="GetCommState")]
        private static extern bool GetCommState(
            int hFile,
            ref DCB lpDCB	//be used to configure com port
        );

        [DllImport("kernel32.dll", EntryPoint = "BuildCommDCB")]
        private static extern bool BuildCommDCB(//Fill a DCB structure with the device control information specified by a device-control string
            string lpDef,
            ref DCB lpDCB  //be used to configure com port
        );

        [DllImport("kernel32.dll", EntryPoint = "SetCommState")]
        private static extern bool SetCommState(
            int hFile,
            ref DCB lpDCB    //be used to configure com port
        );

        [DllImport("kernel32.dll", EntryPoint = "GetCommTimeouts")]
        private static extern bool GetCommTimeouts(
            int hFile,
            ref COMMTIMEOUTS lpCommTimeouts
        );

        [DllImport("kernel32.dll", EntryPoint = "SetCommTimeouts")]
        private static extern bool SetCommTimeouts(
            int hFile,
            ref COMMTIMEOUTS lpCommTimeouts
        );

        /// <summary>
        /// Synchronous read: an empty OVERLAPPED is passed by ref and the handle is not opened for
        /// overlapped I/O, so the call blocks up to the total read timeout set in Open.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "ReadFile")]
        private static extern bool ReadFile(
            int hFile,
            byte[] lpBuffer,
            int nNumberOfBytesToRead,
            ref int lpNumberOfBytesRead,
            ref OVERLAPPED lpOverlapped

        );

        [DllImport("kernel32.dll", EntryPoint = "WriteFile")]
        private static extern bool WriteFile(
            int hFile,
            byte[] lpBuffer,
            int nNumberOfBytesToWtiter,
            out int nNumberOfBytesWriten,
            out OVERLAPPED lpOverlapped
        );

        [DllImport("kernel32.dll", EntryPoint = "FlushFileBuffers", SetLastError = true)]
        private static extern bool FlushFileBuffers(
            int hFile
        );

        /// <summary>
        /// The flags choose which buffers and pending operations to clear; a value of 0 selects
        /// none of them.
        /// </summary>
        [DllImport("kernel32.dll",EntryPoint="PurgeComm",SetLastError=true)]
        private static extern bool PurgeComm(
            int  hFile,	
            uint dwFlags
        );

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        private static extern bool CloseHandle(int hObject);

        [DllImport("kernel32.dll", EntryPoint = "GetLastError")]
        private static extern uint GetLastError();

        //Construct structs
        [StructLayout(LayoutKind.Sequential)] 
        struct COMMTIMEOUTS 
        { 
            public int ReadIntervalTimeout; 
            public int ReadTotalTimeoutMultiplier; 
            public int ReadTotalTimeoutConstant; 
            public int WriteTotalTimeoutMultiplier; 
            public int WriteTotalTimeoutConstant;
        }

        public struct DCB
        {
            public int DCBlength;
            public int BaudRate;
            public UInt32 flags;
            public UInt16 wReserved;


            public UInt16 XonLim;
            public UInt16 XoffLim;
            public Byte ByteSize;
            public Byte Parity;
            public Byte StopBits;
            public char XonChar;
            public char XoffChar;
            public char ErrorChar;
            public char EofChar;
            public char EvtChar;
            public UInt16 wReserved1;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct OVERLAPPED
        {
            public int Internal;
            public int InternalHigh;
            public int Offset;
            public int OffsetHigh;
            public int hEvent; 
        }
       // Construct a bunch of constant values
       //
        const UInt32 GENERIC_READ  = 0x80000000;
        const UInt32 GENERIC_WRITE = 0x40000000;
        const int OPEN_EXISTING    = 3;         //be used to open an existing file
        /// <summary>
        /// Starts invalid so Close, Read, Write and ClearPortData do nothing before a successful
        /// Open.
        /// </summary>
        int hComm = INVALID_HANDLE_VALUE;    //a handle of the com port


        const int INVALID_HANDLE_VALUE = -1;

        //Constrcut port parameters
        private string _PortNum;
        public string PortNum
        {
            get { return _PortNum; }
            set { _PortNum = value; }
        }

        private int _BaudRate;
        public int BaudRate
        {
            get { return _BaudRate; }
            set { _BaudRate = value; }
        }

        private bool _Opened = false;

        private byte _ByteSize;
        public byte ByteSize
        {
            get { return _ByteSize; }
            set { _ByteSize = value; }
        }

        private byte _Parity;
        public byte Parity
        {
            get { return _Parity; }
            set { _Parity = value; }
        }

        private byte _StopBits;
        public byte StopBits
        {
            get { return _StopBits; }
            set { _StopBits = value; }
        }

        private int _ReadTimeout;
        public int ReadTimeout
        {
            get { return _ReadTimeout; }
            set { _ReadTimeout = value; }
        }

        public bool Opened
        {
            get { return _Opened; }
            private set { _Opened = value; }
        }

        

        //The com port ,including set up parameters,method of open,close,sendData to port and read data from port
        public void Open()
        {
            //Intialize struct of DCL and COMMTMEOUTS
            DCB dcb = new DCB();
            // Zeroed here, then overwritten by GetCommTimeouts so unset fields keep the driver's
            // current values.
            COMMTIMEOUTS ctoCommPort = new COMMTIMEOUTS();

           //Open the com port
            hComm = CreateFile(PortNum, 
                     GENERIC_READ | GENERIC_WRITE,  //read and write
                     0,              // not to be shared ,because COM can't bo shared
                     0, 
                     OPEN_EXISTING,  //open an existing file
                     0, 
                     0);

            // Open returns silently on failure and Opened stays false; callers must check Opened
            // rather than expect an exception.
            if (hComm == INVALID_HANDLE_VALUE)
            {
                //debug on com port failed
                return ;
            }

            //Set up communication properties by call functions SetCommState,SetCcommTimeouts
            GetCommTimeouts(hComm,ref ctoCommPort);

            // With the multiplier at 0 the whole read waits at most ReadTimeout ms however many
            // bytes are asked for; for example 500 means a Read(10) returns after 500 ms even if
            // only 3 bytes came.
            ctoCommPort.ReadTotalTimeoutConstant = ReadTimeout; //total ms of reading operation読み取り操作完了までの合計時間
            ctoCommPort.ReadTotalTimeoutMultiplier = 0;         //time of miliseconds per char to arrive新たに文字が到着するまでに許容される最大時間
            // Both write values at 0 mean writes have no total timeout.
            ctoCommPort.WriteTotalTimeoutMultiplier = 0;        //time of miliseconds per char to writer
            ctoCommPort.WriteTotalTimeoutConstant = 0;          //total ms of writting operation

            SetCommTimeouts(hComm, ref ctoCommPort);
            //Read and get the input and output buffer size by GetCommState struct

            dcb.DCBlength = Marshal.SizeOf(dcb);
            GetCommState(hComm, ref dcb);
            //Set up serial port parameters
            dcb.BaudRate = BaudRate;
            // Cleared first so only the bits set below reach SetCommState; the value read by
            // GetCommState is discarded.
            dcb.flags = 0;
            dcb.flags = dcb.flags | 0x01; //Fparity enable
            // The second flag bit is set only when a nonzero parity code is given; with 0 the
            // parity bit stays clear.
            if (Parity > 0)
            {
                dcb.flags = dcb.flags | 0x02; //parity less enable
            }
           
            // Parity, ByteSize and StopBits are passed as raw DCB codes, so callers must use the
            // Win32 numbering (for example StopBits 0 means one stop bit), not System.IO.Ports
            // enum values.
            dcb.Parity = Parity;
            dcb.ByteSize = ByteSize;
            dcb.StopBits = StopBits;
            if (!SetCommState(hComm, ref dcb))
            {
                //debug output com failed
                return;
            }
            // Set only after SetCommState succeeds; a handle opened with failed settings stays
            // open but reports Opened false.
            Opened = true;
        }

        /// <summary>
        /// The handle is not reset after closing, so a second Close or a later Read uses the closed
        /// handle value.
        /// </summary>
        public void Close()
        {
            if (hComm != INVALID_HANDLE_VALUE)
                CloseHandle(hComm);
        }


        //Read data from BUFFER
        public byte[] Read(int NumBytes)
        {
            // Full-size buffer for ReadFile; only the bytes actually received are copied out
            // below.
            byte[] message = new byte[NumBytes];

            if (hComm != INVALID_HANDLE_VALUE)
            {
                byte[] bytesReadActually;
                OVERLAPPED ovlLapped = new OVERLAPPED();
                // Overwritten by ReadFile with the real count; the result is trimmed to it so a
                // timeout yields a shorter or empty array.
                int nNumberOfBytesRead = 216;  //a pointer for reciept of actual reading bytes

                bool result = ReadFile(
                    hComm, //Handle of com port
                    message, //buffer of reading
                    NumBytes, //number of reading bytes
                    ref nNumberOfBytesRead, //pointer for reciept of actual reading bytes
                    ref ovlLapped
                    );
                bytesReadActually = new byte[nNumberOfBytesRead];
                Array.Copy(message, bytesReadActually, nNumberOfBytesRead);

                return bytesReadActually;
            }
            else
            {
                // With no open handle the caller gets an empty array, never null.
                return new byte[0];
            }
            
        }

        //清除緩存區
        public bool ClearPortData()
        {
            bool result = false;
            if (hComm != INVALID_HANDLE_VALUE)
            {
                result = PurgeComm(hComm, 0x000F); //PURGE_TXABORT | PURGE_RXABORT | PURGE_TXCLEAR | PURGE_RXCLEAR
            }
            return result;
        }

        //Writer data to buffer
        public bool Write(byte[] WriteBytes)//WritBytes為要寫入緩存區的數據
        {
            // Returns what WriteFile reports, or false when no port is open.
            bool result;
            if (hComm != INVALID_HANDLE_VALUE)
            {
                OVERLAPPED ovlCommPort = new OVERLAPPED();
                int iBytesWritten = 0;
                result = WriteFile(
                            hComm,
                            WriteBytes,
                            WriteBytes.Length,
                            out iBytesWritten,
                            out ovlCommPort
                        );
                return result;
            }
            else
            {
                result = false;
                return result;
            }
        }
    }
}
