/*
 * Drives a customer-facing display through one shared IIxtaLor instance. The instance is built on
 * demand from system settings that BufferList returns. Those settings decide whether the display
 * is active, which device type the factory builds, which port it uses, and which feature flags are
 * copied onto the instance. OpenPort and ClosePort keep the port state in static flags, so a call
 * skips the device once that state has been reached, and a successful close clears the open flag.
 * CustomerDisplayShowData checks the command against the device type and backs off while a listed
 * cashier process is running. It then sends the data on a new thread.
 */
using System;
using System.Windows.Forms;
using DorraVik;
using JalnoVo;
using Quanerel.Core;
using BravoVo.App_Code;
using System.Diagnostics;
using System.Linq;
using PelroTor;
using IxtaLor;
using System.Threading;
using BravoVo.Common;

namespace BravoVo
{
    public class CustomerDisplay
    {
        #region --变量

        /// <summary>
        /// One device object shared by every CustomerDisplay. It stays null while the type setting
        /// is empty or the factory returns null, and in that case each CurrentInstance read tries
        /// again to build it.
        /// </summary>
        private static IIxtaLor instance;

        /// <summary>
        /// Set from the result of Open in OpenPort and cleared by ClosePort only after a confirmed
        /// close, so OpenPort will not reopen a port it believes is still open.
        /// </summary>
        public static bool customer_Display_IsOpenPort = false;//开启端口标示

        /// <summary>
        /// Only ClosePort assigns this, and only while it is false, so after one successful close
        /// later ClosePort calls skip the device and return true.
        /// </summary>
        private static bool customer_Display_IsClosePort = false;//关闭端口标示

        #endregion

        #region --属性

        /// <summary>
        /// 获得当前指向实例
        /// </summary>
        public static IIxtaLor CurrentInstance
        {
            get
            {
                // Settings are copied onto the instance only when it is built here, so a setting
                // changed later reaches an existing instance only through a direct
                // GetCustomerDisplayInstance call.
                return instance = instance is null ? GetCustomerDisplayInstance() : instance;
            }
        }
        SysSettingBLL sysSettingBLL = new SysSettingBLL();
        /// <summary>
        /// 是否激活客显
        /// </summary>
        public bool Customer_Display_IsActive
        {
            get
            {
                // Only the exact string "1" enables the display. Empty, "0", "true" or any other
                // value disables it, and the same rule applies to the other flag properties below.
                var setting = App_Code.BufferList.GetSysSettingById("Customer_Display_IsActive");
                if (BaseUtil.VarToStr(setting.Value) != "1") return false;
                return true;
            }
        }

        /// <summary>
        /// 获取当前客显类型
        /// </summary>
        public static string Customer_Display_Type
        {
            // An empty value means no device type is configured, and GetCustomerDisplayInstance
            // then builds nothing.
            get { return BaseUtil.VarToStr(App_Code.BufferList.GetSysSettingById("Customer_Display_Type").Value); }
        }
        /// <summary>
        /// 获取当前客显端口名称
        /// </summary>
        public static string Customer_Display_PortName
        {
            get { return BaseUtil.VarToStr(App_Code.BufferList.GetSysSettingById("Customer_Display_PortName").Value); }
        }

        /// <summary>
        /// 是否使用动态报价
        /// </summary>
        public static bool Customer_Display_IsDynamicPrice
        {
            get
            {
                var setting = App_Code.BufferList.GetSysSettingById("Customer_Display_IsDynamicPrice");
                if (BaseUtil.VarToStr(setting.Value) != "1") return false;
                return true;
            }
        }

        /// <summary>
        /// 是否开启钱箱
        /// </summary>
        public static bool Customer_Display_IsOpenCurrencyBox
        {
            get
            {
                var setting = App_Code.BufferList.GetSysSettingById("Customer_Display_IsOpenCurrencyBox");
                if (BaseUtil.VarToStr(setting.Value) != "1") return false;
                return true;
            }
        }
        /// <summary>
        /// 播报是否启用
        /// </summary>
        public static bool Customer_Display_IsUseSpeak
        {
            get
            {
                var sysIsUsePVI = App_Code.BufferList.GetSysSettingById("Customer_Display_IsUseSpeak");
                if (BaseUtil.VarToStr(sysIsUsePVI.Value) != "1") return false;

                return true;
            }
        }



        #endregion

        #region --方法
        /// <summary>
        /// 打开端口
        /// </summary>
        /// <returns></returns>
        public bool OpenPort()
        {
            // Tries only when the port is not yet marked open and the display is active. Otherwise
            // it returns the current flag, for example false for an inactive display that was
            // never opened.
            if (!customer_Display_IsOpenPort && Customer_Display_IsActive)
            {
                try
                {
                    // The result of Open becomes the flag directly. If Open throws, the flag keeps
                    // its previous value of false.
                    customer_Display_IsOpenPort = CurrentInstance.Open(BaseUtil.VarToStr(Customer_Display_PortName));
                    if (!customer_Display_IsOpenPort)
                    {
                        Share.Log("打开端口：失败  OpenPort()", true);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    Share.Log("OpenPort()", false);
                }
            }
            return customer_Display_IsOpenPort;
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <returns></returns>
        public bool ClosePort()
        {
            // Mirrors OpenPort: it skips the device if a close already succeeded or the display is
            // inactive.
            if (!customer_Display_IsClosePort && Customer_Display_IsActive)
            {
                try
                {
                    customer_Display_IsClosePort = CurrentInstance.Close();
                    if (!customer_Display_IsClosePort)
                    {
                        Share.Log("关闭端口：失败  ClosePort()", true);
                    }
                }
                catch (Exception ex)
                {
                    Share.Log("CustomerDisplay 的 ClosePort()" + ex.Message, false);
                }
            }

            // Clearing the open flag only after a confirmed close lets the next OpenPort call
            // reach the device again.
            if (customer_Display_IsClosePort)
            {
                customer_Display_IsOpenPort = false;
            }
            Share.Log("CustomerDisplayClosePort End", true);
            return customer_Display_IsClosePort;
        }

        /// <summary>
        /// 显示客显信息
        /// </summary>
        /// <param name="data">客显数据</param>
        /// <param name="commandType">客显接受的命令</param>
        public bool CustomerDisplayShowData(string data, string commandType)
        {
            // An inactive display counts as success, so callers carry on as if the data had been
            // shown.
            if (Customer_Display_IsActive == false)
            {
                return true;
            }

            //如果is PD500，和非PD500 前台客显切换返回不用客显
            if ((!Customer_Display_Type.Equals("PD500DeviceDisplay", StringComparison.OrdinalIgnoreCase) && new string[] { "PD500_TRUE", "PD500_FALSE" }.Contains(commandType))
                || (Customer_Display_Type.Equals("PD500DeviceDisplay", StringComparison.OrdinalIgnoreCase) && !new string[] { "PD500_TRUE", "PD500_FALSE" }.Contains(commandType)))
                return true;
            // Reaching here means the command and the device agree. PD500_TRUE and PD500_FALSE go
            // only to a PD500DeviceDisplay, and that device receives only those two commands. Any
            // mismatch returned true above without sending anything.
            try
            {
                // The check runs only when the list holds more than one entry. With a single
                // entry, no process check is made.
                if (MenuSetting.MainMenuForm.OldCashAppList != null
                && MenuSetting.MainMenuForm.OldCashAppList.Count > 1)
                {
                    foreach (var item in MenuSetting.MainMenuForm.OldCashAppList)
                    {
                        string kj_exeName = item.Value.Trim();
                        // GetProcessesByName expects a name without extension, so ".exe" and
                        // ".EXE" are stripped. Mixed case such as ".Exe" is left in place and
                        // would not match.
                        var processesByName = Process.GetProcessesByName(kj_exeName.Replace(".exe", "").Replace(".EXE", ""));
                        if (processesByName != null && processesByName.Count() > 0)
                        {
                            Share.Log("CustomerDisplay:" + commandType + " 注意：客显端口受进程" + kj_exeName + "影响，不显示客显信息。", true);
                            // Returning false here tells the caller the display was not used
                            // because another program may hold the port.
                            return false;
                        }
                    }
                }
                // Each call starts its own thread and returns without waiting, so displays sent in
                // quick succession are not ordered against each other.
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    DisplayData(data, commandType);

                    GC.Collect();

                }));
                thread.Start();
            }
            catch (Exception)
            {
                // This catches only failures in the process check or in starting the thread.
                // Errors inside DisplayData are logged there.
                Share.Log("CustomerDisplay" + string.Format("CustomerDisplayShowData(data:{0}, commandType:{1}). About thread??", data, commandType), false);
            }
            // True means the send was started, not that the device accepted the data.
            return true;
        }

        /// <summary>
        /// 执行显示数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="commandType">命令集</param>
        private void DisplayData(string data, string commandType)
        {
            // Set to empty before the try so the catch can still build its log line if reading the
            // instance throws.
            string customerDisplayName = string.Empty;
            try
            {
                // If no instance could be built, CurrentInstance is null and this line throws, and
                // the catch below logs it.
                customerDisplayName = CurrentInstance.CustomerDisplayInfo.CustomerDisplayName;
                if (!CurrentInstance.DisplayData(data, commandType))
                {
                    Share.Log("CustomerDisplay" + string.Format("客显类型：{0}执行失败。  CustomerDisplayShowData(data:{1}, commandType:{2})",
                        CurrentInstance.CustomerDisplayInfo.CustomerDisplayName, data, commandType), true);
                }
            }
            catch (Exception)
            {
                Share.Log("CustomerDisplay：" + customerDisplayName + string.Format("CustomerDisplayShowData(data:{0}, commandType:{1})",
                  data, commandType), false);
            }
        }

        /// <summary>
        /// 获得当前实例
        /// </summary>
        /// <returns></returns>
        public static IIxtaLor GetCustomerDisplayInstance()
        {
            // A new device is built only when none exists yet and a type is configured.
            if (instance == null && Customer_Display_Type.Length > 0)
            {
                if (instance == null || instance.CustomerDisplayInfo.CustomerDisplayType.ToUpper() != Customer_Display_Type.ToUpper())
                {
                    // The factory receives the configured type upper-cased, for example
                    // "pd500devicedisplay" becomes "PD500DEVICEDISPLAY".
                    instance = CustomerDisplayFactory.GetInstance(Customer_Display_Type.ToUpper());
                }
            }

            // Runs on every call, even for an existing instance, so calling this directly
            // refreshes port, type and flags from current settings. The type is stored in its
            // configured case.
            if (instance != null)
            {
                instance.CustomerDisplayInfo.PortName = Customer_Display_PortName;
                instance.CustomerDisplayInfo.CustomerDisplayType = Customer_Display_Type;
                instance.CustomerDisplayInfo.IsUseSpeak = Customer_Display_IsUseSpeak;
                instance.CustomerDisplayInfo.IsDynamicPrice = Customer_Display_IsDynamicPrice;
                instance.CustomerDisplayInfo.IsOpenCurrencyBox = Customer_Display_IsOpenCurrencyBox;
            }
            else
            {
                instance = null;
            }

            return instance;
        }
        #endregion
    }

}
