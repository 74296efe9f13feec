// Stand-in for the member face-capture form (BravoVo.FaceCapture), which drives the ReadSense face SDK
// (FaceCapture\FaceCapture.dll, FacePortal.dll) and an OpenCV camera: neither the SDK nor a camera can be
// had here. The form reports that capture cannot open (isCanOpen false), so no face is registered.
using System.Windows.Forms;

namespace BravoVo
{
    public class FaceCapture : Form
    {
        public bool isCanOpen { get; private set; }

        public string Person_uuid { get; private set; }

        public FaceCapture(object vip, string faceCloudUserName, string faceCloudPassword)
        {
            this.isCanOpen = false;
            this.Person_uuid = string.Empty;
        }
    }
}
