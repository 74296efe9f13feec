using System;

namespace TellaVan.Model
{
    /// <summary>
    /// 带有不同数据类型的结构体，我用它作为客户通知内容格式
    /// </summary>
    /// <typeparam name="T1">第一个值的数据类型</typeparam>
    [Serializable]
    public class TypedObj<T1>
    {
        /// <summary>
        /// Serializing under [Serializable] stores private fields, so renaming _value1 or its
        /// counterparts in the subclasses changes the stored form.
        /// </summary>
        private T1 _value1;
        /// <summary>
        /// 初始化结构
        /// </summary>
        /// <param name="v1"></param>
        public TypedObj(T1 v1)
        {
            // Assigning through the property rather than the field keeps any setter logic in
            // effect during construction.
            this.Value1 = v1;
        }

        /// <summary>
        /// 第一个储存的值
        /// </summary>
        public T1 Value1 { get { return this._value1; } set { this._value1 = value; } }
    }

    /// <summary>
    /// 带有两个不同类型的结构体
    /// </summary>
    /// <typeparam name="T1">第一个值的数据类型</typeparam>
    /// <typeparam name="T2">第二个值的数据类型</typeparam>
    [Serializable]
    public class TypedObj<T1, T2>: TypedObj<T1>
    {
        private T2 _value2;
        /// <summary>
        ///  初始化结构
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        public TypedObj(T1 v1, T2 v2): base(v1)
        {
            // The base constructor runs first, so Value1 is already set when Value2 is assigned;
            // the three-value form chains the same way.
            this.Value2 = v2;
        }

        /// <summary>
        /// 第二个储存的值的实例
        /// </summary>
        public T2 Value2 { get { return this._value2; } set { this._value2 = value; } }
    }

    /// <summary>
    /// 带有三个不同类型的结构体
    /// </summary>
    /// <typeparam name="T1">第一个值的数据类型</typeparam>
    /// <typeparam name="T2">第二个值的数据类型</typeparam>
    /// <typeparam name="T3">第三个值的数据类型</typeparam>
    [Serializable]
    public class TypedObj<T1, T2, T3> : TypedObj<T1, T2>
    {
        private T3 _value3;
        /// <summary>
        /// 初始化结构
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <param name="v3"></param>
        public TypedObj(T1 v1, T2 v2, T3 v3): base(v1, v2)
        {
            this.Value3 = v3;
        }
        /// <summary>
        /// 第三个值的实例
        /// </summary>
        public T3 Value3 { get { return this._value3; } set { this._value3 = value; } }
    }
}
