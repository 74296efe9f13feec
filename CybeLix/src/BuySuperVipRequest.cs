/*
 * Bundles a VipMEntity with operator, duty time, terminal, a first-buy flag and an evtatixList of
 * ZFBRetailEntryEntity rows.
 */
using System;
using System.Collections.Generic;

namespace CybeLix
{
	public class BuySuperVipRequest
	{
		public VipMEntity Vip { get; set; }
		public string OperId { get; set; }
		public string DutyTime { get; set; }
		public string PosId { get; set; }
		public Boolean IsFirstBuyFlag { get; set; }
		public List<ZFBRetailEntryEntity> evtatixList { get; set; }

	}
}
