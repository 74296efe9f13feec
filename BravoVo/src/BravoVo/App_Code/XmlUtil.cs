/*
 * Converts objects to and from XML text with XmlSerializer for a given runtime type. The string
 * reader swallows errors and returns null. The stream reader lets errors propagate. Serializer
 * writes into memory, rewinds, and reads the XML back as a string.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace BravoVo.App_Code
{
    public class XmlUtil
    {
        /// <summary>   
        /// 反序列化    
        /// </summary>   
        /// <param name="type"></param>   
        /// <param name="xml"></param>               
        /// <returns></returns>   
        public static object Deserialize(Type type, string xml)
        {
            // Any failure, including null input or XML that does not match the type, is written to
            // the console and returns null. Callers cannot tell a failure apart from a null
            // result.
            try
            {
                using (StringReader sr = new StringReader(xml))
                {
                    XmlSerializer xmldes = new XmlSerializer(type);
                    return xmldes.Deserialize(sr);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads from the stream's current position and lets exceptions propagate. The stream is
        /// left open for the caller to dispose.
        /// </summary>
        public static object Deserialize(Type type, Stream stream)
        {
            XmlSerializer xmldes = new XmlSerializer(type);
            return xmldes.Deserialize(stream);

        }
        /// <summary>   
        /// 序列化   
        /// </summary>   
        /// <param name="type"></param>   
        /// <param name="obj"></param>   
        /// <returns></returns>   
        public static string Serializer(Type type, object obj)
        {
            // The object is written into an in-memory buffer first, so the text is read only after
            // the whole document exists.
            MemoryStream Stream = new MemoryStream();
            XmlSerializer xml = new XmlSerializer(type);
            try
            {
                //序列化对象   
                xml.Serialize(Stream, obj);
            }
            catch (InvalidOperationException)
            {
                throw;
            }
            // Writing leaves the position at the end. Without the rewind, ReadToEnd would return
            // an empty string.
            Stream.Position = 0;
            StreamReader sr = new StreamReader(Stream);
            string str = sr.ReadToEnd();

            sr.Dispose();
            Stream.Dispose();

            return str;
        }
    }
}
