/*
 * Returns a boolean Result with a Msg string to go with it.
 */
namespace CybeLix
{
    public class IsPosVoucherHasQuoteResponse
    {
        public bool Result { get; set; }
        public string Msg { get; set; }
    }
}
