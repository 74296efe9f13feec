/*
 * Internal, inherited class attribute holding one boolean, so it can be applied only within this
 * assembly; EntityAgent sets it to true.
 */
using System;

namespace PriroVex
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    class NeedResetFlagOnServerAttribute : Attribute
    {
        public NeedResetFlagOnServerAttribute(bool needResetFlagOnServer)
        {
            NeedResetFlagOnServer = needResetFlagOnServer;
        }

        public bool NeedResetFlagOnServer
        {
            get;
            set;
        }
    }
}
