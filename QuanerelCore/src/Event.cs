/*
 * Declares a parameterless callback type that returns nothing.
 */
namespace Quanerel.Core
{
    public delegate void SimpleEventHandler();
}
