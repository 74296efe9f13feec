namespace BravoVo.MainMenu
{
    /// <summary>班结：当前收银员本班（营业日）的各项汇总，可打印班结单。</summary>
    public class ShiftsSettlementForm : DaySettlementForm
    {
        public ShiftsSettlementForm(bool fromServer) : base(fromServer, false, "班结")
        {
        }
    }
}
