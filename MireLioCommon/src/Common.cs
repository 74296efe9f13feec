/*
 * Holds a single process-wide static flag, isDebug, which starts as false.
 */
namespace MireLio.Common
{
    public class Common
    {
        public static bool isDebug = false;
    }
}
