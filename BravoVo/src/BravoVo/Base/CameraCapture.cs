/*
 * Modal webcam snapshot dialog. On load it builds a Camera that draws into panelCamera at the
 * preview panel's size, starts it, and shows a placeholder in picBoxCapture. Readiness and capture
 * both go through the clipboard: CamerIsReady sends a window message to the camera window and
 * reports whether a bitmap is now on the clipboard, and the capture button copies that bitmap into
 * CapturedImage. Confirm closes with DialogResult.OK only once an image exists, so a caller can
 * read CapturedImage after ShowDialog returns OK; Cancel closes with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo.Base
{
    /// <summary>
    /// 截图窗体
    /// </summary>
    public partial class CameraCapture : Form
    {
        /// <summary>
        /// Backing field for CapturedImage; it stays null until the first capture, and
        /// HasCapturedImage tests exactly that.
        /// </summary>
        Image _capturedImage;
        Image captureAreaDefImage;
        Image cameraAreaDefImage;

        public CameraCapture()
        {
            InitializeComponent();
        }

        void Main_Load(object sender, EventArgs e)
        {
            // Camera must exist before CamerIsReady is read, because that getter uses
            // Camera.lwndC.
            Camera = new Camera(panelCamera.Handle, panelPreview.Width, panelPreview.Height);

            Camera.StartWebCam();

            picBoxCapture.Image = CaptureAreaDefImage;

            // When no bitmap reaches the clipboard, the live panel is hidden and the
            // camera-unavailable image replaces the capture-area placeholder.
            if (!CamerIsReady)
            {
                panelCamera.Visible = false;
                picBoxCapture.Image = CameraAreaDefImage;
                picBoxCapture.BringToFront();
            }
        }

        private void btnCapture_Click(object sender, EventArgs e)
        {
            if (CamerIsReady)
            {
                // Reading CamerIsReady just resent the message, so the bitmap taken here is the
                // one that check found on the clipboard.
                var obj = Clipboard.GetDataObject();
                var bmp = (Bitmap)(obj.GetData(typeof(System.Drawing.Bitmap)));

                CapturedImage = bmp;
            }
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            if (!HasCapturedImage)
            {
                MessageBox.Show("请先单击截图按钮。");
                return;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// 已获取的截图
        /// </summary>
        public bool HasCapturedImage
        { get { return _capturedImage != null; } }

        /// <summary>
        /// 已获取的截图
        /// </summary>
        public Image CapturedImage
        {
            get
            {
                if (!HasCapturedImage)
                    return null;

                return _capturedImage;
            }
            private set
            {
                _capturedImage = value;
                picBoxCapture.Image = value;
            }
        }

        /// <summary>
        /// 截取框默认图片
        /// </summary>
        public Image CaptureAreaDefImage
        {
            get
            {
                if (captureAreaDefImage == null)
                    captureAreaDefImage = Properties.Resources.captureArea;
                return captureAreaDefImage;
            }
        }
        /// <summary>
        /// 摄像头不可用提醒图片
        /// </summary>
        public Image CameraAreaDefImage
        {
            get
            {
                if (cameraAreaDefImage == null)
                    cameraAreaDefImage = Properties.Resources.cameraArea;
                return cameraAreaDefImage;
            }
        }
        /// <summary>
        /// 摄像头控件
        /// </summary>
        Camera Camera
        { get; set; }

        /// <summary>
        /// 摄像头是否已准备好
        /// </summary>
        bool CamerIsReady
        {
            get
            {
                Video.SendMessage(Camera.lwndC, 1054, 0, 0);
                return Clipboard.GetDataObject().GetDataPresent(typeof(Bitmap));
            }
        }


    }
}
