/*
 * Links a sheet, named by SheetId and SheetType, to one VIP class id. PromotionEntity holds a list
 * of these in VipClsDetails.
 */
using System.Runtime.Serialization;
 

namespace ElleRio.Sheet
{
    [DataContract]
    public class SheetVipClsGrantEntity
    {
        [DataMember]
        public string SheetId
        {
            get;
            set;
        }

        [DataMember]
        public string SheetType
        {
            get;
            set;
        }

        [DataMember]
        public string VipClsId
        {
            get;
            set;
        }
    }
}
