/*
 * One gift ticket id with a memo; VipOpenCardGift holds a list of these.
 */
namespace CybeLix
{
    public class OpenCardGift
    {
        public string GiftTicketId { get; set; }
        public string Memo { get; set; }
    }
}
