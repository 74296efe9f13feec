/*
 * Splits a list of items to pick across pickers and works with the picking service through
 * PickingClient. Distribute numbers the items from one and builds the picker list from the
 * existing tasks plus the operator. The interval overload then hands each picker blocks of row
 * numbers. The resulting tasks go out through SavePickTask, and the operator's own flow ids are
 * returned. GetPickFlowIds and UpdatePiackState query tasks and set a task's state through the
 * same client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalnoVo;
using MiraRen;
using CybeLix;

namespace DorraVik
{
    /// <summary>
    /// 拣货任务管理类
    /// </summary>
    public class PickTaskBLL
    {
        /// <summary>
        /// 商品分配
        /// </summary>
        /// <param name="operId">操作员</param>
        /// <param name="pickItemWithBranches">拣货商品</param>
        /// <param name="pickTasks">拣货人员</param>
        /// <returns></returns>
        public List<int> Distribute(string operId,string operdate, List<PickItemWithBranch> pickItemWithBranches, List<PickTask> pickTasks)
        {
            //返回分配信息
            List<PickTask> pickTaskResult = new List<PickTask>();

            // RowId numbers rows 1..n to match the 1-based intervals handed out below; the
            // caller's items are changed in place.
            for (int i = 0; i < pickItemWithBranches.Count; i++)
            {
                pickItemWithBranches[i].RowId = i + 1;
            }

            //获取拣货人员
            List<string> users = new List<string>();
            // Pickers keep the order of their No values; Distinct keeps first occurrences, so an
            // operator already listed stays in that place.
            users.AddRange(pickTasks.OrderBy(s => s.No).Select(s => s.LoginUserId));
            users.Add(operId);
            users = users.Distinct().ToList();
            var task = Distribute(users, pickItemWithBranches.Count);

            int number = 0;
            foreach (var item in users)
            {
                number++;
                // Every user appears in the overload's result, so First finds a match; No is the
                // user's 1-based position in this list.
                foreach (var interval in task.First(s => s.Item1 == item).Item2)
                {
                    for (int i = interval.Item1; i <= interval.Item2; i++)
                    {
                        var pickItem = pickItemWithBranches.First(s => s.RowId == i);
                        PickTask pickTask = new PickTask();
                        pickTask.No = number;
                        pickTask.LoginUserId = item;
                        pickTask.PickFlowId = (int)pickItem.FlowId;
                        pickTask.ItemId = pickItem.ItemId;
                        pickTask.SheetId = pickItem.SheetId;
                        pickTask.Barcode = pickItem.Barcode;
                        pickTaskResult.Add(pickTask);
                    }
                }
            }

            //json
            List<PickTaskRequest> taskrequest = new List<PickTaskRequest>();
            foreach (var item in pickTaskResult)
            {
                PickTaskRequest pickTaskRequest = new PickTaskRequest{
                    ItemId = item.ItemId,
                    SheetDate=operdate,
                    LoginUserId=item.LoginUserId,
                    PickFlowId=item.PickFlowId,
                    No=item.No,
                    Barcode=item.Barcode,
                    SheetId=item.SheetId
                };
                taskrequest.Add(pickTaskRequest);
            }

            //filter
            List<int> flows = pickTaskResult.Where(s => s.LoginUserId == operId).Select(s => s.PickFlowId).ToList();
            // The task list for every picker is saved only when the operator got at least one row;
            // otherwise nothing is sent and an empty list is returned.
            if (flows.Count > 0)
            {
                PickingClient pickingClient = new PickingClient();
                pickingClient.SavePickTask(taskrequest);
            }
            return flows;
        }

        public List<int> GetPickFlowIds(string itemId, string barcode, string loginUserId,string operdate)
        {
            PickingClient _PickingClient = new PickingClient();
            PickTaskRequest pickTaskRequest = new PickTaskRequest{
            ItemId = itemId,
            LoginUserId = loginUserId,
            Barcode = barcode,
            SheetDate=operdate 
            };
            List<PickTaskRequest> listRequest = _PickingClient.GetPickTask(pickTaskRequest);
            // Duplicate flow ids among the returned tasks are dropped.
            return listRequest.Select(s => s.PickFlowId).Distinct().ToList();
        }

        public void UpdatePiackState(string loginUserId, string itemId, string flowId,string operdate)
        {
            PickingClient pickingClient = new PickingClient();
            // Convert.ToInt32 throws FormatException when flowId is not an integer string.
            PickTaskRequest pickTaskRequest = new PickTaskRequest{
               LoginUserId = loginUserId,
               ItemId = itemId,
               PickFlowId = Convert.ToInt32(flowId),
               PickState = "1" ,
               SheetDate=operdate
            };
            pickingClient.UpdateState(pickTaskRequest);
        }

        public int SumOfIntervals(List<Tuple<int, int>> ints)
        {
            // Intervals are inclusive, so (6,10) counts as 5 rows.
            return ints.Select(p => p.Item2 - p.Item1 + 1).Sum();
        }

        /// <summary>
        /// 实现从1开始的区间分配
        /// </summary>
        /// <param name="list">分配的集合</param>
        /// <param name="count">需要分配的数量</param>
        /// <returns></returns>
        public List<Tuple<string, List<Tuple<int, int>>>> Distribute(List<string> list, int count)
        {
            // Users are added one at a time, and each newcomer takes rows off the end of earlier
            // shares until no scanned share exceeds the new ceiling average. Example with 10 rows
            // and users A, B, C: A first gets (1,10). B makes the average 5, so A keeps (1,5) and
            // B gets (6,10). C makes it ceil(10/3)=4, so A gives up (5,5), B gives up (10,10), and
            // C gets both, leaving shares of 4, 4 and 2.
            List<Tuple<string, List<Tuple<int, int>>>> result = new List<Tuple<string, List<Tuple<int, int>>>>();

            for (int i = 0; i < list.Count; i++)
            {
                //从前向后分配
                int userCount = i + 1;
                var item = list[i];

                //平均数
                int evenNum = (int)Math.Ceiling((decimal)count / (decimal)userCount);
                if (result.Count == 0)
                {
                    // The first user starts with every row; with count 0 this is (1,0), which
                    // covers no rows.
                    result.Add(new Tuple<string, List<Tuple<int, int>>>(item, new List<Tuple<int, int>>() { new Tuple<int, int>(1, count) }));
                    continue;
                }

                //如果是前面已分配的集合改成两包后求和大于平均数的集合移除并重新分配
                List<Tuple<int, int>> appendInterval = new List<Tuple<int, int>>();
                foreach (var item1 in result)
                {
                    // tmpList is the earlier user's own list, so the removals and additions below
                    // change that share in place.
                    List<Tuple<int, int>> tmpList = item1.Item2;
                    int range = SumOfIntervals(tmpList);
                    if (range <= evenNum)
                    {
                        // Scanning stops at the first share that is not above the average; the
                        // shares after it are not checked.
                        break;
                    }

                    int bag = range - evenNum;
                    while (bag > 0)
                    {
                        var intervalLastItem = tmpList[tmpList.Count - 1];
                        int intervalLastStart = intervalLastItem.Item1;
                        int intervalLastEnd = intervalLastItem.Item2;

                        tmpList.RemoveAt(tmpList.Count - 1);
                        // A whole trailing interval moves when it fits within the excess;
                        // otherwise only its tail moves. Example: excess 1 on (6,10) moves (10,10)
                        // and leaves (6,9).
                        if ((intervalLastEnd - intervalLastStart + 1) <= bag)
                        {
                            appendInterval.Add(new Tuple<int, int>(intervalLastStart, intervalLastEnd));
                            bag -= intervalLastEnd - intervalLastStart + 1;

                        }
                        else
                        {
                            appendInterval.Add(new Tuple<int, int>(intervalLastEnd - bag + 1, intervalLastEnd));
                            tmpList.Add(new Tuple<int, int>(intervalLastStart, intervalLastEnd - bag));
                            bag = 0;
                        }
                    }
                }
                //排序
                appendInterval.Sort();

                // The moved intervals are sorted by start (Tuple compares Item1, then Item2)
                // before becoming the new user's share.
                result.Add(new Tuple<string, List<Tuple<int, int>>>(item, appendInterval));

            }
            return result;
        }
    }
}
