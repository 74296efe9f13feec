/*
 * Looks up members by card number, mobile or scanned code, maps remote member entities into the
 * POS member model, and uploads pending recharge sheets. Most lookups take the same path. Input
 * goes through ReplaceChar. When Retail_OpenYs is off, an 18-character dynamic code is swapped for
 * a card number through the O2O service. Raw card reads of 28 or more characters are then
 * encrypted with Sn_Encrypt before the query. When a query finds several members, the SelectVip
 * dialog lets the cashier pick one, and every remote hit is turned into a Vip by getVipInfo.
 * VipSynchro sends the first untransferred recharge sheet with its entry and payment rows, flags
 * it, and can push an IC card balance held in its static fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Quanerel.Core;
using PelroTor;

namespace BravoVo.VipForm {
    public static class VipHelper {
        /// <summary>
        /// 获取会员卡信息
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="byVipId"></param>
        /// <returns></returns>
        public static JalnoVo.Vip GetLocalCardInfo(string vipId, bool byVipId = false) {
            // When Retail_OpenYs is on, the local store is not consulted and an empty Vip is
            // returned, so this method never hands back null in any branch except the
            // dialog-cancel throw.
            if (!User.Retail_OpenYs) {
                JalnoVo.Vip vip = new JalnoVo.Vip();
                List<JalnoVo.Vip> listvip = new List<JalnoVo.Vip>();
                // Long raw card reads are turned into their stored encrypted form before the local
                // query; Sn_Encrypt repeats this length check itself.
                if (vipId.Length >= 28) {
                    vipId = Sn_Encrypt(vipId);
                }
                // The local query matches either member id or mobile number, so one input can
                // return several members.
                listvip = new DorraVik.VipBLL().GetVipByIdOrMobile(vipId);
                // With byVipId, a multi-hit list is narrowed to exact id matches, trimmed and
                // case-insensitive, against the possibly encrypted vipId; if one entry remains,
                // the dialog below is skipped, and if none remains an empty Vip is returned.
                if (byVipId && listvip != null && listvip.Count > 1) {
                    listvip = listvip.Where((v) => vipId.Trim().Equals(v.Id.Trim(), StringComparison.OrdinalIgnoreCase)).ToList();
                }
                // No match yields an empty Vip rather than null.
                if (listvip == null || listvip.Count == 0) {
                    return new JalnoVo.Vip();
                } else if (listvip.Count > 1) {
                    // Several matches: the cashier chooses, and the chosen member is reloaded from
                    // the local store by its id rather than taken from the list.
                    SelectVip slectVip = new SelectVip(listvip);
                    if (slectVip.ShowDialog() == DialogResult.OK) {
                        vip = new DorraVik.VipBLL().Load(slectVip.VipId);
                    } else {
                        // Cancelling the dialog throws ExceptionInfo(false) instead of returning,
                        // so callers must catch it to abandon the operation; GetVipByMobileOrId
                        // returns null in the same case.
                        throw new BravoVo.App_Code.ExceptionInfo(false);
                    }
                    return vip;
                } else {
                    return listvip[0];
                }
            } else {
                return new JalnoVo.Vip();
            }
        }
        /// <summary>
        /// 根据会员编号或手机号查询会员
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public static JalnoVo.Vip GetVipByMobileOrId(string vipId, string state = "", VelleVel.VipQueryEnum type = VelleVel.VipQueryEnum.None) {
            // ReplaceChar runs before any test, so the 18-character dynamic-code check and the
            // 28-character encryption check both see its output.
            vipId = App_Code.PosBaseUnit.ReplaceChar(vipId);
            if (!User.Retail_OpenYs) {
                // Only in non-Ys mode can a dynamic code be swapped for a card number; any other
                // input comes back unchanged.
                vipId = GetVipIdByO2O(vipId);
            }
            JalnoVo.Vip ResultVip = null;
            // Encryption applies only to untyped queries; with a specific VipQueryEnum type the
            // long input is sent as given.
            if (vipId.Length >= 28 && type == VelleVel.VipQueryEnum.None) {
                vipId = Sn_Encrypt(vipId);
            }
            // This remote call has no try/catch here, so client exceptions reach the caller.
            List<CybeLix.VipMEntity> vipEntitys = new CybeLix.VipClient().GetVipByInputStr(vipId, type, User.loginKey);
            // A non-empty state keeps only members whose Status equals it exactly, which can cut
            // several hits to one (no dialog) or to none (null result).
            if (!string.IsNullOrEmpty(state) && vipEntitys != null) {
                vipEntitys = vipEntitys.Where(a => a.Status == state).ToList();
            }
            if (vipEntitys != null && vipEntitys.Count() == 1) {
                return getVipInfo(vipEntitys[0]);
            } else if (vipEntitys != null && vipEntitys.Count() > 0) {
                List<JalnoVo.Vip> vipList = new List<JalnoVo.Vip>();
                foreach (var v in vipEntitys) {
                    vipList.Add(getVipInfo(v));
                }
                SelectVip msform = new SelectVip(vipList);
                // The loop does not stop at the first match, so if two mapped members share the
                // chosen Id the later one wins; a cancelled dialog leaves ResultVip null.
                if (msform.ShowDialog() == DialogResult.OK) {
                    foreach (JalnoVo.Vip v in vipList) {
                        if (v.Id == msform.VipId) {
                            ResultVip = v;
                        }
                    }
                }
                return ResultVip;
            } else {
                // No hits return null, unlike GetLocalCardInfo which returns an empty Vip.
                return ResultVip;
            }
        }
        /// <summary>
        /// 查询源生会员
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public static JalnoVo.Vip GetVipCardYs(string vipId) {
            // The native card service is queried with the id exactly as passed: no ReplaceChar, no
            // dynamic-code resolution and no encryption happen here.
            try {
                CybeLix.VipClient apiClient = new CybeLix.VipClient();
                CybeLix.VipMEntity vipApi = new CybeLix.VipMEntity();
                vipApi.Id = vipId;
                vipApi.loginKey = User.loginKey;
                List<CybeLix.VipMEntity> vipEntitys = apiClient.GetVipCard_Ys(vipApi);
                if (vipEntitys != null && vipEntitys.Count() == 1) {
                    return getVipInfo(vipEntitys[0]);
                } else if (vipEntitys != null && vipEntitys.Count() > 0) {
                    List<JalnoVo.Vip> vipList = new List<JalnoVo.Vip>();
                    foreach (var v in vipEntitys) {
                        vipList.Add(getVipInfo(v));
                    }
                    SelectVip msform = new SelectVip(vipList);
                    if (msform.ShowDialog() == DialogResult.OK) {
                        foreach (JalnoVo.Vip v in vipList) {
                            if (v.Id == msform.VipId) {
                                // The first list entry whose Id equals the chosen id is returned.
                                return v;
                            }
                        }
                    }
                    // A cancelled dialog or a chosen id with no match both give null.
                    return null;
                } else {
                    return null;
                }
            } catch (Exception) {
                // Any exception, from the client or from getVipInfo such as an Enum.Parse failure,
                // is reported as null and cannot be told apart from "not found".
                return null;
            }
        }

        /// <summary>
        /// 验证会员手机号是否已经绑定
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="Mobile"></param>
        /// <returns></returns>
        public static bool IsExistMobile(string vipId, string Mobile) {
            // The mobile check runs against the encrypted card form, the same form the other
            // lookups send.
            if (vipId.Length >= 28) {
                vipId = Sn_Encrypt(vipId);
            }
            // The answer comes straight from the client; exceptions are not caught here.
            return new CybeLix.VipClient().IsExistMobile(vipId, Mobile, User.loginKey);
        }

        /// <summary>
        /// 根据会员编号查询会员（从服务器)
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public static JalnoVo.Vip GetVipById(string vipId) {
            vipId = App_Code.PosBaseUnit.ReplaceChar(vipId);
            JalnoVo.Vip result = new JalnoVo.Vip();
            // The offline check comes first; the cashier sees a message and the caller gets null
            // without any remote call.
            if (!MenuSetting.MainMenuForm.isInternet) {
                MessageHelper.ShowInfo("当前断网状态不能联网取数据");
                return null;
            }
            if (!User.Retail_OpenYs) {
                vipId = GetVipIdByO2O(vipId);
            }
            if (vipId.Length >= 28) {
                vipId = Sn_Encrypt(vipId);
            }
            // If the query returns nothing, vipEntity stays this fresh instance and is judged by
            // its Id below.
            CybeLix.VipMEntity vipEntity = new CybeLix.VipMEntity();
            try {
                // This lookup is typed as Code, unlike GetVipByMobileOrId whose default type is
                // None.
                List<CybeLix.VipMEntity> list = new CybeLix.VipClient().GetVipByInputStr(vipId, VelleVel.VipQueryEnum.Code, User.loginKey);
                if (list != null && list.Count > 0) {
                    if (list.Count == 1) {
                        vipEntity = list[0];
                    } else {
                        vipEntity = list.Find((v) => vipId.Trim().Equals(v.Id.Trim(), StringComparison.OrdinalIgnoreCase));
                    }
                }
            } catch (Exception ex) {
                // Query errors are shown to the cashier as the exception text and reported as
                // null.
                MessageHelper.ShowInfo(ex.Message);
                return null;
            }
            // A found member must carry a non-empty Id to be mapped; otherwise the result is null.
            if (vipEntity != null && !string.IsNullOrEmpty(vipEntity.Id)) {
                result = getVipInfo(vipEntity);
            } else {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Runs the same input steps as GetVipById (offline check, ReplaceChar, dynamic-code
        /// resolution, Sn_Encrypt) but returns the client's assets entity as received, or null
        /// after showing the error.
        /// </summary>
        public static CybeLix.VipAssetsEntity GetVipAssetsById(string vipId) {
            vipId = App_Code.PosBaseUnit.ReplaceChar(vipId);
            if (!MenuSetting.MainMenuForm.isInternet) {
                MessageHelper.ShowInfo("当前断网状态不能联网取数据");
                return null;
            }
            if (!User.Retail_OpenYs) {
                vipId = GetVipIdByO2O(vipId);
            }
            if (vipId.Length >= 28) {
                vipId = Sn_Encrypt(vipId);
            }
            CybeLix.VipAssetsEntity vipAssestEntity;
            try {
                vipAssestEntity = new CybeLix.VipClient().GetVipAssetsById(vipId, User.loginKey);
            } catch (Exception ex) {
                MessageHelper.ShowInfo(ex.Message);
                return null;
            }
            return vipAssestEntity;
        }

        /// <summary>
        /// 从老会员库查询老会员
        /// </summary>
        /// <param name="vipId"></param>
        /// <returns></returns>
        public static DataTable GetVipOldById(string vipId) {
            vipId = App_Code.PosBaseUnit.ReplaceChar(vipId);
            if (!MenuSetting.MainMenuForm.isInternet) {
                MessageHelper.ShowInfo("当前断网状态不能联网取数据");
                return null;
            }
            // Sn_Encrypt is called without a length guard here, but it leaves inputs shorter than
            // 28 characters unchanged, so the effect matches the guarded calls; this lookup does
            // no dynamic-code resolution.
            vipId = Sn_Encrypt(vipId);
            CybeLix.VipClient client = new CybeLix.VipClient();
            DataTable dt = new DataTable();
            try {
                dt = client.GetVipOldByInputStr(vipId);
            } catch (Exception) {
                // Failures show a fixed network message instead of the exception text.
                MessageHelper.ShowInfo("获取会员信息出错，请检查网络");
                return null;
            }
            return dt;
        }


        /// <summary>
        /// 调用API客户端查询详细信息
        /// </summary>
        /// <param name="vipEntity"></param>
        /// <returns></returns>
        private static JalnoVo.Vip getVipInfo(CybeLix.VipMEntity vipEntity) {
            // Builds the POS Vip from one remote entity; every remote lookup in this class goes
            // through it.
            JalnoVo.Vip result = new JalnoVo.Vip();
            #region 会员信息

            // Only Id is null-checked before Trim; Name, BranchId, VipClsId and VipClsName are
            // trimmed directly and so must be non-null.
            result.Id = vipEntity.Id == null ? null : vipEntity.Id.Trim();
            // This userId is overwritten near the end by UserID, so FlowId does not survive into
            // the result.
            result.userId = vipEntity.FlowId;
            result.VipName = vipEntity.Name.Trim();
            // BranchId is assigned again below without Trim, and that later untrimmed value is
            // what the caller gets.
            result.BranchId = vipEntity.BranchId.Trim();
            result.BranchName = vipEntity.BranchName;
            result.CardFlag = vipEntity.CardFlag;
            result.CardFlagName = vipEntity.CardFlagName;
            if (!string.IsNullOrEmpty(vipEntity.CardFlag)) {
                // Enum.Parse accepts a member name or numeric text and throws ArgumentException
                // when CardFlag matches neither; an empty flag leaves VipCardFlag at its default.
                result.VipCardFlag = (VelleVel.Vip.VipCardFlags)Enum.Parse(typeof(VelleVel.Vip.VipCardFlags), vipEntity.CardFlag);
            }
            result.Integral = vipEntity.Integral;
            result.Mobile = vipEntity.Mobile;
            result.Sex = BaseUtil.VarToStr(vipEntity.Sex).Trim();
            result.Status = vipEntity.Status;
            result.StatusName = vipEntity.StatusName;
            result.CardType = vipEntity.CardType;
            result.CardId = vipEntity.CardId;
            if (!string.IsNullOrEmpty(vipEntity.Status)) {
                // Status is parsed the same way into VipCardStatus, with the same throw on unknown
                // text.
                result.VipCardStatus = (VelleVel.Vip.VipCardStatus)Enum.Parse(typeof(VelleVel.Vip.VipCardStatus), vipEntity.Status);
            }
            result.TotalConsAmt = vipEntity.TotalConsAmt;
            result.TotalIntegral = vipEntity.TotalIntegral;
            result.VipClsId = vipEntity.VipClsId.Trim();
            result.VipClsName = vipEntity.VipClsName.Trim();
            // The class id and name are copied again into a nested VipCls, so code that only holds
            // VipClsMode still sees them.
            result.VipClsMode = new JalnoVo.VipCls() {
                Id = vipEntity.VipClsId.Trim(),
                Name = vipEntity.VipClsName.Trim()
            };
            // In Ys mode balance and password arrive in plain form and IntegralFlag is forced to
            // "1"; EncryptBalance is not set in this branch.
            if (User.Retail_OpenYs) {
                result.Balance = vipEntity.Balance;

                result.Password = vipEntity.Password;
                result.VipClsMode.IntegralFlag = "1";
            } else {
                // Otherwise balance and password arrive encrypted and are decrypted with the fixed
                // key; EncryptBalance and Balance end up holding the same decrypted figure.
                string strBalance = StreamUtil.Decrypt(vipEntity.EncryptBalance, "YOUR_KEY");
                // A blank decrypted text gives 0. Any other text is parsed, formatted to two
                // decimals and parsed again, so "3.14159" becomes 3.14 and "7.5" stays 7.5.
                result.EncryptBalance = (strBalance.Trim() == "") ? 0 : (BaseUtil.VarToFloat(BaseUtil.VarToFloat(strBalance).ToString("f2")));
                result.Balance = result.EncryptBalance;
                result.Password = StreamUtil.Decrypt(vipEntity.Password, "YOUR_KEY");
            }
            result.Sn = vipEntity.Sn;
            result.Deposit = BaseUtil.VarToFloat(vipEntity.Deposit).ToString("f2");//充值余额保留decimal(16,2)
            result.IdentityCardId = vipEntity.IdentityCardId;
            result.TotalConsTimes = vipEntity.TotalConsTimes;
            // TotalConsAmt, TotalIntegral, Mobile and StatusName are assigned a second time from
            // the same source fields, which leaves their values unchanged.
            result.TotalConsAmt = vipEntity.TotalConsAmt;
            result.TotalIntegral = vipEntity.TotalIntegral;
            result.RechargingAmt = vipEntity.RechargingAmt;
            result.Mobile = vipEntity.Mobile;
            result.BeginDate = vipEntity.BeginDate;
            result.EndDate = vipEntity.EndDate;
            result.IntroduceCard = vipEntity.IntroduceCard;
            result.MakeDate = vipEntity.MakeDate;
            result.SendDate = vipEntity.SendDate;
            result.BranchId = vipEntity.BranchId;
            result.Birthday = vipEntity.Birthday;
            result.Height = vipEntity.Height;
            result.Grade = vipEntity.Grade;
            result.Weight = vipEntity.Weight;
            result.Tel = vipEntity.Tel;
            result.AcceptMessageFlag = vipEntity.AcceptMessageFlag;
            result.Zip = vipEntity.Zip;
            result.Email = vipEntity.Email;
            result.QQ = vipEntity.QQ;
            result.WorkUnit = vipEntity.WorkUnit;
            result.VipRegionId = vipEntity.VipRegionId;
            result.TradeId = vipEntity.TradeId;
            result.TradeId2 = vipEntity.TradeId2;
            result.TradeId3 = vipEntity.TradeId3;
            result.Dues = vipEntity.Dues;
            result.Addr = vipEntity.Addr;
            result.Num1 = vipEntity.Num1;
            result.Num2 = vipEntity.Num2;
            result.Other1 = vipEntity.Other1;
            result.Other2 = vipEntity.Other2;
            result.Other3 = vipEntity.Other3;
            result.VipClsCardFlag = vipEntity.VipClsCardFlag;
            result.StatusName = vipEntity.StatusName;
            result.isPwd = vipEntity.isPassWord;
            if (User.Retail_OpenYs) {
                // In Ys mode SmallChange arrives as plain numeric text; otherwise it is decrypted
                // and rounded to two decimals like the balance above.
                result.SmallChange = BaseUtil.VarToFloat(vipEntity.SmallChange);
            } else {
                string strSmallChange = StreamUtil.Decrypt(vipEntity.SmallChange, "YOUR_KEY");
                result.SmallChange = (strSmallChange.Trim() == "") ? 0 : (BaseUtil.VarToFloat(BaseUtil.VarToFloat(strSmallChange).ToString("f2")));
            }
            result.Memo = vipEntity.Memo;
            result.CreditAmt = vipEntity.CreditAmt;
            result.ValidCreditAmt = vipEntity.ValidCreditAmt;
            // A missing credit grant flag becomes "0".
            result.VipCreditBranchGrantFlag = vipEntity.VipCreditBranchGrantFlag == null ? "0" : vipEntity.VipCreditBranchGrantFlag;
            result.PresentBalance = vipEntity.PresentBalance;
            result.FaceId = vipEntity.FaceId;
            result.MonthDiscountAmount = vipEntity.MonthDiscountAmount;
            result.YearDiscountAmount = vipEntity.YearDiscountAmount;
            result.DiscountRatio = vipEntity.DiscountRatio;
            // CashPledge uses default ToString formatting, unlike Deposit, which is fixed to two
            // decimals.
            result.CashPledge = vipEntity.CashPledge.ToString();
            result.NickName = vipEntity.NickName;
            result.userId = vipEntity.UserID;
            // Grade, discount and plus-member data exist only in Ys mode; in the other mode
            // YsVipModel stays whatever a new Vip holds.
            if (User.Retail_OpenYs) {
                result.YsVipModel = new JalnoVo.YsVipInfo();
                result.YsVipModel.discount = vipEntity.discount;
                result.YsVipModel.preferentialType = vipEntity.preferentialType;
                result.YsVipModel.name = vipEntity.gradeName;
                result.YsVipModel.id = vipEntity.gradeId;
                result.IsMiniProgram = vipEntity.isMiniProgram;

                result.PlusMemberFlag = vipEntity.PlusMemberFlag;
                result.PlusTypeNumber = vipEntity.PlusTypeNumber;
                result.PlusTypeName = vipEntity.PlusTypeName;
                result.ApplyTime = vipEntity.ApplyTime;
            }
            #endregion
            // The log shows EncryptBalance, which only the non-Ys branch fills.
            Share.Log("会员" + result.Id + ":读取会员卡信息解密后余额：" + result.EncryptBalance.ToString());
            return result;
        }

        /// <summary>
        /// 更新IC卡会员余额
        /// </summary>
        /// <param name="vipId"></param>
        /// <param name="Balance"></param>
        public static void UpdateVipBalanceByIC(string vipId, double Balance) {
            // Offline, the balance push is dropped silently, with no message and no retry.
            if (!MenuSetting.MainMenuForm.isInternet) {
                return;
            }
            // The push happens only when setting "Vip_ICBalance_Flag" is "0"; any other value
            // skips it.
            if (App_Code.BufferList.GetSysSettingById("Vip_ICBalance_Flag").Value == "0") {
                CybeLix.VipClient client = new CybeLix.VipClient();
                // The request carries the balance twice: as a number and as the encrypted text of
                // Balance.ToString().
                string strEBalance = StreamUtil.Encrypt(Balance.ToString(), "YOUR_KEY");
                client.UpdateVipBalanceByIC(new CybeLix.UpdateVipBalanceByICRequest() {
                    Balance = Balance,
                    Ebalance = strEBalance,
                    VipId = vipId
                });
            }
        }

        /// <summary>
        /// 会员卡号加密
        /// </summary>
        /// <param name="RandomSn"></param>
        /// <returns></returns>
        public static string Sn_Encrypt(string RandomSn) {
            // Only inputs of 28 or more characters are transformed; shorter ones such as typed ids
            // or mobiles come back unchanged, so callers may pass any input.
            if (RandomSn.Length >= 28) {
                // With System_SubstringCardLength set to "1", configured prefix and suffix lengths
                // are cut off. For example, a 30-character read with prefix 2 and suffix 1 becomes
                // Substring(2, 27), keeping 27 characters; Substring throws if the two lengths
                // exceed the input.
                if (App_Code.BufferList.GetSysSettingById("System_SubstringCardLength").Value == "1") {
                    int lengths = BaseUtil.VarToInt(App_Code.BufferList.GetSysSettingById("System_ReadCard_PreLength").Value);
                    int lengthe = BaseUtil.VarToInt(App_Code.BufferList.GetSysSettingById("System_ReadCard_SufLength").Value);
                    RandomSn = RandomSn.Substring(lengths, RandomSn.Length - lengths - lengthe);
                } else {
                    // Otherwise full-width and ASCII semicolons and question marks are removed
                    // from the read.
                    RandomSn = RandomSn.Replace("；", "").Replace("？", "").Replace(";", "").Replace("?", "");
                }
                // The key is the last 8 characters of the trimmed string itself, so at least 8
                // must remain or Substring throws.
                RandomSn = Quanerel.Core.StreamUtil.f_encrypt_str(RandomSn, RandomSn.Substring(RandomSn.Length - 8, 8));
            }
            return RandomSn;
        }

        /// <summary>
        /// Tries to turn a dynamic member code into a card number through the O2O HTTP service; on
        /// any failure the input is returned unchanged.
        /// </summary>
        public static string GetVipIdByO2O(string strInfo) {
            if (!string.IsNullOrEmpty(strInfo)) {
                // Length is tested on the trimmed value but the prefix on the untrimmed one, so a
                // leading space makes the prefix test fail.
                if (strInfo.Trim().Length == 18) {
                    //会员卡号和微信付款会员动态码都是以18和16开头
                    if (strInfo.StartsWith("18") || strInfo.StartsWith("16")) {
                        WXVipInfoResult message = new WXVipInfoResult();
                        // The timestamp is the milliseconds from the Unix epoch to the local
                        // clock, formatted from a double and possibly with fractional digits; the
                        // same string goes into both the signature and the URL.
                        TimeSpan Span = DateTime.Now - new DateTime(1970, 1, 1);
                        string Code = strInfo;
                        string TimeSpanTotalMs = Span.TotalMilliseconds.ToString();
                        // The signature is the MD5 of code, timestamp and key concatenated in that
                        // order.
                        string Sign = DorraVik.CommonUtilBll.MD5(Code + TimeSpanTotalMs + DorraVik.WXPayBLL.Key);
                        // Placeholder order in the path: host (argument 3), then code, timestamp,
                        // sign and customer id (argument 4).
                        string url = string.Format("http://{3}/microservices/card/code/get/{0}/{1}/{2}/{4}", Code, TimeSpanTotalMs, Sign, DorraVik.WXPayBLL.WxServiceUrl, DorraVik.WXPayBLL.CustId);
                        // The request URL and the raw response are both logged before parsing.
                        DorraVik.InterfaceLog.AddEventRec("微商城根据会员动态码获取会员ID", url, true, "动态码获取会员ID");
                        string strValue = DorraVik.CommonUtilBll.GetUrlForXml(url);
                        DorraVik.InterfaceLog.AddEventRec("微商城返回会员信息", strValue, true, "会员动态码返回信息");
                        // The response is read as gb2312 XML into WXVipInfoResult, whose root
                        // element is named "Result".
                        message = DorraVik.CommonUtilBll.DeserializeXML<WXVipInfoResult>(strValue, "gb2312");
                        if (message.Success) {
                            // A successful reply without VipInfo leaves the input unchanged.
                            if (message.VipInfo != null) {
                                strInfo = message.VipInfo.CardNo;
                            }
                        } else {
                            // Failure codes are only logged; the caller goes on with the original
                            // string, which the later lookup treats as an ordinary id.
                            switch (message.ErrorCode) {
                                case "1001":
                                    DorraVik.InterfaceLog.AddEventRec("微商城根据会员动态码获取会员ID错误", "签名错误", true, "微信支付");
                                    break;
                                case "0314":
                                    DorraVik.InterfaceLog.AddEventRec("微商城根据会员动态码获取会员ID错误", "动态码错误，不存在", true, "微信支付");
                                    break;
                                case "0315":
                                    DorraVik.InterfaceLog.AddEventRec("微商城根据会员动态码获取会员ID错误", "动态码已过期", true, "微信支付");
                                    break;
                                default:
                                    DorraVik.InterfaceLog.AddEventRec("微商城根据会员动态码获取会员ID错误", "动态码已过期", true, "微信支付");
                                    break;
                            }
                        }
                    }
                }
            }
            return strInfo;
        }
    }
    /// <summary>
    /// Maps the service reply: root element "Result" with Success, ErrorCode and a VipInfo element.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "Result")]
    public class WXVipInfoResult {
        public bool Success { get; set; }

        public string ErrorCode { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "VipInfo")]
        public VipInfo VipInfo { get; set; }
    }
    //会员动态码获取信息
    public class VipInfo {
        /// <summary>
        /// GetVipIdByO2O uses CardNo in place of the scanned code.
        /// </summary>
        public string CardNo { get; set; }
    }
    public class VipSynchro {
        /// <summary>
        /// Static, so a value set before a VipDeposit call is shared by every instance; both
        /// overloads send it as the IC card balance.
        /// </summary>
        public static double CardBalanceAfter;
        /// <summary>
        /// Static switch that, together with the Vip_ICBalance_Flag setting, decides whether either
        /// VipDeposit overload pushes CardBalanceAfter.
        /// </summary>
        public static bool IsICCard;//是否IC卡会员
        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="isYs"></param>
        public void VipDeposit(bool isYs = false) {
            // Uploads at most one sheet per call: the first row GetRechargeByFlag("0") returns. It
            // also loads that sheet's entry rows and its ZFBRetailEntry payment rows.
            try {
                DorraVik.VipRechargeBLL vipBll = new DorraVik.VipRechargeBLL();
                DataTable dt = vipBll.GetRechargeByFlag("0");
                List<CybeLix.VipRechargeEntity> listVipRechargeEntity = new List<CybeLix.VipRechargeEntity>();
                // With no pending rows nothing happens, and the IC balance push is skipped too.
                if (dt.Rows.Count > 0) {
                    CybeLix.VipRechargeEntity entity = new CybeLix.VipRechargeEntity();
                    entity.Id = dt.Rows[0]["Id"].ToString();
                    entity.Type = dt.Rows[0]["Type"].ToString();
                    entity.BranchId = dt.Rows[0]["BranchId"].ToString();
                    entity.VipId = dt.Rows[0]["VipId"].ToString();
                    entity.Amount = BaseUtil.VarToFloat(dt.Rows[0]["Amount"]);
                    entity.PresentAmt = BaseUtil.VarToFloat(dt.Rows[0]["PresentAmt"]);
                    entity.BusinessDate = dt.Rows[0]["BusinessDate"].ToString();
                    entity.OperId = dt.Rows[0]["OperId"].ToString();
                    entity.OperDate = dt.Rows[0]["OperDate"].ToString();
                    entity.OperBranchId = dt.Rows[0]["OperBranchId"].ToString();
                    entity.Memo = dt.Rows[0]["Memo"].ToString();
                    entity.RechargeSchemeId = dt.Rows[0]["RechargeSchemeId"].ToString();
                    entity.OnlineRechargeSchemeId = dt.Rows[0]["OnlineRechargeSchemeId"].ToString();
                    entity.SalesMan = dt.Rows[0]["SalesMan"].ToString();
                    entity.PayAmt = BaseUtil.VarToFloat(dt.Rows[0]["PayAmt"].ToString());
                    entity.ReturnDeposit = BaseUtil.VarToStr(dt.Rows[0]["ReturnDeposit"].ToString());
                    entity.DutyTime = BaseUtil.VarToDate(dt.Rows[0]["DutyTime"].ToString());
                    entity.PosId = BaseUtil.VarToStr(dt.Rows[0]["PosId"].ToString());
                    entity.VoucherId = BaseUtil.VarToStr(dt.Rows[0]["VoucherId"].ToString());
                    entity.Details = new List<CybeLix.VipRechargeEntryEntity>();
                    DataTable dtEntry = vipBll.SearchRechargeEntryById(entity.Id);
                    // Upload and flag update happen only when the sheet has entry rows; a sheet
                    // without entries is neither sent nor flagged, so the next call picks the same
                    // row again.
                    if (dtEntry.Rows.Count > 0) {
                        foreach (DataRow dr in dtEntry.Rows) {
                            entity.Details.Add(new CybeLix.VipRechargeEntryEntity {
                                SheetId = entity.Id,
                                Sequence = dr["Sequence"].ToString(),
                                SellWay = dr["SellWay"].ToString(),
                                PayWay = dr["PayWay"].ToString(),
                                CardId = dr["CardId"].ToString(),
                                CoinId = dr["CoinId"].ToString(),
                                ExchangeRate = BaseUtil.VarToFloat(dr["ExchangeRate"].ToString()),
                                PayAmt = BaseUtil.VarToFloat(dr["PayAmt"])
                            });
                        }
                        listVipRechargeEntity.Add(entity);

                        DorraVik.SaleSQLBLL comBll = new DorraVik.SaleSQLBLL();
                        // Single quotes in the Id are doubled so it stays inside the SQL string
                        // literal; a null Id becomes an empty string.
                        string sql = string.Format("select ZFBRetailEntry.* from ZFBRetailEntry where ZFBRetailEntry.sheetid='{0}' ", (entity.Id ?? "").Replace("'", "''"));
                        DataTable dtDetails = comBll.Search(sql);
                        entity.evtatixDetails = new List<CybeLix.ZFBRetailEntryEntity>();
                        // Payment rows are optional; without them an empty list is sent.
                        if (dtDetails != null && dtDetails.Rows.Count > 0) {
                            foreach (DataRow dr in dtDetails.Rows) {
                                entity.evtatixDetails.Add(new CybeLix.ZFBRetailEntryEntity {
                                    BuyerLogonID = dr["BuyerLogonID"].ToString(),
                                    FlowId = dr["FlowId"].ToString(),
                                    FundBills = dr["FundBills"].ToString(),
                                    OfflineTradeNo = dr["OfflineTradeNo"].ToString(),
                                    OnlineTradeNo = dr["OnlineTradeNo"].ToString(),
                                    PayAmt = BaseUtil.VarToFloat(dr["PayAmt"]),
                                    PayCompletedType = dr["PayCompletedType"].ToString(),
                                    PayTime = dr["PayTime"].ToString(),
                                    PayType = dr["PayType"].ToString(),
                                    SheetId = dr["SheetId"].ToString(),
                                    TradeNo = dr["TradeNo"].ToString()
                                });
                            }
                        }

                        // The list holds exactly this one sheet.
                        new CybeLix.VipClient().InsertVipRechargeEntity(listVipRechargeEntity);

                        // The sheet is flagged only after the upload returns; if the insert
                        // throws, this line is skipped and the row stays pending for the next
                        // call.
                        vipBll.UpdateTranFlag(entity.Id);
                    }

                    // The IC push runs whether or not the sheet was uploaded, and it sends the
                    // preset CardBalanceAfter rather than a value read from the sheet.
                    if (IsICCard && App_Code.BufferList.GetSysSettingById("Vip_ICBalance_Flag").Value == "0") {
                        CybeLix.VipClient client = new CybeLix.VipClient();
                        string strEBalance = StreamUtil.Encrypt(CardBalanceAfter.ToString(), "YOUR_KEY");
                        client.UpdateVipBalanceByIC(new CybeLix.UpdateVipBalanceByICRequest() {
                            Balance = CardBalanceAfter, VipId = entity.VipId, Ebalance = strEBalance
                        });
                    }
                }
            } catch (Exception ex) {
                // All errors are logged and swallowed; the caller gets no signal.
                PriroVex.LogRecorder.AddExceptionRec("VipSynchro", "VipDeposit", "", ex.Message, ex, "");
                Share.Log("会员充值异常" + ex.Message);
            }
        }

        /// <summary>
        /// Same upload as the void overload, but it reports failure and handles it differently.
        /// </summary>
        public bool VipDeposit(bool isYs = false, string type = "") {
            bool result = true;
            try {
                DorraVik.VipRechargeBLL vipBll = new DorraVik.VipRechargeBLL();
                DataTable dt = vipBll.GetRechargeByFlag("0");
                List<CybeLix.VipRechargeEntity> listVipRechargeEntity = new List<CybeLix.VipRechargeEntity>();
                // The entity is created outside the inner try so that the catch and the IC push
                // below can still use it.
                CybeLix.VipRechargeEntity entity = new CybeLix.VipRechargeEntity();
                if (dt.Rows.Count > 0) {
                    try {
                        entity.Id = dt.Rows[0]["Id"].ToString();
                        entity.Type = dt.Rows[0]["Type"].ToString();
                        entity.BranchId = dt.Rows[0]["BranchId"].ToString();
                        entity.VipId = dt.Rows[0]["VipId"].ToString();
                        entity.Amount = BaseUtil.VarToFloat(dt.Rows[0]["Amount"]);
                        entity.PresentAmt = BaseUtil.VarToFloat(dt.Rows[0]["PresentAmt"]);
                        entity.BusinessDate = dt.Rows[0]["BusinessDate"].ToString();
                        entity.OperId = dt.Rows[0]["OperId"].ToString();
                        entity.OperDate = dt.Rows[0]["OperDate"].ToString();
                        entity.OperBranchId = dt.Rows[0]["OperBranchId"].ToString();
                        entity.Memo = dt.Rows[0]["Memo"].ToString();
                        entity.RechargeSchemeId = dt.Rows[0]["RechargeSchemeId"].ToString();
                        entity.OnlineRechargeSchemeId = dt.Rows[0]["OnlineRechargeSchemeId"].ToString();
                        entity.SalesMan = dt.Rows[0]["SalesMan"].ToString();
                        entity.PayAmt = BaseUtil.VarToFloat(dt.Rows[0]["PayAmt"].ToString());
                        entity.ReturnDeposit = BaseUtil.VarToStr(dt.Rows[0]["ReturnDeposit"].ToString());
                        entity.DutyTime = BaseUtil.VarToDate(dt.Rows[0]["DutyTime"].ToString());
                        entity.PosId = BaseUtil.VarToStr(dt.Rows[0]["PosId"].ToString());
                        entity.VoucherId = BaseUtil.VarToStr(dt.Rows[0]["VoucherId"].ToString());
                        entity.Details = new List<CybeLix.VipRechargeEntryEntity>();
                        DataTable dtEntry = vipBll.SearchRechargeEntryById(entity.Id);
                        if (dtEntry.Rows.Count > 0) {
                            foreach (DataRow dr in dtEntry.Rows) {
                                entity.Details.Add(new CybeLix.VipRechargeEntryEntity {
                                    SheetId = entity.Id,
                                    Sequence = dr["Sequence"].ToString(),
                                    SellWay = dr["SellWay"].ToString(),
                                    PayWay = dr["PayWay"].ToString(),
                                    CardId = dr["CardId"].ToString(),
                                    CoinId = dr["CoinId"].ToString(),
                                    ExchangeRate = BaseUtil.VarToFloat(dr["ExchangeRate"].ToString()),
                                    PayAmt = BaseUtil.VarToFloat(dr["PayAmt"])
                                });
                            }
                            listVipRechargeEntity.Add(entity);

                            DorraVik.SaleSQLBLL comBll = new DorraVik.SaleSQLBLL();
                            string sql = string.Format("select ZFBRetailEntry.* from ZFBRetailEntry where ZFBRetailEntry.sheetid='{0}' ", (entity.Id ?? "").Replace("'", "''"));
                            DataTable dtDetails = comBll.Search(sql);
                            entity.evtatixDetails = new List<CybeLix.ZFBRetailEntryEntity>();
                            if (dtDetails != null && dtDetails.Rows.Count > 0) {
                                foreach (DataRow dr in dtDetails.Rows) {
                                    entity.evtatixDetails.Add(new CybeLix.ZFBRetailEntryEntity {
                                        BuyerLogonID = dr["BuyerLogonID"].ToString(),
                                        FlowId = dr["FlowId"].ToString(),
                                        FundBills = dr["FundBills"].ToString(),
                                        OfflineTradeNo = dr["OfflineTradeNo"].ToString(),
                                        OnlineTradeNo = dr["OnlineTradeNo"].ToString(),
                                        PayAmt = BaseUtil.VarToFloat(dr["PayAmt"]),
                                        PayCompletedType = dr["PayCompletedType"].ToString(),
                                        PayTime = dr["PayTime"].ToString(),
                                        PayType = dr["PayType"].ToString(),
                                        SheetId = dr["SheetId"].ToString(),
                                        TradeNo = dr["TradeNo"].ToString()
                                    });
                                }
                            }

                            new CybeLix.VipClient().InsertVipRechargeEntity(listVipRechargeEntity);

                            vipBll.UpdateTranFlag(entity.Id);
                        }
                    } catch (Exception ex) {
                        // If the inner block fails, the result is false and the row is flagged
                        // anyway, even when the failure happened before the upload. A failed sheet
                        // is therefore not retried, unlike in the void overload.
                        result = false; entity.Id = dt.Rows[0]["Id"].ToString();
                        vipBll.UpdateTranFlag(entity.Id);
                        PriroVex.LogRecorder.AddExceptionRec("VipSynchro", "VipDeposit", "", ex.Message, ex, "");
                        Share.Log("会员充值异常" + ex.Message);
                    }
                    // The IC push still runs after an inner failure, using whatever VipId was read
                    // before it.
                    if (IsICCard && App_Code.BufferList.GetSysSettingById("Vip_ICBalance_Flag").Value == "0") {
                        CybeLix.VipClient client = new CybeLix.VipClient();
                        string strEBalance = StreamUtil.Encrypt(CardBalanceAfter.ToString(), "YOUR_KEY");
                        client.UpdateVipBalanceByIC(new CybeLix.UpdateVipBalanceByICRequest() {
                            Balance = CardBalanceAfter, VipId = entity.VipId, Ebalance = strEBalance
                        });
                    }
                }
            } catch (Exception ex) {
                // Failures caught here, such as in the pending query or the IC push, are logged
                // but leave the result true.
                PriroVex.LogRecorder.AddExceptionRec("VipSynchro", "VipDeposit", "", ex.Message, ex, "");
                Share.Log("会员充值异常" + ex.Message);
            }
            return result;
        }
    }
}
