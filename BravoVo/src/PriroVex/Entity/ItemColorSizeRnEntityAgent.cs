/*
 * Mirrors item color-size rows (ItemColorSizeRn) into the local SQLite POS database for the sync
 * framework. Each command property creates its SQLiteCommand on PosDataConn when first read, binds
 * values from the current Entity and caches the command in a base field. Later reads reuse that
 * command and its first-bound values. IsDelete sends records whose Func is 'D' to deletion. Bulk
 * removal stages ids through TempInsertCommand before TempDeleteCommand runs, and DeleteAllCmd
 * wipes the table.
 */
using System.Collections.Generic;
using ElleRio;
using ElleRio.BaseInfo;
using Quanerel.Core;
using System.Data.SQLite;
using System.Data;

namespace PriroVex.Entity
{
    public class ItemColorSizeRnEntityAgent : EntityAgent<ItemColorSizeRnEntity>
    {
        public List<ItemColorSizeRnEntity> result = new List<ItemColorSizeRnEntity>();
        public ItemColorSizeRnEntityAgent(ItemColorSizeRnEntity entity)
            : base(entity)
        {

        }

        public override string Name
        {
            get
            {
                return "商品色码";
            }
        }


        /// <summary>
        /// The comparison ignores case. A null Func throws when ToUpper is called.
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                return this.Entity.Func.ToUpper().Equals("D");
            }
        }


        /// <summary>
        /// FlowId as text identifies the record.
        /// </summary>
        public override string KeyWordValue
        {
            get
            {
                return BaseUtil.VarToStr(this.Entity.FlowId);
            }
        }

        public override IDbCommand TempInsertCommand
        {
            get
            {
                // The command is created only on the first read for this agent, so its parameter
                // holds this agent's FlowId.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into " +
                                                    "Temp_Deleted(Id) " +
                                                    "values(@FlowId) ";
                    // The id goes into Temp_Deleted as a string. The insert and single delete bind
                    // FlowId as an int.
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(this.Entity.FlowId)));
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
                    // Deletes every ItemColorSizeRn row whose FlowId is among the ids staged in
                    // Temp_Deleted, so the staging inserts must come first.
                    _tempDeleteCommand.CommandText = "delete from ItemColorSizeRn where FlowId in (\r\n" +
                                                    "                                                                    " +
                                                    "select Temp_Deleted.Id from Temp_Deleted \r\n" +
                                                    "                                                                    " +
                                                    "        left join Item on Temp_Deleted.Id = ItemColorSizeRn.FlowId        \r\n" +

                                                    "                                                                    )";
                }

                return _tempDeleteCommand;
            }
        }
    

        public override IDbCommand DeleteAllCmd
        {
            get
            {
    
                // Takes no parameters and deletes all rows of the table.
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = "delete from ItemColorSizeRn ";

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
                    // The column list ends in ColSize and has no Priority or status column, unlike
                    // the color and size tables. The entity's CSColorId and CSSizeId fill the
                    // CsColorId and CsSizeId columns.
                    _insertCommand.CommandText = "insert into ItemColorSizeRn(FlowId,ItemId,CsColorId,CsSizeId,ColSize)\r\n" +
                            "                                                 values (@FlowId,@ItemId,@CsColorId,@CsSizeId,@ColSize);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToInt(this.Entity.FlowId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(this.Entity.ItemId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CsColorId", BaseUtil.VarToStr(this.Entity.CSColorId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CsSizeId", BaseUtil.VarToStr(this.Entity.CSSizeId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ColSize", BaseUtil.VarToStr(this.Entity.ColSize)));
                }
				return _insertCommand;
			}
		}
        public override IDbCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Single-row delete keyed on this entity's FlowId converted to int.
                    _deleteCommand.CommandText = "delete from ItemColorSizeRn where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToInt(this.Entity.FlowId)));
                }

                return _deleteCommand;
            }
        }

        /// <summary>
        /// Key column name in the database.
        /// </summary>
        public override string PrimaryKeyDbCode
        {
            get
            {
                return "FlowId";
            }
        }


        /// <summary>
        /// Entity-side key name. It differs from the FlowId column name.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "ItemColorSizeRnFlowId";
            }
        }
    }
}
