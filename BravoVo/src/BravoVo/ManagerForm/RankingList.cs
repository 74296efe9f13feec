namespace BravoVo.ManagerForm
{
    /// <summary>
    /// 销售排行
    /// </summary>
    public class RankingList : ManagerLogPage
    {
        public RankingList()
            : base("4", "BravoVo.ManagerForm.RankingList.rdlc")
        {
        }
    }
}
