/*
 * Maps one dictionary entry onto the local SQLite DictTable, where a row is identified by the pair
 * DictType and OptionId rather than by a single id. Each command property creates its
 * SQLiteCommand on first read, caches it in an inherited field, and binds the entity's values as
 * text at that moment. Insert writes all four columns, update rewrites FlowId and OptionName for
 * the matching pair, and delete removes that pair. DeleteAllCmd empties the table.
 */
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;
using CybeLix;

namespace PriroVex.Entity
{
    /// <summary>
    /// 字典
    /// </summary>
    [ApiClientType(typeof(SysClient))]
    [NeedResetFlagOnServer(false)]
    public class DictTableEntityAgent : EntityAgent<DictTableEntity>
    {
        public DictTableEntityAgent(DictTableEntity entity) : base(entity) { }

        public override string Name { get { return "字典信息"; } }

        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    // There is no where clause, so every dictionary row is removed, whatever the
                    // entity holds.
                    _deleteAllCmd.CommandText = "delete from DictTable  ";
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
                    _insertCommand.CommandText =
@"insert into DictTable(
                                                        DictType
                                                        ,OptionId 
                                                        ,OptionName
                                                        ,FlowId)
                                                 values (@DictType
                                                        ,@OptionId 
                                                        ,@OptionName
                                                        ,@FlowId);";
                    // FlowId is added first although it is the last column in the statement;
                    // binding is by parameter name, so the order of the Add calls has no effect.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@DictType", BaseUtil.VarToStr(Entity.DictType)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OptionId", BaseUtil.VarToStr(Entity.OptionId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OptionName", BaseUtil.VarToStr(Entity.OptionName)));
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
                    // Both key columns must match: DictType A with OptionId 1 updates row A/1 and
                    // leaves row A/2 untouched. The key columns are never rewritten.
                    _updateCommand.CommandText = 
@"update DictTable set FlowId=@FlowId
                                                        ,OptionName=@OptionName 
                                                 where DictType=@DictType and OptionId=@OptionId;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@FlowId", BaseUtil.VarToStr(Entity.FlowId)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OptionName", BaseUtil.VarToStr(Entity.OptionName)));
                    // The key values are fixed when the command is first built; they choose the
                    // row that the cached command updates every time it runs.
                    _updateCommand.Parameters.Add(new SQLiteParameter("@DictType", BaseUtil.VarToStr(Entity.DictType)));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OptionId", BaseUtil.VarToStr(Entity.OptionId)));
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
                    // Deletes only rows that match both values; an entity with the right DictType
                    // but a different OptionId deletes nothing.
                    _deleteCommand.CommandText = "delete from DictTable where DictType=@DictType and OptionId=@OptionId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@DictType", BaseUtil.VarToStr(Entity.DictType)));
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@OptionId", BaseUtil.VarToStr(Entity.OptionId)));
                }
                return _deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            get
            {
                // A comma-separated list of the two key fields; the entity field names equal the
                // column names, so PrimaryKeyDbCode returns the same text.
                return "DictType,OptionId";
            }
        }

        public override string PrimaryKeyDbCode
        {
            get
            {
                return "DictType,OptionId";
            }
        }
    }
}
