/*
 * Wraps a VipMEntity with operator, VipTypeFlag, terminal id and login key.
 */
namespace CybeLix
{
	public class OpenVipCardRequest
	{
		public VipMEntity Vip { get; set; }
		public string OperId { get; set; }
		public string VipTypeFlag { get; set; }
		public string PosId { get; set; }
		public string loginKey { get; set; }
	}
}
