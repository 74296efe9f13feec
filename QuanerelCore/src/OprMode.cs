/*
 * Four matching modes: three like-style variants and plain equality, numbered zero to three.
 */
namespace Quanerel.Core
{
    public enum OprMode
    { 
        DoubleLike, 
        LeftLike, 
        RightLike, 
        EQ
    }
}
