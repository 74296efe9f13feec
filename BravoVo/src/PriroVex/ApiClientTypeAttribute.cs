/*
 * Class attribute carrying a Type; EntityAgent reflects on that type to find its service methods.
 */
using System;

namespace PriroVex
{
    [AttributeUsage(AttributeTargets.Class,Inherited=true)] 
     class ApiClientTypeAttribute:Attribute
    {
        public ApiClientTypeAttribute(Type apiClientType)
        {
            ApiClientType = apiClientType;
        }

        public Type ApiClientType
        {
            get;
            set;
        }
    }
}
