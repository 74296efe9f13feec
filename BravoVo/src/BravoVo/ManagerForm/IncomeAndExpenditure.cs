namespace BravoVo.ManagerForm
{
    /// <summary>
    /// 收支情况
    /// </summary>
    public class IncomeAndExpenditure : ManagerLogPage
    {
        public IncomeAndExpenditure()
            : base("2", "BravoVo.ManagerForm.IncomeAndExpenditure.rdlc")
        {
        }
    }
}
