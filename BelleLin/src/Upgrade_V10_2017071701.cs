/*
 * Makes sure the base database has a ServiceItems table and a ServiceItems row in
 * ts_t_transtype_info. The SQL guards the table create with IF NOT EXISTS, while the code guards
 * the registry row with a count check, so the method can run again without errors or duplicate
 * rows.
 */
using MiraRen;
using System.Linq;

namespace BelleLin
{
    public class Upgrade_V10_2017071701 : UpgradeHelperBase
    {

        public override void UpgradePos(string version)
        {
            // Id is the primary key, so two categories cannot share an Id. ParentId defaults to an
            // empty string, and RefundsFlag and IsSystem default to '0'.
            SQLiteHelper.ExecuteNonQuery_Base(@" CREATE TABLE if not exists ServiceItems
                                                    (
                                                        Id                  varchar(15)       not null,--类别ID
	                                                    Name                  varchar(40)               not null,--名称
	                                                    ParentId                 varchar(15)     default('')         null,--父节点
	                                                    ServicePrice            numeric(12, 4)    default(0)         not null,--额度单价
	                                                    RefundsFlag                  CHAR(1)    default('0')         not null,--允许退款
	                                                    IsSystem				CHAR(1) DEFAULT('0') NULL, --是否系统默认类型
                                                         constraint PK_ServiceItems primary key (Id)
                                                    )");


            // The count filters on funname only, so any existing ServiceItems row, whatever its
            // name, stops the insert.
            int count = int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) from ts_t_transtype_info where funname = 'ServiceItems'").ToString());
            if (!(count > 0)) {
                // datetime('now') writes the current UTC time as text into lastdate. INSERT OR
                // IGNORE also drops the row quietly if it would break a unique constraint.
                SQLiteHelper.ExecuteNonQuery_Base(@" INSERT OR IGNORE INTO  ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxflowid)     
     values('便民类别','ServiceItems','0','0',datetime('now'),0,'-1')");
            }
        }
    }
}
