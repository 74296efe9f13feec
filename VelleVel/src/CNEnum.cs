/*
 * Returns an OperGrant's Description text, found by reflection on the field ToString names, or
 * that name if none exists.
 */
using System.ComponentModel;

namespace VelleVel
{
    public class CNEnum
    {
        public static string GetEnumDescription(OperGrant operGrant)
        {
            string sEnumDesc;
            sEnumDesc = operGrant.ToString();
            // For aliased values either name may come back.
            System.Reflection.FieldInfo fd = operGrant.GetType().GetField(sEnumDesc);
            object[] attributes = fd.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
            {
                return sEnumDesc;
            }
            return ((DescriptionAttribute)attributes[0]).Description;
        }
    }
}
