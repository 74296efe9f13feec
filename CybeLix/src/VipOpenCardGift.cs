/*
 * Reports a card's opening gifts: string flags for money, integral and tickets, the present
 * amounts, and the card's balance, integral and end date. It also holds a list of OpenCardGift
 * tickets.
 */
using System.Collections.Generic;

namespace CybeLix
{
    public class VipOpenCardGift
    {
        public string VipId { get; set; }
        /// <summary>
        /// These flags are strings here but bools in VipClsShowGift.
        /// </summary>
        public string OpenCardGiftFlag { get; set; }
        public string OpenCardMoneyFlag { get; set; }
        public string OpenCardIntegralFlag { get; set; }
        public string OpenCardTicketFlag { get; set; }
        public double OpenCardPresentMoney { get; set; }
        public double OpenCardPresentIntegral { get; set; }
        public double Balance { get; set; }
        public double Integral { get; set; }
        public string EndDate { get; set; }
        public List<OpenCardGift> OpenCardGiftList { get; set; }
    }
}
