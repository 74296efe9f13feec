/*
 * Attribute that carries a list of extra description strings, read back by
 * EnumUtil.GetExtDescAttribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalvoRa.Core
{
    /// <summary>
    /// 扩展描述特性
    /// </summary>
    public class ExtDescAttribute : Attribute
    {
        /// <summary>
        /// ExtDescs stays null with this constructor.
        /// </summary>
        public ExtDescAttribute()
        {
        }

        public ExtDescAttribute(params string[] descs)
        {
            this.ExtDescs = descs.ToList();
        }

        /// <summary>
        /// 描述组
        /// </summary>
        public List<string> ExtDescs { get; private set; }
    }
}
