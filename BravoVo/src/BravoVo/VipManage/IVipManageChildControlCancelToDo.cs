/*
 * A single-method hook a VIP management child control runs on cancel.
 */
namespace BravoVo.VipManage
{
    public interface IVipManageChildControlCancelToDo
    {
        void CancelToDo();
    }
}
