/*
 * Registers the FreshDiscountCodeEntity transfer type and creates the FreshDiscountCode header and
 * FreshDiscountCodeEntry line tables. Every statement carries its own guard in SQL, so running the
 * step again changes nothing.
 */
using MiraRen;
using System.Linq;

namespace BelleLin.Base
{
    class Upgrade_V11_2019111401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            #region 传输类型
            // INSERT ... SELECT with WHERE NOT EXISTS adds the row only when no row has this
            // funname, starting it at status 0, count 0 and maxFlowId -1.
            SQLiteHelper.ExecuteNonQuery_Base(@"INSERT INTO ts_t_transtype_info(name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId) 
				            select '生鲜折扣码', 'FreshDiscountCodeEntity', 0, 0, NULL, NULL, -1
                            where not exists(select * from ts_t_transtype_info where funname='FreshDiscountCodeEntity');");
            #endregion

            #region 表
            // IF NOT EXISTS leaves an existing table untouched, so this statement never adds
            // columns to an older FreshDiscountCode table.
            var head = @" CREATE TABLE if not exists FreshDiscountCode(
    Id			    varchar(20)		primary key not null,	
	ApproveFlag     char(1)			not null,
	BranchFlag      char(1) not null, -- 0所有机构 1指定机构
	BranchId        varchar(5000),
	DiscountType    char(1) not null, --0 按类别 1 按商品
	DiscountCode    varchar(50), -- 折扣码
	DBeginDate      varchar(50) not null,
	DEndDate        varchar(50) not null,
	DiscountValue   numeric(10,2) --折扣的值
    )";

            // Entry rows point to a header through SheetId and hold ItemId and ItemClsId, both
            // nullable; with no key, duplicate rows are accepted.
            var entry = @" CREATE TABLE if not exists FreshDiscountCodeEntry(
		SheetId		char(16)		not null,
		ItemId		varchar(50),--关联的商品ID
		ItemClsId   varchar(50)    -- 类别ID
        )";


            // The header is created before the entry table, though neither references the other in
            // SQL.
            SQLiteHelper.ExecuteNonQuery_Base(head);
            SQLiteHelper.ExecuteNonQuery_Base(entry);
            #endregion
        }
    }
}
