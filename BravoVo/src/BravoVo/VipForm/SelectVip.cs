using System.Collections.Generic;
using System.Data;
using BravoVo.SheetInfo.SheetInfoForm;
using JalnoVo;

namespace BravoVo.VipForm
{
    /// <summary>查到多个会员时选择其一（双击或回车选中，Esc 取消）；确定后 VipId 为所选会员编号。</summary>
    public class SelectVip : SelectListForm
    {
        public string VipId { get; private set; }

        private readonly List<Vip> vipList;

        public SelectVip(List<Vip> vipList)
            : base("选择会员", 560, false, null)
        {
            this.vipList = vipList;
        }

        protected override object GetList(string key)
        {
            DataTable dt = new DataTable();
            foreach (string c in new[] { "会员卡号", "姓名", "手机", "会员类别" }) dt.Columns.Add(c);
            foreach (Vip v in this.vipList)
            {
                dt.Rows.Add(v.Id, v.VipName, v.Mobile, v.VipClsName);
            }
            return dt;
        }

        protected override void Pick(DataRow row)
        {
            this.VipId = row["会员卡号"].ToString();
        }
    }
}
