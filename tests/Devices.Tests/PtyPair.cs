using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace Devices.Tests
{
    /// <summary>
    /// A pseudo-terminal pair made by socat in place of a COM port and its device: the driver opens
    /// DevicePort, the test plays the device on the other end.
    /// </summary>
    public sealed class PtyPair : IDisposable
    {
        private readonly Process socat;
        private readonly string dir;

        public string DriverPort { get; }

        public SerialPort Device { get; }

        public PtyPair(int baudRate)
        {
            dir = Path.Combine(Path.GetTempPath(), "devtests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            DriverPort = Path.Combine(dir, "driver");
            string devicePort = Path.Combine(dir, "device");
            socat = Process.Start(new ProcessStartInfo("socat",
                string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", DriverPort, devicePort))
            { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(DriverPort) && File.Exists(devicePort)); i++)
                Thread.Sleep(50);
            Device = new SerialPort(devicePort, baudRate, Parity.None, 8, StopBits.One) { ReadTimeout = 2000 };
            Device.Open();
        }

        /// <summary>Reads what the driver wrote until the wire stays quiet.</summary>
        public byte[] ReadAll()
        {
            var ms = new MemoryStream();
            var deadline = DateTime.Now.AddSeconds(3);
            int quiet = 0;
            while (DateTime.Now < deadline && quiet < 5)
            {
                int n = Device.BytesToRead;
                if (n > 0)
                {
                    var buf = new byte[n];
                    Device.Read(buf, 0, n);
                    ms.Write(buf, 0, n);
                    quiet = ms.Length > 0 ? 0 : quiet;
                }
                else if (ms.Length > 0)
                {
                    quiet++;
                }
                Thread.Sleep(50);
            }
            return ms.ToArray();
        }

        public void Dispose()
        {
            Device.Close();
            if (!socat.HasExited)
                socat.Kill();
            socat.WaitForExit(2000);
            Directory.Delete(dir, true);
        }
    }
}
