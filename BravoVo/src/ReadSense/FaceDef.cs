using System.Runtime.InteropServices;

namespace ReadSense
{
    //图片格式
    public enum ImageFormat
    {
        /// <summary>
        /// These values are passed to native code and must match its numbering exactly.
        /// </summary>
        XPF_PIX_FORMAT_GRAY = 0,            ///< 灰度图，单通道；
        XPF_PIX_FORMAT_BGR888 = 1,          ///< 8bit 彩色图，三通道 BGR;
        XPF_PIX_FORMAT_NV21 = 2,            ///< vu 交错的 yuv 格式， 2 通道；
        XPF_PIX_FORMAT_BGRA8888 = 3,        ///< 彩色图，4 通道 BGRA；
        XPF_PIX_FORMAT_NV12 = 4,            ///< uv 交错的 yuv 格式，2 通道
        XPF_PIX_FORMAT_YUV_I420 = 5,        ///< uv 分离的 yuv 格式，3 通道
        XPF_PIX_FORMAT_YV12 = 6,            ///< vu 分离的 yuv 格式，3 通道
        XPF_PIX_FORMAT_YUV_422P = 7,        ///< uv 分离的 yuv 格式，3 通道
        XPF_PIX_FORMAT_BIN_JPEG = 8,        ///< jpeg 编码流，jpeg 无损格式；
        XPF_PIX_FORMAT_BIN_PNG = 9          ///< png 编码流，png 无损格式；
    };

    //图像数据
    [StructLayout(LayoutKind.Sequential)]
    public struct LPXImage
    {
        /// <summary>
        /// The field order and types must match the native struct because the layout is sequential.
        /// pData points to unmanaged memory of nBufLength bytes.
        /// </summary>
        public int nWidth;          //图像宽度
        public int nHeight;         //图像高度
        public int nPitch;          //图像跨度
        public ImageFormat nFormat; //图像类型
        public int nBufLength;      //图像数据长度
        public System.IntPtr pData; //图像数据指针
    };

    //抓拍回调函数
    //IN obj                     结构地址
    //IN imgArr                  图片列表
    //IN faceCnt                 人脸数量
    //IN capResult               抓拍结果
    //返回                        错误码
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int CapFrameCallBackFun(System.IntPtr obj, System.IntPtr imgArr, int faceCnt, System.IntPtr capResult);

    //抓拍结果
    [StructLayout(LayoutKind.Sequential)]
    public struct RSCapResult
    {
        public int version;                         //抓拍结果版本号 
        /// <summary>
        /// Fixed 64-character buffers. Longer strings are cut off when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string uuid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string capture_at;                   //抓拍时间

        public int track_id;                        //跟踪 id 
        public int direction;                       //方向

        public int img_width;                       //原图宽度
        public int img_height;                      //原图高度

        public int face_left;                       //人脸位置x 坐标
        public int face_top;                        //人脸位置y 坐标
        public int face_width;                      //人脸位置宽度
        public int face_height;                     //人脸位置高度
        public float face_score;                    //人脸检测分数

        public float face_front;                    //人脸正脸分数
        public float face_blur;                     //人脸模糊度


        public int face_age;                        //年龄
        /// <summary>
        /// 0 means male and 1 means female.
        /// </summary>
        public int face_gender;                     //性别	0男1女
        /// <summary>
        /// 0 means not live and 1 means live.
        /// </summary>
        public int face_liveness;                   //活体	0非活体1活体

        public float confidence_value;              //置信度
    };

    //后台管理员
    [StructLayout(LayoutKind.Sequential)]
    public struct admin_t
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string phone;    //帐号 => 手机号;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string password; //密码
    };

    //顾客组
    [StructLayout(LayoutKind.Sequential)]
    public struct customer_group_t
    {
        public int id;      //唯一编号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string name; //顾客组名称
        public int shop_id; //负责门店编号
    };

    //顾客
    [StructLayout(LayoutKind.Sequential)]
    public struct customer_t
    {
        public int id;                              //唯一编号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string name;                         //姓名
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string phone;                        //手机号
        /// <summary>
        /// The image is embedded by value, so its pData must stay valid for the duration of the
        /// native call.
        /// </summary>
        public LPXImage face_image;                 //人脸图片
        public int customer_group_id;               //所在顾客组
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string person_uuid;                  //人员工厂编号
    };
}
