/*
 * Builds a sample registration, creates an access token from its fields, and submits both through
 * an ITellaVan proxy.
 */
using TellaVan.Model;
using TellaVan;

namespace BelneFen{
    public class ServiceTest{
        public void TestWcf(){
            ITellaVan proxy = null;
            RegInfo regInfo = new RegInfo()
            {
                BusinessType = "服装专卖",
                CityName = "九江",
                Contacter = "测试联系人",
                ContacterMobileNum = "13800000000",
                CustId = "00000000-0000-0000-0000-000000000001",
                CustName = "示例服饰旗舰店",
                DbInstanceName = "demo01",
                DbName = "shopdb",
                DbSrvName = "demo01-PC",
                DBVersion = "ProductVersion:10.50.1600.1;ProductLevel:RTM;Edition:Enterprise Edition;EngineEdition:3",
                HardDiskCode = "WD-EXAMPLE000001",
                MacCode = "00:00:5E:00:53:01",
                LoginPageUrl = "http://203.0.113.87/shopdb/login.aspx",
                MaskLoginPref = "demo01_",
                ProvinveName = "江西",
                ResellerId = "001"
            };
            // The token is generated from the registration's customer id, name, instance,
            // database, disk and MAC values plus two literal strings, so the token and the
            // registration refer to the same sample values.
            AccessToken token = AccessToken.GenToken(regInfo.CustId, regInfo.CustName, regInfo.DbInstanceName, regInfo.DbName, regInfo.HardDiskCode, regInfo.MacCode, "203.0.113.87", "9001");
            proxy.AddRegInfo(regInfo, token);
        }
    }
}
