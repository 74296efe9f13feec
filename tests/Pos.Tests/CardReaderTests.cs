using System;
using BravoVo.App_Code;
using BravoVo.CardService.YLE280;
using MiraRen;
using Xunit;

namespace Pos.Tests
{
    /// <summary>The member card readers (CardService): the reader is opened on the port that the settings name.</summary>
    [Collection("pos")]
    public class CardReaderTests : SQLiteHelper
    {
        [Fact]
        public void YLE280_OpensTheSetPort()
        {
            // YLE280_Open goes to libc's abs (BravoVo.exe.mono.config): the reader answers with the port it is asked for, and not 0 is a failed open.
            string port = BufferList.GetSysSettingById("Pos_CardPort").Value;
            BufferList.UpdateSessting("Pos_CardPort", "3", false);
            try
            {
                string id = "", attribute = "", balance = "";
                Exception e = Assert.ThrowsAny<Exception>(() => YLE280_M1__ICServic.ReadCard(false, ref id, ref attribute, ref balance));
                Assert.Equal("初始化失败！异常状态：3", e.Message);
            }
            finally
            {
                BufferList.UpdateSessting("Pos_CardPort", port, false);
            }
        }
    }
}
