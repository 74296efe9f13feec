using System.Collections.Generic;
using System.Data;
using BravoVo.SheetInfo.SheetInfoForm;
using CybeLix;

namespace BravoVo.VipManage
{
    /// <summary>有数会员充值：选择门店的充值规则（套餐，双击或回车选中，Esc 取消）；确定后 Current 为所选规则，CurrentIndex 为其序号（从 1 起）。</summary>
    public class FrmYsSchemeSelect : SelectListForm
    {
        public YsRechargeRuleEntity Current { get; private set; }

        public int CurrentIndex { get; private set; }

        private readonly List<YsRechargeRuleEntity> ruleList;

        public FrmYsSchemeSelect(List<YsRechargeRuleEntity> rechargeRuleList)
            : base("选择充值套餐", 560, false, null)
        {
            this.ruleList = rechargeRuleList ?? new List<YsRechargeRuleEntity>();
        }

        protected override object GetList(string key)
        {
            DataTable dt = new DataTable();
            foreach (string c in new[] { "套餐", "充值金额", "赠送金额", "赠送积分" }) dt.Columns.Add(c);
            for (int i = 0; i < this.ruleList.Count; i++)
            {
                YsRechargeRuleEntity rule = this.ruleList[i];
                dt.Rows.Add("套餐" + (i + 1), rule.money, rule.giveMoney, rule.giveIntegral);
            }
            return dt;
        }

        protected override void Pick(DataRow row)
        {
            this.CurrentIndex = row.Table.Rows.IndexOf(row) + 1;
            this.Current = this.ruleList[this.CurrentIndex - 1];
        }
    }
}
