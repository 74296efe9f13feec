/*
 * Exposes one shared OPOS scale control object through static methods. Open must succeed before
 * the other calls: it opens the device, claims it, hooks the status event and enables it.
 * ReadWeight converts the control's integer weights by a factor of 0.001. SendTare adds the
 * current weight to the existing tare, and CleanTare resets it. The status event handler records
 * the last status value and sets IsZero when that value is 13.
 */
using System;

namespace CalculateWeightScale
{
    /// <summary>
    /// OPOS电子秤服务
    /// </summary>
    public class ScaleProvider
    {

        public static bool IsZero { get; set; }

        /// <summary>
        /// The last value received by the status update handler.
        /// </summary>
        public static int SCAL_SUE { get; set; }

        private static OposScale_CCO.OPOSScaleClass s = new OposScale_CCO.OPOSScaleClass();

        private static void S_StatusUpdateEvent(int Data)
        {
            IsZero = (Data == 13);
            SCAL_SUE = Data;
        }

        /// <summary>
        /// 打开、占用并启用OPOS电子秤
        /// </summary>
        /// <param name="deviceName">注册表 OLEforRetail\ServiceOPOS\Scale 下的设备名称</param>
        /// <returns>设备已启用</returns>
        public static bool Open(string deviceName)
        {
            // The control returns 0 for success. If the claim fails, the device is closed again,
            // so a failed Open leaves nothing open.
            if (s.Open(deviceName) != 0)
                return false;
            if (s.ClaimDevice(1000) != 0)
            {
                s.Close();
                return false;
            }
            // Removing the handler before adding it means that repeated Open calls attach it only
            // once.
            s.StatusUpdateEvent -= S_StatusUpdateEvent;
            s.StatusUpdateEvent += S_StatusUpdateEvent;
            s.DeviceEnabled = true;
            return s.DeviceEnabled;
        }

        public static void SendZero()
        {
            s.ZeroScale();
        }

        public static void SendTare()
        {

            int ScaleLiveWeight = 0;
            s.ReadWeight(out ScaleLiveWeight, 50);
            // The tare grows with each call, so two tares of 300 and 200 give 500 until CleanTare
            // sets it back to 0.
            s.TareWeight += ScaleLiveWeight;
        }

        /// <summary>
        /// 累加的去皮重归0
        /// </summary>
        public static void CleanTare()
        {
            s.TareWeight = 0;
        }

        public static void ReadWeight(out decimal ScaleLiveWeight, out decimal TareWeight)
        {
            int i = 0;
            // The read's result code and its out value are ignored; the weights are taken from the
            // control's properties afterwards.
            s.ReadWeight(out i, 10);

            // The integers are scaled by 0.001, so 1250 becomes 1.25.
            ScaleLiveWeight = Convert.ToDecimal(s.ScaleLiveWeight * 0.001);
            TareWeight = Convert.ToDecimal(s.TareWeight * 0.001);
        }

        /// <summary>
        /// 释放OPOSScale设备
        /// </summary>
        public static void Close()
        {
            if (s == null)
                return;
            s.DeviceEnabled = false;
            s.ReleaseDevice();
            s.Close();
        }
    }
}
