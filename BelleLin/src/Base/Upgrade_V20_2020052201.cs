/*
 * Creates the ItemBarcodeUnit_ItemId_index index on ItemBarcodeUnit.Itemid if no index of that
 * name exists, then runs the base upgrade step.
 */
using MiraRen;

namespace BelleLin.Base
{
    /// <summary>
    /// 增加商品条码ItemId索引
    /// </summary>
    public class Upgrade_V20_2020052201 : UpgradeHelperBase
    {
        /// <summary>
        /// 升级POS商品条码索引
        /// </summary>
        /// <param name="version">版本：如果为空，则不需要做升级检测</param>
        public override void UpgradePos(string version)
        {
            // The check is by index name in sqlite_master, whichever table the index belongs to.
            var count = int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where name='ItemBarcodeUnit_ItemId_index' and type ='index'").ToString());
            if (count <= 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("CREATE INDEX ItemBarcodeUnit_ItemId_index ON ItemBarcodeUnit (Itemid); ");
            }

            base.UpgradePos(version);
        }
    }
}
