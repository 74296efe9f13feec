/*
 * Subclasses get a DbOpr through Db, which asks the static DbProvider; DbProvider must be assigned
 * first.
 */
namespace TellaVan.DataS
{
    public class BaseServ
    {
        public static IDbProvider DbProvider;
        // dataset dao层用，实体的dao层必需方法调用
        protected static DbOpr Db
        {
            get
            {
                return BaseServ.DbProvider.GetDb();
            }
        }
    }
}
