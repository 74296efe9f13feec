using System;
using BravoVo.App_Code;

namespace BravoVo.RetailPos.RetailPosForm
{
    /// <summary>
    /// 享钱支付通道分流（BufferList.EvtatixPalyAisle）：策略生效（strategySwitch 为 1 且已到生效时间）时，
    /// 按 payProportion 的比例把刷卡付款改走享钱。funType "1" 按比例随机抽取；"0" 按已分流的笔数占比补足到比例。
    /// payProportion 大于 1 时按百分数计。
    /// </summary>
    public class EvtatixProbability
    {
        private static readonly EvtatixProbability instance = new EvtatixProbability();
        private readonly Random random = new Random();
        private int totalCount;
        private int evtatixCount;

        public static EvtatixProbability Instance()
        {
            return instance;
        }

        public bool IsEvtatixPaly()
        {
            var aisle = BufferList.EvtatixPalyAisle;
            if (aisle == null || aisle.strategySwitch != 1 || aisle.validityDate > DateTime.Now)
            {
                return false;
            }
            double proportion = aisle.payProportion > 1 ? aisle.payProportion / 100 : aisle.payProportion;
            bool result;
            lock (this)
            {
                if (aisle.funType == "1")
                {
                    result = this.random.NextDouble() < proportion;
                }
                else
                {
                    result = (this.evtatixCount + 1) <= proportion * (this.totalCount + 1);
                }
                this.totalCount++;
                if (result) this.evtatixCount++;
            }
            return result;
        }
    }
}
