/*
 * Keeps the local SQLite ItemColorRn table (item colors) in step with records from the sync
 * framework. Each command property builds its SQLiteCommand on PosDataConn the first time it is
 * read, binds parameters from the current Entity and stores the command in a base-class field.
 * Later reads return that same command with the values captured on the first read. IsDelete routes
 * a record with Func 'D' to deletion. Deletions can go one row at a time through DeleteCommand, or
 * in bulk by staging ids with TempInsertCommand before running TempDeleteCommand. DeleteAllCmd
 * empties the table.
 */
using System.Collections.Generic;
using ElleRio;
using ElleRio.BaseInfo;
using Quanerel.Core;
using System.Data.SQLite;
using System.Data;

namespace PriroVex.Entity
{
    public class ItemColorRnEntityAgent : EntityAgent<ItemColorRnEntity>
    {
        public List<ItemColorRnEntity> result = new List<ItemColorRnEntity>();
        public ItemColorRnEntityAgent(ItemColorRnEntity entity)
            : base(entity)
        {

        }

        public override string Name
        {
            get
            {
                return "商品颜色";
            }
        }


        /// <summary>
        /// ToUpper makes 'd' count as well. A null Func would throw here.
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                return this.Entity.Func.ToUpper().Equals("D");
            }
        }


        /// <summary>
        /// The FlowId is turned into text to serve as the record's key value.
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
                // Built once per agent. The parameter value is the FlowId of the entity this agent
                // was created with.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into " +
                                                    "Temp_Deleted(Id) " +
                                                    "values(@FlowId) ";
                    // The staged id is bound as a string here, while InsertCommand and
                    // DeleteCommand bind FlowId as an int.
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
                    // Removes the ItemColorRn rows whose FlowId was staged in Temp_Deleted.
                    // TempInsertCommand has to run for each id first, or this deletes nothing.
                    _tempDeleteCommand.CommandText = "delete from ItemColorRn where FlowId in (\r\n" +
                                                    "                                                                    " +
                                                    "select Temp_Deleted.Id from Temp_Deleted \r\n" +
                                                    "                                                                    " +
                                                    "        left join Item on Temp_Deleted.Id = ItemColorRn.FlowId        \r\n" +

                                                    "                                                                    )";
                }

                return _tempDeleteCommand;
            }
        }
    

        public override IDbCommand DeleteAllCmd
        {
            get
            {
    
                // No parameters are bound, so the command clears every row no matter which entity
                // the agent wraps.
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = "delete from ItemColorRn ";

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
                    // The six columns and six parameters line up by name. Priority and ColorStatus
                    // are bound as strings, and FlowId as an int.
                    _insertCommand.CommandText = "insert into ItemColorRn(FlowId,ItemId,CSColorId,Priority,ColorName,ColorStatus)\r\n" +
                            "                                                 values (@FlowId,@ItemId,@CSColorId,@Priority,@ColorName,@ColorStatus);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToInt(this.Entity.FlowId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(this.Entity.ItemId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CSColorId", BaseUtil.VarToStr(this.Entity.CSColorId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Priority", BaseUtil.VarToStr(this.Entity.Priority)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ColorName", BaseUtil.VarToStr(this.Entity.ColorName)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ColorStatus", BaseUtil.VarToStr(this.Entity.ColorStatus)));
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
                    // Deletes the single row for this entity's FlowId, using the same int
                    // conversion as the insert.
                    _deleteCommand.CommandText = "delete from ItemColorRn where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToInt(this.Entity.FlowId)));
                }

                return _deleteCommand;
            }
        }

        /// <summary>
        /// Column name used for the key in the database.
        /// </summary>
        public override string PrimaryKeyDbCode
        {
            get
            {
                return "FlowId";
            }
        }


        /// <summary>
        /// The entity-side key name is ItemColorRnFlowId, which differs from the FlowId column, so
        /// both properties must be kept in sync with their sources.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "ItemColorRnFlowId";
            }
        }
    }
}
