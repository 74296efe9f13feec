/*
 * Bundles the server-side and local pay parameter objects into one pay request.
 */
using System;

namespace JalnoVo
{
    [Serializable]
    public class YsEvtatixPayModel
    {
        public YsEvtatixPayServParamModel servParam { get; set; }
        public YsEvtatixPayLocalParamModel localParam { get; set; }
    }
}
