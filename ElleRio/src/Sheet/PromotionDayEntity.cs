/*
 * Pairs a promotion sheet id with a single day value, both strings, one day per instance.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class PromotionDayEntity
    {
         [DataMember]
        public string SheetId { get; set; }
         [DataMember]
        public string Day { get; set; }
    }
}
