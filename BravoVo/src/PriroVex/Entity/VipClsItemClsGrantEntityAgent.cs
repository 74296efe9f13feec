/*
 * Maps one card-class-to-item-class grant record onto a local SQLite table, VipClsItemClsGrant, by
 * building the SQL commands an EntityAgent needs. Each command is built once on first access and
 * then cached. Its parameter values are copied from the entity at that moment. Deletions in bulk
 * go through the Temp_Deleted2 staging table, which VipGroupRelationEntityAgent also uses.
 * TempInsertCommand stages a key pair, TempDeleteCommand removes the grant rows whose pairs are
 * staged, and TempClearCommand empties the staging table so the next batch starts clean.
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
    /// 会员卡授权商品类别
    /// </summary>
    public class VipClsItemClsGrantEntityAgent : EntityAgent<VipClsItemClsGrantEntity>
    {
        /// <summary>
        /// Every command below takes its key values from the entity passed here.
        /// </summary>
        public  VipClsItemClsGrantEntityAgent(VipClsItemClsGrantEntity entity)
        :base(entity)
        {

        }

        #region 实体
        public override string Name
        {
            get
            {
                return "会员卡授权商品类别";
            }
        }
        /// <summary>
        /// The check ignores case, so a Func of "d" or "D" marks the record as a deletion. Any
        /// other value, including an empty string, gives false, and a null Func throws before the
        /// comparison.
        /// </summary>
        public override bool IsDelete
        {
           get
           {
                return this.Entity.Func.ToUpper().Equals("D");
            }
        }

        /// <summary>
        /// The item class id comes first and the card class id second, joined with no separator.
        /// For example, ItemClsId 12 and VipClsId 3 give "123". This is the reverse of the column
        /// order in PrimaryKeyFieldCode.
        /// </summary>
        public override string KeyWordValue
        {
            get
            {
                return String.Format("{0}{1}", BaseUtil.VarToStr( this.Entity.ItemClsId)
                   , BaseUtil.VarToStr(this.Entity.VipClsId));
            }
        }
        #endregion

        #region POSTEMP

        #region 二维
        /// <summary>
        /// Stages this entity's key pair in the two-column Temp_Deleted2 table, with the item class
        /// id in Id and the card class id in Id2. If PosDataConn is not a SQLiteConnection, the
        /// "as" cast yields null and the command has no connection.
        /// </summary>
        public override System.Data.IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted2(Id,Id2) values(@Id,@Id2)";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(this.Entity.ItemClsId)));
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id2", BaseUtil.VarToStr(this.Entity.VipClsId)));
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
                    // Removes every grant row whose pair is staged. The column mapping must mirror
                    // TempInsertCommand (Id to ItemClsId, Id2 to VipClsId), or the wrong rows
                    // would match. The command has no parameters because it acts on the whole
                    // staging table.
                    _tempDeleteCommand.CommandText = @"delete from VipClsItemClsGrant 
                        where exists(select 1 from Temp_Deleted2 where Temp_Deleted2.Id2=VipClsItemClsGrant.VipClsId and Temp_Deleted2.Id=VipClsItemClsGrant.ItemClsId limit 1)";   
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
                    // Empties the whole staging table, including pairs staged by any other agent
                    // that uses Temp_Deleted2. Without this step, pairs staged for one batch would
                    // match again on the next TempDeleteCommand run.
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
                    // There is no WHERE clause, so this removes every grant row, whatever the
                    // current entity holds.
                    _deleteAllCmd.CommandText = "delete from VipClsItemClsGrant ";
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
                   _insertCommand.CommandText = @"insert into VipClsItemClsGrant(
                                                VipClsId
                                                ,ItemClsId 
                                                )
                                                 values (
                                                 @VipClsId
                                                ,@ItemClsId
                                                );";
                   _insertCommand.Parameters.Add(new SQLiteParameter("@VipClsId", BaseUtil.VarToStr(this.Entity.VipClsId)));
                   _insertCommand.Parameters.Add(new SQLiteParameter("@ItemClsId", BaseUtil.VarToStr(this.Entity.ItemClsId)));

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

                   // SET gives each key column the same value it is matched on, so a matching row
                   // keeps its values. Rows that do not match both ids are left untouched.
                   _updateCommand.CommandText = @"update VipClsItemClsGrant set 
                                                VipClsId=@VipClsId
                                                ,ItemClsId=@ItemClsId 
                                                 where VipClsId=@VipClsId 
                                                   and ItemClsId=@ItemClsId;";
                   _updateCommand.Parameters.Add(new SQLiteParameter("@VipClsId", BaseUtil.VarToStr(this.Entity.VipClsId)));

                   _updateCommand.Parameters.Add(new SQLiteParameter("@ItemClsId", BaseUtil.VarToStr(this.Entity.ItemClsId)));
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
                   // removes just this entity's pair, not every grant of the card class.
                   _deleteCommand.CommandText = "delete from VipClsItemClsGrant  where VipClsId=@VipClsId and \r\n\r\nItemClsId=@ItemClsId;";
                   _deleteCommand.Parameters.Add(new SQLiteParameter("@VipClsId", BaseUtil.VarToStr(this.Entity.VipClsId)));
                  
                   _deleteCommand.Parameters.Add(new SQLiteParameter("@ItemClsId", BaseUtil.VarToStr(this.Entity.ItemClsId)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// PrimaryKeyFieldCode and PrimaryKeyDbCode return the same comma-separated column list,
        /// with the card class id first.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "VipClsId,ItemClsId";
            }
        }
        public override string PrimaryKeyDbCode
        {
            get
            {
                return "VipClsId,ItemClsId";
            }
        }
        #endregion
    }
}
