/*
 * Describes one database column: its table, field name, type, length, scale, key flag, nullability
 * and default.
 */
namespace JalnoVo
{
    public class TableStruct
    {
        public string TableName { get; set; }
        public string Field { get; set; }
        public string DbType { get; set; }
        public int Length { get; set; }
        public int? Scale { get; set; }
        public bool PK { get; set; }
        public bool IsCanNull { get; set; }
        public string DefaultValue { get; set; }
    }
}
