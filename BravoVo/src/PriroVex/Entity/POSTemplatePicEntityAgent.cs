/*
 * Syncs picture records (template, operator, position, file data and size) between this agent's
 * entity and the local SQLite POSTemplatePic table, keyed by Id. Each command property is built
 * once on first access and then reused. Insert and update bind the same seven columns. Deletions
 * are staged by Id in Temp_Deleted and removed together by TempDeleteCommand, while DeleteCommand
 * removes a single Id.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Xml.Serialization;

using Quanerel.Core;
using CybeLix;

namespace PriroVex.Entity
{
    ///<summary>
    ///小票票头与票尾图片打印
    ///</summary>
    [ApiClientType(typeof(RetailClient))]
    public class POSTemplatePicEntityAgent : EntityAgent<POSTemplatePicEntity>
    {
        public POSTemplatePicEntityAgent(POSTemplatePicEntity entity)
            : base(entity)
        {
        }

        public override string Name { get { return "小票票头与票尾图片打印"; } }

        /// <summary>
        /// A record counts as a delete when Func is D in either case. Func must be set, because
        /// ToUpper is called on it directly.
        /// </summary>
        public override bool IsDelete { get { return this.Entity.Func.ToUpper().Equals("D"); } }

        public override string KeyWordValue { get { return this.Entity.Id.VarToStr(); } }

        public override IDbCommand TempInsertCommand
        {
            get
            {
                // Stages this record's Id in Temp_Deleted. The cached command keeps the Id it read
                // when it was first built.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.Id.VarToStr()));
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
                    // Deletes every POSTemplatePic whose Id appears in Temp_Deleted. The limit 1
                    // lets each EXISTS check stop at its first match.
                    _tempDeleteCommand.CommandText = "delete from POSTemplatePic \r\n" +
                                                     "                         where exists(select 1 from Temp_Deleted where Temp_Deleted.Id=POSTemplatePic.Id limit 1) ";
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
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _deleteAllCmd.CommandText = "delete from POSTemplatePic ";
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
                        "insert into POSTemplatePic(Id,TemplateId,OperId,Position,FileData,PicWidth,PicHeight)"
                            + "\r\n                                                 values (@Id,@TemplateId,@OperId,@Position,@FileData,@PicWidth,@PicHeight);";
                    // Parameter names here must match the seven placeholders in the insert text
                    // above.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.Id.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@TemplateId", this.Entity.TemplateId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OperId", this.Entity.OperId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Position", this.Entity.Position.VarToStr()));
                    // FileData, PicWidth and PicHeight are passed as the entity values themselves
                    // rather than through VarToStr. The picture data and sizes therefore keep
                    // their own types instead of being turned into text.
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FileData", this.Entity.FileData));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PicWidth", this.Entity.PicWidth));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PicHeight", this.Entity.PicHeight));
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
                    // Rewrites every column except Id for the row with this Id. Nothing changes
                    // when that Id is not present locally.
                    _updateCommand.CommandText = "update POSTemplatePic set TemplateId=@TemplateId,OperId=@OperId,Position=@Position,FileData=@FileData, PicWidth=@PicWidth,PicHeight=@PicHeight where Id=@Id;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.Id.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@TemplateId", this.Entity.TemplateId.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@OperId", this.Entity.OperId.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@Position", this.Entity.Position.VarToStr()));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@FileData", this.Entity.FileData));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PicWidth", this.Entity.PicWidth));
                    _updateCommand.Parameters.Add(new SQLiteParameter("@PicHeight", this.Entity.PicHeight));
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
                    _deleteCommand.CommandText = "delete from POSTemplatePic where Id=@Id;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.Id.VarToStr()));
                }
                return _deleteCommand;
            }
        }

        public override string PrimaryKeyFieldCode
        {
            get
            {
                // Id serves as the key on both sides for this table.
                return "Id";
            }
        }

        public override string PrimaryKeyDbCode
        {
            get
            {
                return "Id";
            }
        }
    }
}
