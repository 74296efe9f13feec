using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BravoVo.App_Code;
using JalnoVo;
using MiraRen;
using PelroTor;
using VELTELIX.print;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>
    /// The receipt of a saved sale (VELTELIX PosPrint.RetailEntryToXml), laid out by the POS template
    /// that the PrintType setting names in the POSTemplate table.
    /// </summary>
    [Collection("pos")]
    public class ReceiptTests : SQLiteHelper
    {
        // A 58 mm template: shop name, sheet number, per item its name then qty × price = line total,
        // then the amount due, the pay lines and the change.
        private const string Template = @"<template>
  <top_empty><name>上空行</name><value>0</value></top_empty>
  <top_empty><name>下空行</name><value>0</value></top_empty>
  <top_text><row>1</row><font>10</font><name>[机构]</name><valign>center</valign><width>32</width></top_text>
  <top_data><row>1</row><font>8</font><name>单号：</name><value>Id</value><valign>left</valign><width>32</width><printFlag>1</printFlag></top_data>
  <top_xiao><row>1</row><font>8</font><name>品名</name><value>ItemName</value><valign>left</valign><width>32</width><printFlag>1</printFlag></top_xiao>
  <top_xiao><row>2</row><font>8</font><name>数量</name><value>ActualQty</value><valign>left</valign><width>10</width><printFlag>1</printFlag></top_xiao>
  <top_xiao><row>2</row><font>8</font><name>单价</name><value>ActualPrice</value><valign>right</valign><width>11</width><printFlag>1</printFlag></top_xiao>
  <top_xiao><row>2</row><font>8</font><name>小计</name><value>SubAmt</value><valign>right</valign><width>11</width><printFlag>1</printFlag></top_xiao>
  <pay><row>1</row><font>8</font><name>应付：</name><value>SubAmt</value><valign>left</valign><width>32</width><printFlag>1</printFlag></pay>
  <pay><row>2</row><font>8</font><name>付款</name><value>nameDesc</value><valign>left</valign><width>32</width><printFlag>1</printFlag></pay>
  <pay><row>3</row><font>8</font><name>找零</name><value>zhaolin</value><valign>left</valign><width>32</width><printFlag>1</printFlag></pay>
  <bottom><name>上空行</name><value>0</value></bottom>
  <bottom><name>下空行</name><value>0</value></bottom>
  <bottom_center><name>谢谢惠顾</name><font>8</font><valign>center</valign></bottom_center>
</template>";

        private static void Exec(string sql, params SQLiteParameter[] p)
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base(sql, p);
        }

        [Fact]
        public void SavedSale_PrintsItemsTotalPayLinesAndChange()
        {
            Exec("delete from POSTemplate where Id='7'");
            Exec("insert into POSTemplate(Id,Name,TemplateWidth,XML,SysDefaultFlag,Memo,TempType) values('7','小票','58',@Xml,'0','',0)",
                new SQLiteParameter("@Xml", Template));
            Exec("delete from SysSetting where Id in ('PrintType','Retail_CmdPrint_PrintWidth')");
            Exec("insert into SysSetting(Id,Name,Value) values('PrintType','小票模板','7')");
            Exec("insert into SysSetting(Id,Name,Value) values('Retail_CmdPrint_PrintWidth','纸宽','58')");
            Exec("delete from Branch where Id='0101'");
            Exec("insert into Branch(Id,Name,EInvoiceUrl) values('0101','一号门店','')");
            BufferList.ResetBufferList();
            User.posBranchId = "0101";
            User.posBranchName = "一号门店";
            User.Retail_OpenYs = false;

            Retail sale = new Retail
            {
                Id = "R0101000100001",
                SellWay = "A",
                BranchId = "0101",
                PosId = "01",
                OperId = "1001",
                OperDate = "2026-12-13 10:20:30",
                Amount = 9.5,
                Memo = "",
                RetailEntryList = new List<RetailEntry>
                {
                    new RetailEntry { ItemId = "100001", ItemName = "矿泉水", BarCode = "6900000000017", ActualQty = 2, PrintActualQty = "2", OriginalPrice = 3.5, ActualPrice = 3.5, SubAmt = 7 },
                    new RetailEntry { ItemId = "100002", ItemName = "面包", BarCode = "6900000000024", ActualQty = 1, PrintActualQty = "1", OriginalPrice = 2.5, ActualPrice = 2.5, SubAmt = 2.5 },
                },
                RetailPayList = new List<RetailPay>
                {
                    new RetailPay { PayWay = "A", PayWayName = "人民币", SellWay = "A", PayAmt = 20 },
                    new RetailPay { PayWay = "A", PayWayName = "人民币", SellWay = "D", PayAmt = 10.5 },
                },
            };

            PosPrint print = new PosPrint();
            print.RetailEntryToXml(sale, null);

            // the receipt as the printer reads it: the text of each line element, in order
            string text = string.Join("\n", XElement.Load(print.PrintXmlName).Elements("ele").Select(e => e.Value));
            List<string> words = text.Split(new[] { ' ', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
            Assert.Equal("一号门店", words[0]);
            Assert.Equal("单号：R0101000100001", words[1]);
            int water = words.IndexOf("矿泉水");
            Assert.True(water > 1, text);
            Assert.Equal(new[] { "矿泉水", "2", "3.50", "7.00", "面包", "1", "2.50", "2.50" }, words.Skip(water).Take(8));
            Assert.Equal("9.50", words[words.IndexOf("应付：") + 1]);
            Assert.Equal("20.00", words[words.IndexOf("人民币") + 1]);
            Assert.Equal("10.50", words[words.IndexOf("找零") + 1]);
            Assert.Equal("谢谢惠顾", words.Last());
            // the sale itself is kept beside the receipt, by day, for reprinting
            Assert.True(File.Exists(Path.Combine(System.Windows.Forms.Application.StartupPath, "print", "Retail", "Retail20261213", "R0101000100001.xml")));
        }
    }
}
