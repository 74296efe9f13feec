/*
 * Setting ActiveDb stores the given DbOpr and replaces BaseServ.DbProvider with a new
 * LocalDbProvider.
 */
namespace TellaVan.DataS
{
    public class DbGlobal
    {
        private static DbOpr _ActiveDb;
        public static DbOpr ActiveDb
        {
            get { return _ActiveDb; }
            set
            {
                _ActiveDb = value;
                BaseServ.DbProvider = new LocalDbProvider();
            }
        }
    }
}
