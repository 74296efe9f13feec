/*
 * Describes one column of a table: its name, type, length, scale, primary-key flag, nullability
 * and default value.
 */
using System.Data;

namespace CybeLix
{
   public class TableStructRequest
    {

        public string TableName { get; set; }  //表
        public string Field { get; set; }  // 列

        public string DbType { get; set; }  // 类型

        public int Length { get; set; } // 长度

        /// <summary>
        /// Scale is a nullable int, so it can be left unset, while Length is a plain int that is 0
        /// when unset.
        /// </summary>
        public int? Scale { get; set; }  // 小数

        public bool PK { get; set; }  // 是否主键

        public bool IsCanNull { get; set; } // 可否为空

        public string DefaultValue { get; set; }  // 默认值 
    }
}
