// Stand-in for the OPOS Common Control Object of a scale (OposScale_CCO interop, a Windows COM
// control driven by a vendor service object). No OPOS service can be had here: the control reports
// that the device does not exist, as the real one does when no service object is registered.
namespace OposScale_CCO
{
    public delegate void _IOPOSScaleEvents_StatusUpdateEventEventHandler(int Data);

    public class OPOSScaleClass
    {
        /// <summary>OPOS_SUCCESS.</summary>
        public const int OPOS_SUCCESS = 0;

        /// <summary>OPOS_E_CLOSED: the control is not open.</summary>
        public const int OPOS_E_CLOSED = 101;

        /// <summary>OPOS_E_NOEXIST: no service object is registered under the device name.</summary>
        public const int OPOS_E_NOEXIST = 109;

        public event _IOPOSScaleEvents_StatusUpdateEventEventHandler StatusUpdateEvent;

        public int ResultCode { get; private set; }

        public bool DeviceEnabled { get; set; }

        public int TareWeight { get; set; }

        public int ScaleLiveWeight { get; private set; }

        public int Open(string DeviceName)
        {
            ResultCode = OPOS_E_NOEXIST;
            return ResultCode;
        }

        public int ClaimDevice(int Timeout)
        {
            ResultCode = OPOS_E_CLOSED;
            return ResultCode;
        }

        public int ReleaseDevice()
        {
            ResultCode = OPOS_E_CLOSED;
            return ResultCode;
        }

        public int Close()
        {
            ResultCode = OPOS_E_CLOSED;
            return ResultCode;
        }

        public int ZeroScale()
        {
            ResultCode = OPOS_E_CLOSED;
            return ResultCode;
        }

        public int ReadWeight(out int pWeightData, int Timeout)
        {
            pWeightData = 0;
            ResultCode = OPOS_E_CLOSED;
            return ResultCode;
        }
    }
}
