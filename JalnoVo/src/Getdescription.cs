using System.ComponentModel;

namespace JalnoVo
{
    /// <summary>
    /// Helpers that map between sale-way enum values and their display text.
    /// </summary>
    public static class Getdescription
    {
        /// <summary>
        /// Returns the DescriptionAttribute text of the enum member, or the member name when there
        /// is no attribute. Combined flag values have no single member, so their ToString text is
        /// returned.
        /// </summary>
        public static string description(this System.Enum en)
        {
            // For an undefined numeric value, ToString gives a number and GetMember finds nothing.
            var memberInfos = en.GetType().GetMember(en.ToString());
            if (memberInfos != null && memberInfos.Length > 0)
            {
                // Only the first custom attribute is checked; if another attribute comes first,
                // the description is missed.
                var desc = memberInfos[0].GetCustomAttributes(false);
                if (desc.Length > 0 && desc[0] is DescriptionAttribute)
                    return ((DescriptionAttribute) desc[0]).Description;
            }
            return en.ToString();
        }

        /// <summary>
        /// Reverse lookup by Chinese display text. Unknown text, null or an empty string falls back
        /// to eSellway.A.
        /// </summary>
        public static eSellway GetESellway(string desc)
        {
            eSellway e = eSellway.A;
            switch (desc)
            {
                case "退货":
                    e = eSellway.B;
                    break;
                case "赠送":
                    e = eSellway.C;
                    break;
                case "找零":
                    e = eSellway.D;
                    break;
                case "托收":
                    e = eSellway.E;
                    break;
                case "退订金":
                    e = eSellway.F;
                    break;
                case "充值":
                    e = eSellway.G;
                    break;
                case "反充":
                    e = eSellway.H;
                    break;
                default:
                    e = eSellway.A;
                    break;
            }
            return e;
        }
    }
}
