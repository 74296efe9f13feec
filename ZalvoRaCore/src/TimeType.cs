/*
 * Time units ordered from Year (0) down to Second (5).
 */
namespace ZalvoRa.Core
{
    /// <summary>
    /// 时间类型
    /// </summary>
    public enum TimeType
    {
        Year = 0,

        Month = 1,

        Day = 2,

        Hour = 3,

        Minute = 4,

        Second = 5
    }

}
