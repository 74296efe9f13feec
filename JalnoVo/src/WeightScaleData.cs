/*
 * Snapshot of one scale reading: five status flags plus the weight and tare weight as floats.
 */
namespace JalnoVo
{
    public class WeightScaleData
    {
        public bool IsStable { get; set; }
        public bool IsZero { get; set; }
        public bool IsSuttle { get; set; }
        public bool IsOverLoad { get; set; }
        public bool IsBelowLoad { get; set; }
        public float Weight { get; set; }
        public float TareWeight { get; set; }
    }
}
