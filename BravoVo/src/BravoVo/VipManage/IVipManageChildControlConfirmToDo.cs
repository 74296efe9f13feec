/*
 * A single-method hook a VIP management child control runs on confirm.
 */
namespace BravoVo.VipManage
{
    public interface IVipManageChildControlConfirmToDo
    {
        void ConfirmToDo();
    }
}
