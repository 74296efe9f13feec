/*
 * Stores item size rows (ItemSizeRn) from the sync framework in the local SQLite POS database.
 * Every command property lazily creates a SQLiteCommand on PosDataConn, binds the current Entity's
 * values once and caches it in a base field. The same command, with its first values, is returned
 * afterwards. IsDelete marks records with Func 'D' for deletion. Deletion runs per row or in bulk:
 * ids are staged into Temp_Deleted and then TempDeleteCommand removes the matching rows.
 * DeleteAllCmd empties the table.
 */
using System.Collections.Generic;
using ElleRio;
using ElleRio.BaseInfo;
using Quanerel.Core;
using System.Data.SQLite;
using System.Data;

namespace PriroVex.Entity
{
    public class ItemSizeRnEntityAgent : EntityAgent<ItemSizeRnEntity>
    {
        public List<ItemSizeRnEntity> result = new List<ItemSizeRnEntity>();
        public ItemSizeRnEntityAgent(ItemSizeRnEntity entity)
            : base(entity)
        {

        }

        public override string Name
        {
            get
            {
                return "商品尺码";
            }
        }


        /// <summary>
        /// 'D' or 'd' marks a delete. A null Func would throw on ToUpper.
        /// </summary>
        public override bool IsDelete
        {
            get
            {
                return this.Entity.Func.ToUpper().Equals("D");
            }
        }


        /// <summary>
        /// The key value is FlowId in text form.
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
                // Built on the first read only, carrying the FlowId of the entity this agent
                // wraps.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into " +
                                                    "Temp_Deleted(Id) " +
                                                    "values(@FlowId) ";
                    // Bound as a string, whereas InsertCommand and DeleteCommand convert FlowId to
                    // int.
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
                    // Removes the ItemSizeRn rows whose FlowId was staged in Temp_Deleted. Without
                    // the earlier staging inserts it matches nothing.
                    _tempDeleteCommand.CommandText = "delete from ItemSizeRn where FlowId in (\r\n" +
                                                    "                                                                    " +
                                                    "select Temp_Deleted.Id from Temp_Deleted \r\n" +
                                                    "                                                                    " +
                                                    "        left join Item on Temp_Deleted.Id = ItemSizeRn.FlowId        \r\n" +

                                                    "                                                                    )";
                }

                return _tempDeleteCommand;
            }
        }
    

        public override IDbCommand DeleteAllCmd
        {
            get
            {
    
                // Parameterless, so every ItemSizeRn row is deleted whatever the entity holds.
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = "delete from ItemSizeRn ";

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
                    // Six columns match six parameters. Priority and SizeStatus are passed as
                    // strings, and the entity's CSSizeId fills CsSizeId.
                    _insertCommand.CommandText = "insert into ItemSizeRn(FlowId,ItemId,CsSizeId,Priority,SizeName,SizeStatus)\r\n" +
                            "                                                 values (@FlowId,@ItemId,@CsSizeId,@Priority,@SizeName,@SizeStatus);";
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToInt(this.Entity.FlowId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemId", BaseUtil.VarToStr(this.Entity.ItemId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@CsSizeId", BaseUtil.VarToStr(this.Entity.CSSizeId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Priority", BaseUtil.VarToStr(this.Entity.Priority)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SizeName", BaseUtil.VarToStr(this.Entity.SizeName)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@SizeStatus", BaseUtil.VarToStr(this.Entity.SizeStatus)));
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
                    // Deletes just this entity's row by its FlowId as an int.
                    _deleteCommand.CommandText = "delete from ItemSizeRn where FlowId=@FlowId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToInt(this.Entity.FlowId)));
                }

                return _deleteCommand;
            }
        }

        /// <summary>
        /// Database key column.
        /// </summary>
        public override string PrimaryKeyDbCode
        {
            get
            {
                return "FlowId";
            }
        }


        /// <summary>
        /// Entity key name ItemSizeRnFlowId, distinct from the FlowId column.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "ItemSizeRnFlowId";
            }
        }
    }
}
