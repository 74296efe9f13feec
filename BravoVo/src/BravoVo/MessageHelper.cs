/*
 * Shows user-facing prompts through UserControls.MessageBoxWin, first rewriting text that reports
 * an unreachable service endpoint. The info, auto-closing info, error and warning methods look for
 * the Chinese or English "no endpoint listening" wording. On a match they log the raw text through
 * LogRecorder and show a fixed Chinese message that asks the user to check the network or server
 * connection. AutoShowInfo and Clear set and reset the shared static IsAutos flag, and the yes/no
 * and OK methods return MessageBoxWin's dialog result unchanged.
 */
using PriroVex;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo
{
    public class MessageHelper
    {
        public static void ShowInfo(string text, Control _TextCon = null)
        {
            // Every Chinese full stop is removed, not only a trailing one. The text must not be
            // null, because Replace and Contains are called on it.
            text = text.Replace("。","");
            if (text.Contains("没有终结点在侦听可以接受消息") ||
                text.Contains("There was no endpoint listening"))
            {
                LogRecorder.AddEventRec(text, "");
                text = "无法访问服务器，请检查本机网络或者服务器连接是否正常！";
            }
            UserControls.MessageBoxWin.ShowAlert(text, _TextCon);
        }

        public static void AutoShowInfo(string text, Control _TextCon = null)
        {
            text = text.Replace("。", "");
            if (text.Contains("没有终结点在侦听可以接受消息") ||
                text.Contains("There was no endpoint listening"))
            {
                LogRecorder.AddEventRec(text, "");
                text = "无法访问服务器，请检查本机网络或者服务器连接是否正常！";
            }
            // IsAutos is static on MessageBoxWin, so every later prompt sees it. This class sets
            // it back to false only in Clear.
            UserControls.MessageBoxWin.IsAutos = true;
            UserControls.MessageBoxWin.ShowAlert(text, _TextCon);
        }

        public static void ShowError(string text)
        {
            // Unlike the two info methods, this method keeps the Chinese full stop.
            if (text.Contains("没有终结点在侦听可以接受消息") ||
                text.Contains("There was no endpoint listening"))
            {
                LogRecorder.AddEventRec(text, "");
                text = "无法访问服务器，请检查本机网络或者服务器连接是否正常！";
            }
            UserControls.MessageBoxWin.ShowError(text);
        }

        public static void ShowWarning(string text,string confirmText="")
        {
            if (text.Contains("没有终结点在侦听可以接受消息") ||
                text.Contains("There was no endpoint listening"))
            {
                LogRecorder.AddEventRec(text, "");
                text = "无法访问服务器，请检查本机网络或者服务器连接是否正常！";
            }
            UserControls.MessageBoxWin.ShowAlert(text, null, confirmText);
        }

        /// <summary>
        /// 清除提示框的一次性状态（自动关闭标记），不影响下一次提示
        /// </summary>
        public static void Clear()
        {
            UserControls.MessageBoxWin.IsAutos = false;
        }

        public static DialogResult ShowYesNo(string text)
        {
            return UserControls.MessageBoxWin.ShowYesNo(text);
        }
        public static DialogResult ShowYesNoAndMini(string text)
        {
            return UserControls.MessageBoxWin.ShowYesNoAndMini(text);
        }

        public static DialogResult ShowOKReturn(string text)
        {
            return UserControls.MessageBoxWin.ShowOKReturn(text);
        }

        public static DialogResult ShowOKReturnByEsc(string text)
        {
            return UserControls.MessageBoxWin.ShowOKReturnByEsc(text);
        }
    }
}
