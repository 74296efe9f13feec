/*
 * Does the same sector read, write, clear and key-change work as MHICService, but opens the reader
 * over USB with rf_usbopen and closes it with rf_usbclose. InitCard authenticates sector CardArea
 * and stores the handle in the static icdev. ReadCard, WriteCard and ChangeKey then use that
 * handle for block I/O, and ReadCard and WriteCard release it in finally. Each of the three
 * strings fills one 16-byte block, CardArea*4 to CardArea*4+2, as hex of its default-code-page
 * bytes. The handle, key and sector are static, so any calls that run at the same time share them.
 */
using Quanerel.Core;
using BravoVo.App_Code;
using System;
using System.Collections.Generic;
using System.Text;

namespace BravoVo.CardService.MHICFunc
{
    public class MH_RF_U010_ICService
    {
        /// <summary>
        /// USB handle. It stays -1 until rf_usbopen runs, and the finally blocks close it only when
        /// it is positive.
        /// </summary>
        static int icdev = -1;
        /// <summary>
        /// Set from the decrypted setting on each InitCard. It is the fallback key for
        /// authentication and the key ChangeKey writes.
        /// </summary>
        public static string InitPassword;
        /// <summary>
        /// Sector whose first three blocks hold the data. For example, CardArea 5 gives blocks 20,
        /// 21 and 22.
        /// </summary>
        public static int CardArea = 0;

        /// <summary>
        /// Opens the USB reader, beeps if asked, and requests a card with mode 1. It then
        /// authenticates CardArea with the all-F key, and with InitPassword if the card refuses
        /// that. Any failure throws and leaves the handle open for the caller's finally.
        /// </summary>
        private static void InitCard(bool isBeep = true)
        {
            try
            {
                byte[] snr = new byte[30];
                string str_Card_Port = BufferList.GetSysSettingById("Pos_CardPort").Value;// 卡槽类型1为USB端口
                //高速USB
                icdev = MH_RF_U010_Common.rf_usbopen();
                if (icdev <= 0)
                    throw new Exception("打开USB口失败,请检查端口是否占用!");
                if (isBeep)
                {
                    MH_RF_U010_Common.rf_beep(icdev, 5);
                }
                //寻卡
                byte _Mode = 1;
                byte[] _TagType = new byte[5];
                // rf_card returns nonzero when no card is in range.
                if ((MH_RF_U010_Common.rf_card(icdev, _Mode, _TagType)) != 0)
                    throw new Exception("请求失败,请确认卡片放在读卡器的感应范围内。");

                //初始化密码
                InitPassword = StreamUtil.Decrypt(BufferList.GetSysSettingById("Vip_ICCard_InitPassword").Value, "12345679");
                //初始化密码区域
                CardArea = Quanerel.Core.BaseUtil.VarToInt(BufferList.GetSysSettingById("Vip_DischargeCard_Area").Value);
                byte[] _Snr = new byte[17];
                byte[] _Data = new byte[7];
                // Converts the 12 literal hex characters to 6 key bytes and loads them with mode 0
                // for sector CardArea.
                MH_RF_U010_Common.a_hex(System.Text.Encoding.ASCII.GetBytes("ffffffffffff"), _Data, 12);
                MH_RF_U010_Common.rf_load_key(icdev, 0, CardArea, _Data);
                // Nonzero means the all-F key is refused, which is the case for a card whose key
                // ChangeKey has set, so InitPassword is tried next.
                if ((MH_RF_U010_Common.rf_authentication(icdev, 0, CardArea)) != 0)
                {
                    byte[] _intPassword = new byte[17];
                    byte[] _initData = new byte[7];
                    MH_RF_U010_Common.a_hex(System.Text.Encoding.ASCII.GetBytes(InitPassword), _initData, 12);
                    // The card is requested again before the second load and authentication, so
                    // the retry works on a new card selection.
                    MH_RF_U010_Common.rf_card(icdev, _Mode, _TagType);
                    MH_RF_U010_Common.rf_load_key(icdev, 0, CardArea, _initData);
                    if ((MH_RF_U010_Common.rf_authentication(icdev, 0, CardArea)) != 0)
                    {
                        throw new Exception("IC卡密码错误!");
                    }
                }
                // Confirmation beep in automatic mode, reached only after one of the keys has been
                // accepted.
                if (ICCardService.IsAuto)
                {
                    MH_RF_U010_Common.rf_beep(icdev, 5);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the three data blocks in ascending order into the three ref strings. They are
        /// assigned only after all reads succeed, so on a throw the caller keeps its values. It
        /// returns true or throws.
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
                    // Each block is 16 bytes. hex_a turns them into 32 hex characters, which
                    // HexToStr decodes and cuts at the first NUL.
                    if ((MH_RF_U010_Common.rf_read(icdev, n, buffer)) != 0)
                        throw new Exception("读数据失败!");
                    MH_RF_U010_Common.hex_a(buffer, _Snr, 16);
                    string temp = System.Text.Encoding.ASCII.GetString(_Snr);
                    // For example, a block holding 41 42 and fourteen zero bytes reads as "4142"
                    // and 28 zeros, which decodes to "AB".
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
                // InitCard may throw after opening the USB port, so the close runs here for any
                // positive handle.
                if (icdev > 0)
                {
                    MH_RF_U010_Common.rf_usbclose(icdev);
                }
            }
            return flag;
        }

        /// <summary>
        /// Writes cardStr1 to cardStr3 into the three blocks. A null string is written as empty,
        /// which gives 32 zero digits and clears the block. With IsFirst, ChangeKey runs first on
        /// the open handle, and RenewCard chooses the key it writes. It returns true or throws, and
        /// blocks written before a failure stay written.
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
                    string tempStr = StrToHex(dic[i]);
                    // Text needing more than 32 hex digits cannot fit a 16-byte block and is
                    // rejected.
                    if (tempStr.Length > 32)
                    {
                        throw new Exception("请正确输入数据，数据长度不对。");
                    }
                    // The loop breaks at the first character that is not 0-9, a-f or A-F. j equals
                    // the length only if every character passed.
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
                    // a_hex packs the 32 digits into the 16-byte buffer that rf_write stores. For
                    // example, "41" then 30 zeros becomes 41 followed by fifteen zero bytes.
                    MH_RF_U010_Common.a_hex(System.Text.Encoding.ASCII.GetBytes(tempStr), buffer, 32);
                    if (MH_RF_U010_Common.rf_write(icdev, n, buffer) != 0)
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
                    MH_RF_U010_Common.rf_usbclose(icdev);
                }
            }
            return flag;
        }

        /// <summary>
        /// Does not open the reader. It relies on the device opened and authenticated by InitCard
        /// in the same call. It writes the InitPassword key (the default ffffffffffff with RenewCard)
        /// as key A of sector CardArea and six 0xFF bytes as key B.
        /// </summary>
        public static bool ChangeKey(bool RenewCard = false)
        {
            try
            {
                byte[] currPassword = System.Text.Encoding.ASCII.GetBytes(RenewCard ? "ffffffffffff" : InitPassword);
                byte[] CurrKey = new byte[6];
                byte[] NewKey = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff }; ;
                MH_RF_U010_Common.a_hex(currPassword, CurrKey, 12);
                if (MH_RF_U010_Common.rf_changeb3(icdev, CardArea, CurrKey, 0, 0, 0, 1, 0, NewKey) != 0)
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

        /// <summary>
        /// Clears the three blocks to zero bytes without changing any key.
        /// </summary>
        public static bool ClearCard()
        {
            return WriteCard("", "", "", false);
        }
        /// <summary>
        /// Writes zero to the three blocks, and with IsFirst and RenewCard set has ChangeKey write
        /// the all-F key. It returns true unless something throws.
        /// </summary>
        public static bool RenewCard()
        {
            WriteCard("", "", "", true, true);
            return true;
        }

        /// <summary>
        /// Turns two hex digits into one byte each, decodes the bytes in the default code page as
        /// StrToHex encodes them, and drops everything from the first NUL on.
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
        /// Turns each default-code-page byte into uppercase hex and right-pads with '0' to 32
        /// digits. For example, "AB" gives "4142" and 28 zeros, and an empty string gives 32 zeros
        /// directly. Longer output is returned as it is for WriteCard to reject.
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
