/*
 * Holds the active database in a static field shared by all callers; every set also replaces
 * BaseServ.DbProvider with a new LocalDbProvider.
 */
namespace Quanerel.Core
{
    public class DbGlobal
    {
        static DbOpr _ActiveDb;
        /// <summary>
        /// 当前数据库
        /// </summary>
        public static DbOpr ActiveDb
        {
            get
            {
                return DbGlobal._ActiveDb;
            }
            set
            {
                DbGlobal._ActiveDb = value;
                BaseServ.DbProvider = new LocalDbProvider();
                
            }
        }

    }
}
