/*
 * Class attribute whose NeedAsyn property holds the constructor's boolean; EntityAgent sets it to
 * false.
 */
using System;

namespace PriroVex
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NeedSyncAttribute : Attribute
    {
        public NeedSyncAttribute(bool needAsyn)
        {
            NeedAsyn = needAsyn;
        }

        public bool NeedAsyn
        {
            get;
            set;
        }
    }
}
