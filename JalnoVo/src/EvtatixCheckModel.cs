/*
 * Serializable pair of merchant id and shop key.
 */
using System;

namespace JalnoVo
{
    [Serializable]
    public class EvtatixCheckModel
    {
        public string mid { get; set; }
        public string shop_key { get; set; }
    }
}
