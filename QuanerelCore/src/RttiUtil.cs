/*
 * Reflection helpers for the library's own version and for attribute checks.
 */
using System;
using System.Reflection;
using System.Collections.Generic;


namespace Quanerel.Core {
    public class RttiUtil {
        private static Dictionary<string, bool> dictMemberAttrs = new Dictionary<string, bool>();
        public static string GetAssemblyVer()
        {
            // GetExecutingAssembly is the assembly holding this code, not the caller's.
            Assembly a = Assembly.GetExecutingAssembly();
            return a.GetName().Version.ToString();
        }

        public static bool AttrExists(MemberInfo memberInfo, Type attrtype) {
            // inherit=true also counts attributes on inherited members. More than one match makes
            // GetCustomAttribute throw.
            return Attribute.GetCustomAttribute(memberInfo, attrtype, true) != null;
        }
    }
}
