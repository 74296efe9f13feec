/*
 * Inherited class attribute holding one boolean; EntityAgent carries it with the value true.
 */
using System;

namespace PriroVex
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class NeedInsertAttribute : Attribute
    {
        public NeedInsertAttribute(bool needInsert)
        {
            NeedInsert = needInsert;
        }

        public bool NeedInsert
        {
            get;
            set;
        }
    }
}
