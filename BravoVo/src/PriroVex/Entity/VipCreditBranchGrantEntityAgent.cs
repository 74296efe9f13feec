/*
 * Keeps the local SQLite VipCreditBranchGrant table in step with this agent's entity. Each row is
 * a pair of VipId and BranchId, and that pair is the key. Deletes are staged as pairs in the
 * two-column Temp_Deleted2 table, removed together by TempDeleteCommand, and TempClearCommand
 * empties the staging table. Every command is built once on first access and reuses the pair it
 * read at that time.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Xml.Serialization;

using Quanerel.Core;
using CybeLix;
using PelroTor;
using System.Data.Common;
using BravoVo.App_Code;

namespace PriroVex.Entity
{ 
    ///<summary>
    ///会员卡挂账授权机构
    ///</summary>
    [ApiClientType(typeof(VipClient))]
    public class VipCreditBranchGrantEntityAgent: EntityAgent<VipCreditBranchGrantEntity>
    {
        public VipCreditBranchGrantEntityAgent(VipCreditBranchGrantEntity entity)
            : base(entity)
        {
        }

       public override string Name { get { return "会员卡挂账授权机构"; } }
       
        
        /// <summary>
        /// A record counts as a delete when Func is D in either case.
        /// </summary>
        public override bool IsDelete { get { return this.Entity.Func.ToUpper().Equals("D"); } }
       
        
        /// <summary>
        /// Joins the two ids with no separator: VipId 12 and BranchId 3 give 123.
        /// </summary>
        public override string KeyWordValue { get { return string.Format("{0}{1}", this.Entity.VipId.VarToStr(), this.Entity.BranchId.VarToStr()); } }
      
        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
					// Id holds VipId and Id2 holds BranchId, the same column order
					// TempDeleteCommand matches on.
					_tempInsertCommand.CommandText = "insert into Temp_Deleted2(Id,Id2) values(@Id,@Id2)";
                   _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.VipId.VarToStr()));
				   _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id2", this.Entity.BranchId.VarToStr()));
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
					// A row is removed only when its VipId and BranchId both match the same
					// Temp_Deleted2 entry. A staged VipId paired with a different BranchId leaves
					// the row in place.
					_tempDeleteCommand.CommandText="delete from VipCreditBranchGrant \r\n"
                        +"                        where exists(select 1 from Temp_Deleted2 where Temp_Deleted2.Id=VipCreditBranchGrant.VipId and Temp_Deleted2.Id2=VipCreditBranchGrant.BranchId limit 1)";
                }
                return _tempDeleteCommand;
            }
        }
		
		public override IDbCommand TempClearCommand
        {
            get
            {
                if (_tempClearCommand == null)
                {
                    _tempClearCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
					// Removes every staged pair from Temp_Deleted2. Until this runs,
					// TempDeleteCommand keeps matching those pairs.
					_tempClearCommand.CommandText = "delete from Temp_Deleted2 ";
                }
                return _tempClearCommand;
            }
        }

        public override IDbCommand DeleteAllCmd
        {
            get
            {
                if (_deleteAllCmd == null)
                {
                    _deleteAllCmd = new SQLiteCommand(PosDataConn as SQLiteConnection);
					_deleteAllCmd.CommandText = "delete from VipCreditBranchGrant ";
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
					_insertCommand.CommandText="insert into VipCreditBranchGrant(\r\n"
                        +"                                VipId\r\n"
						 +"                               ,BranchId \r\n"
						 +"                                )\r\n"
                        +"                                 values (\r\n"
						 +"                                 @VipId\r\n"
						 +"                                ,@BranchId\r\n"
						 +"                                );";
					// VipId and BranchId are the only columns written, both bound as text.
					_insertCommand.Parameters.Add(new SQLiteParameter("@VipId", this.Entity.VipId.VarToStr()));
					_insertCommand.Parameters.Add(new SQLiteParameter("@BranchId", this.Entity.BranchId.VarToStr()));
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
					// The table's written columns are just the key pair, so this update sets VipId
					// and BranchId to the values it matches on. It touches only a row that already
					// holds this pair and leaves its values as they were.
					_updateCommand.CommandText="update VipCreditBranchGrant set \r\n"
                        +"                                VipId=@VipId\r\n"
						 +"                               ,BranchId=@BranchId \r\n"
                        +"                                 where VipId=@VipId \r\n"
						 +"                                   and BranchId=@BranchId;";
                    _updateCommand.Parameters.Add(new SQLiteParameter("@VipId", this.Entity.VipId.VarToStr()));
					_updateCommand.Parameters.Add(new SQLiteParameter("@BranchId", this.Entity.BranchId.VarToStr()));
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
					// Removes only the pair that was bound when this command was first built.
					_deleteCommand.CommandText="delete from VipCreditBranchGrant  where VipId=@VipId and \r\n"
                        +"BranchId=@BranchId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@VipId", this.Entity.VipId.VarToStr()));
					_deleteCommand.Parameters.Add(new SQLiteParameter("@BranchId", this.Entity.BranchId.VarToStr()));
                }
                return _deleteCommand;
            }
        }

       public override string PrimaryKeyFieldCode
        {
            get
            {
				// The key is the comma-joined pair VipId,BranchId, the same on both sides.
				return "VipId" + ",BranchId";
            }
        }

        public override string PrimaryKeyDbCode
        {
            get
            {
				return "VipId" + ",BranchId";
            }
        }
    }
}
