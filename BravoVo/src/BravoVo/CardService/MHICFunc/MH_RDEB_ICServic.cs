/*
 * Reads, writes, clears and re-keys a memory card through the static MH_RDEB_Common calls. The
 * device handle, port, password and last status code sit in static fields that the methods share.
 * Each public operation starts with InitCard, which releases any open handle, opens the port at
 * 9600 baud, checks the reader version and card type, and authenticates with "ffffff" or the
 * configured password. Card data occupies 48 bytes at address 32. It is written as three strings
 * joined by '%' and padded with spaces, and read back with spaces and '?' dropped. ExitIC closes
 * the handle, and failures reach callers as exceptions.
 */
using System;

using BravoVo.App_Code;


namespace BravoVo.CardService.MHICFunc
{

    /// <summary>
    /// 明华RD-EB IC卡读写服务
    /// </summary>
    public class MH_RDEB_ICServic
    {
        /// <summary>
        /// 保存的设备ID
        /// </summary>
        public static int icdev;

        /// <summary>
        /// IC卡串口端口
        /// </summary>
        public static string Pos_CardPort;


        /// <summary>
        /// IC卡当前区
        /// </summary>
        public static int CardArea;

        /// <summary>
        /// IC卡初始密码
        /// </summary>
        public static string InitPassword;

        /// <summary>
        /// 状态
        /// </summary>
        public static int st;


        /// <summary>
        /// Runs its steps in a fixed order: port, release, open, version, card type, password. On
        /// success it returns true and leaves the handle open and authenticated; any failed step
        /// throws with a message instead.
        /// </summary>
        private static bool InitCard(bool isBeep = true)
        {
            try
            {
                // The port is read from the "Pos_CardPort" setting only while the field is empty,
                // so later calls reuse the cached value; it must parse as a 16-bit integer.
                if (string.IsNullOrEmpty(Pos_CardPort))
                {
                    Pos_CardPort = BufferList.GetSysSettingById("Pos_CardPort").Value;
                }

                //IC卡中是否有连接 有则释放掉
                ExitIC();

                //初始化连接IC卡接口
                icdev = MH_RDEB_Common.ic_init(Convert.ToInt16(Pos_CardPort), 9600);

                // A handle of zero or less from ic_init means the port could not be opened.
                if (icdev > 0)
                {

                    byte[] ver_info = new byte[20];

                    // The reader version is read into the 20-byte buffer; only a zero status
                    // counts as success and lets the optional beep run.
                    st = MH_RDEB_Common.srd_ver(icdev, 18, ver_info);
                    if (st == 0)
                    {
                        if (isBeep)
                        {
                            MH_RDEB_Common.dv_beep(icdev, 30);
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


                // The inserted card must pass chk_4442 before any password is presented.
                st = MH_RDEB_Common.chk_4442(icdev);

                if (st != 0)
                {
                    throw new Exception("读卡失败或卡类型不符，请核对卡槽内的卡片!");
                }


                // The password is loaded and decrypted only once and then kept in the static
                // field.
                if (string.IsNullOrEmpty(InitPassword))
                {
                    InitPassword = BufferList.GetSysSettingById("Vip_ICCard_InitPassword").Value;

                    InitPassword = StreamUtil.Decrypt(InitPassword, "12345679");
                }

                if (InitPassword.Length == 12)
                {
                    // A 12-character password keeps only its last six characters, so
                    // "ffffffffffff" becomes "ffffff", the length StringHex checks.
                    InitPassword = InitPassword.Substring(6, 6);
                }


                // Authentication first tries the default "ffffff", so a card that was never
                // re-keyed, or was renewed, opens without the configured password.
                byte[] pass = new byte[4];
                byte[] str = System.Text.Encoding.Default.GetBytes("ffffff");//初始密码 
                MH_RDEB_Common.asc_hex(str, pass, str.Length);//转16进制
                st = MH_RDEB_Common.csc_4442(icdev, 3, pass);//密码认证

                if (st != 0)
                {

                    // The configured password is validated only after the default fails: 1 means a
                    // character outside '0'..'f', 2 means a length other than six.
                    int hexValue = StringHex(InitPassword);

                    if (hexValue == 1)
                    {
                        throw new Exception("读卡密码不符合规则，密码必须在0 ~ 9, a ~ f范围内。");
                    }
                    else if (hexValue == 2)
                    {
                        throw new Exception("明华RD-EB密码必须设置6位。");
                    }

                    byte[] pass1 = new byte[4];
                    byte[] str1 = System.Text.Encoding.Default.GetBytes(InitPassword);//用户自定义的密码
                    MH_RDEB_Common.asc_hex(str1, pass1, str1.Length);//转16进制
                    st = MH_RDEB_Common.csc_4442(icdev, 3, pass1);//密码认证

                    if (st != 0)
                    {
                        throw new Exception("IC卡密码校验错误!");
                    }
                }

                // This second beep depends only on ICCardService.IsAuto, independent of isBeep.
                if (ICCardService.IsAuto)
                {
                    MH_RDEB_Common.dv_beep(icdev, 30);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }


        /// <summary>
        /// 读取IC卡信息 
        /// </summary>
        /// <returns></returns>
        public static bool ReadCard(bool isBeep, ref string cardStr1, ref string cardStr2, ref string cardStr3)
        {
            try
            {
                // InitCard either returns true or throws, and the finally block closes the handle
                // in both cases.
                if (InitCard(isBeep))
                {
                    string result = "";

                    if (ReadBlock(isBeep, ref result))
                    {
                        // An empty read leaves the three ref strings as the caller passed them.
                        if (!string.IsNullOrEmpty(result))
                        {
                            //为了兼容老数据，增加如下处理

                            string[] resultStr = new string[] { };

                            //则读取到的是新的存储值
                            resultStr = result.Split('%');
                            // Exactly two '%' separators mark the current layout; any other count,
                            // including a '%' inside a stored value, takes the older-layout path.
                            if (resultStr.Length == 3)
                            {
                                cardStr1 = resultStr[0];
                                cardStr2 = resultStr[1];
                                cardStr3 = resultStr[2];
                            }
                            else
                            {
                                //是老的存储值，则需要存储到备用区
                                string oldResult = "";
                                // The older layout keeps 20 bytes at address 32 and 14 bytes at
                                // address 58, both inside the 48-byte block that ReadBlock read.
                                ReadBlockArea(32, 20, ref oldResult);

                                string oldResult2 = "";
                                ReadBlockArea(58, 14, ref oldResult2);

                                string CardBalance = "0".PadLeft(3, '0');

                                string CardHasValue = "0".PadLeft(2, '0');

                                string CardState = "0";

                                // Short values are left-padded with '*' to 20 characters: "12345"
                                // becomes fifteen '*' then "12345", giving cardStr1 as fifteen '*'
                                // plus "1" and "2345" for the next step.
                                string card1 = oldResult.Trim().PadLeft(20, '*');

                                cardStr1 = card1.Substring(0, 16);
                                // cardStr2 is the last four characters followed by "000", "00" and
                                // "0", so it is always ten characters, e.g. "2345000000".
                                cardStr2 = card1.Substring(16, 4) + CardBalance + CardHasValue + CardState;
                                cardStr3 = oldResult2;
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
        /// 读取卡指定字符串 表中读
        /// </summary>
        /// <returns></returns>
        public static bool ReadBlockArea(int start, int len, ref string result)
        {
            try
            {



                byte[] bufferr = new byte[len];//开辟数据区域
                st = MH_RDEB_Common.srd_4442(icdev, (short)start, (short)len, bufferr);
                if (st != 0)
                {
                    throw new Exception("读数据错误");
                }//判断操作是否成功                



                // Characters are appended to whatever result already holds, so callers pass an
                // empty string.
                string results = System.Text.Encoding.Default.GetString(bufferr);
                for (int i = 0; i < results.Length; i++)
                {
                    string aa = results.Substring(i, 1);
                    // ASCIIEncoding turns any non-ASCII character into '?', so such characters are
                    // dropped along with spaces (32) and literal '?' (63).
                    int aaaa = new System.Text.ASCIIEncoding().GetBytes(aa)[0];
                    switch (aaaa)
                    {
                        case 32:
                            continue;
                        case 63:
                            continue;
                        default:
                            result += aa;
                            break;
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
        /// 读取IC卡信息
        /// </summary>
        /// <returns></returns>
        public static bool ReadBlock(bool isBeep, ref string result)
        {
            try
            {
                byte[] bufferr = new byte[48];//开辟数据区域
                // Reads the whole 48-byte block at address 32 that WriteBlock fills.
                st = MH_RDEB_Common.srd_4442(icdev, 32, 48, bufferr);

                if (st != 0)
                {
                    throw new Exception("读数据错误");
                }//判断操作是否成功                

                string results = System.Text.Encoding.Default.GetString(bufferr);
                // Same filtering as ReadBlockArea: the space padding disappears, but so do any
                // spaces or '?' inside the stored values.
                for (int i = 0; i < results.Length; i++)
                {
                    string aa = results.Substring(i, 1);
                    int aaaa = new System.Text.ASCIIEncoding().GetBytes(aa)[0];
                    switch (aaaa)
                    {
                        case 32:
                            continue;
                        case 63:
                            continue;
                        default:
                            result += aa;
                            break;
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
        /// 保存IC卡信息
        /// </summary>
        /// <returns></returns>
        public static bool WriteCard(string cardStr1, string cardStr2, string cardStr3, bool IsFirst = false)
        {
            try
            {
                // Null parts become empty text in the concatenation, e.g. ("A", null, "C") gives
                // "A%%C".
                string areaStr = cardStr1 + "%" + cardStr2 + "%" + cardStr3;

                if (InitCard(false))
                {

                    // ChangeKey calls InitCard again, reconnecting and beeping, and leaves the
                    // handle open and authenticated for WriteBlock.
                    if (IsFirst)
                    {
                        ChangeKey();
                    }

                    if (!WriteBlock(areaStr))
                    {
                        MessageHelper.ShowInfo("写数据错误", null);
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
                // Runs after WriteBlock has already closed the handle; ExitIC calls ic_exit only
                // if get_status still returns zero.
                ExitIC();
            }
            return true;
        }



        /// <summary>
        /// 保存IC卡信息
        /// </summary>
        /// <returns></returns>
        public static bool WriteBlock(string value)
        {
            value = (value == null ? "" : value);

            byte[] data = System.Text.Encoding.Default.GetBytes(value);
            byte[] bufferr = new byte[48];
            // Every unused byte is a space, so a shorter value overwrites older data completely;
            // ReadBlock strips the padding again.
            for (int i = 0; i < bufferr.Length; i++)
            {
                bufferr[i] = 32;
            }
            // Bytes beyond 48 are cut off, so a long value loses its tail, possibly part of the
            // third field.
            Array.Copy(data, bufferr, Math.Min(data.Length, bufferr.Length));

            st = MH_RDEB_Common.swr_4442(icdev, 32, 48, bufferr);//第一个数表示卡上从哪儿开始写。第二个表示写的长度
            if (st != 0)
            {
                throw new Exception("写数据错误");
            }//判断操作是否成功 

            // WriteBlock closes the handle itself, so any later card access needs InitCard again,
            // as RenewCard gets through ChangeKey.
            ExitIC();
            return true;
        }


        public static byte[] snr = new byte[5];

        /// <summary>
        /// 退出IC卡连接
        /// </summary>
        private static void ExitIC()
        {
            short mode = 0;
            // The handle is closed only when get_status returns zero. InitCard also calls this
            // before its first ic_init, when icdev still holds its default or an earlier handle.
            st = MH_RDEB_Common.get_status(icdev, ref mode);
            if (st == 0)
            {
                MH_RDEB_Common.ic_exit(icdev);
            }
        }




        /// <summary>
        /// 更改密码
        /// </summary>
        /// <returns></returns>
        public static bool ChangeKey(bool RenewCard = false)
        {
            try
            {

                // Unlike ReadCard and WriteCard, this leaves the handle open on success; callers
                // close it with ExitIC.
                if (InitCard(true))
                {
                    byte[] pass = new byte[4];
                    // The new password is InitPassword after InitCard has cut any 12-character
                    // value down to six characters, or the default "ffffff" when the card is renewed.
                    string newPasswd = RenewCard ? "ffffff" : InitPassword;//新密码

                    int hexValue = StringHex(newPasswd);

                    if (hexValue == 1)
                    {
                        throw new Exception("密码不符合规则，密码必须在0 ~ 9, a ~ f范围内。");
                    }
                    else if (hexValue == 2)
                    {
                        throw new Exception("明华RD-EB密码必须设置6位。");
                    }

                    byte[] str = System.Text.Encoding.Default.GetBytes(newPasswd);//新密码 
                    MH_RDEB_Common.asc_hex(str, pass, str.Length);//转16进制   

                    // Writes the new password after InitCard authenticated with the current one; a
                    // nonzero status throws.
                    st = MH_RDEB_Common.wsc_4442(icdev, 3, pass);//修改密码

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
        /// 格式化卡
        /// </summary>
        /// <returns></returns>
        public static bool ClearCard()
        {



            if (InitCard(true))
            {
                // Writing an empty string fills the block with spaces, which ReadBlock returns as
                // an empty result.
                if (!WriteBlock(""))
                {
                    MessageHelper.ShowInfo("清空卡数据错误", null);
                    ExitIC();
                    return false;
                }
                ExitIC();
                return true;
            }
            else
            {
                ExitIC();
                return false;
            }

        }





        /// <summary>
        /// 重置卡
        /// </summary>
        /// <returns></returns>
        public static bool RenewCard()
        {
            // Data is blanked first, while InitCard's authentication is still in effect;
            // WriteBlock then closes the handle before ChangeKey reconnects.
            if (InitCard(true))
            {
                if (!WriteBlock(""))
                {
                    MessageHelper.ShowInfo("清空卡数据错误", null);
                    ExitIC();
                    return false;
                }

                // This restores the default password "ffffff" on the card. InitCard connects and
                // authenticates again before it is written.
                ChangeKey(true);
                ExitIC();
                return true;
            }
            else
            {
                ExitIC();
                return false;
            }

        }



        /// <summary>
        /// Returns 0 for a valid password, 1 for a bad character, 2 for a wrong length. Characters
        /// are checked before length, so "gg" returns 1, "ffff" returns 2 and an empty string
        /// returns 2.
        /// </summary>
        private static int StringHex(string str)
        {
            for (int i = 0; i < str.Length; i++)
            {
                if ((str[i] < '0' || str[i] > 'f'))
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
