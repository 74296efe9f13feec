/*
 * Reads and writes a 4442 contact memory card through a reader driven by MH_URF_R330_Common.
 * InitCard opens the port, checks the reader version and the card type, and presents the card's
 * 3-byte code. It leaves the handle in the static icdev, which srd_4442, swr_4442 and wsc_4442
 * then use. Card data is 48 bytes starting at address 32. WriteCard joins three fields with '%'
 * and pads them with spaces. ReadCard removes spaces and '?' and splits on '%', and uses a
 * fixed-position layout when that split does not give three parts. The port, the password and the
 * last status st are static and shared across calls.
 */
using BravoVo.App_Code;
using System;
using System.Text;

namespace BravoVo.CardService.MHICFunc
{
   /// <summary>
   /// Pos_CardPort and InitPassword are loaded from settings only while they are empty. After the
   /// first successful load, a changed setting takes effect only once they are cleared.
   /// </summary>
   public class MH_URF_R330_ICService
    {
       # region 参数

        /// <summary>
        /// 端口号
        /// </summary>
        public static int icdev = 0;

        /// <summary>
        /// 端口号
        /// </summary>
        public static string Pos_CardPort;

        /// <summary>
        /// IC卡序列号
        /// </summary>
        public static byte[] snr = new byte[5];

        /// <summary>
        /// 密码区域
        /// </summary>
        public static int CardArea =0 ;

        /// <summary>
        /// 初始密码
        /// </summary>
        public static string InitPassword;

        /// <summary>
        /// 方法返回状态值
        /// </summary>
        public static int st = 0;

        # endregion

        #region IC卡方法

        /// <summary>
        /// 静态的初始化IC卡
        /// </summary>
       /// <param name="isBeep"></param>
        private static bool InitCard(bool isBeep = true) {
            // Opens the reader at 9600 baud, reads 18 bytes of reader version, requires a 4442
            // card, and presents the code ffffff, falling back to InitPassword if that is refused.
            // It returns true or throws, and on a throw it closes the handle it opened. Callers
            // therefore close the handle only after a success.
            try
            {
                if (string.IsNullOrEmpty(Pos_CardPort))
                {
                    Pos_CardPort = BufferList.GetSysSettingById("Pos_CardPort").Value;
                }
                // Convert.ToInt16 throws if the port setting is not a number.
                icdev = MH_URF_R330_Common.ic_init(Convert.ToInt16(Pos_CardPort), 9600);
                if (icdev > 0)
                {
                    byte[] snr = new byte[20];
                    st = MH_URF_R330_Common.srd_ver(icdev, 18, snr);
                    if (st == 0)
                    {
                        if (isBeep)
                        {
                            MH_URF_R330_Common.dv_beep(icdev, 30);
                        }
                    }
                    else
                        throw new Exception("读取设备版本号失败!");
                }
                else
                    throw new Exception("初始化失败,请检查端口是否占用!");

                //检查当前插入的卡是否为4442卡
                 st = MH_URF_R330_Common.chk_4442(icdev);
                 // A nonzero status means there is no card, or the card is not a 4442.
                 if (st != 0)
                 {
                     throw new Exception("读卡失败或卡类型不符，请核对卡槽内的卡片!");
                 }

                 //调用密码--初始化密码
                 if (string.IsNullOrEmpty(InitPassword))
                 {
                     // The stored setting is encrypted and is decrypted once here. Later calls
                     // reuse the cached text.
                     InitPassword = BufferList.GetSysSettingById("Vip_ICCard_InitPassword").Value;
                     InitPassword = StreamUtil.Decrypt(InitPassword, "12345679");
                 }
                 // A 12-character password is cut to its last six characters, because the code
                 // presented is 3 bytes. For example, 0123456789ab becomes 6789ab.
                 if(InitPassword.Length==12)
                 {
                    InitPassword= InitPassword.Substring(6, 6);
                 }

                 byte[] pass = new byte[4];
                 byte[] str1 = Encoding.Default.GetBytes("ffffff");
                 // asc_hex packs six hex characters into three bytes. The 4-byte buffer has one
                 // byte left over.
                 MH_URF_R330_Common.asc_hex(str1, pass, str1.Length); 
                 // The 3 is the code length in bytes, and a nonzero status means the card refused
                 // the code.
                 st = MH_URF_R330_Common.csc_4442(icdev, 3, pass);
                 if (st != 0)
                 {
                     // InitPassword is checked only after the default code fails. On cards that
                     // still accept ffffff, a malformed setting goes unnoticed.
                     int ret = StringHex(InitPassword);
                     if (ret == 1)
                         throw new Exception("读卡密码不符合规则，密码必须在0 ~ 9, a ~ f范围内。");
                     if (ret == 2)
                         throw new Exception("明华RD-EB密码必须设置6位。");

                     byte[] pass2 = new byte[4];
                     byte[] str2 = Encoding.Default.GetBytes(InitPassword);
                     MH_URF_R330_Common.asc_hex(str2, pass2, str2.Length); 
                     st = MH_URF_R330_Common.csc_4442(icdev, 3, pass2);
                     if (st != 0)
                     {
                         throw new Exception("IC卡密码校验错误!");
                     }
                 }

                 if (ICCardService.IsAuto)
                 {
                     MH_URF_R330_Common.dv_beep(icdev, 30);
                 }
            }
            catch (Exception ex)
            {
                // The handle is closed here because callers get only the exception and would not
                // close it themselves.
                if (icdev > 0)
                {
                    MH_URF_R330_Common.ic_exit(icdev);
                }
                throw ex;
            }
            return true;
        }


	     /// <summary>
        /// 读IC卡
        /// </summary>
        public static bool ReadCard(bool isBeep, ref string cardStr1, ref string cardStr2, ref string cardStr3)
        {
            // opened records a successful InitCard, so finally closes only a handle this call
            // opened. The method returns true or throws.
            bool opened = false;
            try
            {
                opened = InitCard(isBeep);
                if (opened)
                {

                    // result must start empty, because ReadBlock appends to it.
                    string result = "";
                    //读取内存数据
                    if (ReadBlock(isBeep, ref result))
                    {
                        // When the area holds only skipped characters, the ref arguments keep the
                        // caller's values.
                        if (!string.IsNullOrEmpty(result))
                        {
                            string[] strArr = new string[0];
                            strArr = result.Split(new char[] { '%' });
                            // Three parts is the layout WriteCard produces. Any other count,
                            // including one caused by a '%' inside a field, uses the
                            // fixed-position layout instead.
                            if (strArr.Length == 3)
                            {
                                cardStr1 = strArr[0];
                                cardStr2 = strArr[1];
                                cardStr3 = strArr[2];
                            }
                            //兼容为非标准卡
                            else
                            {
                                string result1 = "";
                                // The fixed layout takes 20 bytes from address 32 and 14 from
                                // address 58, filtered the same way as ReadBlock.
                                ReadBlockArea(32, 20, ref result1);


                                string result2 = "";
                                ReadBlockArea(58, 14, ref result2);

                                string zero1 = "0".PadLeft(3, '0');
                                string zero2 = "0".PadLeft(2, '0');
                                string zero3 = "0";
                                // The 20-byte part is left-padded with '*' and split 16 + 4, and
                                // the 4 characters get six zeros appended. For example, "12345678"
                                // gives "************1234" and "5678000000".
                                string hZeroStr = result1.Trim().PadLeft(20, '*');//前面补足
                                cardStr1 = hZeroStr.Substring(0, 16);//16
                                cardStr2 = hZeroStr.Substring(16, 4) + zero1 + zero2 + zero3;//16
                                cardStr3 = result2;//14
                            }

                        }
                    }

                }
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                //执行退出IC卡
                if (opened)
                {
                    MH_URF_R330_Common.ic_exit(icdev);//退出(断开与卡的通信)
                }
            }
            return true;
        }

        /// <summary>
        /// 按块位置读4442内存
        /// </summary>
        /// <returns></returns>
        public static bool ReadBlockArea(int start, int len, ref string result)
        {
            // Reads len bytes from address start and appends them to result, skipping spaces and
            // '?'. Each character is checked through ASCIIEncoding, which turns any non-ASCII
            // character into '?', so such characters are skipped too. It returns true or throws.
            try
            {
                byte[] buf = new byte[len];
                //读 4442 卡内数据
                st = MH_URF_R330_Common.srd_4442(icdev, (short)start, (short)len, buf);
                if (st != 0)
                {
                    throw new Exception("读数据错误");
                }
                string codeResult = Encoding.Default.GetString(buf).ToString();
                for (int i = 0; i < codeResult.Length; i++)
                {
                    string isempty = codeResult.Substring(i, 1);
                    int ecode = new System.Text.ASCIIEncoding().GetBytes(isempty)[0];

                    //空格 和问好符
                    if (ecode == 0x20 || ecode == 0x3F)
                    {
                        continue;
                    }
                    result += isempty;
                }
            }
            catch (Exception ex) { throw ex; }
            return true;
        }

        /// <summary>
        /// 读取快内存
        /// </summary>
        /// <returns></returns>
        public static bool ReadBlock(bool isBeep, ref string result)
        {
            // Reads the 48-byte area from address 32 that WriteBlock fills, with the same
            // filtering and appending as ReadBlockArea.
            try
            {
                byte[] buf = new byte[48];
                //读 4442 卡内数据
                st = MH_URF_R330_Common.srd_4442(icdev, 32, 48, buf);
                if (st != 0)
                {
                    throw new Exception("读数据错误");
                }
                string codeResult = Encoding.Default.GetString(buf).ToString();
                for (int i = 0; i < codeResult.Length; i++)
                {
                    string isempty = codeResult.Substring(i, 1);
                    int ecode = new System.Text.ASCIIEncoding().GetBytes(isempty)[0];

                    //空格 和问好符
                    if (ecode == 0x20 || ecode == 0x3F)
                    {
                        continue;
                    }
                    result += isempty;
                }
            }
            catch (Exception ex) { throw ex; }
            return true;
        }

        /// <summary>
        /// 写IC卡
        /// </summary>
        public static bool WriteCard(string cardStr1, string cardStr2, string cardStr3,bool IsFirst=false)
        {
            try
            {
                // Fields must not contain '%'. Spaces inside a field are lost on reading, because
                // ReadBlock drops them.
                string result = cardStr1 + "%" + cardStr2 + "%" + cardStr3;
                if (InitCard(false))
                {
                    if (IsFirst)
                    {
                        // The handle is closed first because ChangeKey opens the reader again
                        // through InitCard and writes InitPassword as the code. WriteBlock then
                        // uses the handle that ChangeKey left open.
                        MH_URF_R330_Common.ic_exit(icdev);
                        ChangeKey();
                    }

                    //写数据(48个字节以内)
                    if (!WriteBlock(result))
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
            catch (Exception ex) { throw ex; }
            return true;
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="value"></param>
        public static bool WriteBlock(string value)
        {
            // null is written as empty, which means 48 spaces.
            value = value==null?"":value;
            byte[] data = System.Text.Encoding.Default.GetBytes(value);
            int offset = 32;//起始位置
            int Length = 48;//一block的Byte长度为48Byte
            byte[] Buffer = new byte[Length];
            // Data past 48 bytes is cut off, and shorter data is padded with spaces that ReadBlock
            // later drops. For example, "A%B%C" gives 5 data bytes and 43 spaces.
            for (int i = 0; i < Length; i++)
                Buffer[i] = i < data.Length ? data[i] : (byte)0x20;
            st = MH_URF_R330_Common.swr_4442(icdev, (short)offset, (short)Length, Buffer);
            if (st != 0) throw new Exception("写数据错误");
            // A successful write closes the device, so icdev needs a new InitCard before its next
            // use.
            ExitIC();
            return true;
        }

        /// <summary>
        /// 退出IC
        /// </summary>
        private static void ExitIC()
        {
            //退出前 检查硬件状态
            short icc_status = 0;
            // ic_exit is called only when get_status returns 0. Otherwise the handle is left as it
            // is.
            st = MH_URF_R330_Common.get_status(icdev, ref icc_status);
            if (st == 0)
            {
                MH_URF_R330_Common.ic_exit(icdev);
            }
        }

        /// <summary>
        /// 静态的修改IC卡密码方法
        /// </summary>
        /// <returns></returns>
        public static bool ChangeKey(bool RenewCard = false)
        {
            try
            {
                // Opens and authenticates through InitCard, which also beeps. The handle stays
                // open when this method returns.
                if (InitCard(true))
                {
                    byte[] pass = new byte[4];

                    // RenewCard restores ffffff. Otherwise the six-character InitPassword becomes
                    // the card's code.
                    string passwd = RenewCard ? "ffffff" : InitPassword;
                    int ret = StringHex(passwd);
                    if (ret == 1)
                        throw new Exception("密码不符合规则，密码必须在0 ~ 9, a ~ f范围内。");
                    if (ret == 2)
                        throw new Exception("明华RD-EB密码必须设置6位。");

                    byte[] Arr_Pass = System.Text.Encoding.Default.GetBytes(passwd);
                    MH_URF_R330_Common.asc_hex(Arr_Pass, pass, Arr_Pass.Length); 
                    // wsc_4442 writes the 3-byte code that later InitCard calls have to present.
                    st = MH_URF_R330_Common.wsc_4442(icdev, 3, pass);
                    if (st != 0)
                    {
                        throw new Exception("更改密码错误");
                    }
                }
                else { ExitIC(); return false; }
            }
            catch (Exception ex) { throw ex; }
            return true;
        }

        /// <summary>
        /// 静态的清除IC卡方法
        /// </summary>
        /// <returns></returns>
        public static bool ClearCard()
        {
            // Overwrites the data area with 48 spaces, which reads back as empty, and leaves the
            // code unchanged.
            if (InitCard(true))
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

        /// <summary>
        /// 静态的重置IC卡方法
        /// </summary>
        /// <returns></returns>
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
                // Restores the default password "ffffff"; InitCard presents the configured one.
                ChangeKey(true);
                ExitIC();
                return true;
            }
            ExitIC();
            return false;
        }

        #endregion

        #region 工具方法

        /// <summary>
        /// Returns 1 if any character lies outside '0' to 'f' in code order, a range that also
        /// includes 'A'-'F'. It returns 2 if the length is not 6, and 0 otherwise. The character
        /// check runs first, so "12g" gives 1 and an empty string gives 2.
        /// </summary>
        private static int StringHex(string str)
        {
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] < '0' || str[i] > 'f')
                    return 1;
            }

            if (str.Length != 6)
                return 2;
            return 0;
        }

        #endregion
    }
}
