/*
 * Holds one member photo as bytes, with a card id, a double FlowId, a memo and Func.
 */
using System;

namespace CybeLix
{
	public class VipPhotoEntity
	{
		public double FlowId { get; set; }
		public string VipId { get; set; }
		public byte[] VipPhoto { get; set; }
		public string Memo { get; set; }
		public string Func { get; set; }
	}
}
