/*
 * A data contract that carries only a SheetId string.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class SheetEntity
    {
        [DataMember]
        public string SheetId
        {
            get;
            set;
        }
    }
}
