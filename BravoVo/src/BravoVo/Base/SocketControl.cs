/*
 * UserControl base that keeps one WebSocketSharp connection in static fields, so every instance
 * shares the same socket and URL. WebSocketStart connects or reconnects and wires the calling
 * instance's handlers. Incoming messages go to the virtual OnReceiveMsg for subclasses, while
 * errors and closes become notifications printed by the instance's Notifier.
 */
using System;
using System.Windows.Forms;
using WebSocketSharp;

namespace BravoVo.Base
{
    public class SocketControl : UserControl
    {
        Notifier nf = new Notifier();

        protected static WebSocket ws = null;

        protected static String URL;
        //固定部分
        protected virtual void OnLoadData(EventArgs e)
        {
            base.OnLoad(e); //引发Load事件。
        }

        /// <summary>
        /// A new socket is built when none exists or the URL differs. With the same URL, a dead
        /// socket just reconnects and returns early, keeping its earlier handlers, and a live
        /// socket is closed and rebuilt. Returns whether the connection is alive after Connect.
        /// </summary>
        public bool WebSocketStart(String url)
        {
            if (ws == null || url != URL)
            {
                URL = url;
                if (ws != null)
                    ws.Close();

                try
                {
                    ws = new WebSocket(url);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                if (!ws.IsAlive)
                {
                    ws.Connect();
                    return ws.IsAlive;
                }
                else
                {
                    ws.Close();
                    ws = new WebSocket(url);
                }

            }

            // Handlers are attached only to a newly created socket, so a rebuilt socket carries
            // nothing over from the old one.
            ws.OnOpen += (sender, e) =>
           {
               //成功建立连接后，向服务端发送消息
               ws.Send("我是WinForm,我连接成功了!");//发送消息到服务端，服务端会将其推入队列中的所有客户端连接

           };

            ws.OnMessage += (sender, e) =>
            {
                //收到任何消息都会执行，类似Mq订阅消息时监听的消费事件
                OnReceiveMsg(e);

            };
            ws.OnError += (sender, e) =>
            {
                //连接、发送消息等操作发生错误时执行，通常这里会触发断开websocket连接
                nf.Notify(new NotificationMessage
                {
                    Summary = "WebSocket Error",
                    Body = e.Message, //e.Message表示错误消息
                    Icon = "notification-message-im"
                });

            };
            ws.OnClose += (sender, e) =>
            {
                //关闭websocket连接时执行
                nf.Notify(new NotificationMessage
                {
                    Summary = String.Format("WebSocket Close ({0})", e.Code), //e.Code表示断开操作状态码
                    Body = e.Reason, //e.Reason表示断开原因
                    Icon = "notification-message-im"
                });

            };
            ws.Log.Level = LogLevel.Trace;//设置用于记录日志的日志级别，这里表示记录全部等级的日志
            ws.Connect();


            return ws.IsAlive;
        }


        public void WebSocketClose()
        {
            if (ws != null)
                ws.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the Notifier blocks until its pending notifications have been printed.
                IDisposable d = nf as IDisposable;
                if (d != null)
                    d.Dispose();
            }
            base.Dispose(disposing);
        }

        protected virtual void OnReceiveMsg(MessageEventArgs e)
        {
        }

        /// <summary>
        /// Does nothing until a socket has been created.
        /// </summary>
        public void WebSocketSend(String msg)
        {
            //发送的工作
            if (ws != null)
                ws.Send(msg);
        }
    }
}
