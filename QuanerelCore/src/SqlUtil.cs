/*
 * Builds SQL text: literals quoted with doubled single quotes, and ' and ...' WHERE fragments
 * appended by ref to the caller's string. Fragment methods add nothing when their inputs are
 * empty. GetSQLValue renders sentinel and empty values as null.
 */
using System;

namespace Quanerel.Core {
    public class SqlUtil {
        public static bool FindRestrictedSQL(string sqlCommand)
        {
            string[] blackList ={ "update", "delete", "truncate" , "drop", "alter" };
            // Lowercases the command, then matches each word as a substring anywhere, so
            // 'UpdateTime' or 'dropdown' also returns true.
            sqlCommand = sqlCommand.ToLower();
            for (int i = 0; i <= blackList.Length - 1; i++)
            {
                var t = blackList[i].ToLower();
                if (sqlCommand.IndexOf(t) >= 0)
                { //如果存有在数组中的值,返回true
                 return true;
                }
            }
            return false;
        }

        public static string CheckSQLStr(string str) {
            // Existing '' pairs are parked under a marker so they are not doubled again. Then
            // single quotes are doubled, '--' is removed and the pairs are restored. So O'Neil
            // gives 'O''Neil' and a''b stays 'a''b'.
            str = str.Replace("''", "x!!x");
            str = str.Replace("'", "''");
            str = str.Replace("--","");
            str = str.Replace("x!!x", "''");
            return "'" + str + "'";
        }

        public static string GetSQLValue(object avalue) {
            // MinValue of DateTime, Int32 or Double marks 'no value' and renders as null.
            if (avalue is DateTime && avalue.Equals(DateTime.MinValue)) {
                return "null";
            }
            if (avalue is Int32 && avalue.Equals(Int32.MinValue)) {
                return "null";
            }

            if (avalue is Double && avalue.Equals(Double.MinValue))
            {
                return "null";
            }

            if (BaseUtil.IsEmpty(avalue)) {
                return "null";
            }

            // Strings and dates are trimmed and quoted, bools become 1 or 0, and other types use
            // ToString.
            if (avalue is string || avalue is DateTime) {
                return SqlUtil.CheckSQLStr(avalue.ToString().Trim());
            }

            if (avalue is bool) {
                if ((bool) avalue == false) {
                    return "0";
                }
                return "1";
            }

            return avalue.ToString();
        }

        public static void AndQDate(ref string sql, string fieldname, string beginDate, string endDate) {
            // Needs both dates. Adding ' 23:59:59' to the end date covers that whole day, so equal
            // begin and end dates still match times within the day.
            if (beginDate != "" && endDate != "") {
                sql = sql + string.Format(" and {0} between '{1}' and '{2}' ", fieldname,DateUtil.Format(BaseUtil.VarToDate(beginDate)), DateUtil.Format(BaseUtil.VarToDate(endDate))+" 23:59:59");
            }
        }

        public static void AndQSmallDate(ref string sql, string fieldname, string beginDate, string endDate)
        {
            if (beginDate != "" && endDate != "")
            {
                // Same as AndQDate, but the end stops at 23:59, with minute precision.
                sql = sql + string.Format(" and {0} between '{1}' and '{2}' ", fieldname, DateUtil.Format(BaseUtil.VarToDate(beginDate)), DateUtil.Format(BaseUtil.VarToDate(endDate)) + " 23:59 ");
            }
        }

        public static void AndQLike(ref string sql, string fieldname, string fieldvalue) {
            if (!BaseUtil.IsEmpty(fieldvalue)) {
                // Prefix match after trimming: 'ab ' gives like 'ab%'.
                sql = sql + string.Format(" and {0} like {1} ", fieldname, SqlUtil.CheckSQLStr(fieldvalue.Trim() + "%"));
            }
        }
        public static void AndLikeAll(ref string sql, string fieldname, Object[] inValues)
        {  
            if (inValues == null || inValues.Length == 0)
            {
                return;
            }
            sql = sql + " and (";
            if (inValues != null && inValues.Length!=0)
            {
                foreach (object f in inValues)
                {
                     // Each value adds ' field like '%v;%' or', which matches v followed by a
                     // semicolon anywhere in the field. Only single quotes are escaped.
                     sql = sql + string.Format(" {0} like '%{1};%' or", fieldname, Convert.ToString(f).Replace("'", "''"));
                }  
            }
            // Trimming 'r' then 'o' strips the trailing 'or'; the character before it is a quote,
            // so nothing more is cut. Two values give ' and ( f like '%a;%' or f like '%b;%'  )'.
            sql = sql.TrimEnd('r');
            sql = sql.TrimEnd('o');
            sql = sql + " )";
        }

        public static void AndQDoubleLike(ref string sql, string fieldname, string fieldvalue) {
            if (!BaseUtil.IsEmpty(fieldvalue)) {
                // Contains match: 'ab' gives like '%ab%'.
                sql = sql + string.Format(" and {0} like {1} ", fieldname, SqlUtil.CheckSQLStr("%" + fieldvalue.Trim() + "%"));
            }
        }

        public static void AndQSame(ref string sql, string fieldname, string fieldvalue) {
            if (!BaseUtil.IsEmpty(fieldvalue)) {
                // LIKE without added wildcards, so it matches exactly unless the value itself
                // holds % or _.
                sql = sql + string.Format(" and {0} like {1} ", fieldname, SqlUtil.CheckSQLStr(fieldvalue.Trim()));
            }
        }

        public static void AndIn(ref string sql, string fieldname, object[] inValues) {
            if (inValues != null && inValues.Length > 0) {
                string append = null;
                foreach (object obj in inValues) {
                    // Each value is rendered through GetSQLValue, and the results are joined with
                    // ','.
                    append = StrUtil.Link(append, ",", SqlUtil.GetSQLValue(obj));
                }
                sql = sql + string.Format(" and {0} in ({1}) ", fieldname, append);
            }
        }

        public static string GetDateFilter(string fieldName, string startDate, string endDate) {
            string sqlWhere = " 1=1";
            // Both dates use AndQDate's whole-day range. A single date gives an open bound
            // compared against the raw quoted string.
            if (startDate != "" && endDate != "") {
                AndQDate(ref sqlWhere, fieldName, startDate, endDate);
            } else if (startDate != "" && endDate == "") {
                sqlWhere = sqlWhere + " and " + fieldName + ">=" + CheckSQLStr(startDate ?? "");
            } else if (startDate == "" && endDate != "") {
                sqlWhere = sqlWhere + " and " + fieldName + "<=" + CheckSQLStr(endDate ?? "");
            }
            return sqlWhere;
        }

        public static void AndQMoney (ref string sql, string fieldname, string BeginMoney, string EndMoney) {
            if (BeginMoney != "" && EndMoney != "")
            {
                // When both bounds are set, the between clause and both single-bound clauses are
                // all added. Values are parsed with BaseUtil.VarToFloat and then quoted.
                sql = sql + string.Format(" and {0} between '{1}' and '{2}' ", fieldname, BaseUtil.VarToFloat(BeginMoney), BaseUtil.VarToFloat(EndMoney));
            }
            if (BeginMoney != "")
            {
                sql = sql + string.Format(" and {0} >= '{1}' ", fieldname, BaseUtil.VarToFloat(BeginMoney));
            }
            if (EndMoney != "")
            {
                sql = sql + string.Format(" and {0} <= '{1}' ", fieldname, BaseUtil.VarToFloat(EndMoney));
            }
        }

        public static void AddSql(ref string sql,string fieldname,object[] InSql) {
            // The whole clause is skipped when the first element is empty, and later empty
            // elements are left out. Elements go through BaseUtil.VarToStr first, so a string
            // result gets quoted by GetSQLValue.
            if (InSql != null && InSql.Length != 0 && BaseUtil.IsEmpty(InSql[0]) != true) {
                sql = sql + " and " + fieldname + " in(";
                foreach (object str in InSql) {
                    if (BaseUtil.IsEmpty(str) != true) {
                        sql = sql + SqlUtil.GetSQLValue(BaseUtil.VarToStr(str)) + ",";
                    }
                }
                // Drops the comma after the last value before closing the list.
                sql = sql.TrimEnd(',') + ")";
            }
        }
    }
}
