/*
 * Wraps two native libraries: a local face-capture engine that passes camera frames to a managed
 * callback, and a cloud portal used to register customers and recognize faces. The constructor
 * initializes the capture engine and records the result in initState, which gates GetVersion, Unit
 * and StartFaceCapture, so StartFaceCapture must follow a successful construction. Portal calls
 * need Login first, because it fills CloudHandle, which Register and Recognition pass to every
 * portal call. Register and Recognition both find the shop by name and register this machine once,
 * guarded by a settings flag. They then point the portal at an Emgu Mat's pixel buffer.
 */
using System;
using System.Runtime.InteropServices;
using BravoVo;
using Emgu.CV;
using Emgu.CV.Structure;
using BravoVo.App_Code;

namespace ReadSense
{
    public class FaceCaptureSDK
    {
        /// <summary>
        /// Native capture engine handle, written by the init and uninit calls through their out
        /// parameters.
        /// </summary>
        private IntPtr rsHandle;
        /// <summary>
        /// Portal session handle, set by Login; Register and Recognition pass it to every portal
        /// call.
        /// </summary>
        private IntPtr CloudHandle;
        /// <summary>
        /// Return code of the last init or uninit call. Zero is treated as ready, and the capture
        /// methods return early while it is non-zero.
        /// </summary>
        private int initState;
        /// <summary>
        /// Held in a field so the delegate stays reachable while the native engine holds only a
        /// function pointer to it. It is set only when init returns zero.
        /// </summary>
        private CapFrameCallBackFun CapFrameCall;
        /// <summary>
        /// Both native libraries are loaded from the FaceCapture subfolder.
        /// </summary>
        const string FaceCaptureDllPath = @"FaceCapture\FaceCapture.dll";
        const string FacePortalDllPath = @"FaceCapture\FacePortal.dll";
        #region dll函数初始化
        /// <summary>
        /// Every import uses stdcall and passes handles as IntPtr. The version string comes back as
        /// a raw pointer that GetVersion marshals itself.
        /// </summary>
        [DllImport(FaceCaptureDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFaceCaptureInit")]
        static extern int rsFaceCaptureInit(out IntPtr rsHandle);

        [DllImport(FaceCaptureDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFaceCaptureVersion")]
        static extern IntPtr rsFaceCaptureVersion(IntPtr rsHandle);

        [DllImport(FaceCaptureDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFaceCaptureStart")]
        static extern int rsFaceCaptureStart(IntPtr rsHandle);

        [DllImport(FaceCaptureDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFaceCaptureUnInit")]
        static extern int rsFaceCaptureUnInit(out IntPtr rsHandle);

        /// <summary>
        /// The callback is marshaled as a function pointer, and obj is handed to the native side
        /// with it.
        /// </summary>
        [DllImport(FaceCaptureDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFaceSetCaptureFrameCallback")]
        static extern int rsFaceSetCaptureFrameCallback(IntPtr handle, [MarshalAs(UnmanagedType.FunctionPtr)]CapFrameCallBackFun cb_func, IntPtr obj);

        /// <summary>
        /// Login writes the session handle through the out parameter and reads phone and password
        /// from admin_t, which is passed by reference.
        /// </summary>
        [DllImport(FacePortalDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFacePortalLogin")]
        static extern int rsFacePortalLogin(out IntPtr handle, ref admin_t admin);

        [DllImport(FacePortalDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFacePortalLogout")]
        static extern int rsFacePortalLogout(out IntPtr handle);
        /// <summary>
        /// Callers allocate room for a fixed number of entries before calling; the number of
        /// entries written comes back through the out count.
        /// </summary>
        [DllImport(FacePortalDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFacePortalGetShopList")]
        static extern int rsFacePortalGetShopList(IntPtr handle, IntPtr shops, out int shop_cnt);
        [DllImport(FacePortalDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFacePortalGetCustomerGroupList")]
        static extern int rsFacePortalGetCustomerGroupList(IntPtr handle, IntPtr cgs, out int cg_cnt);
        [DllImport(FacePortalDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFacePortalRegisterDevice")]
        static extern int rsFacePortalRegisterDevice(IntPtr handle, ref device_t dev);
        [DllImport(FacePortalDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFacePortalCreateCustomer")]
        static extern int rsFacePortalCreateCustomer(IntPtr handle, ref customer_t customer);
        [DllImport(FacePortalDllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "rsFacePortalRecognition")]
        static extern int rsFacePortalRecognition(IntPtr handle, ref recog_param_t param, ref recog_result_t result);

        #endregion
        /// <summary>
        /// Initializes the engine at once. When init fails, the callback is not stored and
        /// initState keeps the failing code, so later capture calls return early.
        /// </summary>
        public FaceCaptureSDK(CapFrameCallBackFun CapFrameCall)
        {
            initState = rsFaceCaptureInit(out this.rsHandle);
            if (initState == 0)
            {
                this.CapFrameCall = CapFrameCall;
                Console.WriteLine("RSFace Init success!!!");
            }

        }
        public string GetVersion()
        {
            // Returns an empty string rather than calling into an engine that did not initialize.
            if (initState != 0)
                return string.Empty;
            // PtrToStringAnsi copies the native ANSI string into a managed string.
            return Marshal.PtrToStringAnsi(rsFaceCaptureVersion(rsHandle)).ToString();
        }
        public void Unit()
        {
            // Only an engine that initialized successfully is shut down.
            if (initState != 0)
                return;
            // initState takes the uninit result, so a failed shutdown leaves it non-zero and
            // blocks further capture calls.
            initState = rsFaceCaptureUnInit(out this.rsHandle);
            if (initState == 0)
            {
                Console.WriteLine("RSFace Uninit Success!!!");
            }
        }
        public int StartFaceCapture(IntPtr obj)
        {
            // -1 means the engine never initialized. The -2 below means either the callback
            // registration or the start failed.
            if (initState != 0)
                return -1;
            // Registration comes before start. The start call runs even when registration fails,
            // and both codes are checked together afterward.
            int retInt = rsFaceSetCaptureFrameCallback(rsHandle, CapFrameCall, obj);
            int ret = rsFaceCaptureStart(rsHandle);
            if (retInt == 0 && ret == 0)
            {
                Console.WriteLine("RSFace StartCapturen success!!!");
                return 0;
            }
            return -2;
        }
        public int Login(string Phone, string Password)
        {
            try
            {
                // admin_t is a struct, so both fields must be assigned before it can be passed by
                // ref.
                admin_t i;
                i.phone = Phone;
                i.password = Password;
                return rsFacePortalLogin(out CloudHandle, ref i);
            }
            catch (Exception)
            {
                // Any managed exception, such as the portal library failing to load, becomes -999
                // instead of reaching the caller.
                return -999;
            }
        }

        public int LoginOut()
        {
            // The native logout writes back through CloudHandle, and its return code is passed
            // straight to the caller.
            return rsFacePortalLogout(out CloudHandle);
        }
        /// <summary>
        /// Creates a cloud customer for vip from the face in img. Returns 0 on success with
        /// Person_uuid filled, -1 if the shop list call fails or is empty, and -2 if no shop is
        /// named vip.BranchId. A device registration failure returns the native code. It returns -3
        /// if the group list fails or is empty and -5 if creation fails. Person_uuid stays empty on
        /// every failure.
        /// </summary>
        public int Register(FaceVipInfo vip, Mat img, out string Person_uuid)
        {
            Person_uuid = "";
            int ret;
            // Room for 100 shop_t entries is allocated, and the portal reports the real count back
            // through shop_cnt.
            int shop_cnt = 100;
            IntPtr iPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(shop_t)) * shop_cnt);
            ret = rsFacePortalGetShopList(CloudHandle, iPtr, out shop_cnt);
            if (shop_cnt == 0 || ret != 0) return -1;//云平台连接失败
            // Copies shop_cnt entries out of the unmanaged buffer into managed structs.
            shop_t[] shopArray = TypeConver.ToRSShopArray(iPtr, shop_cnt);
            int shopId = 0;
            bool isshopExistence = false;
            // Shops are matched by name against the branch id, and the first match wins.
            foreach (shop_t shopItem in shopArray)
            {
                if (shopItem.name == vip.BranchId)
                {
                    isshopExistence = true;
                    shopId = shopItem.id;
                    break;
                }
            }
            if (!isshopExistence) return -2;//当前登录帐号下没有该店铺
            // The settings flag makes device registration a one-time step. Once the portal accepts
            // this machine, the flag becomes "1" and later calls skip this block.
            if (BravoVo.App_Code.BufferList.GetSysSettingById("ReadSenseDeviceRegister").Value != "1")
            {
                device_t dev;
                // The MAC address string is sent both as mac_address and as the device name.
                dev = new device_t()
                {
                    mac_address = BravoVo.App_Code._SysSetting.GetMacAddressStr,
                    shop_id = shopId,
                    name = _SysSetting.GetMacAddressStr,
                    device_type = "usb_snap"
                };
                ret = rsFacePortalRegisterDevice(CloudHandle, ref dev);
                if (ret == 0)
                {
                    BravoVo.App_Code.BufferList.UpdateSessting("ReadSenseDeviceRegister", "1", false, "设备是否在云端注册", "1", "1:本机已注册 0：未注册");
                    // Reloading the settings cache lets the next GetSysSettingById call see the
                    // new flag value.
                    BravoVo.App_Code.BufferList.ResetBufferList();
                }
                else return ret;
            }

            customer_t c = new customer_t();
            c.name = vip.Name;
            c.phone = vip.Phone;
            // The image is described as BGR with the Mat's own row stride. pData points into the
            // Mat's memory, so img must stay alive until the portal call returns.
            c.face_image.nFormat = ImageFormat.XPF_PIX_FORMAT_BGR888;
            c.face_image.nWidth = img.Cols;
            c.face_image.nHeight = img.Rows;
            c.face_image.nPitch = img.Step;
            c.face_image.pData = img.DataPointer;
            // For example, a 640x480 three-channel Mat gives 640 * 480 * 3 = 921600 bytes.
            c.face_image.nBufLength = img.Cols * img.Rows * img.NumberOfChannels;
            int customer_group_cnt_2 = 100;
            IntPtr customer_iPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(customer_group_t)) * customer_group_cnt_2);
            ret = rsFacePortalGetCustomerGroupList(CloudHandle, customer_iPtr, out customer_group_cnt_2);
            if (customer_group_cnt_2 == 0 || ret != 0) return -3;
            // Copies customer_group_cnt_2 group entries from the unmanaged buffer.
            customer_group_t[] customer_group_Array = TypeConver.ToRSCGSArray(customer_iPtr, customer_group_cnt_2);
            bool isExistence = false;
            foreach (customer_group_t customer_group_Item in customer_group_Array)
            {
                // Customer groups are matched by name against the VIP class id.
                if (customer_group_Item.name == vip.VipClsId)
                {
                    c.customer_group_id = customer_group_Item.id;
                    isExistence = true;
                    break;
                }
            }
            if (!isExistence)
            {
                // With no match, the customer goes into the first group returned; the count check
                // above ensures there is at least one.
                c.customer_group_id = customer_group_Array[0].id;
            }
            int cust_ret = rsFacePortalCreateCustomer(CloudHandle, ref c);
            if (cust_ret != 0)
            {//添加失败
                return -5;
            }
            // The portal fills person_uuid inside the struct passed by ref.
            Person_uuid = c.person_uuid;
            return 0;
        }
        /// <summary>
        /// Milliseconds between time and the epoch expressed in local time. Dividing the tick
        /// difference by 10000 turns 100-nanosecond ticks into milliseconds; for example,
        /// 10,000,000 ticks give 1000.
        /// </summary>
        static long ConvertDateTimeToInt(DateTime time)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            return (time.Ticks - startTime.Ticks) / 10000;
        }

        /// <summary>
        /// 人脸识别
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="TrackId"></param>
        /// <param name="person_uuid"></param>
        public int Recognition(Mat frame, int TrackId, out string person_uuid)
        {
            // Sends one frame for recognition. Returns -1, -2 or a device registration code as
            // Register does, and otherwise the native recognition code. person_uuid is copied from
            // the result whatever that code is.
            person_uuid = "";
            int ret;
            int shop_cnt_1 = 100;
            IntPtr iPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(shop_t)) * shop_cnt_1);
            ret = rsFacePortalGetShopList(CloudHandle, iPtr, out shop_cnt_1);

            // The shop buffer is freed on this failure path and again right after conversion, once
            // the managed array holds the data.
            if (shop_cnt_1 == 0 || ret != 0) { Marshal.FreeHGlobal(iPtr); return -1; }
            shop_t[] shopArray = TypeConver.ToRSShopArray(iPtr, shop_cnt_1);
            Marshal.FreeHGlobal(iPtr);
            int shopId = 0;
            bool isshopExistence = false;
            foreach (shop_t shopItem in shopArray)
            {
                // The shop is matched against the logged-in POS user's branch rather than a VIP
                // record.
                if (shopItem.name == PelroTor.User.posBranchId)
                {
                    isshopExistence = true;
                    shopId = shopItem.id;
                    break;
                }
            }
            if (!isshopExistence) return -2;//当前登录帐号下没有该店铺
            // Same one-time device registration as in Register, guarded by the same flag.
            if (BravoVo.App_Code.BufferList.GetSysSettingById("ReadSenseDeviceRegister").Value != "1")
            {
                device_t dev_0;
                dev_0 = new device_t()
                {
                    mac_address = BravoVo.App_Code._SysSetting.GetMacAddressStr,
                    shop_id = shopId,
                    name = _SysSetting.GetMacAddressStr,
                    device_type = "usb_snap"
                };
                ret = rsFacePortalRegisterDevice(CloudHandle, ref dev_0);
                if (ret == 0)
                {
                    BravoVo.App_Code.BufferList.UpdateSessting("ReadSenseDeviceRegister", "1", false, "人脸识别设备是否在云端注册", "1", "1:本机已注册 0：未注册");
                    BravoVo.App_Code.BufferList.ResetBufferList();
                }
                else return ret;
            }

            recog_param_t param;
            {
                param = new recog_param_t();
                // The capture time is sent as a decimal string of milliseconds.
                long time = ConvertDateTimeToInt(DateTime.Now);
                param.capture_at = time.ToString();
                // The chained assignment sets all four quality fields to 0.8.
                param.face_blur = param.face_front = param.face_score = param.confidence_value = 0.8F;
                param.face_image.nFormat = ImageFormat.XPF_PIX_FORMAT_BGR888;
                param.face_image.nWidth = frame.Cols;
                param.face_image.nHeight = frame.Rows;
                param.face_image.nPitch = frame.Step;
                param.face_image.pData = frame.DataPointer;
                param.face_image.nBufLength = frame.Cols * frame.Rows * frame.NumberOfChannels;
                // Face size and image size are both the whole frame, so the frame itself is
                // treated as the face region.
                param.face_width = frame.Cols;
                param.face_height = frame.Rows;
                param.mac_address = BravoVo.App_Code._SysSetting.GetMacAddressStr;
                param.img_width = frame.Cols;
                param.img_height = frame.Rows;
                param.track_id = TrackId;
                
                recog_result_t result;
                result = new recog_result_t();
                person_uuid = "";
                // Result fields come back through ref, and person_uuid is read whether or not ret
                // is zero.
                ret = rsFacePortalRecognition(CloudHandle, ref param, ref result);
                person_uuid = result.person_uuid;
                return ret;
            }
               
        }
    }
}
