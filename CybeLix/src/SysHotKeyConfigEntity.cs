/*
 * Maps a function id and name to a key code. KeyCode is a nullable int, so a function can have no
 * key assigned.
 */
using System;

namespace CybeLix
{
    public class SysHotKeyConfigEntity
    {
        public int FuncId { get; set; }
        public string FuncName { get; set; }
        public Nullable<int>  KeyCode { get; set; }
        public string KeyName { get; set; }
        public string FuncDesc { get; set; }
    }
}
