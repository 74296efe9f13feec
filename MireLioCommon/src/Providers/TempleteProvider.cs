/*
 * Builds the XML row templates that XmlSendResult fills. For a SerializableType it returns a
 * ResultProperties that pairs a placeholder-to-source name map with a template string. The
 * template holds one #name# element per map key, wrapped in a type-specific element.
 */
using System.Collections.Generic;
using System.Text;
using MireLio.Common.Enums;

namespace MireLio.Common.Providers
{
    public static class TempleteProvider
    {
        public static ResultProperties GetTmpleteByType(SerializableType type)
        {
            switch (type)
            {
                case SerializableType.ItemBrandEntity:
                    return ConfigItemBrandEntityTemplete();                    
                default:
                    // Any other type yields a ResultProperties whose Properties and Tmeplete are
                    // both null.
                    return new ResultProperties();
            }
        }

        private static string GetTemplete(ICollection<string> properties, string begin, string end)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(begin);
            foreach (string prop in properties)
            {
                // Each name becomes an element whose text is its placeholder; for example, Id
                // gives <Id>#Id#</Id>.
                sb.Append(string.Format("<{0}>#{0}#</{0}>", prop));
            }
            sb.Append(end);
            return sb.ToString();
        }

        /// <summary>
        /// 品牌模板
        /// </summary>
        /// <returns></returns>
        public static ResultProperties ConfigItemBrandEntityTemplete()
        {
            ResultProperties property = new ResultProperties();
            // Keys are the placeholder and element names, and values are the column or property
            // names read to fill them; here each pair is identical.
            IDictionary<string, string> TBrandItemColumns = new Dictionary<string, string>();
            TBrandItemColumns["Id"] = "Id";
            TBrandItemColumns["Name"] = "Name";
            TBrandItemColumns["CommType"] = "CommType";

            string _head = "<ItemBrand_INFO>";
            string _end = "</ItemBrand_INFO>";

            property.Properties = TBrandItemColumns;
            property.Tmeplete = GetTemplete(TBrandItemColumns.Keys, _head, _end);
            return property;
        }
    }
}
