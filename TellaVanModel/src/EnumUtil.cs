/*
 * Converts numeric text into a value of an enum type, with a flag that says whether that number
 * names a declared member. Also reads the DescriptionAttribute text of a member.
 */
using System;
using Quanerel.Core;
using System.Reflection;
using System.ComponentModel;

namespace TellaVan.Model
{
    /// <summary>
    /// 枚举帮助类
    /// </summary>
    public static class EnumUtil
    {
        /// <summary>
        /// 验证传入值是否为有效的枚举值，如果为有效的枚举值则将其解析为对应枚举值
        /// </summary>
        /// <typeparam name="T">枚举类型</typeparam>
        /// <param name="value">待验证的值</param>
        public static EnumValidationResult<T> ValidateValueInEnumRange<T>(string value)
            where T : struct
        {
            var intVal = 0;
            // When parsing fails, intVal stays 0, so enumValue is still built from 0 and only the
            // flag marks the input as invalid.
            var isEnum = int.TryParse(value, out intVal);
            // Enum.ToObject throws ArgumentException when T is a struct that is not an enum.
            var enumValue = (T)Enum.ToObject(typeof(T), intVal);
            // An undefined number formats back as its own digits. For example, "7" with no member
            // of value 7 equals the input text and fails, while "1" with a member of value 1
            // formats as that member's name and passes. Non-numeric or empty input already failed
            // the parse.
            isEnum = isEnum && !StrUtil.IsEmpty(value) && enumValue.ToString() != BaseUtil.VarToStr(value);
            return new EnumValidationResult<T>(isEnum, enumValue);
        }


        /// <summary>
        /// 获取枚举值的描述信息
        /// </summary>
        /// <param name="enumVal">枚举值</param>
        /// <returns>描述信息</returns>
        public static string GetDescription(Enum enumVal)
        {
            Type t = enumVal.GetType();
            // Undefined values, and combined flag values that format as a comma-separated list,
            // have no field of that name, so the method returns an empty string.
            FieldInfo vFieldInfo = t.GetField(enumVal.ToString());
            if (vFieldInfo == null)
                return "";
            object[] objs = vFieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (objs != null && objs.Length > 0)
            {
                return ((DescriptionAttribute)objs[0]).Description;
            }
            else
                return "";
        }


    }

    /// <summary>
    /// 枚举验证结果类
    /// </summary>
    public class EnumValidationResult<T> where T : struct  
    {
        /// <summary>
        /// 初始化 
        /// </summary>
        public EnumValidationResult(bool isValid, T enumValue)
        {
            this.IsValid = isValid;
            this.EnumValue = enumValue;
        }

        /// <summary>
        /// 待验证值是否为有效枚举
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// 验证后解析得到的枚举值
        /// </summary>
        public T EnumValue { get; set; }
    }
}
