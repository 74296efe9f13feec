/*
 * Pairs a ReferSeries level with an IntegralComRate under a flow id.
 */
namespace JalnoVo
{
    public class VipReferComSetting
    {
        public double FlowId { get; set; }

        public int ReferSeries { get; set; }

        public double IntegralComRate { get; set; }
    }
}
