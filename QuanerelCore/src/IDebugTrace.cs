/*
 * Contract for a sink that accepts one string message per Out call.
 */
namespace Quanerel.Core
{
    public interface IDebugTrace
    {
        void Out(string message);
    }
}
