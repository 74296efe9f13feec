namespace BravoVo.App_Code
{
    /// <summary>
    /// Win32 窗口扩展样式常量（CreateParams.ExStyle 用）。
    /// </summary>
    public static class API
    {
        public enum ExtendedWindowStyles
        {
            WS_EX_LAYERED = 0x00080000,
            WS_EX_COMPOSITED = 0x02000000
        }
    }
}
