// Stand-ins for the second screen's video players: the libvlc wrapper (VlcPlayer) and the Windows
// Media Player ActiveX interop (AxWMPLib/WMPLib). Neither player can be had here: the stand-ins
// keep the file they were asked to play and its play state, and show nothing.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalleNia_Controls
{
    public class VlcPlayer
    {
        private string file;

        public VlcPlayer(string pluginPath)
        {
        }

        public void SetRenderWindow(int handle)
        {
        }

        public void PlayFile(string filename)
        {
            this.file = filename;
        }

        public double Duration()
        {
            return 0;
        }

        public void Pause()
        {
        }

        public void Stop()
        {
            this.file = null;
        }
    }
}

namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3
    }

    public interface IWMPMedia
    {
        double duration { get; }
    }

    public class IWMPSettings
    {
        public bool autoStart { get; set; }
    }
}

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        private class Media : WMPLib.IWMPMedia
        {
            public double duration { get { return 0; } }
        }

        public class Controls
        {
            private readonly AxWindowsMediaPlayer owner;

            internal Controls(AxWindowsMediaPlayer owner)
            {
                this.owner = owner;
            }

            public void play()
            {
                this.owner.SetState(WMPLib.WMPPlayState.wmppsPlaying);
            }

            public void pause()
            {
                this.owner.SetState(WMPLib.WMPPlayState.wmppsPaused);
            }

            public void stop()
            {
                this.owner.SetState(WMPLib.WMPPlayState.wmppsStopped);
            }
        }

        public AxWindowsMediaPlayer()
        {
            this.Ctlcontrols = new Controls(this);
            this.settings = new WMPLib.IWMPSettings();
        }

        public event EventHandler StatusChange;

        public Controls Ctlcontrols { get; private set; }
        public WMPLib.IWMPSettings settings { get; private set; }
        public string uiMode { get; set; }
        public string URL { get; set; }
        public AxHost.State OcxState { get; set; }
        public WMPLib.WMPPlayState playState { get; private set; }

        public WMPLib.IWMPMedia newMedia(string filename)
        {
            return new Media();
        }

        private void SetState(WMPLib.WMPPlayState state)
        {
            this.playState = state;
            if (this.StatusChange != null)
            {
                this.StatusChange(this, EventArgs.Empty);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
