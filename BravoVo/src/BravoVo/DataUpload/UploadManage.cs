/*
 * Runs each upload job in turn: user logs first, then gift-ticket entries. Each job searches its
 * data, uploads it row by row, then calls GetEntity.
 */
using System.Collections.Generic;

namespace BravoVo.DataUpload
{
    /// <summary>
    /// 上传数据管理
    /// </summary>
    public class UploadManage
    {
        /// <summary>
        /// 上传类集合
        /// </summary>
        public List<UploadBase> list;
        /// <summary>
        /// 执行操作数据,上传数据
        /// </summary>
        public void Exec()
        {
             // The job list is rebuilt on each call, so no row data carries over between runs.
             list=new List<UploadBase>();
             list.Add(new UserLogUploadModel());
             list.Add(new GiftTicketActivityEntryUploadModel());
             foreach (var item in list)
             {
                 item.SearchData();
                 if (item.data!=null)
                 {
                     foreach (System.Data.DataRow row in item.data.Rows)
                     {
                         item.BeginUpload(row);
                     }
                 }
                 // GetEntity still runs even when SearchData left data null.
                 item.GetEntity();
             }
        }
    }
}
