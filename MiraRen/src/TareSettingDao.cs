/*
 * Reads tare-weight presets from TareSetting: either all of them ordered by Id, or only those
 * whose ids are stored as a comma-separated list in the SysSetting value Pick_TareSettingSelect.
 * Both paths map Id, Name and TareWeight into TareSetting objects, with Id read as a double.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using JalnoVo;
using Quanerel.Core;

namespace MiraRen
{
    /// <summary>
    /// 皮重设置操作DAO
    /// </summary>
    public class TareSettingDao : SQLiteHelper
    {
        /// <summary>
        /// 获取皮重数据列表
        /// </summary>
        /// <returns></returns>
        public List<TareSetting> GetDataList()
        {
            List<TareSetting> list = new List<TareSetting>();
            using (IDataReader reader = ExecuteReader_Base(@" SELECT Id, Name, TareWeight FROM TareSetting order by Id", null))
            {
                while (reader.Read())
                {
                    TareSetting d = new TareSetting()
                    {
                        Id = GetDouble(reader["Id"]),
                        Name = GetString(reader["Name"]),
                        TareWeight = GetDouble(reader["TareWeight"])
                    };
                    list.Add(d);
                }
            }
            return list;
        }
        /// <summary>
        /// 获取已选择的皮重数据列表
        /// </summary>
        /// <returns></returns>
        public List<TareSetting> GetSettingDataList()
        {
            // A missing setting row or an empty value returns an empty list without querying
            // TareSetting.
            string ids = GetString(ExecuteScalar_Base(@"select value FROM SysSetting where Id='Pick_TareSettingSelect';", (SQLiteParameter[])null));
            List<TareSetting> list = new List<TareSetting>();
            if (string.IsNullOrEmpty(ids))
            {
                return list;
            }
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // If every piece of the setting is blank, the name list is empty, the clause becomes
            // IN (), and no rows match.
            string inList = BuildInParameters(ids, parameters);
            // The selected rows have no ORDER BY, so their order need not follow the stored list,
            // and ids with no matching row are simply absent.
            using (IDataReader reader = ExecuteReader_Base(@" SELECT Id, Name, TareWeight FROM TareSetting where Id in (" + inList + ")", parameters.ToArray()))
            {
                while (reader.Read())
                {
                    TareSetting d = new TareSetting()
                    {
                        Id = GetDouble(reader["Id"]),
                        Name = GetString(reader["Name"]),
                        TareWeight = GetDouble(reader["TareWeight"])
                    };
                    list.Add(d);
                }
            }
            return list;

        }

        private static string BuildInParameters(string ids, List<SQLiteParameter> parameters)
        {
            List<string> names = new List<string>();
            foreach (string part in ids.Split(','))
            {
                string value = part.Trim().Trim('\'').Trim();
                if (value.Length == 0) continue;
                string name = "@id" + names.Count;
                names.Add(name);
                parameters.Add(new SQLiteParameter(name, value));
            }
            return string.Join(",", names.ToArray());
        }
    }
}
