/*
 * Three outcome codes: success 0, fail 1 and error 2.
 */
namespace BravoVo.App_Code
{
    public enum ResultStatus
    {
        Success = 0,
        Fail = 1,
        Err = 2
    }
}
