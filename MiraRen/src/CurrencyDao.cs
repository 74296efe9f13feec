/*
 * Reads currencies from the Base database into Currency objects, leaving out one currency by name.
 */
using Quanerel.Core;
using JalnoVo;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace MiraRen
{
    public class CurrencyDao : SQLiteHelper
    {
        /// <summary>
        /// Sets up the Base connection string that the query below relies on.
        /// </summary>
        public CurrencyDao()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        public List<Currency> getCurrencyList()
        {
            List<Currency> currencyList = new List<Currency>();
            // Rows whose Name equals the literal in the WHERE clause are left out of the list.
            string strSQL = @"select Id,
                                    Name,
                                    ExchangeRate,
                                    MaxMoney 
                               from Currency where Name <> '美元'";

            using (IDataReader idrd = SQLiteHelper.ExecuteReader_Base(strSQL))
            {
                while (idrd.Read())
                {
                    Currency cur = new Currency();
                    cur.Id = GetString(idrd["Id"]);
                    cur.Name = GetString(idrd["Name"]);
                    cur.ExchangeRate = BaseUtil.VarToFloat(idrd["ExchangeRate"].ToString());
                    // An empty value becomes 0, and so does a NULL column, since DBNull converts
                    // to an empty string. Any other text must parse as an int, so a value like
                    // 12.5 throws FormatException.
                    cur.MaxMoney = idrd["MaxMoney"].ToString() == "" ? 0 : int.Parse(idrd["MaxMoney"].ToString());
                    currencyList.Add(cur);
                }
            }


            return currencyList;
        }


    }
}
