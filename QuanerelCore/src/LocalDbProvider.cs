/*
 * Provider that always hands out the shared DbGlobal.ActiveDb instance.
 */
namespace Quanerel.Core
{
    public class LocalDbProvider : IDbProvider
    {
        public DbOpr GetDb()
        {
            return DbGlobal.ActiveDb;
        }
    }
}
