using System.Text;
using IxtaLor;
using Xunit;

namespace Devices.Tests
{
    public class CustomerDisplayTests
    {
        [Fact]
        public void SerialDisplayWritesThePriceFrameForTheAmount()
        {
            using (var pty = new PtyPair(2400))
            {
                // As the POS does: instance by the Customer_Display_Type setting, the port copied on.
                IIxtaLor display = CustomerDisplayFactory.GetInstance("LED8".ToUpper());
                display.CustomerDisplayInfo.PortName = pty.DriverPort;

                Assert.True(display.Open(pty.DriverPort));
                Assert.True(display.DisplayData("12.50", "PRICE"));

                // clear, PRICE lamp (ESC s 1), then ESC Q A <amount> CR; WriteLine adds "\n" to each
                Assert.Equal("\x0C\n\x1Bs1\n\x1BQA12.50\r\n", Encoding.ASCII.GetString(pty.ReadAll()));
                display.Close();
            }
        }

        [Fact]
        public void DrawerOpensThroughTheDisplayAfterAnAmountWasShown()
        {
            using (var pty = new PtyPair(2400))
            {
                var display = new VF_VFD8CV();
                display.CustomerDisplayInfo.PortName = pty.DriverPort;

                Assert.True(display.Open(pty.DriverPort));
                Assert.True(display.DisplayData("12.50", "PRICE"));
                pty.ReadAll();

                // STX 'M' opens the drawer; WriteLine adds "\n"
                Assert.True(display.OpenCurrencyBox());
                Assert.Equal("\x02M\n", Encoding.ASCII.GetString(pty.ReadAll()));
                display.Close();
            }
        }

        [Fact]
        public void DisplayOpensThePortItIsGiven()
        {
            // No port name in the display's settings: Open's argument names the port.
            foreach (IIxtaLor display in new IIxtaLor[] { new CD7110CustomDisplay(), new WincorBA63_1Customerdiplay(), new HISENSE_CL5000B(),
                new HISENSE_VC110(), new LED8(), new PD9000ACustomerdisplay(), new VF_VFD8CV(), new VFD8C_LED8C() })
            using (var pty = new PtyPair(9600))
            {
                Assert.True(display.Open(pty.DriverPort));
                Assert.True(display.OpenCurrencyBox());
                Assert.Equal("\x02M\n", Encoding.ASCII.GetString(pty.ReadAll()));
                display.Close();
            }
            // These two have no drawer command: the port they open is the given one.
            foreach (IIxtaLor display in new IIxtaLor[] { new ANYPOS_500_CD320(), new WINTEC_CD110() })
            using (var pty = new PtyPair(9600))
            {
                Assert.True(display.Open(pty.DriverPort));
                display.Close();
            }
        }

        [Fact]
        public void FactoryPicksTheDriverBySettingNameInAnyCase()
        {
            Assert.IsType<LED8_Customer_Display>(CustomerDisplayFactory.GetInstance("LED8_Customer_Display".ToUpper()));
            Assert.IsType<WincorBA63_1Customerdiplay>(CustomerDisplayFactory.GetInstance("wincorba63_1customerdiplay"));
        }

        [Fact]
        public void FactoryAnswersNullForAnUnknownName()
        {
            Assert.Null(CustomerDisplayFactory.GetInstance("NO_SUCH_DISPLAY"));
        }
    }
}
