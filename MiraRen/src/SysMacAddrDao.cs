using System.Collections.Generic;
using System.Data;

namespace MiraRen
{
    /// <summary>
    /// 机器MAC地址审批持久化类
    /// </summary>
    public class SysMacAddrDao : SQLiteHelper
    {
        public SysMacAddrDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// 已审核的机群MAC地址列表
        /// </summary>
        public List<string> GetApprovingMacAddrList()
        {
            List<string> list = new List<string>();
            DataTable dt = ExecuteDataTable_Base("select MacAddr from SysMacAddr where ApproveFlag='1'");
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(GetString(dr["MacAddr"]));
            }
            return list;
        }
    }
}
