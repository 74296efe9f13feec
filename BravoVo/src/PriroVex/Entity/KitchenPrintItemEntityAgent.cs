/*
 * Maps kitchen-print item rows between the server and the local SQLite KitchenPrintItem table, and
 * pulls those rows from the server in pages. Each command property builds a SQLite command once,
 * bound to this agent's entity, and reuses it. Deletes are staged by ItemId in Temp_Deleted and
 * then removed in one statement. Xmlentity chooses a full download when StartRow is zero or less,
 * and an incremental one from the tracing table otherwise. Both kinds send encrypted SQL through
 * ItemClient, turn the FOR XML reply into a list, append it to the shared result field and recurse
 * until a page comes back empty, while MaxCount carries out the highest FlowId seen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using Quanerel.Core;
using CybeLix;
using PelroTor;
using BravoVo;
using System.Data.Common;
using BravoVo.App_Code;

namespace PriroVex.Entity
{
    ///<summary>
    ///厨打商品信息
    ///</summary>
    [ApiClientType(typeof(ItemClient))]
    public class KitchenPrintItemEntityAgent : EntityAgent<KitchenPrintItemEntity>
    {
        /// <summary>
        /// Rows from every recursive download call collect here, and both download methods return
        /// this field. Nothing in this class clears it, so a second download on the same agent also
        /// returns the rows from earlier downloads.
        /// </summary>
        public List<CybeLix.KitchenPrintItemEntity> result = new List<KitchenPrintItemEntity>();
        public KitchenPrintItemEntityAgent(KitchenPrintItemEntity entity)
            : base(entity)
        {
        }

        public override string Name { get { return "厨打商品信息"; } }

        /// <summary>
        /// A record counts as a delete when Func is D in either case. Func must be set, because
        /// ToUpper is called on it directly.
        /// </summary>
        public override bool IsDelete { get { return this.Entity.Func.ToUpper().Equals("D"); } }

        /// <summary>
        /// ItemId is the key text for this record, the same value bound in the Temp_Deleted and
        /// DeleteCommand parameters.
        /// </summary>
        public override string KeyWordValue { get { return this.Entity.ItemId.VarToStr(); } }

        public override IDbCommand TempInsertCommand
        {
            get
            {
                // The command is built on first access and then reused. Entity values are read
                // once, when it is built, so later changes to the entity do not reach the cached
                // command.
                if (_tempInsertCommand == null)
                {
                    _tempInsertCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempInsertCommand.CommandText = "insert into Temp_Deleted(Id) values(@Id) ";
                    _tempInsertCommand.Parameters.Add(new SQLiteParameter("@Id", this.Entity.ItemId.VarToStr()));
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
                    // Removes every KitchenPrintItem whose ItemId was staged in Temp_Deleted by
                    // TempInsertCommand. The left join inside the subquery keeps all Temp_Deleted
                    // rows, so the IN test alone decides which items match.
                    _tempDeleteCommand.CommandText = "delete from KitchenPrintItem where ItemId in (\r\n " +
                                                     "                                                               select Temp_Deleted.Id from Temp_Deleted \r\n " +
                                                     "                                                                       left join KitchenPrintItem on Temp_Deleted"+
                                                     ".Id = KitchenPrintItem.ItemId        \r\n " +
                                                     "                                                               )";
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
                    _deleteAllCmd.CommandText = "delete from KitchenPrintItem ";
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
                    // The six columns and six parameter names must stay in step with the
                    // parameters added below. Every value is bound as text through VarToStr.
                    _insertCommand.CommandText =
                        "insert into KitchenPrintItem("
                        + "  FlowId\r\n"
                        + " ,ItemId\r\n"
                        + " ,ItemBarcode\r\n"
                        + " ,ItemName\r\n"
                        + " ,ItemUnitName\r\n"
                        + " ,Memo\r\n"
                        + " )\r\n"
                        +" values (@FlowId\r\n"
                        + " ,@ItemId\r\n"
                        + " ,@ItemBarcode\r\n"
                        + " ,@ItemName\r\n"
                        + " ,@ItemUnitName\r\n"
                        + " ,@Memo\r\n"
                        + ");";
                    
                    _insertCommand.Parameters.Add(new SQLiteParameter("@FlowId", this.Entity.FlowId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemId", this.Entity.ItemId.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemBarcode", this.Entity.ItemBarcode.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemName", this.Entity.ItemName.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@ItemUnitName", this.Entity.ItemUnitName.VarToStr()));
                    _insertCommand.Parameters.Add(new SQLiteParameter("@Memo", this.Entity.Memo.VarToStr()));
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
                    _deleteCommand.CommandText = "delete from KitchenPrintItem where ItemId=@ItemId;";
                    _deleteCommand.Parameters.Add(new SQLiteParameter("@ItemId", this.Entity.ItemId.VarToStr()));
                }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// PrimaryKeyFieldCode names ItemId, while PrimaryKeyDbCode below names FlowId for this
        /// table.
        /// </summary>
        public override string PrimaryKeyFieldCode
        {
            get
            {
                return "ItemId";
            }
        }

        public override string PrimaryKeyDbCode
        {
            get
            {
                return "FlowId";
            }
        }

        /// <summary>
        /// Does nothing once a sync finishes, whatever the finish type.
        /// </summary>
        public override void OnCompleteSync(OperFinishType finishType)
        {

        }

        #region 商品资料场景
        /// <summary>
        /// 获取xml序列化数据
        /// </summary>
        /// <param name="MaxCount"></param>
        /// <returns></returns>
        public List<KitchenPrintItemEntity> Xmlentity(ref int MaxCount, int StartRow, int RowCount)
        {
            List<KitchenPrintItemEntity> list = new List<KitchenPrintItemEntity>();
            // A start of zero or less means there is no earlier sync point, so the whole table is
            // paged by row number. A positive start is taken as the last FlowId already held, and
            // only later tracing entries are fetched.
            if (StartRow <= 0)
            {
                list = XmlFirstDownLoad(ref MaxCount, StartRow, RowCount);
            }
            else
            {
                list = XmlDownLoad(ref MaxCount, StartRow, RowCount);
            }
            return list;
        }

        public List<KitchenPrintItemEntity> XmlFirstDownLoad(ref int MaxCount, int StartRow, int RowCount)
        {
            // Pages are half-open row-number windows. StartRow 0 and RowCount 500 give enRow 500
            // and select RowId 1 to 500; the recursive call then asks for 501 to 1000, and so on.
            int enRow = StartRow + RowCount;
            //首次请求(将服务器数据检索至客户端)
            string sql = string.Format(@"select * from (
		                                         select row_number() over (order by ItemId ) as RowId,
			                                        LTRIM(RTRIM(REPLACE(REPLACE(KitchenPrintItem.ItemId,CHAR(10),''),CHAR(13),''))) ItemId,
			                                        (select MAX(flowid) from KitchenPrintItemTracing ) as  FlowId,
			                                        KitchenPrintItem.ItemBarcode,
			                                        KitchenPrintItem.ItemName,
                                                        KitchenPrintItem.ItemUnitName,
                                                        KitchenPrintItem.Memo,
			                                        'A' Func from KitchenPrintItem 
                                        ) as T where RowId>{0} and RowId<={1}
                                        for xml path('KitchenPrintItemEntity');", StartRow, enRow);
            // The query above runs on the server. It strips line feeds, carriage returns and outer
            // spaces from ItemId and marks every row with Func A. Every row also gets the same
            // FlowId, the highest one in KitchenPrintItemTracing, so the MaxCount set from this
            // page is that tracing high-water mark.
            Share.Log("-----S请求服务器" + StartRow + "===" + enRow, true);
            // The SQL text is encrypted with StreamUtil.Encrypt before it is sent, and the server
            // call receives only the encrypted string.
            sql = BravoVo.StreamUtil.Encrypt(sql, "YOUR_KEY");

            DataSet ds = new ItemClient().GetFirstTranToXml(new GetFirstTranToXmlRequest { Sql = sql });

            Share.Log("-----E请求服务器", true);
            Share.Log("-----S转化字符串", true);
            // A missing reply, or any table count other than one, ends paging here and returns
            // whatever result already holds.
            if (ds == null || ds.Tables.Count != 1)
            {
                return result;
            }
            // The first column of every row is appended in order and wrapped in an
            // ArrayOfKitchenPrintItemEntity root, the list shape passed to XmlUtil.Deserialize
            // below. This rebuilds the XML whether the server sends it in one row or several.
            StringBuilder builder = new StringBuilder("<ArrayOfKitchenPrintItemEntity>");
            for (int k = 0; k < ds.Tables[0].Rows.Count; k++)
            {
                builder.Append(ds.Tables[0].Rows[k][0].ToString());
            }
            builder.Append("</ArrayOfKitchenPrintItemEntity>");
            // An empty page leaves an empty string rather than a bare root element, and that empty
            // string is what stops the recursion below.
            if (ds.Tables[0].Rows.Count == 0)
            {
                builder.Clear();
            }
            Share.Log("-----E转化字符串", true);
            // The DataSet and the builder are released and collections forced before
            // deserializing, so only the XML string of the page stays referenced.
            ds.Clear();
            ds = null;
            GC.Collect();
            string xmlStr = builder.ToString();
            builder.Clear();
            builder = null;
            GC.Collect();
            if (xmlStr.Length > 0)
            {
                List<KitchenPrintItemEntity> tempKitchenPrintItemEntityList = XmlUtil.Deserialize(typeof(List<KitchenPrintItemEntity>), xmlStr) as List<KitchenPrintItemEntity>;
                if (tempKitchenPrintItemEntityList != null && tempKitchenPrintItemEntityList.Count() > 0)
                {
                    // MaxCount takes the largest FlowId in this page. In a full download every row
                    // carries the same tracing maximum, so MaxCount ends up as that value.
                    MaxCount = tempKitchenPrintItemEntityList.Max(a => a.FlowId);
                    result = result.Concat(tempKitchenPrintItemEntityList).ToList();
                    tempKitchenPrintItemEntityList.Clear();
                    tempKitchenPrintItemEntityList = null;
                    xmlStr = null;
                    GC.Collect();
                    // Recurses with enRow as the next start. The return value is not needed,
                    // because each call appends to the same result field. The chain stops at the
                    // first empty or failed page, and each page adds one stack frame.
                    XmlFirstDownLoad(ref MaxCount, enRow, RowCount);
                }
            }
            return result;
        }

        public List<KitchenPrintItemEntity> XmlDownLoad(ref int MaxCount, int StartRow, int RowCount)
        {
            // Takes the next RowCount tracing entries after FlowId StartRow, in FlowId order, and
            // collapses them to one row per ItemId with the highest FlowId and the largest Func.
            // So D wins over A for an item touched both ways in the page. It then left-joins the
            // current item data, so an item no longer in KitchenPrintItem comes back without its
            // name, barcode, unit or memo.
            string sql = string.Format(@"select KitchenPrintItemTracing.ItemId,
                                                    KitchenPrintItemTracing.FlowId,
				                                    KitchenPrintItem.ItemName,
				                                    KitchenPrintItem.ItemBarcode,
				                                    KitchenPrintItem.ItemUnitName,
                                                    KitchenPrintItem.Memo,    
				                                    KitchenPrintItemTracing.Func
                                                    
													 from ( select ItemId, max(Func) Func ,MAX(FlowId) FlowId 
															  from (select top {0} ItemId, Func,FlowId 
																	  from KitchenPrintItemTracing 
																	 where FlowId>{1} order by FlowId asc
																	) as T group by ItemId
													   ) as KitchenPrintItemTracing
			                            left join  KitchenPrintItem KitchenPrintItem on KitchenPrintItem.ItemId=KitchenPrintItemTracing.ItemId
			                            for xml path('KitchenPrintItemEntity');", RowCount, StartRow);
            Share.Log("-----S请求服务器" + StartRow, true);
            ItemClient client = new ItemClient();
            string newSql = BravoVo.StreamUtil.Encrypt(sql, "YOUR_KEY");
            DataSet ds = client.GetFirstTranToXml(new GetFirstTranToXmlRequest { Sql = newSql });
            Share.Log("-----E请求服务器", true);
            Share.Log("-----S转化字符串", true);
            // Reply handling matches the first download: a missing reply or a wrong table count
            // returns the accumulated result unchanged.
            if (ds == null || ds.Tables.Count != 1)
            {
                return result;
            }
            StringBuilder builder = new StringBuilder("<ArrayOfKitchenPrintItemEntity>");
            for (int k = 0; k < ds.Tables[0].Rows.Count; k++)
            {
                builder.Append(ds.Tables[0].Rows[k][0].ToString());
            }
            builder.Append("</ArrayOfKitchenPrintItemEntity>");
            if (ds.Tables[0].Rows.Count == 0)
            {
                builder.Clear();
            }
            Share.Log("-----E转化字符串", true);
            ds.Clear();
            ds = null;
            GC.Collect();
            string xmlStr = builder.ToString();
            builder.Clear();
            builder = null;
            GC.Collect();
            if (xmlStr.Length > 0)
            {
                List<KitchenPrintItemEntity> tempKitchenPrintItemEntityList = XmlUtil.Deserialize(typeof(List<KitchenPrintItemEntity>), xmlStr) as List<KitchenPrintItemEntity>;
                if (tempKitchenPrintItemEntityList != null && tempKitchenPrintItemEntityList.Count() > 0)
                {
                    // MaxCount becomes the largest FlowId in the page, which the caller can keep
                    // as its next sync point.
                    MaxCount = tempKitchenPrintItemEntityList.Max(a => a.FlowId);
                    result = result.Concat(tempKitchenPrintItemEntityList).ToList();
                    tempKitchenPrintItemEntityList.Clear();
                    tempKitchenPrintItemEntityList = null;
                    xmlStr = null;
                    GC.Collect();
                    // The next page starts after the largest FlowId just received. For example,
                    // StartRow 100 and RowCount 50 over FlowIds 101 to 150 set MaxCount to 150,
                    // and the next call asks for FlowId > 150. Grouping by ItemId happens after
                    // TOP, so a page can hold fewer rows than RowCount.
                    XmlDownLoad(ref MaxCount, MaxCount, RowCount);
                }
            }
            return result;
        }
        #endregion
    }
}
