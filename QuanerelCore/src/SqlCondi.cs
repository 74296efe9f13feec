/*
 * Builds a SQL WHERE clause by appending SqlUtil condition fragments to a body that starts as '
 * 1=1 '. That start lets every fragment begin with ' and '.
 */
using System.Text;

namespace Quanerel.Core {
    public class SqlCondi {

        /// <summary>
        /// The always-true start keeps the clause valid even when no condition is added.
        /// </summary>
        private StringBuilder _Content = new StringBuilder(" 1=1 ");

        public void AndQDate(string fieldname, string beginDate, string endDate) 
        {
            string sql="";
            // Each method builds its fragment into a fresh empty string and then appends it.
            // Inputs that SqlUtil skips add nothing.
            SqlUtil.AndQDate(ref sql, fieldname, beginDate, endDate);
            _Content.Append(sql);
        }

        public void AndQLike(string fieldname, string fieldvalue) 
        {
            string sql = "";
            SqlUtil.AndQLike(ref sql, fieldname, fieldvalue);
            _Content.Append(sql);
        }

        public void AndQDoubleLike(string fieldname, string fieldvalue) 
        {
            string sql = "";
            SqlUtil.AndQDoubleLike(ref sql,fieldname, fieldvalue);
            _Content.Append(sql);
        }


        public void AndQSame(string fieldname, string fieldvalue) 
        {
            string sql = "";
            SqlUtil.AndQSame(ref sql, fieldname, fieldvalue);
            _Content.Append(sql);
        }

        public void AndIn(string fieldname, object[] inValues) 
        {
            string sql = "";
            SqlUtil.AndIn(ref sql, fieldname, inValues);
            _Content.Append(sql);
        }
    }
}
