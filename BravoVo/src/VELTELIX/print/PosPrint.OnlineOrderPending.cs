using System.Collections.Generic;
using System.Data;
using System.Linq;
using JalnoVo;
using Newtonsoft.Json;

namespace VELTELIX.print
{
    public partial class PosPrint
    {
        /// <summary>
        /// 线上待处理订单（送货/自提）小票：按送货单模板（RetailDeliveryEntryToXml）出票。
        /// 已收列出订单的线上支付和本机收取的 retailPayList；isComplete 时待收款已在本机收齐，待收记 0。
        /// outPrintRetailId 为后台完成时生成的零售单号，模板无此栏，不打印。
        /// </summary>
        public void OnlineOrderPendingToXml(ElleRio.Sheet.OnLineDeliveryNote order, List<RetailPay> retailPayList = null, bool isRepeatPrint = false, bool isComplete = false, string outPrintRetailId = "")
        {
            CybeLix.OnLineDeliveryNote note = JsonConvert.DeserializeObject<CybeLix.OnLineDeliveryNote>(JsonConvert.SerializeObject(order));
            DataTable pays = new DataTable();
            foreach (string col in new[] { "SellWay", "PayWay", "PayWayName", "PayAmt", "CoinId", "CardId" })
            {
                pays.Columns.Add(col);
            }
            if (order.OnLinePayList != null)
            {
                foreach (var p in order.OnLinePayList)
                {
                    pays.Rows.Add("A", p.PayWay, p.PayWayName, p.PayAmt, "", p.CardId);
                }
            }
            if (retailPayList != null)
            {
                foreach (RetailPay p in retailPayList)
                {
                    pays.Rows.Add(p.SellWay, p.PayWay, p.PayWayName, p.PayAmt, p.CoinId, p.CardId);
                }
            }
            if (isComplete)
            {
                note.OrderAmt += note.ReceivalAmt;
                note.ReceivalAmt = 0;
            }
            this.RetailDeliveryEntryToXml(note, "", isRepeatPrint, pays);
        }
    }
}
