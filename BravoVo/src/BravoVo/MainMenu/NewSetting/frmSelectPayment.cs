using System.Collections.Generic;
using System.Data;
using BravoVo.SheetInfo.SheetInfoForm;
using JalnoVo;

namespace BravoVo.MainMenu.NewSetting
{
    /// <summary>
    /// 添加付款方式：列出可添加的付款方式（编号、名称），双击或回车选中，Esc 取消；
    /// 确定后 PayId / PayName 为所选付款方式。
    /// </summary>
    public class frmSelectPayment : SelectListForm
    {
        public string PayId = "";
        public string PayName = "";

        private readonly List<Payment> payments;

        public frmSelectPayment(List<Payment> payments)
            : base("添加付款方式", 400, false, null)
        {
            this.payments = payments;
        }

        protected override object GetList(string key)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("编号");
            dt.Columns.Add("名称");
            foreach (Payment payment in this.payments)
            {
                dt.Rows.Add(payment.Id, payment.Name);
            }
            return dt;
        }

        protected override void Pick(DataRow row)
        {
            this.PayId = row["编号"].ToString();
            this.PayName = row["名称"].ToString();
        }
    }
}
