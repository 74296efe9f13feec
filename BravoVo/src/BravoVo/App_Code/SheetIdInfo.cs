/*
 * Generates sheet numbers for sales, member recharges and service items, keeping the last number
 * of each kind in a static cache. GetSheetID seeds the sale cache from the higher of the local and
 * server maxima, and getNewSheetId either draws a random unused serial or asks NewSheetId to
 * increment the cache. The recharge and service variants increment their caches the same way. When
 * a cache is empty they fall back to reading both stores and letting getSheetValue pick the next
 * four-digit count. The increment methods return a number without storing it, so a cache advances
 * only when a caller assigns the result back.
 */
using System.Collections.Generic;
using Quanerel.Core;
using CybeLix;
using MiraRen;
using JalnoVo;
using BravoVo.UserControls.RetailPos;
using PelroTor;

namespace BravoVo.App_Code
{
    /// <summary>
    /// Builds sequential or random sale, member-recharge and service sheet numbers, all shaped
    /// prefix + org + yyMMdd + till + 4-digit count.
    /// </summary>
    public class SheetIdInfo
    {
        //保存当前销售编号
        private static string _keepSheetId = "";
        /// <summary>
        /// Shared last sale number; GetSheetID fills it and NewSheetId reads it, clearing it when a
        /// duplicate is found.
        /// </summary>
        public static string KeepSheetId
        {
            get { return _keepSheetId; }
            set
            {
                // With random numbering enabled, assignments are ignored, so KeepSheetId stays at
                // its last value, empty unless set earlier.
                if (BufferList.GetSysSettingById("Retail_Retail_IdRandom").Value != "1")
                {
                    _keepSheetId = value;
                }
            }
        }

        /// <summary>
        /// Leaves an existing cache untouched, so the stores are queried only after the cache has
        /// been cleared.
        /// </summary>
        public static void GetSheetID()
        {
            // Runs only once per cache; NewSheetId clears the cache to force it again.
            if (!string.IsNullOrEmpty(KeepSheetId)) return;

            RetailDao retailDao = new RetailDao();
            string dataId = System.DateTime.Now.ToString("yyMMdd");
            string branchId = BufferList.GetSysSettingById("Retail_POSBanchId").Value;
            string systemId = new BranchDao().Load(branchId).SystemId; //机构号
            string posId = BufferList.GetSysSettingById("Retail_PosId").Value;//获取收银号作为前台判断流水号重置条件

            // The local lookup key joins org, date and till with ';', the same key sent to the
            // server.
            string localSheetId = retailDao.GetLocalMaxFlowId(systemId + ";" + dataId + ";" + posId);
            string serviceSheetId = string.Empty;
            if (MenuSetting.MainMenuForm.isInternet)
            {
                string param = systemId + ";" + dataId + ";" + posId;
                RetailClient client = new RetailClient();
                //posId表示当前销售收银桌号
                serviceSheetId = client.GetSheetIdService(param);
                // The raw server answer is saved as Pos_SheetID so later offline runs can compare
                // against it.
                BufferList.UpdateSessting("Pos_SheetID", serviceSheetId, true, "", "", "");
                // Keeps the larger of local and server maxima by ordinal string compare, which
                // needs equal-length ids.
                serviceSheetId = string.Compare(localSheetId, serviceSheetId) > 0 ? localSheetId : serviceSheetId;
            }
            else
            {
                // Offline, the server maximum saved by an earlier online run replaces the live
                // query.
                string localKeepSheetId = BufferList.GetSysSettingById("Pos_SheetID").Value;
                // Characters 6–11 are taken as the date; a cached id dated in the future is
                // discarded.
                if (!string.IsNullOrEmpty(localKeepSheetId) && localKeepSheetId.Substring(6, 6).VarToInt() > dataId.VarToInt())
                {
                    //服务端时间有过回调现象,导致系统产生超前的销售单号,本地缓存从而生成超前账面的数据
                    localKeepSheetId = string.Empty;
                }
                serviceSheetId = string.Compare(localSheetId, localKeepSheetId) > 0 ? localSheetId : localKeepSheetId;
            }

            // With daily reset enabled, a maximum from another day is dropped so numbering
            // restarts.
            if (!string.IsNullOrEmpty(serviceSheetId) && BufferList.GetSysSettingById("Retail_Retail_IdReset").Value == "1" && serviceSheetId.Substring(6, 6) != dataId)
            {
                //说明配置了每日重新生成销售单号
                serviceSheetId = string.Empty;
            }

            // With reset "1" and a maximum from today, the id passes through unchanged.
            if (!string.IsNullOrEmpty(serviceSheetId) && BufferList.GetSysSettingById("Retail_Retail_IdReset").Value == "0")
            {
                // Only when reset is "0" the id is rebuilt with today's date and the last four
                // digits, e.g. …0042 becomes RT+org+today+till+0042.
                serviceSheetId = "RT" + systemId + dataId + posId + serviceSheetId.Substring(serviceSheetId.Length - 4, 4).PadLeft(4, '0');
            }

            // An empty result leaves the cache empty, so NewSheetId then starts the day at 0001
            // and the next GetSheetID queries the stores again.
            KeepSheetId = serviceSheetId;
        }

        //保存当前维护售编号
        public static string KeepVipSheetId = "";
        /// <summary>
        /// 获取维护售编号
        /// </summary>
        /// <returns></returns>
        public static string GetVipRechargeSheetID()
        {
            RetailDao retailDao = new RetailDao();
            string dataId = System.DateTime.Now.ToString("yyMMdd");

            string branchId = BufferList.GetSysSettingById("Retail_POSBanchId").Value;
            string systemId = new BranchDao().Load(branchId).SystemId; //机构号
            // Keeps the last three characters of the org number; shorter values throw.
            systemId = systemId.Substring(systemId.Length - 3, 3);  //3位机构号
            string posId = BufferList.GetSysSettingById("Retail_PosId").Value;
            string localSheetId = "";

            // Recharge numbers use the three-digit org and no separators in the key, unlike the
            // sale lookup.
            localSheetId = retailDao.GetLocalVipMaxFlowId(systemId + dataId + posId);

            string serviceSheetId = "";
            try
            {
                if (MenuSetting.MainMenuForm.isInternet)
                {
                    VipClient client = new VipClient();
                    serviceSheetId = client.GetVipPrintService(systemId + dataId + posId);
                }
            }
            catch (System.Exception ex)
            {
                // A failed server call leaves serviceSheetId empty, so only the local maximum
                // counts.
                System.Console.WriteLine(ex.Message);
            }
            string idStr = "";
            // An empty string sorts below any id, so an empty side always loses; if both are
            // empty, getSheetValue returns 0001.
            if (string.Compare(localSheetId, serviceSheetId) > 0)
            {
                // Continues from whichever of local and server maximum compares higher.
                idStr = getSheetValue(dataId, localSheetId);
            }
            else
            {
                idStr = getSheetValue(dataId, serviceSheetId);
            }
            // The till id is trimmed here but not in the lookup key above.
            return "VR" + systemId + dataId + posId.Trim() + idStr;
        }
        /// <summary>
        /// Returns only the four-digit counter that follows CurrentSheetId; callers add prefix,
        /// org, date and till.
        /// </summary>
        public static string getSheetValue(string DataId, string CurrentSheetId)
        {
            // No previous number starts the day at 0001.
            if (CurrentSheetId == "")
                return "0001";

            RetailDao retailDao = new RetailDao();
            string idStr = "";
            string idReset = BufferList.GetSysSettingById("Retail_Retail_IdReset").Value;//获取是否每日重新生成编号重置判断
            // The last four characters must be digits, otherwise Convert.ToInt32 throws.
            int countId = System.Convert.ToInt32(CurrentSheetId.Substring(CurrentSheetId.Length - 4, 4));
            // The counter wraps from 9999 back to 0001, so more than 9999 numbers per day repeat.
            if (countId != 9999)
            {
                // For example, 0041 gives 42, which is padded to "0042".
                idStr = (countId + 1).ToString().PadLeft(4, '0');
            }
            else
            {
                idStr = "0001";
            }
            //如果配置了每日重置流水号
            if (idReset == "1" && CurrentSheetId.Substring(5, 6) != DataId)
            {
                // With daily reset "1", the date is read from characters 5–10. That is where it
                // sits after a two-letter prefix and a three-digit org. Any other value there
                // restarts at 0001.
                idStr = "0001";
            }
            return idStr;
        }

        private static System.Random rand = new System.Random(); //POS唯一单号使用
        public static string GetUniqueSerial()
        {
            //唯一流水号
            RetailDao retailDao = new RetailDao();
            // The branch comes from the logged-in user here, not from the Retail_POSBanchId
            // setting.
            string branchId = User.posBranchId;
            string systemId = new BranchDao().Load(branchId).SystemId; //机构号
            systemId = systemId.Substring(systemId.Length - 3, 3);  //3位机构号
            string idStr = "";
            string posId = BufferList.GetSysSettingById("Retail_PosId").Value;//获取收银号
            bool exist = true;
            while (exist)
            {
                // Next(999999) yields 0 to 999998, and PadRight fills on the right, e.g. 42
                // becomes "420000", so the tail is always six digits. The till is left-padded,
                // e.g. "5" becomes "05".
                idStr = "RT" + systemId + System.DateTime.Now.ToString("yyMMdd")
                 + posId.PadLeft(2, '0')
                 + rand.Next(999999).ToString().PadRight(6, '0');
                // Retries until the local store has no such number.
                exist = retailDao.ExistPosSheetId(idStr);
            }
            return idStr;
        }

        public static string getNewSheetId()
        {
            Share.Log("getNewSheetId()----开始", true);
            // Random numbering bypasses the sale cache entirely.
            if (BufferList.GetSysSettingById("Retail_Retail_IdRandom").Value == "1")
                return GetUniqueSerial();
            else
                return NewSheetId();
        }

        //获取顺序单号（强制激活）
        private static string NewSheetId()
        {
            string idStr = "";
            // Increments the cached number's last four digits, e.g. …0041 becomes …0042; at 9999
            // or with no cache it restarts at 0001.
            if (!string.IsNullOrEmpty(KeepSheetId) && System.Convert.ToInt32(KeepSheetId.Substring(KeepSheetId.Length - 4, 4)) != 9999)
            {
                string countStr = (System.Convert.ToInt32(KeepSheetId.Substring(KeepSheetId.Length - 4, 4)) + 1).ToString().PadLeft(4, '0');
                idStr = KeepSheetId.Substring(0, KeepSheetId.Length - 4) + countStr;
            }
            else
            {
                // Reached with an empty cache or a cached count of 9999, and builds today's first
                // number.
                string intCount = "0001";

                SysSettingDao sysDao = new SysSettingDao();
                string dataId = System.DateTime.Now.ToString("yyMMdd");

                string branchId = User.posBranchId;
                string systemId = new BranchDao().Load(branchId).SystemId; //机构号
                string posId = BufferList.GetSysSettingById("Retail_PosId").Value;
                // The full org number is used, as in GetSheetID, not the three-digit form of the
                // other kinds.
                idStr = "RT" + systemId + dataId + posId.Trim() + intCount;
            }
            try
            {
                //验证本地单号是否重复，重复则重新生成单号录入
                if (new RetailDao().ExistPosSheetId(idStr))
                {
                    Share.Log(string.Format("本地单:{0}号重复,系统重新生成单号", idStr), true);
                    string previousSheetId = KeepSheetId;
                    KeepSheetId = "";
                    // Re-seeds the cache from local and server maxima. If that changes the cache,
                    // NewSheetId recurses to increment from the new value.
                    GetSheetID();
                    // Recursion stops once re-seeding yields the same cache value as before.
                    if (KeepSheetId != previousSheetId)
                        return NewSheetId();
                    //最大单号未变化时，从重复单号往后顺延查找未使用的单号
                    int count = System.Convert.ToInt32(idStr.Substring(idStr.Length - 4, 4));
                    // Steps upward one at a time, e.g. a taken 0042 tries 0043, 0044 and so on,
                    // stopping at 9999.
                    while (count < 9999 && new RetailDao().ExistPosSheetId(idStr))
                    {
                        count++;
                        idStr = idStr.Substring(0, idStr.Length - 4) + count.ToString().PadLeft(4, '0');
                    }
                }
            }
            catch
            {
            }

            // Also reached when the duplicate check throws, with idStr as it was when the
            // exception occurred.
            Share.Log(string.Format("生成单号{0}", idStr), true);
            return idStr;
        }

        /// <summary>
        ///   获取维护消费单号（强制激活）
        /// </summary>
        /// <returns></returns>
        public static string GetNewVipRechargeSheetID()
        {
            string idStr = "";
            // With no cached number it reads the maximum from local and server stores.
            if (KeepVipSheetId == "")
            {
                // An empty cache reads both stores, so the first number of a session continues
                // from the stored maximum.
                idStr = GetVipRechargeSheetID();
            }
            else
            {
                string intCount = "0001";
                // The cached value is not updated here; callers must store the returned number in
                // KeepVipSheetId.
                if (System.Convert.ToInt32(KeepVipSheetId.Substring(KeepVipSheetId.Length - 4, 4)) != 9999)
                {
                    string countStr = (System.Convert.ToInt32(KeepVipSheetId.Substring(KeepVipSheetId.Length - 4, 4)) + 1).ToString().PadLeft(4, '0');
                    idStr = KeepVipSheetId.Substring(0, KeepVipSheetId.Length - 4) + countStr;
                }
                else
                {
                    // A cached count of 9999 restarts at 0001 under today's date.
                    SysSettingDao sysDao = new SysSettingDao();
                    string dateId = System.DateTime.Now.ToString("yyMMdd");
                    string branchId = User.posBranchId;
                    string systemId = new BranchDao().Load(branchId).SystemId; //机构号
                    systemId = systemId.Substring(systemId.Length - 3, 3);  //3位机构号
                    // The till id is read through SysSettingDao here rather than the BufferList
                    // settings used elsewhere.
                    string posId = sysDao.Load("Retail_PosId").Value;
                    idStr = "VR" + systemId + dateId + posId.Trim() + intCount;
                }
            }
            return idStr;
        }

        //保存当前服务商品所有单编号
        public static string KeepServiceSheetId = "";
        /// <summary>
        /// 获取维护消费单号（强制激活）
        /// </summary>
        /// <returns></returns>
        public static string GetNewServiceItemSheetID(string type)
        {
            // Same increment-or-seed pattern as the recharge numbers, but with the caller's type
            // as the prefix and KeepServiceSheetId as the cache.
            string idStr = "";
            if (KeepServiceSheetId == "")
            {
                idStr = GetServiceItemSheetID(type);
            }
            else
            {
                string intCount = "0001";
                if (System.Convert.ToInt32(KeepServiceSheetId.Substring(KeepServiceSheetId.Length - 4, 4)) != 9999)
                {
                    string countStr = (System.Convert.ToInt32(KeepServiceSheetId.Substring(KeepServiceSheetId.Length - 4, 4)) + 1).ToString().PadLeft(4, '0');
                    idStr = KeepServiceSheetId.Substring(0, KeepServiceSheetId.Length - 4) + countStr;
                }
                else
                {
                    SysSettingDao sysDao = new SysSettingDao();
                    string dateId = System.DateTime.Now.ToString("yyMMdd");
                    string branchId = User.posBranchId;
                    string systemId = new BranchDao().Load(branchId).SystemId; //机构号
                    systemId = systemId.Substring(systemId.Length - 3, 3);  //3位机构号
                    string posId = sysDao.Load("Retail_PosId").Value;
                    // The type string takes the place of the fixed "VR" or "RT" prefix.
                    idStr = type + systemId + dateId + posId.Trim() + intCount;
                }
            }
            return idStr;
        }
        /// <summary>
        /// 获取维护消费单号
        /// </summary>
        /// <returns></returns>
        public static string GetServiceItemSheetID(string type)
        {
            ServiceItemsDao ServiceItemsDao = new ServiceItemsDao();
            string dataId = System.DateTime.Now.ToString("yyMMdd");
            string branchId = BufferList.GetSysSettingById("Retail_POSBanchId").Value;
            string systemId = new BranchDao().Load(branchId).SystemId; //机构号
            systemId = systemId.Substring(systemId.Length - 3, 3);  //3位机构号
            string posId = BufferList.GetSysSettingById("Retail_PosId").Value;
            string localSheetId = "";

            // The local maximum is filtered by type, so each prefix keeps its own counter.
            localSheetId = ServiceItemsDao.GetLocalServiceItemFlowId(systemId + dataId + posId, type);

            string serviceSheetId = "";
            try
            {
                if (MenuSetting.MainMenuForm.isInternet)
                {
                    // A failed server query is ignored and the local maximum alone is used.
                    serviceSheetId = new RetailClient().GetServiceItemsSheetId(systemId + dataId + posId, type);
                }
            }
            catch (System.Exception)
            {
            }
            string idStr = "";
            // Continues from the higher of local and server maxima, with empty on both sides
            // giving 0001.
            if (string.Compare(localSheetId, serviceSheetId) > 0)
            {
                idStr = getSheetValue(dataId, localSheetId);
            }
            else
            {
                idStr = getSheetValue(dataId, serviceSheetId);
            }
            // Assembled as type, three-digit org, date, trimmed till and the four-digit counter.
            return type + systemId + dataId + posId.Trim() + idStr;
        }

        //保存每个收银桌号的挂单数据（由于可能造成其他功能不太稳定，暂时保留字段未使用）
        public static Dictionary<Retail, List<ItemSellDetailEntry>> HoldList = new Dictionary<Retail, List<ItemSellDetailEntry>>();
    }
}
