/*
 * A single-method hook a VIP management child control runs automatically.
 */
namespace BravoVo.VipManage
{
    public interface IVipManageChildControlAutoToDo
    {
        void AutoToDo();
    }
}
