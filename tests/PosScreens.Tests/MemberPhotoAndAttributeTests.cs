using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using BravoVo.UserControls.VipManage;
using BravoVo.VipForm;
using ElleRio.BaseInfo;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The member attribute dialog (VipProInfo), the member photo window (VipCamera, CameraCapture)
    /// and the face SDK wrapper's reading of the lists the SDK fills (ReadSense.TypeConver).</summary>
    [Collection("pos")]
    public class MemberPhotoAndAttributeTests
    {
        private static List<CustomerPropertyEntity> Attributes()
        {
            return new List<CustomerPropertyEntity>
            {
                new CustomerPropertyEntity { Id = "P1", Name = "爱好", DataType = "文本" },
                new CustomerPropertyEntity { Id = "P2", Name = "积分值", DataType = "数字" },
                new CustomerPropertyEntity { Id = "P3", Name = "尺码", DataType = "单选框", DefaultValue = "S;M;" },
            };
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void Attributes_ShowTheMembersStoredValues_AndSaveTheEditedOnes()
        {
            var office = new HeadOffice(path => path.EndsWith("GetVipProInfoData")
                ? (JToken)new JArray(new JObject { ["VipId"] = "V01", ["P1"] = "读书", ["P2"] = "12.5", ["P3"] = "M" })
                : new JValue(true));
            var answerer = SettingsTests.Answerer();
            try
            {
                MainMenuForm.isInternet = true;
                using (var dialog = new VipProInfo(Attributes(), "V01"))
                {
                    var rows = Field<TableLayoutPanel>(dialog, "VipInfos");
                    var hobby = (TextBoxFlower)rows.Controls["P1"];
                    Assert.Equal("读书", hobby.Text);
                    Assert.Equal("12.5", rows.Controls["P2"].Text);
                    Assert.True(rows.Controls["P3"].Controls.OfType<RadioButton>().Single(r => r.Text == "M").Checked);

                    hobby.Text = "跑步";
                    dialog.saveVipProInfo();
                }

                Assert.Equal("保存成功", MessageBoxWin.LastText);
                var sent = JObject.Parse(office.Requests.Single(r => r.Key == "/posapi/Vip/SaveVipProEntityInfo").Value);
                Assert.Equal("V01", (string)sent["VipId"]);
                Assert.Equal("跑步", (string)sent["Param"]["P1"]);
                Assert.Equal("12.5", (string)sent["Param"]["P2"]);
                Assert.Equal("M", (string)sent["Param"]["P3"]);
            }
            finally
            {
                answerer.Dispose();
                MainMenuForm.isInternet = false;
                office.Dispose();
            }
        }

        /// <summary>A multiple-choice attribute checks the stored options only, not one whose name ends another's.</summary>
        [Fact]
        public void AttributeChoices_CheckOnlyTheStoredOptions()
        {
            var office = new HeadOffice(path => path.EndsWith("GetVipProInfoData")
                ? (JToken)new JArray(new JObject { ["VipId"] = "V01", ["P4"] = "奶茶;" })
                : new JValue(true));
            var answerer = SettingsTests.Answerer();
            try
            {
                MainMenuForm.isInternet = true;
                var drinks = new List<CustomerPropertyEntity> { new CustomerPropertyEntity { Id = "P4", Name = "饮品", DataType = "多选框", DefaultValue = "茶;奶茶;" } };
                using (var dialog = new VipProInfo(drinks, "V01"))
                {
                    var choices = (CheckedListBox)Field<TableLayoutPanel>(dialog, "VipInfos").Controls["P4"];
                    Assert.Equal(new[] { "奶茶" }, choices.CheckedItems.Cast<object>().Select(o => o.ToString()));
                }
            }
            finally
            {
                answerer.Dispose();
                MainMenuForm.isInternet = false;
                office.Dispose();
            }
        }

        [Fact]
        public void AttributeNumber_OutOfFormat_IsRefusedBeforeSaving()
        {
            var answerer = SettingsTests.Answerer();
            try
            {
                MainMenuForm.isInternet = false;
                using (var dialog = new VipProInfo(Attributes(), "V01"))
                {
                    Field<TableLayoutPanel>(dialog, "VipInfos").Controls["P2"].Text = "12345678";
                    dialog.saveVipProInfo();
                }

                Assert.Equal("数字类型自定义属性积分值输入错误", MessageBoxWin.LastText);
            }
            finally
            {
                answerer.Dispose();
            }
        }

        [Fact]
        public void FaceSdkShopList_IsReadFromTheSdksBuffer()
        {
            var shops = new[]
            {
                new ReadSense.shop_t { id = 7, name = "0001" },
                new ReadSense.shop_t { id = 9, name = "0002" },
            };
            int size = Marshal.SizeOf(typeof(ReadSense.shop_t));
            IntPtr buffer = Marshal.AllocHGlobal(size * shops.Length);
            try
            {
                for (int i = 0; i < shops.Length; i++)
                    Marshal.StructureToPtr(shops[i], (IntPtr)((long)buffer + i * size), false);

                ReadSense.shop_t[] read = ReadSense.TypeConver.ToRSShopArray(buffer, shops.Length);

                Assert.Equal(new[] { 7, 9 }, read.Select(s => s.id));
                Assert.Equal(new[] { "0001", "0002" }, read.Select(s => s.name));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
