namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 兑奖窗口的基类：标题栏窗体（Pageborder），兑奖内容放在 panCon 中。
    /// </summary>
    public class FrmPrizeItemBase : Pageborder
    {
    }
}
