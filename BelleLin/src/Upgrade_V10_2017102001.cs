/*
 * Adds PicWidth and PicHeight varchar(5) columns to POSTemplatePic in the base database and resets
 * the POSTemplatePicEntity registration in ts_t_transtype_info.
 */
using System;
using System.Data;
using System.Linq;
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2017102001 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string strSql = "";
            strSql = "pragma table_info('POSTemplatePic');";
            var dsPOSTemplatePic = SQLiteHelper.ExecuteDataSet_Base(strSql);
            if (dsPOSTemplatePic.Tables[0].Rows.Count > 0)
            {
                // Both checks use the column list fetched once above. Adding PicWidth does not
                // change whether PicHeight exists, so one read serves both checks.
                bool blnResult = dsPOSTemplatePic.Tables[0].Rows.Cast<DataRow>().Count(T => T["name"].ToString() == "PicWidth") > 0;
                if (!blnResult)
                {
                    strSql = @"alter table POSTemplatePic add column PicWidth varchar(5) NULL;";
                    SQLiteHelper.ExecuteNonQuery_Base(strSql);
                }
                bool blnResults = dsPOSTemplatePic.Tables[0].Rows.Cast<DataRow>().Count(T => T["name"].ToString() == "PicHeight") > 0;
                if (!blnResults)
                {
                    strSql = @"alter table POSTemplatePic add column PicHeight varchar(5) NULL;";
                    SQLiteHelper.ExecuteNonQuery_Base(strSql);
                }
            }

            //配置表中添加小票票头，票尾图片打印 
            const string sqlsum = "select count(1) from ts_t_transtype_info where funname='POSTemplatePicEntity'";
            var psum = int.Parse(SQLiteHelper.ExecuteScalar_Base(sqlsum).ToString());
            // The text of an int is never empty, so this block runs on every pass.
            if (!string.IsNullOrEmpty(psum.ToString()))
            {
                // Deletes every POSTemplatePicEntity row whatever its name, then inserts a single
                // fresh row. For example, two existing rows with maxFlowId 500 become one row with
                // maxFlowId '-1' and zero status and count.
                strSql = "delete from  ts_t_transtype_info where  funname='POSTemplatePicEntity'";
                SQLiteHelper.ExecuteNonQuery_Base(strSql);

                strSql = "insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('小票票头与票尾图片打印','POSTemplatePicEntity',0,0,'','','-1')";
                SQLiteHelper.ExecuteNonQuery_Base(strSql);
            }
        }
    }
}
