// Stand-in for the webcam preview behind the member-photo capture window (BravoVo.Base.Camera and
// Video: a capture window made through the Windows video-capture API and driven by window messages).
// No camera can be had here: StartWebCam opens no device, so there is no capture window (lwndC stays
// zero), and a message sent to it copies no frame to the clipboard.
using System;

namespace BravoVo.Base
{
    public class Camera
    {
        /// <summary>The capture window; zero while no camera is open.</summary>
        public IntPtr lwndC;

        public Camera(IntPtr handle, int width, int height)
        {
        }

        public void StartWebCam()
        {
            this.lwndC = IntPtr.Zero;
        }
    }

    public static class Video
    {
        /// <summary>A message to a capture window that does not exist is not handled: 0.</summary>
        public static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return 0;
        }
    }
}
