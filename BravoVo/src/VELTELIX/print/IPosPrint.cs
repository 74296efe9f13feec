using System.Collections.Generic;
using CybeLix;

namespace VELTELIX.print
{
    /// <summary>
    /// 小票内容的生成（写打印 XML）
    /// </summary>
    public interface IPosPrint
    {
        void WriteCommonSheet(string title, string sheetId, string key, string value, List<SheetDetail> sheetDetailList);
    }

    /// <summary>
    /// 把生成的打印 XML 送到打印机
    /// </summary>
    public interface IPrintAction
    {
        void ExecPrint(bool IsPrint = true, bool isasynch = false);
    }

    public partial class PosPrint : IPosPrint, IPrintAction
    {
    }
}
