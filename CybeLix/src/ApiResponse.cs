/*
 * Generic envelopes for parsed JSON: ApiResponse holds a status code, message and payload,
 * SyncListResponse holds a list with an integer maximum, and PosApiResponse holds a payload and a
 * lowercase code.
 */
using System.Collections.Generic;

namespace CybeLix
{
    public class ApiResponse<T>
    {
        public int Code { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }
    }

    public class SyncListResponse<T>
    {

        public List<T> List { get; set; }

        public int MaxFlowId { get; set; }

    }

    /// <summary>
    /// 收银端响应
    /// </summary>
    /// <typeparam name="T">泛型</typeparam>
    public class PosApiResponse<T>
    {
        public T Data { get; set; }
        public int code { get; set; }
    }
}
