/*
 * Declares an empty public class AcsAB with no members or base type.
 */
using System.IO.Ports;

using Quanerel.Core;

namespace ZenveVia
{
    public class AcsAB   
    {
    }
}
