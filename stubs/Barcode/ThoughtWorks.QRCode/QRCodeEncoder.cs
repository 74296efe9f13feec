// Stand-in for ThoughtWorks.QRCode (not served here). The POS only imports its two namespaces
// (Sheet_NewItemApply.LoadPageKeyboardButtons.cs) and calls none of its members: one type holds each.
namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
    }
}

namespace ThoughtWorks.QRCode.Codec.Data
{
    public class QRCodeBitmapImage
    {
    }
}
