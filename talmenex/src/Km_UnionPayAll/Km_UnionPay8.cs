/*
 * Declares an empty subclass that adds nothing to Km_UnionPayClass's inherited members.
 */
namespace talmenex.Km_UnionPayAll 
{
    public class Km_UnionPay8 : Km_UnionPayClass
    {
    }

}
