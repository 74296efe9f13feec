// Stand-in for the video-overlay device client (a box that prints the sale text onto the store's
// CCTV picture). The device and its SDK can't be had here: Show keeps the last text of each kind
// so the program runs; nothing is sent anywhere.
using System.Collections.Generic;

namespace KMVideoSuperposer
{
    public class VideoSuperposerClient
    {
        private readonly Dictionary<string, string> last = new Dictionary<string, string>();

        /// <summary>kind: "InitItem", "Item", "Pay", "PayEnd", "End", "Func"...</summary>
        public void Show(string text, string kind)
        {
            lock (this.last)
            {
                this.last[kind ?? ""] = text;
            }
        }

        public string LastText(string kind)
        {
            lock (this.last)
            {
                string text;
                return this.last.TryGetValue(kind ?? "", out text) ? text : null;
            }
        }
    }
}
