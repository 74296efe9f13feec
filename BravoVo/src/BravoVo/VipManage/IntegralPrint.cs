/*
 * Holds six settable values, two strings and four doubles, with no validation or logic linking
 * them.
 */
namespace BravoVo.VipManage
{
    public class IntegralPrint
    {
        public string VipId { get; set;}
        public string VipName { get; set; }
        public double IntegralOut { get; set; }
        public double IntegralLeft { get; set; }
        public double AmtIn { get; set; }
        public double VipAmt { get; set; }
    }
}
