using System.Collections.Generic;
using System.Text;
using System.Threading;
using CalculateWeightScale;
using Xunit;

namespace Devices.Tests
{
    public class WeightScaleTests
    {
        private const string ScaleType = "ZhiQi_SMART";

        // As AppStartUtil builds them from the settings: Pos_Scale_BaudRate, Pos_Scale_DataLength,
        // Retail_weighScale_Port, Pos_Scale_StopLength, Pos_Scale_OddEven, Pos_Scale_KGtoG.
        private static string[] ComParams(string port, string kgToG = "0")
        {
            return new[] { "9600", "8", port, "1", "0", kgToG };
        }

        private static Dictionary<string, string> Poll(PtyPair pty, string frame, string scaleType = ScaleType)
        {
            pty.Device.Write(frame);
            Thread.Sleep(200);
            Dictionary<string, string> result;
            weightCalculateFactory.GetScaleReturnParams(scaleType, out result);
            return result;
        }

        [Fact]
        public void SerialScaleReadsStableAndUnstableWeightFrames()
        {
            weightCalculateFactory.Close(ScaleType);
            using (var pty = new PtyPair(9600))
            {
                weightCalculateFactory.ScaleInit(ScaleType, ComParams(pty.DriverPort));

                var stable = Poll(pty, "WTS  1.250 kg\r\n");
                Assert.Equal(new byte[] { 0x11 }, pty.ReadAll());   // the poll command
                Assert.Equal("1.250", stable["Weight"]);
                Assert.Equal("True", stable["IsStable"]);

                var moving = Poll(pty, "WTU  0.845 kg\r\n");
                Assert.Equal("0.845", moving["Weight"]);
                Assert.Equal("False", moving["IsStable"]);

                weightCalculateFactory.Close(ScaleType);
            }
        }

        [Fact]
        public void MalformedFrameKeepsTheLastWeightAndIsNotStable()
        {
            weightCalculateFactory.Close(ScaleType);
            using (var pty = new PtyPair(9600))
            {
                weightCalculateFactory.ScaleInit(ScaleType, ComParams(pty.DriverPort));
                Poll(pty, "WTS  2.000 kg\r\n");

                var bad = Poll(pty, "WTS  -.--.- kg\r\n");
                Assert.Equal("2.000", bad["Weight"]);
                Assert.Equal("False", bad["IsStable"]);

                var shortFrame = Poll(pty, "WTS 3.0\r\n");
                Assert.Equal("2.000", shortFrame["Weight"]);

                weightCalculateFactory.Close(ScaleType);
            }
        }

        [Fact]
        public void LineSplitAcrossReadsKeepsTheLastWeightUntilItIsWhole()
        {
            const string type = "HengDing_300";
            weightCalculateFactory.Close(type);
            using (var pty = new PtyPair(9600))
            {
                weightCalculateFactory.ScaleInit(type, ComParams(pty.DriverPort));

                Assert.Equal("1.250", Poll(pty, "  01.250S", type)["Weight"]);
                Assert.Equal("1.250", Poll(pty, "\r\n  02.0", type)["Weight"]);   // the next line, half read
                Assert.Equal("2.000", Poll(pty, "00S\r\n", type)["Weight"]);

                weightCalculateFactory.Close(type);
            }
        }

        [Fact]
        public void PriceScaleReadsAWeightEndingInACarriageReturn()
        {
            weightCalculateFactory.Close("AcsAB");
            using (var pty = new PtyPair(9600))
            {
                weightCalculateFactory.ScaleInit("AcsAB", ComParams(pty.DriverPort));
                // As the sale does for this scale: the driver reopens the port and listens 500 ms.
                var scale = new Thread(() => { Thread.Sleep(250); pty.Device.Write("01250\r"); });
                scale.Start();
                decimal weight = 0, total = 0;
                string message = null;
                weightCalculateFactory.GetWeightFromScale("AcsAB", ComParams(pty.DriverPort), new[] { "12.50" },
                    ref weight, ref total, ref message);
                scale.Join();

                Assert.Equal(1.250m, weight);
                Assert.Equal("", message);
                weightCalculateFactory.Close("AcsAB");
            }
        }

        [Theory]
        [InlineData("ACS_G310", "1.250")]
        [InlineData("KaiShiAcsAB", "   1250            \r\n")]
        [InlineData("KaiShi_TCS_15S", "01250               \r\n")]
        [InlineData("HengDing_300", "  01.250S\r\n")]
        [InlineData("HengDing_1800", "\u0001\u0002S001.250      ")]
        [InlineData("BiCai_ECO_ASIA", "ST,GS, 1.250 kg\r\n")]
        [InlineData("DaHua_30AB", "  01250            \r\n")]
        [InlineData("DaHua_Acs15AB", "   1.250    \r\n")]
        public void OpenCalledAgainKeepsReadingTheOpenPort(string type, string frame)
        {
            weightCalculateFactory.Close(type);
            using (var pty = new PtyPair(9600))
            {
                weightCalculateFactory.ScaleInit(type, ComParams(pty.DriverPort));
                weightCalculateFactory.GetInstance().Open();

                Assert.Equal("1.250", Poll(pty, frame, type)["Weight"]);
                weightCalculateFactory.Close(type);
            }
        }

        [Theory]
        [InlineData("BiCai_ECO_ASIA", "eco00000", "ST,GS, 1.250 kg\r\n")]   // the poll carries the tare in grams
        [InlineData("ACS_G310", "$", "1.250")]
        [InlineData("ZhiQi_SMART", "\u0011", "WTS  1.250 kg\r\n")]
        [InlineData("ZhongQi_SMART", "\u0011", "WTS  1.250 kg\r\n")]
        [InlineData("DaHua_Acs15AB", "P", "   1.250    \r\n")]
        [InlineData("DaHua_15AB_CeShi", "P", "   1250            \r\n")]
        public void PolledScaleShowsTheReplyToThePollJustSent(string type, string poll, string reply)
        {
            weightCalculateFactory.Close(type);
            using (var pty = new PtyPair(9600))
            {
                weightCalculateFactory.ScaleInit(type, ComParams(pty.DriverPort));
                // The scale answers the poll 20 ms after it comes.
                var scale = new Thread(() =>
                {
                    var got = new byte[poll.Length];
                    for (int n = 0; n < got.Length; )
                        n += pty.Device.Read(got, n, got.Length - n);
                    Thread.Sleep(20);
                    pty.Device.Write(reply);
                });
                scale.Start();
                Dictionary<string, string> result;
                weightCalculateFactory.GetScaleReturnParams(type, out result);
                scale.Join();

                Assert.Equal("1.250", result["Weight"]);
                Assert.Equal("True", result["IsStable"]);
                weightCalculateFactory.Close(type);
            }
        }

        [Fact]
        public void WeightThatJumpsAfterSteadyReadingsIsNotStable()
        {
            const string type = "KaiShiAcsAB";
            weightCalculateFactory.Close(type);
            using (var pty = new PtyPair(9600))
            {
                weightCalculateFactory.ScaleInit(type, ComParams(pty.DriverPort));
                for (int i = 0; i < 5; i++)
                    Poll(pty, "   1250            \r\n", type);
                Assert.Equal("True", Poll(pty, "   1250            \r\n", type)["IsStable"]);

                var jumped = Poll(pty, "   2000            \r\n", type);
                Assert.Equal("2.000", jumped["Weight"]);
                Assert.Equal("False", jumped["IsStable"]);
                weightCalculateFactory.Close(type);
            }
        }

        [Fact]
        public void KgToJinSettingDoublesTheWeight()
        {
            weightCalculateFactory.Close(ScaleType);
            using (var pty = new PtyPair(9600))
            {
                weightCalculateFactory.ScaleInit(ScaleType, ComParams(pty.DriverPort, "1"));

                Assert.Equal(2.5m, decimal.Parse(Poll(pty, "WTS  1.250 kg\r\n")["Weight"]));

                weightCalculateFactory.Close(ScaleType);
            }
        }

        [Fact]
        public void NegativeWeightWithSpacesAfterTheSignIsRead()
        {
            weightCalculateFactory.Close("TScale");
            using (var pty = new PtyPair(9600))
            {
                weightCalculateFactory.ScaleInit("TScale", ComParams(pty.DriverPort));
                Assert.Equal("-0.125", Poll(pty, "ST,NT,-  0.125,kg\r", "TScale")["Weight"]);

                weightCalculateFactory.Close("TScale");
            }
        }

        [Fact]
        public void ScaleListsFollowThePosAndFreshFlags()
        {
            var pos = weightCalculateFactory.GetWeightSacleTypeList();
            Assert.Equal("0", pos.Rows[0]["ScaleType"]);
            Assert.Single(pos.Select("ScaleType = 'ZhiQi_SMART'"));
            Assert.Empty(pos.Select("ScaleType = 'QingSongBai_ACS_15B'"));   // IsPosPc = false

            var fresh = weightCalculateFactory.GetWeightSacleTypeFreshList();
            Assert.Single(fresh.Select("ScaleType = 'QingSongBai_ACS_15B'"));  // IsFreshPick = true
            Assert.Empty(fresh.Select("ScaleType = 'ZhiQi_SMART'"));
        }

        [Fact]
        public void FactoryPicksTheScaleBySettingNameAndNoneForAnUnknownName()
        {
            weightCalculateFactory.Close(ScaleType);
            Assert.Null(weightCalculateFactory.GetInstance("NO_SUCH_SCALE", ComParams("/nonexistent")));

            weightCalculateFactory.ScaleInit("zhiqi_smart", ComParams("/nonexistent"));
            Assert.IsType<ZhiQi_SMART>(weightCalculateFactory.GetInstance());
            weightCalculateFactory.Close(ScaleType);
        }
    }
}
