using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using BravoVo;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.NonBusiness;
using BravoVo.UserControls;
using MiraRen;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The non-business cash entry (FrmNonBusiness) and the colour-size picker.</summary>
    [Collection("pos")]
    public class NonBusinessTests : SQLiteHelper
    {
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private static void Invoke(object o, string name)
        {
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void Confirm_SavesAnUnsentExpense_PrintsItsSlip_AndTheUploadAgentFindsIt()
        {
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from DictTable where DictType='NonBusinessItem'");
            ExecuteNonQuery_Base("insert into DictTable(DictType,OptionId,OptionName) values('NonBusinessItem','01','水电费')");
            // no receipt printer chosen: the slip is only written
            ExecuteNonQuery_Base("delete from SysSetting where Id='PrintType'");
            CreateConnectionString_Sale();
            ExecuteNonQuery_Sale("delete from NonBusinessFlow");
            BufferList.ResetBufferList();
            User.posBranchId = "0101";
            User.posBranchName = "一号门店";
            User.userId = "1001";
            User.userName = "收银员";
            _SysSetting.DutyTime = "2026-12-13 08:00:00";
            MainMenuForm.isInternet = false;
            var answerer = SettingsTests.Answerer();
            try
            {
                using (var form = new FrmNonBusiness())
                {
                    form.Show();
                    Field<ComboBox>(form, "cbxBusinessItem").SelectedValue = "01";
                    Field<Control>(form, "txtAmount").Text = "12.5";
                    Field<Control>(form, "txtMemo").Text = "三月电费";
                    Invoke(form, "btn_Confirm_Click");
                    Assert.Equal("保存成功", MessageBoxWin.LastText);
                    // only the amount is cleared for the next entry
                    Assert.Equal("", Field<Control>(form, "txtAmount").Text);
                }
            }
            finally
            {
                answerer.Dispose();
            }

            CreateConnectionString_Sale();
            DataRow row = ExecuteDataTable_Sale("select * from NonBusinessFlow").Rows.Cast<DataRow>().Single();
            Assert.Equal("01", row["BusinessItemId"].ToString());
            Assert.Equal(12.5, Convert.ToDouble(row["Amount"]));
            Assert.Equal("-1", row["IOFlag"].ToString());
            Assert.Equal("0101", row["BranchId"].ToString());
            Assert.Equal("2026-12-13 08:00:00", row["DutyTime"].ToString());
            Assert.Equal("0", row["TransFlag"].ToString());

            string slip = string.Join("\n", XElement.Load(new VELTELIX.print.PosPrint().PrintXmlName).Elements("ele").Select(e => e.Value.Trim()));
            Assert.Contains("项  目:水电费", slip);
            Assert.Contains("支  出:12.5", slip);
            Assert.Contains("备  注:三月电费", slip);

            var agent = new PriroVex.Entity.NonBusinessFlowEntityAgent(new PriroVex.Entity.NonBusinessFlowEntity());
            var unsent = agent.GetToUploadEntityList().Cast<PriroVex.Entity.NonBusinessFlowEntityAgent>().Single();
            Assert.Equal(-1, unsent.Entity.IOFlag);
            Assert.Equal("01", unsent.Entity.BusinessItemId);
        }
    }
}
