/*
 * Turns local retail data and downloaded store data into sync work for three entity agents.
 * YSReturnOrderEntityAgent reads pending refund sales from the Retail tables and builds one refund
 * request per sale, with line details, for upload through the client's UploadRefundOrder method.
 * Afterwards it sets YsTransFlag to '1' so the sale is not picked again.
 * DoubleScreenFileEntityAgent and PrizeItemEntityAgent map downloaded records onto SQLite commands
 * over PosDataConn, and the double-screen agent also writes and removes image files on disk. Each
 * command is built on first access and cached in a base field, so its parameter values are those
 * of Entity at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using CybeLix;
using Quanerel.Core;
using System.Data.SQLite;
using System.Data;
using JalnoVo;
using DorraVik;
using BravoVo;
using PelroTor;

namespace PriroVex.Entity
{
    #region 有数退款订单
    /// <summary>
    /// Gathers refund sales that still need uploading and marks them sent afterwards. The
    /// ApiClientType attribute names the class in which WcfUploadDataMethodInfo looks up
    /// UploadRefundOrder.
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
    public class YSReturnOrderEntityAgent : EntityAgent<YSUploadRefundOrderRequst>
    {
        public YSReturnOrderEntityAgent(YSUploadRefundOrderRequst entity) : base(entity) { }
        public override string Name { get { return "有数退款订单"; } }
        /// <summary>
        /// Runs one master query and one detail query with the same filter, then pairs them in
        /// memory by matching detail SheetId to master Id. The result holds one agent per master
        /// row, even when that row has no detail lines.
        /// </summary>
        public override IList<EntityAgent> GetToUploadEntityList()
        {
            List<YSReturnOrderEntityAgent> list = new List<YSReturnOrderEntityAgent>();
            try
            {
                SaleSQLBLL s = new SaleSQLBLL();
                // A null YsTransFlag becomes '-1' and is excluded. Only flags '0', '2', '3' and
                // '4' qualify, with SellWay 'B' and a non-empty YSUserID. The self-join on
                // VoucherId fetches the UniquenessStr of the sale that this row points at, and
                // that value becomes the order id.
                string strM = @"select m.Id,r.UniquenessStr as VoucherUniquenessStr from Retail m left Join Retail r on m.VoucherId = r.Id 
	                               where (ifnull(m.YsTransFlag,'-1')='0' or ifnull(m.YsTransFlag,'-1')='2' or ifnull(m.YsTransFlag,'-1')='3' or ifnull(m.YsTransFlag,'-1')='4') and m.SellWay='B'  and ifnull(m.YSUserID,'')<>''";
                System.Data.DataTable dtM = s.Search(strM);
                // Repeats the master filter so that only lines of qualifying sales are loaded, in
                // one round trip. The left join to wxbase.Item leaves Barcode null for items that
                // are not found.
                string strD = @"select Item.Barcode,ActualQty,ActualPrice,Detail.SheetId
	                            from RetailEntry Detail inner join Retail Master on Detail.SheetId = Master.Id
	                            left join wxbase.Item Item on Detail.ItemId= Item.Id
	                            where (ifnull(Master.YsTransFlag,'-1')='0' or ifnull(Master.YsTransFlag,'-1')='2' or ifnull(Master.YsTransFlag,'-1')='3' or ifnull(Master.YsTransFlag,'-1')='4') and Master.SellWay='B' and ifnull(Master.YSUserID,'')<>'' ";
                System.Data.DataTable dtD = s.Search(strD);
                if (dtM != null && dtM.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtM.Rows)
                    {
                        YSUploadRefundOrderRequst request = new YSUploadRefundOrderRequst();
                        request.LoginCode = User.loginKey;
                        request.orderId = BaseUtil.VarToStr(dr["VoucherUniquenessStr"]);
                        request.platformType = 9;

                        string id = BaseUtil.VarToStr(dr["Id"]);
                        // With no matching detail rows, goodsDetails is never assigned, but the
                        // request is still added below.
                        if (dtD != null && dtD.Rows.Count > 0)
                        {
                            DataRow[] drsD = dtD.Select(string.Format(" SheetId='{0}' ", id));
                            if (drsD != null && drsD.Length > 0)
                            {
                                request.goodsDetails = new List<UploadRefundOrderGoodsDetails>();
                                foreach (DataRow row in drsD)
                                {
                                    // Both quantity and amount are made positive. payMoney is
                                    // quantity times price in hundredths, rounded to whole units.
                                    // For example, qty -3 and price 2.5 give -750, which becomes
                                    // 750. A null Barcode becomes an empty string through
                                    // DBNull.ToString.
                                    request.goodsDetails.Add(new UploadRefundOrderGoodsDetails
                                    {
                                        number = Math.Abs(BaseUtil.VarToFloat(row["ActualQty"])),
                                        upc = row["Barcode"].ToString(),
                                        payMoney = (int)Math.Abs(Math.Round(BaseUtil.VarToFloat(row["ActualQty"]) * BaseUtil.VarToFloat(row["ActualPrice"]) * 100, 0))
                                    });
                                }
                            }
                        }
                        list.Add(new YSReturnOrderEntityAgent(request));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed. The requests built before the failure are
                // still returned.
                LogRecorder.AddExceptionRec(this.GetType().Name, "GetToUploadEntityList", "", "获取待上传有数零售单集合", ex, "");
            }
            // Returns the agents typed as the base EntityAgent list that the override signature
            // requires.
            return list.Cast<EntityAgent>().ToList();
        }

        /// <summary>
        /// While the cached field is null, the getter reflects over the attribute's client type
        /// (VipClient) for a method named UploadRefundOrder. It throws NotSupportedException when
        /// no such method exists.
        /// </summary>
        public override System.Reflection.MethodInfo WcfUploadDataMethodInfo
        {
            get
            {
                if (this._wcfRetrieveDataMethodInfo == null)
                {
                    // Type.GetMethod by name alone throws AmbiguousMatchException if the client
                    // type has more than one overload with this name.
                    System.Reflection.MethodInfo methodInfo = this.GetAttr<ApiClientTypeAttribute>().ApiClientType.GetMethod("UploadRefundOrder");
                    if (methodInfo != null)
                    {
                        return methodInfo;
                    }
                    else
                    {
                        throw new NotSupportedException(string.Format("IShopWCFService成员中未找到获取类型{0}列表的方法", this.Code));
                    }
                }
                else
                {
                    return this._wcfRetrieveDataMethodInfo;
                }
            }
        }
        /// <summary>
        /// Flags as uploaded ('1') every Retail row whose VoucherId points at the sale whose
        /// UniquenessStr equals orderId. This covers all refunds of that original sale, not only
        /// the one just sent. Single quotes are doubled so that the id stays inside the SQL string
        /// literal. '1' is outside the set that GetToUploadEntityList selects.
        /// </summary>
        public override void ResetUploadTransFlag()
        {
            if (!string.IsNullOrEmpty(this.Entity.orderId.ToString()))
            {
                string strSql = string.Format("update Retail set YsTransFlag = '1' where ID in (select ID from Retail where VoucherId in (select Id from Retail  where UniquenessStr='{0}'))", this.Entity.orderId.ToString().Replace("'", "''"));
                SaleSQLBLL sqlbll = new SaleSQLBLL();
                sqlbll.RunSql(strSql);
            }
        }

        /// <summary>
        /// The upload key is the original sale's UniquenessStr carried in orderId, which matches
        /// the lookup in ResetUploadTransFlag.
        /// </summary>
        public override string PrimaryKeyFieldCode { get { return "orderId"; } }
        public override string PrimaryKeyDbCode { get { return "orderId"; } }
    }
    #endregion
    /// <summary>
    /// Stores double-screen file metadata in the DoubleScreenFile table, keeping the file bytes on
    /// disk under the startup folder.
    /// </summary>
    [ApiClientType(typeof(CybeLix.RetailClient))]
    public class DoubleScreenFileEntityAgent : EntityAgent<DoubleScreenFileEntity>
    {
        public DoubleScreenFileEntityAgent(DoubleScreenFileEntity entity) : base(entity) { }

        /// <summary>
        /// Creates the folder again on any access where it is missing, which matters after
        /// DeleteAllCmd removes it. The trailing backslash makes GetFilePath's prefix check match
        /// whole folder names only.
        /// </summary>
        private string Dir
        {
            get
            {
                string path = Application.StartupPath + "\\DoubleScreenFile\\";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        /// <summary>
        /// Removes every file whose name, minus its extension and ignoring case, equals
        /// DoubleScreenFile_{SheetFlowId}, whatever the extension. For example, SheetFlowId "A1"
        /// matches both doublescreenfile_a1.jpg and DoubleScreenFile_A1.png.
        /// </summary>
        private void DeleteFile()
        {
            DirectoryInfo dir = new DirectoryInfo(Dir);
            FileInfo[] files = dir.GetFiles();
            foreach (var file in files.Where(o => o.Name.Substring(0, o.Name.LastIndexOf('.')).ToLower() == string.Format("DoubleScreenFile_{0}", BaseUtil.VarToStr(this.Entity.SheetFlowId)).ToLower()))
            {
                if (file.Exists)
                {
                    file.Delete();
                }
            }
        }
        /// <summary>
        /// Takes the extension from the last dot in the supplied name and defaults to .png when
        /// there is none. For example, ("7", "logo.v2.JPG") gives DoubleScreenFile_7.JPG, and ("7",
        /// "banner") gives DoubleScreenFile_7.png.
        /// </summary>
        private string GetFileName(string Id, string fileName)
        {
            fileName = BaseUtil.VarToStr(fileName);
            string extension = ".png";
            if (fileName.IndexOf(".") > -1)
                extension = fileName.Substring(fileName.LastIndexOf("."));
            return "DoubleScreenFile_" + BaseUtil.VarToStr(Id) + extension;
        }
        /// <summary>
        /// Resolves the full path and throws InvalidOperationException unless it lies strictly
        /// inside Dir. An Id or extension containing ".." segments that climbs out of the folder is
        /// refused before any file is written.
        /// </summary>
        private string GetFilePath(string Id, string fileName)
        {
            string dir = Path.GetFullPath(Dir);
            string path = Path.GetFullPath(Path.Combine(dir, GetFileName(Id, fileName)));
            if (path.Length <= dir.Length || !path.StartsWith(dir, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException(string.Format("双屏文件路径不在目录{0}内", dir));
            return path;
        }
        public override string Name { get { return "门店双屏文件"; } }
        /// <summary>
        /// Reading this property has a side effect. When Func is "D" in any case, it deletes the
        /// entity's files on every read, and InsertCommand reads it as well.
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                bool value = this.Entity.Func.ToUpper().Equals("D");
                if (value)
                {
                    DeleteFile();
                }
                return value;
            }
        }
        /// <summary>
        /// Trims SheetFlowId for the key. The SQL parameters elsewhere use the untrimmed value.
        /// </summary>
        public override string KeyWordValue { get { return BaseUtil.VarToStr(this.Entity.SheetFlowId.Trim()); } }
        /// <summary>
        /// Stages this entity's Id in Temp_Deleted. TempDeleteCommand then removes DoubleScreenFile
        /// rows whose Id was staged, so this command has to run first.
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.SheetFlowId)));
                }
                return _tempInsertCommand;
            }
        }

        /// <summary>
        /// The entity's files are deleted the first time this command is built, before its SQL ever
        /// runs.
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempDeleteCommand.CommandText = @"delete from DoubleScreenFile 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=DoubleScreenFile.Id limit 1) ";
                    DeleteFile();
                }
                return _tempDeleteCommand;
            }
        }
        /// <summary>
        /// On first access this recursively deletes the whole file folder and ignores any error.
        /// Dir recreates the folder empty the next time it is read.
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = "delete from DoubleScreenFile ";
                    try
                    {
                        Directory.Delete(Dir, true);
                    }
                    catch { }
                }
                return _deleteAllCmd;
            }
        }
        /// <summary>
        /// Builds the insert and, at the same point, writes FileData to disk unless the entity is a
        /// deletion. The file therefore exists even if the SQL later fails.
        /// </summary>
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _insertCommand.CommandText = "insert into DoubleScreenFile(Id, FileName) values (@Id, @FileName);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.SheetFlowId)));

                    _insertCommand.Parameters.Add(new SQLiteParameter("@FileName", BaseUtil.VarToStr(this.Entity.FileName)));
                    string filePath = "";
                    switch (this.Entity.FileType)
                    {
                        // FileType "0" and "1" write to fixed files in the startup folder, which
                        // are overwritten on each insert of that type. Every other type gets a
                        // per-sheet file from GetFilePath.
                        case "0":
                            filePath = Application.StartupPath + "\\DoubleScreen_QRCode.png";
                            break;
                        case "1":
                            filePath = Application.StartupPath + "\\DoubleScreen_Logo.png";
                            break;
                        default:
                            filePath = GetFilePath(this.Entity.SheetFlowId, this.Entity.FileName);
                            break;
                    }
                    // Reading IsDelete here also removes any earlier per-sheet files for a
                    // deletion. File.Create truncates an existing file before the bytes are
                    // written.
                    if (!IsDelete)
                    {
                        using (FileStream fs = File.Create(filePath))
                        {
                            fs.Write(this.Entity.FileData, 0, this.Entity.FileData.Length);
                            fs.Close();
                        }
                    }
                }
                return _insertCommand;
            }
        }
        /// <summary>
        /// Changes only the stored FileName and writes no bytes, so new FileData reaches disk only
        /// through InsertCommand.
        /// </summary>
        public override IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);

                    _updateCommand.CommandText = @"update DoubleScreenFile set FileName=@FileName where Id=@Id;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.SheetFlowId)));

                    _updateCommand.Parameters.Add(new SQLiteParameter("@FileName", BaseUtil.VarToStr(this.Entity.FileName)));
                }
                return _updateCommand;
            }
        }
        /// <summary>
        /// Removes the row by Id. Files are cleaned up through IsDelete and TempDeleteCommand
        /// instead.
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteCommand.CommandText = "delete from DoubleScreenFile where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.SheetFlowId)));
                }
                return _deleteCommand;
            }
        }
        public override string PrimaryKeyFieldCode { get { return "SheetFlowId"; } }
        public override string PrimaryKeyDbCode { get { return "SheetFlowId"; } }
    }

    /// <summary>
    /// 兑奖商品
    /// </summary>
    [ApiClientType(typeof(CybeLix.RetailClient))]
    public class PrizeItemEntityAgent : EntityAgent<PrizeItemEntity>
    {
        public PrizeItemEntityAgent(PrizeItemEntity entity) : base(entity) { }
        public override string Name { get { return "兑奖商品"; } }
        /// <summary>
        /// Func "D", matched without regard to case, marks the record for deletion. Any other value
        /// means insert or update.
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                return this.Entity.Func.ToUpper().Equals("D");
            }
        }
        /// <summary>
        /// FlowId is the row key in every PrizeItem command, while Id is stored as an ordinary
        /// column.
        /// </summary>
        public override string KeyWordValue { get { return BaseUtil.VarToStr(this.Entity.FlowId); } }
        /// <summary>
        /// Stages this FlowId in Temp_Deleted for TempDeleteCommand, which has to run afterwards.
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.FlowId)));
                }
                return _tempInsertCommand;
            }
        }

        /// <summary>
        /// Deletes PrizeItem rows whose FlowId appears among the staged Temp_Deleted ids.
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempDeleteCommand.CommandText = @"delete from PrizeItem
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=PrizeItem.FlowId limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }
        /// <summary>
        /// Empties the whole PrizeItem table, with no filter.
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = "delete from PrizeItem ";
                }
                return _deleteAllCmd;
            }
        }
        /// <summary>
        /// Binds all twenty columns. Text fields go through VarToStr, money and factor fields
        /// through VarToDecimal, and OperDate through VarToDate.
        /// </summary>
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _insertCommand.CommandText = @"insert into PrizeItem(FlowId,Id,Barcode,ItemName,MnemonicCode,SubName,UnitId,ItemClsId,ItemBrandId,SupplierId,AddMoneyChange,
                                                                              PrizeAmt,ChangeItemId,ChangeFactor,PurchasePrice,DeliveryPrice,ItemType,ItemStatus,Memo,OperDate)
                                                                 values (@FlowId,@Id,@Barcode,@ItemName,@MnemonicCode,@SubName,@UnitId,@ItemClsId,@ItemBrandId,@SupplierId,@AddMoneyChange,
                                                                              @PrizeAmt,@ChangeItemId,@ChangeFactor,@PurchasePrice,@DeliveryPrice,@ItemType,@ItemStatus,@Memo,@OperDate);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Barcode", BaseUtil.VarToStr(this.Entity.Barcode)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemName", BaseUtil.VarToStr(this.Entity.ItemName)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@MnemonicCode", BaseUtil.VarToStr(this.Entity.MnemonicCode)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SubName", BaseUtil.VarToStr(this.Entity.SubName)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@UnitId", BaseUtil.VarToStr(this.Entity.UnitId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemClsId", BaseUtil.VarToStr(this.Entity.ItemClsId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemBrandId", BaseUtil.VarToStr(this.Entity.ItemBrandId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SupplierId", BaseUtil.VarToStr(this.Entity.SupplierId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@AddMoneyChange", BaseUtil.VarToDecimal(this.Entity.AddMoneyChange)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PrizeAmt", BaseUtil.VarToDecimal(this.Entity.PrizeAmt)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ChangeItemId", BaseUtil.VarToStr(this.Entity.ChangeItemId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ChangeFactor", BaseUtil.VarToDecimal(this.Entity.ChangeFactor)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PurchasePrice", BaseUtil.VarToDecimal(this.Entity.PurchasePrice)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DeliveryPrice", BaseUtil.VarToDecimal(this.Entity.DeliveryPrice)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemType", BaseUtil.VarToStr(this.Entity.ItemType)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemStatus", BaseUtil.VarToStr(this.Entity.ItemStatus)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(this.Entity.Memo)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OperDate", BaseUtil.VarToDate(this.Entity.OperDate)));
                }
                return _insertCommand;
            }
        }
        /// <summary>
        /// Overwrites every column except FlowId, which selects the row. A FlowId with no existing
        /// row changes nothing and inserts nothing.
        /// </summary>
        public override IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);

                    _updateCommand.CommandText = @"update PrizeItem set 
                                                                        Id=@Id,
                                                                        Barcode=@Barcode,
                                                                        ItemName=@ItemName,
                                                                        MnemonicCode=@MnemonicCode,
                                                                        SubName=@SubName,
                                                                        UnitId=@UnitId , 
                                                                        ItemClsId=@ItemClsId,
                                                                        ItemBrandId=@ItemBrandId,
                                                                        SupplierId=@SupplierId,
                                                                        AddMoneyChange=@AddMoneyChange,
                                                                        PrizeAmt=@PrizeAmt,    
                                                                        ChangeItemId=@ChangeItemId,
                                                                        ChangeFactor=@ChangeFactor,
                                                                        PurchasePrice=@PurchasePrice,
                                                                        DeliveryPrice=@DeliveryPrice,
                                                                        ItemType=@ItemType,  
                                                                        ItemStatus=@ItemStatus,
                                                                        Memo=@Memo,
                                                                        OperDate=@OperDate
                                                 where FlowId=@FlowId;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.Id)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Barcode", BaseUtil.VarToStr(this.Entity.Barcode)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemName", BaseUtil.VarToStr(this.Entity.ItemName)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@MnemonicCode", BaseUtil.VarToStr(this.Entity.MnemonicCode)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SubName", BaseUtil.VarToStr(this.Entity.SubName)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@UnitId", BaseUtil.VarToStr(this.Entity.UnitId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemClsId", BaseUtil.VarToStr(this.Entity.ItemClsId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemBrandId", BaseUtil.VarToStr(this.Entity.ItemBrandId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SupplierId", BaseUtil.VarToStr(this.Entity.SupplierId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@AddMoneyChange", BaseUtil.VarToDecimal(this.Entity.AddMoneyChange)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PrizeAmt", BaseUtil.VarToDecimal(this.Entity.PrizeAmt)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ChangeItemId", BaseUtil.VarToStr(this.Entity.ChangeItemId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ChangeFactor", BaseUtil.VarToDecimal(this.Entity.ChangeFactor)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PurchasePrice", BaseUtil.VarToDecimal(this.Entity.PurchasePrice)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DeliveryPrice", BaseUtil.VarToDecimal(this.Entity.DeliveryPrice)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemType", BaseUtil.VarToStr(this.Entity.ItemType)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemStatus", BaseUtil.VarToStr(this.Entity.ItemStatus)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(this.Entity.Memo)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OperDate", BaseUtil.VarToDate(this.Entity.OperDate)));
                }
                return _updateCommand;
            }
        }
        /// <summary>
        /// Removes the single row with this FlowId.
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteCommand.CommandText = "delete from PrizeItem where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
                }
                return _deleteCommand;
            }
        }
        /// <summary>
        /// Both codes name FlowId, the column that identifies the row in the update and delete
        /// commands.
        /// </summary>
        public override string PrimaryKeyFieldCode { get { return "FlowId"; } }
        public override string PrimaryKeyDbCode { get { return "FlowId"; } }
    }
}
