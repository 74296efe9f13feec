/*
 * Contract for reporting a record count and reading page size and active index.
 */
namespace Quanerel.Core
{
    public interface IPagerInfo
    {
        void SetRecordCount(int value);
        int GetPageSize();
        int GetActiveIndex();
    }
}
