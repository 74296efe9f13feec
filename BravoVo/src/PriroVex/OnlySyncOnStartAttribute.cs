/*
 * Inherited class attribute holding one boolean; EntityAgent carries it with the value false.
 */
using System;

namespace PriroVex
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class OnlySyncOnStartAttribute : Attribute
    {
        public OnlySyncOnStartAttribute(bool onlySyncOnStart)
        {
            OnlySyncOnStart = onlySyncOnStart;
        }

        public bool OnlySyncOnStart
        {
            get;
            set;
        }
    }
}
