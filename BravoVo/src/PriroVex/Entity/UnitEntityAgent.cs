/*
 * Maps one UnitEntity to rows of the local Unit table in SQLite, with the entity's UnitId stored
 * in the Id column. The command properties build each SQLiteCommand once and cache it in inherited
 * fields, binding parameter values read from Entity at that time. IsDelete reports whether the
 * entity is flagged for removal. Removal in a batch stages UnitId values in Temp_Deleted through
 * TempInsertCommand before TempDeleteCommand deletes the matching rows, and DeleteAllCmd empties
 * the table outright.
 */
using System;
using System.Linq;
using Quanerel.Core;
using System.Data.SQLite;
using System.Data;
using CybeLix;

namespace PriroVex.Entity
{
    [ApiClientType(typeof(ItemClient))]
    public class UnitEntityAgent : EntityAgent<UnitEntity>
    {
        public UnitEntityAgent(UnitEntity entity)
            : base(entity)
        {
        }

        public override string Name
        {
            get { return "包装单位"; }
        }

        public override bool IsDelete
        {
            get {
                // This is true only when Func is D in either case, d or D. Any other value,
                // including empty, means not deleted, and a null Func makes ToUpper throw.
                return Entity.Func.ToUpper().Equals("D");
            }
        }
        public override string KeyWordValue
        {
            get { return BaseUtil.VarToStr(Entity.UnitId); }
        }


        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (this._tempInsertCommand == null)
                {
                    this._tempInsertCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    this._tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    // UnitId fills Temp_Deleted.Id, which TempDeleteCommand matches against
                    // Unit.Id.
                    this._tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.UnitId)));
                }
                return this._tempInsertCommand;
            }
        }
        public override IDbCommand TempDeleteCommand
        {
            get
            {
                if (this._tempDeleteCommand == null)
                {
                    this._tempDeleteCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // Deletes every Unit row whose Id is present in Temp_Deleted when it runs.
                    // SysSettingEntityAgent stages into the same table, so its contents at that
                    // moment decide what is removed.
                    this._tempDeleteCommand.CommandText = @"delete from Unit 
                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=Unit.Id limit 1) ";
                }
                return this._tempDeleteCommand;
            }
        }
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (this._deleteAllCmd == null)
                {
                    this._deleteAllCmd = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // With no where clause, this removes every Unit row, not only this entity's
                    // row.
                    this._deleteAllCmd.CommandText = @"delete from Unit ";
                }
                return this._deleteAllCmd;
            }
        }
        public override IDbCommand InsertCommand
        {
            get
            {
                if (this._insertCommand == null)
                {
                    this._insertCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // Memo is written alongside Id and Name, and all three are bound as strings
                    // through BaseUtil.VarToStr.
                    this._insertCommand.CommandText = @"insert into Unit(Id,Name,Memo)
                                                 values (@Id,@Name,@Memo);";
                    this._insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.UnitId)));
                    this._insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    this._insertCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
                }
                return this._insertCommand;
            }
        }

        public override IDbCommand UpdateCommand
        {
            get
            {
                if (this._updateCommand == null)
                {
                    this._updateCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // The update matches on Id only and leaves Id unchanged, rewriting just Name
                    // and Memo.
                    this._updateCommand.CommandText = @"update Unit set Name=@Name,Memo=@Memo 
                                                 where Id=@Id;";
                    this._updateCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.UnitId)));
                    this._updateCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    this._updateCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
                }
                return this._updateCommand;
            }
        }

        public override IDbCommand DeleteCommand
        {
            get
            {
                if (this._deleteCommand == null)
                {
                    this._deleteCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    this._deleteCommand.CommandText = @"delete from Unit where Id=@Id;";
                    this._deleteCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.UnitId)));
                }
                return this._deleteCommand;
            }
        }


        public override string PrimaryKeyFieldCode
        {
            get { return "UnitId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }
    }
}
