using System.Drawing;

namespace RentaRex
{
    /// <summary>
    /// 指令打印机------接口
    /// </summary>
    public interface IKmCommandPrinter
    {
        #region Method
        /// <summary>
        /// 打开打印机
        /// </summary>
        /// <param name="portName"></param>
        /// <returns></returns>
        bool Open(string portName);

        /// <summary>
        /// 关闭打印机
        /// </summary>
        /// <returns></returns>
        bool ClosePrinter();

        /// <summary>
        /// 打印走纸切纸
        /// </summary>
        /// <returns></returns>
        bool CutPaper();


        /// <summary>
        /// 打印机字符串宽度
        /// </summary>
        /// <param name="font"></param>
        /// <returns></returns>
        int GetWordCountByFontSize(int font);

        //换行
        void AppendLines(int lineCount = 1);

        /// <summary>
        /// 打印图片
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        bool PrintPic(Bitmap bmp);

        /// <summary>
        /// 打印字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        bool PrintStr(string str);

        /// <summary>
        /// 打印字节
        /// </summary>
        /// <param name="printBytes"></param>
        /// <returns></returns>
        bool PrintBytes(byte[] printBytes);

        /// <summary>
        /// 重置打印格式
        /// </summary>
        /// <returns></returns>
        bool Reset();

        /// <summary>
        /// 设置两倍高
        /// </summary>
        /// <returns></returns>
        bool SetDoubleHight();

        /// <summary>
        /// 设置倍高倍宽
        /// </summary>
        /// <returns></returns>
        bool SetDoubleHighWidth();

        /// <summary>
        /// 设置两倍宽
        /// </summary>
        /// <returns></returns>
        bool SetDoubleWidth();

        /// <summary>
        /// 设置字体大小
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        bool SetFontSize(int n);

        /// <summary>
        /// 设置字体大小
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        bool SetFontBig(int n);

        /// <summary>
        /// 设置字体大小--默认大小
        /// </summary>
        /// <returns></returns>
        bool SetFontDefaultSize();

        /// <summary>
        /// 设置行距倍数
        /// </summary>
        /// <returns></returns>
        bool SetLineSpace(int times);

        /// <summary>
        /// 设置行距--默认行距
        /// </summary>
        /// <returns></returns>
        bool SetLineSpaceDefault();
        #endregion

        #region Properties
        /// <summary>
        /// 打印机类型类型
        /// </summary>
        string CmdPrinterType { get; }

        /// <summary>
        /// 打印机名称
        /// </summary>
        string CmdPrinterName { get; }
        #endregion
    }
}
