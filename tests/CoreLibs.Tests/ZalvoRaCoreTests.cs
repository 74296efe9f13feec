using Quanerel.Core;
using ZalvoRa.Core;
using Xunit;

namespace CoreLibs.Tests
{
    public class ZalvoRaCoreTests
    {
        [Fact]
        public void ConnStringIsDecryptedProviderDroppedAndTestSuffixCut()
        {
            string pwd = Security.EncryptDES("s3cret", "DES_KEY_");
            string conf = "Provider=SQLOLEDB.1;Data Source=127.0.0.1;pwd={" + pwd + "};Initial Catalog=Shop_test;User ID=sa";
            Assert.Equal("Data Source=127.0.0.1;pwd=s3cret;Initial Catalog=Shop;User ID=sa", FileOperUtil.DecryConnString(conf, true));
            Assert.Equal("Data Source=127.0.0.1;pwd=s3cret;Initial Catalog=Shop_test;User ID=sa;MultipleActiveResultSets=true", FileOperUtil.DecryConnString(conf, false));
        }

        [Fact]
        public void ConnStringWithoutProviderIsDecryptedAndTestSuffixCut()
        {
            string pwd = Security.EncryptDES("s3cret", "DES_KEY_");
            string conf = "Data Source=127.0.0.1;pwd={" + pwd + "};Initial Catalog=Shop_test;User ID=sa";
            Assert.Equal("Data Source=127.0.0.1;pwd=s3cret;Initial Catalog=Shop;User ID=sa", FileOperUtil.DecryConnString(conf, true));
        }
    }
}
