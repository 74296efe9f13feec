/*
 * Inherited class attribute holding one boolean; EntityAgent carries it with the value false.
 */
using System;

namespace PriroVex
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    class ContainDetailsAttribute : Attribute
    {
        public ContainDetailsAttribute(bool containDetails)
        {
            ContainDetails = containDetails;
        }

        public bool ContainDetails
        {
            get;
            set;
        }
    }
}
