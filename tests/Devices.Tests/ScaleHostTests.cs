using System;
using System.IO;
using System.Threading;
using CalculateWeightScale;
using Xunit;

namespace Devices.Tests
{
    public class ScaleHostTests
    {
        [Fact]
        public void HostWeighsWithTheIniSettingsAndWritesTheResultBack()
        {
            string oldDir = Environment.CurrentDirectory;
            using (var pty = new PtyPair(9600))
            {
                string dir = Path.GetDirectoryName(pty.DriverPort);
                File.WriteAllText(Path.Combine(dir, "kmjxc.ini"),
                    "[UNIONPAY]\r\nunion_handleC=1\r\n[SCALE]\r\nscale_type=ZhiQi_SMART\r\nscale_port=" + pty.DriverPort + "\r\nscale_baudrate=9600\r\n");
                Environment.CurrentDirectory = dir;
                try
                {
                    // As kmunionpayc does on message 1028, then on its timer tick.
                    Km_ScaleCommon.km_scalefun = new Km_ScaleFun();
                    Km_ScaleCommon.km_scalefun.OpenIni("CS", "", "", "", "", "", "", "", "", "", "", "", "", "", "");
                    Assert.True(Km_ScaleCommon.km_scalefun.TimeStar);

                    pty.Device.Write("WTS  1.250 kg\r\n");
                    Thread.Sleep(200);
                    Assert.Equal(1, Km_ScaleCommon.km_scalefun.GetWeight());
                    Km_ScaleCommon.km_scalefun.SetScaleParm_Ini();

                    string ini = File.ReadAllText(Path.Combine(dir, "kmjxc.ini"));
                    Assert.Contains("[UNIONPAY]\r\nunion_handleC=1\r\n[SCALE]\r\n", ini);
                    Assert.Contains("scale_weight=1.250\r\n", ini);
                    Assert.Contains("scale_stable=True\r\n", ini);
                    Assert.EndsWith("scale_rtn=1\r\n", ini);
                }
                finally
                {
                    Km_ScaleCommon.km_scalefun.ClosePort();
                    Environment.CurrentDirectory = oldDir;
                }
            }
        }
    }
}
