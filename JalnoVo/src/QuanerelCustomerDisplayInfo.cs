namespace JalnoVo
{
	/// <summary>客显机型表 数据实体</summary>
	public class QuanerelCustomerDisplayInfo
	{
		/// <summary>主键</summary>
		public int Id { get; set; }
		/// <summary>客显编号</summary>
		public string CusDisNo { get; set; }
		/// <summary>客显名称</summary>
		public string CusDisName { get; set; }
		/// <summary>链接类型</summary>
		public string CusDisConType { get; set; }
		/// <summary>dll名称</summary>
		public string CusDisDllName { get; set; }
		/// <summary>串口名称</summary>
		public string CusDisPortName { get; set; }
		/// <summary>波特率</summary>
		public int? CusDisBaudRate { get; set; }
		/// <summary>停止位</summary>
		public string CusDisStopBits { get; set; }
		/// <summary>数据位</summary>
		public int? CusDisDataBits { get; set; }
		/// <summary>描述</summary>
		public string CusDisDetails { get; set; }
		/// <summary>激活</summary>
		public string IsActive { get; set; }
	}
}
