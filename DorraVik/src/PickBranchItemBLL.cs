/*
 * Builds an operator's picking list by merging local picking rows from PickBranchItemDao with task
 * assignments fetched through PickingClient. It also forwards upload and update calls to the DAO.
 * GetPickDataListAuto matches against every task for the date, while GetPickBranchItemsDis fetches
 * only the given login user's tasks and sorts the result. Both collect matching flow ids and then
 * filter the local rows, so each row appears at most once. An empty local list is returned without
 * contacting the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalnoVo;
using CybeLix;

namespace DorraVik
{
    public class PickBranchItemBLL
    {
        /// <summary>
        /// 获取拣货列表
        /// </summary>
        /// <param name="operId">操作员编号</param>
        /// <returns></returns>
        public List<PickBranchItem> GetPickDataList(string operId, string operDate)
        {
            return new MiraRen.PickBranchItemDao().GetPickDataList(operId, operDate);
        }

        /// <summary>
        /// 拣货自动分配
        /// 完成本地单据 和接口单据的操作员保持一直
        /// </summary>
        /// <param name="operId">操作员编号</param>
        /// <returns></returns>
        public List<PickBranchItem> GetPickDataListAuto(string operId, string operDate)
        {
            List<PickBranchItem> loadPickInfo = this.GetPickDataList(operId, operDate);
            if (loadPickInfo.Count == 0) return loadPickInfo;
            PickingClient client = new PickingClient();
            //读取网络中所有的拣货信息
            List<PickTaskRequest> tasks = client.SelectBySheetDate(operDate);
            //不包含
            var groupFlowIds = tasks.Select(s => s.PickFlowId);

            List<PickBranchItem> results = new List<PickBranchItem>();
            //存放结果单号
            List<double> resultIds = new List<double>();
            for (int i = 0; i < loadPickInfo.Count; i++)
            {
                string itemId = loadPickInfo[i].ItemId;
                string barcode = loadPickInfo[i].Barcode;
                // FlowId is cast to int to match the server's PickFlowId; resultIds stores that
                // int as a double, which the final filter compares with FlowId.
                int pickFlowId = (int)loadPickInfo[i].FlowId;
                // If the server already has this flow id, the row is only marked as assigned when
                // the first task with that id belongs to operId; this branch alone does not select
                // it. A row the server lacks is selected while its PickState is "0".
                var taskOne = tasks.FirstOrDefault(s => s.PickFlowId == pickFlowId);
                //服务器上没有拣货单号时 将直接读取
                if (groupFlowIds.Contains(pickFlowId))
                {
                    //当前任务属于 当前操作员
                    if (taskOne != null && taskOne.LoginUserId == operId)
                    {
                        loadPickInfo[i].IsHaveDistribute = true;
                    }
                }
                else if (loadPickInfo[i].PickState == "0")
                {
                    resultIds.Add(pickFlowId);
                }
                //本操作员，正在拣货的。状态为1
                if (loadPickInfo[i].PickState == "1" && loadPickInfo[i].OperId == operId)
                {
                    // Rows that this operator already has in progress (state "1") are marked and
                    // selected regardless of server state.
                    loadPickInfo[i].IsHaveDistribute = true;
                    resultIds.Add(pickFlowId);
                }
                //服务器获取商品编码拣货，且同一个商品条码和数量
                if (tasks.Select(s => s.ItemId).Contains(itemId) && loadPickInfo.Select(s => s.Barcode).Contains(barcode))
                {
                    // Reached when some server task has this item id. If operId holds a task with
                    // the same item and barcode, the row is selected only when that task also has
                    // this flow id. Otherwise an unstarted row is selected, unless this operator
                    // already has a row of the same item and barcode in progress. Example: the
                    // server gives item A only to another operator, local row 9 for A is "0", and
                    // nothing of A is in progress for operId, so row 9 is selected.
                    var loadOperIds = tasks.Where(s => s.Barcode == barcode && s.ItemId == itemId).Select(s => s.LoginUserId);
                    if (loadOperIds.Contains(operId))
                    {
                        if (tasks.Count(s => s.ItemId == itemId && s.Barcode == barcode && s.LoginUserId == operId && s.PickFlowId == pickFlowId) > 0)
                        {
                            resultIds.Add(pickFlowId);
                        }
                    }
                    else if (loadPickInfo[i].PickState == "0" && loadPickInfo.Count(s => s.ItemId == itemId && s.Barcode == barcode && s.PickState == "1" && s.OperId == operId) == 0)
                    {
                        resultIds.Add(pickFlowId);
                    }
                }
            }

            // Duplicate ids in resultIds are harmless because the filter walks the local list
            // once, keeping its original order.
            results.AddRange(loadPickInfo.Where(s => resultIds.Contains(s.FlowId)));
            return results;
        }

        public List<PickBranchItem> GetPickBranchItemsDis(string operId, string operDate)
        {
            List<PickBranchItem> loadPickInfo = GetPickDataList(operId, operDate);

            if (loadPickInfo.Count == 0) return loadPickInfo;

            PickingClient client = new PickingClient();
            PickTaskRequest item = new PickTaskRequest();
            item.LoginUserId = operId;
            // Only tasks for this login user are fetched, so no cross-operator checks are needed
            // below.
            List<PickTaskRequest> tasks = client.GetPickTask(item);

            List<PickBranchItem> results = new List<PickBranchItem>();
            //存放结果单号
            List<double> resultIds = new List<double>();
            for (int i = 0; i < loadPickInfo.Count; i++)
            {
                string itemId = loadPickInfo[i].ItemId;
                int pickFlowId = (int)loadPickInfo[i].FlowId;
                //本操作员，正在拣货的。状态为1
                if (loadPickInfo[i].PickState == "1" && loadPickInfo[i].OperId == operId)
                {
                    resultIds.Add(pickFlowId);
                }
                // A row is selected when a server task for operId has the same item and flow id;
                // barcode is not compared here.
                if (tasks.Count(s => s.ItemId == itemId && s.LoginUserId == operId && s.PickFlowId == pickFlowId) > 0) 
                {
                    resultIds.Add(pickFlowId);
                }
            }

            results.AddRange(loadPickInfo.Where(s => resultIds.Contains(s.FlowId)));
            //按条码 大库
            results = results.OrderBy(s => s.ItemId).ThenBy(s => s.BranchId).ToList();
            return results;
        }

        /// <summary>
        /// 获取上传数据集
        /// </summary>
        /// <returns></returns>
        public List<PickBranchItem> GetUploadDataList(string operId)
        {
            return new MiraRen.PickBranchItemDao().GetUploadDataList(operId);
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        public bool UpdateEntry(PickBranchItem entry, bool upload = false)
        {
            return new MiraRen.PickBranchItemDao().UpdateEntry(entry, upload);
        }
        /// <summary>
        /// 判断该店铺是否存在记录
        /// </summary>
        /// <param name="operId"></param>
        /// <returns></returns>
        public bool GetIsEditPickInfo(string operId)
        {
            return new MiraRen.PickBranchItemDao().GetIsEditPickInfo(operId);
        }

        /// <summary>
        /// 更新上传标记
        /// </summary>
        /// <param name="flowids"></param>
        /// <returns></returns>
        public bool UpdateUpLoad(List<double> flowids)
        {
            return new MiraRen.PickBranchItemDao().UpdateUpLoad(flowids);
        }

        /// <summary>
        /// 获取配送途径表数据
        /// </summary>
        /// <returns></returns>
        public List<DeliveryWayItem> GetDeliveryWayData()
        {
            return new MiraRen.PickBranchItemDao().GetDeliveryWayData();
        }
    }
}
