/*
 * Decides whether the full-board count is shown from the "IsShowFullBoardNum" system setting in
 * BufferList. Only the exact value "0" hides it; empty or any other value keeps it visible.
 */
using System;

namespace BravoVo.Common
{
    public class UserCtrlHelper
    {

        /// <summary>
        /// 菜品大板操作
        /// </summary>
        /// <param name="isFirstShow"></param>
        /// <returns></returns>
        public static bool GetFullBoardNumVisible(Boolean isFirstShow)
        {
            Boolean visible = true;//默认显示
            // When isFirstShow is false, the setting is never read and the result is true.
            if (!isFirstShow) return visible;
            var q = BravoVo.App_Code.BufferList.GetSysSettingById("IsShowFullBoardNum");
            string value = q.Value;
            if(!string.IsNullOrEmpty(value) && value=="0")  //菜品大板操作
                visible = false;
            return visible;

        }

        /// <summary>
        /// 菜品大板操作
        /// </summary>
        /// <returns></returns>
        public static bool GetFullBoardNumVisibleBySetting()
        {
            Boolean visible = true;//默认显示
            // Same check as GetFullBoardNumVisible, but applied on every call with no isFirstShow
            // gate.
            var q = BravoVo.App_Code.BufferList.GetSysSettingById("IsShowFullBoardNum");
            string value = q.Value;
            if (!string.IsNullOrEmpty(value) && value == "0")  //菜品大板操作
                visible = false;
            return visible;

        }
    }
}
