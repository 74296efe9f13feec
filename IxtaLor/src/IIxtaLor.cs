/*
 * Contract each customer display driver implements, letting callers open, drive and close any
 * model and read its settings.
 */
namespace IxtaLor
{
    /// <summary>
    /// 电子屏适配接口
    /// </summary>
    public interface IIxtaLor
    {
        bool Open(string portName);
        bool Init();
        bool DisplayData(string data, string displayCommand);
        bool OpenCurrencyBox();
        bool Close();
        CustomerDisplayInfo CustomerDisplayInfo { get; }
    }
}
