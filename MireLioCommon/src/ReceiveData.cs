/*
 * Defines ResultProperties, the template bundle used for serialization, and XmlProvider.
 * XmlProvider parses a request string into a per-thread XmlDocument and reads element values from
 * it, and can also render a DataSet as XML. InitDocument must run on the same thread before the
 * lookup methods; otherwise they find no document.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;

namespace MireLio.Common
{
    public class ResultProperties
    {
        public IDictionary<string, string> Properties { get; set; }
        public string Tmeplete { get; set; }
        public bool HsProperty { get; set; }

        /// <summary>
        /// Returns a new instance on every call, with Properties left null.
        /// </summary>
        public static ResultProperties Default
        {
            get
            {
                return new ResultProperties
                {
                    HsProperty = false,
                    Tmeplete = string.Empty
                };
            }
        }
    }

    /// <summary>
    /// Holds one parsed request in a thread-static field, so each thread sees only the document
    /// it loaded itself.
    /// </summary>
    public static class XmlProvider
    {
        [ThreadStatic]
        private static XmlDocument _Document;

        public static void InitDocument(string xml)
        {
            try
            {
                _Document = new XmlDocument();
                // With no resolver, external entities and DTDs referenced by the request are not
                // fetched during loading.
                _Document.XmlResolver = null;
                _Document.LoadXml(xml);

            }
            catch (Exception ex)
            {
                // Parse errors are swallowed here; because _Document was already replaced by the
                // new document, the thread's earlier request is no longer visible afterwards.
                string message = ex.Message;
            }
        }

        public static XmlNodeList GetXmlNodeListByTagName(string tagName)
        {
            // Null only when InitDocument has never run on this thread.
            if (_Document == null) return null;
            return _Document.GetElementsByTagName(tagName);
        }

        public static IDictionary<string, string> GetXmlNodeValuesByTagName(string tagName)
        {
            IDictionary<string, string> dic = new Dictionary<string, string>();
            XmlNodeList list = GetXmlNodeListByTagName(tagName);
            if (list != null)
            {
                foreach (XmlNode item in list)
                {
                    if (item.HasChildNodes)
                    {
                        foreach (XmlNode val in item.ChildNodes)
                        {
                            if (val.NodeType == XmlNodeType.Element)
                            {
                                dic[val.Name] = val.InnerText;
                            }
                        }
                    }
                    // The break stops after the first matching element, so only its direct child
                    // elements are read, and a repeated child name keeps its last value; for
                    // example, <REQ_CONTENT><MODIFIED_DATE>x</MODIFIED_DATE></REQ_CONTENT> gives
                    // MODIFIED_DATE=x.
                    break;
                }
            }
            return dic;
        }

        public static string BuilderXmlByDataSet(DataSet data)
        {
            XmlDataDocument xmlData = null;
            if (data != null)
            {
                xmlData = new XmlDataDocument(data);
            }
            // A null DataSet gives an empty string.
            return xmlData != null ? xmlData.OuterXml : string.Empty;

        }
    }

}
