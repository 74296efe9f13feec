using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using MiraRen;
using PelroTor;
using Xunit;

namespace Pos.Tests
{
    /// <summary>
    /// The POS databases made as the program makes them at start (Program.CopySaleData, then
    /// UpgradeUtil's SQL upgrade), a store registered as the server-settings screen leaves it,
    /// and the master data a sync would have brought: one store, one cashier, a packaged item,
    /// a fresh item sold by weight, an item on a special-price sheet, and the cash payment.
    /// The cashier is logged in through Logins.
    /// </summary>
    public class PosDatabase : SQLiteHelper
    {
        public const string OperId = "1001";
        public const string Password = "123";
        public const string Barcode = "6901234567892";
        public const string FreshItem = "10002";
        public const string PromotionBarcode = "6901234567908";

        public PosDatabase()
        {
            string dir = Path.GetDirectoryName(typeof(SQLiteHelper).Assembly.Location);
            string data = Path.GetDirectoryName(Path.Combine(dir, ConfigurationManager.AppSettings["SQLiteDatabase"]));
            if (Directory.Exists(data)) Directory.Delete(data, true);
            // The log writers grant "Everyone" write on a log folder when they first make it,
            // through Windows ACLs that Mono does not have (PlatformNotSupportedException): the
            // folders are made beforehand, as a second start of the program finds them.
            foreach (Type log in new[] { typeof(MainMenuForm).Assembly.GetType("PriroVex.LogRecorder"), typeof(DorraVik.InterfaceLog) })
            {
                Directory.CreateDirectory((string)log.GetField("LogDir", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            }

            Type program = typeof(MainMenuForm).Assembly.GetType("BravoVo.Program");
            program.GetMethod("CopySaleData", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // UpgradeUtil.UpgradeSql as LoginSync's worker runs it, then UpdateSqlite.
            Type upgrade = typeof(MainMenuForm).Assembly.GetType("BravoVo.UpgradeService.UpgradeUtil");
            upgrade.GetMethod("UpgradeSql").Invoke(null, new object[] { new BackgroundWorker { WorkerReportsProgress = true } });
            upgrade.GetMethod("UpdateSqlite").Invoke(null, null);

            Exec("insert into SysSetting(Id,Name,Value) values('Retail_POSBanchId','POS门店','0101'),('Retail_POSStorageId','POS仓库','0101'),('Retail_PosId','POS机号','01')");
            // The scale labels: 13 digits, "22" + 5-digit item code + 5-digit weight in grams (two
            // integer places) + check digit; amounts with two decimals.
            Exec("insert into SysSetting(Id,Name,Value) values('Fresh_BarCode_Mark','生鲜条码标识','22'),('Fresh_13ScalesCode_Flag','13位码类型','1'),('Fresh_Weight_Int','重量整数位','2'),('Fresh_Money_Decimal','金额小数位','2')");
            Exec("insert into Branch(Id,Name,ParentId,Property,SystemId,ManageScope) values('0101','一号店','01','6','01','')");
            Exec("insert into Unit(Id,Name) values('U1','个'),('U2','kg')");
            Exec("insert into ItemCls(Id,Name,PosSale) values('01','食品','0')");
            Exec(@"insert into Item(Id,Barcode,Name,UnitId,RetailPrice,VipPrice,ItemStatus,StockFlag,FreshFlag,ValuationFlag,POSSalesFlag,DisplayObsoleteFlag,ParentId,ItemClsId)
                   values('100001',@B1,'矿泉水','U1',5.00,4.80,'0','1','0','0','1','0','','01'),
                         ('100002',@B2,'苹果','U2',20.00,20.00,'0','1','1','1','1','0','','01'),
                         ('100003',@B3,'饼干','U1',8.00,8.00,'0','1','0','0','1','0','','01')",
                new SQLiteParameter("@B1", Barcode), new SQLiteParameter("@B2", FreshItem), new SQLiteParameter("@B3", PromotionBarcode));
            Exec(@"insert into Promotion(Id,PromotionFun,PromotionModel,BranchId,VipClsId,BeginDate,EndDate,PromotionFlag,PromotionDayType,WeekdayStr,BeginTime,EndTime,EffectFlag,ApproveFlag,ApproveDate)
                   values('PS01','6','2','','','2000-01-01 00:00:00','2099-12-31 00:00:00','0','0','1111111','0000','2359',1,1,'2024-01-01')");
            Exec("insert into PromotionEntry(SheetId,ItemId,Barcode,PromotionFlag,PromotionPrice,Discount,limitQty,OverAlllimitQty,EffectFlag) values('PS01','100003',@B3,'0',6.50,0,99,0,'1')", new SQLiteParameter("@B3", PromotionBarcode));
            Exec(@"insert into Operator(Id,Name,Password,Status,BranchId,CashierGrant,CashierFlag,DiscountRate)
                   values(@Id,'收银员一',@Pwd,'1','0101',@Grant,'1',100)",
                new SQLiteParameter("@Id", OperId), new SQLiteParameter("@Pwd", Password), new SQLiteParameter("@Grant", new string('1', 120)));
            Exec("insert into Payment(Id,Name,PosFlag) values('A','现金','1')");
            Exec("insert into Currency(Id,Name,ExchangeRate,MaxMoney) values('RMB','人民币',1,0)");
            BufferList.ResetBufferList();

            // LoginSync's last stage, offline: the POS, store and caches from the local database.
            MainMenuForm.isInternet = false;
            User.posBranchId = "0101";
            User.posStorageId = "0101";
            User.posId = "01";
            new BravoVo.UpgradeService.AppStartUtil().LoadlocalhostResources();
            BufferList.ResetBufferList();
            // The main window on load: its settings and caches, then the log-in.
            MainMenuForm.LoadSettings();
            string error = Logins.Login(OperId, Password);
            Assert.Null(error);
        }

        public static void Exec(string sql, params SQLiteParameter[] p)
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base(sql, p);
        }

        public static DataTable Sale(string sql, params SQLiteParameter[] p)
        {
            CreateConnectionString_Sale();
            return ExecuteDataTable_Sale(sql, p);
        }
    }

    [CollectionDefinition("pos")]
    public class PosCollection : ICollectionFixture<PosDatabase> { }
}
