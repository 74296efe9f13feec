/*
 * Class attribute holding one boolean; ServerDbGetUpLoad reads it before it asks an agent for
 * records.
 */
using System;

namespace PriroVex
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NeedUploadAttribute : Attribute
    {
        public NeedUploadAttribute(bool needUpload)
        {
            NeedUpload = needUpload;
        }

        public bool NeedUpload
        {
            get;
            set;
        }
    }
}
