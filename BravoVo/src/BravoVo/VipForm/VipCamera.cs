/*
 * Lets the user pick a member photo from a local file or take one with a camera, shows a preview,
 * and returns the image once confirmed. Callers may set VipImage before showing the form to
 * preload it, and read it back after an OK result. The file dialog and the camera window each run
 * on their own STA thread, and their results are passed back to the UI thread with BeginInvoke.
 * Enter confirms and Esc cancels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Emgu.CV;

using BravoVo.UserControls;
using System.Threading;
namespace BravoVo.VipForm
{
    /// <summary>
    /// 摄像头
    /// </summary>
    public partial class VipCamera : BravoVo.FuctionForm.Pageborder
    {

        /// <summary>
        /// Holds the image passed in before loading and the image returned after confirming.
        /// </summary>
        Image vipImage;
        public Image VipImage
        {
            set { vipImage = value; }
            get { return vipImage; }
        }

        public VipCamera()
        {
            InitializeComponent();
            vipphone.Click += new EventHandler(vipphone_eleClick);
            btnCamera.Click += new EventHandler(btnCamera_eleClick);
        }
        private void vipphone_eleClick(object sender, EventArgs e)
        {
            LocalPhotos();
        }

        /// <summary>
        /// 会员本地照片
        /// </summary>
        public void LocalPhotos()
        {
            // The dialog runs on a new STA thread because OpenFileDialog needs a single-threaded
            // apartment.
            Thread t = new Thread(new ThreadStart(() =>
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Filter = "图片文件(*.img,*.png,*.gif,*.jpg,*.bmp)|*.img;*.png;*.gif;*.jpg;*.bmp";//设置文件类型     
                    DialogResult result = dlg.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        Image image;
                        try
                        {
                            image = Image.FromFile(dlg.FileName);
                        }
                        catch (OutOfMemoryException)
                        {
                            // GDI+ throws OutOfMemoryException for a file that is not a valid
                            // image, and that file is ignored without a message.
                            return;
                        }

                        // The PictureBox belongs to the UI thread, so the update is queued there
                        // and not set from this thread.
                        this.BeginInvoke(new MethodInvoker(() => { picVipPhoto.Image = image; }));

                    }
                }
            }));
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }


        private void btnCamera_eleClick(object sender, EventArgs e)
        {
            btnVipCamera();
        }

        /// <summary>
        /// 会员拍照
        /// </summary>
        public void btnVipCamera()
        {
            Thread t = new Thread(new ThreadStart(() =>
            {
                BravoVo.Base.CameraCapture cam = new BravoVo.Base.CameraCapture();
                cam.FormClosed += new FormClosedEventHandler((object o, FormClosedEventArgs args) =>
                {
                    // The preview is replaced only when the camera window closed with OK and
                    // really holds a capture.
                    if (cam.DialogResult == DialogResult.OK && cam.HasCapturedImage)
                    {
                        Image captured = cam.CapturedImage;
                        this.BeginInvoke(new MethodInvoker(() => { picVipPhoto.Image = captured; }));
                    }
                });
                cam.ShowDialog();
            }));
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                    case Keys.Enter:
                        btnEnter_Click(null, null);//回车默认执行确定
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void VipCamera_Load(object sender, EventArgs e)
        {
            // A preset image is shown as the starting preview; otherwise the box starts empty.
            if (vipImage != null)
            { 
                picVipPhoto.Image = vipImage;
            }
            
        }
        private void btnEnter_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // Whatever the preview shows is returned, and that may be null if no photo was ever
            // chosen.
            vipImage = picVipPhoto.Image;
            this.Close();
        }
    }
}
