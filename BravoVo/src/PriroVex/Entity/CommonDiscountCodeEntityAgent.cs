/*
 * Builds and caches the SQLite commands that store standard-goods discount codes locally: one
 * header row in CommonDiscountCode keyed by Id, and entry rows in CommonDiscountCodeEntry linked
 * to it through SheetId. Each command property creates its command or list on first read, binds
 * the wrapped entity's values at that moment, and returns the same object on every later read.
 * Deletion in batches runs through Temp_Deleted: a record's Id is written there first, then the
 * header and entry deletes remove every row whose key appears in that table. The reuse flag is
 * stored on the header row here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Quanerel.Core;
using CybeLix;
using System.Data.SQLite;
using DorraVik;


namespace PriroVex.Entity
{
    /// <summary>
    /// 标品折扣码实体类
    /// </summary>
    [IsBasicInfoEntity(true), ContainDetails(true), ApiClientType(typeof(CommonDiscountCodeClient))]
    public class CommonDiscountCodeEntityAgent : EntityAgent<CommonDiscountCodeEntity>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="entity"></param>
        public CommonDiscountCodeEntityAgent(CommonDiscountCodeEntity entity)
            : base(entity)
        {
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        public override string Name
        {
            // Fixed display text for this kind of record; it does not depend on the wrapped
            // entity.
            get { return "标品折扣码"; }
        }

        /// <summary>
        /// 是否删除
        /// </summary>
        public override bool IsDelete
        {
            // True when the entity's Func marker is the letter D in either case, so "d" and "D"
            // both count as a delete; any other value, including longer text that starts with D,
            // gives false.
            get { return Entity.Func.ToUpper().Equals("D"); }
        }

        /// <summary>
        /// 数据库主键值
        /// </summary>
        public override string KeyWordValue
        {
            // The key is passed through BaseUtil.VarToStr so it is handled as text, the same form
            // the commands below bind for @Id.
            get { return BaseUtil.VarToStr(Entity.Id); }
        }

        /// <summary>
        /// 数据库主键字段名
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            // The entity field name and the table column name are both Id, so lookups by field or
            // by column reach the same key.
            get { return "Id"; }
        }

        /// <summary>
        /// 数据库主键字段名
        /// </summary>
        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }

        /// <summary>
        /// 保存到临时表用的命令
        /// </summary>
        public override IDbCommand TempInsertCommand
        {
            get
            {
                // The command is built only on the first read and cached; the @Id value is fixed
                // when it is built, so reading this property again after the entity's Id changes
                // still returns the command holding the old value.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Records this header's key in Temp_Deleted; the two Temp_Deleted delete
                    // commands below only remove rows whose keys were inserted this way before
                    // they run.
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                }
                return _tempInsertCommand;
            }
        }

        /// <summary>
        /// 批量删除用的命令
        /// </summary>
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Removes every header row whose Id is listed in Temp_Deleted. It binds no
                    // parameters, so one cached command serves a whole batch of keys that were
                    // written to Temp_Deleted first.
                    _tempDeleteCommand.CommandText = @"delete from CommonDiscountCode 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=CommonDiscountCode.Id limit 1) ";
                }
                return _tempDeleteCommand;
            }
        }

        /// <summary>
        /// 分批删除子表的保存命令
        /// </summary>
        public override IDbCommand TempDelDetailCmd
        {
            get
            {
                if (_tempDelDetailCmd == null)
                {
                    _tempDelDetailCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Entry rows are matched by SheetId rather than their own key, so all lines of
                    // a listed header go in one pass. Because this and the header delete both read
                    // only Temp_Deleted, neither depends on the other running first.
                    _tempDelDetailCmd.CommandText = @"delete from CommonDiscountCodeEntry 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=CommonDiscountCodeEntry.SheetId limit 1) ";
                }
                return _tempDelDetailCmd;
            }
        }

        /// <summary>
        /// 复位命令
        /// </summary>
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // No WHERE clause: running it empties the whole header table, whatever record
                    // this agent wraps.
                    _deleteAllCmd.CommandText = @"delete from CommonDiscountCode ";
                }
                return _deleteAllCmd;
            }
        }

        /// <summary>
        /// 复位一笔表身命令
        /// </summary>
        public override IDbCommand DeleteAllDetailCmd
        {
            get
            {
                if (_deleteAllDetailCmd == null)
                {
                    _deleteAllDetailCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Also unfiltered: it removes every entry row of every sheet, not just the
                    // lines of the wrapped record.
                    _deleteAllDetailCmd.CommandText = @"delete from CommonDiscountCodeEntry ";
                }
                return _deleteAllDetailCmd;
            }
        }

        /// <summary>
        /// 插入命令
        /// </summary>
        public override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                    _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Writes eleven header columns, ReuseFlag among them; the fresh-goods variant
                    // keeps that flag on its entry rows instead.
                    _insertCommand.CommandText = @"insert into CommonDiscountCode(Id,ApproveFlag,BranchFlag,BranchId,DiscountType,DiscountCode,DBeginDate,DEndDate,DiscountValue,ReuseFlag,DiscountFlag)
                                                 values (@Id,@ApproveFlag,@BranchFlag,@BranchId,@DiscountType,@DiscountCode,@DBeginDate,@DEndDate,@DiscountValue,@ReuseFlag,@DiscountFlag);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ApproveFlag", BaseUtil.VarToStr(Entity.ApproveFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchFlag", BaseUtil.VarToStr(Entity.BranchFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DiscountType", BaseUtil.VarToStr(Entity.DiscountType)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DiscountCode", BaseUtil.VarToStr(Entity.DiscountCode)));
                    // Both dates go through BaseUtil.VarToDate and are stored as text in a fixed
                    // year-month-day, 24-hour, seconds layout, so stored values compare in date
                    // order as plain strings.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DBeginDate", BaseUtil.VarToDate(Entity.DBeginDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DEndDate", BaseUtil.VarToDate(Entity.DEndDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DiscountValue", BaseUtil.VarToStr(Entity.DiscountValue)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ReuseFlag", BaseUtil.VarToStr(Entity.ReuseFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DiscountFlag", BaseUtil.VarToStr(Entity.DiscountFlag)));
                }
                return _insertCommand;
            }
        }

        /// <summary>
        /// 插入子表用的命令集合
        /// </summary>
        public override List<IDbCommand> InsertDetailsCommands
        {
            get
            {
                if (_insertDetailsCommands == null)
                {
                    // One insert command per detail, all sharing the same SQL text but each
                    // carrying its own parameter values. An entity with no details yields an empty
                    // list, and details added after the first read are not included because the
                    // list is cached.
                    _insertDetailsCommands = new List<IDbCommand>();

                    string tempSql=@"insert into CommonDiscountCodeEntry(  
                                                    SheetId
                                                    ,ItemId
                                                    ,ItemClsId
                                                    )
                                                 values (
                                                    @SheetId
                                                    ,@ItemId
                                                    ,@ItemClsId
                                                    );";
                    // SheetId is taken from each detail as it stands and is not filled from the
                    // header Id here, so details must already carry their header's key to link to
                    // it.
                    foreach (CommonDiscountCodeEntryEntity subEntity in Entity.Details)
                    {
                        SQLiteCommand cmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                        cmd.CommandText = tempSql;
                        cmd.Parameters.Add(new SQLiteParameter("@SheetId",BaseUtil.VarToStr(subEntity.SheetId)));
                        cmd.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(subEntity.ItemId)));
                        cmd.Parameters.Add(new SQLiteParameter("@ItemClsId", BaseUtil.VarToStr(subEntity.ItemClsId)));
                        _insertDetailsCommands.Add(cmd);
                    }
                }
                return _insertDetailsCommands;
            }
        }

        /// <summary>
        /// 修改命令
        /// </summary>
        public override IDbCommand UpdateCommand
        {
            get
            {
                if (_updateCommand == null)
                {
                    _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // WHERE 1=0 matches no row, so executing this update leaves the header table
                    // unchanged; header changes in this class come from the insert and delete
                    // commands.
                    _updateCommand.CommandText = @"update CommonDiscountCode set id=id where 1=0";
                }
                return _updateCommand;
            }
        }

        /// <summary>
        /// 更新子表用的命令集合
        /// </summary>
        public override List<IDbCommand> UpdateDetailsCommands
        {
            get
            {
                if (_updateDetailsCommands == null)
                {
                    _updateDetailsCommands = new List<IDbCommand>();
                    // The statement locates a single entry row by FlowId while rewriting its
                    // SheetId, ItemId and ItemClsId; each detail gets its own command with its own
                    // values.
                    string tempSql = @"update CommonDiscountCodeEntry set 
                                                        SheetId=@SheetId
                                                        ,ItemId=@ItemId
                                                        ,ItemClsId=@ItemClsId
                                                 where FlowId=@FlowId;";
                    foreach (CommonDiscountCodeEntryEntity subEntity in Entity.Details)
                    {

                        SQLiteCommand cmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                        cmd.CommandText = tempSql;

                        cmd.Parameters.Add(new SQLiteParameter("@SheetId", BaseUtil.VarToStr(subEntity.SheetId)));
                        cmd.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(subEntity.ItemId)));
                        cmd.Parameters.Add(new SQLiteParameter("@ItemClsId", BaseUtil.VarToStr(subEntity.ItemClsId)));
                        _updateDetailsCommands.Add(cmd);
                    }
                }
                return _updateDetailsCommands;
            }
        }

        /// <summary>
        /// 删除命令
        /// </summary>
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Removes only the header row; entry rows are removed separately by
                    // DeleteDetailsCommands or TempDelDetailCmd.
                    _deleteCommand.CommandText = @"delete from CommonDiscountCode where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// 删除子表用的命令集合
        /// </summary>
        public override List<IDbCommand> DeleteDetailsCommands
        {
            get
            {
                if (_deleteDetailsCommands == null)
                {
                    _deleteDetailsCommands = new List<IDbCommand>();
                    // Matches on SheetId, so any one of these commands removes every entry row of
                    // that sheet; when several details share a sheet, the commands after the first
                    // find nothing left to delete.
                    string tempSql = @"delete from CommonDiscountCodeEntry 
                                                 where SheetId=@SheetId;";
                    foreach (CommonDiscountCodeEntryEntity subEntity in Entity.Details)
                    {
                        SQLiteCommand cmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                        cmd.CommandText = tempSql;
                        // SheetId is bound as the detail's raw value here, not converted with
                        // VarToStr as in the insert and update lists.
                        cmd.Parameters.Add(new SQLiteParameter("@SheetId", subEntity.SheetId));
                        _deleteDetailsCommands.Add(cmd);
                    }
                }
                return _deleteDetailsCommands;
            }
        }
    }
}
