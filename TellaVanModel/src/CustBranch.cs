/*
 * Describes one organization unit that belongs to a customer: its name, region and nature, the
 * name of its parent unit, and when the row was last operated on. Every property is a
 * DataMember-marked get/set over a private field, with no validation and no derived values.
 */
using System;

using System.Runtime.Serialization;

namespace TellaVan.Model
{
    /// <summary>
    /// 用户机构信息表-实体
    /// </summary>
    [Serializable, DataContract]
    public class CustBranch : Entity
    {
        /// <summary>
        /// The parent unit is held only as a name string, not an ID, so nothing here links a branch
        /// record to its parent's record.
        /// </summary>
        private int cr;
        private string cs;
        private string ct;
        private string cu;
        private string cv;
        private string cw;
        private System.DateTime cx;
        /// <summary>
        /// ID
        /// </summary>
        [DataMember]
        public int ID { get => cr; set => cr = value; }
        /// <summary>
        /// 用户ID
        /// </summary>
        [DataMember]
        public string CustId { get => cs; set => cs = value; }
        /// <summary>
        /// 机构所属地区
        /// </summary>
        [DataMember]
        public string BranchRegionName { get => ct; set => ct = value; }
        /// <summary>
        /// 机构名称
        /// </summary>
        [DataMember]
        public string BranchName { get => cu; set => cu = value; }
        /// <summary>
        /// 机构性质
        /// </summary>
        [DataMember]
        public string BranchPropertyName { get => cv; set => cv = value; }
        /// <summary>
        /// 上级机构名称
        /// </summary>
        [DataMember]
        public string ParentBranchName { get => cw; set => cw = value; }
        /// <summary>
        /// 操作时间
        /// </summary>
        [DataMember]
        public System.DateTime OperDate { get => cx; set => cx = value; }
    }
}
