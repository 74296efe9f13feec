/*
 * Declares an empty public class Class1 with no members.
 */
using System.Data.SqlClient;

namespace TellaVan.DataS
{
    public class Class1
    {
    }
}
