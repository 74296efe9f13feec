using System;
using System.Data;
using CybeLix;
using DorraVik;
using PriroVex;
using Quanerel.Core;

namespace BravoVo.Trans.Entity
{
    /// <summary>
    /// 本机保存待上传的调价单（销售库 PriceAdjust 表中 TransFlag 为 '0' 的行）逐张保存并审核到总部，
    /// 成功的置 TransFlag 为 '1'。没有该表或没有待传的单据时什么也不做。
    /// </summary>
    public class PriceAdjustEntityAgent
    {
        public void UploadingPriceAdjust()
        {
            DataTable dt;
            SaleSQLBLL sqlbll = new SaleSQLBLL();
            try
            {
                if (sqlbll.Search("select name from sqlite_master where type='table' and name='PriceAdjust'").Rows.Count == 0) return;
                dt = sqlbll.Search("select * from PriceAdjust where ifnull(TransFlag,'0')='0'");
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("PriceAdjustEntityAgent", "UploadingPriceAdjust", "", "读取待上传调价单", ex, "");
                return;
            }
            if (dt == null) return;
            SheetClient client = new SheetClient();
            foreach (DataRow dr in dt.Rows)
            {
                PriceAdjust master = new PriceAdjust();
                foreach (System.Reflection.PropertyInfo p in typeof(PriceAdjust).GetProperties())
                {
                    if (p.PropertyType == typeof(string) && p.CanWrite && dt.Columns.Contains(p.Name))
                    {
                        p.SetValue(master, BaseUtil.VarToStr(dr[p.Name]), null);
                    }
                }
                try
                {
                    if (client.SaveAndApprovePriceAdjust(new SaveAndApprovePriceAdjustRequest { PriceAdjust = master }))
                    {
                        MiraRen.SQLiteHelper.ExecuteNonQuery_Sale("update PriceAdjust set TransFlag='1' where Id=@Id", new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@Id", BaseUtil.VarToStr(master.Id)) });
                    }
                }
                catch (Exception ex)
                {
                    LogRecorder.AddExceptionRec("PriceAdjustEntityAgent", "UploadingPriceAdjust", master.Id, "上传调价单", ex, "");
                }
            }
        }
    }
}
