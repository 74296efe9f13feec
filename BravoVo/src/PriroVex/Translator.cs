/*
 * Maps integer values of the operation enums to display text through a lookup table that is built
 * on the first call and keyed by the enum type's short name. GetFinishType turns failure and total
 * counts into an OperFinishType, which Translate can then render.
 */
using System;
using System.Collections.Generic;

namespace PriroVex
{
    public class Translator
    {
        private static Dictionary<string, Dictionary<int, string>> dict;
        /// <summary>
        /// T only selects the inner table through typeof(T).Name, so any type whose short name
        /// matches one of the three keys shares that table. An unknown type or value yields an
        /// empty string rather than an error.
        /// </summary>
        public static string Translate<T>(int value)
        {
            Type EnumType = typeof(T);
            // Built on first use; all three tables are added together, so after this block every
            // key is present.
            if (dict == null)
            {
                dict = new Dictionary<string, Dictionary<int, string>>();
                Dictionary<int, string> tempDict = new Dictionary<int, string>();
                tempDict.Add((int)OperType.RETRIEVE_FROM_SERVER, "下载数据");
                tempDict.Add((int)OperType.WRITE_TO_LOCAL, "写入本地");
                tempDict.Add((int)OperType.UPLOAD_TO_SERVER, "上传数据");
                tempDict.Add((int)OperType.ALL_FINISH, "全部完成");
                dict.Add(typeof(OperType).Name, tempDict);

                tempDict = new Dictionary<int, string>();
                tempDict.Add(-10, "排队中");
                tempDict.Add((int)OperProgressType.IN_PROGRESS, "开始执行");
                tempDict.Add((int)OperProgressType.FINISHED, "已完成");
                dict.Add(typeof(OperProgressType).Name, tempDict);

                tempDict = new Dictionary<int, string>();
                tempDict.Add((int)OperFinishType.ALL_FINISH, "全部成功");
                tempDict.Add((int)OperFinishType.ALREADY_LATEST, "已经最新");
                tempDict.Add((int)OperFinishType.CONN_FAILURE, "网络连接失败");
                tempDict.Add((int)OperFinishType.PART_FINISH, "部分成功");
                tempDict.Add((int)OperFinishType.IS_RUNNING, "执行中");
                dict.Add(typeof(OperFinishType).Name, tempDict);
            }
            
            string result = string.Empty;

            if (dict.ContainsKey( EnumType.Name ) && dict[EnumType.Name].ContainsKey(value))
            {
                result = dict[EnumType.Name][value];
            }
            return result;
        }

        /// <summary>
        /// Checked in order: an empty batch is ALREADY_LATEST whatever the failure count; otherwise
        /// any failure gives PART_FINISH, even when every item failed. Examples: (0, 0) gives
        /// ALREADY_LATEST, (3, 3) and (2, 10) give PART_FINISH, and (0, 10) gives ALL_FINISH.
        /// </summary>
        public static OperFinishType GetFinishType(int failureCount, int totalCount)
        {
            if (totalCount == 0)
            {
                return OperFinishType.ALREADY_LATEST;
            }
            else
            {
                if (failureCount != 0)
                {
                    return OperFinishType.PART_FINISH;
                }
                return OperFinishType.ALL_FINISH;
            }
        }
    }

}
