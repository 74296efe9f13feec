using System;
using System.Data;
using System.IO;
using BravoVo.MenuSetting;
using CybeLix;
using MiraRen;
using PelroTor;
using PosApi;
using PriroVex.Service;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>
    /// PriroVex's SyncEngine pulling a master-data list from the /posapi stand-in (stubs/PosApi)
    /// into the Base database, as the "指定同步" run of the sale screen does.
    /// </summary>
    [Collection("pos")]
    public class SyncTests : SQLiteHelper, IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "posscreens-" + Guid.NewGuid().ToString("N"));
        private PosApiServer _server;

        public void Dispose()
        {
            if (_server != null) _server.Stop();
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        private static DataTable Base(string sql)
        {
            CreateConnectionString_Base();
            return ExecuteDataTable_Base(sql);
        }

        /// <summary>The targeted sync named <paramref name="content"/> from the /posapi stand-in seeded with <paramref name="seedJson"/>.</summary>
        private void Sync(string seedJson, string content)
        {
            Directory.CreateDirectory(_dir);
            string seed = Path.Combine(_dir, "seed.json");
            File.WriteAllText(seed, seedJson);
            int port = HeadOffice.FreePort();
            _server = new PosApiServer(new Seed(seed), new Store(Path.Combine(_dir, "store.json")), "", "");
            _server.Start("http://127.0.0.1:" + port + "/");
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            MainMenuForm.isInternet = true;
            User.posBranchId = "0101";
            User.Retail_OpenYs = false;

            new SyncEngine(null, true, false, 4, content).SetServiceReady();
        }

        [Fact]
        public void DownloadedList_IsWrittenLocally_AndTheHighestFlowIdIsKept()
        {
            Sync("{\"Tables\":{\"OverAlllimit\":["
                + "{\"FlowId\":4,\"BranchId\":\"0101\",\"SheetId\":\"PX0001\",\"ItemId\":\"100001\",\"Barcode\":\"6900000000017\",\"OverAlllimitQty\":5,\"ActualQty\":1,\"Func\":\"A\"},"
                + "{\"FlowId\":9,\"BranchId\":\"0101\",\"SheetId\":\"PX0001\",\"ItemId\":\"100002\",\"Barcode\":\"6900000000024\",\"OverAlllimitQty\":2,\"ActualQty\":0,\"Func\":\"A\"}]}}", "GetOverAlllimit");

            DataTable rows = Base("select ItemId, OverAlllimitQty from OverAlllimit order by ItemId");
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("100001", rows.Rows[0]["ItemId"].ToString());
            Assert.Equal(5.0, Convert.ToDouble(rows.Rows[0]["OverAlllimitQty"]));
            Assert.Equal("100002", rows.Rows[1]["ItemId"].ToString());
            Assert.Equal(9L, Convert.ToInt64(Base("select maxFlowId from ts_t_transtype_info where funname='OverAlllimitEntity'").Rows[0][0]));
        }

        [Fact]
        public void ItemSync_OnTheShippedDatabase_BringsTheHeadOfficesItems()
        {
            Sync("{\"Tables\":{\"Item\":[{\"FlowId\":7,\"Id\":\"260001\",\"Name\":\"同步商品\",\"Barcode\":\"6926000000017\",\"ItemClsId\":\"01\",\"UnitId\":\"U1\",\"RetailPrice\":3.5,\"Func\":\"A\"}]}}", "GetItem");

            Assert.Equal("同步商品", Base("select Name from Item where Id='260001'").Rows[0][0].ToString());
            Assert.Equal(7L, Convert.ToInt64(Base("select maxFlowId from ts_t_transtype_info where funname='ItemEntity'").Rows[0][0]));
        }
    }
}
