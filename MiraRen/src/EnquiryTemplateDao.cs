/*
 * Loads the lines of one enquiry template from the Base database, with item name, delivery factor
 * and a branch-specific retail price, optionally limited to items in one management scope of the
 * branch.
 */
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace MiraRen
{
    public class EnquiryTemplateDao : SQLiteHelper
    {
        public EnquiryTemplateDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// branchId selects both the scope table text from CommonDao and the ItemBranch price row;
        /// Id is the template id. A null or empty Managescope skips the scope filter.
        /// </summary>
        public DataTable GetList(string branchId, string Id, string Managescope)
        {
            // The returned text is pasted into the FROM clause of the scope subquery rather than
            // bound as a parameter.
            string BranchManageScopeTable = CommonDao.GetBranchManageScopeEntryStr(branchId);
            DataTable dt = new DataTable();
            String StrWhere = String.Empty;

            if (Managescope != "" && Managescope != null)
            {
                // Keeps only lines whose ItemId belongs to the chosen scope.
                StrWhere = " and a.ItemId IN ( SELECT ItemId FROM " + BranchManageScopeTable + " BranchManageScopeEntry WHERE  ScopeId=@ScopeId ) ";
            }
            // IFNULL prefers the branch's own RetailPrice from ItemBranch and falls back to the
            // Item price. The LEFT JOINs keep template lines even when no Item or ItemBranch row
            // matches, leaving those columns NULL.
            string strSql = string.Format(@"select a.Sequence
                                                ,a.ItemId
                                                ,a.MinActualQty 
                                                ,b.Name as ItemName
                                                ,b.DeliveryUnitFactor 
                                                ,IFNULL(c.RetailPrice,b.RetailPrice) AS RetailPrice
                                                ,a.MaxActualQty  
                                           from EnquiryTemplateEntry a 
                                      LEFT JOIN Item b on a.ItemId = b.Id 
                                      LEFT JOIN ItemBranch c ON b.Id=c.ItemId and c.BranchId=@BranchId
                                          where TemplateId =@TemplateId 
                                                {0} ", StrWhere);

            List<SQLiteParameter> sqlParams = new List<SQLiteParameter>()
            { 
                new SQLiteParameter("@BranchId", branchId), 
                new SQLiteParameter("@TemplateId", Id) 
            };
            // Same test as above: @ScopeId appears in the SQL only when this parameter is added,
            // so the two conditions must stay identical.
            if (Managescope != "" && Managescope != null)
            {
                sqlParams.Add(new SQLiteParameter("@ScopeId", Managescope));
            }

            return SQLiteHelper.ExecuteDataTable_Base(strSql, sqlParams.ToArray());
        }
    }
}
