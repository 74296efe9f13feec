/*
 * Wraps a VipMEntity with operator, VipTypeFlag, terminal and login key, the same fields as
 * OpenVipCardRequest.
 */
namespace CybeLix
{
	public class OpenNoneMatterCardRequest
	{
		public VipMEntity Vip { get; set; }
		public string OperId { get; set; }
		public string VipTypeFlag { get; set; }
		public string PosId { get; set; }
		public string loginKey { get; set; }
	}
}
