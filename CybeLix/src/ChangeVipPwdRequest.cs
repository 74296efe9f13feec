/*
 * Carries a card id, old and new passwords, a login key and a shopping-card flag.
 */
namespace CybeLix
{
	public class ChangeVipPwdRequest
	{
		public string VipId { get; set; }
		public string OldPW { get; set; }
		public string NewPW { get; set; }
        public string loginKey { get; set; }
        public bool IsShoppingCard { get; set; }
	}
}
