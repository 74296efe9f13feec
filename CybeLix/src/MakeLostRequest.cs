/*
 * Carries a card id, an operator, a branch and a login key, the same fields as DeLostRequest.
 */
namespace CybeLix
{
	public class MakeLostRequest
	{
		public string VipId { get; set; }
		public string OperId { get; set; }
		public string BranchId { get; set; }

		public string loginKey { get; set; }
	}
}
