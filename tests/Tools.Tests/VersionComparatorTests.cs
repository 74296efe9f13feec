using EllaDex.Global;
using Xunit;

namespace Tools.Tests
{
    public class VersionComparatorTests
    {
        [Theory]
        [InlineData("V10.2019.04.30.02", "V10.2019.04.30.01", 1)]   // Vxx.yyyy.mm.dd.nn: by the whole number
        [InlineData("V10.2018.12.31.09", "V10.2019.01.01.01", -1)]
        [InlineData("V20.29.15.20220930", "V20.29.16.20221001", -1)]  // Vxx.n.n.yyyyMMdd: by the first three parts
        [InlineData("V20.30.1.20220101", "V20.29.16.20221001", 1)]
        [InlineData("V20.29.15.20221231", "V20.29.15.20220930", 0)]   // the date part is not compared
        [InlineData("V20.1.1.20200101", "V10.2019.04.30.01", 1)]      // the newer format is always later
        public void Compare_OrdersBothVersionFormats(string one, string two, int expected)
        {
            Assert.Equal(expected, VersionComparator.Compare(one, two));
        }

        [Fact]
        public void Compare_RefusesAnUnknownFormat()
        {
            Assert.Throws<System.Exception>(() => VersionComparator.Compare("1.0.0.0", "V10.2019.04.30.01"));
        }
    }
}
