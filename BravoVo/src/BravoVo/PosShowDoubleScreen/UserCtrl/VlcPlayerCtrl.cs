/*
 * Wraps a VLC-based player behind the VideoControl contract. InitPlayer has to run before
 * playback. Until it succeeds the player field is null, Start, Stop and Pause do nothing, and a
 * failed initialisation is only logged.
 */
using System.Windows.Forms;
using TalleNia_Controls;
using System;

namespace BravoVo.PosShowDoubleScreen.UserCtrl
{

    public class VlcPlayerCtrl : VideoControl
    {
        /// <summary>
        /// 播放器
        /// </summary>
        private VlcPlayer vlcPlayer;
        public VlcPlayerCtrl()
        {
        }
        /// <summary>
        /// 播放命令
        /// </summary>
        /// <param name="filename"></param>
        public override void Start(string filename)
        {
            
            if (vlcPlayer != null)
            {
                vlcPlayer.PlayFile(filename);
                // Duration is read right after the file starts. The carousel multiplies it by 1000
                // to know how long to wait.
                Duration = vlcPlayer.Duration();
            }
        }
        /// <summary>
        /// 停止命令
        /// </summary>
        public override void Stop()
        {
            if (vlcPlayer!=null)
            {
                vlcPlayer.Stop();
            }
        }
        /// <summary>
        /// 暂停命令
        /// </summary>
        public override void Pause()
        {
            if (vlcPlayer!=null)
            {
                vlcPlayer.Pause();
            }
        }
        /// <summary>
        /// 播放器初始化
        /// </summary>
        public override void InitPlayer()
        {
            try
            {
                var folderName = Environment.CurrentDirectory + "\\plugins\\";
                vlcPlayer = new VlcPlayer(folderName);
                // Rendering goes into this control's window, and reading Handle creates that
                // window handle if it does not exist yet.
                vlcPlayer.SetRenderWindow((int)Handle);
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("初始化播放", "VlcPlayerInit", "", ex.Message, ex, "");
            }
        }
        /// <summary>
        /// 释放控件
        /// </summary>
        protected override void DisposeCtrl()
        {
            if (vlcPlayer!=null)
            {
                vlcPlayer.Stop();
                // After disposal the field is null, so later Start, Stop or Pause calls do
                // nothing.
                vlcPlayer = null;
            }
        }
    }
}
