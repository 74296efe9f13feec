/*
 * Maps one synced payment-method entity onto the local SQLite Payment table, using lazily built,
 * cached commands like the other agents. When the LocalPayment system setting is "1", the agent
 * first looks the payment up in BufferList's cache. A cached payment arriving with PosFlag "1" is
 * kept out of Temp_Deleted staging and is updated in place by InsertCommand, while a payment not
 * in the cache is inserted with PosFlag forced to "0". With the setting off, every payment is
 * staged and inserted as sent.
 */
using System;
using System.Linq;
using System.Data.SQLite;
using CybeLix;
using System.Data;
using System.Data.SqlClient;
using Quanerel.Core;
using BravoVo.App_Code;


namespace PriroVex.Entity
{
    [PriroVex.ApiClientType(typeof(CybeLix.PaymentClient))]
    public class PaymentEntityAgent : EntityAgent<CybeLix.PaymentEntity>
    {


        public PaymentEntityAgent(CybeLix.PaymentEntity entity)
            : base(entity)
        {
        }

        public override string Name { get { return "付款方式"; } }

        public override bool IsDelete { get { return Entity.Func.ToUpper().Equals("D"); } }

        /// <summary>
        /// PaymentId is the key value here and feeds the Id column in every command.
        /// </summary>
        public override string KeyWordValue { get { return BaseUtil.VarToStr(Entity.PaymentId); } }



        public override IDbCommand TempInsertCommand
        {
            get
            {
                if (_tempInsertCommand == null)
                {
                    // The setting is read on every access while no command is cached, so a change
                    // to LocalPayment reaches agents whose commands are not yet built.
                    if (BufferList.GetSysSettingById("LocalPayment").Value == "1")
                    {
                        JalnoVo.Payment payment = BufferList.GetCachedPaymentById(this.Entity.PaymentId);
                        if (payment != null && !string.IsNullOrEmpty(payment.Id) && this.Entity.PosFlag == "1")
                        {
                            // Returns null without caching anything, so the row is never staged
                            // and TempDeleteCommand leaves it in place. Each later read repeats
                            // both lookups and returns null again, leaving the caller with no
                            // command to run.
                            return null;
                        }
                    }
                    _tempInsertCommand = new  SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = @"insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.PaymentId)));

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
                    // Removes every Payment row whose Id appears in Temp_Deleted, a table the
                    // other agents in these files also write to.
                    _tempDeleteCommand.CommandText = @"delete from Payment 
                                                                  where exists(select 1 
                                                                                 from Temp_Deleted 
                                                                                where Temp_Deleted.Id=Payment.Id 
                                                                                limit 1) ";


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
                    // Clears the whole Payment table, including rows that the LocalPayment path
                    // kept out of staging.
                    _deleteAllCmd.CommandText = @"delete from Payment ";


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
                    // With LocalPayment "1": a cached payment with PosFlag "1" gets the UPDATE
                    // below; a cached payment with PosFlag "0" falls through to the plain INSERT;
                    // a payment not in the cache has PosFlag set to "0" and is then inserted.
                    if (BufferList.GetSysSettingById("LocalPayment").Value == "1")
                    {
                        JalnoVo.Payment payment = BufferList.GetCachedPaymentById(this.Entity.PaymentId);
                        if (payment !=null && !string.IsNullOrEmpty(payment.Id))
                        {
                            if (this.Entity.PosFlag == "1")
                            {
                                _insertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                                // rtrim(Id) lets a stored Id with trailing spaces still match @Id.
                                // orderNum and PosFlag are not in the SET list, so the local row
                                // keeps its own values for them.
                                _insertCommand.CommandText = @"update Payment set Name=@Name,flag=@Flag,memo=@Memo,IsshowNo=@IsshowNo,keyName=@keyName,OpenMoneyBox=@OpenMoneyBox,
                                RepeatFlag=@RepeatFlag,RoundFlag=@RoundFlag,Integral=@Integral where rtrim(Id)=@Id ;";
                                _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.PaymentId)));
                                _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                                _insertCommand.Parameters.Add(new SQLiteParameter("@Flag", BaseUtil.VarToStr(Entity.Flag)));
                                _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
                                _insertCommand.Parameters.Add(new SQLiteParameter("@IsshowNo", BaseUtil.VarToStr(Entity.IsshowNo)));
                                _insertCommand.Parameters.Add(new SQLiteParameter("@keyName", BaseUtil.VarToStr(Entity.keyName)));
                                _insertCommand.Parameters.Add(new SQLiteParameter("@PosFlag", BaseUtil.VarToStr(Entity.PosFlag)));
                                _insertCommand.Parameters.Add(new SQLiteParameter("@OpenMoneyBox", BaseUtil.VarToStr(Entity.OpenMoneyBox)));
                                _insertCommand.Parameters.Add(new SQLiteParameter("@RepeatFlag", BaseUtil.VarToStr(Entity.RepeatFlag)));
                                _insertCommand.Parameters.Add(new SQLiteParameter("@RoundFlag", BaseUtil.VarToStr(Entity.RoundFlag)));
                                _insertCommand.Parameters.Add(new SQLiteParameter("@Integral", BaseUtil.VarToStr(Entity.Integral)));
                                // The UPDATE is cached in _insertCommand and returned early, so
                                // every later read of InsertCommand gives this update instead of
                                // an insert.
                                return _insertCommand;
                            }
                           
                            
                        }else
                        {
                            // This writes to the entity itself, so PosFlag stays "0" for the
                            // @PosFlag value bound below and for anything that reads the entity
                            // afterwards.
                            this.Entity.PosFlag = "0";
                        }
                    }
                    _insertCommand = new  SQLiteCommand(PosDataConn as SQLiteConnection);
                    // Unlike the update, the insert also writes orderNum and PosFlag, twelve
                    // columns in all.
                    _insertCommand.CommandText = @"insert into Payment(Id,Name,Flag,Memo,orderNum,IsshowNo,keyName,PosFlag,OpenMoneyBox,RepeatFlag,RoundFlag,Integral)
                                                 values (@Id,@Name,@Flag,@Memo,@orderNum,@IsshowNo,@keyName,@PosFlag,@OpenMoneyBox,@RepeatFlag,@RoundFlag,@Integral);";

                    _insertCommand.Parameters.Add(new SQLiteParameter("@Id", BaseUtil.VarToStr(Entity.PaymentId)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Name", BaseUtil.VarToStr(Entity.Name)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Flag", BaseUtil.VarToStr(Entity.Flag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", BaseUtil.VarToStr(Entity.Memo)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@orderNum", BaseUtil.VarToStr(Entity.orderNum)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@IsshowNo", BaseUtil.VarToStr(Entity.IsshowNo)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@keyName", BaseUtil.VarToStr(Entity.keyName)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@PosFlag", BaseUtil.VarToStr(Entity.PosFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@OpenMoneyBox", BaseUtil.VarToStr(Entity.OpenMoneyBox)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RepeatFlag", BaseUtil.VarToStr(Entity.RepeatFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@RoundFlag", BaseUtil.VarToStr(Entity.RoundFlag)));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Integral", BaseUtil.VarToStr(Entity.Integral)));
                }
                return _insertCommand;
            }
        }

        

        /// <summary>
        /// The entity property PaymentId maps to the column Id.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get { return "PaymentId"; }
        }

        public override string PrimaryKeyDbCode
        {
            get { return "Id"; }
        }
    }
}
