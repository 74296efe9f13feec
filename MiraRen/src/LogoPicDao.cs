/*
 * Reads one logo image from the LogoPic table as raw bytes; with no ORDER BY the row taken is
 * whichever SQLite returns first, and an empty table gives null.
 */
using System.Data;
using System.Data.SQLite;
using JalnoVo;
using Quanerel.Core;

namespace MiraRen
{
    /// <summary>
    /// Logo图片操作DAO
    /// </summary>
    public class LogoPicDao : SQLiteHelper
    {
        public byte[] GetLogoPic()
        {
            byte[] LogoPicture = null;
            DataTable tem = ExecuteDataTable_Base(string.Format(@"  SELECT LogoPicture  FROM LogoPic  limit 0,1"), null);
            if (tem.Rows.Count > 0)
            {
                LogoPicture = (byte[])tem.Rows[0]["LogoPicture"];
            }
            return LogoPicture;

        }
    }
}
