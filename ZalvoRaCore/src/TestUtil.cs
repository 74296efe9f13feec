/*
 * Serializes objects to XML with XmlSerializer to help debugging; ViewList passes each element of
 * a list through View, and null objects are skipped.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

namespace ZalvoRa.Core
{
    /// <summary>
    /// 一个方便将对象以适当方式显示以便调试的类
    /// </summary>
    public class TestUtil
    {
        /// <summary>
        /// 将对象序列化为XML形式
        /// </summary>
        /// <param name="o">对象</param>
        public static void View(Object o)
        {
            if (o == null)
            {
                return;
            }

            // The serializer is built from the runtime type, so a type that XmlSerializer cannot
            // handle throws here.
            XmlSerializer xs = new XmlSerializer(o.GetType());
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            xs.Serialize(sw, o);
        }

        /// <summary>
        /// 将列表中的对象依次序列化
        /// </summary>
        /// <param name="list"></param>
        public static void ViewList(IList list)
        {
            foreach (object o in list)
            {
                View(o);
            }
        }
    }
}
