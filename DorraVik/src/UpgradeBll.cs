/*
 * Declares an empty UpgradeBll class with no members.
 */
namespace DorraVik
{
    public class UpgradeBll
    {
    }
}
