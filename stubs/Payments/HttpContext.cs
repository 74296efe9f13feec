// Stand-in for the IKVM-converted Apache HttpCore type org.apache.http.protocol.HttpContext, which
// names a constructor parameter of RequestHandler_nxjh (always passed null).
namespace org.apache.http.protocol
{
    public interface HttpContext
    {
    }
}
