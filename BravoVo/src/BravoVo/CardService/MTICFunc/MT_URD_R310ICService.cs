/*
 * Drives a serial-port IC card reader through MT_URD_R310Common calls to read, write, re-key,
 * clear and reset 4442-type member cards. Each public operation starts with InitCard, which opens
 * the port from the Pos_CardPort setting, checks the reader and the card, and unlocks the card
 * with the configured password; if that fails, it tries the factory password and then re-keys the
 * card to the configured one. The classes share state through static fields: the device handle
 * icdev, the last status st, the cached port and password, and QuanerelProduct_Flag. ReadCard sets
 * that flag, and ReadBlock and WriteCard then choose the card layout from it, so a write uses the
 * layout chosen by the last read.
 */
using System;
using System.Text;
using BravoVo.App_Code;

namespace BravoVo.CardService.MTICFunc
{
    public class MT_URD_R310ICService
    {

        /// <summary>
        /// Handle returned by ic_init; a value above zero means the port opened, and every later
        /// native call uses it until ExitIC.
        /// </summary>
        public static int icdev;
        /// <summary>
        /// Port number kept as text; it is loaded from the Pos_CardPort setting only while empty,
        /// then reused for later calls.
        /// </summary>
        public static string Pos_CardPort;
        public static int CardArea;
        /// <summary>
        /// Card password as six hex characters; it is loaded and decrypted from the
        /// Vip_ICCard_InitPassword setting only while empty.
        /// </summary>
        public static string InitPassword;
        /// <summary>
        /// Status of the most recent native call; the code treats zero as success everywhere.
        /// </summary>
        public static int st;
        public static byte[] snr = new byte[5];
        public static bool FirstFlag = false;
        /// <summary>
        /// Selects the split layout, where the card number and the balance are stored in separate
        /// areas; only ReadCard sets it, from its string argument.
        /// </summary>
        public static bool QuanerelProduct_Flag = false;

        #region 初始化IC卡
        /// <summary>
        /// Returns true when the reader and card are ready for protected access; otherwise it
        /// throws with a message naming the step that failed.
        /// </summary>
        private static bool InitCard(bool isBeep = true)
        {
            try
            {
                if (string.IsNullOrEmpty(MT_URD_R310ICService.Pos_CardPort))
                {
                    MT_URD_R310ICService.Pos_CardPort = BravoVo.App_Code.BufferList.GetSysSettingById("Pos_CardPort").Value;
                }
                // Closes any handle left open by an earlier call before opening a new one.
                ExitIC();

                // The port text must parse as a short, such as "3"; the baud rate is fixed at
                // 9600.
                MT_URD_R310ICService.icdev = MT_URD_R310Common.ic_init(Convert.ToInt16(MT_URD_R310ICService.Pos_CardPort), 9600);

                if (MT_URD_R310ICService.icdev > 0)
                {
                    byte[] ver = new byte[20];
                    //读设备版本号
                    st = MT_URD_R310Common.srd_ver(MT_URD_R310ICService.icdev, 18, ver);
                    // A failed version read is treated as the reader not responding.
                    if (st == 0)
                    {
                        if (isBeep)
                        {
                            MT_URD_R310Common.dv_beep(MT_URD_R310ICService.icdev, 10);
                        }
                    }
                    else
                    {
                        throw new Exception("读取设备版本号失败!");
                    }
                }
                else
                {
                    throw new Exception("初始化失败,请检查端口是否占用!");
                }

                st = MT_URD_R310Common.chk_4442(MT_URD_R310ICService.icdev);
                // A nonzero status means there is no card, or the card is not of the 4442 type.
                if (st != 0)
                {
                    throw new Exception("读卡失败或卡类型不符，请核对卡槽内的卡片!");
                }

                byte errCount = 0;
                st = MT_URD_R310Common.rsct_4442(MT_URD_R310ICService.icdev, out errCount);
                // An error counter of zero is treated as a locked card, so no password is
                // presented to it.
                if (errCount == 0)
                {
                    throw new Exception("此卡操作错误3次,已被锁定,不能再使用!");
                }

                if (string.IsNullOrEmpty(MT_URD_R310ICService.InitPassword))
                {
                    MT_URD_R310ICService.InitPassword = BravoVo.App_Code.BufferList.GetSysSettingById("Vip_ICCard_InitPassword").Value;
                    // The stored setting is encrypted; it is decrypted once and the result is
                    // cached in InitPassword.
                    MT_URD_R310ICService.InitPassword = StreamUtil.Decrypt(MT_URD_R310ICService.InitPassword, "<ENCRYPT_KEY>");
                }
                // A 12-character value keeps only its last six characters, so "abcdef123456"
                // becomes "123456"; a 6-character value is used as it is.
                if (MT_URD_R310ICService.InitPassword.Length == 12)
                {
                    MT_URD_R310ICService.InitPassword = MT_URD_R310ICService.InitPassword.Substring(6, 6);
                }


                //校验客户卡密码
                byte[] pwd = new byte[4];
                byte[] ptr = Encoding.Default.GetBytes(MT_URD_R310ICService.InitPassword);
                // The hex text is converted to bytes by asc_hex before it is presented as the
                // card's security code.
                MT_URD_R310Common.asc_hex(ptr, pwd, ptr.Length);
                st = MT_URD_R310Common.csc_4442(MT_URD_R310ICService.icdev, 3, pwd);

                // If the configured code fails, the factory code "ffffff" is tried; a card that
                // still has it is re-keyed below, so later calls pass the first check.
                if (st != 0)
                {
                    //如果客户卡密码错误，先校验出厂密码
                    byte[] pwd2 = new byte[4];
                    byte[] ptr2 = Encoding.Default.GetBytes("ffffff");
                    MT_URD_R310Common.asc_hex(ptr2, pwd2, ptr2.Length);
                    st = MT_URD_R310Common.csc_4442(MT_URD_R310ICService.icdev, 3, pwd2);
                    if (st != 0)
                    {
                        throw new Exception("客户库密码和出厂密码都校验错误!");//客户库密码和出厂密码都校验错误
                    }
                    else
                    {
                        //如果出厂密码可用，将他修改我客户密码
                        byte[] pwd3 = new byte[4];
                        byte[] ptr3 = Encoding.Default.GetBytes(MT_URD_R310ICService.InitPassword);
                        MT_URD_R310Common.asc_hex(ptr3, pwd3, ptr3.Length);
                        // Writes the configured password as the card's new security code.
                        st = MT_URD_R310Common.wsc_4442(MT_URD_R310ICService.icdev, 3, pwd3);
                        if (st != 0)
                        {
                            throw new Exception("出厂密码校验成功，修改客户库密码错误");//出厂密码校验成功，修改客户库密码错误
                        }
                    }

                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }
        #endregion

        #region Key
        /// <summary>
        /// Reads the card and splits its content on '%' into the three ref strings. If the content
        /// is empty or does not split into exactly three parts, the ref values are left unchanged
        /// but true is still returned.
        /// </summary>
        public static bool ReadCard(bool isBeep, ref string cardStr1, ref string cardStr2, ref string cardStr3, string Retail_ICCard_QuanerelProduct_Flag, bool IsFirst = false)
        {
            try
            {
                FirstFlag = IsFirst;

                // The layout choice is kept in a static field, so it also controls later WriteCard
                // calls.
                QuanerelProduct_Flag = (Retail_ICCard_QuanerelProduct_Flag == "1") ? true : false;

                if (InitCard(isBeep))
                {
                    string result = "";
                    if (ReadBlock(isBeep, ref result))
                    {
                        if (!string.IsNullOrEmpty(result))
                        {
                            string[] encryptedCardStr = new string[] { };
                            encryptedCardStr = result.Split('%');
                            if (encryptedCardStr.Length == 3)
                            {
                                cardStr1 = encryptedCardStr[0];
                                cardStr2 = encryptedCardStr[1];
                                cardStr3 = encryptedCardStr[2];
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The port is closed whether the read succeeds or throws.
                ExitIC();
            }
            return true;
        }
        #endregion

        #region 读卡区块数据
        /// <summary>
        /// Appends card text to result, dropping spaces (32) and any character that ASCII encoding
        /// turns into '?' (63), which includes every non-ASCII character. It needs an open handle
        /// from InitCard.
        /// </summary>
        public static bool ReadBlock(bool isBeep, ref string result)
        {
            try
            {
                byte[] readData = new byte[48];

                if (QuanerelProduct_Flag == true)
                {
                    //------------------------------------读卡号---------------------------------//
                    st = MT_URD_R310Common.srd_4442(MT_URD_R310ICService.icdev, 32, 20, readData);
                    // Split layout: the card number is the 20 bytes starting at address 32.
                    if (st != 0)
                    {
                        throw new Exception("读卡号错误");
                    }
                    // The whole 48-byte buffer is decoded here, not just the 20 bytes read; the
                    // zero bytes are removed below.
                    String str = System.Text.Encoding.Default.GetString(readData);

                    for (int i = 0; i < str.Length; i++)
                    {
                        string strall = str.Substring(i, 1);
                        System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                        int byteValue = (((int)asciiEncoding.GetBytes(strall)[0]));
                        if (byteValue != 32 && byteValue != 63)
                        {
                            result = result + strall;
                        }
                    }
                    // Two '%' are appended, so the middle field is empty; a number 123 with a
                    // balance 50.00 gives "123%%50.00".
                    result = result.Replace("\0", "") + "%%";
                    //------------------------------------读余额---------------------------------//
                    st = MT_URD_R310Common.srd_4442(MT_URD_R310ICService.icdev, 32 + 26, 14, readData);
                    // The balance is the 14 bytes at address 58 (32 + 26), so bytes 52 to 57 are
                    // not read in this layout.
                    if (st != 0)
                    {
                        throw new Exception("读余额错误");
                    }
                    // Only the first 14 bytes are decoded, because the rest of the buffer still
                    // holds bytes from the card-number read.
                    String str1 = System.Text.Encoding.Default.GetString(readData, 0, 14).Replace("\0", "");
                    for (int i = 0; i < str1.Length; i++)
                    {
                        string strall = str1.Substring(i, 1);
                        System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                        int byteValue = (((int)asciiEncoding.GetBytes(strall)[0]));
                        if (byteValue != 32 && byteValue != 63)
                        {
                            result = result + strall;
                        }
                    }
                }
                else
                {
                    // Default layout: the whole 48 bytes from address 32 hold the '%'-joined text,
                    // and zero padding is removed below.
                    st = MT_URD_R310Common.srd_4442(MT_URD_R310ICService.icdev, 32, 48, readData);
                    if (st != 0)
                    {
                        throw new Exception("读数据错误");
                    }
                    String str = System.Text.Encoding.Default.GetString(readData).Replace("\0", "");

                    for (int i = 0; i < str.Length; i++)
                    {
                        string strall = str.Substring(i, 1);
                        System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                        int byteValue = (((int)asciiEncoding.GetBytes(strall)[0]));
                        if (byteValue != 32 && byteValue != 63)
                        {
                            result = result + strall;
                        }
                    }

                }


            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }
        #endregion

        #region 写卡
        /// <summary>
        /// Joins the three fields with '%' and writes them in the layout chosen by the last
        /// ReadCard; on a first write it also re-keys the card. Reader and card errors are thrown.
        /// </summary>
        public static bool WriteCard(string cardStr1, string cardStr2, string cardStr3, bool IsFirst = false)
        {
            try
            {
                FirstFlag = IsFirst;
                string encrypted = cardStr1 + "%" + cardStr2 + "%" + cardStr3;

                if (InitCard(false))
                {
                    if (IsFirst)
                    {
                        // ChangeKey runs its own InitCard, which reopens the port, and leaves that
                        // new handle open for the write that follows.
                        ChangeKey();
                    }
                    if (QuanerelProduct_Flag == true)
                    {
                        // The split layout stores only the number and the balance, so cardStr2 is
                        // not written.
                        WriteBlockByCS(cardStr1, cardStr3);
                    }
                    else
                    {
                        if (!WriteBlock(encrypted))
                        {
                            MessageHelper.ShowInfo("写数据错误");
                            ExitIC();
                            return false;
                        }
                    }
                }
                else
                {
                    ExitIC();
                    return false;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The port is closed on every path, including when the write throws.
                ExitIC();
            }
            return true;
        }
        #endregion

        #region 写卡
        /// <summary>
        /// Writes value to the 48-byte block at address 32, treating null as empty. Array.Resize
        /// pads shorter byte data with zeros and cuts longer data, so "" writes 48 zero bytes. The
        /// port is closed afterwards.
        /// </summary>
        public static bool WriteBlock(string value)
        {
            value = value == null ? "" : value;
            byte[] ptr = Encoding.Default.GetBytes(value);
            Array.Resize(ref ptr, 48);


            st = MT_URD_R310Common.swr_4442(MT_URD_R310ICService.icdev, 32, 48, ptr);
            if (st != 0)
            {
                throw new Exception("写数据错误");
            }
            ExitIC();
            return true;
        }

        /// <summary>
        /// Writes the card number as 20 bytes at address 32 and the balance as 14 bytes at address
        /// 58, each padded with zeros or cut to size; these are the same areas ReadBlock's split
        /// path reads back.
        /// </summary>
        public static bool WriteBlockByCS(string cardStr1, string cardStr3)
        {
            cardStr1 = cardStr1 == null ? "" : cardStr1;
            byte[] ptr = Encoding.Default.GetBytes(cardStr1);
            Array.Resize(ref ptr, 20);

            st = MT_URD_R310Common.swr_4442(MT_URD_R310ICService.icdev, 32, 20, ptr);
            if (st != 0)
            {
                throw new Exception("写卡号错误");
            }

            cardStr3 = cardStr3 == null ? "" : cardStr3;
            byte[] ptr2 = Encoding.Default.GetBytes(cardStr3);
            Array.Resize(ref ptr2, 14);

            st = MT_URD_R310Common.swr_4442(MT_URD_R310ICService.icdev, 32 + 26, 14, ptr2);//写余额
            
            if (st != 0)
            {
                throw new Exception("写余额错误");
            }
            ExitIC();
            return true;
        }
        #endregion

        #region 退出IC卡
        /// <summary>
        /// 退出IC卡
        /// </summary>
        private static void ExitIC()
        {
            byte[] cardstatus = new byte[5];
            // Calls ic_exit only when get_status succeeds on the current handle; otherwise the
            // handle is left as it is.
            st = MT_URD_R310Common.get_status(MT_URD_R310ICService.icdev, cardstatus);
            if (st == 0)
                MT_URD_R310Common.ic_exit(MT_URD_R310ICService.icdev);
        }
        #endregion

        #region 更改密码
        /// <summary>
        /// Opens and unlocks the card through InitCard, then writes a new security code: the
        /// configured password, or "ffffff" when RenewCard is true. On success it does not close
        /// the port, so the caller must.
        /// </summary>
        public static bool ChangeKey(bool RenewCard = false)
        {
            try
            {
                if (InitCard(true))
                {
                    byte[] pwd = new byte[4];
                    string Password = MT_URD_R310ICService.InitPassword;
                    if (RenewCard)
                    {
                        Password = "ffffff";
                    }
                    int ret = StringHex(Password);
                    if (ret == 1)
                    {
                        throw new Exception("密码不符合规则，密码必须在0 ~ 9, a ~ f范围内。");
                    }
                    else if (ret == 2)
                    {
                        throw new Exception("明华RD-EB密码必须设置6位。");
                    }
                    // Only a password that passed the character and length checks reaches this
                    // conversion.
                    byte[] ptr = Encoding.Default.GetBytes(Password);

                    MT_URD_R310Common.asc_hex(ptr, pwd, ptr.Length);


                    st = MT_URD_R310Common.wsc_4442(MT_URD_R310ICService.icdev, 3, pwd);
                    if (st != 0)
                    {
                        throw new Exception("更改密码错误");
                    }
                }
                else
                {
                    ExitIC();
                    return false;
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return true;
        }
        #endregion

        #region 清空卡数据
        /// <summary>
        /// Fills the 48-byte data block with zeros and keeps the card password. The block spans
        /// addresses 32 to 79, so it also covers the split layout's number and balance areas.
        /// </summary>
        public static bool ClearCard()
        {
            if (InitCard(true))
            {
                if (!WriteBlock(""))
                {
                    MessageHelper.ShowInfo("清空卡数据错误");
                    ExitIC();
                    return false;
                }
                else
                {
                    ExitIC();
                    return true;
                }
            }
            else
            {
                ExitIC();
                return false;
            }
        }
        #endregion

        #region 重制卡数据
        /// <summary>
        /// Clears the data block as ClearCard does, then sets the security code back to "ffffff",
        /// so the next InitCard on this card takes the factory-password path and re-keys it.
        /// </summary>
        public static bool RenewCard()
        {
            if (InitCard(true))
            {
                if (!WriteBlock(""))
                {
                    MessageHelper.ShowInfo("清空卡数据错误");
                    ExitIC();
                    return false;
                }
                else
                {
                    //更改卡密码为出厂密码
                    ChangeKey(true);
                    // ChangeKey leaves the port open, so it is closed here.
                    ExitIC();
                    return true;
                }
            }
            else
            {
                ExitIC();
                return false;
            }
        }
        #endregion



        #region]密码处理[
        /// <summary>
        /// Returns 1 if any character falls outside '0' to 'f' by character code, 2 if the length
        /// is not 6, and 0 otherwise; the character check runs first, so "zz" returns 1.
        /// </summary>
        private static int StringHex(string str)
        {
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
        #endregion


    }
}
