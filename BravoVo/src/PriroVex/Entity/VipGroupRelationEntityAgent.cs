/*
 * Maps one card-holder-to-group membership record onto a local SQLite table, VipGroupRelation, by
 * building the SQL commands an EntityAgent needs. Each command is built once on first access and
 * then cached. Its parameter values are copied from the entity at that moment. Deletions in bulk
 * go through the Temp_Deleted2 staging table, which VipClsItemClsGrantEntityAgent also uses.
 * TempInsertCommand stages a key pair, TempDeleteCommand removes the matching relation rows, and
 * TempClearCommand empties the staging table so the next batch starts clean.
 */
#region 引用命名空间

using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;

using Quanerel.Core;

using ElleRio.BaseInfo;
using ElleRio;
using MireLio.Contract.Upgrade;

using PriroVex.Entity;

#endregion

namespace PriroVex.Entity
{
    /// <summary>
    /// 会员群体数据
    /// </summary>
    public class VipGroupRelationEntityAgent : EntityAgent<VipGroupRelationEntity>
    {
        /// <summary>
        /// Every command below takes VipGroupId and VipId from the entity passed here.
        /// </summary>
        public  VipGroupRelationEntityAgent(VipGroupRelationEntity entity)
        :base(entity)
        {

        }

        #region 实体
        public override string Name
        {
            get
            {
                return "会员群体数据";
            }
        }
        /// <summary>
        /// The check ignores case, so a Func of "d" or "D" marks a deletion. Any other value,
        /// including an empty string, gives false, and a null Func throws before the comparison.
        /// </summary>
        public override bool IsDelete
        {
           get
           {
                return this.Entity.Func.ToUpper().Equals("D");
            }
        }

        /// <summary>
        /// The group id comes first and the card holder id second, with no separator. For example,
        /// VipGroupId 7 and VipId 45 give "745". This is the same order as PrimaryKeyFieldCode.
        /// </summary>
        public override string KeyWordValue
        {
            get
            {
                return String.Format("{0}{1}",  BaseUtil.VarToStr(this.Entity.VipGroupId)
                     ,BaseUtil.VarToStr(this.Entity.VipId));
            }
        }
        #endregion

        #region POSTEMP

        #region 二维
        /// <summary>
        /// Stages this entity's pair in Temp_Deleted2, with the group id in Id and the card holder
        /// id in Id2. The parameter values are fixed when the command is first built, so a cached
        /// command keeps the ids read at that time.
        /// </summary>
        public override System.Data.IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted2(Id,Id2) values(@Id,@Id2)";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.VipGroupId)));
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id2", BaseUtil.VarToStr(this.Entity.VipId)));
                }
                return _tempInsertCommand;
            }
        }

        public override System.Data.IDbCommand TempDeleteCommand
        {
            get
            {
                if (_tempDeleteCommand == null)
                {
                    _tempDeleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Removes every relation row whose pair is staged. The mapping (Id to
                    // VipGroupId, Id2 to VipId) must mirror TempInsertCommand. Because the delete
                    // reads the table, pairs must be staged before it runs.
                    _tempDeleteCommand.CommandText = @"delete from VipGroupRelation 
                        where exists(select 1 from Temp_Deleted2 where Temp_Deleted2.Id=VipGroupRelation.VipGroupId and Temp_Deleted2.Id2=VipGroupRelation.VipId limit 1)";   
                }
                return _tempDeleteCommand;
            }
        }

        public override System.Data.IDbCommand TempClearCommand
        {
            get
            {
                if (_tempClearCommand == null)
                {
                    _tempClearCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Empties the whole staging table, including pairs staged by the other agent
                    // that shares Temp_Deleted2. Without it, stale pairs would match again on the
                    // next TempDeleteCommand run.
                    _tempClearCommand.CommandText = "delete from Temp_Deleted2 ";
                }
                return _tempClearCommand;
            }
        }

        #endregion

        #endregion
         #region  pos
        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // There is no WHERE clause, so this removes every relation row, not just this
                    // entity's.
                    _deleteAllCmd.CommandText = "delete from VipGroupRelation ";
                }
                return _deleteAllCmd;
            }
        }

        public  override IDbCommand InsertCommand
        {
            get
            {
                if (_insertCommand == null)
                {
                   _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                   // Both ids are passed as strings produced by BaseUtil.VarToStr.
                   _insertCommand.CommandText = @"insert into VipGroupRelation(
                                                VipGroupId
                                                ,VipId 
                                                )
                                                 values (
                                                 @VipGroupId
                                                ,@VipId
                                                );";
                   _insertCommand.Parameters.Add(new SQLiteParameter("@VipGroupId", BaseUtil.VarToStr(this.Entity.VipGroupId)));
                   _insertCommand.Parameters.Add(new SQLiteParameter("@VipId", BaseUtil.VarToStr(this.Entity.VipId)));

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
                   _updateCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);

                   // SET assigns each column the value it is matched on, so a matching row keeps
                   // its values. Rows that do not match both ids are left untouched.
                   _updateCommand.CommandText = @"update VipGroupRelation set 
                                                VipGroupId=@VipGroupId
                                                ,VipId=@VipId 
                                                 where VipGroupId=@VipGroupId 
                                                   and VipId=@VipId;";
                   _updateCommand.Parameters.Add(new SQLiteParameter("@VipGroupId", BaseUtil.VarToStr(this.Entity.VipGroupId)));

                   _updateCommand.Parameters.Add(new SQLiteParameter("@VipId", BaseUtil.VarToStr(this.Entity.VipId)));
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
                   _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);

                   // The line breaks inside the SQL are only whitespace. Matching on both ids
                   // removes only this one membership, not the card holder's other groups.
                   _deleteCommand.CommandText = "delete from VipGroupRelation  where VipGroupId=@VipGroupId and \r\n\r\nVipId=@VipId;";
                   _deleteCommand.Parameters.Add(new SQLiteParameter("@VipGroupId", BaseUtil.VarToStr(this.Entity.VipGroupId)));
                  
                   _deleteCommand.Parameters.Add(new SQLiteParameter("@VipId", BaseUtil.VarToStr(this.Entity.VipId)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// PrimaryKeyFieldCode and PrimaryKeyDbCode return the same comma-separated column list, in
        /// the same order as KeyWordValue.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "VipGroupId,VipId";
            }
        }
        public override string PrimaryKeyDbCode
        {
            get
            {
                return "VipGroupId,VipId";
            }
        }
        #endregion
    }
}
