/*
 * Loads every VipReferComSetting row from the base database into objects ordered by ReferSeries.
 * FlowId and IntegralComRate are converted with GetDouble and ReferSeries with GetInt32.
 */
using Quanerel.Core;
using JalnoVo;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;

namespace MiraRen
{
    public class VipReferComSettingDao : SQLiteHelper
    {
        public VipReferComSettingDao()
        {
            CreateConnectionString_Base();
        }

        /// <summary>
        /// 佣金档案
        /// </summary>
        /// <returns></returns>
        public List<VipReferComSetting> List()
        {
            string sql = "select FlowId,IntegralComRate,ReferSeries from VipReferComSetting ORDER BY ReferSeries; ";
            List<VipReferComSetting> list = new List<VipReferComSetting>();
            // The using block disposes the reader after the last row; an empty table gives an
            // empty list rather than null.
            using (IDataReader reader = SQLiteHelper.ExecuteReader_Base(sql, null))
            {
                while (reader.Read())
                {
                    VipReferComSetting model = new VipReferComSetting();

                    model.FlowId = GetDouble(reader["FlowId"]);
                    model.IntegralComRate = GetDouble(reader["IntegralComRate"]);
                    model.ReferSeries = GetInt32(reader["ReferSeries"]);

                    list.Add(model);
                }
            }
            return list;
        }
    }
}
