/*
 * Wraps the Windows Media Player ActiveX control behind the VideoControl contract. InitPlayer
 * builds the control, loads its saved OCX state from ScreenForm2's resources, docks it to fill
 * this control and hooks its status changes. Start, Stop and Pause call the player directly, so
 * InitPlayer has to succeed first.
 */
using TalleNia_Controls;
using System;
using System.Windows.Forms;
using BravoVo.Common;

namespace BravoVo.PosShowDoubleScreen.UserCtrl
{
    public class WMPlayerCtr : VideoControl
    {
        private AxWMPLib.AxWindowsMediaPlayer WMPlayer;

        public WMPlayerCtr()
        {

        }
        /// <summary>
        /// 播放命令
        /// </summary>
        /// <param name="filename"></param>
        public override void Start(string filename)
        {
    
            WMPLib.IWMPMedia media = WMPlayer.newMedia(filename);
            WMPlayer.uiMode = "none";
            WMPlayer.URL = filename;
            WMPlayer.Ctlcontrols.play();
            // Duration comes from the media object created for the file, not from the player's
            // current item. The carousel waits this many seconds times 1000.
            Duration = media.duration;
        }
        /// <summary>
        /// 状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void axWindowsMediaPlayer1_StatusChange(object sender, EventArgs e)
        {
            // Once playback stops, the wrapper makes itself visible again.
            if (WMPlayer.playState == WMPLib.WMPPlayState.wmppsStopped)
            {
                this.Visible=true;
            }
        }
        /// <summary>
        /// 停止命令
        /// </summary>
        public override void Stop()
        {
            WMPlayer.Ctlcontrols.stop();
        }
        /// <summary>
        /// 暂停命令
        /// </summary>
        public override void Pause()
        {
            WMPlayer.Ctlcontrols.pause();
        }
        /// <summary>
        /// 初始化播放器
        /// </summary>
        public override void InitPlayer()
        {
            try
            {
                // Only creation is guarded. The rest of the setup, including adding to Controls
                // and hooking StatusChange, runs on every call.
                if (WMPlayer == null)
                {

                    this.WMPlayer = new AxWMPLib.AxWindowsMediaPlayer();
                }
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScreenForm2));
                ((System.ComponentModel.ISupportInitialize)(WMPlayer)).BeginInit();
                this.SuspendLayout();
                this.Controls.Add(WMPlayer);
                WMPlayer.Dock = System.Windows.Forms.DockStyle.Fill;
                WMPlayer.Enabled = true;
                WMPlayer.Location = new System.Drawing.Point(0, 0);
                WMPlayer.Name = "axWindowsMediaPlayer1";
                // The state is read from ScreenForm2's resources, so that form's resource file has
                // to contain the axWindowsMediaPlayer1.OcxState entry.
                WMPlayer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWindowsMediaPlayer1.OcxState")));
                WMPlayer.TabIndex = 0;
                (WMPlayer as System.ComponentModel.ISupportInitialize).EndInit();
                this.ResumeLayout(false);
                // With autoStart off, setting URL alone does not begin playback; Start calls play
                // explicitly.
                WMPlayer.settings.autoStart = false;
                WMPlayer.StatusChange += new EventHandler(axWindowsMediaPlayer1_StatusChange);
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("初始化播放", "WmpInit", "", ex.Message, ex, "");
                // On failure the error is logged and a message is shown, and WMPlayer may be left
                // partly set up.
                MessageHelper.ShowInfo("请检查是否有播放器");
            }
        }
        /// <summary>
        /// 释放控件
        /// </summary>
        protected override void DisposeCtrl()
        {
            if (WMPlayer != null)
            {
                WMPlayer.Ctlcontrols.stop();
              
                WMPlayer.Dispose();
            }

        }
    }
}
