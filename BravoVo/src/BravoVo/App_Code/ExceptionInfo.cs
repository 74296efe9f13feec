/*
 * Application exception that carries its text in the public Info field rather than the base
 * Message, plus an IsShow flag the constructors can set.
 */
using System;

namespace BravoVo.App_Code
{
	public class ExceptionInfo : ApplicationException
	{
		public string Info;

        /// <summary>
        /// 该值为True时显示错误信息框
        /// </summary>
        public bool IsShow = true;

        /// <summary>
        /// Leaves Info null and sets only the flag.
        /// </summary>
        public ExceptionInfo(bool IsShow)
        {
            this.IsShow = IsShow;
        }

		public ExceptionInfo (string info)
		{
			Info = info;
		} //constructor

        public ExceptionInfo(string info,bool IsShow)
        {
            Info = info;
            this.IsShow = IsShow;
        } //constructor
	} //class ExceptionInfo
} //namespace
