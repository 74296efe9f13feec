// Stand-in for the vendor serial wrapper SdlSerialPort (ISdlinterface, SdlSP) that speaks the
// protocol of one scale model; the vendor assembly cannot be had here. The port never opens, so the
// driver logs the failure and reads nothing.
namespace SdlSerialPort
{
    public interface ISdlinterface
    {
        bool IsOpen { get; }
        bool Isload { get; }
        bool Isoverload { get; }
        bool IsZero { get; }
        bool Isstable { get; }
        bool IsZeroWarning { get; set; }
        decimal Weight { get; }

        void Open(string portName, int baudRate);
        void Close();
        ushort Read2(ref ushort data);
        void StartRead();
        void SetZero();
        void SetTare();
        void SetOpenBox();
    }

    public class SdlSP : ISdlinterface
    {
        public bool IsOpen { get; private set; }
        public bool Isload { get; private set; }
        public bool Isoverload { get; private set; }
        public bool IsZero { get; private set; }
        public bool Isstable { get; private set; }
        public bool IsZeroWarning { get; set; }
        public decimal Weight { get; private set; }

        public void Open(string portName, int baudRate)
        {
            IsOpen = false;
        }

        public void Close()
        {
            IsOpen = false;
        }

        public ushort Read2(ref ushort data)
        {
            return 0;
        }

        public void StartRead()
        {
        }

        public void SetZero()
        {
        }

        public void SetTare()
        {
        }

        public void SetOpenBox()
        {
        }
    }
}
