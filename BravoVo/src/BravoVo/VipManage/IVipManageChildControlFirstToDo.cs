using BravoVo.UserControls.Btn;

namespace BravoVo.VipManage
{
    public interface IVipManageChildControlFirstToDo
    {
        /// <summary>
        /// Runs when the child page is first shown. HoldButton decides which of the three buttons
        /// the page uses.
        /// </summary>
        void FirstToDo();

        /// <summary>
        /// 暂时控制此页面有哪些按钮被使用
        /// </summary>
        /// <param name="btnChoose"></param>
        /// <param name="btnConfirm"></param>
        /// <param name="btnCancel"></param>
        void HoldButton(
            BtnTwo btnChoose,
            BtnTwo btnConfirm,
            BtnTwo btnCancel
            );
    }
}
