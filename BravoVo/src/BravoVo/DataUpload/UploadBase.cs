/*
 * Base for one upload job. A subclass fills data in SearchData, and the caller passes each of its
 * rows to BeginUpload. The base hooks do nothing.
 */
using System.Data;

namespace BravoVo.DataUpload
{
    public class UploadBase:MiraRen.SQLiteHelper
    {
        public int TotalCount;
        /// <summary>
        /// 已经上传的数量
        /// </summary>
        public int UploadedCount;
        /// <summary>
        /// 当前的进度
        /// 
        /// </summary>
        public string PercentageStr
        {
            get
            {
                string percentageStr="0";
                if (TotalCount>0)
                {
                    // This is an integer percent, truncated: 1 uploaded of 3 gives 100/3 = 33. A
                    // zero TotalCount returns "0" instead of dividing by zero.
                    return (this.UploadedCount*100/this.TotalCount).ToString();
                }
                return percentageStr;
            }
        }
        /// <summary>
        /// 数据源
        /// </summary>
        public DataTable data;
        public virtual void SearchData()
        {
        }
        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="row"></param>
        public virtual void BeginUpload(DataRow row)
        {

        }
        /// <summary>
        /// 获取实体
        /// </summary>
        public virtual void GetEntity()
        {

        }
    }
}
