/*
 * One row of PromotionEntity.RuleDetails, with integer ItemCount, Count and Sequence and double
 * Discount and Amt. Absent numbers read as 0, so a row with no count looks the same as a row whose
 * count is zero.
 */
using System.Runtime.Serialization; 


namespace ElleRio.Sheet
{
    [DataContract]
    public class PromotionRulesEntry
    {
        [DataMember]
        public double FlowId
        {
            get;
            set;
        }

        [DataMember]
        public string SheetId
        {
            get;
            set;
        }

        /// <summary>
        /// An int here but a double in PromotionEntryEntity, so sequences compared across the two
        /// types must be converted first.
        /// </summary>
        [DataMember]
        public int Sequence
        {
            get;
            set;
        }

        [DataMember]
        public int ItemCount
        {
            get;
            set;
        }

        [DataMember]
        public double Discount
        {
            get;
            set;
        }

        [DataMember]
        public double Amt
        {
            get;
            set;
        }

        [DataMember]
        public int Count
        {
            get;
            set;
        }

        [DataMember]
        public string Remark
        {
            get;
            set;
        }
    }
}
