/*
 * Response data classes for a payment service. HnsPayReslutInfo, HnsSearchReslutInfo and
 * HnsReturnReslutInfo carry the same envelope fields and differ only in name, and each holds its
 * transaction details as a list of payload entries.
 */
using System.Collections.Generic;

namespace talmenex.Km_UnionPayAll
{
    #region 支付返回数据

    public class HnsPayReslutInfo
    {
        public string code { get; set; }

        public string message { get; set; }

        public string sequenceId { get; set; }

        public string jnlId { get; set; }

        public string timestamp { get; set; }

        public string algorithm { get; set; }

        public string charset { get; set; }

        public string messagedigest { get; set; }

        public string serverIp { get; set; }

        public List<payload> payload { get; set; }

        /// <summary>
        /// Kept as plain text beside algorithm, charset and messagedigest; these classes do no
        /// checking of it.
        /// </summary>
        public string signature { get; set; }
    }

    public class HnsSearchReslutInfo
    {
        public string code { get; set; }

        public string message { get; set; }

        public string sequenceId { get; set; }

        public string jnlId { get; set; }

        public string timestamp { get; set; }

        public string algorithm { get; set; }

        public string charset { get; set; }

        public string messagedigest { get; set; }

        public string serverIp { get; set; }

        public List<payload> payload { get; set; }

        public string signature { get; set; }
    }

    public class HnsReturnReslutInfo
    {
        public string code { get; set; }

        public string message { get; set; }

        public string sequenceId { get; set; }

        public string jnlId { get; set; }

        public string timestamp { get; set; }

        public string algorithm { get; set; }

        public string charset { get; set; }

        public string messagedigest { get; set; }

        public string serverIp { get; set; }

        public List<payload> payload { get; set; }

        public string signature { get; set; }
    }

    /// <summary>
    /// One transaction record. Every field, status and time included, is kept as a string, so
    /// callers compare or parse the text themselves.
    /// </summary>
    public class payload
    {
        public string TransSeqNbr { get; set; }

        public string TransStatus { get; set; }

        public string TransTime { get; set; }

        public string PayTypCd { get; set; }

        public string InnerFundTransNbr { get; set; }

        public string Addr { get; set; }
    }

    #endregion
}
