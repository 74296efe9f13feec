/*
 * Inherited class attribute holding one boolean; EntityAgent carries it with the value true.
 */
using System;

namespace PriroVex
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class NeedUpdateAttribute : Attribute
    {
        public NeedUpdateAttribute(bool needUpdate)
        {
            NeedUpdate = needUpdate;
        }

        public bool NeedUpdate
        {
            get;
            set;
        }
    }
}
