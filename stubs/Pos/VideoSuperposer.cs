// Stand-in for the video-overlay device client (a box that prints the sale text onto the store's
// CCTV picture). The device and its SDK can't be had here: Show sends nothing anywhere.
namespace KMVideoSuperposer
{
    public class VideoSuperposerClient
    {
        /// <summary>kind: "InitItem", "Item", "Pay", "PayEnd", "End", "Func"...</summary>
        public void Show(string text, string kind)
        {
        }
    }
}
