using System.Data;
using System.Data.SQLite;
using JalnoVo;

namespace MiraRen
{
    /// <summary>
    /// 操作员持久化类
    /// </summary>
    public class OperatorDAO : SQLiteHelper
    {
        public OperatorDAO()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// 操作员登录: "0" 操作员不存在或无密码, "2" 密码不正确, "1" 成功
        /// </summary>
        public string Login(string OperId, string Password, string branchId)
        {
            object pwd = ExecuteScalar_Base("select Password from Operator where Id=@Id",
                new SQLiteParameter[] { new SQLiteParameter("@Id", OperId) });
            if (pwd == null || pwd == System.DBNull.Value || pwd.ToString() == "")
            {
                return "0";
            }
            if (Password == null || !Password.Equals(pwd.ToString()))
            {
                return "2";
            }
            return "1";
        }

        public Operator Load(string OperId)
        {
            return LoadBy("a.Id=@Key", OperId);
        }

        public bool ChangeOperPwd(string OperId, string NewPw)
        {
            return ExecuteNonQuery_Base("update Operator set Password=@Password where Id=@Id",
                new SQLiteParameter[] { new SQLiteParameter("@Password", NewPw), new SQLiteParameter("@Id", OperId) }) > 0;
        }

        public Operator SearchByWeixinId(string key)
        {
            return LoadBy("a.WeixinId=@Key", key);
        }

        private Operator LoadBy(string where, string key)
        {
            string strSql = @"select a.*, b.Name as BranchName
                                from Operator a
                                left join Branch b on a.BranchId=b.Id
                               where " + where;
            DataTable dt = ExecuteDataTable_Base(strSql, new SQLiteParameter[] { new SQLiteParameter("@Key", key ?? "") });
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow dr = dt.Rows[0];
            Operator entity = new Operator();
            entity.Id = Col(dr, "Id");
            entity.Name = Col(dr, "Name");
            entity.Status = Col(dr, "Status");
            entity.BranchId = Col(dr, "BranchId");
            entity.BranchName = Col(dr, "BranchName");
            entity.Password = Col(dr, "Password");
            entity.SuperGrantFlag = Col(dr, "SuperGrantFlag");
            entity.SubordinateGrantFlag = Col(dr, "SubordinateGrantFlag");
            entity.ParticularGrantFlag = Col(dr, "ParticularGrantFlag");
            entity.CashierGrant = Col(dr, "CashierGrant");
            entity.SortingMan = Col(dr, "SortingMan");
            entity.DiscountRate = GetDouble(Col(dr, "DiscountRate"));
            entity.RequireValidateMacAddr = Col(dr, "RequireValidateMacAddr");
            entity.RoleId = Col(dr, "RoleId");
            entity.DiscountAmt = GetDouble(Col(dr, "DiscountAmt"));
            entity.SheetDiscountAmtRate = GetDouble(Col(dr, "SheetDiscountAmtRate"));
            entity.DiscountAmtFlag = Col(dr, "DiscountAmtFlag");
            entity.CashierFlag = Col(dr, "CashierFlag");
            entity.SalesmanFlag = Col(dr, "SalesmanFlag");
            entity.DutyTimeFlag = Col(dr, "DutyTimeFlag");
            entity.DutyTime = Col(dr, "DutyTime");
            entity.WeixinId = Col(dr, "WeixinId");
            entity.WeixinPhoto = Col(dr, "WeixinPhoto");
            entity.HideCostPriceFlag = Col(dr, "HideCostPriceFlag");
            entity.HideSalesPriceFlag = Col(dr, "HideSalesPriceFlag");
            entity.PurchasePriceFlag = Col(dr, "PurchasePriceFlag");
            entity.PurchasePriceRaiseRateFlag = Col(dr, "PurchasePriceRaiseRateFlag");
            entity.PurchasePriceRaiseRate = GetDouble(Col(dr, "PurchasePriceRaiseRate"));
            return entity;
        }

        private static string Col(DataRow dr, string name)
        {
            return dr.Table.Columns.Contains(name) ? GetString(dr[name]) : string.Empty;
        }
    }
}
