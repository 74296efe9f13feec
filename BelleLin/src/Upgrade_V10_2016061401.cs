using System;
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin
{
    internal class Upgrade_V10_2016061401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //按市斤计价的
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("select count(*) from syssetting where Id='RetailRightShowJin' ")) == 0)
            {
                // Value '0' makes kilograms the default; the description maps 0 to kilograms and 1
                // to jin.
                SQLiteHelper.ExecuteNonQuery_Base(@"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('RetailRightShowJin', '商品列表显示市斤', '0', '', '0:显示公斤 1:显示市斤')");
            }


            DataSet ds1 = ExecuteDataSet_Base("pragma table_info('Item');");
            if (ds1.Tables[0].Rows.Count > 0)
            {
                var t1 = ds1.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "IsNewItem".ToLower());
                if (t1 <= 0)
                {
                    ExecuteNonQuery_Base(@" alter table Item add IsNewItem char(1) ;");
                }
            }


            //不销售类别
            if (Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("select count(*) from syssetting where Id='System_Retail_rejectCls' ")) == 0)
            {
                // Value starts empty; the description gives the format as comma-separated category
                // codes such as 0101,0102.
                SQLiteHelper.ExecuteNonQuery_Base(@"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('System_Retail_rejectCls', '不销售的类别', '', '', '格式为 0101,0102,0103')");
            }
        }
    }
}
