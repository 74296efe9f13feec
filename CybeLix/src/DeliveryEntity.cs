/*
 * Models a delivery sheet as a DeliveryEntity header that holds its DeliveryEntryEntity lines in
 * Details.
 */
using System;
using System.Collections.Generic;

namespace CybeLix
{
	/// <summary>
	/// One line of a delivery sheet; its SheetId and SAPDocEntry share names with fields on the
	/// header.
	/// </summary>
	public class DeliveryEntryEntity
	{
		public string SAPDocEntry { get; set; }
		public string ItemId { get; set; }
		/// <summary>
		/// Quantity, price, factor and subtotal are doubles, so each is 0 when unset.
		/// </summary>
		public double ActualQty { get; set; }
		public double ActualPrice { get; set; }
		public string Memo { get; set; }
		public double Factor { get; set; }
		public string SheetId { get; set; }
		public string Barcode { get; set; }
		public string ItemName { get; set; }
		public double SubAmt { get; set; }
	}

	public class DeliveryEntity
	{
		public string SheetId { get; set; }
		public string OperId { get; set; }
		public string OperName { get; set; }
		public string BranchName { get; set; }
		public string PickFlag { get; set; }
		public string ApproveFlag { get; set; }
		public string SAPDocEntry { get; set; }
		public string DCBranchId { get; set; }
		public string BranchId { get; set; }
		public string VoucherId { get; set; }
		public double Amount { get; set; }
		/// <summary>
		/// OperDate is a DateTime, unlike the string dates on other sheets, so it is
		/// DateTime.MinValue when unset.
		/// </summary>
		public DateTime OperDate { get; set; }
		public string Type { get; set; }
		public string Memo { get; set; }
		public string ExpressOrder { get; set; }
		public string ShipType { get; set; }
		/// <summary>
		/// Details is null until assigned, so a caller must create the list before adding lines.
		/// </summary>
		public List<DeliveryEntryEntity> Details { get; set; }
	}
}
