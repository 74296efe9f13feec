// Stand-in for the vendor's sale-upload service behind talmenex.Km_EvtatixUpload (called after each
// successful sale with the sale's parameters) and its log KM_EvtatixLog. The upload server is not
// in the tree; this plain stand-in uploads nothing.
namespace talmenex
{
    public class Km_EvtatixUpload
    {
        public void startupload(Km_UnionPayStrParm parm)
        {
        }
    }

    public static class KM_EvtatixLog
    {
        public static string AppDir;
    }
}
