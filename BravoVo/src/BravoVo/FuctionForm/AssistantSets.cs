using BravoVo.UserControls.RetailPos;
using JalnoVo;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BravoVo.FuctionForm
{
    /// <summary>
    /// 设置营业员：在营业员列表中选一人，记为本单的营业员（AssistantId，之后加入的商品行也用它），
    /// 并写到已有的商品行上；选"无"时清除。
    /// </summary>
    public class AssistantSets : SelectSalesMan
    {
        /// <summary>
        /// 本单营业员
        /// </summary>
        public static new string AssistantId = string.Empty;

        private readonly List<ItemSellDetailEntry> itemEntryList;

        public AssistantSets(List<ItemSellDetailEntry> itemEntryList, List<Assistant> assistantList)
            : base(assistantList)
        {
            this.itemEntryList = itemEntryList;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (this.DialogResult != DialogResult.OK)
            {
                return;
            }
            AssistantId = base.AssistantId ?? string.Empty;
            foreach (ItemSellDetailEntry itemEntry in this.itemEntryList)
            {
                itemEntry.ItemAssisentId = AssistantId;
            }
        }
    }
}
