/*
 * Reads and writes three consecutive 16-byte blocks of one card sector through the HYCS130Common
 * native calls. All state is static and shared: the device handle, the last status, the sector
 * number and the card key, which are loaded from system settings the first time InitCard runs.
 * ReadCard, WriteCard, ClearCard and RenewCard each call InitCard first. InitCard opens the
 * device, selects the card and authenticates the sector with the default key, falling back to the
 * configured key. Text is then turned into hex by StrToHex and written by WriteBlock, or read by
 * ReadBlock and decoded by HexToStr. After that the device is closed with hc_exit. ChangeKey
 * depends on an earlier InitCard having authenticated the sector.
 */
using BravoVo.App_Code;
using System;
using System.Text;

namespace BravoVo.CardService.HYCS130
{
    public class HYCS130ICService
    {
        /// <summary>
        /// Replaced by hc_init on each InitCard; every later native call in this class uses it.
        /// </summary>
        private static IntPtr icdev = System.IntPtr.Zero;
        private static short st;

        public static string Pos_CardPort;

        /// <summary>
        /// Sector number: the data blocks are CardArea*4 through CardArea*4+2, so sector 2 gives
        /// blocks 8, 9 and 10. Zero also means "not loaded", so a configured sector 0 is read from
        /// settings again on every InitCard.
        /// </summary>
        public static byte CardArea = 0;
        /// <summary>
        /// Twelve hex characters once decrypted; cached for the rest of the process.
        /// </summary>
        public static string InitPassword;

        public static Boolean InitCard(bool isBeep = true)
        {
            //版本号
            byte[] ver = new byte[18];
            st = HYCS130Common.srd_ver(icdev, 18, ver);
            if (string.IsNullOrEmpty(Pos_CardPort))
            {
                Pos_CardPort = BufferList.GetSysSettingById("Pos_CardPort").Value;
            }
            // A positive handle counts as success; anything else throws before the card is
            // touched.
            icdev = HYCS130Common.hc_init(100, 9600);  //打开设备
            if (icdev.ToInt32() > 0)
            {
                Int16 nStatus = 0;
                st = HYCS130Common.get_status(icdev, out nStatus);
                if (isBeep)
                {
                    HYCS130Common.dv_beep(icdev, 5);//蜂鸣
                }
            }
            else
            {
                throw new Exception("响应失败!");
            }

            Int16 cardstyle = 0;
            byte mode = 0;
            UInt32 sno = 0;

            //复位
            HYCS130Common.rf_reset(icdev, 3);

            //寻卡
            st = HYCS130Common.rf_request(icdev, 1, out cardstyle);
            // A non-zero status here usually means no card is in the reader's field.
            if (st != 0)
            {
                throw new Exception("请求失败,请确认卡片放在读卡器的感应范围内!");
            }

            // The serial number returned here is what rf_select uses to pick this card.
            st = HYCS130Common.rf_anticoll(icdev, 0, out sno);
            if (st != 0)
            {
                throw new Exception("响应失败!");
            }

            //选卡
            st = HYCS130Common.rf_select(icdev, sno, out mode);
            if (st != 0)
            {
                throw new Exception("寻卡失败!");
            }

            // Settings are read and the key decrypted only while the cached value is empty.
            if (string.IsNullOrEmpty(InitPassword))
            {
                InitPassword = BufferList.GetSysSettingById("Vip_ICCard_InitPassword").Value;
                InitPassword = StreamUtil.Decrypt(InitPassword, "12345679");
            }
            if (CardArea == 0)
            {
                CardArea = Convert.ToByte(BufferList.GetSysSettingById("Vip_DischargeCard_Area").Value);
            }

            string strKey = "ffffffffffff";
            byte[] key = new byte[6];
            // Converts 12 hex characters into the 6 key bytes.
            HYCS130Common.asc_hex(strKey, key, 12);
            //使用1号密钥认证，默认密钥是ffffffffffff
            Byte BytCardBlock = (byte)((CardArea * 4) + 1);
            st = HYCS130Common.rf_authentication_key(icdev, 1, BytCardBlock, key);

            #region 使用初始密码认证
            // A card already rekeyed by ChangeKey rejects the default key. The card is found and
            // selected again before the second attempt, because the failed authentication leaves
            // it unselected.
            if (st != 0)
            {
                HYCS130Common.rf_request(icdev, 1, out cardstyle);
                HYCS130Common.rf_anticoll(icdev, 0, out sno);
                HYCS130Common.rf_select(icdev, sno, out mode);

                string NewPassword = InitPassword;
                byte[] NewKey = new byte[6];
                HYCS130Common.asc_hex(NewPassword, NewKey, 12);
                st = HYCS130Common.rf_authentication_key(icdev, 1, BytCardBlock, NewKey);
                if (st != 0)
                {
                    // Both the default key and the configured key were rejected.
                    throw new Exception("IC卡密码错误!");
                }
            }
            #endregion


            // Failures are reported only through exceptions; this method never returns false.
            return true;
        }

        public static Boolean ReadCard(bool isBeep, ref string cardStr1, ref string cardStr2, ref string cardStr3)
        {
            try
            {
                if (InitCard(isBeep))
                {
                    // The three blocks come back through the ref parameters in block order.
                    cardStr1 = ReadBlock((byte)(CardArea * 4));
                    cardStr2 = ReadBlock((byte)((CardArea * 4) + 1));
                    cardStr3 = ReadBlock((byte)((CardArea * 4) + 2));
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                //退出
                Int16 nStatus = 0;
                // Closes the device only if get_status still reports 0; this runs after both
                // success and failure.
                if (HYCS130Common.get_status(icdev, out nStatus) == 0)
                {
                    HYCS130Common.hc_exit(icdev);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads 16 raw bytes, expands them into 32 ASCII hex characters with hex_asc, decodes
        /// those with HexToStr, and trims the result.
        /// </summary>
        private static string ReadBlock(byte cardArea)
        {
            string str = string.Empty;
            try
            {
                Int16 sstatus;
                int i = 0;
                byte[] rbuff = new byte[16];
                byte[] wbuff = new byte[32];
                for (i = 0; i < 16; i++) rbuff[i] = 0;
                for (i = 0; i < 32; i++) wbuff[i] = 0;

                sstatus = HYCS130Common.rf_read(icdev, cardArea, rbuff);
                if (sstatus != 0)
                {
                    throw new Exception("读数据失败!");
                }
                HYCS130Common.hex_asc(rbuff, wbuff, 16);

                string wbuffstr = ASCIIEncoding.ASCII.GetString(wbuff);
                str = HexToStr(wbuffstr);
            }
            catch (Exception e)
            {
                throw e;
            }
            return str.Trim();
        }

        /// <summary>
        /// When IsFirst is true, the sector key changes to InitPassword before the writes, using
        /// the authentication InitCard just completed.
        /// </summary>
        public static Boolean WriteCard(string cardStr1, string cardStr2, string cardStr3, bool IsFirst = false)
        {
            try
            {
                if (InitCard())
                {
                    if (IsFirst)
                    {
                        //换密钥
                        ChangeKey(false);
                    }
                    WriteBlock((byte)(CardArea * 4), cardStr1);
                    WriteBlock((byte)((CardArea * 4) + 1), cardStr2);
                    WriteBlock((byte)((CardArea * 4) + 2), cardStr3);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                //退出
                Int16 nStatus = 0;
                if (HYCS130Common.get_status(icdev, out nStatus) == 0)
                {
                    HYCS130Common.hc_exit(icdev);
                }
            }
            return true;
        }

        /// <summary>
        /// 修改卡密码
        /// </summary>
        /// <returns></returns>
        public static Boolean ChangeKey(bool RenewCard = false)
        {
            // Must be called while the sector is authenticated, which WriteCard and RenewCard
            // ensure by calling InitCard first. RenewCard=true puts back the default all-f key, so
            // the next InitCard succeeds on its first attempt.
            try
            {
                string NewPassword = InitPassword;
                if (RenewCard)
                {
                    NewPassword = "ffffffffffff";
                }
                byte[] NewKey = new byte[6];
                HYCS130Common.asc_hex(NewPassword, NewKey, 12);

                byte[] KeyData = new byte[6] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };

                //换密钥
                short shStatus = HYCS130Common.rf_changeb3(icdev, CardArea, NewKey, 0, 0, 0, 1, 0, KeyData);
                // A non-zero status leaves the key unchanged and is turned into an exception.
                if (shStatus != 0)
                {
                    throw new Exception("修改IC卡客户库密码失败。");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }

        /// <summary>
        /// Writes zeros over the three data blocks but keeps the card key. The device is closed on
        /// every path, including when opening the card or a write throws.
        /// </summary>
        public static Boolean ClearCard()
        {
            try
            {
            if (InitCard())
            {

                // An empty string becomes 32 zero characters in StrToHex, so each block gets 16
                // zero bytes.
                if (WriteBlock((byte)(CardArea * 4), ""))
                {
                    if (WriteBlock((byte)((CardArea * 4) + 1), ""))
                    {
                        if (WriteBlock((byte)((CardArea * 4) + 2), ""))
                        {
                            HYCS130Common.hc_exit(icdev);
                            return true;
                        }
                    }
                }
                HYCS130Common.hc_exit(icdev);
                return false;
            }
            else
            {
                HYCS130Common.hc_exit(icdev);
                return false;
            }
            }
            catch
            {
                // Uses the same close-if-status-0 rule as ReadCard; the bare throw keeps the
                // original exception and its stack.
                Int16 nStatus = 0;
                if (HYCS130Common.get_status(icdev, out nStatus) == 0)
                {
                    HYCS130Common.hc_exit(icdev);
                }
                throw;
            }
        }

        /// <summary>
        /// 变更卡密码
        /// </summary>
        /// <returns></returns>
        public static Boolean RenewCard()
        {
            try
            {
            if (InitCard())
            {

                if (WriteBlock((byte)(CardArea * 4), ""))
                {
                    if (WriteBlock((byte)((CardArea * 4) + 1), ""))
                    {
                        if (WriteBlock((byte)((CardArea * 4) + 2), ""))
                        {
                            // The key is reset only after all three blocks have been cleared.
                            ChangeKey(true);
                            HYCS130Common.hc_exit(icdev);
                            return true;
                        }
                    }
                }
                HYCS130Common.hc_exit(icdev);
                return false;
            }
            else
            {
                HYCS130Common.hc_exit(icdev);
                return false;
            }
            }
            catch
            {
                Int16 nStatus = 0;
                if (HYCS130Common.get_status(icdev, out nStatus) == 0)
                {
                    HYCS130Common.hc_exit(icdev);
                }
                throw;
            }
        }

        /// <summary>
        /// 写数据块
        /// </summary>
        /// <param name="cardArea"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool WriteBlock(byte cardArea, string value)
        {
            // Null is treated as empty, which produces an all-zero block.
            value = value == null ? "" : value;
            Int16 sstatus;
            int i = 0;
            byte[] wbuffer = new byte[16];
            byte[] rbuffer = new byte[32];
            string strHex = StrToHex(value);

            if (strHex.Length < 32)
            {
                throw new Exception("请正确输入数据，数据长度不对。");
            }

            // A non-hex character sets i to Length+1. The loop increment then makes it Length+2,
            // which fails the check below; clean input ends with i equal to Length.
            for (i = 0; i < strHex.Length; i++)
            {
                if ((((strHex[i] >= '0') && (strHex[i] <= '9')) || ((strHex[i] >= 'a') && (strHex[i] <= 'f')) || ((strHex[i] >= 'A') && (strHex[i] <= 'F'))))
                {
                    //true
                }
                else
                {
                    i = strHex.Length + 1;
                }
            }
            if (i == strHex.Length)
            {
            }
            else
            {
                throw new Exception("数据必须为十六进制数。");
            }
            // The first 32 hex characters become the 16 bytes written to the block.
            HYCS130Common.asc_hex(strHex, wbuffer, 32);
            sstatus = HYCS130Common.rf_write(icdev, cardArea, wbuffer);
            if (sstatus != 0)
            {
                throw new Exception("写数据失败");
            }
            return true;
        }

        #region 16进制数字符串 转 字符串
        /// <summary>
        /// Decodes each pair of hex digits into a byte, turns the bytes into text with
        /// Encoding.Default, and cuts at the first NUL so padding zeros vanish. For example, "4142"
        /// followed by 28 zeros becomes "AB".
        /// </summary>
        private static string HexToStr(string hexString)
        {
            string byteString = "";
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
            {
                //每两位16进制字符转为一个字节
                int byteValue = Convert.ToInt32(hexString.Substring(i * 2, 2), 16);
                returnBytes[i] = (byte)byteValue;
            }
            byteString = System.Text.Encoding.Default.GetString(returnBytes); //转为字符

            int indexNUL = byteString.IndexOf('\0');
            if (indexNUL >= 0)
            {
                byteString = byteString.Substring(0, byteString.IndexOf('\0'));
            }

            return byteString;
        }
        #endregion

        #region 字符串转16进制字符串
        /// <summary> 
        /// 字符串转16进制字符串 
        /// </summary> 
        /// <param name="str"></param> 
        /// <returns></returns> 
        private static string StrToHex(string str)
        {
            string hexString = "";

            // An empty string maps to one all-zero block.
            if (str == "") return "00000000000000000000000000000000";

            // Encoding.Default is the system ANSI code page on .NET Framework. HexToStr uses the
            // same encoding, so reads match writes only on machines with the same code page.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
            for (int i = 0; i < bytes.Length; i++) //逐字节变为16进制字符  
            {
                hexString += bytes[i].ToString("X");
            }

            // Pads on the right with '0' up to 32 characters, so "AB" gives "4142" followed by 28
            // zeros. Longer output is kept as it is.
            for (int i = hexString.Length; i < 32; i++) hexString += "0";    //不超过 32 的补 0

            return hexString;
        }
        #endregion
    }
}
