/*
 * Reads print-template records and their pictures from the POSTemplate and POSTemplatePic tables
 * of a SQLite database, using the query helpers inherited from SQLiteHelper.
 */
using System.Linq;
using System.Text;
using JalnoVo;
using System.Data;
using Quanerel.Core;

namespace MiraRen
{
    public class POSTemplateDAO : SQLiteHelper
    {
        public POSTemplateDAO()
        {
            // This must run before any query, since the inherited Execute helpers depend on the
            // connection string it sets up.
            CreateConnectionString_Base();
        }

        public DataTable SelectIdName(string where)
        {
            // The caller's fragment is appended as-is after "where 1=1", so it must begin with a
            // connector such as " and ", and an empty fragment returns every row. Rows with an
            // empty templatewidth sort first, then the rest, and each group is ordered by Id.
            return ExecuteDataTable_Base(@" select * from POSTemplate where 1=1 " + where +
                " order by  (case templatewidth when  '' then '1' else '2' end )  ,Id ", null);
        }

        public POSTemplate GetPOSTemplateById(string id)
        {
            string sqlstr = "select  " +
                            " Id, " +
                            " Name, " +
                            " TemplateWidth, " +
                            " SysDefaultFlag, " +
                            " XML, " +
                            "  TempType, " +
                             " Memo " +
                            " from POSTemplate " +
                       "where Id=@Id ";

            // The entity is returned even when no row matches, so callers get an empty entity
            // rather than null; if several rows matched, the last one read would win.
            POSTemplate entity = new POSTemplate();
            using (var dr = ExecuteReader_Base(sqlstr, new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@Id", id) }))
            {
                while (dr.Read())
                {
                    entity.Id = SQLiteHelper.GetString(dr["Id"]);
                    entity.Name = SQLiteHelper.GetString(dr["Name"]);
                    entity.TemplateWidth = SQLiteHelper.GetString(dr["TemplateWidth"]);
                    entity.SysDefaultFlag = SQLiteHelper.GetString(dr["SysDefaultFlag"]);
                    entity.XML = SQLiteHelper.GetString(dr["XML"]);
                    entity.TempType = BaseUtil.VarToInt(dr["TempType"]);
                    entity.Memo = SQLiteHelper.GetString(dr["Memo"]);
                }
            }
            return entity;
        }

        public DataTable GetPosTemplatePics(string id)
        {
            // Returns every column of the picture rows whose TemplateId equals the given id.
            return ExecuteDataTable_Base(@" select * from POSTemplatePic where TemplateId=@TemplateId",
                new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@TemplateId", id) });
        }
    }
}
