/*
 * Thin business layer over CommonDao: each method builds a fresh DAO and forwards to it.
 * GetBadTableNames is the exception, walking the sync-table list and asking the DAO about each
 * entry in turn. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DorraVik
{
    public class CommonBll
    {
        public DataTable GetBaseInfoByIdOrName(MiraRen.TableType type, string filter, string state)
        {
            return new MiraRen.CommonDao().GetBaseInfoByIdOrName(type, filter, state);
        }

        /// <summary>
        /// 数据完整性检查
        /// </summary>
        /// <returns></returns>
        public bool DataIntegrityCheck()
        {
            MiraRen.CommonDao commonDao = new MiraRen.CommonDao();
            return commonDao.DataIntegrityCheck();
        }

        /// <summary>
        /// 坏表名
        /// </summary>
        /// <returns></returns>
        public List<string> GetBadTableNames()
        {
            List<string> badNames = new List<string>();
            string funName = "";
            string tableName = "";

            MiraRen.CommonDao commonDao = new MiraRen.CommonDao();
            DataTable tabNameTable = commonDao.GetSyncTableName();

            if (tabNameTable.Rows.Count > 0)
            {
                for (int i = 0; i < tabNameTable.Rows.Count; i++)
                {
                    // Every occurrence of "Entity" is removed from the funname value, so
                    // "ItemEntity" becomes "Item" before it is passed to GetBadTable.
                    funName = tabNameTable.Rows[i]["funname"].ToString().Replace("Entity", "");
                    tableName = commonDao.GetBadTable(funName);
                    // Only non-empty names returned by GetBadTable are collected; when the
                    // sync-table list has no rows the method returns an empty list.
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        badNames.Add(tableName);
                    }
                }
            }
            return badNames;
        }

        /// <summary>
        /// 需要重置流水号的表
        /// </summary>
        public void UpdateMaxFlowId(string tableNames, int maxFlowId)
        {
            MiraRen.CommonDao commonDao = new MiraRen.CommonDao();
            commonDao.UpdateMaxFlowId(tableNames, maxFlowId);
        }

    }
}
