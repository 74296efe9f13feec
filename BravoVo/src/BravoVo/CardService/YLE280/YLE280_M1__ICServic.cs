/*
 * Reads, writes, clears and rekeys one sector of a contactless card through the YLE280
 * declarations, keeping all state in static fields. ReadCard, WriteCard and ClearCard each start
 * with InitCard: it opens the port, reads the serial, selects the card and authenticates the
 * sector, first with the default key and then with the configured one. Each then works on the
 * sector's three data blocks and closes the device through ExitIC. Text is stored as
 * default-code-page bytes zero-padded to 16, and read back through a hex round trip that stops at
 * the first NUL. Failures surface as exceptions carrying the driver status rather than as a false
 * return.
 */
using Quanerel.Core;
using JalnoVo;
using BravoVo.App_Code;
using System;
using System.Data;
using System.Text;

namespace BravoVo.CardService.YLE280
{
    /// <summary>
    /// Every member is static, so the port, key, sector and last status persist between calls.
    /// </summary>
    public class YLE280_M1__ICServic
    {
        /// <summary>
        /// Holds YLE280_Open's return value; InitCard goes on only when it is zero and does not
        /// pass it to later calls.
        /// </summary>
        public static int icdev;

        /// <summary>
        /// 读卡打开端口
        /// </summary>
        public static string Pos_CardPort;

        /// <summary>
        /// 扇区
        /// </summary>
        public static int CardArea;
        /// <summary>
        /// ic卡密码
        /// </summary>
        public static string InitPassword;
        /// <summary>
        /// 执行结果
        /// </summary>
        public static int st;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        static bool InitCard(bool isBeep = true)
        {
            // Leaves the card open, selected and authenticated for sector CardArea, which callers
            // must then close with ExitIC. It either returns true or throws.
            try
            {
                // The port setting is loaded once and cached in the static field; later calls
                // reuse it even if the setting changes.
                if (string.IsNullOrEmpty(Pos_CardPort))
                {
                    Pos_CardPort = BufferList.GetSysSettingById("Pos_CardPort").Value;//串口号
                }
                // BaseUtil.VarToInt turns the stored port text into the number passed to the
                // driver; a result of zero counts as success and anything else throws below.
                icdev = YLE280_M1_Common.YLE280_Open(BaseUtil.VarToInt(Pos_CardPort));//打开串口
                Share.Log("IC卡打开设备：icdev:" + icdev.ToString(),true);
                if (icdev == 0)
                {
                    byte[] snr = new byte[10];  //这是在状态回传前，已经知道卡的类型
                    st = YLE280_M1_Common.YLE280_GetSerialNo(snr);//取卡序列号
                    Share.Log("IC卡序列号：icdev:" + st.ToString(), true);
                    if (st == 0)
                    {
                        byte[] cSnr = new byte[10];                    
                        // A fresh buffer is passed, so the serial read just above is not handed to
                        // the select.
                        int select = YLE280_M1_Common.YLE280_SelectCard(cSnr); //选卡
                        Share.Log("IC卡选择卡号：icdev:" + select.ToString(), true);
                        if (select != 0)
                            throw new Exception("选择卡类型失败!异常状态：" + select.ToString());

                        YLE280_M1_Common.YLE280_PlayBuzzer(10);//蜂鸣器响 10*10=100ms
                    }
                    else
                    {
                        throw new Exception("读取卡序列号失败!异常状态：" + st.ToString());
                    }
                }
                else
                {
                    throw new Exception("初始化失败！异常状态：" + icdev.ToString());
                }
                // Like the port, the configured key is fetched and run through StreamUtil.Decrypt
                // only once, then cached in InitPassword for later calls and for ChangeKey.
                if (string.IsNullOrEmpty(InitPassword))
                {
                    InitPassword = BufferList.GetSysSettingById("Vip_ICCard_InitPassword").Value; //IC卡原始密钥
                    InitPassword = StreamUtil.Decrypt(InitPassword, "CHANGEME");
                }
                Share.Log("IC卡密码：icdev:******", true);

                //默认密码
                byte[] keyHex = new byte[6]; //定义密码hex类型
                // The default key string becomes six key bytes that are tried first, so a card
                // still holding that key authenticates without the configured one.
                YLE280_M1_Common.UB_Str2Hex(System.Text.Encoding.Default.GetBytes("FFFFFFFFFFFF"), keyHex);//转换密码为hex
                Share.Log("IC卡密码：keyHex:" + System.Text.Encoding.Default.GetString(keyHex), true);

                //读取扇区
                CardArea = BaseUtil.VarToInt(BufferList.GetSysSettingById("Vip_DischargeCard_Area").Value);
                // CardArea is re-read from settings on every InitCard call, unlike the cached port
                // and key.
                Share.Log("IC卡扇区：keyHex:" + CardArea.ToString(), true);
                YLE280_M1_Common.YLE280_TransKey(CardArea, keyHex); //装载密码
                // Authenticates at block CardArea*4+3, the last of the sector's four blocks. For
                // sector 2 that is block 11, while the data blocks read and written later are 8, 9
                // and 10.
                st = YLE280_M1_Common.YLE280_Authentication(CardArea, CardArea * 4 + 3, 0);   //验证密码
                Share.Log("IC验证密码：keyHex:" + st.ToString(), true);
                // A failed first attempt falls back to the configured key; if both attempts fail,
                // the exception carries the second status.
                if (st != 0)   //如果不符合
                {
                    // Only a result of 1 (a character outside '0'..'f') is rejected here; a key of
                    // the wrong length returns 2 and still goes on to conversion.
                    if (StringHex(InitPassword) == 1)
                    {
                        throw new Exception("读卡密码不符合规则，密码必须在0 ~ 9, a ~ f范围内。");
                    }
                    byte[] pkeyHex = new byte[6]; //定义密码hex类型
                    // Converted the same way as the default key, loaded for the same sector, then
                    // authentication is retried at the same block.
                    YLE280_M1_Common.UB_Str2Hex(System.Text.Encoding.Default.GetBytes(InitPassword), pkeyHex);//转换密码为hex
                    YLE280_M1_Common.YLE280_TransKey(CardArea, pkeyHex);
                    st = YLE280_M1_Common.YLE280_Authentication(CardArea, CardArea * 4 + 3, 0);
                    if (st != 0)
                    {
                        throw new Exception("IC卡密码校验错误!异常状态：" + st.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }
        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="isBeep"></param>
        /// <param name="cardStr1"></param>
        /// <param name="cardStr2"></param>
        /// <param name="cardStr3"></param>
        /// <returns></returns>
        public static bool ReadCard(bool isBeep, ref string cardStr1,ref string cardStr2,ref string cardStr3)
        {
            try
            {
                // The three blocks CardArea*4+0 to +2 go to the three ref strings in order; sector
                // 1 yields blocks 4, 5 and 6. If a later read throws, the strings already assigned
                // keep their new values.
                if (InitCard(isBeep))
                {
                    //读块数据
                    cardStr1 = ReadBlock(CardArea * 4 + 0);
                    cardStr2 = ReadBlock(CardArea * 4 + 1);
                    cardStr3 = ReadBlock(CardArea * 4 + 2);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs even when InitCard throws, so a half-opened device is halted and then
                // closed.
                ExitIC();
            }
            // Returns true whenever no exception escapes.
            return true;
        }
        /// <summary>
        /// 读块转查数据
        /// </summary>
        /// <param name="cardArea"></param>
        /// <returns></returns>
        static string ReadBlock(int cardArea)
        {
            // The driver fills a 30-byte buffer, which UB_Hex2Str turns into two text characters
            // per byte in a 60-byte buffer; HexToStr then turns those pairs back into bytes and
            // text.
            string tmp="";
            try
            {
                int res;
                byte[] readBuff = new byte[30];
                res = YLE280_M1_Common.YLE280_ReadBlock(cardArea, readBuff, 0);

                byte[] strBuff = new byte[60];
                // The conversion runs before the status check, so after a failed read its output
                // is discarded by the throw below.
                YLE280_M1_Common.UB_Hex2Str(readBuff, 30, strBuff);
                if (res != 0)
                    throw new Exception("读数据失败!异常状态：" + res.ToString());
                // If the hex text is 4142 followed by 00 pairs, HexToStr gives "AB", because it
                // cuts at the first NUL.
                tmp = HexToStr(Encoding.ASCII.GetString(strBuff));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return tmp.Trim();
        }

        /// <summary>
        /// 写卡
        /// </summary>
        /// <returns></returns>
        public static bool WriteCard(string cardStr1,string cardStr2,string cardStr3,bool IsFirst=false)
        {
            try
            {
                // With IsFirst, ChangeKey runs after authentication and before the three writes,
                // which go to blocks CardArea*4 to +2 in the same order ReadCard reads them.
                if (InitCard())
                {
                    if (IsFirst)
                    {
                        ChangeKey(CardArea);
                    }
                    WriteBlock(CardArea * 4, cardStr1);
                    WriteBlock(CardArea * 4 + 1, cardStr2);
                    WriteBlock(CardArea * 4 + 2, cardStr3);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Closes the device after success and after any exception from InitCard, ChangeKey
                // or a write.
                ExitIC();
            }
            return true;
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="CardArea"></param>
        /// <param name="value"></param>
        public static bool WriteBlock(int CardArea, string value)
        {
            // Null is treated as empty, and surrounding spaces are removed before encoding.
            value = value == null ? "" : value;
            // Bytes are written in the system default code page, zero-padded to the 16-byte
            // block the driver writes.
            byte[] writeBuff = Encoding.Default.GetBytes(value.Trim());
            // Shorter input is padded with zero bytes and longer input is cut to 16 bytes, so
            // "hello" becomes 5 bytes plus 11 zeros and anything past 16 encoded bytes is lost.
            Array.Resize(ref writeBuff, 16);
            st = YLE280_M1_Common.YLE280_WriteBlock(CardArea, writeBuff, 0);
            if (st != 0)
                throw new Exception("写数据错误异常状态：" + st.ToString());

            // Logged only after the write has returned zero.
            Share.Log("IC卡：CardArea" + CardArea.ToString() + " ReadBuff:" + Encoding.Default.GetString(writeBuff)+ "value:"+value, true);

            return true;
        }

        /// <summary>
        /// 关闭设备
        /// </summary>
        static void ExitIC()
        {
            // The device is closed whatever the halt returns.
            YLE280_M1_Common.YLE280_HaltCard();
            int st = YLE280_M1_Common.YLE280_Close();
            // Logs the Close status; nothing else checks it.
            Share.Log("IC关设备：keyHex:" + st.ToString(), true);
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="CardArea">扇区</param>
        /// <returns></returns>
        public static bool ChangeKey(int CardArea)
        {
            // Converts the configured key as key A, the fixed twelve-character string as key B and
            // a fixed control string, reselects the card and calls ModifyKey in mode 0 on sector
            // CardArea. It relies on InitCard having already loaded InitPassword and authenticated
            // the sector.
            try
            {
                string keyStr = InitPassword;
                // The same check as in InitCard: only code 1 throws.
                if (StringHex(InitPassword) == 1)
                {
                    throw new Exception("密码不符合规则，密码必须在0 ~ 9, a ~ f范围内。");
                }
                byte[] keyAHex = new byte[6];  //用来取得A密码的hex数据
                byte[] keyBHex = new byte[6];  //用来取得B密码的hex数据
                // The control buffer gets eight bytes for an eight-character string, while each
                // key buffer gets six bytes for twelve characters.
                byte[] ctrlHex = new byte[8];  //用来取得控制位的hex
                byte[] keyABuff = System.Text.Encoding.Default.GetBytes(keyStr);

                byte[] keyBBuff = System.Text.Encoding.Default.GetBytes("FFFFFFFFFFFF");
                byte[] ctrlBuff = System.Text.Encoding.Default.GetBytes("FF078069");
                YLE280_M1_Common.UB_Str2Hex(keyABuff, keyAHex);
                YLE280_M1_Common.UB_Str2Hex(keyBBuff, keyBHex);
                YLE280_M1_Common.UB_Str2Hex(ctrlBuff, ctrlHex);
                byte[] cSnr = new byte[10];
                int select = YLE280_M1_Common.YLE280_SelectCard(cSnr); //选卡
                if (select != 0)
                    throw new Exception("选择卡类型失败!异常状态：" + select.ToString());
                st = YLE280_M1_Common.YLE280_ModifyKey(CardArea, keyAHex, keyBHex, ctrlHex, 0);
                if (st != 0)
                    throw new Exception("更改密码错误异常状态：" + st.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        /// <returns></returns>
        public static bool ClearCard()
        {
            try
            {
            // Clearing writes empty strings, which WriteBlock turns into 16 zero bytes per block,
            // so a later ReadCard yields three empty strings.
            if (InitCard())
            {
                // WriteBlock throws rather than returning false, so on a failed write ExitIC in
                // these branches is skipped and the catch below closes the device.
                if (WriteBlock(CardArea * 4, "") && WriteBlock(CardArea * 4 + 1, "") && WriteBlock(CardArea * 4 + 2, ""))
                {
                    ExitIC();
                    return true;
                }
                else
                {
                    ExitIC();
                    return false;
                }
            }
            else
            {
                ExitIC();
                return false;
            }
            }
            catch
            {
                // Closes the device on any exception, including one thrown by InitCard, and the
                // bare throw rethrows it with its stack trace intact.
                ExitIC();
                throw;
            }

        }

        /// <summary>
        /// 查询字符串是否在0-f范围，0:范围内，1：超出范围,2:不是6位
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        static int StringHex(string str)
        {
            // The character test runs before the length test, so "12345g" returns 1, "12345"
            // returns 2 and "1a2b3c" returns 0.
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] < '0' || str[i] > 'f')
                {
                    return 1;
                }
            }

            if (str.Length != 6)
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// 将HEX转字符
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        static string HexToStr(string hexString)
        {
            string strResult="";
            // Spaces are removed before pairing, so "41 42" reads the same as "4142".
            hexString = hexString.Replace(" ", "");
            // An odd count gets one trailing space so that the length divides by two.
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
            {
                // Each pair becomes one byte; the bytes are decoded in the code page used when
                // writing.
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);

            }
            // Decodes with Encoding.Default, the same code page WriteBlock uses to encode.
            strResult = System.Text.Encoding.Default.GetString(returnBytes);
            if (strResult.IndexOf('\0') >= 0)
            {
                // Stopping at the first NUL drops the zero padding that WriteBlock adds to fill
                // the block.
                strResult = strResult.Substring(0, strResult.IndexOf('\0'));
            }
            return strResult;
        }

        public static byte[] snr = new byte[5];
    }
}
