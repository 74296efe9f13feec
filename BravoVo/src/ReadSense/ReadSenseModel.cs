/*
 * Declares plain data structs that mirror native structures for passing devices, shops,
 * recognition inputs and recognition results through interop. Sequential layout keeps each field
 * at the position the native side expects, and each string is marshaled as an inline 64-character
 * buffer rather than as a pointer.
 */
using System.Runtime.InteropServices;
namespace ReadSense
{
        [StructLayout(LayoutKind.Sequential)]
        public struct device_t
        {
            public int id;
            /// <summary>
            /// The ByValTStr buffer includes the terminating null, so at most 63 characters survive
            /// marshaling and longer names are cut off.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string mac_address;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string device_type;
            public int shop_id;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct recog_param_t
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string capture_at;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string mac_address;
            public int track_id;

            /// <summary>
            /// Fields are matched to the native struct by position, so inserting, removing or
            /// reordering any field here shifts every later one, including face_image.
            /// </summary>
            public float face_front;
            public float face_blur;
            public float face_score;
            public int face_width;
            public int face_height;

            public int img_width;
            public int img_height;

            public float confidence_value;

            public LPXImage face_image;
        }


        [StructLayout(LayoutKind.Sequential)]
        public struct recog_result_t
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string person_uuid;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct shop_t
        {
            public int id;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string province_name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string city_name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string district_name;
        }
}
