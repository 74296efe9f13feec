/*
 * Maps one synced item-picture entity onto the local SQLite ItemPic table by building the insert,
 * update, delete and bulk-delete commands the EntityAgent base works with. Each command property
 * is built on its first read against PosDataConn and kept in an inherited field, so it carries the
 * values the entity held at that first read. Deletion can run in two steps: TempInsertCommand
 * stages the ItemId in the shared Temp_Deleted table, and TempDeleteCommand then removes every
 * ItemPic row whose ItemId was staged.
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
    /// Tags the agent with ItemClient as its API client type.
    /// </summary>
    [PriroVex.ApiClientType(typeof(CybeLix.ItemClient))]
    public class ItemPicEntityAgent : EntityAgent<CybeLix.ItemPicEntity>
    {


        public ItemPicEntityAgent(CybeLix.ItemPicEntity entity)
            : base(entity)
        {
        }

        public override string Name { get { return "商品图片"; } }

        /// <summary>
        /// Func is upper-cased before the compare, so "d" and "D" both mark a deletion. Func must
        /// not be null, because ToUpper is called on it directly.
        /// </summary>
        public override bool IsDelete { get { return Entity.Func.ToUpper().Equals("D"); } }

        public override string KeyWordValue { get { return BaseUtil.VarToStr(Entity.ItemId); } }



        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {

                    // PosDataConn is cast with as, so a connection that is not a SQLiteConnection
                    // reaches the command as null instead of failing here.
                    _tempInsertCommand = new  SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@ItemId) ";
                    // The value is bound now. Later reads return this same command with this
                    // ItemId, even if Entity.ItemId changes afterwards.
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(Entity.ItemId)));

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
                    // One statement removes the rows for every staged id, not just this entity's,
                    // so it deletes exactly what TempInsertCommand calls put into Temp_Deleted
                    // beforehand.
                    _tempDeleteCommand.CommandText = @"delete from ItemPic 
                        where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=ItemPic.ItemId limit 1) ";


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
                    // There is no WHERE clause, so this clears the whole ItemPic table.
                    _deleteAllCmd.CommandText = @"delete from ItemPic ";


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
                    _insertCommand.CommandText = @"insert into ItemPic(FlowId,ItemId,ItemPicture,Memo)
                                                 values (@FlowId,@ItemId,@ItemPicture,@Memo);";

                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(Entity.ItemId)));
                    // ItemPicture is bound without BaseUtil.VarToStr, unlike the other columns, so
                    // it reaches SQLite in whatever type the entity holds.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemPicture", Entity.ItemPicture));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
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
                    // The match is on ItemId alone, so every ItemPic row with that ItemId gets the
                    // same FlowId, picture and memo.
                    _updateCommand.CommandText = @"update ItemPic set FlowId=@FlowId,ItemPicture=@ItemPicture,Memo=@Memo
                                                 where ItemId=@ItemId;";

                    _updateCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(Entity.ItemId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@ItemPicture", Entity.ItemPicture));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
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
                    _deleteCommand.CommandText = @"delete from ItemPic where ItemId=@ItemId;";


                    _deleteCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(Entity.ItemId)));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// The entity property and the table column share the name ItemId, so both key codes are
        /// the same.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "ItemId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "ItemId"; }
        }
    }
}
