/*
 * Filters and sorts a DataTable in one of two ways: by changing its DefaultView in place, or by
 * copying the matching rows into a new table with the same schema.
 */
using System.Data;
using System.Linq;

namespace BravoVo.App_Code
{
    public static class DataTableExtensions
    {
        /// <param name="dt"></param>
        /// <param name="strExpr">布尔表达式</param>
        /// <param name="strSort">排序表达式,例:Name   desc ;Industry,Date   desc</param>
        /// <param name="mode">类型:1为修改DefaultView属性方式,2为创建副本方式</param>
        /// <returns></returns>
        public static DataTable SortDataTable(this DataTable dt, string strExpr, string strSort, int mode)
        {
            switch (mode)
            {
                case 1:
                    // Mode 1 changes only the view and returns the same table; its Rows collection
                    // stays unfiltered and unsorted.
                    dt.DefaultView.RowFilter = strExpr;

                    dt.DefaultView.Sort = strSort;
                    return dt;
                case 2:
                    DataTable newDt = new DataTable();
                    // Select returns the rows that match strExpr, in strSort order; Clone copies
                    // only the columns, and each row's values are then added in that order.
                    DataRow[] drs = dt.Select(strExpr, strSort);
                    newDt = dt.Clone();
                    foreach (DataRow dr in drs)
                    {
                        newDt.Rows.Add(dr.ItemArray);
                    }
                    return newDt;

                // Any mode other than 1 or 2 returns the input table untouched.
                default:
                    return dt;
            }
        }
    }
}
