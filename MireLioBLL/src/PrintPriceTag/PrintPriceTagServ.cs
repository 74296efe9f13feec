/*
 * Builds GB2312-encoded XML streams for price-tag printing from the database that CityDb selects
 * for a custId. It also checks whether a custId is registered and runs statements on that
 * database. Each stream method takes the XML text from the first cell of the first result table
 * and prefixes an XML declaration naming GB2312. It then encodes the whole string with that same
 * code page, so the bytes agree with the declaration. The methods are static and share no state
 * with one another.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using Quanerel.Core;
using System.Web;
using System.Data;
using System.Collections;

namespace MireLio.BLL.PrintPriceTag
{
    public class PrintPriceTagServ:BaseServ 
    {
        /// <summary>
        /// 返回本地价签的XML数据
        /// </summary>
        /// <param name="custId">公司编号</param>
        /// <returns></returns>
        public static Stream PriceTagDataType(string custId)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            Hashtable ht = new Hashtable();

            // The procedure gets an empty parameter table, so the result depends only on which
            // database custId selects.
            ds = CityDb(custId).GetDataSet(ht, "Bi_st_GetPrintPriceTagData");

            // When no data set comes back, dt remains the empty table created above, which has no
            // row for the read below.
            if (ds != null && ds.Tables != null)
            {
                dt = ds.Tables[0];
            }
            // The procedure's whole XML document is read as one value, from the first cell of the
            // first row.
            string strXmlData = dt.Rows[0][0].ToString();
            

            strXmlData = "<?xml version=\"1.0\" encoding=\"GB2312\"?>" + strXmlData;
            // A MemoryStream built over a byte array starts at position 0, so the caller can read
            // the document from the beginning without seeking.
            MemoryStream ms = new MemoryStream(System.Text.Encoding.GetEncoding("GB2312").GetBytes(strXmlData));
     
            return ms;            
        }

        /// <summary>
        /// 本机价签得到单据明细
        /// </summary>
        /// <param name="operId">操作人编码</param>
        /// <param name="branchId">店编码</param>
        /// <param name="specFlag">1：盘点单行，2：单据单行，3：调价单行，4：促销单行，5：商品行</param>
        /// <param name="SpecDate">如果是盘点单行（1）/单据单行（2）/调价单行（3） =单据日期，促销单行（4）= 单据Id，商品行（5）=商品编码</param>
        public static Stream GetBarcodeItemListByParame(string operId, string branchId, string specFlag, string SpecDate,string custId)
        {
            string beginDate = "";//首营日期开始时间
            string endDate = "";//首营日期结束时间
            string itemSelectDate = "";//调价/结价日期
            string itemIdstr = "";//商品编码
            string sheetId = "";//单据编码
            string sheetType = "";//单据类型
          
            // specFlag decides which single filter receives SpecDate, and the rest stay empty
            // strings. Flag 1 fills BeginDate, 2 fills EndDate, 3 ItemSelectDate, 4 SheetId and 5
            // ItemIdstr. Any other flag sends every filter blank.
            if (specFlag == "1")
                beginDate = SpecDate;
            if (specFlag == "2")
                endDate = SpecDate;
           
            if (specFlag == "3")
            {
                itemSelectDate = SpecDate;
            }
            if (specFlag == "4")
            {
                sheetId = SpecDate;
                if (!string.IsNullOrEmpty(sheetId))
                {
                    // The sheet type is the id's first two characters, e.g. "AB1234" gives "AB".
                    // Substring throws ArgumentOutOfRangeException for a one-character id.
                    sheetType = sheetId.Substring(0, 2);
                }
            }
            if (specFlag == "5")
            {
                itemIdstr = SpecDate;
            }
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            Hashtable ht = new Hashtable();

          

            ht["OperId"] = operId;
            ht["OperBranchId"] = "";
            ht["BranchId"] = branchId;
            ht["ItemIdstr"] = itemIdstr;
            ht["SheetId"] = sheetId;
            ht["SheetType"] = sheetType;
            ht["BeginDate"] = beginDate;
            ht["EndDate"] = endDate;
            ht["ItemSelectDate"] = itemSelectDate;
            ht["Message"] = "";

            ds = CityDb(custId).GetDataSet(ht, "Bi_DetailPrintGet_Item");

            if (ds != null && ds.Tables != null)
            {
                dt = ds.Tables[0];
            }

            string firstStr = "<?xml version=\"1.0\" encoding=\"GB2312\"?>";
            string itemDetailStr = "";
            // With no rows, or an empty first cell, the text becomes the declaration plus an empty
            // ItemColumnData element, so the caller still receives a root element.
            if (dt.Rows.Count > 0)
                itemDetailStr = dt.Rows[0][0].ToString();
            string strXmlData = firstStr + itemDetailStr;

            if (string.IsNullOrEmpty(itemDetailStr))
                strXmlData += "<ItemColumnData></ItemColumnData>";

            return new MemoryStream(System.Text.Encoding.GetEncoding("GB2312").GetBytes(strXmlData));
        }

        /// <summary>
        /// 价签助手：商品CBS获取  6.0.6.10 add
        /// </summary>
        /// <param name="specFlag">类型；C|S|B</param>
        /// <param name="custId"></param>
        /// <returns></returns>
        public static Stream GetPriceTagItemCBS(string specFlag, string custId)
        {
            string sql = string.Empty;
            // The flag is upper-cased, so "c" and "C" match. A value other than C, B or S leaves
            // sql empty, and a null flag throws here before any query.
            switch (specFlag.ToUpper())
            {
                case "C":
                    // FOR XML PATH with ROOT returns one XML value: each row becomes an Item
                    // element with No, Name and ParentId under an ItemData root. Brands and
                    // suppliers send an empty ParentId, so all three lists share one shape.
                    sql = "SELECT Id No,Name,ParentId FROM dbo.ItemCls FOR XML PATH ('Item'),TYPE,ROOT('ItemData')"; 
                    break;
                case "B":
                    sql = "SELECT Id No,Name,'' ParentId FROM dbo.ItemBrand FOR XML PATH ('Item'),TYPE,ROOT('ItemData')"; 
                    break;
                case "S":
                    sql = "SELECT Id No,Name,'' ParentId FROM dbo.Supplier FOR XML PATH ('Item'),TYPE,ROOT('ItemData')"; 
                    break;
            }
            IDataReader dr = CityDb(custId).GetReader(sql);
            using (DataTable dt = DbUtil.ConvertTableFromReader(dr))
            {
                string strXmlData = dt.Rows[0][0].ToString();
                strXmlData = "<?xml version=\"1.0\" encoding=\"GB2312\"?>" + strXmlData;
                // The reader is closed after its rows have been copied into dt and the XML text
                // taken from the first cell.
                dr.Close();
                return new MemoryStream(System.Text.Encoding.GetEncoding("GB2312").GetBytes(strXmlData));
            }
        }

        /// <summary>
        /// 判断数据库名称是否存在
        /// </summary>
        /// <param name="custId"></param>
        /// <returns></returns>
        public static bool IsExistsCustId(string custId)
        {
            // The query yields 1 when CustomerDb in the "default" database holds the custId, so
            // any positive value means it is registered.
            string sql = "select 1 from CustomerDb where CustId=" + SqlUtil.GetSQLValue(custId);

            int val = BaseUtil.VarToInt(CityDb("default").GetScalar(sql));
            return val > 0;
        }

        /// <summary>
        /// 价签助手local使用  6.0.6.10 add 
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="custId"></param>
        public static void Exec(string sql, string custId)
        {
            // The statement text runs as given on the database chosen by custId, and nothing is
            // returned.
            CityDb(custId).Exec(sql);
        }


    }
}
