/*
 * Contract with one method, GetDb, that returns a DbOpr to callers.
 */
namespace TellaVan.DataS
{
    /*
     * 数据提供接口
     */
    public interface IDbProvider
    {
        DbOpr GetDb();
    }
}
