// Stand-in for Emgu.CV (the .NET wrapper of OpenCV), which is not served here: only the image matrix
// Mat with the members the ReadSense face SDK wrapper reads. Frames come from a camera, and no camera
// can be had here, so no Mat ever holds a frame: a Mat is empty (no rows, no columns, no data).
using System;

namespace Emgu.CV
{
    public class Mat
    {
        /// <summary>Rows of the image (its height in pixels).</summary>
        public int Rows { get; private set; }

        /// <summary>Columns of the image (its width in pixels).</summary>
        public int Cols { get; private set; }

        /// <summary>Bytes from one row to the next.</summary>
        public int Step { get; private set; }

        /// <summary>Unmanaged pixel data; none without a frame.</summary>
        public IntPtr DataPointer { get; private set; }

        public int NumberOfChannels { get; private set; }
    }
}

namespace Emgu.CV.Structure
{
}
