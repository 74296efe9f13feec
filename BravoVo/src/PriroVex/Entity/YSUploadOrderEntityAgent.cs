using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CybeLix;
using DorraVik;
using PelroTor;
using PriroVex;
using Quanerel.Core;

namespace BravoVo.Trans.Entity
{
    /// <summary>
    /// 有数会员销售订单上传（只上传）：与有数退款订单（YSReturnOrderEntityAgent）相同的做法，
    /// 取 YsTransFlag 为 0/2/3/4 且有有数会员的销售单（SellWay 'A'），上传后置 YsTransFlag 为 '1'。
    /// </summary>
    [ContainDetails(true)]
    [NeedDelete(false)]
    [NeedInsert(false)]
    [NeedUpdate(false)]
    [NeedUpload(true)]
    [NeedSync(true)]
    [IsBasicInfoEntity(false)]
    [NeedResetFlagOnServer(false)]
    [ApiClientType(typeof(VipClient))]
    public class YSUploadOrderEntityAgent : EntityAgent<YSUploadOrderRequst>
    {
        /// <summary>本单在销售库 Retail 中的 Id（上传成功后按它置 YsTransFlag）。</summary>
        private string sheetId;

        public YSUploadOrderEntityAgent(YSUploadOrderRequst entity) : base(entity) { }

        public override string Name { get { return "有数销售订单"; } }

        public override IList<EntityAgent> GetToUploadEntityList()
        {
            List<YSUploadOrderEntityAgent> list = new List<YSUploadOrderEntityAgent>();
            try
            {
                SaleSQLBLL s = new SaleSQLBLL();
                string flagFilter = "(ifnull(m.YsTransFlag,'-1') in ('0','2','3','4')) and m.SellWay='A' and ifnull(m.YSUserID,'')<>''";
                DataTable dtM = s.Search("select m.Id,m.UniquenessStr,m.YSUserID,m.Amount,m.OperDate from Retail m where " + flagFilter);
                DataTable dtD = s.Search(@"select Item.Barcode,Item.Name as ItemName,Detail.ItemId,ActualQty,ActualPrice,Detail.SheetId
                                from RetailEntry Detail inner join Retail m on Detail.SheetId = m.Id
                                left join wxbase.Item Item on Detail.ItemId= Item.Id where " + flagFilter);
                if (dtM != null)
                {
                    foreach (DataRow dr in dtM.Rows)
                    {
                        YSUploadOrderRequst request = new YSUploadOrderRequst();
                        request.LoginCode = User.loginKey;
                        request.thirdOrderId = BaseUtil.VarToStr(dr["UniquenessStr"]);
                        request.memberId = BaseUtil.VarToStr(dr["YSUserID"]);
                        request.platformType = 9;
                        request.createTime = BaseUtil.VarToStr(dr["OperDate"]);
                        int cents = (int)Math.Round(BaseUtil.VarToFloat(dr["Amount"]) * 100, 0);
                        request.money = cents;
                        request.payMoney = cents;
                        request.goodsDetails = new List<UploadOrderGoodsDetailsItem>();
                        if (dtD != null)
                        {
                            foreach (DataRow row in dtD.Select(string.Format(" SheetId='{0}' ", BaseUtil.VarToStr(dr["Id"]).Replace("'", "''"))))
                            {
                                double qty = BaseUtil.VarToFloat(row["ActualQty"]);
                                double price = BaseUtil.VarToFloat(row["ActualPrice"]);
                                request.goodsDetails.Add(new UploadOrderGoodsDetailsItem
                                {
                                    goodsId = BaseUtil.VarToStr(row["ItemId"]),
                                    goodsName = BaseUtil.VarToStr(row["ItemName"]),
                                    upc = row["Barcode"].ToString(),
                                    quantity = qty,
                                    price = (int)Math.Round(price * 100, 0),
                                    payMoney = (int)Math.Round(qty * price * 100, 0)
                                });
                            }
                        }
                        list.Add(new YSUploadOrderEntityAgent(request) { sheetId = BaseUtil.VarToStr(dr["Id"]) });
                    }
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec(this.GetType().Name, "GetToUploadEntityList", "", "获取待上传有数销售单集合", ex, "");
            }
            return list.Cast<EntityAgent>().ToList();
        }

        public override System.Reflection.MethodInfo WcfUploadDataMethodInfo
        {
            get
            {
                System.Reflection.MethodInfo methodInfo = this.GetAttr<ApiClientTypeAttribute>().ApiClientType.GetMethod("UploadOrder");
                if (methodInfo == null)
                {
                    throw new NotSupportedException(string.Format("IShopWCFService成员中未找到获取类型{0}列表的方法", this.Code));
                }
                return methodInfo;
            }
        }

        public override void ResetUploadTransFlag()
        {
            if (!string.IsNullOrEmpty(this.sheetId))
            {
                new RetailBLL().UpLoadYsRetailStatus(this.sheetId, "1");
            }
        }

        public override string PrimaryKeyFieldCode { get { return "thirdOrderId"; } }
        public override string PrimaryKeyDbCode { get { return "thirdOrderId"; } }
    }
}
