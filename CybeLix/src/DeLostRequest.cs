/*
 * Carries a card id, an operator, a branch and a login key in one request.
 */
namespace CybeLix
{
	public class DeLostRequest
	{
		public string VipId { get; set; }
		public string OperId { get; set; }
		public string BranchId { get; set; }

		public string loginKey { get; set; }
	}
}
