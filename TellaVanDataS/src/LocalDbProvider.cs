/*
 * Hands out whatever DbOpr DbGlobal.ActiveDb holds each time GetDb is called.
 */
namespace TellaVan.DataS
{
    public class LocalDbProvider : IDbProvider
    {
        #region IDbProvider 成员

        public DbOpr GetDb()
        {
            return DbGlobal.ActiveDb;
        }
        #endregion
    }
}
