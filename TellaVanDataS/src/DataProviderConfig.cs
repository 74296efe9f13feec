/*
 * Holds the kind and connection string for a data provider, mapped to XML attributes of the same
 * names; the setters refuse null or empty text and store it trimmed.
 */
using System;
using System.Xml.Serialization;

namespace TellaVan.DataS
{
    internal class DataProviderConfig
    {
        private String _kind = null;
        private String _connectionString = null;

        [XmlAttribute("Kind")]
        public String Kind {
            get{
                return _kind;
            }
            set{
                // A whitespace-only value passes this check and is stored as an empty string after
                // Trim.
                if(value == null || value.Length == 0)
                    throw new ArgumentNullException();
                _kind = value.Trim();
            }
        }

        [XmlAttribute("ConnectionString")]
        public String ConnectionString
        {
            get
            {
                return _connectionString;
            }
            set
            {
                if (value == null || value.Length == 0)
                    throw new ArgumentNullException();
                _connectionString = value.Trim();
            }
        }

        public DataProviderConfig(String kind, String connectionString)
        {
            if(kind == null || kind.Length == 0)
                throw new ArgumentNullException("kind");
            
            // Unlike the setters, the constructor stores both values untrimmed and does not check
            // connectionString.
            _kind = kind;
            _connectionString = connectionString;
        }
    }
}
