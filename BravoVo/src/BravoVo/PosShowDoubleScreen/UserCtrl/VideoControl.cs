using System.ComponentModel;
using System.Windows.Forms;

namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    /// <summary>
    /// 播放控件
    /// </summary>
    public abstract class VideoControl : UserControl
    {
        /// <summary>
        /// 视频时长
        /// </summary>
        public double Duration { get; set; }

        /// <summary>
        /// Base for the two player back ends; subclasses create their player in InitPlayer, not in
        /// the constructor. Duration is in seconds, is 0 until Start sets it, and times videos in
        /// the carousel.
        /// </summary>
        public VideoControl()
        {
            InitializeComponent();
            Duration = 0;
        }

        /// <summary>
        /// DisposeCtrl runs whether or not disposing is true, before the base control is released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeCtrl();
            base.Dispose(disposing);
        }
        /// <summary>
        /// 初始化播放控件
        /// </summary>
        public abstract void InitPlayer();
        /// <summary>
        /// 开始播放
        /// </summary>
        /// <param name="fliename">播放视频地址</param>
        public abstract void Start(string fliename);
        /// <summary>
        /// 停止播放
        /// </summary>
        public abstract void Stop();
        /// <summary>
        /// 暂停播放
        /// </summary>
        public abstract void Pause();
        /// <summary>
        /// 释放资源
        /// </summary>
        protected abstract void DisposeCtrl();
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
