using System;
using System.Text;
using System.Collections.Generic;
using Quanerel.Core;
using BravoVo.App_Code;

namespace BravoVo.CardService.MTICFunc
{
    /// <summary>
    /// Driver for the serial reader. It uses the same sector layout, key handling and field
    /// encoding as the USB driver. State is static, so calls must not overlap.
    /// </summary>
    public class MTICService //满泰矽谷 (mwrf32), same sector layout as MHICService
    {
        static int icdev = -1;
        public static string InitPassword;
        public static int CardArea = 0;

        /// <summary>
        /// Opens the serial port from Pos_CardPort at 9600 baud, selects the card and authenticates
        /// sector CardArea. The device stays open for the caller, which closes it with rf_exit.
        /// </summary>
        private static void InitCard(bool isBeep = true)
        {
            try
            {
                byte[] snr = new byte[30];
                icdev = MTCommon.rf_init((short)BaseUtil.VarToInt(BufferList.GetSysSettingById("Pos_CardPort").Value), 9600);
                if (icdev <= 0)
                    throw new Exception("打开串口失败,请检查端口是否占用!");
                if (isBeep)
                {
                    MTCommon.rf_beep(icdev, 5);
                }
                //寻卡
                byte _Mode = 1;
                byte[] _TagType = new byte[5];
                if ((MTCommon.rf_card(icdev, _Mode, _TagType)) != 0)
                    throw new Exception("请求失败,请确认卡片放在读卡器的感应范围内。");

                //初始化密码
                InitPassword = StreamUtil.Decrypt(BufferList.GetSysSettingById("Vip_ICCard_InitPassword").Value, "12345679");
                //初始化密码区域
                CardArea = BaseUtil.VarToInt(BufferList.GetSysSettingById("Vip_DischargeCard_Area").Value);
                byte[] _Snr = new byte[17];
                byte[] _Data = new byte[7];
                // The 12 hex characters pack into 6 key bytes. This key is tried before
                // InitPassword.
                MTCommon.a_hex(System.Text.Encoding.ASCII.GetBytes("ffffffffffff"), _Data, 12);
                MTCommon.rf_load_key(icdev, 0, CardArea, _Data);
                if ((MTCommon.rf_authentication(icdev, 0, CardArea)) != 0)
                {
                    byte[] _intPassword = new byte[17];
                    byte[] _initData = new byte[7];
                    MTCommon.a_hex(System.Text.Encoding.ASCII.GetBytes(InitPassword), _initData, 12);
                    // The card is requested again before the second key is loaded, so the retry
                    // works on a fresh selection.
                    MTCommon.rf_card(icdev, _Mode, _TagType);
                    MTCommon.rf_load_key(icdev, 0, CardArea, _initData);
                    if ((MTCommon.rf_authentication(icdev, 0, CardArea)) != 0)
                    {
                        throw new Exception("IC卡密码错误!");
                    }
                }
                if (ICCardService.IsAuto)
                {
                    MTCommon.rf_beep(icdev, 5);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads blocks CardArea*4, +1 and +2. Example: CardArea 3 reads blocks 12, 13 and 14. Each
        /// block's 16 bytes become 32 hex characters, and HexToStr turns them into text cut at the
        /// first zero byte.
        /// </summary>
        public static bool ReadCard(bool isBeep, ref string cardStr1, ref string cardStr2, ref string cardStr3)
        {
            bool flag = false;
            try
            {
                InitCard(isBeep);
                List<int> cardArea = new List<int>();
                cardArea.Add(CardArea * 4);
                cardArea.Add((CardArea * 4 + 1));
                cardArea.Add((CardArea * 4 + 2));
                List<string> resultArray = new List<string>();
                foreach (int n in cardArea)
                {
                    int i;
                    byte[] buffer = new byte[16];
                    byte[] _Snr = new byte[32];
                    for (i = 0; i < 16; i++)
                        buffer[i] = 0;
                    for (i = 0; i < 32; i++)
                        _Snr[i] = 0;
                    if ((MTCommon.rf_read(icdev, n, buffer)) != 0)
                        throw new Exception("读数据失败!");
                    MTCommon.hex_a(buffer, _Snr, 16);
                    string temp = System.Text.Encoding.ASCII.GetString(_Snr);
                    resultArray.Add(HexToStr(temp));
                }
                cardStr1 = resultArray[0];
                cardStr2 = resultArray[1];
                cardStr3 = resultArray[2];

                flag = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (icdev > 0)
                {
                    MTCommon.rf_exit(icdev);
                }
            }
            return flag;
        }

        /// <summary>
        /// One 16-byte block per field, in the blocks ReadCard reads. Null or empty fields zero
        /// their block. With IsFirst the sector key is changed before writing.
        /// </summary>
        public static bool WriteCard(string cardStr1, string cardStr2, string cardStr3, bool IsFirst = false, bool RenewCard = false)
        {
            bool flag = false;
            try
            {
                InitCard(false);
                if (IsFirst)
                {
                    ChangeKey(RenewCard);
                }
                Dictionary<int, string> dic = new Dictionary<int, string>();
                dic.Add(CardArea * 4, (cardStr1 == null ? "" : cardStr1));
                dic.Add((CardArea * 4 + 1), (cardStr2 == null ? "" : cardStr2));
                dic.Add((CardArea * 4 + 2), (cardStr3 == null ? "" : cardStr3));
                foreach (int i in dic.Keys)
                {
                    int n, j;
                    byte[] buffer = new byte[16];
                    byte[] _Snr = new byte[32];
                    // Example: "AB" gives "4142" followed by 28 zeros, packed by a_hex into 16
                    // bytes.
                    string tempStr = StrToHex(dic[i]);
                    if (tempStr.Length > 32)
                    {
                        throw new Exception("请正确输入数据，数据长度不对。");
                    }
                    for (j = 0; j < tempStr.Length; j++)
                    {
                        if (!(((tempStr[j] >= '0') && (tempStr[j] <= '9')) || ((tempStr[j] >= 'a') && (tempStr[j] <= 'f')) || ((tempStr[j] >= 'A') && (tempStr[j] <= 'F'))))
                        {
                            break;
                        }
                    }
                    if (j != tempStr.Length)
                    {
                        throw new Exception("数据必须为十六进制数。");
                    }
                    n = i;
                    MTCommon.a_hex(System.Text.Encoding.ASCII.GetBytes(tempStr), buffer, 32);
                    if (MTCommon.rf_write(icdev, n, buffer) != 0)
                    {
                        throw new Exception("写数据失败");
                    }
                }
                flag = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (icdev > 0)
                {
                    MTCommon.rf_exit(icdev);
                }
            }
            return flag;
        }

        /// <summary>
        /// Works on the device and sector that InitCard left open and authenticated. It writes the
        /// InitPassword key (the default ffffffffffff with RenewCard) as the sector's key A and six
        /// 0xFF bytes as key B.
        /// </summary>
        public static bool ChangeKey(bool RenewCard = false)
        {
            try
            {
                byte[] currPassword = System.Text.Encoding.ASCII.GetBytes(RenewCard ? "ffffffffffff" : InitPassword);
                byte[] CurrKey = new byte[6];
                byte[] NewKey = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff }; ;
                MTCommon.a_hex(currPassword, CurrKey, 12);
                if (MTCommon.rf_changeb3(icdev, CardArea, CurrKey, 0, 0, 0, 1, 0, NewKey) != 0)
                {
                    throw new Exception("修改IC卡客户库密码失败。");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        public static bool ClearCard()
        {
            return WriteCard("", "", "", false);
        }
        public static bool RenewCard()
        {
            WriteCard("", "", "", true, true);
            return true;
        }

        /// <summary>
        /// Two hex digits per byte, decoded in the default code page as StrToHex encodes them;
        /// everything from the first NUL on is dropped.
        /// </summary>
        private static string HexToStr(string hexString)
        {
            string resultData = "";
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
            {
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }
            resultData = System.Text.Encoding.Default.GetString(returnBytes);
            if (resultData.IndexOf('\0') >= 0)
            {
                resultData = resultData.Substring(0, resultData.IndexOf('\0'));
            }
            return resultData;
        }
        /// <summary>
        /// Hex of the default-code-page bytes, right-padded with '0' to 32 characters. Empty text
        /// gives 32 zeros.
        /// </summary>
        private static string StrToHex(string str)
        {
            string messResult = "";
            if (str == "")
            {
                return "00000000000000000000000000000000";
            }
            Byte[] buffer = System.Text.Encoding.Default.GetBytes(str);
            for (int i = 0; i < buffer.Length; i++)
            {
                messResult += buffer[i].ToString("X");
            }
            for (int i = messResult.Length; i < 32; i++)
            {
                messResult += "0";
            }
            return messResult;
        }


    }
}
