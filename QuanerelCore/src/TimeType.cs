/*
 * Time units ordered from year down to second, so larger values mean finer units.
 */
namespace Quanerel.Core
{
    public enum TimeType
    {
        Year, Month, Day, Hour, Minute, Second
    }
}
