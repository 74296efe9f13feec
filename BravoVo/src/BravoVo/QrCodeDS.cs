using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;

namespace BravoVo
{
    /// <summary>
    /// 副屏上的加粉群二维码窗：显示在副屏（没有副屏时在主屏）右下角，ToClose 关闭。
    /// </summary>
    public class QrCodeDS : Form
    {
        private readonly PictureBox picQr = new PictureBox();
        private readonly Label labTip = new Label();

        /// <summary>二维码内容。</summary>
        public string QrCode { get; set; }

        public QrCodeDS()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.BackColor = Color.White;
            this.StartPosition = FormStartPosition.Manual;
            this.Size = new Size(260, 290);

            this.labTip.Text = "扫码加入会员群";
            this.labTip.Dock = DockStyle.Bottom;
            this.labTip.Height = 30;
            this.labTip.TextAlign = ContentAlignment.MiddleCenter;
            this.picQr.Dock = DockStyle.Fill;
            this.picQr.SizeMode = PictureBoxSizeMode.Zoom;
            this.Controls.Add(this.picQr);
            this.Controls.Add(this.labTip);
            this.Load += new EventHandler(this.QrCodeDS_Load);
        }

        private void QrCodeDS_Load(object sender, EventArgs e)
        {
            Screen screen = Screen.AllScreens.FirstOrDefault(s => !s.Primary) ?? Screen.PrimaryScreen;
            this.Location = new Point(screen.WorkingArea.Right - this.Width - 20, screen.WorkingArea.Bottom - this.Height - 20);
            if (!string.IsNullOrEmpty(this.QrCode))
            {
                BarcodeWriter writer = new BarcodeWriter();
                writer.Format = BarcodeFormat.QR_CODE;
                writer.Options = new EncodingOptions { Width = 240, Height = 240, Margin = 1 };
                writer.Options.Hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
                this.picQr.Image = writer.Write(this.QrCode);
            }
        }

        /// <summary>关闭二维码窗（可从其它线程调用）。</summary>
        public void ToClose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(this.Close));
            }
            else
            {
                this.Close();
            }
        }
    }
}
