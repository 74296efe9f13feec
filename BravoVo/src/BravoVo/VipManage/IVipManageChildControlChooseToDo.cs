/*
 * A single-method hook a VIP management child control runs on choose.
 */
using BravoVo.UserControls.Btn;

namespace BravoVo.VipManage
{
    public interface IVipManageChildControlChooseToDo
    { 
        void ChooseToDo();
    }
}
