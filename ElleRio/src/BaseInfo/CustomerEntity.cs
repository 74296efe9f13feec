/*
 * Holds two data contracts: a customer registration record made entirely of strings except
 * CreateDate, and a small file record. CreateDate is a non-nullable DateTime, so an unset value
 * serializes as DateTime.MinValue rather than being left out.
 */
using System;
using System.Runtime.Serialization;
namespace ElleRio.BaseInfo
{
    [DataContract]
    public class CustomerEntity
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string SoftwareId { get; set; }
        [DataMember]
        public string ProductName { get; set; }
        [DataMember]
        public string RegisterNo { get; set; }
        [DataMember]
        public string DogId { get; set; }
        [DataMember]
        public string ServiceUrl { get; set; }
        [DataMember]
        public string VersionNo { get; set; }
        [DataMember]
        public string ValidFlag { get; set; }
        [DataMember]
        public string CreateOper { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public string Memo { get; set; }
        [DataMember]
        public string OrganId { get; set; }
        [DataMember]
        public string ProductId { get; set; }
        [DataMember]
        public string ServerSideVersion { get; set; }
        [DataMember]
        public string SoftwareType { get; set; }
    }
    
    /// <summary>
    /// Carries a Name, two long values and raw bytes in SendByte; in XML a byte array is written as
    /// base64 text, so 3,000 bytes take 4,000 characters.
    /// </summary>
    [DataContract]
    public class CustomFileInfo
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public long Length { get; set; }
        [DataMember]
        public long OffSet { get; set; }
        [DataMember]
        public byte[] SendByte { get; set; }
    }
}
