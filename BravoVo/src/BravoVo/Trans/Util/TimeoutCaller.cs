/*
 * Callback signature taking one untyped userdata object and returning nothing.
 */
namespace BravoVo.Trans.Util
{
    public delegate void TimeoutCaller(object userdata);
}
