/*
 * Drives a 4442 memory card through the SRD_U100_Common device calls. It keeps the device handle,
 * port, password and status in static fields and uses a 48-byte data area at address 32. The
 * static IsWrite flag decides whether InitCard presents a password: WriteCard sets it, so writes
 * unlock the card, while reads made with it false skip the password step. ReadCard and WriteCard
 * close the device in finally blocks, so they leave no open handle behind. WriteBlock also closes
 * the device after each successful write.
 */
using System;
using System.Text;

namespace BravoVo.CardService.MHICFunc
{
    public class SRD_U100_ICService
    {
        /// <summary>
        /// Handle from ic_init; a value above 0 means the port opened. ExitIC does not reset it.
        /// </summary>
        public static int icdev = 0;
        public static string Pos_CardPort;
        public static int CardArea;
        /// <summary>
        /// Decrypted password, cached after the first load. InitCard keeps only the last six
        /// characters of a 12-character value and stores them back. RenewCard swaps this field
        /// temporarily to change the card password.
        /// </summary>
        public static string InitPassword;
        /// <summary>
        /// Status of the latest device call, with 0 for success; ExitIC overwrites it.
        /// </summary>
        public static int st;
        /// <summary>
        /// WriteCard sets this to true before InitCard. While it is true, every InitCard call
        /// verifies the password, including the calls made by ChangeKey, ReadCard, ClearCard and
        /// RenewCard.
        /// </summary>
        public static bool IsWrite = false;

        /// <summary>
        /// Connects and checks the card, then returns true or throws. The password steps run only
        /// when IsWrite is true. In that mode a second beep sounds after them when
        /// ICCardService.IsAuto is set, whatever isBeep says.
        /// </summary>
        static bool InitCard(bool isBeep = true)
        {
            try
            {
                if (string.IsNullOrEmpty(Pos_CardPort))
                {
                    Pos_CardPort = BravoVo.App_Code.BufferList.GetSysSettingById("Pos_CardPort").Value;
                }
                // Releases a handle from an earlier operation before reconnecting; on the first
                // call icdev is still 0.
                ExitIC();
                icdev = SRD_U100_Common.ic_init(Convert.ToInt16(Pos_CardPort), 9600);
                // ic_init returns 0 or less on failure, which is reported as a busy or wrong port.
                if (icdev > 0)
                {
                    byte[] sVer = new byte[20];
                    st = SRD_U100_Common.srd_ver(icdev, 18, sVer);
                    if (st == 0)
                    {
                        if (isBeep)
                        {
                            SRD_U100_Common.dv_beep(icdev, 30);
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
                // Stops early when the slot holds no 4442 card.
                st = SRD_U100_Common.chk_4442(icdev);
                if (st != 0)
                {
                    throw new Exception("读卡失败或卡类型不符，请核对卡槽内的卡片!");
                }
                if (string.IsNullOrEmpty(InitPassword))
                {
                    InitPassword = BravoVo.App_Code.BufferList.GetSysSettingById("Vip_ICCard_InitPassword").Value;
                    InitPassword = Quanerel.Core.StreamUtil.Decrypt(InitPassword, "12345679");
                }
                // Example: "abcdef123456" becomes "123456" and is stored back, so the cut happens
                // once. RenewCard relies on this to turn "ffffffffffff" into "ffffff".
                if (InitPassword.Length == 12)
                {
                    InitPassword = InitPassword.Substring(6, 6);
                }
                byte[] code = new byte[4];
                byte[] init = System.Text.Encoding.Default.GetBytes("ffffff");
                SRD_U100_Common.asc_hex(init, code, init.Length);
                // With IsWrite false, InitCard stops here and presents no password. In write mode
                // it presents "ffffff" first, then the validated configured password if that is
                // rejected.
                if (IsWrite)
                {
                    st = SRD_U100_Common.csc_4442(icdev, 3, code);
                    if (st != 0)
                    {
                        int code_ok = BravoVo.CardService.MHICFunc.SRD_U100_ICService.StringHex(InitPassword);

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
                        SRD_U100_Common.asc_hex(code2, code1, code2.Length);//密码值转换代码：需将ascii格式转换为hex格式传入。
                        st = SRD_U100_Common.csc_4442(icdev, 3, code1);
                        // A second rejection throws, and WriteCard's finally block then closes the
                        // device.
                        if (st != 0)
                        {
                            throw new Exception("IC卡密码校验错误!");
                        }
                    }
                    //自动模式下调用嘟嘟音
                    if (BravoVo.ICCardService.IsAuto)
                    {
                        SRD_U100_Common.dv_beep(icdev, 30);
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
        /// Parses the data area in the three-part '%' format, with a fixed-offset fallback. The
        /// finally block closes the device whether the read succeeds or throws. When the area reads
        /// back empty, the ref strings keep their incoming values.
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
                            // A '%' inside any written part moves the count away from 3 and routes
                            // the data to the fallback.
                            if (strArray.Length == 3)
                            {
                                cardStr1 = strArray[0];
                                cardStr2 = strArray[1];
                                cardStr3 = strArray[2];
                            }
                            else
                            {
                                // Fallback: a code from 20 bytes at address 32 and a name from 14
                                // bytes at 58. Example: code "987654321" pads to
                                // "***********987654321". cardStr1 takes the first 16 characters,
                                // "***********98765", and cardStr2 takes the last 4, "4321",
                                // followed by "000000".
                                string code = "";
                                SRD_U100_ICService.ReadBlockArea(32, 20, ref code);
                                string name = "";
                                SRD_U100_ICService.ReadBlockArea(58, 14, ref name);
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
            finally
            {
                ExitIC();
            }
            return true;
        }

        /// <summary>
        /// Reads len bytes at start and appends each character to result unless it re-encodes under
        /// ASCIIEncoding as 32 or 63. ASCIIEncoding maps non-ASCII characters to '?', so spaces,
        /// '?' and non-ASCII characters are all dropped. A nonzero status throws.
        /// </summary>
        public static bool ReadBlockArea(int start, int len, ref string result)
        {
            try
            {
                #region 读取4442卡(会员卡，定向卡等) 指定位置字符串 start：起始位置 len：长度
                byte[] area = new byte[len];
                st = SRD_U100_Common.srd_4442(icdev, System.Convert.ToInt16(start), System.Convert.ToInt16(len), area);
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
        /// Reads the 48-byte area at address 32 and drops spaces, '?' and non-ASCII characters the
        /// same way, which removes WriteBlock's padding. Characters are appended, so result must
        /// start empty.
        /// </summary>
        public static bool ReadBlock(bool isBeep, ref string result)
        {
            try
            {
                #region 读取4442卡(会员卡，定向卡等)已用字符串

                byte[] area = new byte[48];
                st = SRD_U100_Common.srd_4442(icdev, System.Convert.ToInt16(32), System.Convert.ToInt16(48), area);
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
        /// Turns on password verification, optionally rewrites the card password, then writes the
        /// '%'-joined parts. The finally block closes the device on every exit path, even when
        /// WriteBlock has already closed it.
        /// </summary>
        public static bool WriteCard(string cardStr1, string cardStr2, string cardStr3, bool IsFirst = false)
        {
            try
            {
                string cardStr = cardStr1 + "%" + cardStr2 + "%" + cardStr3;
                IsWrite = true;
                if (InitCard(false))
                {
                    if (IsFirst)
                    {
                        // ChangeKey calls InitCard again, so with IsWrite still true the card is
                        // reconnected and verified once more before InitPassword is written as its
                        // password.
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
            finally
            {
                //判断设备状态 然后退出
                ExitIC();
            }
            // Reached only after a normal finish; an exception or an early false return leaves
            // IsWrite true for later calls.
            IsWrite = false;
            return true;
        }

        /// <summary>
        /// Starts from 48 space bytes and copies the Default-encoded text over them, cut to its
        /// first 48 bytes when longer, so over-long text does not throw. For example, "A%B%C" gives
        /// 5 data bytes and 43 spaces. A null value counts as empty.
        /// </summary>
        public static bool WriteBlock(string value)
        {
            value = value == null ? "" : value;
            byte[] source = System.Text.Encoding.Default.GetBytes(value);
            byte[] area = System.Text.Encoding.Default.GetBytes(new string(' ', 48));
            Array.Copy(source, area, Math.Min(source.Length, area.Length));
            st = SRD_U100_Common.swr_4442(icdev, 32, 48, area);

            if (st != 0)
            {
                throw new Exception("写数据错误");
            }
            // Closes the device after a successful write; a failed write throws above without
            // closing.
            ExitIC();
            return true;
        }

        /// <summary>
        /// Calls ic_exit only when get_status on the current handle returns 0. The status value is
        /// discarded and st is overwritten.
        /// </summary>
        private static void ExitIC()
        {
            short status = 0;
            st = SRD_U100_Common.get_status(icdev, ref status);
            if (st == 0)
            {
                SRD_U100_Common.ic_exit(icdev);
            }
        }

        /// <summary>
        /// Reconnects through InitCard with a beep, validates InitPassword with StringHex and
        /// writes it as the card password with wsc_4442. It takes no argument for the default
        /// password, so RenewCard changes InitPassword instead. The handle is left open on success.
        /// </summary>
        public static bool ChangeKey()
        {
            try
            {
                if (InitCard(true))
                {
                    byte[] code = new byte[4];
                    string newpwd = InitPassword;
                    // The check and the written value both use InitPassword as InitCard left it,
                    // which is the six-character form when the value was 12 long.
                    int code_ok = BravoVo.CardService.MHICFunc.SRD_U100_ICService.StringHex(InitPassword);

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
                    SRD_U100_Common.asc_hex(code2, code, code2.Length);
                    st = SRD_U100_Common.wsc_4442(icdev, 3, code);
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
        /// Overwrites the data area with spaces, after which ReadCard finds an empty string and
        /// leaves its outputs unchanged. Whether a password is presented first depends on IsWrite
        /// at the time of the call.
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
                // InitCard trims this value to "ffffff", so ChangeKey writes "ffffff" as the card
                // password. The field is restored to its previous value afterwards.
                string savedPassword = SRD_U100_ICService.InitPassword;
                SRD_U100_ICService.InitPassword = "ffffffffffff";
                try
                {
                    ChangeKey();
                }
                finally
                {
                    SRD_U100_ICService.InitPassword = savedPassword;
                }
                // Closes the connection that ChangeKey opened and left open.
                ExitIC();
                return true;
            }
            ExitIC();
            return false;
        }

        /// <summary>
        /// Returns 1 when any character's code is outside 48..102 ('0' to 'f'), otherwise 2 when
        /// the length is not 6, otherwise 0. For example, "ffffff" gives 0, "fffffff" gives 2, and
        /// "12 456" gives 1 because the space is 32.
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
