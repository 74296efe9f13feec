/*
 * Maps one recharge-scheme entity onto the local SQLite table RechargeSchemeManage by handing out
 * commands built from the current Entity. Every command getter builds its command once, binds
 * parameters from Entity at that moment, and returns the same cached object afterwards. Inserts,
 * updates and single deletes are keyed on SheetFlowId. A bulk delete runs in three steps through
 * the Temp_Deleted table: TempInsertCommand queues an id, TempDeleteCommand removes matching rows,
 * and TempClearCommand empties the queue. The cache fields, Entity and PosDataConn are not
 * declared in this non-partial class, so they must come from the EntityAgent base.
 */
using System;
using System.Data;
using System.Linq;
using CybeLix;
using Quanerel.Core;
using System.Data.SQLite;

namespace PriroVex.Entity
{
    [ApiClientType(typeof(CybeLix.VipClient))]
    public class RechargeSchemeManageEntityAgent : EntityAgent<CybeLix.RechargeSchemeManageEntity>
    {

        /// <summary>
        /// Keeps no state of its own: the entity goes to the base, and every getter below reads it
        /// back through Entity.
        /// </summary>
        public RechargeSchemeManageEntityAgent(CybeLix.RechargeSchemeManageEntity entity)
            : base(entity)
        {
        }
        /// <summary>
        /// Fixed display label for this kind of entity; it does not depend on Entity.
        /// </summary>
        public override string Name { get { return "充值方案"; } }
        /// <summary>
        /// 关键部分显示信息
        /// </summary>
        public override string KeyWordValue
        {
            get
            {
                // Trim runs before VarToStr here, so SheetFlowId must be non-null when this is
                // read. DeleteCommand converts first and trims afterwards.
                return BaseUtil.VarToStr(Entity.SheetFlowId.Trim());
            }
        }
        #region DBConnection

        public override IDbCommand TempInsertCommand
        {
            get
            {
                // Lazy cache: the id is read and trimmed only on the first access. If SheetFlowId
                // is " A01 " then, the parameter holds "A01", and a later change to the entity
                // does not reach the cached command.
                if (_tempInsertCommand == null)
                {
                    // The as cast yields null when PosDataConn is not a SQLiteConnection, and the
                    // command is then built with that null. The same pattern repeats in every
                    // getter below.
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id);";
                    // Trimmed so the queued id matches the trimmed SheetFlowId that InsertCommand
                    // and UpdateCommand write to the table.
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", Entity.SheetFlowId.Trim()));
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
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Deletes every row whose SheetFlowId is queued in Temp_Deleted, whichever
                    // agent queued it. The limit 1 lets each existence check stop at the first
                    // match. It has no parameters, so one execution clears a whole batch. With an
                    // empty Temp_Deleted it deletes nothing.
                    _tempDeleteCommand.CommandText = @"delete from RechargeSchemeManage 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=RechargeSchemeManage.SheetFlowId  limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }

        public override IDbCommand TempClearCommand
        {
            get
            {
                if (_tempClearCommand == null)
                {
                    _tempClearCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Empties all of Temp_Deleted, not only this entity's id. Run it after
                    // TempDeleteCommand. Run earlier, the queued ids are lost and the delete finds
                    // nothing to remove.
                    _tempClearCommand.CommandText = @"delete from Temp_Deleted ";
                }
                return _tempClearCommand;
            }
        }

        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // No where clause and no parameters: each execution removes every
                    // recharge-scheme row, whatever Entity holds.
                    _deleteAllCmd.CommandText = "delete from RechargeSchemeManage ";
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
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // The column list and the values list each hold 26 names and are paired by
                    // position. A new column needs a column name, a placeholder and a parameter
                    // here, plus a matching assignment and parameter in UpdateCommand.
                    _insertCommand.CommandText = @"insert into RechargeSchemeManage(
                                                SheetFlowId  
                                                ,BranchId
                                                ,VipClsIdStr
                                                ,SchemeId 
                                                ,SchemeName 
                                                ,VipClsId 
                                                ,RechargeAmt 
                                                ,Validate
                                                ,BeginDate 
                                                ,EndDate 
                                                ,ItemId
                                                ,UseCounter 
                                                ,Memo
                                                ,EffectFlag
                                                ,VipClsCardFlag
                                                ,PresentType
                                                ,PresentIntegral
                                                ,GiftTicketClsId
                                                ,GiftNumber
                                                ,GiftValidPeriodFlag
                                                ,GiftBeginDate
                                                ,GiftEndDate
                                                ,GiftBeginValidDays
                                                ,GiftValidDays
                                                ,MessageTemplate
                                                ,PresentAmt)
                                                 values (
                                                     @SheetFlowId
                                                    ,@BranchId
                                                    ,@VipClsIdStr
                                                    ,@SchemeId 
                                                    ,@SchemeName 
                                                    ,@VipClsId 
                                                    ,@RechargeAmt 
                                                    ,@Validate
                                                    ,@BeginDate 
                                                    ,@EndDate 
                                                    ,@ItemId 
                                                    ,@UseCounter 
                                                    ,@Memo
                                                    ,@EffectFlag
                                                    ,@VipClsCardFlag
                                                    ,@PresentType
                                                    ,@PresentIntegral
                                                    ,@GiftTicketClsId
                                                    ,@GiftNumber
                                                    ,@GiftValidPeriodFlag
                                                    ,@GiftBeginDate
                                                    ,@GiftEndDate
                                                    ,@GiftBeginValidDays
                                                    ,@GiftValidDays
                                                    ,@MessageTemplate
                                                    ,@PresentAmt);";

                    // Each id and name string is trimmed before binding. Trim throws on null, so
                    // SheetFlowId, BranchId, VipClsIdStr, SchemeId, SchemeName, VipClsId and
                    // ItemId must all be non-null the first time this getter is read.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SheetFlowId", Entity.SheetFlowId.Trim()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", Entity.BranchId.Trim()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipClsIdStr", Entity.VipClsIdStr.Trim()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SchemeId", Entity.SchemeId.Trim()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SchemeName", Entity.SchemeName.Trim()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipClsId", Entity.VipClsId.Trim()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RechargeAmt", Entity.RechargeAmt));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Validate", Entity.Validate));
                    // Dates pass through VarToDate and are stored as text in a fixed-width,
                    // year-first, 24-hour layout. Text in this layout sorts in the same order as
                    // the times it holds.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BeginDate", BaseUtil.VarToDate(Entity.BeginDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@EndDate", BaseUtil.VarToDate(Entity.EndDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemId", Entity.ItemId.Trim()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@UseCounter", Entity.UseCounter));
                    // Memo is bound as given, untrimmed and without a null check, unlike the id
                    // strings above. MessageTemplate below is treated the same way.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", Entity.Memo));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@EffectFlag", Entity.EffectFlag));
                    // The parentheses around this and the following values change nothing; each
                    // value is bound as Entity holds it.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@VipClsCardFlag", (Entity.VipClsCardFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PresentType", (Entity.PresentType)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PresentIntegral", (Entity.PresentIntegral)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@GiftTicketClsId", (Entity.GiftTicketClsId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@GiftNumber", (Entity.GiftNumber)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@GiftValidPeriodFlag", (Entity.GiftValidPeriodFlag)));
                    // The gift period dates use the same VarToDate conversion and text layout as
                    // BeginDate and EndDate, so all four date columns compare the same way.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@GiftBeginDate", BaseUtil.VarToDate(Entity.GiftBeginDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@GiftEndDate", BaseUtil.VarToDate(Entity.GiftEndDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@GiftBeginValidDays", (Entity.GiftBeginValidDays)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@GiftValidDays", (Entity.GiftValidDays)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@MessageTemplate", (Entity.MessageTemplate)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PresentAmt", (Entity.PresentAmt)));
                }
                return _insertCommand;
            }
        }

        public override IDbCommand UpdateCommand
        {
            get
            {
                // Cached like the other commands, so the values are fixed when the getter first
                // runs. Changes made to Entity afterwards do not reach this command.
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Sets every column except SheetFlowId, which only selects the row. If no row
                    // has that SheetFlowId, nothing changes; this command never inserts.
                    _updateCommand.CommandText = @"update RechargeSchemeManage set BranchId=@BranchId 
                                                    ,VipClsIdStr=@VipClsIdStr 
                                                    ,SchemeId=@SchemeId 
                                                    ,SchemeName=@SchemeName 
                                                    ,VipClsId=@VipClsId 
                                                    ,RechargeAmt=@RechargeAmt 
                                                    ,Validate=@Validate
                                                    ,BeginDate=@BeginDate 
                                                    ,EndDate=@EndDate 
                                                    ,ItemId=@ItemId 
                                                    ,UseCounter=@UseCounter 
                                                    ,Memo=@Memo 
                                                    ,EffectFlag=@EffectFlag 
                                                    ,VipClsCardFlag=@VipClsCardFlag
                                                    ,PresentType=@PresentType
                                                    ,PresentIntegral=@PresentIntegral
                                                    ,GiftTicketClsId=@GiftTicketClsId
                                                    ,GiftNumber=@GiftNumber
                                                    ,GiftValidPeriodFlag=@GiftValidPeriodFlag
                                                    ,GiftBeginDate=@GiftBeginDate
                                                    ,GiftEndDate=@GiftEndDate
                                                    ,GiftBeginValidDays=@GiftBeginValidDays
                                                    ,GiftValidDays=@GiftValidDays
                                                    ,MessageTemplate=@MessageTemplate
                                                    ,PresentAmt=@PresentAmt 
                                                 where  SheetFlowId=@SheetFlowId;";

                    // The parameters are added in a different order from the placeholders in the
                    // SQL. They are matched to the placeholders by name, so only the names must
                    // agree.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SheetFlowId", Entity.SheetFlowId.Trim()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BranchId", Entity.BranchId.Trim()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipClsIdStr", Entity.VipClsIdStr.Trim()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SchemeId", Entity.SchemeId.Trim()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@SchemeName", Entity.SchemeName.Trim()));
                    // VipClsId is bound without Trim here, while InsertCommand trims it.
                    // Surrounding spaces therefore survive an update, and a null VipClsId does not
                    // throw at this line.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipClsId", Entity.VipClsId));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@RechargeAmt", Entity.RechargeAmt));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Validate", Entity.Validate));
                    // Same date conversion and layout as InsertCommand, so a row keeps one text
                    // format whichever command wrote it.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@BeginDate", BaseUtil.VarToDate(Entity.BeginDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@EndDate", BaseUtil.VarToDate(Entity.EndDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemId", Entity.ItemId.Trim()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@UseCounter", Entity.UseCounter));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Memo", Entity.Memo));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@EffectFlag", Entity.EffectFlag));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipClsCardFlag", (Entity.VipClsCardFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PresentType", (Entity.PresentType)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PresentIntegral", (Entity.PresentIntegral)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@GiftTicketClsId", (Entity.GiftTicketClsId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@GiftNumber", (Entity.GiftNumber)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@GiftValidPeriodFlag", (Entity.GiftValidPeriodFlag)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@GiftBeginDate", BaseUtil.VarToDate(Entity.GiftBeginDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@GiftEndDate", BaseUtil.VarToDate(Entity.GiftEndDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@GiftBeginValidDays", (Entity.GiftBeginValidDays)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@GiftValidDays", (Entity.GiftValidDays)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@MessageTemplate", (Entity.MessageTemplate)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PresentAmt", (Entity.PresentAmt)));

                }
                return _updateCommand;
            }
        }

        public override IDbCommand DeleteCommand
        {
            get
            {
                // Removes only the row keyed by this entity's SheetFlowId. Use the Temp_Deleted
                // commands to delete many rows in one pass.
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteCommand.CommandText = @"delete from RechargeSchemeManage where SheetFlowId=@SheetFlowId;";
                    // VarToStr runs before Trim here, the reverse of KeyWordValue. The key is
                    // trimmed to match the trimmed value that InsertCommand stored.
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@SheetFlowId", BaseUtil.VarToStr(Entity.SheetFlowId).Trim()));
                }
                return _deleteCommand;
            }
        }
        /// <summary>
        /// The entity property name and the table column name are the same string. Both must stay
        /// in step with the SheetFlowId used in the where clauses above and in the Temp_Deleted
        /// join.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "SheetFlowId";
            }
        }
        /// <summary>
        /// Column name used on the database side; it must name the same column that UpdateCommand
        /// and DeleteCommand filter on.
        /// </summary>
        public override string PrimaryKeyDbCode
        {
            get
            {
                return "SheetFlowId";
            }
        }
        #endregion
    }
}
