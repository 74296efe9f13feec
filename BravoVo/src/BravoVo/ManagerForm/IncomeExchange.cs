namespace BravoVo.ManagerForm
{
    /// <summary>
    /// 收益往来
    /// </summary>
    public class IncomeExchange : ManagerLogPage
    {
        public IncomeExchange()
            : base("3", "BravoVo.ManagerForm.IncomeExchange.rdlc")
        {
        }
    }
}
