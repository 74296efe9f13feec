/*
 * Maps one synced operator entity onto the local SQLite Operator table. The table is keyed by its
 * Id column, which is filled from the entity's OperatorId. Each command property creates its
 * SQLiteCommand on PosDataConn the first time it is read, binds the entity's current values, and
 * returns that same cached command on every later read. The insert and the update write the same
 * twenty-one values, each passed through BaseUtil.VarToStr; the update sets twenty columns and
 * uses Id only in its WHERE clause. Deletion either runs DeleteCommand for this one Id or stages
 * the Id in Temp_Deleted so that TempDeleteCommand removes it in bulk.
 */
using System;
using System.Linq;
using System.Data.SQLite;
using CybeLix;
using System.Data;
using System.Data.SqlClient;
using Quanerel.Core;


namespace PriroVex.Entity
{
    /// <summary>
    /// Tags the agent with OperatorClient as its API client type.
    /// </summary>
    [PriroVex.ApiClientType(typeof(CybeLix.OperatorClient))]
    public class OperatorEntityAgent : EntityAgent<CybeLix.OperatorEntity>
    {


        /// <summary>
        /// The constructor only forwards the entity to the base, which exposes it as Entity. No
        /// command is built until a command property is first read.
        /// </summary>
        public OperatorEntityAgent(CybeLix.OperatorEntity entity)
            : base(entity)
        {
        }

        /// <summary>
        /// Label returned for this kind of entity; none of the SQL below uses it.
        /// </summary>
        public override string Name { get { return "收银员信息"; } }

        /// <summary>
        /// Func is upper-cased and compared with "D", so it must be non-null. Any other value,
        /// including an empty string, leaves IsDelete false.
        /// </summary>
        public override bool IsDelete { get { return Entity.Func.ToUpper().Equals("D"); } }

        public override string KeyWordValue { get { return BaseUtil.VarToStr(Entity.OperatorId); } }



        /// <summary>
        /// Like every command here, it is built once: the null test means the parameter is bound
        /// from the entity as it stands on the first read.
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {

                    _tempInsertCommand = new  SQLiteCommand(PosDataConn as SQLiteConnection);
                    // The staging table has a single Id column, and the operator's key goes into
                    // it as @Id.
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.OperatorId)));

                }
                return _tempInsertCommand;
            }
        }

        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {

                    _tempDeleteCommand = new  SQLiteCommand(PosDataConn as SQLiteConnection);
                    // The other agents in these files also write to Temp_Deleted, so this removes
                    // any Operator row whose Id equals any staged id, whichever agent staged it.
                    // The deletion is limited to staged operators only when Temp_Deleted holds
                    // operator ids alone.
                    _tempDeleteCommand.CommandText = @"delete from Operator 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=Operator.Id limit 1) ";


                }
                return _tempDeleteCommand;
            }
        }

        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {

                    _deleteAllCmd = new  SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Empties the Operator table entirely; no parameters are bound.
                    _deleteAllCmd.CommandText = @"delete from Operator ";


                }
                return _deleteAllCmd;
            }
        }

        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {

                    _insertCommand = new  SQLiteCommand(PosDataConn as SQLiteConnection);
                    // The twenty-one columns appear in the same order as the VALUES list. Adding a
                    // column means adding it here, in VALUES, and as a parameter below, with
                    // matching @ names.
                    _insertCommand.CommandText = @"insert into Operator( 
                                                    Id
                                                    ,Name
                                                    ,Status
                                                    ,BranchId
                                                    ,Password
                                                    ,SuperGrantFlag
                                                    ,SubordinateGrantFlag
                                                    ,ParticularGrantFlag
                                                    ,CashierGrant
                                                    ,HideCostPriceFlag
                                                    ,SortingMan
                                                    ,DiscountRate,RequireValidateMacAddr,RoleId,DiscountAmt,SheetDiscountAmtRate,DiscountAmtFlag,CashierFlag,SalesmanFlag,WeixinId,WeixinPhoto)
                                                 values (
                                                     @Id
                                                    ,@Name
                                                    ,@Status
                                                    ,@BranchId
                                                    ,@Password
                                                    ,@SuperGrantFlag
                                                    ,@SubordinateGrantFlag
                                                    ,@ParticularGrantFlag
                                                    ,@CashierGrant
                                                    ,@HideCostPriceFlag
                                                    ,@SortingMan
                                                    ,@DiscountRate,@RequireValidateMacAddr,@RoleId,@DiscountAmt,@SheetDiscountAmtRate
                                                    ,@DiscountAmtFlag,@CashierFlag,@SalesmanFlag,@WeixinId,@WeixinPhoto);";

                    // Parameters bind by name, so the order of these Add calls need not follow the
                    // column list. The entity property OperatorId feeds the Id column.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.OperatorId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Status", BaseUtil.VarToStr(Entity.Status)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Password", BaseUtil.VarToStr(Entity.Password)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SuperGrantFlag", BaseUtil.VarToStr(Entity.SuperGrantFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SubordinateGrantFlag", BaseUtil.VarToStr(Entity.SubordinateGrantFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ParticularGrantFlag", BaseUtil.VarToStr(Entity.ParticularGrantFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CashierGrant", BaseUtil.VarToStr(Entity.CashierGrant)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@HideCostPriceFlag", BaseUtil.VarToStr(Entity.HideCostPriceFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SortingMan", BaseUtil.VarToStr(Entity.SortingMan)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DiscountRate", BaseUtil.VarToStr(Entity.DiscountRate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RequireValidateMacAddr", BaseUtil.VarToStr(Entity.RequireValidateMacAddr)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RoleId", BaseUtil.VarToStr(Entity.RoleId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DiscountAmt", BaseUtil.VarToStr(Entity.DiscountAmt)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SheetDiscountAmtRate", BaseUtil.VarToStr(Entity.SheetDiscountAmtRate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DiscountAmtFlag", BaseUtil.VarToStr(Entity.DiscountAmtFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CashierFlag", BaseUtil.VarToStr(Entity.CashierFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SalesmanFlag", BaseUtil.VarToStr(Entity.SalesmanFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@WeixinId", BaseUtil.VarToStr(Entity.WeixinId)));
                    // Values are captured here only once. A second read of InsertCommand returns
                    // these same values even if the entity has changed since.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@WeixinPhoto", BaseUtil.VarToStr(Entity.WeixinPhoto)));
                }
                return _insertCommand;
            }
        }

        public override IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {

                    _updateCommand = new  SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Id is the one column missing from the SET list and appears only in WHERE, so
                    // the update never changes an operator's key. An Id with no matching row
                    // updates nothing and raises no error.
                    _updateCommand.CommandText = @"update Operator set 
                                                    Name=@Name
                                                    ,Status=@Status
                                                    ,BranchId=@BranchId
                                                    ,Password=@Password
                                                    ,SuperGrantFlag=@SuperGrantFlag
                                                    ,SubordinateGrantFlag=@SubordinateGrantFlag
                                                    ,ParticularGrantFlag=@ParticularGrantFlag
                                                    ,CashierGrant=@CashierGrant
                                                    ,DiscountRate=@DiscountRate
                                                    ,RequireValidateMacAddr=@RequireValidateMacAddr
                                                    ,RoleId=@RoleId
                                                    ,DiscountAmt=@DiscountAmt
                                                    ,SheetDiscountAmtRate=@SheetDiscountAmtRate
                                                    ,DiscountAmtFlag=@DiscountAmtFlag
                                                    ,CashierFlag = @CashierFlag
                                                    ,HideCostPriceFlag = @HideCostPriceFlag
                                                    ,SortingMan=@SortingMan
                                                    ,SalesmanFlag=@SalesmanFlag 
                                                    ,WeixinId=@WeixinId 
                                                    ,WeixinPhoto=@WeixinPhoto 
                                                 where Id=@Id;";

                    // As with the insert, the parameter order differs from the SET list
                    // (SortingMan and HideCostPriceFlag sit elsewhere) without effect, because
                    // each @name is matched by name.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.OperatorId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Status", BaseUtil.VarToStr(Entity.Status)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Password", BaseUtil.VarToStr(Entity.Password)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SuperGrantFlag", BaseUtil.VarToStr(Entity.SuperGrantFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SubordinateGrantFlag", BaseUtil.VarToStr(Entity.SubordinateGrantFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ParticularGrantFlag", BaseUtil.VarToStr(Entity.ParticularGrantFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CashierGrant", BaseUtil.VarToStr(Entity.CashierGrant)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SortingMan", BaseUtil.VarToStr(Entity.SortingMan)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DiscountRate", BaseUtil.VarToStr(Entity.DiscountRate)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@RequireValidateMacAddr", BaseUtil.VarToStr(Entity.RequireValidateMacAddr)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@RoleId", BaseUtil.VarToStr(Entity.RoleId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DiscountAmt", BaseUtil.VarToStr(Entity.DiscountAmt)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SheetDiscountAmtRate", BaseUtil.VarToStr(Entity.SheetDiscountAmtRate)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DiscountAmtFlag", BaseUtil.VarToStr(Entity.DiscountAmtFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@CashierFlag", BaseUtil.VarToStr(Entity.CashierFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@HideCostPriceFlag", BaseUtil.VarToStr(Entity.HideCostPriceFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SalesmanFlag", BaseUtil.VarToStr(Entity.SalesmanFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@WeixinId", BaseUtil.VarToStr(Entity.WeixinId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@WeixinPhoto", BaseUtil.VarToStr(Entity.WeixinPhoto)));
                }
                return _updateCommand;
            }
        }

        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {

                    _deleteCommand = new  SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Removes only the row whose Id equals this entity's OperatorId, whereas
                    // TempDeleteCommand removes every staged id at once.
                    _deleteCommand.CommandText = @"delete from Operator where Id=@Id;";


                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.OperatorId)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// PrimaryKeyFieldCode names the entity property that holds the key (OperatorId), and
        /// PrimaryKeyDbCode names the column it is stored in (Id). For this entity the two differ,
        /// unlike ItemPic.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "OperatorId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }
    }
}
