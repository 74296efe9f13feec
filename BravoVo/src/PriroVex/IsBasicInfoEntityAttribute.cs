/*
 * Inherited class attribute holding one boolean; EntityAgent carries it with the value true.
 */
using System;

namespace PriroVex
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class IsBasicInfoEntityAttribute : Attribute
    {
        public IsBasicInfoEntityAttribute(bool isBasicInfoEntity)
        {
            IsBasicInfoEntity = isBasicInfoEntity;
        }

        public bool IsBasicInfoEntity
        {
            get;
            set;
        }
    }
}
