/*
 * Parses strings into enum values with a validity flag and reads Description and ExtDesc
 * attributes from enum members through reflection. ValidateValueInEnumRange accepts numeric text
 * and ValidateEnumNameInEnumRange accepts member names; both return an EnumValidationResult
 * pairing IsValid with the parsed or fallback value. ExtDescAttribute carries a list of extra
 * descriptions for each member.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Quanerel.Core
{
    /// <summary>
    /// 这个类基本上就是枚举类需要做的所有常规操作的帮助类。
    /// Description属性用于向用户界面显示一个很漂亮的文本标签。
    /// </summary>
    public static class EnumUtil
    {
        /// <summary>
        /// 根据输入的字符串检查枚举所对应的值，并返回它。
        /// </summary>
        /// <typeparam name="T">枚举类型</typeparam>
        /// <param name="value">输入的值，比如枚举值10，"10"</param>
        /// <returns>枚举的值</returns>
        public static EnumValidationResult<T> ValidateValueInEnumRange<T>(string value) where T : struct
        {
            int result = 0;
            bool canParse = int.TryParse(value, out result);
            object getEnum = Enum.ToObject(typeof(T), result);
            // A parsed number is valid only when the enum prints it as a name: for an enum with A
            // = 1, "1" prints as "A" and passes, while "5" prints as "5" and fails. Unparseable
            // text fails, with EnumValue being the enum's 0 value.
            return new EnumValidationResult<T>(canParse && !StrUtil.IsEmpty(value) && getEnum.ToString() != BaseUtil.VarToStr(value), (T)getEnum);
        }
        /// <summary>
        /// 根据输入的枚举名称获取枚举的值
        /// </summary>
        /// <typeparam name="T">枚举类型</typeparam>
        /// <param name="value">枚举名称，比如ArgumentException</param>
        /// <returns></returns>
        public static EnumValidationResult<T> ValidateEnumNameInEnumRange<T>(string value) where T : struct
        {
            T result = default(T);
            // Name matching ignores case. Enum.TryParse also accepts numeric strings; an undefined
            // value prints its digits back and fails.
            bool canParse = Enum.TryParse<T>(value, true, out result);
            string parsedText = result.ToString();
            // A defined number passes because it prints as its name, so "1" is accepted for a
            // member A = 1. On failure EnumValue is default(T).
            return new EnumValidationResult<T>(canParse && !(char.IsDigit(parsedText[0]) || parsedText[0] == '-'), result);
        }

        /// <summary>
        /// 根据输入的枚举获取枚举第一个Description属性值
        /// </summary>
        /// <param name="enumVal"></param>
        /// <returns></returns>
        public static string GetDescription(Enum enumVal)
        {
            // The field is found by the value's printed name, so an undefined value or a [Flags]
            // combination such as "A, B" has no field and yields "".
            System.Reflection.FieldInfo fd = enumVal.GetType().GetField(enumVal.ToString());
            if (fd == null) return "";
            DescriptionAttribute[] attrs = fd.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
            if (attrs != null && attrs.Length > 0) return attrs[0].Description;
            return "";
        }

        /// <summary>
        /// 根据输入的枚举获取枚举第一个ExtDescAttribute属性值
        /// </summary>
        /// <param name="enumVal"></param>
        /// <returns></returns>
        public static List<string> GetExtDescAttribute(Enum enumVal)
        {
            System.Reflection.FieldInfo fd = enumVal.GetType().GetField(enumVal.ToString());
            if (fd == null) return new List<string>();
            ExtDescAttribute[] attrs = fd.GetCustomAttributes(typeof(ExtDescAttribute), false) as ExtDescAttribute[];
            // An attribute made with the parameterless constructor has a null ExtDescs, and that
            // null is returned as it is.
            if (attrs != null && attrs.Length > 0) return attrs[0].ExtDescs;
            return new List<string>();
        }
    }

    /// <summary>
    /// 它包含了一个检查结果枚举类型的泛型类。
    /// </summary>
    /// <typeparam name="T">枚举类型。</typeparam>
    public class EnumValidationResult<T> where T : struct
    {
        /// <summary>
        /// 这是这个泛型类的构造函数。当我们创建这个类的一个新的实例时，必须初始化其中2个属性值。
        /// </summary>
        /// <param name="isValid"></param>
        /// <param name="enumValue"></param>
        public EnumValidationResult(bool isValid, T enumValue)
        {
            this.IsValid = isValid;
            this.EnumValue = enumValue;
        }

        /// <summary>
        /// 这是分析结果。它告诉我们是否成功分析了输入的字符串并找出了匹配的枚举值。
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// 这是枚举定义中实际的泛型值。
        /// </summary>
        public T EnumValue { get; set; }
    }

    /// <summary>
    /// 扩展属性，用来增加枚举值对应的描述
    /// </summary>
    public class ExtDescAttribute : Attribute
    {
        public ExtDescAttribute()
        {
        }

        public ExtDescAttribute(params string[] descs)
        {
            // The params array is copied into a new list.
            ExtDescs = descs.ToList();
        }

        public List<string> ExtDescs { get; private set; }
    }
}
