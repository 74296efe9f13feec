/*
 * Reads the sync interval from app settings, validates it, and returns it in an AppConfigValue
 * together with a fixed batch pause and a validity flag.
 */
using System;
using System.Configuration;

namespace PriroVex.Util
{
    public class AppConfigChecker
    {
        public static AppConfigValue RetrieveAppConfigValue()
        {
            AppConfigValue acv = new AppConfigValue();
            string errMsg = "";
            double d;
            // The value is valid only when SYNC_INTERVAL parses as a double of at least 1; a
            // missing or non-numeric value leaves d at 0. RefreshInterval is assigned either way,
            // so a rejected value such as 0.5 is still returned, with IsValid false.
            if (!(double.TryParse(ConfigurationManager.AppSettings["SYNC_INTERVAL"], out d) && d >= 1))
            {
                errMsg += string.Format("同步频率应大于或等于{0}分钟{1}", 1, Environment.NewLine);
            }
            acv.RefreshInterval = d;
            var timespan = 100;
            acv.SleepTimespanBetweenBatch = timespan;

            acv.ErrMessage = errMsg;
            acv.IsValid = string.IsNullOrEmpty(errMsg);
            return acv;
        }
        
    }

    public class AppConfigValue
    {
        public double RefreshInterval { get; set; }

        public int SleepTimespanBetweenBatch { get; set; }

        
        public bool IsValid { get; set; }

        public string ErrMessage { get; set; }
    }
}
