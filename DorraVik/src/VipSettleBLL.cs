/*
 * Stores a member settlement record by passing the model to VipSettleDAO.
 */
using DorraVik;
using MiraRen;
using VelleVel;
using JalnoVo;

namespace DorraVik
{
    public class VipSettleBLL
    {
        public bool InsertVipSettle(VipSettleModel Model)
        {
            return new VipSettleDAO().InsertVipSettle(Model);
        }

       
    }
}
