/*
 * A two-value switch between file (0) and JSON (1) posting.
 */
namespace BravoVo.App_Code
{
    public enum PostType
    {
        File = 0,
        Json = 1
    }
}
