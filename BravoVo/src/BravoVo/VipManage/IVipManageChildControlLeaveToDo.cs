/*
 * A single-method hook a VIP management child control runs on leave.
 */
using BravoVo.UserControls.Btn;

namespace BravoVo.VipManage
{
    public interface IVipManageChildControlLeaveToDo
    {
        void LeaveToDo();
    }
}
