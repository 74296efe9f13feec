/*
 * Receives the JSON reply from the payment endpoint through Newtonsoft deserialization; every
 * field, including amount and time, stays a string.
 */
namespace talmenex.Km_UnionPayAll
{
    public class BPC_RESULT
    {
        public string respCode { get; set; }

        public string respMsg { get; set; }

        public string tradeNo { get; set; }

        public string txnAmt { get; set; }

        public string txnTime { get; set; }

        public string oldRespCode { get; set; }

        public string oldRespMsg { get; set; }


    }
}
