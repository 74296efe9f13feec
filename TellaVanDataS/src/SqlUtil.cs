/*
 * Builds SQL literal text from .NET values and screens command text for restricted keywords; the
 * data services use GetSQLValue and TrimStringValue when assembling queries.
 */
using System;
using System.Data.SqlClient;

namespace TellaVan.DataS
{
    public class SqlUtil
    {
        public static bool FindRestrictedSQL(string sqlCommand)
        {
            string[] strArray =
            {
                    "update" ,
                    "delete",
                    "truncate",
                    "drop",
                    "alter"
                };

            // Matching is by lowercase substring, so "select updated_at" also counts as
            // restricted.
            sqlCommand = sqlCommand.ToLower();
            for (int i = 0; i <= strArray.Length - 1; i++)
            {
                string val = strArray[i].ToLower();
                if (sqlCommand.IndexOf(val) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        #region CheckSQLStr方法（转换成数据的值）

        public static string CheckSQLStr(string str)
        {
            // Quotes that are already doubled are parked as a marker so they are not doubled
            // again: "O'Brien" gives 'O''Brien' and "a''b" stays 'a''b'.
            str = str.Replace("''", "x!!x");
            str = str.Replace("'", "''");
            str = str.Replace("x!!x", "''");
            return "'" + str + "'";
        }

        public static string GetSQLValue(object avalue)
        {
            // MinValue of DateTime, int or double serves as a null marker and is written as null,
            // as are values that BaseUtil.IsEmpty counts as empty.
            if (avalue is DateTime)
            {
                if (avalue.Equals(DateTime.MinValue)) return "null";
            }
            if (avalue is int)
            {
                if (avalue.Equals(int.MinValue)) return "null";
            }
            if (avalue is double)
            {
                if (avalue.Equals(double.MinValue)) return "null";
            }
            if (BaseUtil.IsEmpty(avalue)) return "null";
            if (avalue is string || avalue is DateTime)
            {
                return CheckSQLStr(avalue.ToString().Trim());
            }
            // Booleans become 1 or 0; numbers and other types use plain ToString.
            if (avalue is bool) return ((bool)avalue) ? "1" : "0";
            return avalue.ToString();
        }

        public static string TrimStringValue(string value)
        {
            return BaseUtil.VarToStr(value).Replace("--", "");
        }
        #endregion
    }
}
