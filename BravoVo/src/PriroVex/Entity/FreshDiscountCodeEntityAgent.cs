/*
 * Builds and caches the SQLite commands that store fresh-goods discount codes locally: a header
 * row in FreshDiscountCode keyed by Id and entry rows in FreshDiscountCodeEntry tied to it by
 * SheetId. Every command property creates its command or list once, on first read, with the
 * wrapped entity's values bound at that time, and returns that same object afterwards. Batch
 * removal works through Temp_Deleted: keys are inserted there first, then header and entry rows
 * whose key is listed are deleted. Unlike the standard-goods codes, the reuse flag is kept per
 * entry row, not on the header.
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
    /// 生鲜折扣码实体类
    /// </summary>
    [IsBasicInfoEntity(true), ContainDetails(true), ApiClientType(typeof(FreshDiscountCodeClient))]
    public class FreshDiscountCodeEntityAgent : EntityAgent<FreshDiscountCodeEntity>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="entity"></param>
        public FreshDiscountCodeEntityAgent(FreshDiscountCodeEntity entity)
            : base(entity)
        {
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        public override string Name
        {
            // Fixed display text for this record type, independent of the wrapped entity.
            get { return "生鲜折扣码"; }
        }

        /// <summary>
        /// 是否删除
        /// </summary>
        public override bool IsDelete
        {
            // Func counts as a delete only when it is exactly one letter D in upper or lower case;
            // "d" gives true, any other text gives false.
            get { return Entity.Func.ToUpper().Equals("D"); }
        }

        /// <summary>
        /// 数据库主键值
        /// </summary>
        public override string KeyWordValue
        {
            // Converted with BaseUtil.VarToStr so the key is compared and bound as text, matching
            // the @Id parameters below.
            get { return BaseUtil.VarToStr(Entity.Id); }
        }

        /// <summary>
        /// 数据库主键字段名
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            // Field name and column name are both Id, so the entity property and the table column
            // resolve to the same key.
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
                // Lazily created and cached: the @Id bound here is the entity's Id at the first
                // read, and later reads return this same command without rebinding.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Adds this record's key to Temp_Deleted, where the batch delete commands look
                    // for it; it has to run before those deletes for this record to be removed.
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
                    // Deletes every header row whose Id appears in Temp_Deleted; since it takes no
                    // parameters, a single cached command covers all keys gathered for the batch.
                    _tempDeleteCommand.CommandText = @"delete from FreshDiscountCode 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=FreshDiscountCode.Id limit 1) ";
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
                    // Entry rows are tested on SheetId, so every line of each listed header is
                    // removed in the same statement, whether it runs before or after the header
                    // delete.
                    _tempDelDetailCmd.CommandText = @"delete from FreshDiscountCodeEntry 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=FreshDiscountCodeEntry.SheetId limit 1) ";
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
                    // Unfiltered delete: clears the entire header table, not only the wrapped
                    // record.
                    _deleteAllCmd.CommandText = @"delete from FreshDiscountCode ";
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
                    // Unfiltered as well: clears every entry row of every sheet.
                    _deleteAllDetailCmd.CommandText = @"delete from FreshDiscountCodeEntry ";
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
                    // Ten header columns are written; there is no ReuseFlag here because this
                    // table keeps it on the entry rows.
                    _insertCommand.CommandText = @"insert into FreshDiscountCode(Id,ApproveFlag,BranchFlag,BranchId,DiscountType,DiscountCode,DBeginDate,DEndDate,DiscountValue,DiscountFlag)
                                                 values (@Id,@ApproveFlag,@BranchFlag,@BranchId,@DiscountType,@DiscountCode,@DBeginDate,@DEndDate,@DiscountValue,@DiscountFlag);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.Id)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ApproveFlag", BaseUtil.VarToStr(Entity.ApproveFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchFlag", BaseUtil.VarToStr(Entity.BranchFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DiscountType", BaseUtil.VarToStr(Entity.DiscountType)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DiscountCode", BaseUtil.VarToStr(Entity.DiscountCode)));
                    // Dates are normalised with BaseUtil.VarToDate and saved as text in a fixed
                    // year-month-day, 24-hour layout with seconds, so string comparison follows
                    // date order.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DBeginDate", BaseUtil.VarToDate(Entity.DBeginDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DEndDate", BaseUtil.VarToDate(Entity.DEndDate).ToString("yyyy-MM-dd HH:mm:ss")));
                    // DiscountValue is stored through VarToStr, so whatever numeric form the
                    // entity holds is written as its text form.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DiscountValue", BaseUtil.VarToStr(Entity.DiscountValue)));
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
                    // Holds one insert command per detail, each with its own bound values and the
                    // same SQL text. No details gives an empty list; the list is cached, so
                    // details added after the first read are left out.
                    _insertDetailsCommands = new List<IDbCommand>();

                    // Each entry row carries its own ReuseFlag, so the flag can differ from line
                    // to line within one discount code.
                    string tempSql = @"insert into FreshDiscountCodeEntry(  
                                                    SheetId
                                                    ,ItemId
                                                    ,ItemClsId
                                                    ,ReuseFlag
                                                    )
                                                 values (
                                                    @SheetId
                                                    ,@ItemId
                                                    ,@ItemClsId
                                                    ,@ReuseFlag
                                                    );";
                    // SheetId is copied from each detail as given and is not taken from the header
                    // Id, so details must already hold their header's key to be linked.
                    foreach (FreshDiscountCodeEntryEntity subEntity in Entity.Details)
                    {
                        SQLiteCommand cmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                        cmd.CommandText = tempSql;
                        cmd.Parameters.Add(new SQLiteParameter("@SheetId",BaseUtil.VarToStr(subEntity.SheetId)));
                        cmd.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(subEntity.ItemId)));
                        cmd.Parameters.Add(new SQLiteParameter("@ItemClsId", BaseUtil.VarToStr(subEntity.ItemClsId)));
                        cmd.Parameters.Add(new SQLiteParameter("@ReuseFlag", BaseUtil.VarToStr(subEntity.ReuseFlag)));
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
                    // WHERE 1=0 selects no row, so running this update changes nothing in the
                    // header table; headers are changed here by inserting or deleting.
                    _updateCommand.CommandText = @"update FreshDiscountCode set id=id where 1=0";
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

                    // The update text rewrites SheetId, ItemId and ItemClsId on the row found by
                    // FlowId, and leaves ReuseFlag as it is stored.
                    string tempSql = @"update FreshDiscountCodeEntry set 
                                                        SheetId=@SheetId
                                                        ,ItemId=@ItemId
                                                        ,ItemClsId=@ItemClsId
                                                 where FlowId=@FlowId;";
                    foreach (FreshDiscountCodeEntryEntity subEntity in Entity.Details)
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
                    // Removes the header row only; its entry rows are handled by
                    // DeleteDetailsCommands or TempDelDetailCmd.
                    _deleteCommand.CommandText = @"delete from FreshDiscountCode where Id=@Id;";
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
                    // The filter is SheetId, so the first of these commands to run removes every
                    // entry row of that sheet, and later ones for the same sheet delete nothing.
                    string tempSql = @"delete from FreshDiscountCodeEntry 
                                                 where SheetId=@SheetId;";
                    foreach (FreshDiscountCodeEntryEntity subEntity in Entity.Details)
                    {
                        SQLiteCommand cmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                        cmd.CommandText = tempSql;
                        // Binds the detail's SheetId as its raw value, without the VarToStr
                        // conversion used in the insert and update lists.
                        cmd.Parameters.Add(new SQLiteParameter("@SheetId", subEntity.SheetId));
                        _deleteDetailsCommands.Add(cmd);
                    }
                }
                return _deleteDetailsCommands;
            }
        }
    }
}
