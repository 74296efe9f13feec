/*
 * Serves price-tag printing and scale clients over WCF, mostly by passing custId and query
 * arguments to PrintPriceTagServ or BaseInfoServ and returning their Streams. Two status checks
 * answer with a "status/msg" text encoded as GB2312 bytes. The fresh-item queries fetch a
 * DataTable from BaseInfoServ and hand it to SendScaleStream, which maps each row to a
 * SendScaleEntity, serializes the list to XML and puts a GB2312 declaration in front. Other
 * methods pass text straight to PrintPriceTagServ.Exec and return "1".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using MireLio.BLL.PrintPriceTag;
using System.IO;
using Newtonsoft.Json;
using ElleRio.BaseInfo;
using MireLio.BLL.Shop;
using MireLio.BLL.Sys;
using System.Configuration;
using System.Xml.Serialization;
using System.Xml;
using Quanerel.Core;

namespace MireLio.Realize.PrintPriceTag
{
     /// <summary>
     /// Allowed lets this service run whether or not ASP.NET compatibility mode is turned on in the
     /// host.
     /// </summary>
     [System.ServiceModel.Activation.AspNetCompatibilityRequirementsAttribute(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    public class PrintPriceTagService : MireLio.Contract.IPrintPriceTag.IPrintPriceTagService
     {

        /// <summary>
        /// 获取打印条码机的数据方式，1：通过打印条码机 2：通过PC
        /// </summary>
        /// <param name="custId"></param>
        /// <returns></returns>
        public Stream PriceTagDataType(string custId = "")
        {
            // The Stream from PrintPriceTagServ goes to the client unchanged; an empty custId is
            // the default when the caller leaves it out.
            return PrintPriceTagServ.PriceTagDataType(custId);
        }

            /// <summary>
            /// 根据传过来的打印标签参数转换成打印商品数据集
            /// </summary>
            /// <param name="operId">操作人ID</param>
            /// <param name="branchId">门店ID</param>
            /// <param name="specFlag">小票类型</param>
            /// <param name="SpecDate">查询时间类型,两种传递方式，一是传一个具体时间，二是传两个时间，中间用，隔开</param>
            /// <param name="custId">客户编号</param>
            /// <returns></returns>
        public Stream GetPriceTagItemListByParame(string operId, string branchId, string specFlag, string SpecDate, string custId = "")
        {
            // "0", or C, B, S or F in either case, take the BaseInfoServ query; any other flag
            // takes the barcode query. A null specFlag fails at ToUpper with a
            // NullReferenceException.
            if (specFlag == "0" || specFlag.ToUpper() == "C" || specFlag.ToUpper()=="B" || specFlag.ToUpper()=="S" || specFlag.ToUpper()=="F")
                return BaseInfoServ.GetPriceTagItemListALL(operId, branchId, specFlag, SpecDate, custId);
            else
                return PrintPriceTagServ.GetBarcodeItemListByParame(operId, branchId, specFlag, SpecDate, custId);
        }


        /// <summary>
        /// 补打标签
        /// </summary>
        /// <param name="specFlag"></param>
        /// <param name="custId"></param>
        /// <returns></returns>
        public Stream GetPriceTagItemCBS(string specFlag, string custId = "")
        {
            // Forwarded unchanged; the reply format is set by PrintPriceTagServ.
            return PrintPriceTagServ.GetPriceTagItemCBS(specFlag, custId);
        }

        /// <summary>
        /// 判断是否为城市联盟平台（价格标不打条码）
        /// </summary>
        /// <returns></returns>
        public Stream IsCityPlatForm()
        {
            ReturnMsg ReturnMsg = new ReturnMsg();
            string StrResult = "";

            try
            {
                // A missing CityPlatForm key makes the indexer return null, so ToLower throws and
                // the catch answers "error/" followed by the exception message.
                bool IsCityPlatForm = ConfigurationManager.AppSettings["CityPlatForm"].ToLower() == "true";
                
                // Only a value equal to "true", in any case, gives "ok"; any other value gives
                // "error" with an empty msg.
                ReturnMsg.status = IsCityPlatForm ? "ok" : "error"; 
                ReturnMsg.msg = "";
            }
            catch (Exception ex)
            {
                ReturnMsg.status = "error";
                ReturnMsg.msg = ex.Message;
            }

            // The reply is "ok/" or "error/", followed by the message text when there is one.
            StrResult = ReturnMsg.status + "/" + ReturnMsg.msg;
            return new MemoryStream(Encoding.GetEncoding("gb2312").GetBytes(StrResult));
        }


        public Stream IsExistsCustId(string custId)
        {
            ReturnMsg ReturnMsg = new ReturnMsg();
            string StrResult = "";
            try
            {
                bool IsCustId = PrintPriceTagServ.IsExistsCustId(custId);
                ReturnMsg.status = IsCustId ? "ok" : "error";
                // An unknown customer gives "error/0", while a failed lookup gives "error/"
                // followed by the exception message, so clients can tell the two apart.
                ReturnMsg.msg = IsCustId ? "" : "0";
            }
            catch (Exception ex)
            {
                ReturnMsg.status = "error";
                ReturnMsg.msg = ex.Message;
            }

            StrResult = ReturnMsg.status + "/" + ReturnMsg.msg;
            return new MemoryStream(Encoding.GetEncoding("gb2312").GetBytes(StrResult));
        }


        public string TestConn(string Pwd, string custId = "")
        {
            // The submitted password is compared with the value BaseInfoServ.Login returns for
            // operator "9001"; the reply is "1" on a match and "0" otherwise.
            string pwd = BaseInfoServ.Login("9001");
            if (Pwd == pwd)
            {
                return "1";
            }
            else
                return "0";
        }

        public string ExecSql(string sql, string custId = "")
        {
            // The text is handed to PrintPriceTagServ.Exec unchanged; "1" only means no exception
            // was thrown, not that rows were affected.
            PrintPriceTagServ.Exec(sql,custId);
            return "1";
        }

        public string ExecSqlP(System.IO.Stream stream)
        {            //得到请求的流   
            // The request body is read whole as text; disposing the reader also closes the request
            // stream.
            StreamReader reader = new StreamReader(stream); //读取客户端发来的消息  
            string sql = reader.ReadToEnd(); //处理结束后关闭流  
            reader.Dispose(); //向数据库提交数据

            // This variant always passes an empty custId.
            PrintPriceTagServ.Exec(sql, "");
            return "1";
        }

        /// <summary>
        /// 通过指定字段参数来获取新鲜物的商品信息
        /// </summary>
        /// <returns></returns>
        public Stream GetFreshItemInfoByType(string BranchId, string ItemClsId, string SupplierId, string BarCode, string Type, string custId = "")
        {
            DataTable dt = new DataTable();
            if (Type.Contains("SheetNo"))
            {
            }
            else
            {
                // Type is passed through as the sixth argument and the item name as empty.
                dt = BaseInfoServ.GetFreshItemInfo(BranchId, ItemClsId, SupplierId, BarCode, custId, Type, "");
            }

            return SendScaleStream(dt, custId);
        }

        /// <summary>
        /// 获取新鲜物的商品信息
        /// </summary>
        /// <returns></returns>
        public Stream GetFreshItemInfo(string BranchId, string ItemClsId, string SupplierId, string BarCode, string custId = "")
        {
            // Both Type and item name are passed empty, so only branch, category, supplier and
            // barcode filter the query.
            DataTable dt = BaseInfoServ.GetFreshItemInfo(BranchId, ItemClsId, SupplierId, BarCode,  custId,"","");
            return SendScaleStream(dt, custId);
        }

        /// <summary>
        /// 获取新鲜物的商品信息
        /// </summary>
        /// <returns></returns>
        public Stream GetFreshItemInfoByName(string BranchId, string ItemClsId, string SupplierId, string ItemName, string custId = "")
        {
            // BarCode is sent as the two-character text "" and ItemName takes its place as the
            // filter.
            DataTable dt = BaseInfoServ.GetFreshItemInfo(BranchId, ItemClsId, SupplierId, "\"\"", custId,"",ItemName);
            return SendScaleStream(dt, custId);
        }

        /// <summary>
        /// 把传过来的商品数据集生成XML流
        /// </summary>
        /// <param name="dt">商品数据集</param>
        /// <param name="custId">客户编号</param>
        /// <returns></returns>
        public Stream SendScaleStream(DataTable dt,string custId)
        {
            
            // Read once per call for this customer; only the value "1" switches spec_price to the
            // promotion price.
            string IsSpecialPrice = SysSettingServ.GetValueById("Fresh_SendScales_SpecialPrice", custId); //是否特价商品取特价，0取正常售价，1取特价。默认为0
            List<SendScaleEntity> List = new List<SendScaleEntity>();
            int flow_id = 0;
            // Every column read below must exist in dt, or the row access throws and no stream is
            // produced.
            foreach (DataRow row in dt.Rows)
            {
                SendScaleEntity entity = new SendScaleEntity();
                string ItemScaleCode = row["ItemScaleCode"].ToString().Trim();
                string ItemId = row["ItemId"].ToString().Trim();
                string Barcode = row["Barcode"].ToString().Trim();
                string Name = row["Name"].ToString().Trim();
                string SubName = row["SubName"].ToString().Trim();
                string ShelfLife = row["ShelfLife"].ToString().Trim();
                string UnitName = row["UnitName"].ToString().Trim();
                // An empty or DBNull price turns into "", which Convert.ToDecimal rejects with a
                // FormatException that ends the whole call.
                decimal Retailprice = Convert.ToDecimal(row["Retailprice"].ToString().Trim());
                decimal PromotionPrice = Convert.ToDecimal(row["PromotionPrice"].ToString().Trim());
                decimal specPice = 0;
                string ValuationFlag = row["ValuationFlag"].ToString().Trim();
                string ItemClsId = row["ItemClsId"].ToString().Trim();
                string ItemclsName = row["ItemclsName"].ToString().Trim();
                string SupplierId = row["SupplierId"].ToString().Trim();
                string SupplierName = row["SupplierName"].ToString().Trim();
                string other3 = row["other3"].ToString().Trim();
 

                // flow_id numbers the entities 1, 2, 3 in row order and restarts at 1 on each
                // call.
                flow_id++;

                entity.flow_id = flow_id;
                entity.partno = "";
                // Text fields are cut to fixed lengths: 60 for the code and PLU, 40 for the name,
                // 13 for the barcode and 10 for the sub-name and category name.
                entity.id = ItemScaleCode.Length > 60 ? ItemScaleCode.Substring(0, 60) : ItemScaleCode.ToString();      //商品编码
                entity.item_no = ItemId.Length > 60 ? ItemId.Substring(0, 60) : ItemId.ToString();                        //PLU码
                entity.item_name = Name.Length > 40 ? Name.Substring(0, 40) : Name.ToString();                  //商品名称
                // A 14-character barcode such as "69012345678901" is sent as its first 13
                // characters, "6901234567890".
                entity.item_subno = Barcode.Length > 13 ? Barcode.Substring(0, 13) : Barcode.ToString();        //条码
                entity.item_subname = SubName.Length > 10 ? SubName.Substring(0, 10) : SubName.ToString();    //条码名称/商品空格名称
                // With IsSpecialPrice "1", a row with Retailprice 10.00 and PromotionPrice 8.50
                // gets spec_price 8.50; with any other setting spec_price equals Retailprice.
                if (IsSpecialPrice == "1")
                {
                    specPice = PromotionPrice;
                }
                else
                {
                    specPice = Retailprice;
                }
                
                // sale_price always carries the regular retail price, whatever the special-price
                // setting is.
                entity.sale_price = Retailprice;                                                    //价格
                entity.base_price = 0;                                                                  //价格
                entity.spec_price = specPice;                                                                  //价格
                // Any ValuationFlag other than "1", including an empty one, is treated as sold by
                // the piece.
                if (ValuationFlag == "1")                                                               //0计件，1计重
                {
                    entity.weighing = "1";                                                              //0计件，1计重
                    entity.unit = "4";                                                                  //4是kg，9是个
                }
                else
                {
                    entity.weighing = "0";
                    entity.unit = "9";
                }
                entity.bartype = "";
                entity.tare = "";
                entity.packtype = "";
                entity.packweight = "0";
                entity.packerror = "0";
                entity.sup_no = SupplierId;
                entity.sup_name = SupplierName;
                entity.item_clsno = ItemClsId;                                                          //商品类别
                entity.item_clsname = ItemclsName.ToString().Length > 10 ? ItemclsName.ToString().Substring(0, 10) : ItemclsName.ToString();               //商品类别
                entity.other1 = ""; 
                entity.other2 = ""; 
                entity.other3 = other3;                                                                //insDataType,Senddeparts,原录入商品的追溯码,线路产地 
                entity.flag2 = ValuationFlag;                                                          //是否计重，也是用做ValuationFlag
                // An empty shelf life is sent as "0" rather than as an empty string.
                entity.valid_days = ShelfLife.Length > 0 ? ShelfLife.ToString() : "0";                 //有效期
                // Both branches give the same text, so unit_no always equals UnitName.
                entity.unit_no = UnitName.ToString().Length > 0 ? UnitName.ToString() : "";                 //计价单位名称
                entity.auto_flag = "1";                                                                 //是否定重
                List.Add(entity);
            }

            string xmlString = "";

            // An empty table skips serialization and leaves xmlString empty for the fallback
            // below.
            if (List.Count > 0)
            {
                System.Type List_type = List.GetType();
                // A namespace set holding one empty qualified name stops XmlSerializer from adding
                // the xsi and xsd namespace attributes to the root element.
                XmlSerializerNamespaces xmlns = new XmlSerializerNamespaces(new XmlQualifiedName[] {  
                new XmlQualifiedName()  
                }); 

                XmlSerializer xsl = new XmlSerializer(List_type);
                XmlWriterSettings settings = new XmlWriterSettings();
                // The declaration is left out here because a GB2312 declaration is added by hand
                // below; with it omitted, the UTF8 setting does not show in the output.
                settings.OmitXmlDeclaration = true;
                settings.Encoding = Encoding.UTF8;  //设置编码格式
                using (StringWriter writer = new StringWriter())
                {
                    using (XmlWriter xw = XmlWriter.Create(writer, settings))
                    {
                        xsl.Serialize(xw, List,xmlns);
                        xmlString = writer.ToString();
                    }
                }
            }
  

            //QuaneRelScales.dll 的DBaseScalesManage.cs中需要引用下面的XML头,并且要重新编码解决乱码问题
            String head = "<?xml version=\"1.0\" encoding=\"GB2312\"?>";
            // The declaration is placed directly in front of the serialized XML, with no line
            // break.
            String request = head + xmlString;

            if (xmlString == "")
            {             
                // For no rows, the empty root uses the name XmlSerializer gives to a List of
                // SendScaleEntity, so clients see the same root element either way.
                request += "<ArrayOfSendScaleEntity></ArrayOfSendScaleEntity>";
            }
            // The text is encoded as GB2312 bytes to match the declaration; characters outside
            // GB2312 are replaced during encoding.
            return new MemoryStream(Encoding.GetEncoding("gb2312").GetBytes(request));
        }


        /// <summary>
        /// 获取POS客户端商品属性列表
        /// </summary>
        /// <param name="flag">是否包含系统参数，1为不包含，” “为包含</param>
        /// <returns></returns>
        public Stream GetItemAttributeList(string flag, string custId = "")
        {
            // Flag and custId are forwarded unchanged, and the Stream comes back as BaseInfoServ
            // builds it.
            return BaseInfoServ.GetItemAttributeList(flag, custId);
        }
     }

     /// <summary>
     /// Holds the two parts that IsCityPlatForm and IsExistsCustId join as "status/msg"; it is
     /// never sent as an object.
     /// </summary>
     public class ReturnMsg
     {
         public string status { get; set; }
         public string msg { get; set; }
     }
}
