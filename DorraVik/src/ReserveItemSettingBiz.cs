/*
 * Forwards reserve item settings to a new ReserveItemSettingDao on each call: loading items for a
 * branch, saving an edited table, and reading a branch's item table.
 */
using System.Collections.Generic;
using MiraRen;
using System.Data;
using JalnoVo;
using VelleVel;
namespace DorraVik
{
    public class ReserveItemSettingBiz
    {
        public List<JalnoVo.Item> LoadAll(string branchId)
        {
            return new ReserveItemSettingDao().LoadAll(branchId);
        }
        public bool Save(DataTable tab,string BranchId)
        {
            return new ReserveItemSettingDao().Save(tab,BranchId);
        }

        public DataTable GetItemTable(string BranchId)
        {
            return new ReserveItemSettingDao().GetItemTable(BranchId);
        }
        
    }
}
