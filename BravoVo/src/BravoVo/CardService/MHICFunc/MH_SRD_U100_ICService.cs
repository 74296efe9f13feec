/*
 * Drives a 4442 memory card through the MH_SRD_U100_Common device calls. It keeps one device
 * handle, status code, port and password in static fields that every method shares. Each public
 * operation starts with InitCard, which closes any earlier handle, reconnects, checks the card
 * type and unlocks the card by presenting "ffffff" and then the configured password. Card data
 * lives in 48 bytes from address 32. WriteBlock stores it as three '%'-joined strings padded with
 * spaces, and ReadBlock reads it back with the spaces stripped. WriteBlock closes the device after
 * a successful write, so any later step that needs the card has to call InitCard again.
 */
using System;
using System.Text;

namespace BravoVo.CardService.MHICFunc
{
    public class MH_SRD_U100_ICService
    {
        /// <summary>
        /// Handle returned by ic_init; a value above 0 means the port opened. Every device call
        /// below uses it, and ExitIC does not reset it, so the last handle stays in the field until
        /// the next InitCard.
        /// </summary>
        public static int icdev = 0;
        /// <summary>
        /// Port text read from the Pos_CardPort setting on first use and then kept. InitCard passes
        /// it through Convert.ToInt16, so text that is not a whole number in the Int16 range makes
        /// InitCard throw.
        /// </summary>
        public static string Pos_CardPort;
        public static int CardArea;
        /// <summary>
        /// Decrypted card password, loaded once and then cached. InitCard cuts a 12-character value
        /// to its last six characters and stores that back, so after the first call the field
        /// normally holds six characters.
        /// </summary>
        public static string InitPassword;
        /// <summary>
        /// Result code of the most recent device call, where 0 means success in every check below.
        /// ExitIC overwrites it, so read it right after the call it belongs to.
        /// </summary>
        public static int st;

        /// <summary>
        /// Connects and unlocks the card, and either returns true or throws an Exception with a
        /// message. The steps run in a fixed order on the handle that ic_init returns: version
        /// read, card type check, then password.
        /// </summary>
        static bool InitCard(bool isBeep = true)
        {
            try
            {
                if (string.IsNullOrEmpty(Pos_CardPort))
                {
                    Pos_CardPort = BravoVo.App_Code.BufferList.GetSysSettingById("Pos_CardPort").Value;
                }
                // Closes a handle left open by an earlier operation before a new one is opened; on
                // the very first call icdev is still 0.
                ExitIC();
                icdev = MH_SRD_U100_Common.ic_init(Convert.ToInt16(Pos_CardPort), 9600);
                // ic_init reports failure with a value of 0 or below, which is raised as a busy or
                // wrong port.
                if (icdev > 0)
                {
                    byte[] sVer = new byte[20];
                    // The version read only proves that the reader answers; sVer is not used
                    // afterwards.
                    st = MH_SRD_U100_Common.srd_ver(icdev, 18, sVer);
                    if (st == 0)
                    {
                        if (isBeep)
                        {
                            MH_SRD_U100_Common.dv_beep(icdev, 30);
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
                // Rejects a missing card, or one of another type, before any password work is
                // done.
                st = MH_SRD_U100_Common.chk_4442(icdev);
                if (st != 0)
                {
                    throw new Exception("读卡失败或卡类型不符，请核对卡槽内的卡片!");
                }
                if (string.IsNullOrEmpty(InitPassword))
                {
                    InitPassword = BravoVo.App_Code.BufferList.GetSysSettingById("Vip_ICCard_InitPassword").Value;
                    InitPassword = Quanerel.Core.StreamUtil.Decrypt(InitPassword, "12345679");
                }
                // Example: a 12-character setting "abcdef123456" becomes "123456". The shorter
                // value is written back to the field, so this cut happens only once.
                if (InitPassword.Length == 12)
                {
                    InitPassword = InitPassword.Substring(6, 6);
                }
                // First tries the literal "ffffff": asc_hex packs the six hex characters into
                // code, and csc_4442 gets 3 as the length, at two characters per byte. A card
                // still on this password unlocks without the configured one.
                byte[] code = new byte[4];
                byte[] init = System.Text.Encoding.Default.GetBytes("ffffff");
                MH_SRD_U100_Common.asc_hex(init, code, init.Length);
                st = MH_SRD_U100_Common.csc_4442(icdev, 3, code);
                // The configured password is validated and presented only when "ffffff" is
                // rejected; a badly formed password throws before the card is touched again.
                if (st != 0)
                {
                    // StringHex returns 1 for a character outside the allowed range and 2 for a
                    // length other than 6.
                    int code_ok = BravoVo.CardService.MHICFunc.MH_SRD_U100_ICService.StringHex(InitPassword);

                    if (code_ok == 1)
                    {
                        //密码不合规则
                        throw new Exception("读卡密码不符合规则，密码必须在0 ~ 9, a ~ f范围内。");

                    }
                    else if (code_ok == 2)
                    {
                        //密码长度不符合规则
                        throw new Exception("明华RD-EB密码必须设置6位。");

                    }
                    byte[] code1 = new byte[4];
                    byte[] code2 = System.Text.Encoding.Default.GetBytes(InitPassword);
                    MH_SRD_U100_Common.asc_hex(code2, code1, code2.Length);//密码值转换代码：需将ascii格式转换为hex格式传入。
                    st = MH_SRD_U100_Common.csc_4442(icdev, 3, code1);
                    // A second rejection ends the operation with a verification error, and
                    // InitCard does not close the handle.
                    if (st != 0)
                    {
                        throw new Exception("IC卡密码校验错误!");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }
        public static byte[] snr = new byte[5];

        /// <summary>
        /// Unlocks the card through InitCard, reads the 48-byte data area and fills the three ref
        /// strings. If the area reads back empty, the strings are left unchanged. Returns true or
        /// throws, and does not close the device.
        /// </summary>
        public static bool ReadCard(bool isBeep, ref string cardStr1, ref string cardStr2, ref string cardStr3)
        {
            try
            {
                if (InitCard(isBeep))
                {
                    string value = "";
                    if (ReadBlock(isBeep, ref value))
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            string[] strArray = new string[0];
                            strArray = value.Split('%');
                            // Exactly three parts matches WriteCard's '%' format. A '%' inside any
                            // written part changes the count and sends the data to the
                            // fixed-offset branch below.
                            if (strArray.Length == 3)
                            {
                                cardStr1 = strArray[0];
                                cardStr2 = strArray[1];
                                cardStr3 = strArray[2];
                            }
                            else
                            {
                                // Fallback layout: a code from 20 bytes at address 32 and a name
                                // from 14 bytes at 58. Example: code "12345678" pads with '*' to
                                // "************12345678", so cardStr1 is "************1234" and
                                // cardStr2 is "5678" followed by "000", "00" and "0", giving
                                // "5678000000".
                                string code = "";
                                MH_SRD_U100_ICService.ReadBlockArea(32, 20, ref code);
                                string name = "";
                                MH_SRD_U100_ICService.ReadBlockArea(58, 14, ref name);
                                string lv = "0".PadLeft(3, '0');
                                string secRuleId = "0".PadLeft(2, '0');
                                string status = "0";
                                string str = code.Trim().PadLeft(20, '*');
                                cardStr1 = str.Substring(0, 16);
                                cardStr2 = str.Substring(16, 4) + lv + secRuleId + status;
                                cardStr3 = name;
                            }
                        }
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
        /// Reads len bytes from address start and appends the kept characters to result, so the
        /// caller must pass an empty string to get only this area. Each character is re-encoded
        /// with ASCIIEncoding, which turns any non-ASCII character into '?' (63). Spaces (32), real
        /// '?' characters and all non-ASCII characters are therefore dropped. A nonzero status
        /// throws.
        /// </summary>
        public static bool ReadBlockArea(int start, int len, ref string result)
        {
            try
            {
                #region 读取4442卡(会员卡，定向卡等) 指定位置字符串 start：起始位置 len：长度
                byte[] area = new byte[len];
                st = MH_SRD_U100_Common.srd_4442(icdev, System.Convert.ToInt16(start), System.Convert.ToInt16(len), area);
                if (st != 0)
                {
                    throw new Exception("读数据错误");
                }
                else
                {
                    string xml = System.Text.Encoding.Default.GetString(area);
                    for (int i = 0; i < xml.Length; i++)
                    {
                        string item = xml.Substring(i, 1);
                        int ascii = new System.Text.ASCIIEncoding().GetBytes(item)[0];
                        if (ascii == 32 || ascii == 63)
                        {
                            continue;
                        }
                        result += item;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Applies the same filter to the fixed 48 bytes at address 32 that WriteBlock fills, which
        /// removes WriteBlock's space padding. A card cleared with WriteBlock("") therefore reads
        /// back as an empty string. Characters are appended, so result must start empty.
        /// </summary>
        public static bool ReadBlock(bool isBeep, ref string result)
        {
            try
            {
                #region 读取4442卡(会员卡，定向卡等)已用字符串

                byte[] area = new byte[48];
                st = MH_SRD_U100_Common.srd_4442(icdev, System.Convert.ToInt16(32), System.Convert.ToInt16(48), area);
                if (st != 0)
                {
                    throw new Exception("读数据错误");
                }
                else
                {
                    string xml = System.Text.Encoding.Default.GetString(area);
                    for (int i = 0; i < xml.Length; i++)
                    {
                        string item = xml.Substring(i, 1);
                        int ascii = new System.Text.ASCIIEncoding().GetBytes(item)[0];
                        if (ascii == 32 || ascii == 63)
                        {
                            continue;
                        }
                        result += item;
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Joins the three parts with '%' and stores them with WriteBlock after a silent InitCard.
        /// With IsFirst, ChangeKey reconnects with a beep and writes InitPassword as the card
        /// password. ChangeKey leaves that connection open, so WriteBlock writes through it.
        /// </summary>
        public static bool WriteCard(string cardStr1, string cardStr2, string cardStr3, bool IsFirst = false)
        {
            try
            {
                string cardStr = cardStr1 + "%" + cardStr2 + "%" + cardStr3;
                if (InitCard(false))
                {
                    if (IsFirst)
                    {
                        ChangeKey();
                    }
                    if (!WriteBlock(cardStr))
                    {
                        MessageHelper.ShowInfo("写数据错误");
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
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Writes exactly 48 bytes at address 32: the Default-encoded text followed by space bytes.
        /// For example, "A%B%C" fills 5 bytes and 43 spaces. Null counts as empty, and text over 48
        /// bytes throws before anything is written.
        /// </summary>
        public static bool WriteBlock(string value)
        {
            value = value == null ? "" : value;
            byte[] data = System.Text.Encoding.Default.GetBytes(value);
            if (data.Length > 48)
            {
                throw new Exception("写数据错误");
            }
            byte[] area = new byte[48];
            for (int i = 0; i < area.Length; i++)
            {
                area[i] = i < data.Length ? data[i] : (byte)32;
            }
            st = MH_SRD_U100_Common.swr_4442(icdev, 32, 48, area);

            if (st != 0)
            {
                throw new Exception("写数据错误");
            }
            // The device is closed after every successful write; a failed write throws above and
            // leaves it open.
            ExitIC();
            return true;
        }

        /// <summary>
        /// Queries the device status first and calls ic_exit only when that query returns 0. The
        /// status value itself is discarded and st is overwritten.
        /// </summary>
        private static void ExitIC()
        {
            short status = 0;
            st = MH_SRD_U100_Common.get_status(icdev, ref status);
            if (st == 0)
            {
                MH_SRD_U100_Common.ic_exit(icdev);
            }
        }

        /// <summary>
        /// Writes the current InitPassword (the default "ffffff" when RenewCard) to the card as its
        /// new password. The card must first pass InitCard's password check.
        /// </summary>
        public static bool ChangeKey(bool RenewCard = false)
        {
            try
            {
                if (InitCard(true))
                {
                    byte[] code = new byte[4];
                    string newpwd = RenewCard ? "ffffff" : InitPassword;
                    // The new password goes through the same StringHex check before asc_hex packs
                    // it; the literal "ffffff" used for RenewCard passes that check.
                    int code_ok = BravoVo.CardService.MHICFunc.MH_SRD_U100_ICService.StringHex(newpwd);

                    if (code_ok == 1)
                    {
                        //密码不合规则
                        throw new Exception("密码不符合规则，密码必须在0 ~ 9, a ~ f范围内。");

                    }
                    else if (code_ok == 2)
                    {
                        //密码长度不符合规则
                        throw new Exception("明华RD-EB密码必须设置6位。");

                    }
                    byte[] code2 = System.Text.Encoding.Default.GetBytes(newpwd);
                    MH_SRD_U100_Common.asc_hex(code2, code, code2.Length);
                    // A nonzero status throws; on success the handle is left open for the caller.
                    st = MH_SRD_U100_Common.wsc_4442(icdev, 3, code);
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
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Unlocks the card with a beep and overwrites the data area with 48 spaces, which
        /// ReadBlock returns as empty text. WriteBlock has already closed the device, so the ExitIC
        /// call here runs the status check again on the same handle.
        /// </summary>
        public static bool ClearCard()
        {
            if (InitCard())
            {
                if (!WriteBlock(""))
                {
                    MessageHelper.ShowInfo("清空卡数据错误");
                    ExitIC();
                    return false;
                }
                ExitIC();
                return true;
            }
            ExitIC();
            return false;
        }

        public static bool RenewCard()
        {
            if (InitCard())
            {
                if (!WriteBlock(""))
                {
                    MessageHelper.ShowInfo("清空卡数据错误");
                    ExitIC();
                    return false;
                }
                // This restores the default password "ffffff" on the card. InitCard connects and
                // presents the configured password again before it is written.
                ChangeKey(true);
                // Closes the connection that ChangeKey opened and left open.
                ExitIC();
                return true;
            }
            ExitIC();
            return false;
        }

        /// <summary>
        /// Returns 1 if any character's code is outside 48..102 ('0' to 'f'), otherwise 2 if the
        /// length is not 6, otherwise 0. The character test runs first: "12345g" gives 1 because
        /// 'g' is 103, "abc" gives 2, and an empty string gives 2.
        /// </summary>
        private static int StringHex(string str)
        {
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] < 48 || str[i] > 102)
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


    }
}
