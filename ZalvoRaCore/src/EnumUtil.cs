using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

namespace ZalvoRa.Core
{
    /// <summary>
    /// 枚举工作类。
    /// </summary>
    public static class EnumUtil
    {
        /// <summary>
        /// 验证值是否位于指定枚举值范围内
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static EnumValidationResult<T> ValidateValueInEnumRange<T>(string value) where T : struct
        {
            // Valid only when value parses as an int and T's text for it differs from the input. A
            // defined value prints as its name, an undefined one prints its digits back, e.g. "9"
            // with no member 9 gives "9" and fails. On a failed parse EnumValue holds 0.
            var enumValue = 0;
            bool tempResult = int.TryParse(value, out enumValue);
            var enumVal = Enum.ToObject(typeof(T), enumValue);
            tempResult = tempResult && !StrUtil.IsEmpty(value) && enumVal.ToString() != value.VarToStr();
            return new EnumValidationResult<T>(tempResult, (T)enumVal);
        }

        /// <summary>
        /// 验证值是否位于指定名称范围内
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static EnumValidationResult<T> ValidateEnumNameInEnumRange<T>(string value) where T : struct
        {
             T enumVal = new T();
            // Matching ignores case, and Enum.TryParse also accepts numeric text; numeric text that
            // matches no member prints its digits back and fails. On a failed parse enumVal is default(T).
            bool tempResult = System.Enum.TryParse<T>(value, true,out enumVal);
            string parsedText = enumVal.ToString();
            tempResult = tempResult && !(char.IsDigit(parsedText[0]) || parsedText[0] == '-');
            return new EnumValidationResult<T>(tempResult, enumVal);
        }

        /// <summary>
        /// 获取枚举值得特性说明
        /// </summary>
        /// <param name="enumVal">枚举值</param>
        /// <returns>返回描述特性值，无特性时返回""</returns>
        public static string GetDescription(System.Enum enumVal)
        {
            Type type = enumVal.GetType();
            //取得字段信息
            FieldInfo fieldInfo = type.GetField(enumVal.ToString());
            if (fieldInfo == null) return "";

            DescriptionAttribute[] attribs = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attribs != null && attribs.Length > 0)
            {
                return attribs[0].Description;
            }
            return "";
        }

        /// <summary>
        /// 枚举获取改枚举元素的拓展描述
        /// </summary>
        /// <param name="enumVal"></param>
        /// <returns></returns>
        public static List<string> GetExtDescAttribute(System.Enum enumVal)
        {
            Type type = enumVal.GetType();
            //取得字段信息
            FieldInfo fieldInfo = type.GetField(enumVal.ToString());
            // Same lookup as GetDescription; a new empty list is returned when the field or
            // attribute is missing.
            if (fieldInfo == null) return new List<string>();

            ExtDescAttribute[] attribs = (ExtDescAttribute[])fieldInfo.GetCustomAttributes(typeof(ExtDescAttribute), false);
            if (attribs != null && attribs.Length > 0)
            {
                return attribs[0].ExtDescs;
            }
            return new List<string>();
        }


    }

    /// <summary>
    /// 枚举验证类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class EnumValidationResult<T> where T : struct
    {
        public EnumValidationResult(bool isValid, T enumValue)
        {
            this.IsValid = isValid;
            this.EnumValue = enumValue;
        }
        public bool IsValid { get; set; }
        public T EnumValue { get; set; }
    }


}
