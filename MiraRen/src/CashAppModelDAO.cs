/*
 * Persists CashAppModel rows in a local SQLite table through the SQLiteHelper base, with a full
 * clear, a batch insert and a full read. InsertCashAppModel hands its list to
 * InsertCashAppModelStr. That method grows one SQL text holding an INSERT per item, plus a
 * matching parameter list whose names carry the item index. The whole text then runs in one
 * ExecuteNonQuery_Base call. GetCashAppModelList reads every row back, turning numeric columns
 * through BaseUtil.VarToInt and CreateTime through BaseUtil.VarToDate. Inserting never removes
 * existing rows, so replacing the stored set takes DeleteCashAppModel first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using Quanerel.Core;
using JalnoVo;
namespace MiraRen
{
    public class CashAppModelDAO : SQLiteHelper
    {
        /// <summary>
        /// Removes every row of CashAppModel, sending an empty parameter list. It returns true
        /// whenever the statement runs and passes any exception from the helper on to the caller,
        /// so false is never returned.
        /// </summary>
        public bool DeleteCashAppModel()
        {
            try
            {
                string strDeleteSql = string.Format(" delete from CashAppModel;");
                List<SQLiteParameter> Params = new List<SQLiteParameter>();
                // The table itself stays in place; only its rows are removed, so
                // GetCashAppModelList returns an empty list afterwards.
                SQLiteHelper.ExecuteNonQuery_Base(strDeleteSql, Params.ToArray());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }
        /// <summary>
        /// A null list is skipped and still reports true. Otherwise the batch text and parameters
        /// built by InsertCashAppModelStr go to the database together, and any exception is
        /// rethrown rather than turned into false.
        /// </summary>
        public bool InsertCashAppModel(List<CashAppModel> CashAppModels)
        {
            try
            {
                if (CashAppModels != null)
                {
                    // Must start empty, because InsertCashAppModelStr appends to the text it
                    // receives by ref rather than replacing it.
                    string strDeleteSql = string.Empty;
                    List<SQLiteParameter> Params = InsertCashAppModelStr(CashAppModels, ref strDeleteSql);

                    // All items travel in this single call, so every placeholder in the text must
                    // have its parameter in the array.
                    SQLiteHelper.ExecuteNonQuery_Base(strDeleteSql, Params.ToArray());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        public List<SQLiteParameter> InsertCashAppModelStr(List<CashAppModel> CashAppModels,ref string result)
        {
            List<SQLiteParameter> Params = new List<SQLiteParameter>();
            for (int i = 0; i < CashAppModels.Count; i++)
            {
                // {0} becomes the item index. The column list and VALUES list must stay in the
                // same order, and each placeholder needs a parameter added below with the same
                // suffix.
                result = result + string.Format(@"INSERT INTO CashAppModel (
                               Id,
                                Value,
                                PlugName,
                                AutoUpdateName,
                                FileName1,
                                FileName2,
                                DeleteItem,
                                Match,
                                ConfigureName,
                                CopyRight,
                                ProductName,
                                Reasons,
                                WindowClassName,
                                WindowTitle,
                                Search,
                                Strategy,
                                Other,
                                TriggerTime,
                                PeakPeriod,
                                Probability,
                                XQExecuteFlag,
                                FromInstanceName,
                                DelRegTitle,
                                CreateTime
                           )
                           VALUES (
                               @Id{0},
                                @Value{0},
                                @PlugName{0},
                                @AutoUpdateName{0},
                                @FileName1{0},
                                @FileName2{0},
                                @DeleteItem{0},
                                @Match{0},
                                @ConfigureName{0},
                                @CopyRight{0},
                                @ProductName{0},
                                @Reasons{0},
                                @WindowClassName{0},
                                @WindowTitle{0},
                                @Search{0},
                                @Strategy{0},
                                @Other{0},
                                @TriggerTime{0},
                                @PeakPeriod{0},
                                @Probability{0},
                                @XQExecuteFlag{0},
                                @FromInstanceName{0},
                                @DelRegTitle{0},
                                @CreateTime{0}
                           );", i);
                // Parameter names are built with the same index as the statement text above, so a
                // renamed placeholder must be renamed here too.
                Params.Add(new SQLiteParameter(string.Format("@Id{0}", i), CashAppModels[i].Id));
                Params.Add(new SQLiteParameter(string.Format("@Value{0}", i), CashAppModels[i].Value));
                Params.Add(new SQLiteParameter(string.Format("@PlugName{0}", i), CashAppModels[i].PlugName));
                Params.Add(new SQLiteParameter(string.Format("@AutoUpdateName{0}", i), CashAppModels[i].AutoUpdateName));
                Params.Add(new SQLiteParameter(string.Format("@FileName1{0}", i), CashAppModels[i].FileName1));
                Params.Add(new SQLiteParameter(string.Format("@FileName2{0}", i), CashAppModels[i].FileName2));
                Params.Add(new SQLiteParameter(string.Format("@DeleteItem{0}", i), CashAppModels[i].DeleteItem));
                Params.Add(new SQLiteParameter(string.Format("@Match{0}", i), CashAppModels[i].Match));
                Params.Add(new SQLiteParameter(string.Format("@ConfigureName{0}", i), CashAppModels[i].ConfigureName));
                Params.Add(new SQLiteParameter(string.Format("@CopyRight{0}", i), CashAppModels[i].CopyRight));
                Params.Add(new SQLiteParameter(string.Format("@ProductName{0}", i), CashAppModels[i].ProductName));
                Params.Add(new SQLiteParameter(string.Format("@Reasons{0}", i), CashAppModels[i].Reasons));
                Params.Add(new SQLiteParameter(string.Format("@WindowClassName{0}", i), CashAppModels[i].WindowClassName));
                Params.Add(new SQLiteParameter(string.Format("@WindowTitle{0}", i), CashAppModels[i].WindowTitle));
                Params.Add(new SQLiteParameter(string.Format("@Search{0}", i), CashAppModels[i].Search));
                Params.Add(new SQLiteParameter(string.Format("@Strategy{0}", i), CashAppModels[i].Strategy));
                Params.Add(new SQLiteParameter(string.Format("@Other{0}", i), CashAppModels[i].Other));
                Params.Add(new SQLiteParameter(string.Format("@TriggerTime{0}", i), CashAppModels[i].TriggerTime));
                Params.Add(new SQLiteParameter(string.Format("@PeakPeriod{0}", i), CashAppModels[i].PeakPeriod));
                Params.Add(new SQLiteParameter(string.Format("@Probability{0}", i), CashAppModels[i].Probability));
                Params.Add(new SQLiteParameter(string.Format("@XQExecuteFlag{0}", i), CashAppModels[i].XQExecuteFlag));
                Params.Add(new SQLiteParameter(string.Format("@FromInstanceName{0}", i), CashAppModels[i].FromInstanceName));
                Params.Add(new SQLiteParameter(string.Format("@DelRegTitle{0}", i), CashAppModels[i].DelRegTitle));
                // CreateTime is not taken from the model: each row gets the current local time as
                // text, later parsed back by BaseUtil.VarToDate. DateTime.Now is read once per
                // item, so rows of one batch can differ by a second.
                Params.Add(new SQLiteParameter(string.Format("@CreateTime{0}", i), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            }
            return Params;
        }
        /// <summary>
        /// Returns every stored row as a new list, empty when the table has none. With no ORDER BY,
        /// the row order is whatever SQLite returns.
        /// </summary>
        public List<CashAppModel> GetCashAppModelList()
        {
            List<CashAppModel> Lists = new List<CashAppModel>();
            string strSql = @"   SELECT Id,
                                        Value,
                                        PlugName,
                                        AutoUpdateName,
                                        FileName1,
                                        FileName2,
                                        DeleteItem,
                                        Match,
                                        ConfigureName,
                                        CopyRight,
                                        ProductName,
                                        Reasons,
                                        WindowClassName,
                                        WindowTitle,
                                        Search,
                                        Strategy,
                                        Other,
                                        TriggerTime,
                                        PeakPeriod,
                                        Probability,
                                        XQExecuteFlag,
                                        FromInstanceName,
                                        DelRegTitle,
                                        CreateTime
                                  FROM CashAppModel";

            // The using block closes the reader even if a conversion throws partway through the
            // rows.
            using (IDataReader idrd = SQLiteHelper.ExecuteReader_Base(strSql))
            {
                while (idrd.Read())
                {
                    var Obj = new CashAppModel();
                    // Columns are read by name, so each name here must match the SELECT list
                    // above.
                    Obj.Id = GetString(idrd["Id"]);
                    Obj.Value = GetString(idrd["Value"]);
                    Obj.PlugName = GetString(idrd["PlugName"]);
                    Obj.AutoUpdateName = GetString(idrd["AutoUpdateName"]);
                    Obj.FileName1 = GetString(idrd["FileName1"]);
                    Obj.FileName2 = GetString(idrd["FileName2"]);
                    Obj.DeleteItem = GetString(idrd["DeleteItem"]);
                    // Match, Search, TriggerTime, Probability, XQExecuteFlag and FromInstanceName
                    // are read as integers through BaseUtil.VarToInt; the other text columns go
                    // through GetString.
                    Obj.Match = BaseUtil.VarToInt(idrd["Match"]);
                    Obj.ConfigureName = GetString(idrd["ConfigureName"]);
                    Obj.CopyRight = GetString(idrd["CopyRight"]);
                    Obj.ProductName = GetString(idrd["ProductName"]);
                    Obj.Reasons = GetString(idrd["Reasons"]);
                    Obj.WindowClassName = GetString(idrd["WindowClassName"]);
                    Obj.WindowTitle = GetString(idrd["WindowTitle"]);
                    Obj.Search = BaseUtil.VarToInt(idrd["Search"]);
                    Obj.Strategy = GetString(idrd["Strategy"]);
                    Obj.Other = GetString(idrd["Other"]);
                    Obj.TriggerTime = BaseUtil.VarToInt(idrd["TriggerTime"]);
                    Obj.PeakPeriod = GetString(idrd["PeakPeriod"]);
                    Obj.Probability = BaseUtil.VarToInt(idrd["Probability"]);
                    Obj.XQExecuteFlag = BaseUtil.VarToInt(idrd["XQExecuteFlag"]);
                    Obj.FromInstanceName = BaseUtil.VarToInt(idrd["FromInstanceName"]);
                    Obj.DelRegTitle = GetString(idrd["DelRegTitle"]);
                    Obj.CreateTime = BaseUtil.VarToDate(idrd["CreateTime"]);
                    Lists.Add(Obj);
                }
            }
            return Lists;
        }
    }
}
