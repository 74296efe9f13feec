/*
 * Creates the VipSettlePay table in the sale database, through the _Sale helpers, when
 * sqlite_master lists nothing under that name.
 */
using MiraRen;

namespace BelleLin
{
  public  class Upgrade_V10_2017073001:UpgradeHelperSale
    {
      public override void UpgradePos(string version)
      {
          //右下角结算窗口，客户端，服务端Sqlite数据库添加一张数据表：VipSettlePay(积分付款信息表)
          string strSql = "Select count(1) From sqlite_master where tbl_name='VipSettlePay'";
          var blnResult = int.Parse(SQLiteHelper.ExecuteScalar_Sale(strSql).ToString()) == 0;
          if (blnResult)
          {
              // FlowId integer PRIMARY KEY is the rowid alias. SQLite stores the numeric(p,s)
              // columns without enforcing those sizes.
              strSql = @"
                    Create  TABLE MAIN.[VipSettlePay](
                    [FlowId] integer PRIMARY KEY NOT NULL
                    ,[UniquenessStr] VARCHAR(40) NOT NULL
                    ,[Sequence] smallint
                    ,[SellWay] char(1)
                    ,[PayWay] char(2)
                    ,[CardId] varchar(20)
                    ,[CoinId] char(3)
                    ,[ExchangeRate] numeric(6,4)
                    ,[PayAmt] numeric(14,2)
                    ,[CardBalance] numeric(12,4) 
                    ); ";
              SQLiteHelper.ExecuteNonQuery_Sale(strSql);
          }
      }
    }
}
