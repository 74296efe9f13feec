/*
 * Holds an indent order reached through RetailEntity.RetailIndent. The header carries branch,
 * storage, VIP, state, order and received amounts and a pickup date, and the lines are
 * RetailIndentEntityEntity rows in RetailIndentList. The line type repeats most RetailEntryEntity
 * members, but FlowId, Sequence, CommissionAmt and TaxRate are all doubles here. Copying a sale
 * line into an indent line therefore means parsing the string members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization; 

namespace ElleRio.Sheet
{
    [DataContract]
    public class RetailIndentEntity
    {
        [DataMember]
        public string Id
        {
            get;
            set;
        }

        [DataMember]
        public string Type
        {
            get;
            set;
        }

        [DataMember]
        public string VoucherId
        {
            get;
            set;
        }

        [DataMember]
        public string BranchId
        {
            get;
            set;
        }

        [DataMember]
        public string POSStorageId
        {
            get;
            set;
        }

        [DataMember]
        public string VipId
        {
            get;
            set;
        }

        /// <summary>
        /// Free text. No set of allowed states is defined here.
        /// </summary>
        [DataMember]
        public string State
        {
            get;
            set;
        }

        /// <summary>
        /// OrderAmt and ReceivalAmt are independent doubles. Nothing here keeps ReceivalAmt within
        /// OrderAmt or ties OrderAmt to the sum of the lines' SubAmt values.
        /// </summary>
        [DataMember]
        public double OrderAmt
        {
            get;
            set;
        }

        [DataMember]
        public double ReceivalAmt
        {
            get;
            set;
        }

        [DataMember]
        public string PickUpDate
        {
            get;
            set;
        }

        [DataMember]
        public string OperId
        {
            get;
            set;
        }

        [DataMember]
        public string OperDate
        {
            get;
            set;
        }

        [DataMember]
        public string OperBranchId
        {
            get;
            set;
        }

        [DataMember]
        public string Memo
        {
            get;
            set;
        }

        /// <summary>
        /// Null when absent. A fresh instance has no list, so a new List must be assigned before
        /// lines are added.
        /// </summary>
        [DataMember]
        public List<RetailIndentEntityEntity> RetailIndentList
        {
            get;
            set;
        }

    }

    /// <summary>
    /// One indent line. Nothing here copies RetailIndentEntity.Id into SheetId, so the code that
    /// builds the order must set it.
    /// </summary>
    [DataContract]
    public class RetailIndentEntityEntity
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

        [DataMember]
        public double Sequence
        {
            get;
            set; 
        }

        [DataMember]
        public string ItemId
        {
            get;
            set;
        }

        [DataMember]
        public double ActualQty
        {
            get;
            set;
        }

        [DataMember]
        public double OriginalPrice
        {
            get;
            set;
        }

        [DataMember]
        public double ActualPrice
        {
            get;
            set;
        }

        [DataMember]
        public double SubAmt
        {
            get;
            set;
        }

        [DataMember]
        public string AssistantId
        {
            get;
            set;
        }

        [DataMember]
        public double CommissionAmt
        {
            get;
            set;
        }

        [DataMember]
        public string PromotionFlag
        {
            get;
            set;
        }

        [DataMember]
        public string PromotionSheet
        {
            get;
            set;
        }

        /// <summary>
        /// A double here but text on RetailEntryEntity, so a rate taken from a sale line must be
        /// parsed before it can be assigned.
        /// </summary>
        [DataMember]
        public double TaxRate
        {
            get;
            set;
        }

        [DataMember]
        public string Memo
        {
            get;
            set;
        }
    }
}
