/*
 * Registers CommonDiscountCodeEntity in ts_t_transtype_info and creates the CommonDiscountCode and
 * CommonDiscountCodeEntry tables. Each statement checks for its own row or table, so the upgrade
 * can run again without errors or duplicate rows before the base upgrade runs.
 */
using MiraRen;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021060101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            {
                // The select with not exists inserts the row only when no row has this funname,
                // and it starts the entry with zero status and count and a maxFlowId of -1.
                SQLiteHelper.ExecuteNonQuery_Base($@"INSERT INTO ts_t_transtype_info(name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId) 
				            select '标品折扣码', 'CommonDiscountCodeEntity', 0, 0, NULL, NULL, -1
                            where not exists(select * from ts_t_transtype_info where funname='CommonDiscountCodeEntity');");
                string strCommonDiscountCode= @" CREATE TABLE if not exists CommonDiscountCode(
    Id			    varchar(20)		primary key not null,	
	ApproveFlag     char(1)			not null,
	BranchFlag      char(1) not null, -- 0所有机构 1指定机构
	BranchId        varchar(5000),
	DiscountType    char(1) not null, --0 按类别 1 按商品
	DiscountCode    varchar(50), -- 折扣码
	DBeginDate      varchar(50) not null,
	DEndDate        varchar(50) not null,
	DiscountValue   numeric(10,2),   --折扣的值
    ReuseFlag   varchar(1),
    DiscountFlag char(1)
    )";
                string strCommonDiscountCodeEntity = @" CREATE TABLE if not exists CommonDiscountCodeEntry(
		SheetId		char(16)		not null,
		ItemId		varchar(50),--关联的商品ID
		ItemClsId   varchar(50)    -- 类别ID
        )";
                // Because of if not exists, both creates do nothing on a database that already has
                // these tables, even when the existing layout differs.
                SQLiteHelper.ExecuteNonQuery_Base(strCommonDiscountCode);
                SQLiteHelper.ExecuteNonQuery_Base(strCommonDiscountCodeEntity);
            }
            base.UpgradePos(version);
        }
    }
}
