// Stand-in for the OPOS POS-printer COM control (OposPOSPrinter_1_11_Lib, the NEC printer
// driver; a device that can't be had here). Plain stand-in: Open reports OPOS_E_NOSERVICE (104),
// so nothing is claimed and printing does nothing.
namespace OposPOSPrinter_1_11_Lib
{
    public interface OPOSPOSPrinter
    {
        int Open(string DeviceName);
        int ClaimDevice(int Timeout);
        bool DeviceEnabled { get; set; }
        int PrintNormal(int Station, string Data);
        int CutPaper(int Percentage);
        int ClearOutput();
        int ReleaseDevice();
        int Close();
    }

    public class OPOSPOSPrinterClass : OPOSPOSPrinter
    {
        private const int OPOS_E_CLOSED = 101;
        private const int OPOS_E_NOSERVICE = 104;
        private bool opened;

        public int Open(string DeviceName) { this.opened = false; return OPOS_E_NOSERVICE; }
        public int ClaimDevice(int Timeout) { return this.opened ? 0 : OPOS_E_CLOSED; }
        public bool DeviceEnabled { get; set; }
        public int PrintNormal(int Station, string Data) { return this.opened ? 0 : OPOS_E_CLOSED; }
        public int CutPaper(int Percentage) { return this.opened ? 0 : OPOS_E_CLOSED; }
        public int ClearOutput() { return this.opened ? 0 : OPOS_E_CLOSED; }
        public int ReleaseDevice() { return this.opened ? 0 : OPOS_E_CLOSED; }
        public int Close() { return this.opened ? 0 : OPOS_E_CLOSED; }
    }
}
