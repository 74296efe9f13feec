/*
 * Creates two sales-database tables: ConvenienceServices for service sheets and
 * ConvenienceServicesEntry for their payment lines. Nothing links them in the schema. An entry's
 * SheetId is char(16) like ConvenienceServices.Id, but no foreign key is declared, so SQLite does
 * not check that the sheet exists. With IF NOT EXISTS, a table that is already there keeps its old
 * definition even where it differs from the one written here. In ConvenienceServices the Id
 * primary key (constraint PK_ServiceItems) rejects a second sheet with the same Id. Id and Type
 * must be supplied because they have no DEFAULT.
 */
using System;
using MiraRen;

namespace BelleLin
{
    /// <summary>
    /// 便利店服务升级 2017-07-17
    /// </summary>
    public class Upgrade_V10_2017071702 : UpgradeHelperSale
    {
        /// <summary>
        /// BelleLin.Upgrade_V10_2017071702.UpgradePos(String version)
        /// 销售库升级
        /// </summary>
        /// <param name="version">程序版本号</param>
        public override void UpgradePos(string version)
        {
            // IF NOT EXISTS makes the step safe to repeat. The OperDate default is evaluated
            // when a row is inserted without OperDate and stamps the current local time.
            SQLiteHelper.ExecuteNonQuery_Sale(@" CREATE TABLE if not exists ConvenienceServices
                                                    (
                                                        Id                  char(16)       not null,--单据编码
	                                                Type                char(2)        not null,--单据标识RD
	                                                BranchId            char(20)	   default('')       not  null,--机构编码
	                                                ServiceId           varchar(15)    default('')         not null,--服务项目编码
	                                                ActualPrice         numeric(12, 4) default(0)         not null,--单价
	                                                ActualQty           numeric(12, 3)   default(0)         null,--数量
	                                                Amount              numeric(14, 2)   default(0)         not null,--金额
	                                                OperId              char(8)	  default('')         not null,--操作人
	                                                OperDate            datetime     default(datetime('now','localtime'))         null,--操作日期
	                                                OperBranchId        char(20)    default('')         not null,--操作人机构
	                                                SellWay             Char(1)    default('A')         not null,--操作状态A:收款 B：退款
	                                                Memo                varchar(100)     default('')         null,--备注
	                                                TransFlag           Char(1)    default('0')         not null,--0未传输，1已传输
                                                    constraint PK_ServiceItems primary key (Id)
                                                    )");

            // FlowId INTEGER PRIMARY KEY AUTOINCREMENT is the rowid, and a number freed by a
            // deleted row is not handed out again. SheetId is the only column that must be given;
            // the rest take their DEFAULTs when omitted. For example, an insert with only SheetId
            // 'X' gets Sequence 1, ExchangeRate 1, PayAmt 0 and TransFlag '0'. An explicit NULL
            // still fails the NOT NULL columns, because a DEFAULT applies only to omitted columns.
            SQLiteHelper.ExecuteNonQuery_Sale(@" CREATE TABLE if not exists ConvenienceServicesEntry
                                                    (
                                                      FlowId INTEGER primary key autoincrement,  
	                                                SheetId             char (16)     not null,--单据关联编号
	                                                Sequence            INT     default(1)         null,--序号
	                                                PayWay              varchar(2)    default('')         not null,--付款方式
	                                                CardId              varchar(20)    default('')         not null,--付款卡号
	                                                CoinId              char(3)     default('')         null,--币种
	                                                ExchangeRate        numeric(6, 4)    default(1)         not null,--汇率
	                                                PayAmt              numeric(14, 2)    default(0)         not null,--付款金额
	                                                Memo                varchar(100)    default('')         null,--备注
	                                                TransFlag           Char(1)    default('0')         not null--0未传输，1已传输
                                                    )");
        }
    }
}
