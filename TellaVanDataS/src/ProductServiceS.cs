/*
 * Manages the Product table, keyed on a string Code rather than a numeric ID, through the shared
 * DbOpr.Instance helper. It offers the same insert, update, delete, key lookup, where lookup and
 * paged list operations as the other table services. BuyAuthCount adds authorization points to a
 * customer: it checks the customer through CustValidationInfoServiceS, calls the stored procedure
 * Sys_Pr_Add_ProdAuth, and then reloads the customer to read the new total. ProdCalcInfo is a
 * separate plain holder of three public values.
 */
using TellaVan.ModelS;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
/// <summary>
///产品表的数据操作类
/// </summary>
namespace TellaVan.DataS
{
    public class ProductServiceS
    {
        /// <summary>
        /// 根据主键来删除数据
        /// </summary>
        public void DeleteByPk(string @id)
        {            
            Hashtable param = new Hashtable();
            // The primary key column here is Code, so the string argument is a product code.
            param.Add("Code", @id);

            DbOpr.Instance.Delete("Product", param);
        }
        /// <summary>
        /// 根据where条件删除数据
        /// </summary>
        public void DeleteByWhere(string keyName, string keyValue)
        {
            DbOpr.Instance.Delete("Product", keyName, keyValue);
        }
        /// <summary>
        /// 插入数据
        /// </summary>
        public void Insert(ProductS entity)
        {
            Hashtable param = new Hashtable();
            param.Add("Code", entity.Code);
            param.Add("Name", entity.Name);
            param.Add("IsOnSale", entity.IsOnSale);
            param.Add("AuthType", entity.AuthType);
            // The entity's ProductType is written under the key Type, not under its own property
            // name.
            param.Add("Type", entity.ProductType);
            param.Add("LatestVersion", entity.LatestVersion);
            param.Add("DefaultAuthCount", entity.DefaultAuthCount);

            DbOpr.Instance.Insert("Product", param);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        public void UpdateByPk(string @id, Hashtable valueList)
        {
            // Rows are matched on the Code column using the given string.
            DbOpr.Instance.Update("Product", "Code", @id, valueList);
        }

        /// <summary>
        /// 根据参数更新数据
        /// </summary>
        public void UpdateByWhere(string @where, Hashtable valueList)
        {
            DbOpr.Instance.UpdateWhere("Product", valueList, @where);
        }
 
        /// <summary>
        /// 根据主键查询数据
        /// </summary>
        public ProductS GetProductByPk(string Code)
        {
            // The code is formatted by SqlUtil.GetSQLValue before it is compared with the Code
            // column.
            string strSql = string.Format("select * from Product where {0} = {1}", "Code", SqlUtil.GetSQLValue(Code));

            DataSet ds = DbOpr.Instance.GetDateSetByText(strSql);

            if (ds.Tables.Count == 0) return null;

            List<ProductS> entities = XmlSendResult.ToEntityList<ProductS>(ds.Tables[0]);
            // Null means no table or no row was found; only the first row is returned.
            if (entities == null || entities.Count == 0) return null;
            return entities[0];
        }

        /// <summary>
        /// 根据where条件查询数据
        /// </summary>
        public List<ProductS> GetProductsByWhere(string @where)
        {
            // The condition follows WHERE verbatim, for example IsOnSale = 1.
            string strSql = string.Format("select * from Product where {0}", @where);

            DataSet ds = DbOpr.Instance.GetDateSetByText(strSql);

            if (ds.Tables.Count == 0) return new List<ProductS>();

            List<ProductS> entities = XmlSendResult.ToEntityList<ProductS>(ds.Tables[0]);

            return entities;
        }
        /// <summary>
        /// 为客户购买授权点，返回新的授权点数
        /// </summary>
        /// <param name="authCount">购买的授权点数目</param>
        /// <param name="custId">客户编号</param>
        /// <returns>客户新的授权点数</returns>
        public string BuyAuthCount(string authCount, string custId)
        { 
            // The customer is looked up first, so an unknown custId fails with ArgumentException
            // before anything is written.
            CustValidationInfoServiceS custService = new CustValidationInfoServiceS();
            CustValidationInfoS custInfo = custService.GetCustValidationInfoByPk(custId);
            if (null == custInfo) throw new ArgumentException("未找到指定客户:" + custId);
            // Only the exact string "0" is rejected; text such as "00" or an empty string passes
            // this check and reaches the procedure.
            if (authCount == "0") throw new ArgumentException("购买的授权点数目不能为0");

            string oldAuthCount = custInfo.AuthCount;
            string res = "0";
            try
            {
                 
                Hashtable ht = new Hashtable();
                ht.Add("AuthCount", authCount);
                // custId is null-coalesced and trimmed for the procedure, while the lookups before
                // and after use it unchanged.
                ht.Add("CustId", SqlUtil.TrimStringValue(custId ?? ""));

                // The addition itself happens in the procedure, so the reload below must come
                // after this call to see the new total.
                DataSet ds = DbOpr.Instance.GetDataSet(ht, "Sys_Pr_Add_ProdAuth");//授权点自动相加
                custInfo = custService.GetCustValidationInfoByPk(custId);
                // The result is the customer's AuthCount text as read back after the procedure.
                res = custInfo.AuthCount;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return res;
        }


        /// <summary>
        /// Paged listing through Oss_Pr_Get_Product; a null filter or sort becomes an empty string,
        /// and no tables yields an empty list.
        /// </summary>
        public List<ProductS> ListByWhere(int pageIndex, int pageSize, string @where, string orderby)
        {
            Hashtable paramMap = new Hashtable();
            paramMap.Add("pageIndex", pageIndex);
            paramMap.Add("pageSize", pageSize);
            paramMap.Add("where", SqlUtil.TrimStringValue(@where ?? ""));
            paramMap.Add("orderby", SqlUtil.TrimStringValue(orderby ?? ""));

            DataSet ds = DbOpr.Instance.GetDataSet(paramMap, "Oss_Pr_Get_Product");
            if (ds.Tables.Count == 0) return new List<ProductS>();

            return XmlSendResult.ToEntityList<ProductS>(ds.Tables[0]);
        }
    }
    /// <summary>
    /// A plain holder: SubAmt and PresentAuthCount are decimal while FinalAuthCount is int, so
    /// filling FinalAuthCount from a decimal needs an explicit conversion.
    /// </summary>
    public class ProdCalcInfo
    {
        public decimal SubAmt;
        public decimal PresentAuthCount;
        public int FinalAuthCount;
    }
     
}
