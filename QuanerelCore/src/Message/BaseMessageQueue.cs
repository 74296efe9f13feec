using System;
using System.Collections.Generic;
using System.Threading;

namespace Quanerel.Core.Message
{
    /// <summary>
    /// 消息队列基类：入队的数据由后台线程按顺序交给处理函数
    /// </summary>
    public class BaseMessageQueue<T>
    {
        private readonly Queue<T> fQueue = new Queue<T>();
        private readonly AutoResetEvent fSignal = new AutoResetEvent(false);
        private Action<object> fHandler;
        private Thread fThread;
        private volatile bool fRunning;

        /// <summary>
        /// 加入队列
        /// </summary>
        public void Enqueue(T data)
        {
            lock (fQueue)
            {
                fQueue.Enqueue(data);
            }
            fSignal.Set();
        }

        /// <summary>
        /// 启动后台处理线程，handler处理每条数据
        /// </summary>
        public void Start(Action<object> handler)
        {
            fHandler = handler;
            if (fRunning) return;
            fRunning = true;
            fThread = new Thread(Run);
            fThread.IsBackground = true;
            fThread.Start();
        }

        /// <summary>
        /// 停止后台处理线程
        /// </summary>
        public void Stop()
        {
            fRunning = false;
            fSignal.Set();
        }

        private void Run()
        {
            while (fRunning)
            {
                T data = default(T);
                bool has = false;
                lock (fQueue)
                {
                    if (fQueue.Count > 0)
                    {
                        data = fQueue.Dequeue();
                        has = true;
                    }
                }
                if (!has)
                {
                    fSignal.WaitOne();
                    continue;
                }
                try
                {
                    fHandler(data);
                }
                catch (Exception ex)
                {
                    Global.Debug("MessageQueue", ex.ToString());
                }
            }
        }
    }
}
