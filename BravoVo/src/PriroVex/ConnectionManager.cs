/*
 * Lazily builds one shared SQLite connection whose database file is the SQLiteDatabase app setting
 * resolved against the application's startup folder.
 */
using System.Data.Common;
using System.Windows.Forms;
using System.Configuration;
using System.IO;
using Quanerel.Core;


namespace PriroVex
{
    public class ConnectionManager
    {
        private static DbConnection Con;

        public static DbConnection GetConn()
        {
            // The connection is created only on the first call, and every later call returns that
            // same instance.
            if (Con == null)
            {
                string dataSource = ConfigurationManager.AppSettings["SQLiteDatabase"];
                Con = new System.Data.SQLite.SQLiteConnection($"Data Source=\"{Path.Combine(Application.StartupPath, dataSource)}\"");
            }

            return Con;
        }
    }
}
