using System;
using System.Collections.Generic;

namespace Quanerel.Core.Message
{
    /// <summary>
    /// 消息中心：按消息名把数据推送给订阅者
    /// </summary>
    public class MessageCenterInstance
    {
        private static MessageCenterInstance fInstance;
        private readonly Dictionary<string, List<Action<object>>> fHandlers = new Dictionary<string, List<Action<object>>>();

        public static MessageCenterInstance Instance()
        {
            if (fInstance == null)
            {
                fInstance = new MessageCenterInstance();
            }
            return fInstance;
        }

        /// <summary>
        /// 订阅消息
        /// </summary>
        public void Subscribe(string name, Action<object> handler)
        {
            lock (fHandlers)
            {
                if (!fHandlers.ContainsKey(name))
                    fHandlers[name] = new List<Action<object>>();
                fHandlers[name].Add(handler);
            }
        }

        /// <summary>
        /// 推送消息给该消息名的所有订阅者
        /// </summary>
        public void PushMessage(string name, object data)
        {
            List<Action<object>> handlers;
            lock (fHandlers)
            {
                if (!fHandlers.TryGetValue(name, out handlers)) return;
                handlers = new List<Action<object>>(handlers);
            }
            foreach (Action<object> handler in handlers)
                handler(data);
        }
    }
}
