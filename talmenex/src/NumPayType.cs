/*
 * Integer codes for a transaction kind: 1 for Pay and 2 for Return.
 */
namespace talmenex
{
    public enum NumPayType : int
    {
        Pay = 1,
        Return = 2,
    }
}
