/*
 * Holds process-wide retail state for the point-of-sale client in static fields: system settings,
 * print templates, currencies, payment methods, hotkeys, category and item lists, and bank-card
 * counters. Most lookups are lazy. A getter or Get method loads from a business-layer class on
 * first use and keeps the result until ResetBufferList or a clear method nulls or empties the
 * backing field. Nearly every flag property goes through GetSysSettingById, which reads the
 * settings table that SysSettingDt loads on demand. UpdateSessting writes both that in-memory
 * table and the store. Some loaders depend on others: LoadCanRetailCls filters against canShowCls,
 * so LoadCanShowCls needs to run first.
 */
using JalnoVo;
using DorraVik;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System;
using Quanerel.Core;
using Newtonsoft.Json;
using System.Text;
using System.Web.Script.Serialization;
using BravoVo.CameraAI;
using CybeLix;
using VelleVel;
using BarcodeLib;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.App_Code
{
    /// <summary>
    /// 零售缓存
    /// </summary>
    public class BufferList
    {
        //记录小二免费打印次数
        public static int FreeTimes = 0;
        //校验是否消费完成后再请求小二支付码
        public static bool IsPayEvtatixBarcode = false;
        //小二支付码
        public static string PayEvtatixBarcode = string.Empty;
        //判断是否开启打印
        public static bool isPosPrint = true;
        public static bool isPosWeights = true;
        //币种列表
        private static List<Currency> currencyList = null;
        //支付方式
        private static List<Payment> PaymentList = null;

        public static CybeLix.EvtatixPalyAisleEntity EvtatixPalyAisle { get; set; }
        /// <summary>
        /// ERPToKM 用来标识开关
        /// </summary>
        public static ERPSwitchDtoData ErpSwitchTdo { get; set; } = new ERPSwitchDtoData();
        //小二支付方式
        public static List<Payment> EvtatixPaymentList = null;
        //系统配置参数
        public static DataTable sysSettingDt;
        //取货方式
        public static DataTable PickUpTypeDt;

        //当前收银机允许操作的品类
        public static HashSet<string> canShowClsHashSet = new HashSet<string>();

        /// <summary>
        /// Public list rebuilt by LoadCanShowCls, which also replaces canShowClsHashSet from it;
        /// assigning this list anywhere else leaves the hash set holding the old contents.
        /// </summary>
        public static List<string> canShowCls = new List<string>();
        /// <summary>
        /// Filled by LoadPosSettingDisplayItem with trimmed item ids; PosSettingNotRetailItem may
        /// end up referring to this same list instance.
        /// </summary>
        public static List<string> PosSettingNotShowItem = new List<string>();
        //零售时存储不可销售品项
        public static List<string> PosSettingNotRetailItem = new List<string>();
        //零售时可销售品类
        public static List<string> canRetailCls = new List<string>();

        //获取特殊预约品项
        public static List<Item> reserveItem;
        //分类排序的品项
        public static List<Item> clsSortItem;

        /// <summary>
        /// 允许删除
        /// </summary>
        public static bool allowRetailCancel = true;
        /// <summary>
        /// 样例数据百分比 百分之多少就不允许操作
        /// </summary>
        public static double allowPercent = 50;
        /// <summary>
        /// 样例 最多张数
        /// </summary>
        public static double allowSalesCount = 100;
        /// <summary>
        /// 张数上限
        /// </summary>
        public static double SheetItemCount = 0;
        // 输入内容
        public static string LastInputTxt = "";
        /// <summary>
        /// 门店编码错误次数
        /// </summary>
        public static double SheetErrorCount = 0;
        /// <summary>
        /// pos机返流百分比
        /// </summary>
        public static double SheetPercent = 70;
        /// <summary>
        /// tiem间隔
        /// </summary>
        public static DateTime lastTime = DateTime.Now;
        /// <summary>
        /// 小精灵推送
        /// </summary>
        public static EvtatixAdvertsResult evtatixAdvertsResult = null;
        /// <summary>
        /// Loaded lazily by getSysHotKeyConfigs; setting it back to null makes the next call
        /// reload.
        /// </summary>
        public static List<JalnoVo.SysHotKeyConfig> sysHotKeyConfigs;

        #region 打印模板

        /// <summary>
        /// Backing cache for PosTemplates; it holds a template only after a configured id has been
        /// looked up, and ResetBufferList clears it.
        /// </summary>
        private static POSTemplate posTemplates;

        /// <summary>
        /// 获取打印模板（普通）
        /// </summary>
        public static POSTemplate PosTemplates
        {
            get
            {
                // Only a non-null result is cached, so while PrintType is empty or "4" the setting
                // is read again on every access.
                if (posTemplates != null)
                    return posTemplates;
                string id = GetSysSettingById("PrintType").Value;
                if (id == "" || id == "4")//（“”表示没有配置）
                    return null;
                // GetPOSTemplateFromCacheById never returns null, so a configured id with no
                // matching row caches an empty template, and no reload happens until
                // ResetBufferList.
                posTemplates = GetPOSTemplateFromCacheById(id, PosTemplatesAllCache);
                return posTemplates;
            }
        }


        /// <summary>
        /// Backing cache for PosTemplatesCook, filled the same way as posTemplates from the shared
        /// PosTemplatesAllCache table.
        /// </summary>
        private static POSTemplate posTemplatesCook;
        /// <summary>
        /// 获取打印模板（厨打部分）
        /// </summary>
        public static POSTemplate PosTemplatesCook
        {
            get
            {
                if (posTemplatesCook != null)
                    return posTemplatesCook;
                string id = GetSysSettingById("CookPrintType").Value;
                if (id == "" || id == "4")//（“”表示没有配置）
                    return null;
                // Same lookup as the normal template but driven by CookPrintType; an unmatched id
                // here also caches an empty template.
                posTemplatesCook = GetPOSTemplateFromCacheById(id, PosTemplatesAllCache);
                return posTemplatesCook;
            }
        }

        /// <summary>
        /// Setting an empty table rather than null still forces a reload, since SysSettingDt and
        /// PosTemplatesAllCache reload on zero rows. The cook template, cash app list, hotkeys, Evtatix
        /// payments, software auths and category lists are kept.
        /// </summary>
        public static void ResetBufferList()
        {
            currencyList = null;
            sysSettingDt = new DataTable();
            PickUpTypeDt = null;
            PaymentList = null;
            posTemplates = null;


            posTemplatesAllCache = new DataTable();
        }

        /// <summary>
        /// Starts from cached categories whose PosSale is not "1", then drops each one whose id
        /// starts, case-insensitively, with any ClsId in the hidden-category table.
        /// </summary>
        public static void LoadCanShowCls()
        {
            canShowCls = MiraRen.ItemClsDAO.CachedCls.Where(a => a.PosSale != "1").Select(a => a.Id).ToList();
            var dt = (new DorraVik.SysSettingBLL()).GetItemOrClsDisplay(ItemDisplayEnum.Cls);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < canShowCls.Count; i++)
                {
                    // Prefix match: a hidden ClsId of "01" removes both "01" and "0102".
                    if (dt.Rows.Cast<DataRow>().Any(a => canShowCls[i].ToLower().StartsWith(BaseUtil.VarToStr(a["ClsId"]).ToLower())))
                    {
                        canShowCls.RemoveAt(i);
                        // Steps back after RemoveAt so the element that shifted into index i is
                        // also checked.
                        i--;
                    }
                }
            }
            // Rebuilt only after the list is final, so hash-set lookups agree with canShowCls.
            canShowClsHashSet = new HashSet<string>(canShowCls);
        }
        //pos设置中不显示的品项
        public static void LoadPosSettingDisplayItem()
        {
            // Both lists are replaced rather than cleared, so anyone holding the old instances
            // keeps the old contents.
            PosSettingNotShowItem = new List<string>();
            PosSettingNotRetailItem = new List<string>();

            var dt = (new DorraVik.SysSettingBLL()).GetItemOrClsDisplay(ItemDisplayEnum.Item);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Ids are trimmed so padded values from the table compare equal to plain item ids.
                dt.Rows.Cast<DataRow>().ToList().ForEach(x => PosSettingNotShowItem.Add(BaseUtil.VarToStr(x["ItemId"]).Trim()));
            }
            if (PosSettingNotShowItem != null && PosSettingNotShowItem.Any() && GetSysSettingById("System_NoShowClsRetailflag").Value != "1")
            {
                // This shares one instance rather than copying it. When System_NoShowClsRetailflag
                // is not "1", items hidden from display also become non-retail; otherwise the
                // retail list stays empty.
                PosSettingNotRetailItem = PosSettingNotShowItem;
            }
        }
        //获取可以零售的品类
        public static void LoadCanRetailCls()
        {
            // Starts from the same PosSale filter as LoadCanShowCls.
            canRetailCls = MiraRen.ItemClsDAO.CachedCls.Where(a => a.PosSale != "1").Select(a => a.Id).ToList();
            if (GetSysSettingById("System_NoShowClsRetailflag").Value != "1")
                canRetailCls = canRetailCls.Where(a => canShowCls.AsParallel().Contains(a)).ToList();

        }
        //获取特殊预约品项
        public static void LoadReserveItem()
        {
            var posBanchId = GetSysSettingById("Retail_POSBanchId");
            // GetSysSettingById returns an empty Value when the key is absent, so an unset branch
            // leaves reserveItem as it was, possibly null.
            if (posBanchId != null && !string.IsNullOrEmpty(posBanchId.Value))
            {
                reserveItem = new DorraVik.ReserveItemSettingBiz().LoadAll(posBanchId.Value).ToList();
            }
        }
        //加载AI识别品项
        public static void LoadAIItemData()
        {
            // Uses the logged-in user's branch id, not Retail_POSBanchId, and hands the list to
            // the AI scale singleton.
            List<Item> itemList = new DorraVik.ItemBLL().GetAIItemList(User.posBranchId);
            ZHJScaleAI20.Instance().InitItemList(itemList);
        }

        //获取分类排序的品项
        public static void LoadClsSortItem()
        {
            var posBanchId = GetSysSettingById("Retail_POSBanchId");
            // Same guard as LoadReserveItem: without a branch id, clsSortItem keeps its previous
            // value.
            if (posBanchId != null && !string.IsNullOrEmpty(posBanchId.Value))
            {
                clsSortItem = new DorraVik.RetailItemSortSettingBiz().LoadAll(posBanchId.Value).ToList();
            }
        }

        /// <summary>
        /// Backing cache for CashAppList; an empty list counts as not loaded.
        /// </summary>
        private static List<SysSetting> cashAppList;

        public static List<SysSetting> CashAppList
        {
            get
            {
                if ((cashAppList == null) || (cashAppList.Count < 1))
                {
                    // Reads the field directly, so this returns null until something else has
                    // loaded the settings table; it does not trigger the lazy load itself.
                    if ((sysSettingDt == null) || (sysSettingDt.Rows.Count < 1))
                    {
                        return null;
                    }
                    // Matches every setting whose Id begins with cashapp.
                    DataRow[] drs = SysSettingDt.Select(" Id like 'cashapp%'");
                    if ((drs == null) || (drs.Count() < 1))
                    {
                        // No matching rows gives null. Matching rows whose values are all empty
                        // give an empty list, which is rebuilt on the next access.
                        return null;
                    }
                    else
                    {
                        List<SysSetting> sList = new List<SysSetting>();
                        foreach (DataRow dr in drs)
                        {
                            // Settings with an empty value are skipped; Name is always the same
                            // fixed label.
                            if (!string.IsNullOrEmpty(BaseUtil.VarToStr(dr["value"])))
                            {
                                string Id = BaseUtil.VarToStr(dr["Id"]);
                                string Val = BaseUtil.VarToStr(dr["value"]);
                                string Name = "收款小精灵exe名称";
                                sList.Add(new SysSetting() { Id = Id, Value = Val, Name = Name });
                            }
                        }
                        cashAppList = sList;
                        return cashAppList;
                    }
                }
                else
                {
                    return cashAppList;
                }
            }
            set
            {
                cashAppList = value;
            }
        }


        #endregion

        #region 系统配置参数

        /// <summary>
        /// 系统配置参数
        /// </summary>
        private static DataTable SysSettingDt
        {
            get
            {
                // An empty table counts as unloaded, so the settings are fetched again on the next
                // read.
                if (sysSettingDt == null || sysSettingDt.Rows.Count == 0)
                {
                    sysSettingDt = new SysSettingBLL().GetSysSettingDt();
                }
                return sysSettingDt;
            }
            set
            {
                sysSettingDt = value;
            }
        }
        /// <summary>
        /// 是否开启了颜值测试
        /// </summary>
        public static bool PosEnableFaceRecognition
        {
            get
            {
                // Retail_OpenYs on the user overrides the setting and turns this feature off.
                if (PelroTor.User.Retail_OpenYs)
                    return false;
                //0不启用（默认,pos上配置的）
                //1启用云知声
                //2启用bfd
                //3视频采集器
                if (GetSysSettingById("Pos_FaceType").Value == "1" || (GetSysSettingById("Pos_FaceType").Value == "" && GetSysSettingById("Pos_FaceRecognition_Enabled").Value == "1"))
                {
                    return true;
                }
                return false;
            }
            set
            {
                // Writing false stores "0". Because both properties share one key, this also
                // switches off PosEnableFrogFace when Pos_FaceType was "2".
                UpdateSessting("Pos_FaceType", value ? "1" : "0");
            }
        }

        /// <summary>
        /// 是否开启了福禄寿
        /// </summary>
        public static bool PosEnableFrogFace
        {
            get
            {
                if (PelroTor.User.Retail_OpenYs)
                    return false;
                //0不启用（默认,pos上配置的）
                //1启用云知声
                //2启用bfd
                //3视频采集器
                if (GetSysSettingById("Pos_FaceType").Value != "2")
                {
                    return false;
                }
                return true;
            }
            set
            {
                // Writing false stores "0", which also clears the face-recognition mode.
                UpdateSessting("Pos_FaceType", value ? "2" : "0");
            }
        }
        /// <summary>
        /// 小精灵推送返回参数
        /// </summary>
        public static WXOnLineReturnInfo OnLineReturnInfo { get; set; }
        public static string OfflineGiftNo { get; set; }

        public static bool PriceJiaoRound
        {
            get
            {
                // "1".Equals gives false for any other value, including an absent key whose Value
                // is empty.
                return "1".Equals(GetSysSettingById("Jiao_Round_For_NormalGoods").Value);
            }
        }
        /// <summary>
        /// 零售时所有支付方式必须支付完全
        /// </summary>
        public static bool Retail_Must_Balance_Full_Payment
        {
            get
            {
                return "1".Equals(GetSysSettingById("Retail_Must_Balance_Full_Payment").Value);
            }
        }
        /// <summary>
        /// 只销售特殊预约品项
        /// </summary>
        public static bool OnlySaleReserveItem
        {
            get
            {
                return "1".Equals(GetSysSettingById("Only_Sale_Reserve_Item_Flag").Value);
            }
        }

        /// <summary>
        /// 根据Key查找对应的配置值
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static SysSetting GetSysSettingById(string Key)
        {
            // Always returns an object: a missing key yields empty Id and Value, so callers read
            // Value without a null check.
            SysSetting thevalue = new SysSetting();
            thevalue.Id = string.Empty; thevalue.Value = string.Empty;
            // Reading SysSettingDt loads the table first if it is null or empty; null here means
            // the loader itself returned null.
            if (SysSettingDt == null) return thevalue;
            // Rows match by exact, case-sensitive string equality on Id; when several rows share
            // an Id, the first one wins.
            var findRows = SysSettingDt.Rows.Cast<DataRow>().Where(a => a["Id"].ToString() == Key);
            if (findRows.Count() > 0)
            {
                thevalue.Id = findRows.First()["Id"].ToString();
                thevalue.Value = findRows.First()["value"].ToString();
            }
            return thevalue;
        }
        public static bool IsCodeFalg
        {
            get
            {
                // A zero or negative sheet count is treated as 1 so the division never divides by
                // zero.
                double temp = SheetItemCount <= 0 ? 1 : SheetItemCount;
                // Example: 8 errors out of 10 sheets gives 80, which is above the default
                // SheetPercent of 70, so the result is true; 7 of 10 gives 70, which is not above
                // it.
                double per = SheetErrorCount / temp * 100;
                return per > SheetPercent;
            }
        }

        /// <summary>
        /// 更新配置表项中的value值
        /// </summary>
        /// <param name="Id">配置名称</param>
        /// <param name="val">配置值</param>
        /// <param name="ISServer">随设置上传到服务器的配置项</param>
        public static bool UpdateSessting(string Id, string val, bool IsSaveLog = true, string Name = "", string ModifiableFlag = "", string Description = "", bool ISServer = false)
        {
            // The upload flag is registered before the local write.
            if (ISServer)
                new SysSettingBLL().SetUpLoadSysSetting(Id);
            bool isOk = false;
            var findRows = SysSettingDt.Rows.Cast<DataRow>().Where(a => a["Id"].ToString() == Id);
            if (findRows.Count() > 0)
            {
                // An unchanged value returns true at once, skipping the store write and the log.
                if (findRows.First()["value"].ToString() == val) return true;
                // Updated in memory first so GetSysSettingById, which takes the first matching
                // row, sees the new value.
                findRows.First()["value"] = val;
            }
            new SysSettingBLL().UpdateSysSetting(Id, val, Name, ModifiableFlag, Description);

            // A row is appended whether or not one was updated above; when the key is new, this
            // row is what makes the value readable.
            DataRow dr = SysSettingDt.NewRow();
            dr["Id"] = Id;
            dr["value"] = val;
            SysSettingDt.Rows.Add(dr);
            if (IsSaveLog)
            {
                Share.Log("修改系统设置项：" + Id + "为" + val, true);
            }
            // This path returns false, so true means only that the value was already current.
            return isOk;
        }

        /// <summary>
        /// 按系统设置 System_PosAutoStart 登记或撤销开机自启动（同登录结束时的登记）
        /// </summary>
        public static void RegPOSSystem(string regName, string startUpPath)
        {
            // Delegates to the upgrade service's start-up helper.
            new UpgradeService.AppStartUtil().RegPOSSystem(regName, startUpPath);
        }

        #endregion

        #region 汇率
        /// <summary>
        /// 依系统配置取汇率
        /// 标准汇率，现金汇率，当日汇率
        /// </summary>
        /// <returns></returns>
        public static Currency GetCachedExchangeRateById(string Id)
        {
            Currency thevalue = null;
            // Loaded once and reused until ResetBufferList sets the list back to null.
            if (currencyList == null)
                currencyList = new CurrencyBLL().getCurrencyList();
            // Exact Id match without trimming, unlike the payment lookups; no match returns null.
            var findRows = currencyList.Where(a => a.Id == Id);
            if (findRows.Count() > 0)
                thevalue = findRows.First();
            return thevalue;
        }

        /// <summary>
        /// 获取币种列表
        /// </summary>
        /// <returns></returns>
        public static List<Currency> GetCacheExchangeRate()
        {
            // Same lazy load as GetCachedExchangeRateById, sharing one list.
            if (currencyList == null)
                currencyList = new CurrencyBLL().getCurrencyList();
            return currencyList;
        }
        #endregion

        #region 支付方式配置

        /// <summary>
        /// 依系统配置取支付方式
        /// </summary>
        public static void clearPaymentList()
        {
            // The next payment lookup reloads from PaymentBLL; only GetPaymentByList also reruns
            // the ERP merge at that point.
            PaymentList = null;
        }

        /// <summary>
        /// 根据Id查找works
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static Payment GetCachedPaymentById(string Id)
        {
            Payment thevalue = null;
            // Loaded lazily here without the ERP merge that GetPaymentByList performs.
            if (PaymentList == null)
                PaymentList = new PaymentBLL().LoadPosPayMent();
            // Both sides are trimmed, so ids padded with spaces still match; the first match wins
            // and no match gives null.
            var findRows = PaymentList.Where(a => a.Id.Trim() == Id.Trim());
            if (findRows.Count() > 0)
                thevalue = findRows.First();
            return thevalue;
        }

        /// <summary>
        /// 根据名称查找works
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static Payment GetCachedPaymentByName(string Name)
        {
            Payment thevalue = null;
            if (PaymentList == null)
                PaymentList = new PaymentBLL().LoadPosPayMent();
            // Names are compared trimmed and case-sensitive; the first match wins.
            var findRows = PaymentList.Where(a => a.Name.Trim() == Name.Trim());
            if (findRows.Count() > 0)
                thevalue = findRows.First();
            return thevalue;
        }

        /// <summary>
        /// The ERP pay-way merge and ErpSwitchTdo only refresh when this method loads PaymentList.
        /// If GetCachedPaymentById, GetCachedPaymentByName or LoadEvtatixPayment loaded it first, the
        /// list is used without the merge.
        /// </summary>
        public static List<Payment> GetPaymentByList()
        {
            if (PaymentList == null)
            {
                PaymentList = new PaymentBLL().LoadPosPayMent();
                if (PaymentList != null)
                {
                    ERPSwitchDtoData erpSitchDto = null;
                    // GetERPPayWay may replace the list, and it reports the switch settings
                    // through erpSitchDto.
                    PaymentList = EvtatixPayBLL.GetERPPayWay(PaymentList, ref erpSitchDto);
                    ErpSwitchTdo = erpSitchDto;
                    // Falls back to a default object so ErpSwitchTdo is not left null after a
                    // load.
                    if (ErpSwitchTdo == null)
                        ErpSwitchTdo = new ERPSwitchDtoData();
                }
            }
            // Practice mode drops more ids and several named payments on top of the normal filter.
            if (_SysSetting.IsPracticeModel)
                //去除不安全支付
                return PaymentList.Where(a => !"'V', 'E', 'L', 'P', 'T', 'Z', 'F'".Contains(a.Id) && a.Name != "享钱支付" && a.Name != "微信现金券" && a.PosFlag == "1" && !"'W','X','I','J','O','K','U'".Contains(a.Id)).ToList();
            //去除不安全支付
            return PaymentList.Where(a => a.PosFlag == "1" && !"'W','X','I','J','O','K','U'".Contains(a.Id)).ToList();
        }

        /// <summary>
        /// 检测是否已经有小二支付方式
        /// </summary>
        /// <returns></returns>
        public static bool IsHaveEvtatixPaymentList()
        {
            if (EvtatixPaymentList == null || EvtatixPaymentList.Count < 1) return false;
            return true;
        }

        /// <summary>
        /// 增加小二支付方式
        /// </summary>
        /// <param name="thePayment"></param>
        public static void InsertEvtatixPaymentByList(Payment thePayment)
        {
            // Created on the first insert; duplicates are not checked, so adding the same payment
            // twice keeps both entries.
            if (EvtatixPaymentList == null)
            {
                EvtatixPaymentList = new List<Payment>();
            }
            EvtatixPaymentList.Add(thePayment);
        }

        /// <summary>
        /// 根据名称查找works
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static Payment GetEvtatixPaymentByName(string Name)
        {
            Payment thevalue = null;
            // Throws if EvtatixPaymentList is still null. Call LoadEvtatixPayment or
            // InsertEvtatixPaymentByList first.
            var findRows = EvtatixPaymentList.Where(a => a.Name.Trim() == Name.Trim());
            // Trimmed, case-sensitive name match; the first hit wins and no hit gives null.
            if (findRows.Count() > 0)
                thevalue = findRows.First();
            return thevalue;
        }

        /// <summary>
        /// 加载小二达支付
        /// </summary>
        public static void LoadEvtatixPayment()
        {
            if (PaymentList == null)
                PaymentList = new PaymentBLL().LoadPosPayMent();
            // Replaces any entries added by InsertEvtatixPaymentByList. It keeps ids that start
            // with X or T and are longer than one character, so "X1" qualifies but "X" alone does
            // not.
            EvtatixPaymentList = PaymentList.Where(a => (a.Id.StartsWith("X") || a.Id.StartsWith("T")) && a.Id.Length > 1).ToList();
        }
        #endregion

        #region 热键

        /// <summary>
        /// 获取系统所有热键
        /// </summary>
        /// <returns></returns>
        public static List<SysHotKeyConfig> getSysHotKeyConfigs()
        {
            if (sysHotKeyConfigs == null)
            {
                // Loaded once; entries without a KeyCode are dropped.
                sysHotKeyConfigs = new SysHotKeyConfigBll().LoadAll().Where(t => t.KeyCode != null).ToList();
            }
            return sysHotKeyConfigs;
        }



        #endregion


        public static DataTable GetPickUpTypeDt
        {
            get
            {
                // Only null triggers a load, so an empty result stays cached until ResetBufferList
                // sets the field to null.
                if (PickUpTypeDt == null)
                {
                    PickUpTypeDt = (new SysSettingBLL()).LoadPickUpType();
                }
                return PickUpTypeDt;
            }
        }


        public static int UseUnionPay()
        {
            // Counted on every call, whatever the outcome.
            gl_banck_cnt++;
            if (gs_bank_rate == 1)//禁止使用交叉
                return -1;
            if (gs_bank_rate <= 0)//全使用交叉
                return 1;

            // Example: a rate of 0.3 returns -1 when the draw is 0 to 29 (30 of the 100 values)
            // and 1 otherwise; rates above 1 fall through to 1.
            if (gs_bank_rate > 0 && gs_bank_rate < 1)
            {
                // A new Random is created on each call, and draws run from 0 to 99 inclusive.
                var n = (new Random()).Next(0, 100);
                if (n < gs_bank_rate * 100)
                    return -1;
                return 1;//交叉
            }
            return 1;
        }

        /// <summary>
        /// 系统是否可退货
        /// </summary>
        /// <returns></returns>
        public static bool CanBackData()
        {
            // Only the exact value "1" enables returns.
            return GetSysSettingById("Sys_Pos_Back_Data").Value == "1";
        }
        /// <summary>
        /// 微信会员优惠卷车打
        /// </summary>
        /// <returns></returns>
        public static bool CanWxVipPosPrint()
        {
            // Inverted: a setting value of "1" makes this return false, and any other value
            // returns true.
            if (GetSysSettingById("Vip_WxVipPosPrint").Value == "1")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 小票设置的模板
        /// </summary>
        public static DataTable PosTemplatesAllCache
        {
            get
            {
                // Both template getters look up their ids in this one table.
                if (posTemplatesAllCache != null && posTemplatesAllCache.Rows.Count > 0)
                {
                    return posTemplatesAllCache;
                }
                else
                {
                    // The result is stored even when it is empty, and an empty table is fetched
                    // again on the next access.
                    posTemplatesAllCache = new DorraVik.POSTemplateBLL().SelectIdName("");
                    return posTemplatesAllCache;
                }
            }
        }
        //根据模板id获取缓存中的模板对象
        public static POSTemplate GetPOSTemplateFromCacheById(string id, DataTable dt)
        {

            // Starts as a default template so the method never returns null; its fields are filled
            // only when a row matches.
            POSTemplate thevalue = new POSTemplate();
            // id is inserted unquoted into the DataTable filter expression, and only the first
            // matching row is used.
            var findRows = dt.Select(string.Format("Id={0}", id));
            if (findRows.Length > 0)
            {
                thevalue.Id = PosBaseUnit.GetString(findRows[0]["Id"]);
                thevalue.Name = PosBaseUnit.GetString(findRows[0]["Name"]);
                thevalue.TemplateWidth = PosBaseUnit.GetString(findRows[0]["TemplateWidth"]);
                thevalue.SysDefaultFlag = PosBaseUnit.GetString(findRows[0]["SysDefaultFlag"]);
                thevalue.XML = PosBaseUnit.GetString(findRows[0]["XML"]);
                thevalue.TempType = BaseUtil.VarToInt(findRows[0]["TempType"]);
                thevalue.Memo = PosBaseUnit.GetString(findRows[0]["Memo"]);
            }
            return thevalue;

        }
        //缓存pos_template表中的数据
        private static DataTable posTemplatesAllCache;

        /// <summary>
        /// 保存系统附属信息
        /// </summary>
        private static List<SysSoftWareAuth> sysSoftWareAuths = null;
        public static List<JalnoVo.SysSoftWareAuth> SysSoftWareAuths
        {
            get
            {
                if (sysSoftWareAuths == null)
                {
                    // The field is assigned before the rows are read, so the list is built once
                    // per process.
                    sysSoftWareAuths = new List<SysSoftWareAuth>();
                    DataTable dts = new SysSettingBLL().GetSysSoftWareAuth();
                    foreach (DataRow dr in dts.Rows)
                    {
                        // Each Value is decrypted with the row's Name as the key, or with Name
                        // reversed when Description is "1"; for example, a Name of "abc" gives the
                        // key "cba".
                        sysSoftWareAuths.Add(new SysSoftWareAuth()
                        {
                            Id = BaseUtil.VarToStr(dr["Id"]),
                            Name = BaseUtil.VarToStr(dr["Name"]),
                            Value = BaseUtil.VarToStr(dr["Description"]) == "1" ? StreamUtil.Decrypt(BaseUtil.VarToStr(dr["Value"]), new string(BaseUtil.VarToStr(dr["Name"]).ToCharArray().Reverse().ToArray())) : StreamUtil.Decrypt(BaseUtil.VarToStr(dr["Value"]), BaseUtil.VarToStr(dr["Name"])),
                            Description = BaseUtil.VarToStr(dr["Description"])
                        });
                    }
                }
                return sysSoftWareAuths;
            }
        }



        /// <summary>
        /// 软件到期验证：由门店服务端核对授权状态、到期日与机器数，未通过或连不上时返回 false，message 带回原因
        /// </summary>
        public static bool ExpireVerify(ref string message)
        {
            string expireData = string.Empty;
            try
            {
                // A new service channel is built on every call.
                MireLio.Contract.IShopService.IShopWCFService client = WCF.Common.ChannelService.BuilderService<MireLio.Contract.IShopService.IShopWCFService>(true);
                // The service result and its message are returned as is; expireData is received
                // but not passed back to the caller.
                return client.GetSysSoftWareAuthInfo(ref message, ref expireData);
            }
            catch (Exception ex)
            {
                // Any exception, including a connection failure, becomes false, with the reason
                // appended to a fixed prefix.
                message = "软件授权验证失败：" + ex.Message;
                return false;
            }
        }

        //银联专用
        public static string gs_dog_id = string.Empty;
        public static string gs_bank_errtext = string.Empty;
        public static string gs_bank_code = string.Empty;
        public static string gs_bank_name = string.Empty;
        /// <summary>
        /// Read by UseUnionPay: 1 always gives -1, zero or below always gives 1, and values in
        /// between give a random split.
        /// </summary>
        public static double gs_bank_rate = 0;
        public static string gs_gmc_type = string.Empty;

        /// <summary>
        /// Incremented by each UseUnionPay call.
        /// </summary>
        public static long gl_banck_cnt = 0;

    }
}
