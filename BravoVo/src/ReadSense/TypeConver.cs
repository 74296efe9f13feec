/*
 * Copies native structures behind pointers into managed values: a single LPXImage, arrays of
 * RSCapResult, customer_group_t and shop_t stored back to back, and raw bytes. Each method copies
 * through Marshal, so the managed results do not refer to the native memory afterwards. The caller
 * keeps ownership of that memory.
 */
using System;
using System.Runtime.InteropServices;

namespace ReadSense
{
    public class TypeConver
    {
        /// <summary>
        /// 将指针型转换至LPXIMAGE结构
        /// </summary>
        /// <param name="imgArr"></param>
        /// <returns></returns>
        public static LPXImage ToLPXImage(IntPtr imgArr)
        {
            //使用内存拷贝来进行转换
            LPXImage temRes = (LPXImage)Marshal.PtrToStructure(imgArr, typeof(LPXImage));
            return temRes;

        }

        /// <summary>
        /// 将指针型转换至捕获结果数据结构数组
        /// </summary>
        /// <param name="capResult">采集结果</param>
        /// <returns></returns>
        public static RSCapResult[] ToRSCapResultArray(IntPtr capResult, int faceCnt)
        {
            //分配结构数组
            RSCapResult[] RSCapResultArray = new RSCapResult[faceCnt];

            //逐个转换指针结构,用内存拷贝来进行转换,使用指针偏移量（sizeof(RSCapResult)*column）
            for (int column = 0; column < faceCnt; column++)
            {
                // Element i is read at capResult plus i times the marshaled size: with size s,
                // element 2 starts 2s bytes in. A count of zero returns an empty array, and the
                // pointer must cover faceCnt whole elements.
                int size = Marshal.SizeOf(typeof(RSCapResult));
                IntPtr p = (IntPtr)((Int64)capResult + column * size);

                RSCapResult rSCapResult = ((RSCapResult)Marshal.PtrToStructure(p, typeof(RSCapResult)));
                RSCapResultArray[column] = rSCapResult;
            }

            return RSCapResultArray;
        }

        /// <summary>
        /// 将指针型转换至客群结构数组
        /// </summary>
        /// <param name="PtrShop">结构数组指针</param>
        /// <param name="shopCnt">数量</param>
        /// <returns></returns>
        public static customer_group_t[] ToRSCGSArray(IntPtr PtrShop, int shopCnt)
        {
            //分配结构数组
            customer_group_t[] customer_group_tArray = new customer_group_t[shopCnt];

            //逐个转换指针结构,用内存拷贝来进行转换,使用指针偏移量（sizeof(customer_group_t)*column）
            for (int column = 0; column < shopCnt; column++)
            {
                int size = Marshal.SizeOf(typeof(customer_group_t));
                // Same offset rule as ToRSCapResultArray, using the marshaled size of
                // customer_group_t; the pointer must cover shopCnt elements.
                IntPtr p = (IntPtr)((Int64)PtrShop + column * size);

                customer_group_t customer_group = ((customer_group_t)Marshal.PtrToStructure(p, typeof(customer_group_t)));
                customer_group_tArray[column] = customer_group;
            }

            return customer_group_tArray;
        }



        /// <summary>
        /// 将指针型转换至门店指标结构数组
        /// </summary>
        /// <param name="PtrShop">结构数组指针</param>
        /// <param name="shopCnt">数量</param>
        /// <returns></returns>
        public static shop_t[] ToRSShopArray(IntPtr PtrShop, int shopCnt)
        {
            //分配结构数组
            shop_t[] RSShopArray = new shop_t[shopCnt];

            //逐个转换指针结构,用内存拷贝来进行转换,使用指针偏移量（sizeof(shop_t)*column）
            for (int column = 0; column < shopCnt; column++)
            {   
                int size = Marshal.SizeOf(typeof(shop_t));
                // Same offset rule, using the marshaled size of shop_t; the pointer must cover
                // shopCnt elements.
                IntPtr p = (IntPtr)((Int64)PtrShop + column * size);

                shop_t shop = ((shop_t)Marshal.PtrToStructure(p, typeof(shop_t)));
                RSShopArray[column] = shop;
            }

            return RSShopArray;
        }

        /// <summary>
        /// 将指针型转换为字节数组
        /// </summary>
        /// <param name="data">图片数据指针</param>
        /// <param name="length">长度</param>
        /// <returns></returns>
        public static byte[] ToByteArray(IntPtr data, int length)
        {
            byte[] dataBuff = new byte[length];
            // Copies exactly length bytes starting at data; a zero length gives an empty array.
            Marshal.Copy(data, dataBuff, 0, length);

            return dataBuff;
        }


        }
    
}
