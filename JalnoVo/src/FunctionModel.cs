/*
 * Plain settings holders with no logic: TempKitchenSetting ties an item's id, name and barcode to
 * a printer string, BulkItemEntry pairs a bulk item id with an item id, and TareSetting describes
 * one packaging box by its weight and a chosen flag.
 */
using System.Xml.Serialization;
using VelleVel;
/// <summary>
/// 功能模型（独立于业务）
/// </summary>
namespace JalnoVo
{
    /// <summary>
    /// 临时打印机设置
    /// </summary>
    public class TempKitchenSetting
    {
        /// <summary>
        /// Virtual, so a derived class can override each of these properties.
        /// </summary>
        public virtual string CookPrinter
        {
            get;
            set;
        }
        public virtual string ItemId
        {
            get;
            set;
        }
        public virtual string ItemName
        {
            get;
            set;
        }
        public virtual string ItemBarcode
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Two string ids side by side; nothing here checks that either is set.
    /// </summary>
    public class BulkItemEntry
    {
        public string BulkItemId { get; set; }
        public string ItemId { get; set; }
    }
    /// <summary>
    /// 打包盒设置
    /// </summary>
    public class TareSetting 
    {
        //ID
        public double Id { get; set; }
        //包装盒名称
        public string Name { get; set; }
        //重量
        public double TareWeight { get; set; }
        //是否使用
        public bool IsSelect { get; set; }
    }
}
