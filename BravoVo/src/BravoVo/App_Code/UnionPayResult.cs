/*
 * Outcome of a UnionPay call: status code, message and receipt print file name.
 */
namespace BravoVo.App_Code
{
    public class UnionPayResult
    {
        public int Status { get; set; }
        public string Msg { get; set; }

        public string Code { get; set; }

        public string PrintFilename { get; set; }
    }
}
