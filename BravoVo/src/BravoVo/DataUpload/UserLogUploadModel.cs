/*
 * Uploads operator log rows. SearchData loads the pending rows into data. BeginUpload copies six
 * columns of one row into a string dictionary and sends it together with the POS branch id. The
 * row's FlowId is marked uploaded only when InsertUserLog returns true. A false result leaves the
 * row unmarked and writes no log entry.
 */
using System;
using System.Collections.Generic;
using Quanerel.Core;
using CybeLix;
using DorraVik;
using System.Data;
using PelroTor;

namespace BravoVo.DataUpload
{
    /// <summary>
    /// 系统操作员记录上传类
    /// </summary>
    public class UserLogUploadModel : UploadBase
    {
        public override void SearchData()
        {
            try
            {
                this.data = new UserLogBll().SearchUploadInfo();
            }
            catch (Exception ex)
            {
                Share.Log("上传日志异常,获取数据源异常:" + ex.Message.ToString(), false);
            }
        }

        public override void BeginUpload(System.Data.DataRow row)
        {
            try
            {
                // Dictionary.Add would throw on a repeated key, but the six keys added here are
                // distinct.
                Dictionary<string, string> logDict = new Dictionary<string, string>();
                logDict.Add("funid", BaseUtil.VarToStr(row["funid"]));
                logDict.Add("operid", BaseUtil.VarToStr(row["operid"]));
                logDict.Add("operdate", BaseUtil.VarToStr(row["operdate"]));
                logDict.Add("Sole", BaseUtil.VarToStr(row["Sole"]));
                logDict.Add("sum", BaseUtil.VarToStr(row["sum"]));
                logDict.Add("loginfo", BaseUtil.VarToStr(row["loginfo"]));
                SysClient client = new SysClient();
                InsertUserLogRequest request = new InsertUserLogRequest();
                request.BranchId = User.posBranchId;
                request.Data = logDict;
                if (client.InsertUserLog(request))
                {
                    new UserLogBll().markUpload(BaseUtil.VarToStr(row["FlowId"]));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // The exception message goes only to the console. The log entry records just the
                // row's FlowId.
                Share.Log("上传日志异常,异常序号:"+BaseUtil.VarToStr(row["FlowId"]), false);
            }
        }
    }
}
