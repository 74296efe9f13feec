// Stand-in for the head-office /posapi HTTP server that CybeLix calls (not in the tree): the store bulletins
// (SysClient.GetBulletinContent), answered from the seed's BulletinContent table.
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace PosApi
{
    public partial class PosApiServer
    {
        private void BulletinRoutes()
        {
            // 门店公告：FlowId 大于 maxFlowId、未过期（ExpiryDate 不早于今天）、发给该门店（BranchFlag 为 "0"，或 BranchId 为含该门店的逗号列表）的行，新的在前
            _get["Sys/GetBulletinContent"] = (q, b) =>
            {
                int maxFlowId = int.Parse(Arg(q, "maxFlowId") ?? "-1");
                string branchId = Arg(q, "branchId") ?? "", today = DateTime.Now.ToString("yyyy-MM-dd");
                DataTable dt = new DataTable("BulletinContent");
                dt.Columns.Add("FlowId", typeof(int));
                foreach (string c in new[] { "Ttitle", "Content", "Oper", "OperDate", "ExpiryDate" })
                {
                    dt.Columns.Add(c);
                }
                foreach (JObject r in _seed.Table("BulletinContent")
                    .Where(r => (int)r["FlowId"] > maxFlowId && string.CompareOrdinal((string)r["ExpiryDate"] ?? "", today) >= 0)
                    .Where(r => (string)r["BranchFlag"] == "0" || ("," + (string)r["BranchId"] + ",").Contains("," + branchId + ","))
                    .OrderByDescending(r => (string)r["OperDate"]))
                {
                    dt.Rows.Add((int)r["FlowId"], (string)r["Ttitle"], (string)r["Content"], (string)r["Oper"], (string)r["OperDate"], (string)r["ExpiryDate"]);
                }
                return dt;
            };
        }
    }
}
