/*
 * Keeps the till's in-progress sale in an XML file next to the executable, so it can be rebuilt
 * after a restart. Under the root, a retail element holds RetailEntry lines, RetailCustomer,
 * RetailPay and EvtatixInfo elements, while vip and a HoldList of HRetail orders sit directly
 * under the root. Every method loads the whole file through DocRead, edits it with LINQ to XML and
 * saves the whole file again; DocRead rebuilds an empty skeleton when the file is missing or
 * cannot be loaded. Writes are skipped unless Sellwaystr is still "销售" and practice mode is off,
 * while the delete methods run in any mode. The static IsInPayMent flag, set through
 * SetIsInPayMent, is stamped on each line or card as it is written, so readers can tell which ones
 * were stored from the payment screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using JalnoVo;
using PriroVex;
using DorraVik;
using BravoVo.App_Code;
using VelleVel;
using Quanerel.Core;

namespace BravoVo
{
    /// <summary>
    /// Every member is static, so the file path, the sale mode and the payment-screen flag are
    /// shared by the whole process, and every caller reads and writes the same file.
    /// </summary>
    public class TempRetail
    {
        /// <summary>
        /// 当前暂存小票的文件名
        /// </summary>
        public static string TempXmlName
        {
            // The path is rebuilt from Application.StartupPath on each read, so every method uses
            // the same fixed file name in the program folder.
            get { return System.IO.Path.Combine(Application.StartupPath, "TempRetailXml.xml"); }

        }
        /// <summary>
        /// 暂存的销售方式名称
        /// </summary>
        public static string Sellwaystr = "销售";
        /// <summary>
        /// 是否开启小票窗口快捷键
        /// </summary>
        public static bool IsOpenKeys
        {
            get
            {
                // True is the default, so hotkeys stay on when the HotKeyFlag setting is missing
                // or holds an empty value.
                bool _IsOpenKeys = true;
                // The setting is read from BufferList on each access, so a change made through the
                // setter is seen by the next read without any separate refresh.
                SysSetting sys = BufferList.GetSysSettingById("HotKeyFlag");
                if (sys == null || string.IsNullOrEmpty(sys.Value))
                    _IsOpenKeys = true;
                else
                    _IsOpenKeys = BaseUtil.VarToBool(BaseUtil.VarToInt(sys.Value));

                // When a value is stored, it goes through VarToInt and then VarToBool. This is the
                // reverse of the setter, which writes the bool as its VarToInt text.
                return _IsOpenKeys;
            }
            set
            {
                // The flag is saved as the integer text of the bool, so the getter reads back the
                // same value. The description passed with it names 【0】 as off and 【1】 as on.
                BufferList.UpdateSessting("HotKeyFlag", BaseUtil.VarToInt(value).ToString(), false, "快捷键 【0】关闭，【1】开启", "", "");
            }
        }
        /// <summary>
        /// 指定打印或者关闭打印，全局打印小票，子表控制打印一指向是否打印，指定打印或者不打印
        /// </summary>
        public static bool IsPosPrint { get; set; }
        /// <summary>
        /// 创建一个XML文件
        /// </summary>
        public static void CreateXmlFile()
        {
            // Builds the minimal skeleton, a root with an empty retail child, and overwrites any
            // existing file. Every other method expects doc.Root.Element("retail") to exist, and
            // this is what guarantees it.
            XElement myElement = new XElement("root");
            XElement Temp = new XElement("retail");
            myElement.Add(Temp);
            myElement.Save(TempXmlName);
        }

        /// <summary>
        /// 读取XML文件
        /// </summary>
        /// <returns></returns>
        public static XDocument DocRead()
        {
            // An existing file is returned as loaded. It gets the skeleton only when it is missing
            // or when loading throws.
            try
            {
                if (System.IO.File.Exists(TempXmlName))
                    return XDocument.Load(TempXmlName);
            }
            catch (Exception ex)
            {
                // A load failure, such as malformed XML, is logged here and is not passed on to
                // the caller.
                BravoVo.Share.Log("DocRead" + ex.ToString(),false);
                // The unreadable file is discarded, so all its lines, card, customer, payments and
                // held orders are lost, and the caller gets an empty skeleton.
                System.IO.File.Delete(TempXmlName);
            }
            // This is reached both when the file never existed and when it was just deleted after
            // a failed load.
            CreateXmlFile();
            // The new skeleton is loaded back from disk, so the returned document matches the file
            // that later saves will overwrite.
            return XDocument.Load(TempXmlName);
        }

        #region 暂存销售小票方法
        /// <summary>
        /// 暂存一条小票记录
        /// </summary>
        /// <param name="ele"></param>
        public static void RetailEntryToXml(BravoVo.UserControls.RetailPos.ItemSellDetailEntry ele)
        {
            // Lines are kept only in the plain sale mode. Any other Sellwaystr value, set through
            // SetSellwaystr, leaves the file untouched.
            if (TempRetail.Sellwaystr != "销售") return;
            // Practice-mode sales are never persisted, so nothing is there to restore after a
            // restart.
            if (BravoVo.App_Code._SysSetting.IsPracticeModel) return;
            XDocument doc = TempRetail.DocRead();
            // Attribute names must match those that XmlToRetailEntry reads. Numbers are written as
            // text and parsed back with VarToFloat or VarToInt. IsInPayMent comes from the static
            // flag at the time of the write, not from the line itself.
            var xAttributes = new[]
            {
                new XAttribute("ItemGuid",ele.ItemGuid),
                new XAttribute("ItemId",ele.ItemId),
                new XAttribute("ItemName",ele.ItemName),
                new XAttribute("RetailPrice",ele.RetailPrice.ToString()),
                new XAttribute("ItemBarcode",ele.ItemBarcode),
                new XAttribute("NoDealRetailPrice",BaseUtil.VarToStr(ele.NoDealRetailPrice)),
                new XAttribute("ValuationFlag",ele.ValuationFlag),
                new XAttribute("FreshFlag",BaseUtil.VarToStr(ele.FreshFlag)),
                new XAttribute("DiscountValue",BaseUtil.VarToStr(ele.DiscountValue)),
                new XAttribute("DiscountFlag",BaseUtil.VarToStr(ele.DiscountFlag)),
                new XAttribute("ItemClsId",ele.ItemClsId),
                new XAttribute("ItemBrandId",ele.ItemBrandId),
                new XAttribute("PresentFlag",ele.PresentFlag),
                new XAttribute("ItemQuantity",ele.ItemQuantity.ToString()),
                new XAttribute("ItemSellprice",ele.ItemSellprice.ToString()),
                new XAttribute("ItemPriceSum",ele.ItemPriceSum.ToString()),
                new XAttribute("ItemPriceStatus",((int)ele.ItemPriceStatus).ToString()),
                new XAttribute("Visible",ele.Visible.ToString()),
                new XAttribute("PromotionFlag",ele.PromotionFlag),
                new XAttribute("PickUpType",ele.PickUpType),
                new XAttribute("SeqNum",ele.SeqNum.ToString()),
                new XAttribute("IsFresh",ele.IsFresh),
                new XAttribute("IsVipPrice",ele.IsVipPrice),
                new XAttribute("ChangeItem",ele.ChangeItem),
                new XAttribute("ItemAssisentId",string.IsNullOrEmpty(ele.ItemAssisentId)?"":ele.ItemAssisentId.ToString()),
                new XAttribute("IsInPayMent",IsInPayMent),
                new XAttribute("PosPrintFlag",ele.PosPrintFlag),
                new XAttribute("IsItemBarodeUnit",ele.IsItemBarodeUnit),
                new XAttribute("UnitFactor",ele.UnitFactor),
                new XAttribute("ItemBoxWeight",BaseUtil.VarToStr(ele.ItemBoxWeight)),
                new XAttribute("PromotionHidden",BaseUtil.VarToStr(ele.PromotionHidden)),
                new XAttribute("AllPromotionSheet",BaseUtil.VarToStr(ele.AllPromotionSheet))
            };
            // The RetailEntry element is built from the attribute set before the file is searched
            // for an existing copy of the same line.
            XElement temp = new XElement("RetailEntry", xAttributes);
            // Lines are matched by ItemGuid, which makes this an insert-or-replace keyed on that
            // value.
            var itemguids = doc.Root.Element("retail").Elements("RetailEntry").Where(t => t.Attribute("ItemGuid").Value == ele.ItemGuid).ToList();
            if (itemguids.Count > 0)
            {
                // Only the first match is removed, and the new element is then appended at the end
                // of retail. Re-saving an existing line therefore moves it to the end of document
                // order.
                itemguids.First().Remove();
            }
            // Appending at the end matters because XmlToRetailEntry highlights the last element in
            // document order. For example, with lines A (SeqNum 1) and B (SeqNum 2), re-saving A
            // moves it last, so A is highlighted even though it is still listed first.
            doc.Root.Element("retail").Add(temp);
            // The whole document is rewritten on every call, so each change is on disk as soon as
            // the method returns.
            doc.Save(TempXmlName);
        }
        /// <summary>
        /// 根据单据guid,更新序号
        /// </summary>
        /// <param name="ItemGuid"></param>
        /// <param name="SeqNum"></param>
        public static void RetailEntryToXml(string ItemGuid, string SeqNum)
        {
            // The same mode and practice-mode guards apply as in the full write, so a renumbering
            // is ignored when lines are not being kept.
            if (TempRetail.Sellwaystr != "销售") return;
            if (BravoVo.App_Code._SysSetting.IsPracticeModel) return;
            XDocument doc = TempRetail.DocRead();           
            // Only the SeqNum attribute of the first line with this ItemGuid is changed. Every
            // other stored value is left as it was.
            var itemguids = doc.Root.Element("retail").Elements("RetailEntry").Where(t => t.Attribute("ItemGuid").Value == ItemGuid).ToList();
            if (itemguids.Count > 0)
            {
                itemguids.First().SetAttributeValue("SeqNum", SeqNum);
            }
            // The file is saved even when no line matched, in which case it is rewritten
            // unchanged.
            doc.Save(TempXmlName);
        }
        /// <summary>
        /// 将XML转为一个单据列表
        /// </summary>
        /// <returns></returns>
        public static List<BravoVo.UserControls.RetailPos.ItemSellDetailEntry> XmlToRetailEntry(bool isInPayMent=false)
        {
            // The list is created outside the try block, so lines parsed before an exception are
            // still returned.
            List<BravoVo.UserControls.RetailPos.ItemSellDetailEntry> detaillist = new List<BravoVo.UserControls.RetailPos.ItemSellDetailEntry>();
            // Any failure, such as a required attribute being absent (its .Value then throws), is
            // caught below. Parsing stops at that line.
            try
            {
                XDocument doc = TempRetail.DocRead();
                List<XElement> els = doc.Root.Element("retail").Elements("RetailEntry").ToList();
                if (els.Count > 0)
                {
                    foreach (var ele in els)
                    {
                        BravoVo.UserControls.RetailPos.ItemSellDetailEntry _Item = new BravoVo.UserControls.RetailPos.ItemSellDetailEntry();
                        // Attributes read straight through .Value are required. Those checked for
                        // null have fallbacks, so files written without them still load.
                        _Item.ItemGuid = ele.Attribute("ItemGuid").Value;
                        _Item.ItemId = ele.Attribute("ItemId").Value;
                        _Item.ItemName = ele.Attribute("ItemName").Value;
                        _Item.RetailPrice = BaseUtil.VarToFloat(ele.Attribute("RetailPrice").Value);
                        _Item.ItemBarcode = ele.Attribute("ItemBarcode").Value;
                        // Missing optional values fall back as follows: NoDealRetailPrice,
                        // DiscountValue and ItemBoxWeight to 0, FreshFlag to the line's
                        // ValuationFlag, DiscountFlag to "1", and IsVipPrice and ChangeItem to
                        // false.
                        _Item.NoDealRetailPrice = ele.Attribute("NoDealRetailPrice") == null ? 0 : BaseUtil.VarToFloat(ele.Attribute("NoDealRetailPrice").Value);
                        _Item.ValuationFlag = ele.Attribute("ValuationFlag").Value;
                        _Item.FreshFlag = ele.Attribute("FreshFlag") == null ? _Item.ValuationFlag : ele.Attribute("FreshFlag").Value;
                        _Item.DiscountValue = ele.Attribute("DiscountValue") == null ? 0 : BaseUtil.VarToFloat(ele.Attribute("DiscountValue").Value);
                        _Item.DiscountFlag = ele.Attribute("DiscountFlag") == null ? "1" : ele.Attribute("DiscountFlag").Value;
                        _Item.ItemClsId = ele.Attribute("ItemClsId").Value;
                        _Item.ItemBrandId = ele.Attribute("ItemBrandId").Value;
                        _Item.PresentFlag = ele.Attribute("PresentFlag").Value;
                        // Every line starts unhighlighted, and at most one is marked after the
                        // loop.
                        _Item.IsHighLight = false;
                        _Item.ItemQuantity = BaseUtil.VarToFloat(ele.Attribute("ItemQuantity").Value);
                        _Item.ItemSellprice = BaseUtil.VarToFloat(ele.Attribute("ItemSellprice").Value);
                        _Item.ItemPriceSum = BaseUtil.VarToFloat(ele.Attribute("ItemPriceSum").Value);
                        // The price status was written as its integer value, so it is cast
                        // straight back to ItemElePriceStatus.
                        _Item.ItemPriceStatus = (ItemElePriceStatus)BaseUtil.VarToInt(ele.Attribute("ItemPriceStatus").Value);
                        _Item.Visible = BaseUtil.VarToBool(ele.Attribute("Visible").Value);
                        _Item.PromotionFlag = ele.Attribute("PromotionFlag").Value;
                        _Item.PickUpType = ele.Attribute("PickUpType").Value;
                        _Item.SeqNum = BaseUtil.VarToInt(ele.Attribute("SeqNum").Value);
                        _Item.IsFresh = BaseUtil.VarToBool(ele.Attribute("IsFresh").Value);
                        _Item.IsVipPrice = ele.Attribute("IsVipPrice")==null?false: BaseUtil.VarToBool(ele.Attribute("IsVipPrice").Value);
                        _Item.ChangeItem = ele.Attribute("ChangeItem") == null ? false : BaseUtil.VarToBool(ele.Attribute("ChangeItem").Value);
                        _Item.ItemAssisentId = ele.Attribute("ItemAssisentId").Value;
                        _Item.PosPrintFlag = ele.Attribute("PosPrintFlag").Value;
                        // When UnitFactor, IsItemBarodeUnit, PromotionHidden or AllPromotionSheet
                        // is missing, the property is not assigned and keeps whatever a new
                        // ItemSellDetailEntry holds.
                        if (ele.Attribute("UnitFactor") != null)
                        {
                            _Item.UnitFactor = BaseUtil.VarToFloat(ele.Attribute("UnitFactor").Value);
                        }
                        if (ele.Attribute("IsItemBarodeUnit") != null)
                        {
                            _Item.IsItemBarodeUnit = BaseUtil.VarToBool(ele.Attribute("IsItemBarodeUnit").Value);
                        }
                        if (ele.Attribute("PromotionHidden") != null)
                        {
                            _Item.PromotionHidden = BaseUtil.VarToStr(ele.Attribute("PromotionHidden").Value);
                        }
                        if (ele.Attribute("AllPromotionSheet") != null)
                        {
                            _Item.AllPromotionSheet = BaseUtil.VarToStr(ele.Attribute("AllPromotionSheet").Value);
                        }
                        _Item.ItemBoxWeight = ele.Attribute("ItemBoxWeight") == null ? 0 : BaseUtil.VarToFloat(ele.Attribute("ItemBoxWeight").Value);
                        detaillist.Add(_Item);
                    }
                    // Outside the payment screen, the last line in document order is highlighted,
                    // which is the one most recently written by RetailEntryToXml. This happens
                    // before the SeqNum sort.
                    if (!isInPayMent)
                    {
                        if (detaillist.Count > 0)
                            detaillist.Last().IsHighLight = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and the caller still receives the lines parsed so far
                // instead of an error.
                BravoVo.Share.Log("DocRead" + ex.ToString(), false);
            }
            // OrderBy is a stable sort, so lines with equal SeqNum keep their document order. On
            // any failure the result is the partial list, or an empty one.
            return detaillist.OrderBy(t => t.SeqNum).ToList();
        }
        /// <summary>
        /// XML中删除一行
        /// </summary>
        /// <param name="ele"></param>
        public static void DeleteXmlRetailEntry(BravoVo.UserControls.RetailPos.ItemSellDetailEntry ele)
        {
            // The delete runs in every sale mode and in practice mode. Only the first line with
            // the given ItemGuid is removed.
            XDocument doc = TempRetail.DocRead();
            var itemguids = doc.Root.Element("retail").Elements("RetailEntry").Where(t => t.Attribute("ItemGuid").Value == ele.ItemGuid).ToList();
            if (itemguids.Count > 0)
            {
                itemguids.First().Remove();
            }
            // The file is saved even when nothing matched.
            doc.Save(TempXmlName);
        }
        /// <summary>
        /// 将XML中的单据全部删除
        /// </summary>
        /// <param name="isInPayMent"></param>
        public static void DeleteAllRetailEntry(bool isInPayMent=false)
        {
            // By default every RetailEntry under retail is removed. The customer, payments,
            // EvtatixInfo, vip and HoldList are not touched.
            XDocument doc = TempRetail.DocRead();
            List<XElement> els = doc.Root.Element("retail").Elements("RetailEntry").ToList();
            if (els.Count > 0)
            {
                // In payment mode, only lines whose IsInPayMent attribute reads "true" (in any
                // letter case) are removed, so lines stored before the payment screen stay.
                if (isInPayMent)
                {
                    els.Where(t => t.Attribute("IsInPayMent").Value.ToLower() == "true").ToList().Remove();
                }
                else
                {
                    els.Remove();
                }
            }
            // The whole document is saved even when it held no lines.
            doc.Save(TempXmlName);
        }
        /// <summary>
        /// 是否在付款界面
        /// </summary>
        /// <param name="Value"></param>
        public static void SetIsInPayMent(bool Value)
        {
            // The new value only affects elements written later. Lines and cards already in the
            // file keep the IsInPayMent value they were written with.
            IsInPayMent = Value;
        }
        /// <summary>
        /// 是否在付款界面
        /// </summary>
        public static bool IsInPayMent = false;
        #endregion

        #region 暂存会员卡方法
        /// <summary>
        /// 会员卡暂存入XML
        /// </summary>
        /// <param name="vip"></param>
        public static void VipToXml(Vip vip)
        {
            // Like the line writes, the card is stored only in plain sale mode and outside
            // practice mode.
            if (TempRetail.Sellwaystr != "销售") return;
            if (BravoVo.App_Code._SysSetting.IsPracticeModel) return;
            XDocument doc = TempRetail.DocRead();
            var xAttributes = new[]
            {
                new XAttribute("Id",vip.Id),
                new XAttribute("IsInPayMent",IsInPayMent)
            };
            // Only the card Id and the payment flag are stored. The full card is fetched again
            // when XmlToVip runs.
            XElement temp = new XElement("vip", xAttributes);
            // The vip element goes directly under the root, not under retail. Earlier vip elements
            // are not removed here, and XmlToVip reads only the first one, so a new card is read
            // back only after DeleteVip has cleared the older ones.
            doc.Root.Add(temp);
            doc.Save(TempXmlName);
        }
        /// <summary>
        /// XML中读出会员卡信息
        /// </summary>
        /// <returns></returns>
        public static Vip XmlToVip()
        {
            XDocument doc = TempRetail.DocRead();
            // Only the first root-level vip element is read, and null is returned when none is
            // stored.
            XElement ele = doc.Root.Element("vip");
            if (ele == null) return null;
            // A card stored while the payment screen was active is not restored, and the caller
            // gets null.
            if (BaseUtil.VarToBool(ele.Attribute("IsInPayMent").Value)) return null;
            Vip vip = new Vip();
            // When MainMenuForm.isInternet is false, the card is looked up locally by its stored
            // Id. Otherwise it is looked up through GetVipByMobileOrId, so the result depends on
            // which lookup runs.
            if (!BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                vip = VipForm.VipHelper.GetLocalCardInfo(ele.Attribute("Id").Value,true);
            }
            else
            {
                vip = VipForm.VipHelper.GetVipByMobileOrId(ele.Attribute("Id").Value, "2", VipQueryEnum.NoIni);
            }
            // The card class mode is loaded only when a card was found and it has a VipClsId. The
            // lookup result, including null, is returned unchanged otherwise.
            if (vip != null && vip.VipClsId != null)
            {
                vip.VipClsMode = new VipClsBLL().Load(vip.VipClsId, PelroTor.User.Retail_OpenYs,vip);
            }
            return vip;
        }
        /// <summary>
        /// 删除XML中会员卡信息
        /// </summary>
        public static void DeleteVip()
        {
            XDocument doc = TempRetail.DocRead();
            // Every vip element under the root is removed. Elements never returns null, so the
            // check always passes and the file is always saved.
            var vipele = doc.Root.Elements("vip");
            if (vipele != null)
            {
                vipele.Remove();
            }
            doc.Save(TempXmlName);
        }
        #endregion

        #region 客户信息
        /// <summary>
        /// 客户信息暂存Xml
        /// </summary>
        /// <param name="retailCustomer"></param>
        public static void RetailCustomerToXml(RetailCustomer retailCustomer)
        {
            // The customer is stored only in plain sale mode and outside practice mode.
            if (TempRetail.Sellwaystr != "销售") return;
            if (BravoVo.App_Code._SysSetting.IsPracticeModel) return;
            XDocument doc = TempRetail.DocRead();
            XElement XRoot = doc.Root.Element("retail");
            // The object is serialized to text by XmlUtil and parsed into an element.
            // XmlToRetailCustomer finds it only if the serialized root element is named
            // RetailCustomer.
            string xmlString = XmlUtil.Serializer(typeof(RetailCustomer), retailCustomer);
            XElement temp = XElement.Parse(xmlString);
            // The new element is appended without removing earlier ones, so several can build up
            // under retail until DeleteRetailCustomer runs.
            XRoot.Add(temp);
            doc.Save(TempXmlName);
        }
        /// <summary>
        /// Xml中读取客户信息
        /// </summary>
        /// <returns></returns>
        public static RetailCustomer XmlToRetailCustomer()
        {
            XDocument doc = TempRetail.DocRead();
            // When no customer is stored, a new default RetailCustomer is returned rather than
            // null.
            RetailCustomer entry = new RetailCustomer();
            List<XElement> els = doc.Root.Element("retail").Elements("RetailCustomer").ToList();
            if (els.Count > 0)
            {
                // Each stored element is deserialized in turn, and each one overwrites the
                // previous result. The last element in document order wins, which is the one most
                // recently written.
                foreach (var ele in els)
                {
                    string xmlString = ele.ToString();
                    entry = (RetailCustomer)XmlUtil.Deserialize(typeof(RetailCustomer), xmlString);
                }
            }
            return entry;
        }
        /// <summary>
        /// Xml中删除客户信息
        /// </summary>
        public static void DeleteRetailCustomer()
        {
            XDocument doc = TempRetail.DocRead();
            // Every RetailCustomer under retail is removed in a single call. The file is saved
            // even when none was present.
            var cus = doc.Root.Element("retail").Elements("RetailCustomer");
            if (cus != null)
            {
                cus.Remove();
            }
            doc.Save(TempXmlName);
        }
        #endregion

        #region 支付信息

        /// <summary>
        /// 支付方式暂存Xml
        /// </summary>
        /// <param name="pay"></param>
        public static void RetailPayToXml(RetailPay pay)
        {            
            // The payment is stored only in plain sale mode and outside practice mode.
            if (TempRetail.Sellwaystr != "销售") return;
            if (BravoVo.App_Code._SysSetting.IsPracticeModel) return;
            XDocument doc = TempRetail.DocRead();
            XElement XRoot = doc.Root.Element("retail");
            string xmlString = XmlUtil.Serializer(typeof(RetailPay), pay);
            XElement temp = XElement.Parse(xmlString);
            // Each call appends one more RetailPay, so the payments of a split tender build up
            // side by side until DeleteAllRetailPay clears them.
            XRoot.Add(temp);
            doc.Save(TempXmlName);
        }
        /// <summary>
        /// Xml中支付方式
        /// </summary>
        /// <returns></returns>
        public static List<RetailPay> XmlToRetailPay()
        {
            // All stored payments are returned in the order they were written. The list is empty
            // when none are stored.
            XDocument doc = TempRetail.DocRead();
            List<RetailPay> Pays = new List<RetailPay>();
            List<XElement> els = doc.Root.Element("retail").Elements("RetailPay").ToList();
            if (els.Count > 0)
            {
                foreach (var ele in els)
                {
                    string xmlString = ele.ToString();
                    RetailPay entry = (RetailPay)XmlUtil.Deserialize(typeof(RetailPay), xmlString);
                    Pays.Add(entry);
                }
            }
            return Pays;
        }

        /// <summary>
        /// Unlike the other delete methods, the load, edit and save all sit inside one try block.
        /// </summary>
        public static void DelectRetailEvtatix()
        {
            try 
            {
            XDocument doc = TempRetail.DocRead();
            // This removes every EvtatixInfo element under retail. Elements() never returns null, so
            // the null check always passes.
            var cus = doc.Root.Element("retail").Elements("EvtatixInfo");
            if (cus != null)
            {
                cus.Remove();
            }
            doc.Save(TempXmlName);
            }
            catch (Exception ex)
            {
                // Here a failure deletes the whole temp file, not just the EvtatixInfo element, so the
                // receipt lines, card, customer, payments and held orders go with it.
                BravoVo.Share.Log("DeleteAllRetailPay" + ex.ToString(), false);
                System.IO.File.Delete(TempXmlName);
            }
        }

        /// <summary>
        /// Xml中删除支付方式
        /// </summary>
        public static void DeleteAllRetailPay()
        {
            // Every RetailPay under retail is removed in a single call. Nothing else in the file
            // is touched.
            XDocument doc = TempRetail.DocRead();
            var pays = doc.Root.Element("retail").Elements("RetailPay");
            if (pays != null)
            {
                pays.Remove();
            }
            doc.Save(TempXmlName);
        }

        /// <summary>
        /// 设置当前暂存的销售方式名称
        /// </summary>
        /// <param name="Value"></param>
        public static void SetSellwaystr(string Value)
        {
            // This sets the mode that gates every write. Any value other than "销售" turns the
            // *ToXml methods into no-ops, while HoldList also accepts "换货".
            Sellwaystr = Value;
        }

        #endregion
        /// <summary>
        /// 删除暂存文件
        /// </summary>
        public static void DocDelete()
        {
            // The next DocRead finds no file and writes a fresh empty skeleton.
            if (System.IO.File.Exists(TempXmlName))
            {
                System.IO.File.Delete(TempXmlName);
            }
        }
        #region 挂单
        /// <summary>
        /// 挂单暂存
        /// </summary>
        /// <param name="retail"></param>
        /// <param name="elelist"></param>
        public static void HoldList(Retail retail, List<BravoVo.UserControls.RetailPos.ItemSellDetailEntry> elelist)
        {
            // Holding an order is allowed in exchange mode as well as in sale mode, unlike every
            // other write here.
            if (TempRetail.Sellwaystr != "销售"&&TempRetail.Sellwaystr != "换货") return;
            if (BravoVo.App_Code._SysSetting.IsPracticeModel) return;
            XDocument doc = TempRetail.DocRead();
            XElement XRoot = doc.Root;
            // The HoldList container is created under the root the first time an order is held.
            // Because it sits outside retail, clearing the current sale with the retail delete
            // methods leaves held orders in place.
            XElement XHold = XRoot.Element("HoldList");
            if (XHold == null)
            {
                XHold = new XElement("HoldList");
                XRoot.Add(XHold);
            }
            // The header attributes are read back by XmlToHoldList. Only VipName is optional
            // there, so the others must be present on every HRetail.
            var xAttributesR = new[]
            {
                new XAttribute("Id",retail.Id),
                new XAttribute("VipId",retail.VipId),
                new XAttribute("VipName",retail.VipName),
                new XAttribute("OperDate",retail.OperDate),
                new XAttribute("Memo",retail.Memo),
                new XAttribute("Amount",retail.Amount),
                new XAttribute("AssistantId",retail.AssistantId),
                new XAttribute("SellWayName",retail.SellWayName)
            };
            // The HRetail element wraps the order header and gets one RetailEntry child per line.
            XElement RtailEle = new XElement("HRetail", xAttributesR);
            foreach (var ele in elelist)
            {
                // This set leaves out PromotionHidden and AllPromotionSheet, which
                // RetailEntryToXml writes, so lines read back from a held order do not carry them.
                var xAttributes = new[]
                {
                    new XAttribute("ItemGuid",ele.ItemGuid),
                    new XAttribute("ItemId",ele.ItemId),                
                    new XAttribute("ItemName",ele.ItemName),
                    new XAttribute("RetailPrice",ele.RetailPrice.ToString()),
                    new XAttribute("ItemBarcode",ele.ItemBarcode),
                    new XAttribute("NoDealRetailPrice",BaseUtil.VarToStr(ele.NoDealRetailPrice)),
                    new XAttribute("ValuationFlag",ele.ValuationFlag),
                    new XAttribute("FreshFlag",BaseUtil.VarToStr(ele.FreshFlag)),
                    new XAttribute("DiscountValue",BaseUtil.VarToStr(ele.DiscountValue)),
                    new XAttribute("DiscountFlag",BaseUtil.VarToStr(ele.DiscountFlag)),
                    new XAttribute("ItemClsId",ele.ItemClsId),
                    new XAttribute("ItemBrandId",ele.ItemBrandId),
                    new XAttribute("PresentFlag",ele.PresentFlag),
                    new XAttribute("ItemQuantity",ele.ItemQuantity.ToString()),
                    new XAttribute("ItemSellprice",ele.ItemSellprice.ToString()),
                    new XAttribute("ItemPriceSum",ele.ItemPriceSum.ToString()),
                    new XAttribute("ItemPriceStatus",((int)ele.ItemPriceStatus).ToString()),
                    new XAttribute("Visible",ele.Visible.ToString()),
                    new XAttribute("PromotionFlag",ele.PromotionFlag),
                    new XAttribute("PickUpType",ele.PickUpType),
                    new XAttribute("SeqNum",ele.SeqNum.ToString()),
                    new XAttribute("IsFresh",ele.IsFresh),
                    new XAttribute("IsVipPrice",ele.IsVipPrice),
                    new XAttribute("ChangeItem",ele.ChangeItem),
                    new XAttribute("ItemAssisentId",string.IsNullOrEmpty(ele.ItemAssisentId)?"":ele.ItemAssisentId.ToString()),
                    new XAttribute("IsInPayMent",IsInPayMent),
                    new XAttribute("PosPrintFlag",ele.PosPrintFlag),
                    new XAttribute("UnitFactor",ele.UnitFactor),
                    new XAttribute("ItemBoxWeight",BaseUtil.VarToStr(ele.ItemBoxWeight)),
                    new XAttribute("IsItemBarodeUnit",ele.IsItemBarodeUnit)
                };
                XElement temp = new XElement("RetailEntry", xAttributes);
                RtailEle.Add(temp);
            }
            // Each call appends one HRetail. No check is made here for an existing order with the
            // same Id.
            XHold.Add(RtailEle);
            doc.Save(TempXmlName);
        }
        /// <summary>
        /// 取挂单列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<Retail, List<BravoVo.UserControls.RetailPos.ItemSellDetailEntry>> XmlToHoldList()
        {
            // Orders are returned in a dictionary keyed by the Retail objects built below, one
            // entry per HRetail element.
            Dictionary<Retail, List<BravoVo.UserControls.RetailPos.ItemSellDetailEntry>> dic = new Dictionary<Retail, List<BravoVo.UserControls.RetailPos.ItemSellDetailEntry>>();
            // A failure is logged and the orders parsed so far are returned. The failing order is
            // left out, because it is added only after all its lines are parsed.
            try
            {
                XDocument doc = TempRetail.DocRead();
                XElement XHold = doc.Root.Element("HoldList");
                if (XHold == null)
                    return dic;
                List<XElement> els = XHold.Elements("HRetail").ToList();
                if (els.Count < 1)
                    return dic;
                foreach (var el in els)
                {
                    Retail retail = new Retail()
                    {
                        Id = el.Attribute("Id").Value,
                        VipId = el.Attribute("VipId").Value,
                        VipName = el.Attribute("VipName") == null ? "" : el.Attribute("VipName").Value,
                        OperDate = el.Attribute("OperDate").Value,
                        Memo = el.Attribute("Memo").Value,
                        Amount = BaseUtil.VarToFloat(el.Attribute("Amount").Value),
                        AssistantId = el.Attribute("AssistantId").Value,
                        SellWayName = el.Attribute("SellWayName").Value
                    };
                    List<BravoVo.UserControls.RetailPos.ItemSellDetailEntry> details = new List<BravoVo.UserControls.RetailPos.ItemSellDetailEntry>();
                    List<XElement> DetailEles = el.Elements("RetailEntry").ToList();
                    if (DetailEles.Count > 0)
                    {
                        foreach (var ele in DetailEles)
                        {
                            BravoVo.UserControls.RetailPos.ItemSellDetailEntry _Item = new BravoVo.UserControls.RetailPos.ItemSellDetailEntry();
                            // Line parsing mirrors XmlToRetailEntry, with the same fallbacks for
                            // optional attributes.
                            _Item.ItemGuid = ele.Attribute("ItemGuid").Value;
                            _Item.ItemId = ele.Attribute("ItemId").Value;
                            _Item.ItemName = ele.Attribute("ItemName").Value;
                            _Item.RetailPrice = BaseUtil.VarToFloat(ele.Attribute("RetailPrice").Value);
                            _Item.ItemBarcode = ele.Attribute("ItemBarcode").Value;
                            _Item.NoDealRetailPrice = ele.Attribute("NoDealRetailPrice") == null ? 0 : BaseUtil.VarToFloat(ele.Attribute("NoDealRetailPrice").Value);
                            _Item.ValuationFlag = ele.Attribute("ValuationFlag").Value;
                            _Item.FreshFlag = ele.Attribute("FreshFlag") == null ? _Item.ValuationFlag : ele.Attribute("FreshFlag").Value;
                            _Item.DiscountValue = ele.Attribute("DiscountValue") == null ? 0 : BaseUtil.VarToFloat(ele.Attribute("DiscountValue").Value);
                            _Item.DiscountFlag = ele.Attribute("DiscountFlag") == null ? "1" : ele.Attribute("DiscountFlag").Value;
                            _Item.ItemClsId = ele.Attribute("ItemClsId").Value;
                            _Item.ItemBrandId = ele.Attribute("ItemBrandId").Value;
                            _Item.PresentFlag = ele.Attribute("PresentFlag").Value;
                            _Item.IsFresh = BaseUtil.VarToBool(ele.Attribute("IsFresh").Value);
                            _Item.IsVipPrice = ele.Attribute("IsVipPrice") == null ? false : BaseUtil.VarToBool(ele.Attribute("IsVipPrice").Value);
                            _Item.ChangeItem = ele.Attribute("ChangeItem") == null ? false : BaseUtil.VarToBool(ele.Attribute("ChangeItem").Value);
                            // Here IsItemBarodeUnit and UnitFactor are required, unlike in
                            // XmlToRetailEntry. A held line without them throws and ends the whole
                            // read.
                            _Item.IsItemBarodeUnit = BaseUtil.VarToBool(ele.Attribute("IsItemBarodeUnit").Value);
                            // No held line is highlighted, and the lines keep their document order
                            // because no SeqNum sort is done here.
                            _Item.IsHighLight = false;
                            _Item.ItemQuantity = BaseUtil.VarToFloat(ele.Attribute("ItemQuantity").Value);
                            _Item.ItemSellprice = BaseUtil.VarToFloat(ele.Attribute("ItemSellprice").Value);
                            _Item.ItemPriceSum = BaseUtil.VarToFloat(ele.Attribute("ItemPriceSum").Value);
                            _Item.ItemPriceStatus = (ItemElePriceStatus)BaseUtil.VarToInt(ele.Attribute("ItemPriceStatus").Value);
                            _Item.Visible = BaseUtil.VarToBool(ele.Attribute("Visible").Value);
                            _Item.PromotionFlag = ele.Attribute("PromotionFlag").Value;
                            _Item.PickUpType = ele.Attribute("PickUpType").Value;
                            _Item.SeqNum = BaseUtil.VarToInt(ele.Attribute("SeqNum").Value);
                            _Item.ItemAssisentId = ele.Attribute("ItemAssisentId").Value;
                            _Item.PosPrintFlag = ele.Attribute("PosPrintFlag").Value;
                            _Item.UnitFactor = BaseUtil.VarToFloat(ele.Attribute("UnitFactor").Value);
                            _Item.ItemBoxWeight = ele.Attribute("ItemBoxWeight") == null ? 0 : BaseUtil.VarToFloat(ele.Attribute("ItemBoxWeight").Value);
                            details.Add(_Item);
                        }
                    }
                    // An order with no RetailEntry children is still returned, paired with an
                    // empty list.
                    dic.Add(retail, details);
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("TempRetail", "XmlToHoldList", "", ex.Message, ex, "");
            }
            return dic;
        }
        /// <summary>
        /// 删除本地挂单信息
        /// </summary>
        /// <param name="index"></param>
        public static void DeleteHold(string index)
        {
            // Every HRetail whose Id attribute equals the given value is removed. The file is
            // saved only when a HoldList exists, and it is saved even when nothing matched.
            XDocument doc = TempRetail.DocRead();
            XElement XHold = doc.Root.Element("HoldList");
            if (XHold != null)
            {
                List<XElement> els = XHold.Elements("HRetail").Where(t => t.Attribute("Id").Value == index).ToList();
                if (els.Count > 0)
                    els.Remove();
                doc.Save(TempXmlName);
            }
        }

        #endregion
        #region 小登登信息
        /// <summary>
        /// These are the mini-program payment details stored under retail as a single EvtatixInfo
        /// element.
        /// </summary>
        public class EvtatixInfo
        {
            /// <summary>
            /// The strings are set to empty, so a new object holds no null strings apart from
            /// OpenID, which stays null. The coupon amount starts at zero.
            /// </summary>
            public EvtatixInfo()
            {
                PayNo = string.Empty;
                OffLineTradeNo = string.Empty;
                OrderAmt = string.Empty;
                PayWay = string.Empty;
                PayRealyAmount = string.Empty;
                ShopCouponAmt = 0.0;
                ShopCouponAmtMemo = "";
            }
            /// <summary>
            /// 商城支付编号
            /// </summary>
            public string PayNo { get; set; }
            /// <summary>
            /// Like the other amounts, OrderAmt and PayRealyAmount are kept as strings and are not
            /// parsed in this code.
            /// </summary>
            public string OffLineTradeNo { get; set; }
            public string PayRealyAmount { get; set; }
            public string OrderAmt { get; set; }
            public string PayWay { get; set; }
            /// <summary>
            /// 实际支付金额（自定义扣款的金额）
            /// </summary>
            public double ShopCouponAmt { get; set; }
            /// <summary>
            /// 小登登优惠卷信息（和手机端同步用）
            /// </summary>
            public string ShopCouponAmtMemo { get; set; }
            /// <summary>
            /// 小程序OpenID
            /// </summary>
            public string OpenID { get; set; }
        }
        /// <summary>
        /// 小登登付款信息暂存Xml
        /// </summary>
        /// <param name="evtatixInfo"></param>
        public static void EvtatixPayIdToXml(EvtatixInfo evtatixInfo)
        {
            // The payment details are stored only in plain sale mode and outside practice mode.
            if (TempRetail.Sellwaystr != "销售") return;
            if (BravoVo.App_Code._SysSetting.IsPracticeModel) return;
            XDocument doc = TempRetail.DocRead();
            XElement XRoot = doc.Root.Element("retail");
            // Any earlier EvtatixInfo is removed before the new one is added, so at most one is stored
            // and XmlToEvtatixPayId can read element 0.
            List<XElement> els = XRoot.Elements("EvtatixInfo").ToList();
            if (els != null && els.Count > 0)
            {
                foreach (var item in els)
                {
                    item.Remove();
                }
            }
            // XmlToEvtatixPayId looks the stored data up by the element name EvtatixInfo, so the
            // serialized root element must have that name.
            string xmlString = XmlUtil.Serializer(typeof(EvtatixInfo), evtatixInfo);
            XElement temp = XElement.Parse(xmlString);
            XRoot.Add(temp);
            doc.Save(TempXmlName);
        }
        /// <summary>
        /// 读取小登登支付使用传入的支付编号
        /// </summary>
        /// <returns></returns>
        public static EvtatixInfo XmlToEvtatixPayId()
        {
            XDocument doc = TempRetail.DocRead();
            EvtatixInfo evtatixInfo = new EvtatixInfo();
            // The lookup is under retail, where EvtatixPayIdToXml writes and DelectRetailEvtatix
            // deletes.
            List<XElement> els = doc.Root.Element("retail").Elements("EvtatixInfo").ToList();
            if (els.Count > 0)
            {
                // Only the first element is read. A missing element or a null deserialize result
                // gives a default EvtatixInfo with empty strings and a zero coupon amount, never null.
                string xmlString = els[0].ToString();
                evtatixInfo = (EvtatixInfo)XmlUtil.Deserialize(typeof(EvtatixInfo), xmlString);
            }
            if (evtatixInfo == null)
            {
                evtatixInfo = new EvtatixInfo();
            }
            return evtatixInfo;
        }
        #endregion
    }
}
