/*
 * Callbacks that sync code uses to reach the UI: NotifyUI updates the display without a popup,
 * AlertUI shows a popup, and the remaining members report entity events, the start and completion
 * of sync, and network, WCF or SQL outages, plus an OnDisposed event.
 */
using System;

namespace PriroVex.Service
{
    public interface IMessageNotify
    {
        /// <summary>
        /// 通知更新界面的，只是在界面显示，不弹出提示
        /// </summary>
        /// <param name="message">消息</param>
        void NotifyUI(string message);


        /// <summary>
        /// 弹窗
        /// </summary>
        /// <param name="message"></param>
        void AlertUI(string message);

        void OnEntityEventNotify(object sender, EntityEventArgs e);

        void OnSyncCompleted();

        void OnInternetUnAvalibale();
        void OnWcfUnAvaliable();
        void OnSqlUnAvaliable();
        event EventHandler OnDisposed;
        void OnStartSync();

        void OnInitRunningItems();
    }
}
