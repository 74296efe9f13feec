/*
 * Holds one ordered food line: code, name, unit, spec, price and quantity, with box count and box
 * price kept as separate fields.
 */
using System;

namespace JalnoVo
{
    public class EVTATIXItemEntry
    {
        public String appFoodCode { get; set; }
        public int boxNum { get; set; }
        public float boxPrice { get; set; }
        public String foodName { get; set; }
        public float price { get; set; }
        public int quantity { get; set; }
        public String unit { get; set; }
        public string spec { get; set; }
    }
}
