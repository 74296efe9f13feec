/*
 * Declares P/Invoke bindings into the native library hc_icrf32.dll for a card reader, covering
 * reader setup and networking, LCD, beeper and keypad, contactless cards, 24Cxx, 4428 and 4442
 * memory cards, SAM and contact CPU slots, type B cards, bank cards and identity cards. A caller
 * first opens a device with hc_init, hc_init_usb or hc_net_init. Each of these returns an IntPtr
 * handle, which is then passed as the first argument to most other calls and finally to hc_exit.
 * The identity-card getters, the cipher helpers and the ASCII/hex converters take no handle. No
 * managed state is kept: each call goes straight into the native code.
 */
using System;
using System.Text;
using DorraVik;
using MiraRen;
using JalnoVo;

namespace BravoVo
{
    /// <summary>
    /// Holds only a const and static extern declarations, so callers always go through the class
    /// name, and creating an instance gives them nothing. Each import uses the DllImport defaults:
    /// ANSI marshaling for string and StringBuilder parameters, and the platform's default calling
    /// convention. The runtime resolves and loads the library on the first call to any of these
    /// methods, not when the class is loaded. A missing library throws DllNotFoundException at that
    /// first call, and a missing export throws EntryPointNotFoundException. Every Byte[] argument
    /// is pinned and passed as a bare pointer, and no length checks are made on the managed side.
    /// </summary>
    public class HYCS130Common
    {
        #region 883 API定义
        /// <summary>
        /// Must stay a compile-time const, because attribute arguments accept only constants and
        /// every DllImport below names its library through this field. Changing the value redirects
        /// all imports at once. Because the name has no directory, the operating system's normal
        /// library search decides which copy is loaded, for example one placed next to the
        /// executable. A 64-bit process needs a 64-bit build of the library, and a 32-bit process
        /// needs a 32-bit build. A mismatch fails at the first call with a BadImageFormatException,
        /// not at startup.
        /// </summary>
        public const String dllPath = "hc_icrf32.dll";

        //读卡器初始化
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_init")]
        public static extern IntPtr hc_init(Int16 port, UInt32 baud);

        //关闭通讯端口
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_exit")]
        public static extern Int16 hc_exit(IntPtr icdev);

        //读取IC卡模块固件版本号 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_ver")]
        public static extern Int16 srd_ver(IntPtr icdev, Int16 len, Byte[] data_buffer);

        //USB端口初始化
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_init_usb")]
        public static extern IntPtr hc_init_usb(Byte[] devInfo);


        //读卡器网络连接初始化
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_net_init")]
        public static extern IntPtr hc_net_init(string ip, uint loc_port);

        //设置波特率
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "set_baud")]
        public static extern Int16 set_baud(IntPtr icdev, UInt32 baud);

        //获取密码键盘输入
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "dv_getpin")]
        public static extern Int16 dv_getpin(IntPtr icdev, Byte voice, Byte timeout, out Byte pin_len, Byte[] pin);

        //设置读卡器本地网络参数
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "dv_setlocnet")]
        public static extern Int16 dv_setlocnet(IntPtr icdev, Byte[] loc_ip, uint loc_port, Byte[] gateway, Byte[] mask);

        //设置读卡器远程服务器命令
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "dv_setsernet")]
        public static extern Int16 dv_setsernet(IntPtr icdev, Byte[] server_ip, uint server_port);

        //读取读卡器网络参数
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "dv_srdnet")]
        public static extern Int16 dv_srdnet(IntPtr icdev, out Byte mode, Byte[] loc_ip, out uint loc_port, Byte[] gateway, Byte[] mask, Byte[] server_ip, out uint server_port);

        //设置读卡器MAC地址
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "dv_setnetmac")]
        public static extern Int16 dv_setnetmac(IntPtr icdev, Byte[] mac);

        //读取读卡器MAC地址
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "dv_srdnetmac")]
        public static extern Int16 dv_srdnetmac(IntPtr icdev, Byte[] mac);

        //设置网络模式
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "dv_setnetmode")]
        public static extern Int16 dv_setnetmode(IntPtr icdev, Byte mode);

        //重启读卡器
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "dv_reset")]
        public static extern Int16 dv_reset(IntPtr idcdev);

        //设置网络模式寻卡
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "dv_setnetreadcard")]
        public static extern Int16 dv_setnetreadcard(IntPtr icdev, Byte mode, Byte block_Adr, Byte block_Num, Byte[] _Key);

        //读取网络模式寻卡设置
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "dv_srdnetreadcard")]
        public static extern Int16 dv_srdnetreadcard(IntPtr icdev, out Byte mode, out Byte block_Adr, out Byte block_Num, Byte[] _Key);

        //清空LCD显示屏幕
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "lcd_clear")]
        public static extern Int16 lcd_clear(IntPtr icdev);

        //显示单敏信息
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "lcd_display")]
        public static extern Int16 lcd_display(IntPtr icdev, Byte line, Byte offset, Byte[] disp_buf);

        //设置LCD背光
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "lcd_backlight")]
        public static extern Int16 lcd_backlight(IntPtr icdev, Byte flag);

        //设置读卡器LCD屏幕显示文字内容
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "lcd_display_zk")]
        public static extern Int16 lcd_display_zk(IntPtr icdev, Byte line, Byte offset, Byte len, Byte[] disp_buf);

        //获取读卡器通讯状态
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "get_status")]
        public static extern Int16 get_status(IntPtr icdev, out Int16 state);

        //蜂鸣器发声
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "dv_beep")]
        public static extern Int16 dv_beep(IntPtr icdev, Int16 time);

        //监控程序EEPROM写
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_eeprom")]
        public static extern Int16 swr_eeprom(IntPtr icdev, Int16 offset, Int16 len, Byte[] data_buffer);

        //监控程序EEPROM读
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_eeprom")]
        public static extern Int16 srd_eeprom(IntPtr icdev, Int16 offset, Int16 len, Byte[] data_buffer);

        //取读卡器序列号
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_snr")]
        public static extern Int16 srd_snr(IntPtr icdev, Int16 len, Byte[] data_buffer);

        //校验密码
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_card")]
        public static extern Int16 chk_card(IntPtr icdev);

        //加密数据
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "ic_encrypt")]
        public static extern Int16 ic_encrypt(Byte[] key, Byte[] ptrSource, UInt16 msgLen, Byte[] ptrDest);

        //解密数据
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "ic_decrypt")]
        public static extern Int16 ic_decrypt(Byte[] key, Byte[] ptrSource, UInt16 msgLen, Byte[] ptrDest);


        //ASCII码转HEX
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "asc_hex")]
        public static extern Int16 asc_hex(String asc, Byte[] hex, Int32 pair_len);
        //HEX转ASCII码
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hex_asc")]
        public static extern Int16 hex_asc(Byte[] hex, Byte[] asc, Int32 length);

        //复位射频卡
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_reset")]
        public static extern Int16 rf_reset(IntPtr icdev, UInt16 _Msec);

        //射频卡请求
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_request")]
        public static extern Int16 rf_request(IntPtr icdev, // 通讯设备标识符
                                      Byte _Mode,
                                      out Int16 TagType); // 卡类型 

        //射频卡防冲突
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_anticoll")]
        public static extern Int16 rf_anticoll(IntPtr icdev, // 通讯设备标识符
                                       Byte _Bcnt,
                                       out UInt32 _Snr); // 射频卡的序列号

        //射频卡选卡
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_select")]
        public static extern Int16 rf_select(IntPtr icdev, // 通讯设备标识符
                                     UInt32 _Snr,
                                     out Byte _Size); // 卡容量

        //射频卡取卡号
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_card")]
        public static extern Int16 rf_card(IntPtr icdev, // 通讯设备标识符
                                   Byte _Mode,
                                   out UInt64 _Snr); // 射频卡的序列号 

        //射频卡取7位卡号(返回16字符ASCII码形式) 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_card_7uid_hex")]
        public static extern Int16 rf_card_7uid_hex(IntPtr icdev, // 通讯设备标识符
                                   Byte _Mode,
                                   Byte[] _Snr);

        //射频卡取7位卡号
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_card_7uid")]
        public static extern Int16 rf_card_7uid(IntPtr icdev, // 通讯设备标识符
                                   Byte _Mode,
                                   Byte[] _Snr);

        /*----------ULTRALIGHT--认证------------*/
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_authentication_ulc_key")]
        public static extern Int16 rf_authentication_ulc_key(IntPtr icdev, // 通讯设备标识符
                                               Byte[] _Key);// 密钥

        /// <summary>
        /// The _hex variant takes the key as a .NET string rather than a Byte[]. Under the default
        /// ANSI marshaling the string is converted to a null-terminated single-byte buffer, and the
        /// native code receives it read-only. The native side therefore finds the key's length from
        /// the terminator. A string containing characters outside the current ANSI code page is
        /// altered during conversion, so only plain ASCII text reaches the device unchanged. The
        /// Byte[] overload above passes raw bytes with no terminator, so a caller picks one form or
        /// the other and does not mix encodings. Like the other card calls, it needs a handle
        /// returned by one of the init functions.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_authentication_ulc_key_hex")]
        public static extern Int16 rf_authentication_ulc_key_hex(IntPtr icdev, // 通讯设备标识符
                                               String _Key);// 密钥

        /*----------ULTRALIGHT--修改------------*/
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_changekey_ulc")]
        public static extern Int16 rf_changekey_ulc(IntPtr icdev, // 通讯设备标识符
                                               Byte[] _Key);// 密钥

        /// <summary>
        /// Mirrors the authentication pair: the Byte[] form passes raw key bytes and this form
        /// passes a string that is marshaled as a null-terminated ANSI buffer. Nothing is copied
        /// back into the string, so the only result is the Int16 status code. A caller that needs
        /// to know whether the key was changed must inspect that returned code. The input string
        /// cannot be used to tell. A null string is marshaled as a null pointer, and what happens
        /// then depends entirely on the native code.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_changekey_ulc_hex")]
        public static extern Int16 rf_changekey_ulc_hex(IntPtr icdev, // 通讯设备标识符
                                               String _Key);// 密钥

        //射频卡中止。
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_halt")]
        public static extern Int16 rf_halt(IntPtr icdev); // 通讯设备标识符 

        //射频卡密码验证
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_authentication")]
        public static extern Int16 rf_authentication(IntPtr icdev, // 通讯设备标识符
                                           Byte _Mode,
                                           Byte _SecNr); // 扇区号 
        /*----------卡42计划需要增加的API-------------*/
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_authentication_2")]
        public static extern Int16 rf_authentication_2(IntPtr icdev, // 通讯设备标识符
                                           Byte _Mode,
                                           Byte KeyNr,
                                           Byte Adr); // 块地址 

        //射频卡密码验证
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_authentication_key")]
        public static extern Int16 rf_authentication_key(IntPtr icdev, // 通讯设备标识符
                                               Byte _Mode,
                                               Byte _BlockNr,
                                             Byte[] _Key); // 密码 


        /// <summary>
        /// Takes the key as text while the mode and block number stay as single bytes, each passed
        /// by value. This matches rf_authentication_key above except for the key's form. The string
        /// becomes a null-terminated ANSI buffer, so its length is not passed separately. A key
        /// string that is too short or too long is sent to the library as is, with no managed-side
        /// check. Unlike rf_authentication, which takes a sector number, both key variants here
        /// address a block number, so callers switching between them must convert their addressing.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_authentication_key_hex")]
        public static extern Int16 rf_authentication_key_hex(IntPtr icdev, // 通讯设备标识符
                                           Byte _Mode,
                                           Byte _BlockNr,
                                           String _Key); // 密码 
        //射频卡读块 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_read")]
        public static extern Int16 rf_read(IntPtr icdev, // 通讯设备标识符
                                   Byte _Adr,
                                   Byte[] _Data);//读取数据 

        /// <summary>
        /// Output goes into a caller-allocated Byte[], and unlike the String inputs of
        /// rf_write_hex, no length travels with it. The native code writes through the pinned
        /// pointer for as many bytes as it produces, so the array must already be at least that
        /// large before the call. An undersized array is not reported by the marshaler and leads to
        /// memory outside the array being overwritten. To turn the result into a .NET string, the
        /// caller decodes the bytes, for example with Encoding.ASCII, and trims at the first zero
        /// byte if the library terminates its text.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_read_hex")]
        public static extern Int16 rf_read_hex(IntPtr icdev, // 通讯设备标识符
                                   Byte _Adr,
                                   Byte[] _Data);//读取数据 

        //射频卡写块
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_write")]
        public static extern Int16 rf_write(IntPtr icdev, // 通讯设备标识符
                                    Byte _Adr,
                                    Byte[] _Data);//写入的数据
        //射频卡写块(十六进制字符串)
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_write_hex")]
        public static extern Int16 rf_write_hex(IntPtr icdev, // 通讯设备标识符
                                    Byte _Adr,
                                    String _Data);//写入的数据

        //射频卡密钥装载
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_load_key")]
        public static extern Int16 rf_load_key(IntPtr icdev, // 通讯设备标识符	    
                                      Byte _Mode,
                                      Byte _SecNr,
                                      Byte[] _NKey);

        //射频卡密钥装载
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_load_key_hex")]
        public static extern Int16 rf_load_key_hex(IntPtr icdev, // 通讯设备标识符	    
                                      Byte _Mode,
                                      Byte _SecNr,
                                      String _NKey);

        //射频卡加值
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_increment")]
        public static extern Int16 rf_increment(IntPtr icdev, // 通讯设备标识符	    
                                       Byte _Adr,//块地址
                                       UInt32 _Value);

        //射频卡减值 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_decrement")]
        public static extern Int16 rf_decrement(IntPtr icdev, // 通讯设备标识符	    
                                       Byte _Adr,//块地址
                                       UInt32 _Value);

        //射频卡初始化设定
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_initval")]
        public static extern Int16 rf_initval(IntPtr icdev, // 通讯设备标识符	    
                                   Byte _Adr,//块地址
                                   UInt32 _Value);

        //射频卡先读取数据卡上金额
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_readval")]
        public static extern Int16 rf_readval(IntPtr icdev, // 通讯设备标识符	    
                                  Byte _Adr,//块地址
                                  out UInt32 _Value);

        //改写子密钥
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_changeb3")]
        public static extern Int16 rf_changeb3(IntPtr icdev, // 通讯设备标识符	    
                                       Byte _SecNr,//扇区号
                                       Byte[] _KeyA,
                                       Byte _B0,
                                       Byte _B1,
                                       Byte _B2,
                                       Byte _B3,
                                       Byte _Bk,
                                       Byte[] _KeyB);

        //复位COS卡
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_pro_reset")]
        public static extern Int16 rf_pro_reset(IntPtr icdev, // 通讯设备标识符	    
                                       out UInt32 rlen,//返回长度
                                       Byte[] rbuff); //返回数据

        //复位COS卡
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_pro_reset_hex")]
        public static extern Int16 rf_pro_reset_hex(IntPtr icdev, // 通讯设备标识符	    
                                       out Byte rlen,//返回长度
                                       Byte[] rbuff); //返回数据



        //请求应答
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_pro_send")]
        public static extern Int16 rf_pro_send(IntPtr icdev, // 通讯设备标识符	    
                                           UInt32 slen,//发送长度
                                           Byte[] sbuff, //发送数据
                                           Byte[] rbuff); //返回数据


        //请求应答
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_pro_send_hex")]
        public static extern Int16 rf_pro_send_hex(IntPtr icdev, // 通讯设备标识符	    
                                         string sbuff, //发送数据
                                         Byte[] rbuff); //返回数据

        //射频COS卡停活
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_pro_halt")]
        public static extern Int16 rf_pro_halt(IntPtr icdev); // 通讯设备标识符	    

        //读磁条卡函数
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "read_magnetic_card")]
        public static extern Int16 read_magnetic_card(IntPtr icdev,               // 通讯设备标识
                                       Byte timeout,                          // 超时时间
                                     out Byte track1_len,                        // 读出磁条1数据长度
                                        Byte[] track1_data,                         // 读出磁条1数据
                                       out Byte track2_len,                       // 读出磁条2数据长度
                                       Byte[] track2_data,                        // 读出磁条2数据
                                       out Byte track3_len,                       // 读出磁条3数据长度
                                       Byte[] track3_data);                        // 读出磁条3数据

        //射频国密卡密码验证
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_gm_authentication_key")]
        public static extern Int16 rf_gm_authentication_key(IntPtr icdev,       // 通讯设备标识符
                                                Byte _KeyBlockNr,   //装载密码的区首块号
                                                Byte[] _Key);       //密码 

        //射频国密卡密码验证
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_gm_authentication_key_hex")]
        public static extern Int16 rf_gm_authentication_key_hex(IntPtr icdev,       // 通讯设备标识符
                                                Byte _KeyBlockNr,   //装载密码的区首块号
                                                Byte[] _Key);       //密码 

        //射频国密卡读块 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_gm_read")]
        public static extern Int16 rf_gm_read(IntPtr icdev,         //通讯设备标识符
                                       Byte _Adr,     //读块块号
                                       Byte[] _Data); //读取数据

        /// <summary>
        /// Unlike the String-based _hex functions for ordinary contactless cards, this whole family
        /// takes Byte[] even in its _hex forms, including the key in rf_gm_authentication_key_hex
        /// above. This read fills the caller's array through a pinned pointer and receives no
        /// length, so the array must be sized for the largest output before the call. The returned
        /// Int16 is the only indication of success. The array is pinned only for the duration of
        /// the call, so the native side must not keep the pointer afterwards.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_gm_read_hex")]
        public static extern Int16 rf_gm_read_hex(IntPtr icdev,     //通讯设备标识符
                                       Byte _Adr,     //读块块号
                                       Byte[] _Data); //读取数据

        //射频国密卡写块
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_gm_write")]
        public static extern Int16 rf_gm_write(IntPtr icdev,        //通讯设备标识符
                                        Byte _Adr,     //写块块号
                                        Byte[] _Data); //写入数据 

        /// <summary>
        /// Here the written data is a Byte[], not a String as in rf_write_hex, so no terminator is
        /// added automatically. If the native side reads text up to a zero byte, the caller must
        /// include that byte in the array. The array is passed in place without copying back, so
        /// any change the native code makes to it stays visible in the caller's array. As with the
        /// other writes, the block number is a single byte passed by value, and the caller is
        /// responsible for any range check on it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_gm_write_hex")]
        public static extern Int16 rf_gm_write_hex(IntPtr icdev,    //通讯设备标识符
                                        Byte _Adr,     //写块块号
                                        Byte[] _Data); //写入数据 
        //24C01写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_24c01a")]
        public static extern Int16 swr_24c01a(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //24C01读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_24c01a")]
        public static extern Int16 srd_24c01a(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //24C01取卡设备标识符
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_24c01a")]
        public static extern Int16 chk_24c01a(IntPtr icdev); // 设备标识符	  

        //24C02写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_24c02")]
        public static extern Int16 swr_24c02(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //24C02读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_24c02")]
        public static extern Int16 srd_24c02(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //24C02取卡的序列号.
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_24c02")]
        public static extern Int16 chk_24c02(IntPtr icdev); // 设备标识符	  

        //24C04写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_24c04")]
        public static extern Int16 swr_24c04(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //24C04读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_24c04")]
        public static extern Int16 srd_24c04(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据 

        //24C04取卡设备标识符 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_24c04")]
        public static extern Int16 chk_24c04(IntPtr icdev); // 设备标识符	  

        //24C08写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_24c08")]
        public static extern Int16 swr_24c08(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //24C08读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_24c08")]
        public static extern Int16 srd_24c08(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //24C08取卡设备标识符
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_24c08")]
        public static extern Int16 chk_24c08(IntPtr icdev); // 设备标识符		  

        //24C16写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_24c16")]
        public static extern Int16 swr_24c16(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //24C16读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_24c16")]
        public static extern Int16 srd_24c16(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //24C16取卡设备标识符
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_24c16")]
        public static extern Int16 chk_24c16(IntPtr icdev); // 设备标识符 

        //24C32写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_24c32")]
        public static extern Int16 swr_24c32(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //24C32读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_24c32")]
        public static extern Int16 srd_24c32(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //24C32取卡设备标识符
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_24c32")]
        public static extern Int16 chk_24c32(IntPtr icdev); // 设备标识符	  

        //24C64写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_24c64")]
        public static extern Int16 swr_24c64(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //24C64读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_24c64")]
        public static extern Int16 srd_24c64(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //24C64取卡设备标识符
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_24c64")]
        public static extern Int16 chk_24c64(IntPtr icdev); // 设备标识符	  

        //24C128写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_24c128")]
        public static extern Int16 swr_24c128(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //24C128读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_24c128")]
        public static extern Int16 srd_24c128(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //24C128取卡设备标识符
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_24c128")]
        public static extern Int16 chk_24c128(IntPtr icdev); // 设备标识符	  

        //24C256写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_24c256")]
        public static extern Int16 swr_24c256(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //24C256读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_24c256")]
        public static extern Int16 srd_24c256(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //24C256取卡设备标识符
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_24c256")]
        public static extern Int16 chk_24c256(IntPtr icdev); // 设备标识符

        //24C512写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_24c512")]
        public static extern Int16 swr_24c512(IntPtr icdev, // 设备标识符
                                      Int32 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //24C512读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_24c512")]
        public static extern Int16 srd_24c512(IntPtr icdev, // 设备标识符
                                      Int32 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //24C512取卡设备标识符
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_24c512")]
        public static extern Int16 chk_24c512(IntPtr icdev); // 设备标识符	 

        //24C1024写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_24c1024")]
        public static extern Int16 swr_24c1024(IntPtr icdev, // 设备标识符
                                      Int32 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //24C1024读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_24c1024")]
        public static extern Int16 srd_24c1024(IntPtr icdev, // 设备标识符
                                      Int32 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //24C1024取卡设备标识符
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_24c1024")]
        public static extern Int16 chk_24c1024(IntPtr icdev); // 设备标识符

        //4428读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_4428")]
        public static extern Int16 srd_4428(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //4428写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_4428")]
        public static extern Int16 swr_4428(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //4428读写器件操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rdwpb_4428")]
        public static extern Int16 rdwpb_4428(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //4428写器件操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "wrwpb_4428")]
        public static extern Int16 wrwpb_4428(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //4428修改密码
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "pwr_4428")]
        public static extern Int16 pwr_4428(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //4428校验密码
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "csc_4428")]
        public static extern Int16 csc_4428(IntPtr icdev, // 设备标识符
                                      Int16 len, // 密码长度
                                      Byte[] data_buffer);// 密码

        //4428写密码
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "wsc_4428")]
        public static extern Int16 wsc_4428(IntPtr icdev, // 设备标识符
                                      Int16 len, // 密码长度
                                      Byte[] data_buffer);// 密码

        //4428读密码错误
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rsc_4428")]
        public static extern Int16 rsc_4428(IntPtr icdev, // 设备标识符
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 密码

        //4428恢复计数器
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rsct_4428")]
        public static extern Int16 rsct_4428(IntPtr icdev, // 设备标识符
                                      out Int16 counter);// 剩余次数

        //4428取卡
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_4428")]
        public static extern Int16 chk_4428(IntPtr icdev); // 设备标识符

        //4442读操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "srd_4442")]
        public static extern Int16 srd_4442(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //4442写操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "swr_4442")]
        public static extern Int16 swr_4442(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //4442读保护位
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "prd_4442")]
        public static extern Int16 prd_4442(IntPtr icdev, // 设备标识符
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 读取返回的数据

        //4442修改密码
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "pwr_4442")]
        public static extern Int16 pwr_4442(IntPtr icdev, // 设备标识符
                                      Int16 offset, // IIC卡的偏量地址
                                      Int16 len, // 写多少字节
                                      Byte[] data_buffer);// 写入的数据

        //4442校验密码
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "csc_4442")]
        public static extern Int16 csc_4442(IntPtr icdev, // 设备标识符
                                      Int16 len, // 密码长度
                                      Byte[] data_buffer);// 密码

        //4442写密码
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "wsc_4442")]
        public static extern Int16 wsc_4442(IntPtr icdev, // 设备标识符
                                      Int16 len, // 密码长度
                                      Byte[] data_buffer);// 密码

        //4442校验剩余密码
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rsc_4442")]
        public static extern Int16 rsc_4442(IntPtr icdev, // 设备标识符
                                      Int16 len, // 读多少字节
                                      Byte[] data_buffer);// 剩余密码

        //4442恢复计数器
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rsct_4442")]
        public static extern Int16 rsct_4442(IntPtr icdev, // 设备标识符
                                      out Int16 counter);// 剩余次数

        //4442取卡
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "chk_4442")]
        public static extern Int16 chk_4442(IntPtr icdev); // 设备标识符

        //cpu卡操作
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "sam_slt_power_on")]
        public static extern Int16 sam_slt_power_on(IntPtr icdev, // 设备标识符
                                         Byte CardType);

        /// <summary>
        /// Shares the leading IntPtr handle and the CardType byte with sam_slt_power_on,
        /// sam_slt_reset, sam_slt_send and set_card_baud. The same byte value is therefore what
        /// ties a sequence of these calls to one slot. This call returns only a status code and
        /// writes nothing back to the caller. The declarations give no meaning to particular
        /// CardType values, so callers must take them from the library's own definitions.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "sam_slt_power_down")]
        public static extern Int16 sam_slt_power_down(IntPtr icdev, // 设备标识符
                                         Byte CardType);

        /// <summary>
        /// Returns the reset answer in two parts. rlen receives the number of bytes written, and
        /// rbuffer receives the bytes themselves. The array has no length argument, so it must be
        /// sized before the call for the longest possible answer. After a successful call only the
        /// first rlen bytes are meaningful: with a 64-byte array and rlen returned as 12, bytes 12
        /// to 63 keep whatever they held before. rlen is declared UInt32 here, while
        /// rf_pro_reset_hex uses Byte. Each out parameter's width must match what its native
        /// function writes through the pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "sam_slt_reset")]
        public static extern Int16 sam_slt_reset(IntPtr icdev, // 设备标识符
                                  Byte CardType,
                                  out UInt32 rlen, // 返回长度
                                  Byte[] rbuffer); // 返回数据


        /// <summary>
        /// Receives text through a StringBuilder. The marshaler allocates a native ANSI buffer
        /// sized from the builder's Capacity, lets the library fill it, and copies the text back up
        /// to the first zero byte. The capacity must therefore be set before the call, for example
        /// new StringBuilder(512). A builder created with the default capacity of 16 characters
        /// leaves room for only 16 characters plus a terminator. Any existing contents are
        /// replaced, and rlen is returned separately, so the builder's length after the call need
        /// not be used for sizing.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "sam_slt_reset_hex")]
        public static extern Int16 sam_slt_reset_hex(IntPtr icdev, // 设备标识符
                                  Byte CardType,
                                  out UInt32 rlen, // 返回长度
                                  StringBuilder rbuffer); // 返回数据

        /// <summary>
        /// slen gives how many bytes of sbuffer the native side reads. For a 5-byte command the
        /// caller passes an array of at least 5 bytes and slen 5, and any extra array bytes are
        /// ignored. An slen larger than sbuffer.Length makes the native code read past the pinned
        /// array, because the marshaler does not compare the two. This declaration returns no
        /// response length, unlike sam_slt_reset. rbuffer must therefore be sized in advance, and
        /// the caller has to find the response length from the data itself or from outside
        /// knowledge.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "sam_slt_send")]
        public static extern Int16 sam_slt_send(IntPtr icdev, // 设备标识符
                                 Byte CardType,
                                 UInt32 slen, // 发送长度
                                 Byte[] sbuffer, // 发送数据
                                 Byte[] rbuffer); // 返回数据



        /// <summary>
        /// Combines the two string marshaling directions. sbuffer is a read-only input whose length
        /// the native code finds from its terminator, so no length argument is needed. rbuffer is a
        /// StringBuilder output whose Capacity must be large enough for the whole response, since
        /// the native buffer is allocated from it. Unlike sam_slt_reset_hex, there is no out length
        /// here, so the text copied back into the builder is the whole result. An empty sbuffer is
        /// passed as a buffer holding only the terminator, not as a null pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "sam_slt_send_hex")]
        public static extern Int16 sam_slt_send_hex(IntPtr icdev, // 设备标识符
                                 Byte CardType,
                                 string sbuffer, // 发送数据
                                 StringBuilder rbuffer); // 返回数据

        /// <summary>
        /// Differs from set_baud, which changes the reader's own port speed with a UInt32 value.
        /// This function takes a single-byte code together with CardType, so it targets one card
        /// slot, not the reader link. The code is passed straight through, and the declaration does
        /// not map codes to rates. A value unknown to the library is reported only through the
        /// returned Int16, and neither call changes the other's setting as far as these
        /// declarations show.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "set_card_baud")]
        public static extern Int16 set_card_baud(IntPtr icdev, // 设备标识符
                                      Byte CardType,
                                      Byte BaudCode);


        //射频CPU卡
        //REQB
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_request_b")]
        public static extern Int16 rf_request_b(IntPtr icdev, 		// 设备标识符
                                     Byte _Afi,			//指定AFI应用系列标识
                                     Byte _Param,		//保留，设为0
                                     Byte[] ATQB);	//如返回了<=4个卡的ATQB，则ATQB能被取到（长度15字节）

        //Slot-MARKER
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_slotmarker")]
        public static extern Int16 rf_slotmarker(IntPtr icdev, 	// 设备标识符
                                      Byte _N,		//时隙数，取值2到16
                                      Byte[] ATQB);	//若返回了卡，取得ATQB（长度15字节）

        //ATTRIB权限设置指令
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_attrib")]
        public static extern Int16 rf_attrib(IntPtr icdev, 			// 设备标识符
                                  Byte[] PUPI,	//PUPI，4字节
                                  Byte CID,		//CID,卡ID号
                                  Byte _BrTx,	//发送波特率
                                  Byte _BrRx);	//接收波特率

        //TYPE_B卡停活
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_haltb")]
        public static extern Int16 rf_haltb(IntPtr icdev, Byte[] PUPI);
        //ISO14443 TYPE_B国密规范发送之前初始化
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "rf_select_protocal")]
        public static extern Int16 rf_select_protocal(IntPtr icdev, Byte protype);
        /*=============================银行卡操作=============================*/
        //银行卡 （用于读取银行卡的卡号。）
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hcReadBankCardNo")]
        public static extern Int16 hcReadBankCardNo(IntPtr icdev, byte[] bankNo);

        /*============================身份证操作============================*/
        ///说明：身份证读卡函数ID_Read只需要调用一次，然后可以多次调用详细信息的读取 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_Read")]
        public static extern Int16 hc_ID_Read(IntPtr icdev);


        //取姓名信息  
        //输出：pName 用户姓名  
        //返回：0=成功；负数表示错误
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_GetName")]
        public static extern Int16 hc_ID_GetName(Byte[] pName, out Int32 strLen);

        //取性别信息 
        //输出：pSex 用户性别 
        //返回：0=成功；负数表示错误 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_GetSex")]
        public static extern Int16 hc_ID_GetSex(Byte[] pSex, out Int32 strLen);

        //取民族信息 
        //输出：pNation 用户民族 
        ///返回：0=成功；负数表示错误 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_GetNation")]
        public static extern Int16 hc_ID_GetNation(Byte[] pNation, out Int32 strLen);

        //取出生日期 
        //输出：pBirthday 用户出生日期 
        //返回：0=成功；负数表示错误 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_GetBirthday")]
        public static extern Int16 hc_ID_GetBirthday(Byte[] pBirthday, out Int32 strLen);

        //取地址信息 
        //输出：pAddress 用户地址 
        //返回：0=成功；负数表示错误 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_GetAddress")]
        public static extern Int16 hc_ID_GetAddress(Byte[] pAddress, out Int32 strLen);

        //取身份证信息 
        //输出：pNumber 用户身份证编号 
        //返回：0=成功；负数表示错误 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_GetNumber")]
        public static extern Int16 hc_ID_GetNumber(Byte[] pNumber, out Int32 strLen);

        //取发证机关信息 
        //输出：pDepartment 用户发证机关 
        //返回：0=成功；负数表示错误
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_GetDepartment")]
        public static extern Int16 hc_ID_GetDepartment(Byte[] pDepartment, out Int32 strLen);

        //取有效期限信息 
        //输出：pExpiryDate 证件的有效期限(例如：20050706-20150706)
        //返回：0=成功；负数表示错误 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_GetExpiryDate")]
        public static extern Int16 hc_ID_GetExpiryDate(Byte[] pExpiryDate, out Int32 strLen);

        //取照片信息(jpg) 
        //输出：pPath 照片保存路径名(pPath长度要大于或等于256字节)
        //返回：0=成功；负数表示错误 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_GetPhoto_Bmp")]
        public static extern Int16 hc_ID_GetPhoto_Bmp(string pPath);

        //取指纹特征数据
        //输出：pFingerprint 用户的指纹特征数据 
        //返回：0=成功；负数表示错误 
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_GetFingerprint")]
        public static extern Int16 hc_ID_GetFingerprint(Byte[] pFingerprint, out Int32 strLen);


        //说明： 清除身份证信息缓存中的信息
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_ID_ClearInfo")]
        public static extern Int16 hc_ID_ClearInfo();

        //获取SAM卡ID
        [System.Runtime.InteropServices.DllImport(dllPath, EntryPoint = "hc_GetSAMID")]
        public static extern Int16 hc_GetSAMID(IntPtr icdev, Byte[] samId, out Int32 strLen);

        #endregion
    }
}
