namespace BravoVo.SheetInfo
{
    /// <summary>
    /// 当前登录用户，单据界面功能权限
    /// </summary>
    public class FuncPower
    {
        #region 权限
        //保存权限
        public bool CanSave { get; set; }

        //审核权限
        public bool CanApprove { get; set; }

        //打印权限
        public bool CanPrint { get; set; }
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public FuncPower()
        {
        }

        #endregion
    }
}
