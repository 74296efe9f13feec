/*
 * Handles the work that follows a sale by moving an OrderProcessModel through message queues.
 * BuidOrder packs DataMapper results of the order, member, coupon result and consume data into the
 * model. It enqueues the model on the order-process queue when Retail_OpenYs is on, and on the
 * print queue otherwise. ProcessOrder optionally uploads the order to Ys, saves the upload status
 * and renames coupon pay lines, then enqueues a further DataMapper result on the print queue.
 * ProcessPrint builds the receipt XML, then prints receipts, kitchen tickets and union-pay slips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorraVik;
using CybeLix;
using JalnoVo;
using System.IO;
using BravoVo.App_Code;
using TalleNia_Controls;
using PelroTor;

namespace BravoVo.RetailPos.RetailPosForm
{
    /// <summary>  
    /// OrderProcessModel
    /// </summary>
    public class OrderProcessModel
    {
        /// <summary>
        /// BuidOrder always fills temretail; the member, coupon result and consume references stay
        /// null whenever the caller passed null.
        /// </summary>
        public Retail temretail { get; set; }

        public Vip temvip { get; set; }

        public string Sellwaystr { get; set; }

        public YsCalcCouponDeductionMoney Couponresult { get; set; }

        public YsConsume ysConsume { get; set; }

        /// <summary>
        /// Starts as the caller's value and is replaced by the retail's printIntegral after a Ys
        /// upload in ProcessOrder.
        /// </summary>
        public double printIntegral { get; set; }
    }

    public class OrderProcessServer
    {
        /// <summary>
        /// The retail is mapped without a null check and the mapped object's Id is logged straight
        /// away, so retail must be given. The other three arguments are optional.
        /// </summary>
        public static void BuidOrder(Retail retail, Vip vip, YsCalcCouponDeductionMoney Couponresult, YsConsume ysConsume, string Sellwaystr, double printIntegral)
        {
            Vip vipTemp = null;
            if (vip != null)
            {
                vipTemp = BravoVo.YSOrderYsApiHelper.YsApiHelper.DataMapper<Vip>(vip);
            }
            Retail temretail = BravoVo.YSOrderYsApiHelper.YsApiHelper.DataMapper<Retail>(retail);
            YsCalcCouponDeductionMoney couponresult = null;
            if (Couponresult != null)
            {
                couponresult = BravoVo.YSOrderYsApiHelper.YsApiHelper.DataMapper<YsCalcCouponDeductionMoney>(Couponresult);
            }
            YsConsume conSume = null;
            if (ysConsume != null)
            {
                conSume = BravoVo.YSOrderYsApiHelper.YsApiHelper.DataMapper<YsConsume>(ysConsume);
            }
            OrderProcessModel model = new OrderProcessModel
            {
                temretail = temretail,
                temvip = vipTemp,
                Sellwaystr = Sellwaystr,
                Couponresult = couponresult,
                ysConsume = conSume,
                printIntegral = printIntegral
            };

            Share.Log("将订单发送到队列：" + model.temretail.Id, true);
            // The print queue chosen here when Ys is off is the same queue that ProcessOrder
            // forwards to.
            if (User.Retail_OpenYs)
            {
                MessageQueue.OrderProcessQueueInstance.Instance().Enqueue(model);
            }
            else
            {
                MessageQueue.PrintQueueInstance.Instance().Enqueue(model);
            }
            Share.Log("将订单发送到队列完成：" + model.temretail.Id, true);
        }

        /// <summary>
        /// Rejects null input, and any object whose exact runtime type is not OrderProcessModel, by
        /// logging and returning. A subclass instance also fails the GetType comparison.
        /// </summary>
        public static void ProcessOrder(object objData)
        {
            if (objData == null || objData == null)
            {
                Share.Log("接收处理的队列数据为空", true);
                return;
            }
            if (objData.GetType() != typeof(OrderProcessModel))
            {
                Share.Log("接收处理的队列数据类型不正确：" + objData.GetType().FullName, true);
                return;
            }

            OrderProcessModel temObjData = (OrderProcessModel)objData;
            Share.Log("接收订单信息，开始处理有数相关：" + temObjData.temretail.Id, true);

            // The upload needs all four conditions: Ys on, a member attached, a login key present,
            // and a sell way other than 换货 (exchange). status starts at "1" and is passed by ref,
            // so the upload helpers can change it before UpLoadYsRetailStatus saves it.
            if (User.Retail_OpenYs && temObjData.temvip != null && !string.IsNullOrEmpty(User.loginKey) && temObjData.Sellwaystr != "换货")
            {
                Share.Log("开始上传有数单据" + temObjData.temretail.Id, true);
                string status = "1";
                Retail temretail = temObjData.temretail;
                UpLoadYsOrder(temretail, temObjData.temvip, temObjData.Sellwaystr, temObjData.Couponresult, ref status);
                // The retail is written back, and its printIntegral replaces the value BuidOrder
                // received, so the receipt uses the figure held after the upload.
                temObjData.temretail = temretail;
                temObjData.printIntegral = temretail.printIntegral;
                new RetailBLL().UpLoadYsRetailStatus(temObjData.temretail.Id, status);
                Share.Log("开始上传有数单据完成" + temObjData.temretail.Id, true);
            }

            // With a coupon result, the first "YY" pay line takes the first coupon's name. First
            // requires that both a "YY" line and at least one coupon exist.
            if (User.Retail_OpenYs && temObjData.Couponresult != null && !string.IsNullOrEmpty(User.loginKey))
            {
                temObjData.temretail.RetailPayList.Where(s =>
                {
                    return s.PayWay == "YY";
                }).First().PayWayName = temObjData.Couponresult.coupon.First().couponName;
            }
            // With consume data, the first "N" pay line takes the consume's coupon name. This
            // again requires such a line to exist.
            if (User.Retail_OpenYs && temObjData.ysConsume != null && !string.IsNullOrEmpty(User.loginKey))
            {
                temObjData.temretail.RetailPayList.Where(s =>
                {
                    return s.PayWay == "N";
                }).First().PayWayName = temObjData.ysConsume.couponName;
            }

            // The cast above has already succeeded, so this test always passes and a DataMapper
            // result of the updated model is queued for printing.
            if (temObjData != null)
            {
                OrderProcessModel printdata = YSOrderYsApiHelper.YsApiHelper.DataMapper<OrderProcessModel>(temObjData);
                Share.Log("将订单发送到打印队列：" + printdata.temretail.Id, true);
                MessageQueue.PrintQueueInstance.Instance().Enqueue(printdata);
                Share.Log("将订单发送到打印队列完成：" + temObjData.temretail.Id, true);
            }
        }

        /// <summary>
        /// Uses the same input guards as ProcessOrder. PrintXML runs only if the XML step reached
        /// allOk = true. BuildPrintXml catches and logs its own exceptions, so allOk stays false
        /// only when printing is skipped or the surrounding code throws.
        /// </summary>
        public static void ProcessPrint(object objData)
        {
            if (objData == null || objData == null)
            {
                Share.Log("接收处理的队列数据为空", true);
                return;
            }
            if (objData.GetType() != typeof(OrderProcessModel))
            {
                Share.Log("接收处理的队列数据类型不正确：" + objData.GetType().FullName, true);
                return;
            }

            OrderProcessModel temObjData = (OrderProcessModel)objData;
            Share.Log("开始处理订单：" + temObjData.temretail.Id, true);

            bool allOk = false;
            try
            {
                var allpstr = true;
                // Printing is skipped for a member of class "WX" only when Ys is off and
                // CanWxVipPosPrint returns false. When Ys is on, this check does not apply.
                if (temObjData.temvip != null && !User.Retail_OpenYs && temObjData.temvip.VipClsId == "WX" && !BufferList.CanWxVipPosPrint())
                {
                    allpstr = false;
                }

                if (allpstr)
                {
                    Share.Log("构建打印数据：" + temObjData.temretail.Id, true);
                    BuildPrintXml(temObjData.temretail, temObjData.temvip, temObjData.printIntegral);
                    Share.Log("构建打印数据完成：" + temObjData.temretail.Id, true);
                    allOk = true;
                }
            }
            catch (Exception ex)
            {
                Share.Log(string.Format("{0}生成打印文件错误：{1}", temObjData.temretail.Id, ex.Message), true);
            }

            if (allOk)
            {
                try
                {
                    PrintXML(temObjData.temretail, temObjData.temvip, temObjData.Sellwaystr);
                }
                catch (Exception ex)
                {
                    Share.Log(string.Format("{0}打印文件错误：{1}", temObjData.temretail.Id, ex.Message), true);
                }
            }
        }

        /// <summary>
        /// The return sell ways (退货 and 退订金) upload a refund only when the retail has a VoucherId;
        /// without one, nothing is uploaded and status keeps its incoming value. Every other sell
        /// way sets DiscountAmount and then uploads the order together with the coupon result.
        /// </summary>
        private static void UpLoadYsOrder(Retail PosRetail, Vip vip, string Sellwaystr, YsCalcCouponDeductionMoney result, ref string status)
        {
            string uploadinfo = "";

            if (Sellwaystr == "退货" || Sellwaystr == "退订金")
            {
                if (!string.IsNullOrEmpty(PosRetail.VoucherId))
                {
                    YSOrderYsApiHelper.YsApiHelper.UploadRefundOrder(PosRetail, vip, ref status, ref uploadinfo);
                }
            }
            else
            {
                Share.Log("开始上传有数订单", true);
                // Each entry sold below its original price adds (OriginalPrice − ActualPrice) ×
                // ActualQty, rounded to 2 places, and every "Y" or "YY" payment adds its amount.
                // For example, an entry going from 10.00 to 8.50 with quantity 3 adds 4.50, and a
                // 5.00 "YY" payment brings the total to 9.50. Entries at or above their original
                // price add nothing.
                double nn = PosRetail.RetailEntryList.Where(a => { return a.OriginalPrice > a.ActualPrice; }).Sum(a => { return Math.Round((a.OriginalPrice - a.ActualPrice) * a.ActualQty, 2); });
                if (PosRetail.RetailPayList != null)
                    nn = nn + PosRetail.RetailPayList.Where(a => { return a.PayWay == "Y" || a.PayWay == "YY"; }).Sum(a => { return a.PayAmt; });
                PosRetail.DiscountAmount = Math.Round(nn, 2);
                YSOrderYsApiHelper.YsApiHelper.UploadOrder(PosRetail, vip, result, ref status, ref uploadinfo);
                Share.Log("结束上传有数订单", true);
            }
        }

        /// <summary>
        /// Repeats the DiscountAmount calculation from UpLoadYsOrder, so the value is set even when
        /// no upload ran, then passes the retail, member and points to RetailEntryToXml. Errors are
        /// logged, not rethrown.
        /// </summary>
        private static void BuildPrintXml(Retail PosRetail, Vip vip, double printIntegral)
        {
            try
            {
                double nn = PosRetail.RetailEntryList.Where(a => { return a.OriginalPrice > a.ActualPrice; }).Sum(a => { return Math.Round((a.OriginalPrice - a.ActualPrice) * a.ActualQty, 2); });
                if (PosRetail.RetailPayList != null)
                    nn = nn + PosRetail.RetailPayList.Where(a => { return a.PayWay == "Y" || a.PayWay == "YY"; }).Sum(a => { return a.PayAmt; });
                PosRetail.DiscountAmount = Math.Round(nn, 2);
                VELTELIX.print.PosPrint print = new VELTELIX.print.PosPrint();
                print.RetailEntryToXml(PosRetail, vip, printIntegral);
            }
            catch (Exception ex)
            {
                Share.Log("打印异常" + ex.Message, false);
            }
        }

        /// <summary>
        /// The 托收 sell way returns before printing anything. The copy count comes from
        /// Pos_PrintPageNum, is forced to 2 when IsRepeat is true, and is raised to 1 when it ends
        /// up below 1. For example, a setting of 0 with no repeat-flagged payment prints one copy.
        /// </summary>
        private static void PrintXML(Retail PosRetail, Vip vip, string Sellwaystr)
        {
            if (Sellwaystr == "托收")
            {
                return;
            }
            Share.Log("打印开始 ", true);
            VELTELIX.print.PosPrint printxml;
            int PrintPageNum;
            PrintPageNum = Quanerel.Core.BaseUtil.VarToInt(BufferList.GetSysSettingById("Pos_PrintPageNum").Value);
            if (IsRepeat(PosRetail))
            {
                PrintPageNum = 2;
            }
            if (PrintPageNum < 1) PrintPageNum = 1;
            // Receipts print only when IsWxPrint allows it, and a new default print object is
            // fetched for each copy.
            if (IsWxPrint(vip))
            {
                for (int i = 0; i < PrintPageNum; i++)
                {
                    printxml = VELTELIX.print.FactoryPrint.GetPrintObj("");
                    printxml.ExecPrint(true, true);
                }
            }
            Share.Log("厨打开始 ", true);
            // Kitchen tickets print only for sales that are not returns. Each entry whose trimmed
            // ItemId has at least one kitchen-print row gets its own CookPrint call.
            if (Sellwaystr != "退货" && Sellwaystr != "托收" && Sellwaystr != "退订金")
            {
                List<RetailEntry> _RetailEntryList = PosRetail.RetailEntryList;
                for (int i = 0; i < _RetailEntryList.Count; i++)
                {
                    string itemid = _RetailEntryList[i].ItemId.Trim();
                    string barcode = _RetailEntryList[i].BarCode.Trim();
                    var dtt = new KitchenPrintItemBLL().GetKitchenPrint(itemid);
                    if (dtt.Rows.Count > 0)
                    {
                        var printobj = VELTELIX.print.FactoryPrint.GetPrintObj("CookPrint");
                        printobj.ExecCookPrint(itemid, barcode, dtt, true);
                    }
                }
            }

            //联合支付
            var _unionpayType = BufferList.GetSysSettingById("Pay_UnionPay_Type").Value.ToLower();
            // Pay_UnionPay_Type is lowercased before the comparison, so its case does not matter.
            // At most one slip prints: the first "SM" or "C" pay line triggers it and the loop
            // stops.
            if (PosRetail.RetailPayList != null && _unionpayType == "unionpay_hfst")
            {
                Share.Log("银联合肥商银软开始 ", true);
                foreach (var cn in PosRetail.RetailPayList)
                {
                    if (cn.PayWay == "SM" || cn.PayWay == "C")
                    {
                        BravoVo.UnionPay.UnionPayPrint.Print(cn.PayWay);
                        break;
                    }
                }
            } 
                // This step runs whatever the union-pay type is. When Print_UnionPay is "1", the
                // saved union-pay file is printed if it exists. A missing file is only logged, and
                // an empty file name skips the step without a log entry.
                if (BufferList.GetSysSettingById("Print_UnionPay").Value == "1")
                {
                    Share.Log("银联支付打印开始 ", true);
                    if (!string.IsNullOrEmpty(RetailPageServer.UnionPayPrintFilename))
                    {
                        if (File.Exists(RetailPageServer.UnionPayPrintFilename))
                        {
                            BravoVo.UnionPay.UnionPayPrint.UnionPayToolPrint(RetailPageServer.UnionPayPrintFilename);
                        }
                        else
                        {
                            Share.Log("银联支付:找不到打印路径：" + RetailPageServer.UnionPayPrintFilename, false);
                        }
                    }
                }
            Share.Log("打印结束 ", true);
        }

        #region 判断是否重复打印票据
        /// <summary>
        /// Returns true at the first pay line whose payment has RepeatFlag "1". It also returns
        /// true when the POS payment named in the query above is repeat-flagged and the line's
        /// payment name contains the shorter literal. A null or empty pay list gives false. The
        /// payment list is loaded once, while each pay line is looked up separately.
        /// </summary>
        static bool IsRepeat(Retail PosRetail)
        {
            if (PosRetail.RetailPayList != null && PosRetail.RetailPayList.Count > 0)
            {
                var _xqpayType = new PaymentBLL().LoadPosPayMent().Where(t => t.Name == "享钱支付").ToList();
                foreach (var cn in PosRetail.RetailPayList)
                {
                    var payMentModel = new PaymentBLL().Select(cn.PayWay);
                    if (_xqpayType.Count > 0 && _xqpayType[0].RepeatFlag == "1" && payMentModel.Name.Contains("享钱"))
                    {
                        return true;
                    }
                    if (payMentModel.RepeatFlag == "1")
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Returns true (print) when there is no member or the member's Other3 is empty. Otherwise
        /// it returns false only when Vip_WxVipPosPrint is "1", so that setting suppresses the
        /// receipt for members whose Other3 is set.
        /// </summary>
        static bool IsWxPrint(Vip vip)
        {
            if (vip == null || string.IsNullOrEmpty(vip.Other3))
            {
                return true;
            }

            if (BufferList.GetSysSettingById("Vip_WxVipPosPrint").Value == "1")
            {
                return false;
            }

            return true;
        }

    }
}
