/*
 * Reads attributes declared on an entity agent's runtime type, inherited ones included; GetAttr
 * throws when the attribute is absent and otherwise returns the first match.
 */
using System;

namespace PriroVex
{
    public static class EntityAgentAttrExt
    {
        public static bool ContainsAttr<T>(this EntityAgent entity) where T: Attribute
        {
            return entity.GetType().GetCustomAttributes(typeof(T), true).Length > 0;
        }

        public static T GetAttr<T>(this EntityAgent entity) where T : Attribute
        {
            if(!entity.ContainsAttr<T>())
            {
                throw new Exception(string.Format("对象{0}不包含{1}类型Attribute", entity, typeof(T).Name));
            }
            return entity.GetType().GetCustomAttributes(typeof(T), true)[0] as T;
        }
    }
}
