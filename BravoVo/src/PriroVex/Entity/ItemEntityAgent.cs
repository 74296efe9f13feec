/*
 * Keeps a local SQLite Item table in step with the server's item catalogue for the branch named by
 * a system setting, and also supplies the per-item SQL commands the EntityAgent base works with.
 * Xmlentity picks the path from StartRow: a paged full download ordered by Id, or an incremental
 * download of tracing entries newer than a given FlowId. Both paths send an encrypted T-SQL query
 * through ItemClient and deserialize the JSON rows into ItemEntity objects. For each row they
 * build a fresh agent and run its delete and insert commands in one transaction, together with an
 * update of the ts_t_transtype_info progress row, then recurse for the next page. MaxCount is
 * passed by reference through every page and ends as the FlowId reported by the last non-empty
 * page. Each agent's commands are built lazily from its own entity and cached, so one agent stands
 * for exactly one item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quanerel.Core;
using BravoVo;
using System.Data;
using System.Data.SQLite;
using MiraRen;
using CybeLix;
using System.Diagnostics;
using Newtonsoft.Json;
using PelroTor;

namespace PriroVex.Entity
{
    /// <summary>
    /// Wraps exactly one ItemEntity. Each command property takes its parameter values from that
    /// entity the first time it is read, and both download methods create a new instance of this
    /// class for every row they apply.
    /// </summary>
    [ApiClientType(typeof(ItemClient))]
    public class ItemEntityAgent : EntityAgent<ItemEntity>
    {
        /// <summary>
        /// 查询出来的结果集
        /// </summary>
        public List<ItemEntity> result = new List<ItemEntity>();
        /// <summary>
        /// Lazy cache behind PosBranchId; it stays null until the property is first read.
        /// </summary>
        private string _posBranchId;

        /// <summary>
        /// Only passes the entity to the base class. Both download loops call this constructor
        /// through reflection with a deserialized ItemEntity, so its single parameter type must
        /// stay as it is.
        /// </summary>
        public ItemEntityAgent(ItemEntity entity) : base(entity)
        { 
        
        }


        /// <summary>
        /// 门店供应商管库标识的机构（配送中心）
        /// </summary>
        private string PosBranchId
        {
            // Reads the Retail_POSBanchId system setting on first use and keeps it in
            // _posBranchId. While the cached value is null or empty, every access reads the
            // setting again, so an empty setting means a lookup on each read. Both download
            // queries use the value as the BranchId filter on ItemBranchSupplierPrice.
            get
            {
                if (string.IsNullOrEmpty(_posBranchId))
                {
                    _posBranchId = BravoVo.App_Code.BufferList.GetSysSettingById("Retail_POSBanchId").Value;
                        
                }
                return _posBranchId;
            }
        }
        /// <summary>
        /// Besides naming the data, this text is the key passed to TransTypeCache.GetTransTypeInfo
        /// during sync. Changing it changes which ts_t_transtype_info row receives the progress
        /// update, or whether any row is found at all.
        /// </summary>
        public override string Name
        {
            get
            {
                return "商品信息";
            }
        }

        /// <summary>
        /// True when Func is D in either case, because the value is upper-cased before the compare;
        /// Func must not be null. The full download always sends Func 'A', while the incremental
        /// download takes Func from the tracing row, so only the incremental path produces
        /// deletions.
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                return Entity.Func.ToUpper().Equals("D");
            }
        }

        public override string KeyWordValue
        {
            get 
            {
                return BaseUtil.VarToStr(Entity.ItemId);
            }
        }

        private IDbCommand _tempInsertCommand;
        public override IDbCommand TempInsertCommand
        {
            get 
            {
                if (_tempInsertCommand == null)
                {
                    // PosDataConn is converted with as, so a connection that is not a
                    // SQLiteConnection leaves the command without a connection. The same pattern
                    // repeats in every command property below.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Records this item's Id in Temp_Deleted. TempDeleteCommand later removes
                    // every recorded Id from Item in a single statement.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.ItemId)));
                }
                // The same command object is returned on each read, with its @Id value unchanged.
                return _tempInsertCommand;
            }
        }

        private IDbCommand _tempDeleteCommand;
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    // Not tied to this agent's item: the statement has no parameters, so the
                    // instance from any agent runs the same bulk delete.
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // The left join keeps every Temp_Deleted row, so the subquery yields all
                    // recorded Ids. The OR branch also removes any Item row whose
                    // DisplayObsoleteFlag is '1', whether or not its Id was recorded; ifnull turns
                    // a NULL flag into '' so such rows are kept.
                    _tempDeleteCommand.CommandText = @"delete from item where Id in (
                                                                    select Temp_Deleted.Id from Temp_Deleted 
                                                                            left join Item on Temp_Deleted.Id = Item.Id        
                                                                    ) or  ifnull(item.DisplayObsoleteFlag,'')= '1'";//增加同步后是否弃用的判断
                                                                    
                }
                return _tempDeleteCommand;
            }
        }
        private IDbCommand _deleteAllCmd;
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    // Removes every row of the local Item table, with no filter and no parameters.
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    _deleteAllCmd.CommandText = @"delete from Item ";
                }
                return _deleteAllCmd;
            }
        }
        private IDbCommand _insertCommand;
        public override IDbCommand InsertCommand
        {
            get
            {
                // The condition is checked on every read. For an item whose DisplayObsoleteFlag is
                // '1', nothing is cached and null is returned each time; the sync loops treat null
                // as "no insert", so DeleteCommand removes such an item and it is not added back.
                // Example: flag '0' or empty builds the command once and returns it from then on,
                // while flag '1' returns null.
                if (_insertCommand == null && BaseUtil.VarToStr(Entity.DisplayObsoleteFlag) != "1") //增加是否弃用字段判断 若该品弃用则不插入信息
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Columns and @names pair by name, so the order of the Parameters.Add calls
                    // below need not follow the column list. The trailing semicolon lets the
                    // EvtatixItem statement be appended after it.
                    _insertCommand.CommandText = @"insert into Item(  Id
                                                    ,Barcode
                                                    ,Name
                                                    ,ProductPlace
                                                    ,MnemonicCode
                                                    ,SubName
                                                    ,StockFlag
                                                    ,ItemStatus
                                                    ,RetailPrice
                                                    ,MinRetailPrice
                                                    ,VipPrice
                                                    ,VipPrice2
                                                    ,VipPrice3
                                                    ,VipPrice4
                                                    ,VipPrice5
                                                    ,POSDiscountFlag
                                                    ,POSVipDiscountFlag
                                                    ,POSBargainingFlag
                                                    ,POSPresentFlag
                                                    ,POSSwapFlag
                                                    ,POSAdjustPriceFlag
                                                    ,ItemClsId
                                                    ,ItemBrandId
                                                    ,ItemSupId
                                                    ,Size
                                                    ,UnitId
                                                    ,DeliveryUnitFactor
                                                    ,ValuationFlag
                                                    ,GradeItemFlag
                                                    ,ParentId
                                                    ,PickUpType
                                                    ,ShelfLife
                                                    ,RetailSetPriceFlag
                                                    ,ServesItemFlag
                                                    ,IntegralFlag
                                                    ,IntegralScore
                                                    ,IsNewItem
                                                    ,PosPrintFlag
                                                    ,SerialNumberFlag
                                                    ,PurchasePrice
                                                    ,POSSalesFlag
					                                ,BulkItemFlag
                                                    ,BatchMGTFlag
					                                ,DayClearFlag
                                                    ,DisplayObsoleteFlag
                                                    ,DeliveryFactor
                                                    ,FreshFlag
                                                    ,EnName
                                                    ,SalesTaxRate,OpenBoxState
                                                    ,Memo)
                                                 values (@Id
                                                    ,@Barcode
                                                    ,@Name
                                                    ,@ProductPlace
                                                    ,@MnemonicCode
                                                    ,@SubName
                                                    ,@StockFlag
                                                    ,@ItemStatus
                                                    ,@RetailPrice
                                                    ,@MinRetailPrice
                                                    ,@VipPrice
                                                    ,@VipPrice2
                                                    ,@VipPrice3
                                                    ,@VipPrice4
                                                    ,@VipPrice5
                                                    ,@POSDiscountFlag
                                                    ,@POSVipDiscountFlag
                                                    ,@POSBargainingFlag
                                                    ,@POSPresentFlag
                                                    ,@POSSwapFlag
                                                    ,@POSAdjustPriceFlag
                                                    ,@ItemClsId
                                                    ,@ItemBrandId
                                                    ,@ItemSupId
                                                    ,@Size
                                                    ,@UnitId
                                                    ,@DeliveryUnitFactor
                                                    ,@ValuationFlag 
                                                    ,@GradeItemFlag
                                                    ,@ParentId
                                                    ,@PickUpType
                                                    ,@ShelfLife
                                                    ,@RetailSetPriceFlag
                                                    ,@ServesItemFlag
                                                    ,@IntegralFlag
                                                    ,@IntegralScore
                                                    ,@IsNewItem
                                                    ,@PosPrintFlag
                                                    ,@SerialNumberFlag
                                                    ,@PurchasePrice
                                                    ,@POSSalesFlag
					                                ,@BulkItemFlag
                                                    ,@BatchMGTFlag
					                                ,@DayClearFlag
                                                    ,@DisplayObsoleteFlag
                                                    ,@DeliveryFactor
                                                    ,@FreshFlag
                                                    ,@EnName
                                                    ,@SalesTaxRate,@OpenBoxState
                                                    ,@Memo);";
                    // Values are read from Entity while the command is built. The cached command
                    // therefore reflects the entity as it was at first access.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.ItemId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ProductPlace", BaseUtil.VarToStr(Entity.ProductPlace)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@MnemonicCode", BaseUtil.VarToStr(Entity.MnemonicCode)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SubName", BaseUtil.VarToStr(Entity.SubName)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Barcode", BaseUtil.VarToStr(Entity.Barcode)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@StockFlag", BaseUtil.VarToStr(Entity.StockFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemStatus", BaseUtil.VarToStr(Entity.ItemStatus)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RetailPrice", BaseUtil.VarToStr(Entity.RetailPrice)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@MinRetailPrice", BaseUtil.VarToStr(Entity.MinRetailPrice)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice", BaseUtil.VarToStr(Entity.VipPrice)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice2", BaseUtil.VarToStr(Entity.VipPrice2)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice3", BaseUtil.VarToStr(Entity.VipPrice3)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice4", BaseUtil.VarToStr(Entity.VipPrice4)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipPrice5", BaseUtil.VarToStr(Entity.VipPrice5)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@POSDiscountFlag", BaseUtil.VarToStr(Entity.POSDiscountFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@POSVipDiscountFlag", BaseUtil.VarToStr(Entity.POSVipDiscountFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@POSBargainingFlag", BaseUtil.VarToStr(Entity.POSBargainingFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@POSPresentFlag", BaseUtil.VarToStr(Entity.POSPresentFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@POSSwapFlag", BaseUtil.VarToStr(Entity.POSSwapFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@POSAdjustPriceFlag", BaseUtil.VarToStr(Entity.POSAdjustPriceFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemClsId", BaseUtil.VarToStr(Entity.ItemClsId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemBrandId", BaseUtil.VarToStr(Entity.ItemBrandId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemSupId", BaseUtil.VarToStr(Entity.ItemSupId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Size", BaseUtil.VarToStr(Entity.Size)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@UnitId", BaseUtil.VarToStr(Entity.UnitId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DeliveryUnitFactor", BaseUtil.VarToStr(Entity.DeliveryUnitFactor)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ValuationFlag", BaseUtil.VarToStr(Entity.ValuationFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@GradeItemFlag", BaseUtil.VarToStr(Entity.GradeItemFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ParentId", BaseUtil.VarToStr(Entity.ParentId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PickUpType", BaseUtil.VarToStr(Entity.PickUpType)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ShelfLife", BaseUtil.VarToStr(Entity.ShelfLife)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RetailSetPriceFlag", BaseUtil.VarToStr(Entity.RetailSetPriceFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ServesItemFlag", BaseUtil.VarToStr(Entity.ServesItemFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IntegralFlag", BaseUtil.VarToStr(Entity.IntegralFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IntegralScore", BaseUtil.VarToStr(Entity.IntegralScore)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IsNewItem", BaseUtil.VarToStr(Entity.IsNewItem)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PosPrintFlag", BaseUtil.VarToStr(Entity.PosPrintFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SerialNumberFlag", BaseUtil.VarToStr(Entity.SerialNumberFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PurchasePrice", BaseUtil.VarToStr(Entity.PurchasePrice)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@POSSalesFlag", BaseUtil.VarToStr(Entity.POSSalesFlag)));
					_insertCommand.Parameters.Add(new SQLiteParameter("@BulkItemFlag", BaseUtil.VarToStr(Entity.BulkItemFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BatchMGTFlag", BaseUtil.VarToStr(Entity.BatchMGTFlag)));
					_insertCommand.Parameters.Add(new SQLiteParameter("@DayClearFlag", BaseUtil.VarToStr(Entity.DayClearFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DisplayObsoleteFlag", BaseUtil.VarToStr(Entity.DisplayObsoleteFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DeliveryFactor", BaseUtil.VarToStr(Entity.DeliveryFactor)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FreshFlag", BaseUtil.VarToStr(Entity.FreshFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@EnName", BaseUtil.VarToStr(Entity.EnName)));
                    // SalesTaxRate is the only value converted with VarToDecimal and bound as a
                    // number; every other parameter is bound as VarToStr text.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SalesTaxRate", BaseUtil.VarToDecimal(Entity.SalesTaxRate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OpenBoxState", BaseUtil.VarToStr(Entity.OpenBoxState)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));

                    //添加同步Id     
                    if (BaseUtil.VarToStr(Entity.EVTATIXFlag) == "1")
                    {
                        // When EVTATIXFlag is '1', a second statement is appended that reuses @Id
                        // and writes Func 'A' to EvtatixItem. One execution then both stores the
                        // item and records its Id there.
                        _insertCommand.CommandText += "insert into EvtatixItem(Id,Func) values (@Id,'A'); ";
                    }
                }
                // Null for an obsolete item, so callers must check the result before using it.
                return _insertCommand;
            }
        }
        private IDbCommand _deleteCommand;
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as System.Data.SQLite.SQLiteConnection);
                    // Removes any existing row for this Id. The sync loops run it before
                    // InsertCommand, so a delete followed by an insert replaces the row; for a
                    // deletion or an obsolete item, only this delete runs.
                    _deleteCommand.CommandText = @"delete from Item where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.ItemId)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// Entity property that holds the key. PrimaryKeyDbCode gives the matching Item column, so
        /// ItemId on the entity maps to Id in the table.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "ItemId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }

        /// <summary>
        /// No work is done here when a sync of items finishes.
        /// </summary>
        public override void OnCompleteSync(OperFinishType finishType)
        {
        }
        /// <summary>
        /// json方式请求数据
        /// </summary>
        /// <param name="MaxCount">返回最大flowId</param>
        /// <param name="StartRow">开始行数</param>
        /// <param name="RowCount">分页数</param>
        /// <returns></returns>
        public List<ItemEntity> Xmlentity(ref int MaxCount, int StartRow, int RowCount)
        {
            List<ItemEntity> result = new List<ItemEntity>();
            // Reading PosBranchId here loads the branch setting before either query string is
            // built.
            Share.Log("获取门店供应商管库标识的机构: "+PosBranchId, true);
            // A StartRow at or below zero selects a full download restarting from the first row,
            // and a positive StartRow is read as the last FlowId already applied. Example: 0 or -1
            // runs JsonFirstDownLoad from row 0, while 1500 runs JsonIncrementDownLaod for tracing
            // entries with FlowId above 1500.
            if (StartRow <= 0)
            {
                Share.Log("-----全量同步" + StartRow.ToString(), true);
                StartRow = 0;
                result = JsonFirstDownLoad(ref MaxCount, StartRow, RowCount);
            }
            else
            {
                Share.Log("-----增量同步" + StartRow.ToString(), true);
                //增量请求记录数
                result = JsonIncrementDownLaod(ref MaxCount, StartRow, RowCount);

            }
            // Both download methods write rows to the local database themselves and return an
            // empty list on every path, so this list is empty. MaxCount carries the useful result
            // back to the caller.
            return result;
        }

        /// <summary>
        /// 全量数据下载
        /// </summary>
        /// <param name="MaxCount">最大FlowId</param>
        /// <param name="StartRow">分页开始记录数</param>
        /// <param name="RowCount">分页记录数</param>
        public List<ItemEntity> JsonFirstDownLoad(ref int MaxCount, int StartRow, int RowCount)
        {
            // Start time of this page, used to compute the elapsed milliseconds stored in
            // lasttime.
            DateTime nowTime = DateTime.Now;
            // Offset for the next page. With StartRow 0 and RowCount 500, the recursive call
            // starts at 500.
            int NextStartRow = StartRow + RowCount;
            Stopwatch sw = new Stopwatch();
            sw.Start();
            Share.Log("开始获取数据", true);
            // Server-side T-SQL paging: Id not in (top StartRow …) skips the first StartRow items
            // by Id, and top RowCount takes the next block. So StartRow 500 with RowCount 500
            // returns items 501 to 1000 in Id order. Supplier, stock flag and status come from the
            // branch's master, non-big-package ItemBranchSupplierPrice row, keyed by the parent
            // item when ParentId is set and otherwise by the item itself, falling back to Item's
            // own columns. Slots: {0} StartRow, {1} RowCount, {2} branch Id with single quotes
            // doubled.
            string sql = string.Format(@"
		                                         select top {1} row_number() over (order by Id ) as RowId,
				                                        LTRIM(RTRIM(REPLACE(REPLACE(Item.Id,CHAR(10),''),CHAR(13),''))) ItemId,
				                                        Cast((select MAX(flowid) from ItemTracing) AS int) as  FlowId,
				                                        isnull(Item.Name,'') as Name,
				                                        isnull(Item.Barcode,'') as Barcode,
				                                        isnull(MnemonicCode,'') as MnemonicCode,
				                                        isnull(SubName,'') as SubName,
				                                        isnull(ItemClsId,'') as ItemClsId,
				                                        isnull(ItemBrandId,'') as ItemBrandId,
                                                        isnull(ibsp.SupplierId,isnull(Item.SupplierId,'')) as ItemSupId,
				                                        isnull(ibsp.StockFlag,isnull(Item.StockFlag,'')) as StockFlag,
				                                        isnull(ibsp.ItemStatus,Item.ItemStatus) as ItemStatus,
				                                        isnull(Item.RetailPrice,0) as RetailPrice,
				                                        ISNULL(MinRetailPrice,0) as MinRetailPrice,
				                                        isnull(Item.VipPrice,0) as VipPrice,
				                                        isnull(Item.VipPrice2,0) as VipPrice2,
				                                        isnull(Item.VipPrice3,0) as VipPrice3,
				                                        isnull(Item.VipPrice4,0) as VipPrice4,
				                                        isnull(Item.VipPrice5,0) as VipPrice5,
				                                        isnull(POSDiscountFlag,'') as POSDiscountFlag,
				                                        isnull(POSVipDiscountFlag,'') as POSVipDiscountFlag,
				                                        isnull(POSBargainingFlag,'') as POSBargainingFlag,
				                                        isnull(POSPresentFlag,'') as POSPresentFlag,
				                                        isnull(POSSwapFlag,'') as POSSwapFlag,
                                                        isnull(POSAdjustPriceFlag,'') as POSAdjustPriceFlag,
				                                        isnull(Item.Size,'') as Size,
				                                        isnull(Item.UnitId,'') as UnitId,
				                                        isnull(Item.DeliveryUnitFactor,0) as DeliveryUnitFactor,
				                                        isnull(Item.ValuationFlag,'') as ValuationFlag,
				                                        isnull(Item.GradeItemFlag,'') as GradeItemFlag,
				                                        isnull(Item.ParentId,'') as ParentId,
				                                        isnull(Item.PickUpType,'') as PickUpType,
				                                        isnull(Item.ShelfLife,0) as ShelfLife,
				                                        isnull(Item.RetailSetPriceFlag,'') as RetailSetPriceFlag,
				                                        isnull(Item.ServesItemFlag,'') as ServesItemFlag,
				                                        isnull(Item.IntegralFlag,'') as IntegralFlag,
				                                        isnull(Item.IntegralScore,0) as IntegralScore,
				                                        ISNULL(Item.IsNewItem,0) as IsNewItem,
				                                        isnull(Item.PosPrintFlag,'') as PosPrintFlag,
                                                        isnull(Item.SerialNumberFlag,'') as SerialNumberFlag,
                                                        isnull(Item.PurchasePrice,0) as PurchasePrice,
                                                        isnull(Item.EVTATIXFlag,'') as EVTATIXFlag,
                                                        isnull(Item.POSSalesFlag,'') as POSSalesFlag,
					                                    isnull(Item.BulkItemFlag,'') as BulkItemFlag,
					                                    isnull(Item.BatchMGTFlag,'') as BatchMGTFlag,
                                                        isnull(Item.ProductPlace,'') as ProductPlace,
				                                        isnull(Item.DayClearFlag,'') as DayClearFlag,
                                                        isnull(Item.DisplayObsoleteFlag,'') as DisplayObsoleteFlag,
				                                        isnull(Item.DeliveryFactor,1) as DeliveryFactor,
				                                        isnull(Item.FreshFlag,0) as FreshFlag,
                                                        isnull(Item.EnName,'') as EnName,
				                                        isnull(Item.SalesTaxRate,0) as SalesTaxRate,
                                                        isnull(Item.Memo,'') as Memo,
                                                        Cast(Item.OpenBoxState as int) as OpenBoxState,
				                                        'A' Func from Item 
                                        left join ItemBranchSupplierPrice ibsp on ibsp.ItemId=(case when isnull(item.ParentId,'')='' then item.Id else item.ParentId end) and ibsp.BranchId='{2}' and ibsp.MasterFlag='1' and ibsp.IsBigPackage=0
                                        where Id not in (select top {0} Id from item order by Id)                                      
                                        order by Id;", StartRow, RowCount, (PosBranchId ?? "").Replace("'", "''"));
            Share.Log("-----S请求服务器" + StartRow.ToString() + "===" + NextStartRow.ToString(), true);
            ItemClient iface = new ItemClient();
            //字符串加密
            sql = BravoVo.StreamUtil.Encrypt(sql, "YOUR_KEY");
            string json = iface.GetFirstTranToJson(new GetFirstTranToJsonRequest { Sql = sql });
            sw.Stop();
            Share.Log(string.Format("结束获取数据时间：{0}",sw.Elapsed), true);
            Share.Log(string.Format("开始解压" ), true);
            sw.Restart();

            Share.Log("-----E请求服务器", true);
            Share.Log("-----S转化字符串", true);
            // An empty or whitespace reply ends the download: no transaction is opened, MaxCount
            // is left as it was, and the recursion stops here.
            if (string.IsNullOrWhiteSpace(json))
            {
                return new List<ItemEntity>();
            }
            sw.Stop();
            Share.Log(string.Format("结束解密数据时间：{0}", sw.Elapsed), true);
            Share.Log(string.Format("开始反序列化"), true);
            sw.Restart();
            // Each JSON element becomes an ItemEntity. The query has already turned most NULL
            // columns into '' or 0, stripped line feeds and carriage returns from ItemId and
            // trimmed it, and set Func to 'A'.
            List<ItemEntity> result = JsonConvert.DeserializeObject<List<ItemEntity>>(json);
            sw.Stop();
            Share.Log(string.Format("结束反序列化数据时间：{0}", sw.Elapsed), true);
            sw.Restart();
            //循环插入
            Share.Log(string.Format("开始插入数据" ), true);
            // A null or empty list also ends the recursion, leaving MaxCount as the previous page
            // set it.
            if (result != null && result.Count > 0)
            {
                // Every row of a full download carries the same FlowId, the current MAX(flowid) of
                // ItemTracing. MaxCount therefore becomes the tracing high-water mark at query
                // time, and a later incremental run starts after it.
                MaxCount = result.Max(a => a.FlowId);
                //查询类型
                TransTypeInfo transType = TransTypeCache.GetTransTypeInfo(Name);
                //ts_t_transtype_info中对应表中的idflow类型
                double transFlowType = -1;
                // When no transtype entry exists for Name, transFlowType stays -1 and the progress
                // update below is skipped.
                if (transType != null)
                {
                    transFlowType = transType.Id;
                }
                //开始事务

                SQLiteTransaction tran = SQLiteHelper.GetTransaction_Base();
                // Counts only the inserts actually run. Obsolete items, which are only deleted,
                // are not included.
                int row = 0;
                foreach (var data in result)
                {
                    // A fresh agent per row is needed because every agent caches commands bound to
                    // its own entity. The constructor is looked up on this.GetType() with the
                    // row's runtime type, so the concrete agent class must have a public
                    // constructor taking exactly that type. Otherwise GetConstructor returns null
                    // and the Invoke call throws.
                    EntityAgent transInfo = this.GetType().GetConstructor(new Type[] { data.GetType() }).Invoke(new Object[] { data }) as EntityAgent;
                    //执行删除语句
                    if (transInfo.DeleteCommand != null)
                    {
                        // Delete first, then insert, inside the same transaction. An existing row
                        // for the Id is replaced, and an obsolete item, whose InsertCommand is
                        // null, is only removed.
                        SQLiteHelper.ExecuteNonQuery_Base(transInfo.DeleteCommand.CommandText, tran, transInfo.DeleteCommand.Parameters.Cast<SQLiteParameter>().ToArray());
                    }
                    //执行插入语句
                    if (transInfo.InsertCommand != null)
                    {
                        // IsDelete is not consulted on this path, because every full-download row
                        // has Func 'A'.
                        SQLiteHelper.ExecuteNonQuery_Base(transInfo.InsertCommand.CommandText, tran, transInfo.InsertCommand.Parameters.Cast<SQLiteParameter>().ToArray());
                        row++;
                    }
                    transInfo = null;
                }
                
                // The progress row is written inside the same transaction, so it commits together
                // with the items. @count is the number of rows received, which exceeds row when
                // obsolete items were skipped, and @time is milliseconds since this page began.
                if (transFlowType > 0)
                {
                    DateTime now = DateTime.Now;
                    string sql2 = "update ts_t_transtype_info set lastdate=@end_date,lastcount=@count,lasttime=@time,maxFlowId=@maxFlowId where flow_id=@type ";
                    IDbCommand cmd2 = new SQLiteCommand();
                    cmd2.CommandText = sql2;
                    cmd2.Parameters.Add(new SQLiteParameter("@type", transFlowType));
                    cmd2.Parameters.Add(new SQLiteParameter("@count", result.Count));
                    cmd2.Parameters.Add(new SQLiteParameter("@end_date", now.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                    cmd2.Parameters.Add(new SQLiteParameter("@time", (now - nowTime).TotalMilliseconds));
                    cmd2.Parameters.Add(new SQLiteParameter("@maxFlowId", MaxCount));
                    SQLiteHelper.ExecuteNonQuery_Base(cmd2.CommandText, tran, cmd2.Parameters.Cast<SQLiteParameter>().ToArray());
                }

                sw.Stop();
                Share.Log("插入数据行数:" + row.ToString(), true);
                Share.Log(string.Format("结束插入数据11111时间：{0}", sw.Elapsed), true);
                sw.Restart();
                
                // Commits this page's deletes, inserts and progress update. Each page is its own
                // transaction, so pages committed earlier stay applied whatever happens on later
                // pages.
                SQLiteHelper.CommitTransaction_Base();
                List<ItemEntity> datalist = result;
                // Gives the item cache a projection of this page (Id, Func, ItemStatus,
                // DisplayObsoleteFlag) along with the user's branch Id and the configured item
                // ordering.
                CacheInfo.RefreshItemList(dd(datalist),User.posBranchId,BravoVo.App_Code._SysSetting.RetailStyle.ItemsOrder);
                // Drops the page's list and JSON and forces a collection, so their memory can be
                // reclaimed before the next page is downloaded.
                result.Clear();
                result = null;
                json = null;
                GC.Collect();
                sw.Stop();
                Share.Log(string.Format("结束插入数据时间：{0}", sw.Elapsed), true);
                // Fetches the next page from NextStartRow. The call nests once per non-empty page,
                // its return value is not used, and MaxCount keeps being updated by reference.
                JsonFirstDownLoad(ref MaxCount, NextStartRow, RowCount); //递归执行
            }
            // Reached once the nested calls unwind, or directly when the page was empty.
            return new List<ItemEntity>();
        }

        /// <summary>
        /// 增量请求
        /// </summary>
        /// <param name="RowCount">接受记录数</param>
        /// <param name="MaxCount">返回最大flowId</param>
        public List<ItemEntity> JsonIncrementDownLaod(ref int MaxCount, int StartRow, int RowCount)
        {
            // Log lines for this call are gathered here and written in one Share.Log call at the
            // end of the method.
            List<string> transSql = new List<string>();
            DateTime nowTime = DateTime.Now;
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // The inner query takes the first RowCount tracing entries with FlowId above StartRow
            // in ascending order, then keeps one entry per ItemId: the one with the highest
            // FlowId. Example: entries 101 A X, 102 A Y and 103 D X reduce to 103 D X and 102 A Y,
            // so the latest change wins. Item is left-joined, so an item removed on the server
            // still comes back with its Id, FlowId and Func. Slots: {0} RowCount, {1} StartRow,
            // {2} branch Id with single quotes doubled.
            string sql = string.Format(@"select LTRIM(RTRIM(REPLACE(REPLACE(ItemTracing.ItemId,CHAR(10),''),CHAR(13),''))) ItemId,
                                                    Cast((ItemTracing.FlowId) AS int) as  FlowId,
                                                    isnull(Item.ProductPlace,'') as ProductPlace,
				                                    isnull(Item.Name,'') as Name,
				                                    isnull(Item.Barcode,'') as Barcode,
				                                    isnull(MnemonicCode,'') as MnemonicCode,
				                                    isnull(SubName,'') as SubName,
				                                    isnull(ItemClsId,'') as ItemClsId,
				                                    isnull(ItemBrandId,'') as ItemBrandId,
                                                    isnull(ibsp.SupplierId,isnull(Item.SupplierId,'')) as ItemSupId,
				                                    isnull(ibsp.StockFlag,isnull(Item.StockFlag,'')) as StockFlag,
				                                    isnull(ibsp.ItemStatus,Item.ItemStatus) as ItemStatus,
				                                    isnull(RetailPrice,0) as RetailPrice,
				                                    isnull(MinRetailPrice,0) as MinRetailPrice,
				                                    isnull(VipPrice,0) as VipPrice,
				                                    isnull(VipPrice2,0) as VipPrice2,
				                                    isnull(VipPrice3,0) as VipPrice3,
				                                    isnull(VipPrice4,0) as VipPrice4,
				                                    isnull(VipPrice5,0) as VipPrice5,
				                                    isnull(POSDiscountFlag,'') as POSDiscountFlag,
				                                    isnull(POSVipDiscountFlag,'') as POSVipDiscountFlag,
				                                    isnull(POSBargainingFlag,'') as POSBargainingFlag,
				                                    isnull(POSPresentFlag,'') as POSPresentFlag,
				                                    isnull(POSSwapFlag,'') as POSSwapFlag,
                                                    isnull(POSAdjustPriceFlag,'') as POSAdjustPriceFlag,
				                                    isnull(Item.Size,'') as Size,
				                                    isnull(Item.UnitId,'') as UnitId,
				                                    isnull(Item.DeliveryUnitFactor,0) as DeliveryUnitFactor,
				                                    isnull(Item.ValuationFlag,'') as ValuationFlag,
				                                    isnull(Item.GradeItemFlag,'') as GradeItemFlag,
				                                    isnull(Item.ParentId,'') as ParentId,
				                                    isnull(Item.PickUpType,'') as PickUpType,
				                                    isnull(Item.ShelfLife,0) as ShelfLife,
				                                    isnull(Item.RetailSetPriceFlag,'') as RetailSetPriceFlag,
				                                    isnull(Item.ServesItemFlag,'') as ServesItemFlag,
				                                    isnull(Item.IntegralFlag,'') as IntegralFlag,
				                                    isnull(Item.IntegralScore,0) as IntegralScore,
                                                    ISNULL(Item.IsNewItem,0) as IsNewItem,
				                                    isnull(Item.PosPrintFlag,'') as PosPrintFlag,
                                                    isnull(Item.SerialNumberFlag,'') as SerialNumberFlag,
                                                    isnull(Item.PurchasePrice,0) as PurchasePrice,
				                                    ItemTracing.Func,
                                                    isnull(Item.EVTATIXFlag,'') as EVTATIXFlag,
                                                    isnull(Item.POSSalesFlag,'') as POSSalesFlag,
					                                isnull(Item.BulkItemFlag,'') as BulkItemFlag,
					                                isnull(Item.BatchMGTFlag,'') as BatchMGTFlag,
					                                isnull(Item.DayClearFlag,'') as DayClearFlag,
                                                    isnull(Item.DisplayObsoleteFlag,'') as DisplayObsoleteFlag,
				                                    isnull(Item.DeliveryFactor,1) as DeliveryFactor,
				                                    isnull(Item.FreshFlag,0) as FreshFlag,
				                                    isnull(Item.EnName,'') as EnName,
				                                    isnull(Item.SalesTaxRate,0) as SalesTaxRate,
                                                    isnull(Item.Memo,'') as Memo,
                                                    Cast(Item.OpenBoxState as int) as OpenBoxState
					                                 from ( select ItemId, Func, FlowId from ( select ItemId, Func, FlowId, row_number() over (partition by ItemId order by FlowId desc) rn
							                                  from (select top {0} ItemId, Func,FlowId 
									                                  from ItemTracing 
									                                 where FlowId>{1} order by FlowId asc
									                                ) as T ) as T2 where rn = 1
						                               ) as ItemTracing
			                            left join  Item item on Item.Id=ItemTracing.ItemId 
                                        left join ItemBranchSupplierPrice ibsp on ibsp.ItemId=(case when isnull(item.ParentId,'')='' then item.Id else item.ParentId end) and ibsp.BranchId='{2}' and ibsp.MasterFlag='1' and ibsp.IsBigPackage=0
                                        ;", RowCount, StartRow, (PosBranchId ?? "").Replace("'", "''"));
            transSql.Add("-----S请求服务器" + StartRow.ToString());
            ItemClient iface = new ItemClient();

            // Same encrypted-query exchange as the full download.
            string sqlBase64 = BravoVo.StreamUtil.Encrypt(sql, "YOUR_KEY");
            string json = iface.GetFirstTranToJson(new GetFirstTranToJsonRequest { Sql = sqlBase64 });
            sw.Stop();
            transSql.Add(string.Format("结束获取数据时间：{0}   开始解压", sw.Elapsed));
            sw.Restart();
            // An empty reply ends this call and stops the recursion before any local change is
            // made.
            if (string.IsNullOrWhiteSpace(json))
            {
                return new List<ItemEntity>();
            }
            sw.Stop();
            transSql.Add(string.Format("结束解压数据时间：{0}  开始反序列化", sw.Elapsed));
            sw.Restart();
            List<ItemEntity> result = JsonConvert.DeserializeObject<List<ItemEntity>>(json);
            sw.Stop();
            transSql.Add(string.Format("结束反序列化数据时间：{0}   开始插入数据", sw.Elapsed));
            sw.Restart();
            //循环插入
            if (result != null && result.Count > 0)
            {
                // Row count taken before the list is cleared, because the page-size check below
                // needs it after result is set to null.
                int count = result.Count;  
                // Here FlowIds differ per row, so MaxCount is the newest change on this page, and
                // it becomes the StartRow of the next call.
                MaxCount = result.Max(a => a.FlowId);
                //查询类型
                TransTypeInfo transType = TransTypeCache.GetTransTypeInfo(Name);
                //ts_t_transtype_info中对应表中的idflow类型
                double transFlowType = -1;
                if (transType != null)
                {
                    transFlowType = transType.Id;
                }
                //开始事务

                SQLiteTransaction tran = SQLiteHelper.GetTransaction_Base();
                int row = 0;
                foreach (var data in result)
                {
                    // Same per-row agent construction as the full download. A fresh agent keeps
                    // each row's cached commands apart.
                    EntityAgent transInfo = this.GetType().GetConstructor(new Type[] { data.GetType() }).Invoke(new Object[] { data }) as EntityAgent;
                    //执行删除语句
                    if (transInfo.DeleteCommand != null)
                    {
                        // Runs for every row. A 'D' entry removes the item, and an 'A' entry
                        // clears the old row before its insert.
                        SQLiteHelper.ExecuteNonQuery_Base(transInfo.DeleteCommand.CommandText, tran, transInfo.DeleteCommand.Parameters.Cast<SQLiteParameter>().ToArray());
                    }
                    //执行插入语句
                    if (transInfo.InsertCommand != null && !transInfo.IsDelete)
                    {
                        // Runs only when the row is not a deletion and the item is not obsolete.
                        // The InsertCommand getter is evaluated before IsDelete, so the command is
                        // still built for a 'D' row but not executed.
                        SQLiteHelper.ExecuteNonQuery_Base(transInfo.InsertCommand.CommandText, tran, transInfo.InsertCommand.Parameters.Cast<SQLiteParameter>().ToArray());
                        row++;
                    }
                    transInfo = null;
                }
                
                // Same transaction-scoped progress update as the full download, recording this
                // page's received row count and its maxFlowId.
                if (transFlowType > 0)
                {
                    DateTime now = DateTime.Now;
                    string sql2 = "update ts_t_transtype_info set lastdate=@end_date,lastcount=@count,lasttime=@time,maxFlowId=@maxFlowId where flow_id=@type ";
                    IDbCommand cmd2 = new SQLiteCommand();
                    cmd2.CommandText = sql2;
                    cmd2.Parameters.Add(new SQLiteParameter("@type", transFlowType));
                    cmd2.Parameters.Add(new SQLiteParameter("@count", result.Count));
                    cmd2.Parameters.Add(new SQLiteParameter("@end_date", now.ToString("yyyy-MM-dd HH:mm:ss.fff")));
                    cmd2.Parameters.Add(new SQLiteParameter("@time", (now - nowTime).TotalMilliseconds));
                    cmd2.Parameters.Add(new SQLiteParameter("@maxFlowId", MaxCount));
                    SQLiteHelper.ExecuteNonQuery_Base(cmd2.CommandText, tran, cmd2.Parameters.Cast<SQLiteParameter>().ToArray());
                }
                sw.Stop();
                transSql.Add("插入数据行数:"+row.ToString()+" 结束插入数据   时间：" + sw.Elapsed.ToString());
                sw.Restart();
                
                // Commits this page on its own before any further page is requested.
                SQLiteHelper.CommitTransaction_Base();
                result.Clear();
                result = null;
                json = null;
                GC.Collect();
                sw.Stop();
                transSql.Add(string.Format("结束插入数据时间：{0}", sw.Elapsed));
                // A page holding exactly RowCount rows is treated as possibly followed by more,
                // and the next call uses MaxCount as its StartRow. Example: RowCount 500 with 500
                // rows whose top FlowId is 2300 leads to a call for FlowId above 2300, while 499
                // rows end the chain.
                if (count == RowCount)  //相等说明有多余数据
                {
                    JsonIncrementDownLaod(ref MaxCount, MaxCount, RowCount);   //递归执行
                }
            }
            // The nested call above logs before this line runs, so when pages chain, the log block
            // of the last page appears first and the first page's block appears last.
            Share.Log(string.Join("\n", transSql), true);
            // Rows were written to the database above; the returned list is always empty.
            return new List<ItemEntity>();
        }

        /// <summary>
        /// Maps each entity, in input order, to a JalnoVo.Item carrying only Id, Func, ItemStatus
        /// and DisplayObsoleteFlag. The full download passes this list to CacheInfo.RefreshItemList
        /// after committing a page.
        /// </summary>
        public List<JalnoVo.Item> dd(List<ItemEntity> objList)
        {
            List<JalnoVo.Item> lists = new List<JalnoVo.Item>();
            foreach (var obj in objList)
            {
                lists.Add(new JalnoVo.Item { Id = obj.ItemId, Func = obj.Func, ItemStatus = obj.ItemStatus, DisplayObsoleteFlag = obj.DisplayObsoleteFlag });
            }
            return lists;
        }

        
    }
}
