/*
 * Stores a logo picture as a raw byte array with FlowId and Memo.
 */
using System;

namespace CybeLix
{
	public class LogoPicEntity
	{
		public string FlowId { get; set; }
		public Byte[] LogoPicture { get; set; }
		public string Memo { get; set; }
	}
}
