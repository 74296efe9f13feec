/*
 * Reads the store customer id from the app settings when the class loads, and on first use asks
 * the shop WCF service for the matching online customer id. A non-empty answer is kept in a static
 * field and returned on later reads, so the remote call is not repeated.
 */
using Quanerel.Core;
using BravoVo.App_Code;
using BravoVo.Setting;
using BravoVo.WCF.Common;
using MireLio.Contract.IShopService;
using ElleRio.BaseInfo;
using ElleRio;
using ElleRio.Upgrade;
using MireLio.Contract.Upgrade;

namespace BravoVo
{

    public class CityPlatFormGlobal
    {
        /// <summary>
        /// App-settings key that holds the store customer id.
        /// </summary>
        public const string CustId = "CustId";

        /// <summary>
        /// 当前门店客户号
        /// </summary>
        public static string custId = BaseUtil.VarToStr(ConfigUtil.GetAppSettingValue(CustId));

        /// <summary>
        /// Starts empty, so the first read of OnLineCustId goes to the service. If the service
        /// returns an empty string, the next read calls it again.
        /// </summary>
        private static string onLineCustId = string.Empty;

        /// <summary>
        /// 商城：和财务之间数据交互     当前客户是123456，则线上客户是123456-001
        /// 快码门店：注册用户为123456
        /// </summary>
        public static string OnLineCustId
        {
            get
            {
                // With no store customer id configured, the result is an empty string and no
                // service call is made.
                if (string.IsNullOrEmpty(custId))
                    return "";
                else if (!string.IsNullOrEmpty(onLineCustId))
                {
                    return onLineCustId;
                }
                else
                {
                    IShopWCFService proxy = ChannelService.BuilderService<IShopWCFService>(true);
                    onLineCustId = proxy.GetOnlineCustIdByCustId(custId);
                    return onLineCustId;
                }

            }
        }
    }
}
