/*
 * Holds the old and new card ids for a card change, with branch, operator, Poundage, duty time,
 * terminal, login key and a list of VipCardPayEntity payment rows.
 */
using System.Collections.Generic;

namespace CybeLix
{
	public class ChangeVipCardRequest
	{
		public string NewVipId { get; set; }
		public string OldVipId { get; set; }
		public string DispenseBranch { get; set; }
		public string OperId { get; set; }
		public string Poundage { get; set; }
		public string DutyTime { get; set; }
		public string PosId { get; set; }

		public string VipTypeFlag { get; set; }
		public string userId { get; set; }
		public string loginKey { get; set; }

        public List<VipCardPayEntity> VipCardPayEntityList { get; set; }

	}
}
