using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using MireLio.Common;

namespace MireLio.Realize.ErrorHandler
{
    /// <summary>
    /// 服务异常处理: 记录日志, 并把异常信息作为 Fault 返回给客户端
    /// </summary>
    public class ExceptionHandler : IErrorHandler
    {
        public bool HandleError(Exception error)
        {
            LogProvider.WriterLog(typeof(ExceptionHandler), "HandleError", string.Empty, error.Message, error.StackTrace);
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            if (error is FaultException)
            {
                return;
            }
            FaultException faultException = new FaultException(new FaultReason(error.Message), new FaultCode("Server"));
            MessageFault messageFault = faultException.CreateMessageFault();
            fault = Message.CreateMessage(version, messageFault, faultException.Action);
        }
    }
}
