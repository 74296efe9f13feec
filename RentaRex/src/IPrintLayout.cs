namespace RentaRex
{
    /// <summary>
    /// 打印机布局类
    /// </summary>
    interface IPrintLayout
    {
        /// <summary>
        /// 是否需要调用对齐函数支持
        /// </summary>
        /// <returns></returns>
        bool IsUsingAlign();
        /// <summary>
        /// 打印布局设置
        /// </summary>
        /// <param name="printStr"></param>
        /// <param name="canPrintWidth"></param>
        /// <param name="canPrintCharNum"></param>
        /// <param name="align"></param>
        /// <param name="fontSize"></param>
        /// <returns></returns>
        string SetPrintLayout(string printStr, int canPrintWidth, int canPrintCharNum, string align = "left", int fontSize = 10);

        /// <summary>
        /// 获取改字体大小所能打印的字节数
        /// </summary>
        /// <param name="font"></param>
        /// <returns></returns>
        int GetWordCountByFontSize(int font);
    }
}
