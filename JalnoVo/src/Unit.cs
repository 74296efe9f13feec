namespace JalnoVo
{
    /// <summary>
    /// Unit of measure record with id, name and note.
    /// </summary>
    public class Unit
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
    }
}
