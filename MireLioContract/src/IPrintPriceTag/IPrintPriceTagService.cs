using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.IO;

namespace MireLio.Contract.IPrintPriceTag
{
    /// <summary>
    /// Every UriTemplate here passes arguments as name=value path segments, not as a query string,
    /// so each value fills one segment and must not contain '/'. Template variables bind to
    /// parameters ignoring case, which is how {SpecDate} reaches specDate. The C# default custId =
    /// "" only applies to direct callers of the interface. Over HTTP, the custId= segment is still
    /// part of the template and must appear for the route to match. Operations returning Stream
    /// have their bytes written unchanged, so ResponseFormat only affects the string results, which
    /// are serialized as XML unless Json is set. ExecSqlP takes a Bare Stream, so the whole request
    /// body is that stream and no other body parameter can be added.
    /// </summary>
    [ServiceContract]
    public interface IPrintPriceTagService
    {
        /// <summary>
        /// 打标签参数
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, UriTemplate = "PriceTagDataType/custId={custId}")]
        Stream PriceTagDataType(string custId = "");

        /// <summary>
        /// 通过指定参数获取标签商品信息
        /// </summary>
        /// <param name="operId">操作员</param>
        /// <param name="branchId">门店编号</param>
        /// <param name="specFlag">标签类型: 1-生鲜；2-生食; CBS - 自选；TZS - 熟食，TZS_SELF-熟食自打 ZZS - 预加工</param>
        /// <param name="specDate">日期标记类型: 1-生产日期；2-有效期至；3-打印日期；4-不打印日期 5-加工日 6-上架日</param>
        /// <param name="custId">客户ID</param>
        [OperationContract]
        [WebGet(UriTemplate = "GetPriceTagItemListByParame/operId={operId}/branchId={branchId}/specFlag={specFlag}/specDate={SpecDate}/custId={custId}")]
        Stream GetPriceTagItemListByParame(string operId, string branchId,
                                                                  string specFlag, string specDate, string custId = "");


        /// <summary>
        /// 获取不含销售方式和保质期
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "GetPriceTagItemCBS/specFlag={specFlag}/custId={custId}")]
        Stream GetPriceTagItemCBS(string specFlag, string custId = "");

        /// <summary>
        /// 是否是城市运营平台
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "IsCityPlatForm")]
        Stream IsCityPlatForm();


        /// <summary>
        /// 是否他拍商客户，并且存在该客户
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "IsExistsCustId/custId={custId}")]
        Stream IsExistsCustId(string custId);

        /// <summary>
        /// 测试连接
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "TestConn/Pwd={Pwd}/custId={custId}")]
        string TestConn(string Pwd, string custId = "");

        /// <summary>
        /// 执行Sql 查询或者非查询
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "ExecSql/sql={sql}/custId={custId}")]
        string ExecSql(string sql, string custId = "");

        
        /// <summary>
        /// 执行Sql 查询或者非查询
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "ExecSqlP", Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        string ExecSqlP(Stream stream);


        /// <summary>
        /// 获取商品信息 - 订货收货请货用
        /// </summary>
        /// <param name="BranchId">门店编号</param>
        /// <param name="ItemClsId">类别编号</param>
        /// <param name="SupplierId">供应商编号</param>
        /// <param name="BarCode">商品条码</param>
        /// <param name="custId">客户ID</param>
        [OperationContract]
        [WebGet(UriTemplate = "GetFreshItemInfo/BranchId={BranchId}/ItemClsId={ItemClsId}/SupplierId={SupplierId}/BarCode={BarCode}/custId={custId}")]
        Stream GetFreshItemInfo(string BranchId, string ItemClsId, string SupplierId, string BarCode,string custId);


        /// <summary>
        /// 通过商品名称获取商品信息 - 订货收货请货用
        /// </summary>
        /// <param name="BranchId">门店编号</param>
        /// <param name="ItemClsId">类别编号</param>
        /// <param name="SupplierId">供应商编号</param>
        /// <param name="ItemName">商品名称</param>
        /// <param name="custId">客户ID</param>
        [OperationContract]
        [WebGet(UriTemplate = "GetFreshItemInfoByName/BranchId={BranchId}/ItemClsId={ItemClsId}/SupplierId={SupplierId}/ItemName={ItemName}/custId={custId}")]
        Stream GetFreshItemInfoByName(string BranchId, string ItemClsId, string SupplierId, string ItemName, string custId);


        /// <summary>
        /// 传入0 类别编号，1 方式方法，2 日期类型; 3 加工方式 5 送达时间 6 上架方式
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "GetItemAttributeList/flag={flag}/custId={custId}")]
        Stream GetItemAttributeList(string flag, string custId);


        /// <summary>
        /// 通过商品类别获取商品信息 - 订货收货请货用
        /// </summary>
        /// <param name="BranchId">门店编号</param>
        /// <param name="ItemClsId">类别编号</param>
        /// <param name="SupplierId">供应商编号</param>
        /// <param name="BarCode">商品条码</param>
        /// <param name="Type">商品类型</param>
        /// <param name="custId">客户ID</param>
        [OperationContract]
        [WebGet(UriTemplate = "GetFreshItemInfoByType/BranchId={BranchId}/ItemClsId={ItemClsId}/SupplierId={SupplierId}/BarCode={BarCode}/Type={Type}/custId={custId}")]
        Stream GetFreshItemInfoByType(string BranchId, string ItemClsId, string SupplierId, string BarCode, string Type, string custId);

    }
}
