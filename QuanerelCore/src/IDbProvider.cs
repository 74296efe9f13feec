/*
 * Contract for objects that supply a DbOpr instance through GetDb.
 */
namespace Quanerel.Core
{
    public interface IDbProvider
    {
        DbOpr GetDb();
    }
}
