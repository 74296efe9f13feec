/*
 * Prepares storage in the base database for receipt header and footer images. It creates the
 * POSTemplatePic table if it is missing, registers a POSTemplatePicEntity row in
 * ts_t_transtype_info, and then calls the base upgrade.
 */
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2017072701 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string strSql = "";
            //添加POSTemplatePic表
            strSql = "Select count(1) From sqlite_master where tbl_name='POSTemplatePic'";
            var blnResult = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString()) == 0;
            if (blnResult)
            {
                // Id INTEGER primary key makes Id an alias of the rowid, so inserts that omit Id
                // receive the next number automatically.
                strSql = @"
                    create table if not exists [POSTemplatePic]
                    (
	                    [Id] INTEGER primary key,
	                    [TemplateId] [numeric](16, 0) not null,
	                    [OperId] [varchar](20) NULL DEFAULT ( '' ),
	                    [Position] [varchar](20),
	                    [FileData] image not null
                    )";
                SQLiteHelper.ExecuteNonQuery_Base(strSql);
            }

            //配置表中添加小票票头，票尾图片打印 
            string strSql1 = "select count(1) from ts_t_transtype_info where name='小票票头与票尾图片打印' and funname='POSTemplatePicEntity'";
            int iRetun1 = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql1).ToString());
            // The check matches on both name and funname, so a row with the same funname but
            // another name does not stop the insert.
            if (!string.IsNullOrEmpty(iRetun1.ToString()) && iRetun1 == 0)
            {
                strSql1 = "insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('小票票头与票尾图片打印','POSTemplatePicEntity',0,0,'','','-1')";
                SQLiteHelper.ExecuteNonQuery_Base(strSql1);
            }
            base.UpgradePos(version);
        }

    }

}
