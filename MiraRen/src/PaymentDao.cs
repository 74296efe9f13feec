/*
 * Reads and writes payment methods in the Payment table through the inherited SQLiteHelper calls.
 * Select and LoadPosPayMent map rows into Payment objects, while loadPayMent returns a raw
 * DataTable whose rows depend on PosFlag, the Currency table and two SysSetting values.
 * SavePayment and checkPayment are the only writers: the first rewrites visibility and order for
 * all rows inside one transaction, and the second inserts or updates a single row. The transaction
 * in SavePayment must be opened before its updates run and then either committed or rolled back.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using JalnoVo;
using System.Data;
using Quanerel.Core;

namespace MiraRen
{
    /// <summary>
    /// Reads and writes rows of the Payment table through the base SQLite helper.
    /// </summary>
    public class PaymentDao : SQLiteHelper
    {
        /// <summary>
        /// The constructor runs CreateConnectionString_Base on every instance, so each DAO has made
        /// that call before any of its query methods can run.
        /// </summary>
        public PaymentDao()
        {
            CreateConnectionString_Base();
        }

        /***********************************************************
         * 根据付款方式ID取详细信息
         * 
         * 
         * ********************************************************/
        public Payment Select(string id)
        {
            // IsshowNo, RoundFlag and Integral are not selected here, so those fields keep
            // whatever a new Payment holds.
            string sqlstr = "select  " +
                        " Id, " +
                        " Name, " +
                        " Flag, " +
                        " keyName, " +
                        " PosFlag, " +
                        " RepeatFlag, " +
                        " OpenMoneyBox, " +
                        " Memo " +
                        " from Payment where Id=@Id  ";


            // An Id with no row returns this fresh entity rather than null.
            Payment entity = new Payment();
            using (IDataReader dr = ExecuteReader_Base(sqlstr, new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@Id", id) }))
            {
                // If more than one row matched, each pass overwrites the fields and the last row
                // wins.
                while (dr.Read())
                {
                    entity.Id = SQLiteHelper.GetString(dr["Id"]);
                    entity.Name = SQLiteHelper.GetString(dr["Name"]);
                    entity.Flag = SQLiteHelper.GetString(dr["Flag"]);
                    entity.keyName = SQLiteHelper.GetString(dr["keyName"]);
                    entity.PosFlag = SQLiteHelper.GetString(dr["PosFlag"]);
                    entity.RepeatFlag = SQLiteHelper.GetString(dr["RepeatFlag"]);
                    entity.OpenMoneyBox = SQLiteHelper.GetString(dr["OpenMoneyBox"]);
                    entity.Memo = SQLiteHelper.GetString(dr["Memo"]);
                }
            }
            return entity;
        }

        /**************************************
         * 加载POS机支付方式
         * 
         * ************************************/
        public List<Payment> LoadPosPayMent()
        {
            // The list starts empty, so a query with no rows still returns a usable list.
            List<Payment> payments = new List<Payment>();

            // Z and P are left out; WS always sorts first through Orderlevel 0, and the rest
            // follow by orderNum.
            string sqlPayment = string.Format(@"select Id,
                                     Name,
                                     keyName,
                                     Flag,
                                     IsshowNo,
                                     Posflag,
                                     orderNum,
                                     OpenMoneyBox,
                                     RepeatFlag,
                                     RoundFlag,
                                     Integral,
                                     Memo,
                                     case when Id='WS' then 0
			                            else 1 
		                             end Orderlevel
                                from payment
                                where Id not in('Z','P')
                            order by Orderlevel,orderNum  ");

            DataTable dt = ExecuteDataTable_Base(sqlPayment);

            // Returns an empty list, never null, when the query gives nothing.
            if (dt != null && dt.Rows.Count > 0)
            {
                payments = new List<Payment>();

                foreach (DataRow row in dt.Rows)
                {
                    // ToString turns a database null into an empty string, while orderNum goes
                    // through VarToInt instead. DataRow column lookup ignores case, so "name"
                    // finds the Name column.
                    payments.Add(new Payment()
                    {
                        Id = row["Id"].ToString(),
                        Name = row["name"].ToString(),
                        keyName = row["keyName"].ToString(),
                        Flag = row["Flag"].ToString(),
                        IsshowNo = row["IsshowNo"].ToString(),
                        PosFlag = row["Posflag"].ToString(),
                        OrderNum = BaseUtil.VarToInt(row["orderNum"]),
                        OpenMoneyBox = row["OpenMoneyBox"].ToString(),
                        RepeatFlag = row["RepeatFlag"].ToString(),
                        RoundFlag = row["RoundFlag"].ToString(),
                        Integral = row["Integral"].ToString(),
                        Memo = row["Memo"].ToString()
                    });
                }
            }

            return payments;
        }

        /***********************************
         * 加载P机支付方式
         * 
         * *********************************/
        public DataTable loadPayMent()
        {
            // A G row is fanned out into one row per non-RMB currency, each with Id 'A' and the
            // currency's name; without a currency match the row keeps its own Id and CurrId 'RMB'.
            string sqlPayment = string.Format(@"SELECT (case ifnull(b.Id,-1) when -1 then a.Id else 'A' end ) Id,
                                     ifnull(b.Id,'RMB') CurrId ,
                                     ifnull(b.name,a.name) name  FROM PAYMENT A 
                                                            LEFT JOIN Currency B ON A.id='G' and b.id!='RMB'
                                                                 where (PosFlag='1' and a.Id !='U' and a.Id !='V' and a.Id !='W' and a.Id !='X' and a.Name not like '享钱%' ) or
																( a.Id in (select a.Id 
																			 from Payment a 
																   inner join SysSetting b on b.Id = 'Retail_Vip_SmallChangeFlag' and b.Value='0' 
																		where a.Id='V' or a.Id='W')   
																) or
																( a.Id in(select a.Id 
																			from Payment a
																		   inner join SysSetting b on b.Id='Retail_ReceivableAmt_ValueRound' and b.Value!='0' 
																			where a.Id='X' )  
																)
                                or RTRIM(a.Id) like 'X_%' OR RTRIM(a.Id) like 'T_%' or RTRIM(a.Id) in ('1','Z') ");

            // Rows come from four alternatives. The first is methods with PosFlag '1', except U,
            // V, W, X and names with the excluded prefix. The second adds V and W only when
            // Retail_Vip_SmallChangeFlag is '0'. The third adds X only when
            // Retail_ReceivableAmt_ValueRound is not '0'. The last adds any Id matching 'X_%' or
            // 'T_%' (in LIKE, _ is any one character, so 'X' alone does not match), plus '1' and
            // 'Z', whatever their PosFlag. With Currency rows RMB, USD and HKD, the G row yields
            // two rows with Id 'A' and CurrId USD or HKD.
            return ExecuteDataTable_Base(sqlPayment);
        }

        /********************************************
         * 保存支付方式
         * 
         * ********************************************/
        public bool SavePayment(List<string> payIdList)
        {
            // The method returns true or throws, so false is never actually returned.
            bool flag = false;
            //开启事务
            System.Data.SQLite.SQLiteTransaction tran = GetTransaction_Base();
            // Commit and rollback below take no transaction argument, so they act on the
            // transaction the helper opened above; the explicit tran is only passed to each
            // statement.
            try
            {
                // Every method is first hidden, so only the Ids in payIdList stay visible once the
                // transaction commits; an empty list hides them all.
                ExecuteNonQuery_Base(" update Payment set PosFlag='0'; ", tran);

                // Each Id is bound as a parameter. An Id with no matching row updates nothing and
                // raises no error, so it is simply skipped.
                foreach (string ls in payIdList)
                {
                    // orderNum is the 1-based position in the list. IndexOf returns the first
                    // match, so a repeated Id keeps its first position, e.g. [A,B,A] gives A=1,
                    // B=2.
                    ExecuteNonQuery_Base(
                        string.Format(@"update Payment 
                                                set PosFlag='1',
                                                    orderNum='{0}' 
                                              where Id=@Id;", payIdList.IndexOf(ls) + 1), tran,
                        new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@Id", ls) });
                }
                // The commit is reached only after the reset and every per-Id update have run
                // without throwing.
                CommitTransaction_Base();
                flag = true;
            }
            catch (Exception)
            {
                // A failure rolls back the reset together with any partial updates, so visibility
                // is never left half-applied; the exception is then rethrown.
                RollbackTransaction_Base();
                // The bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
            return flag;
        }

        /***************************************
         * 更新支付方式
         * 
         * ************************************/
        public bool checkPayment(Payment entity)
        {
            bool flag = false;
            // checkPayment acts as an upsert keyed on Id: a probe query chooses between updating
            // the existing row and inserting a new one.
            try
            {
                // The scalar is 1 only if a row exists; when there is no row it converts to
                // something other than 1, which leads to the insert.
                if (BaseUtil.VarToInt(ExecuteScalar_Base("select 1 from Payment where Id=@Id",
                    new System.Data.SQLite.SQLiteParameter[] { new System.Data.SQLite.SQLiteParameter("@Id", entity.Id) })) == 1)
                {
                    List<System.Data.SQLite.SQLiteParameter> updateParaList = new List<System.Data.SQLite.SQLiteParameter>();

                    updateParaList.Add(new System.Data.SQLite.SQLiteParameter("@Id", entity.Id));
                    updateParaList.Add(new System.Data.SQLite.SQLiteParameter("@Name", entity.Name));
                    updateParaList.Add(new System.Data.SQLite.SQLiteParameter("@Flag", entity.Flag));
                    updateParaList.Add(new System.Data.SQLite.SQLiteParameter("@Memo", entity.Memo));
                    updateParaList.Add(new System.Data.SQLite.SQLiteParameter("@IsshowNo", entity.IsshowNo));
                    updateParaList.Add(new System.Data.SQLite.SQLiteParameter("@keyName", entity.keyName));
                    updateParaList.Add(new System.Data.SQLite.SQLiteParameter("@PosFlag", entity.PosFlag));
                    // The update binds orderNum as a string, while the insert below binds the int
                    // value.
                    updateParaList.Add(new System.Data.SQLite.SQLiteParameter("@orderNum", Convert.ToString(entity.OrderNum)));

                    // The update sets only these eight columns; OpenMoneyBox, RepeatFlag,
                    // RoundFlag and Integral keep their stored values. The result is true only
                    // when at least one row changed.
                    flag = ExecuteNonQuery_Base(@"update Payment set Name=@Name,Flag=@Flag,Memo=@Memo,IsshowNo=@IsshowNo, 
                                                                keyName=@keyName,PosFlag=@PosFlag,orderNum=@orderNum where Id=@Id;",
                                              updateParaList.ToArray()) > 0;
                }
                else
                {
                    // The insert fills the same eight columns, so OpenMoneyBox, RepeatFlag,
                    // RoundFlag and Integral take the table's defaults for a new row.
                    string sql = "" +
                        string.Format(@"insert into Payment(Id,Name,Flag,Memo,IsshowNo,keyName,PosFlag,orderNum) 
                                                        values(@Id,@Name,@Flag,@Memo,@IsshowNo,@keyName,@PosFlag,@orderNum);");
                    List<System.Data.SQLite.SQLiteParameter> sqlParaList = new List<System.Data.SQLite.SQLiteParameter>();

                    sqlParaList.Add(new System.Data.SQLite.SQLiteParameter("@Id", entity.Id));
                    sqlParaList.Add(new System.Data.SQLite.SQLiteParameter("@Name", entity.Name));
                    sqlParaList.Add(new System.Data.SQLite.SQLiteParameter("@Flag", entity.Flag));
                    sqlParaList.Add(new System.Data.SQLite.SQLiteParameter("@Memo", entity.Memo));
                    sqlParaList.Add(new System.Data.SQLite.SQLiteParameter("@IsshowNo", entity.IsshowNo));
                    sqlParaList.Add(new System.Data.SQLite.SQLiteParameter("@keyName", entity.keyName));
                    sqlParaList.Add(new System.Data.SQLite.SQLiteParameter("@PosFlag", entity.PosFlag));
                    sqlParaList.Add(new System.Data.SQLite.SQLiteParameter("@orderNum", entity.OrderNum));

                    // True only when the insert reports at least one affected row.
                    flag = ExecuteNonQuery_Base(sql, sqlParaList.ToArray()) > 0;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return flag;
        }
    }
}
