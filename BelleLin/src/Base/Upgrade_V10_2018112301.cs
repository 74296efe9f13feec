/*
 * Makes sure two lookup indexes exist: idx_item on Item(Id, ItemStatus) and idx_itemBranch on
 * ItemBranch(ItemId, BranchId). Each one is created only when sqlite_master has no index with that
 * name on that table.
 */
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin.Base
{
   internal class Upgrade_V10_2018112301:UpgradeHelperBase
    {  

       /// <summary>
       /// V10_2018112301
       /// </summary>
       /// <param name="version"></param>
       public override void UpgradePos(string version)
       {
           DataSet ds = SQLiteHelper.ExecuteDataSet_Base("SELECT * FROM sqlite_master WHERE  name ='idx_item' and  tbl_name ='Item'   and type ='index' ");
           // Any schema row matching name, table and type blocks the create.
           if (ds.Tables[0].Rows.Count == 0)
           {
               SQLiteHelper.ExecuteNonQuery_Base("  create index idx_item on Item(Id,ItemStatus); ");
           }
           // This check is separate from the first, so a database that already has idx_item still
           // gains idx_itemBranch.
           DataSet ds1 = SQLiteHelper.ExecuteDataSet_Base(" SELECT * FROM sqlite_master WHERE  name ='idx_itemBranch' and  tbl_name ='ItemBranch'    and type ='index' ");
           if (ds1.Tables[0].Rows.Count == 0)
           {
               SQLiteHelper.ExecuteNonQuery_Base("  create index idx_itemBranch on ItemBranch(ItemId,BranchId); ");
           }  

       } 
     
    }
}
