namespace talmenex.Helper
{
    /// <summary>
    /// HTTP 请求: returns the answer, or "" with the error text in err
    /// </summary>
    public static class Km_HttpHelper
    {
        public static string HttpByC(string method, string url, string contentType, int timeout, string data, ref string err)
        {
            string result;
            if (CommonHelper.HttpByC(method, url, contentType, timeout, data, out result))
            {
                return result;
            }
            err = result;
            return "";
        }
    }
}
