/*
 * Inherited class attribute holding one boolean; EntityAgent carries it with the value true.
 */
using System;

namespace PriroVex
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class NeedDeleteAttribute : Attribute
    {
        public NeedDeleteAttribute(bool needDelete)
        {
            NeedDelete = needDelete;
        }

        public bool NeedDelete
        {
            get;
            set;
        }
    }
}
