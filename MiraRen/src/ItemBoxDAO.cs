/*
 * Lists the box labels that a given branch may print, as ItemBox objects. One query combines two
 * sets of active boxes: those whose BranchScope is 1, and those linked to the branch through
 * BranchItemBox. The resulting table is then copied row by row into entities ordered by box name.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using JalnoVo;
using System.Data;

namespace MiraRen
{
    /// <summary>
    /// 箱子标签持久化类
    /// </summary>
    public class ItemBoxDAO:SQLiteHelper
    {
        public ItemBoxDAO()
        {
            SQLiteHelper.CreateConnectionString_Base();
        }

        /// <summary>
        /// 查询分店打印可打印的箱子标签
        /// </summary>
        /// <param name="branchId">分店Id</param>
        /// <returns>返回集合</returns>
        public List<ItemBox> SelectItemBoxById(string branchId)
        {
            List<ItemBox> listItemBox = new List<ItemBox>();
            // UNION drops duplicate rows, so a box that is both open to all branches and linked to
            // this branch appears once. Both halves require State=1, and a null branchId is sent
            // as "", which matches no link rows.
            DataTable dtBox = ExecuteDataTable_Base(@"SELECT * FROM (
                                                        SELECT a.FlowId
	                                                   ,A.BoxName
	                                                   ,A.Size
                                                       ,A.Weight ,A.Factory
	                                                   ,A.State
	   	                                          FROM ItemBox A where A.BranchScope=1 and A.State=1
                                            union 
                                               SELECT a.FlowId
	                                                   ,A.BoxName
	                                                   ,A.Size
                                                       ,A.Weight ,A.Factory
	                                                   ,A.State
	   	                                          FROM ItemBox A
                                             inner join BranchItemBox B on A.FlowId = B.BoxFlowId    
                                                WHERE A.State=1 and B.BranchId=@BranchId )T order by T.BoxName", new SQLiteParameter[] { new SQLiteParameter("@BranchId", branchId ?? "") });
            // An empty or null table yields an empty list, never null.
            if (dtBox != null && dtBox.Rows.Count > 0)
            {
                for (int i = 0; i < dtBox.Rows.Count; i++)
                {
                    listItemBox.Add(new ItemBox()
                    {
                        FlowId = dtBox.Rows[i]["FlowId"].ToString().Trim(),
                        BoxName = dtBox.Rows[i]["BoxName"].ToString(),
                        Size = dtBox.Rows[i]["Size"].ToString(),
                        Weight = Convert.ToInt32(dtBox.Rows[i]["Weight"]),
                        Factory = dtBox.Rows[i]["Factory"].ToString(),
                        State = dtBox.Rows[i]["State"].ToString()
                    });
                }
            }
            return listItemBox;
        }
    }
}
