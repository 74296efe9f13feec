/*
 * Pairs a VipPhotoEntity with a separate byte array named Str.
 */
using System;

namespace CybeLix
{
	public class UpdateVipPhotoInfoRequest
	{
		public VipPhotoEntity VipPhoto { get; set; }
		public Byte[] Str { get; set; }
	}
}
