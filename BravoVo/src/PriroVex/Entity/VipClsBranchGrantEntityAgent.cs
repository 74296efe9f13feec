/*
 * Maps one VipClsBranchGrantEntity to a row of the local VipClsBranchGrant table, whose key is the
 * pair VipClsId and BranchId rather than a single Id. Each command property builds its
 * SQLiteCommand once, caches it in an inherited field and binds values read from Entity at that
 * time. Removal in a batch uses the two-column Temp_Deleted2 table: TempInsertCommand stages a
 * pair, TempDeleteCommand deletes rows that match both columns of a staged pair, and
 * TempClearCommand empties the staging table. DeleteAllCmd removes every grant row.
 */
using System;
using System.Linq;
using CybeLix;
using System.Data.SQLite;
using System.Data;
using Quanerel.Core;

namespace PriroVex.Entity
{
    [ApiClientType(typeof(VipClient))]
    public class VipClsBranchGrantEntityAgent : EntityAgent<VipClsBranchGrantEntity>
    {
        public VipClsBranchGrantEntityAgent(VipClsBranchGrantEntity entity)
            : base(entity)
        {
        }
        public override string Name
        {
            get { return "会员卡授权机构"; }
        }

        public override bool IsDelete
        {
            get
            {
                // The entity is flagged for deletion only when Func equals D ignoring case, and a
                // null Func throws from ToUpper.
                return Entity.Func.ToUpper().Equals("D");
            }
        }
        public override string KeyWordValue
        {
            // BranchId comes first, then VipClsId, joined with no separator: BranchId 01 and
            // VipClsId A give 01A.
            get { return String.Format("{0}{1}", BaseUtil.VarToStr(Entity.BranchId),BaseUtil.VarToStr(Entity.VipClsId)); }
        }

        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (this._tempInsertCommand == null)
                {
                    this._tempInsertCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // Temp_Deleted2.Id takes BranchId and Id2 takes VipClsId, and
                    // TempDeleteCommand relies on this column order.
                    this._tempInsertCommand.CommandText = "insert into Temp_Deleted2(Id,Id2) values(@Id,@Id2)";
                    this._tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.BranchId)));
                    this._tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id2", BaseUtil.VarToStr(Entity.VipClsId)));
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
                    // A row is removed only when both of its key columns match the same staged
                    // pair; a row that matches one pair's BranchId and another pair's VipClsId
                    // stays.
                    this._tempDeleteCommand.CommandText = @"delete from VipClsBranchGrant 
                        where exists(select 1 from Temp_Deleted2 where Temp_Deleted2.Id2=VipClsBranchGrant.VipClsId and Temp_Deleted2.Id=VipClsBranchGrant.BranchId limit 1)";
                }
                return this._tempDeleteCommand;
            }
        }
        public override IDbCommand TempClearCommand
        {
            get
            {
                if (this._tempClearCommand == null)
                {
                    this._tempClearCommand = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // This empties all of Temp_Deleted2, whichever entity staged the pairs, so
                    // running it between staging and TempDeleteCommand would leave nothing to
                    // delete.
                    this._tempClearCommand.CommandText = "delete from Temp_Deleted2 ";
                }
                return this._tempClearCommand;
            }
        }
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (this._deleteAllCmd == null)
                {
                    this._deleteAllCmd = new SQLiteCommand(this.PosDataConn as SQLiteConnection);
                    // With no where clause, this clears every grant row.
                    this._deleteAllCmd.CommandText = @"delete from VipClsBranchGrant ";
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
                    // Only the two key columns are inserted.
                    this._insertCommand.CommandText = @"insert into VipClsBranchGrant(
                                                VipClsId
                                                ,BranchId 
                                                )
                                                 values (
                                                 @VipClsId
                                                ,@BranchId
                                                );";
                    this._insertCommand.Parameters.Add(new SQLiteParameter("@VipClsId", BaseUtil.VarToStr(Entity.VipClsId)));
                    this._insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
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
                    // Both columns are set to the same values the where clause matches on, so a
                    // matching row keeps its values and no other column is written.
                    this._updateCommand.CommandText = @"update VipClsBranchGrant set 
                                                VipClsId=@VipClsId
                                                ,BranchId=@BranchId 
                                                 where VipClsId=@VipClsId 
                                                   and BranchId=@BranchId;";
                    this._updateCommand.Parameters.Add(new SQLiteParameter("@VipClsId", BaseUtil.VarToStr(Entity.VipClsId)));
                    this._updateCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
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
                    // The condition spans a line break inside the verbatim string, which SQLite
                    // treats as whitespace.
                    this._deleteCommand.CommandText = @"delete from VipClsBranchGrant  where VipClsId=@VipClsId and 

BranchId=@BranchId;";
                    this._deleteCommand.Parameters.Add(new SQLiteParameter("@VipClsId", BaseUtil.VarToStr(Entity.VipClsId)));
                    this._deleteCommand.Parameters.Add(new SQLiteParameter("@BranchId", BaseUtil.VarToStr(Entity.BranchId)));
                }
                return this._deleteCommand;
            }
        }

        /// <summary>
        /// Both key codes list the two column names in one comma-separated string, VipClsId first
        /// and then BranchId, the reverse of the order KeyWordValue uses.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "VipClsId,BranchId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "VipClsId,BranchId"; }
        }
    }
}
