/*
 * Ensures the base database has the POSTemplatePic table and a ts_t_transtype_info row for 小票模板图片
 * with funname POSTemplatePicEntity. The two checks are separate, so a database that already has
 * the table still gets the registration row if it lacks one.
 */
using System.Linq;
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2018040301 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            if (int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='POSTemplatePic'").ToString()) == 0)
            {
                // Id is INTEGER primary key autoincrement, so it is the rowid and SQLite assigns
                // increasing values.
                string sql = @"
            CREATE TABLE if not exists [POSTemplatePic](
                  [Id] INTEGER primary key autoincrement
                  ,[TemplateId] numeric(16, 0) NOT NULL
                  ,[OperId] char(8)  NULL
                  ,[Position] varchar(16) NULL
                  ,[FileData] BLOB NULL
                  ,[PicWidth] varchar(5) NULL
                  ,[PicHeight] varchar(5) NULL); ";
                SQLiteHelper.ExecuteNonQuery_Base(sql);
            }
            int Num = int.Parse(SQLiteHelper.ExecuteScalar_Base(@"select count(1) from ts_t_transtype_info where name='小票模板图片' and funname='POSTemplatePicEntity'").ToString());			
            if (!string.IsNullOrEmpty(Num.ToString()) && Num == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('小票模板图片','POSTemplatePicEntity',0,0,'','','-1')");
            }
        }
    }
}
