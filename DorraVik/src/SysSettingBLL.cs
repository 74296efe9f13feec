/*
 * Business layer over SysSettingDao for reading and writing setting rows, resolving the
 * negative-stock rule, resetting local data, syncing settings with a server, and storing how items
 * and categories are displayed. Most methods only forward to a new SysSettingDao. GetStockNegative
 * also reads the branch through BranchBLL. DownLoadSyssetting loops over a server table and calls
 * two DAO methods for each row.
 */
using System.Collections.Generic;
using MiraRen;
using JalnoVo;
using System.Data;
using Quanerel.Core;

namespace DorraVik
{
    public class SysSettingBLL
    {
        public SysSetting Load(string id)
        {
            return new SysSettingDao().Load(id);
        }

        /// <summary>
        /// 负库存处理方式：系统设置 System_Stock_NegativeAlert，门店（Branch.Other2）和商品类别（ItemCls.StockNegative）
        /// 设了值（"3" 表示按上级）时依次取代它。"0" 不检查，"1" 提示，"2" 禁止。
        /// </summary>
        public string GetStockNegative(string itemClsId, string branchId)
        {
            // Starts from the system-wide value; a null Value becomes an empty string.
            string value = Load("System_Stock_NegativeAlert").Value ?? "";
            Branch branch = new BranchBLL().Load(branchId);
            // A branch overrides only with a non-empty value other than "3", so a blank or "3"
            // keeps the system value.
            if (branch != null && !string.IsNullOrEmpty(branch.Other2) && branch.Other2 != "3")
            {
                value = branch.Other2;
            }
            // The category value is applied last, so when it is set it wins over both branch and
            // system. Example: system "1", branch "3", category "2" gives "2"; system "1", branch
            // "0", category "3" gives "0".
            string clsValue = new SysSettingDao().GetItemClsStockNegative(itemClsId);
            if (clsValue != "" && clsValue != "3")
            {
                value = clsValue;
            }
            return value;
        }
        public void UpdateSysSetting(string Id, string value, string Name = "", string ModifiableFlag = "1", string Description = "")
        {
            new SysSettingDao().UpdateSysSetting(Id, value, Name, ModifiableFlag, Description);
        }
        /// <summary>
        /// 最近零售数据下传时间
        /// </summary>
        /// <param name="date"></param>
        public void SetLastRetailDataTime(string date)
        {
            new SysSettingDao().SetLastRetailDataTime(date);
        }

        /// <summary>
        /// 取货方式
        /// </summary>
        /// <returns></returns>
        public DataTable LoadPickUpType()
        {
            return new SysSettingDao().LoadPickUpType();
        }
        /// <summary>
        /// 设置传输标志为0（脚本连接传输数据）。
        /// </summary>
        public void SetTransFlag()
        {
            new SysSettingDao().SetTransFlag();
        }

        public DataTable GetSysSettingDt()
        {
            return new SysSettingDao().GetSysSettingDt();
        }


        /// <summary>
        /// 还原数据库
        /// </summary>
        /// <returns></returns>
        public bool ResetSqlDataInfo()
        {
            return new SysSettingDao().ResetSqlDataInfo();
        }

        /// <summary>
        /// 清除前台未传输,未备份的数据
        /// </summary>
        /// <returns></returns>
        public bool ResetSqlTransDataInfo()
        {
            return new SysSettingDao().ResetSqlTransDataInfo();
        }

        public bool AddSysSetting(SysSetting obj)
        {
            return new SysSettingDao().AddSysSetting(obj);
        }

        public DataTable GetSysSoftWareAuth()
        {
            return new SysSettingDao().GetSysSoftWareAuth();
        }

        #region 设置上传与下载
        public void SetUpLoadSysSetting(string Id)
        {
            new SysSettingDao().SetUpLoadSysSetting(Id);
        }

        public DataTable GetUpLoadSysSetting()
        {
            return new SysSettingDao().GetUpLoadSysSetting();
        }

        /// <summary>
        /// 把服务器下载的配置项写入本机（有则改值，无则新增）
        /// </summary>
        public bool DownLoadSyssetting(DataTable syssetting)
        {
            // One DAO instance serves every row of the downloaded table.
            SysSettingDao dao = new SysSettingDao();
            foreach (DataRow row in syssetting.Rows)
            {
                // Only Id is trimmed, and rows whose Id is empty after trimming are skipped.
                // Value, Name, ModifiableFlag and Description go through BaseUtil.VarToStr
                // untrimmed.
                string id = BaseUtil.VarToStr(row["Id"]).Trim();
                if (string.IsNullOrEmpty(id))
                    continue;
                // Each kept row gets UpdateSysSetting and then SetUpLoadSysSetting for the same
                // id, in table order.
                dao.UpdateSysSetting(id, BaseUtil.VarToStr(row["Value"]), BaseUtil.VarToStr(row["Name"]), BaseUtil.VarToStr(row["ModifiableFlag"]), BaseUtil.VarToStr(row["Description"]));
                dao.SetUpLoadSysSetting(id);
            }
            // The result is true whenever the loop finishes. An exception from a DAO call
            // propagates and leaves the remaining rows unprocessed.
            return true;
        }

        public DataTable GetItemOrClsDisplayALL()
        {
            return new SysSettingDao().GetItemOrClsDisplayALL();
        }

        public bool InsertItemOrClsDisplayALL(DataTable dt)
        {
            return new SysSettingDao().InsertItemOrClsDisplayALL(dt);
        }

        public void ClearAllItemOrClsDisplay()
        {
            new SysSettingDao().ClearAllItemOrClsDisplay();
        }
        #endregion

        #region 商品和分类显示方式
        /// <summary>
        /// 根据页面请求获取商品或者分类的数据
        /// </summary>
        /// <param name="orginType"></param>
        /// <returns></returns>
        public DataTable GetItemOrClsDisplay(ItemDisplayEnum orginType)
        {
            return new SysSettingDao().GetItemOrClsDisplay(orginType);
        }

        /// <summary>
        /// 新增商品或者分类的显示方式
        /// </summary>
        /// <param name="orginType"></param>
        /// <param name="listDisplay"></param>
        public bool InsertItemOrClsDisplay(ItemDisplayEnum orginType, List<ItemDisplay> listDisplay)
        {
            return new SysSettingDao().InsertItemOrClsDisplay(orginType, listDisplay);
        }

        /// <summary>
        /// 删除商品或者分类的显示方式
        /// </summary>
        /// <param name="orginType"></param>
        /// <param name="listDelete"></param>
        public bool DeleteItemOrClsDisplay(ItemDisplayEnum orginType, List<string> listDelete, bool isDeleteAll = false)
        {
            return new SysSettingDao().DeleteItemOrClsDisplay(orginType, listDelete, isDeleteAll);
        }
        #endregion
    }
}
