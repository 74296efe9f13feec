/*
 * Shows modal Windows Forms message boxes. Static helpers give an information alert and an
 * OK/Cancel confirmation, and a lazily created single instance lets code that holds an
 * IMessageNotify send its messages to the alert box.
 */
using System;
using System.Windows.Forms;

namespace EllaDex
{
    public class Notify : IMessageNotify
    {
        #region 构造函数
        private Notify()
        { }
        #endregion

        #region 单例
        static Notify _instance = null;

        public static Notify Instance
        {
            // Creates the instance on first read and returns that same object on later reads.
            get { return _instance ?? (_instance = new Notify()); }
        }
        #endregion

        #region 静态方法
        public static void Alert(string message, string title = "提 示")
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 帮助确认框
        /// </summary>
        /// <returns></returns>
        public static Boolean Confirm(string message, string title = "确 认")
        {
            // Returns true only when the user presses OK; Cancel or closing the box gives false.
            return MessageBox.Show(message, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK;
        }
        #endregion

        #region IMessageNotify 接口的实现
        public void NotifyUi(string message)
        {
            // Sends interface notifications to the same information box, with the default title.
            Notify.Alert(message);
        }
        #endregion
    }
}
