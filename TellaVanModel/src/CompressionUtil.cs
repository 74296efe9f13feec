/*
 * Turns an object into deflate-compressed bytes and back again. CompressObj serializes with
 * DataContractSerializer into memory and then hands the bytes to Compress in compress mode. DeZip
 * runs Compress in decompress mode and then deserializes the result as T. Compress serves both
 * directions by switching on the mode, and it returns null on any exception, which DeZip turns
 * into default(T). The output is raw deflate with no wrapper header, so only a deflate reader can
 * pair with it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 压缩辅助类
    /// </summary>
    public class CompressionUtil
    {
        /// <summary>
        /// 将 一个对象序列化 再压缩返回
        /// </summary>
        /// <param name="obj">需要序列化的类型</param>
        /// <returns>压缩之后的字节数组</returns>
        public static byte[] CompressObj(object obj)
        {
            // The serializer is built for the runtime type and falls back to object when obj is
            // null, so GetType is never called on null.
            DataContractSerializer formatter = new DataContractSerializer(obj == null ? typeof(object) : obj.GetType()); //创建序列化对象
            byte[] compressByte = null;
            //序列化对象 先将对象序列化 放在内存中
            using (MemoryStream ms = new MemoryStream())
            {
                //将对象序列化到内存中
                formatter.WriteObject(ms, obj);
                // 将内存变为字节数组
                compressByte = ms.ToArray();
            }
            //调用压缩的方法
            return Compress(compressByte, CompressionMode.Compress);
        }

        /// <summary>
        /// 压缩字节数组
        /// </summary>
        /// <param name="data"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        private static byte[] Compress(byte[] data, CompressionMode mode)
        {
            DeflateStream stream = null;
            try
            {
                if (mode == CompressionMode.Compress)//压缩模式
                {
                    MemoryStream output = new MemoryStream(); //压缩后的字节文件
                    // leaveOpen is true, so closing the deflate stream flushes its last block into
                    // output without closing output, and ToArray can then read it.
                    stream = new DeflateStream(output, mode, true);//创建压缩流
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                    return output.ToArray();
                }
                else//解压缩模式
                {
                    int bufferlenth=1024;
                    MemoryStream input = new MemoryStream();//写入原始字节
                    input.Write(data, 0, data.Length);//写入需要解压的字节数据
                    input.Flush();
                    // The rewind is required: after Write the position sits at the end, and the
                    // deflate stream would read nothing.
                    input.Position=0;//调整流的位置
                    stream = new DeflateStream(input, mode, true);//创建解压缩流
                    MemoryStream output = new MemoryStream();//存储解压后的内存
                    byte[] buffer = new byte[bufferlenth];
                    int nRead = 0;
                    do
                    {
                        nRead = stream.Read(buffer, 0, bufferlenth);
                        if (nRead == 0)
                        {
                            nRead = stream.Read(buffer, 0, bufferlenth);
                        }
                        output.Write(buffer, 0, nRead);

                    } while (nRead != 0);
                    stream.Close();
                    return output.ToArray();
                }

            }
            catch
            {
                if (stream != null)
                {
                    stream.Close();
                }
                // Any failure, such as malformed compressed input, yields null instead of an
                // exception.
                return null;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// 拆解 一串字节 先解压 再序列化 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="zipByte"></param>
        /// <returns></returns>
        public static T DeZip<T>(Byte[] zipByte)
        {
            //空串请求 直接返回
            if (zipByte == null || zipByte.Length == 0)
            {
                return default(T);
            }
            try
            {
                // If this returns null, new MemoryStream(null) throws ArgumentNullException, and
                // the catch below turns that into default(T).
                Byte[] unZipByte = Compress(zipByte, CompressionMode.Decompress); //解压之后的字节串
                MemoryStream memory = new MemoryStream(unZipByte);
                // The serializer is built for T, so the bytes must carry the data contract T
                // expects. A different root contract makes ReadObject throw, which again gives
                // default(T).
                DataContractSerializer formatter = new DataContractSerializer(typeof(T)); //创建序列化对象
                //将内存的字节 反序列化成 对象
                object returnobj = formatter.ReadObject(memory);
                // A null result fails the is test, so it also returns default(T).
                if (returnobj is T)
                {
                    return (T)returnobj;
                }
                else
                {
                    return default(T);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
