namespace BravoVo.App_Code
{
    /// <summary>线上订单类型：提示音文件按订单类型命名（如 "DA.wav"）。</summary>
    public static class WebMallType
    {
        public static string GetName(string sheetType)
        {
            return (sheetType ?? string.Empty).Trim();
        }
    }
}
