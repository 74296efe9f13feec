using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;

namespace RentaRex
{
    /// <summary>
    /// This writes raw bytes through a Win32 file handle opened on the port name. A handle value of
    /// -1 means the port is not open.
    /// </summary>
    public class CmdPrinter : ICmdPrinter
    {
        #region DLL INTERFACE
        ////导入 API 函数
        [DllImport("kernel32.dll", EntryPoint = "CreateFile")]
        static extern int CreateFile(
            string lpFileName, //文件打印端口
            uint dwDesireAcess, //读写方式。该参数为 GENERIC_READ 表示允许对设备进行读访问； 为 GENERIC_WRITE 表示允许对设备进行写访问
            int dwShareMode, //共享模式。0 表示不共享， 该参数为 FILE_SHARE_READ 表示允许对设备进行共享读访问； 为 FILE_SHARE_WRITE 表示允许对设备进行共享写访问
            int lpSecurityAttributes, //SECURITY_ATTRIBUTES 结构， 通常置为 NULL
            int dwCreationDisposition,//创建标志。对于打印机必须为 OPEN_EXISTING
            int dwFlagsAndAttributes,//文件属性。可以将其设置为 FILE_ATTRIBUTE_NORMAL（表示没有其他属
            //性）或FILE_ATTRIBUTE_OVERLAPPED（表示使用重叠 I/O）
            int hTemplateFile //模板文件的句柄， 对于打印机通常将其设置为 NULL
            );
        [DllImport("kernel32.dll", EntryPoint = "WriteFile")]
        static extern bool WriteFile(int hFile, //文件句柄
            byte[] lpBuffer, //写入数据的缓冲区
            int nNumberOfBytesToWtiter, //要求写入的字节数
            out int nNumberOfBytesWriten, //实际写入的字节数
            out OVERLAPPED lpOverlapped //OVERLAPPED 结构， 当hFile 为FILE_FLAG_OVERLAPPED 时使用该结构
            );
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        static extern bool CloseHandle(int hObject); // handle to object to close 
        private struct OVERLAPPED
        {
            int Internal;
            int InternalHeigh;
            int Offset;
            int OffsetHigh;
            int HEvent;
        }
        #endregion

        #region Properties
        /// <summary>
        /// 打印机基础信息
        /// </summary>
        private PrinterInfo _printerInfo;
        public PrinterInfo PrinterInfo
        {
            get { return _printerInfo; }
            set { _printerInfo = value; }
        }

        /// <summary>
        /// 打印句柄
        /// </summary>
        private int iHandle = -1;

        /// <summary>
        /// 判断打印机是否已打开
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // Close resets the handle to -1, so IsOpen reports false after Close.
                return !(iHandle == -1);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns></returns>
        public bool SendData(string str)
        {
            if (iHandle == -1)
            {
                throw new Exception("打印机端口未打开");
            }
            else
            {
                int iRespon;
                OVERLAPPED ovlap;
                // Encoding.Default is the system ANSI code page, so Chinese text is sent in the
                // printer's local code page.
                byte[] sendByte = System.Text.Encoding.Default.GetBytes(str);
                return WriteFile(iHandle, sendByte, sendByte.Length, out iRespon, out ovlap);
            }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="sendByte">字节</param>
        /// <returns></returns>
        public bool SendData(byte[] sendByte)
        {
            if (iHandle == -1)
            {
                throw new Exception("打印机端口未打开");
            }
            else
            {
                int iRespon;
                OVERLAPPED ovlap;
                return WriteFile(iHandle, sendByte, sendByte.Length, out iRespon, out ovlap);
            }
        }

        /// <summary>
        /// 发送图片信息给打印机
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public bool SendData(Bitmap bmp)
        {

            if (iHandle == -1)
            {
                throw new Exception("打印机端口未打开");
            }
            else
            {

                //行距设为零
                byte[] result = new byte[] { 0x1B, 0x33, 0x00 };
                SendData(result);
                result = new byte[] { 0x00, 0x00, 0x00 };
                //图像的宽高
                byte[] printC = new byte[]{    0x1B, 0x2A, 33, Convert.ToByte (bmp.Width % 256),
                Convert.ToByte (bmp.Width / 256)
                };

                // Height/24 + 1 bands are sent. When the height is an exact multiple of 24, the
                // last band is blank.
                for (int i = 0; i < (bmp.Height / 24 + 1); i++)
                {
                    SendData(printC);//选择模式

                    for (int j = 0; j < bmp.Width; j++)
                    {
                        for (int k = 0; k < 24; k++)
                        {//选择模式 33是24  32是8
                            if (((i * 24) + k) < bmp.Height)//这里是按字节发送,不够的动用排列(上面选择1:8点密度)
                            {
                                Color pixelColor = bmp.GetPixel(j, ((i * 24) + k));

                                // Only pixels with red equal to 0 are printed, so the bitmap is
                                // expected to be pure black and white.
                                if (pixelColor.R == 0)//又是这句话,这个位图其实是由000和111两种颜色组成
                                {
                                    // Each column has 3 bytes of 8 dots each, with the top dot in
                                    // the highest bit. For example, k=10 sets bit 0x20 of
                                    // result[1].
                                    result[k / 8] += Convert.ToByte(128 >> (k % 8));
                                }
                            }
                        }
                        SendData(result);

                        // The buffer must be cleared for each column, because the += above adds
                        // onto what is already there.
                        result[0] = 0x00; result[1] = 0x00;
                        result[2] = 0x00;//清零 需要重头来;
                    }
                    byte[] newLine = new byte[] { 0x0a }; //换行

                    SendData(newLine);
                }
                // The line spacing is restored to the default after the image.
                SendData(new byte[] { 0x1B, 0x32 });
                SendData("\n\n");

                return true;
            }
        }


        /// <summary>
        /// 打开打印机
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            // 0x40000000 is GENERIC_WRITE and 3 is OPEN_EXISTING. The handle is exclusive, so the
            // port cannot be shared.
            iHandle = CreateFile(PrinterInfo.PrintPort, 0x40000000, 0, 0, 3, 0, 0);

            if (iHandle != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 关闭打印机
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            // The handle is set back to -1, so sending after Close fails the open
            // check.
            bool closed = CloseHandle(iHandle);
            iHandle = -1;
            return closed;
        }
        #endregion
    }
}
