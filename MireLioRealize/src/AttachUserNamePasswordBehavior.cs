/*
 * A WCF message inspector and endpoint behavior that authenticates each incoming service call and
 * reports the login result back in a reply header. AfterReceiveRequest reads the IsLogin and
 * APIKey headers and either opens a session from a decrypted key or requires a user id already in
 * the ASP.NET session. Its return value becomes the correlation state that WCF later passes to
 * BeforeSendReply, which copies it into a loginFlag header. ApplyClientBehavior and
 * ApplyDispatchBehavior each register a new instance of this class.
 */
using System;
using System.Linq;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel;
using System.Web;

namespace MireLio.Realize
{
    public class AttachUserNamePasswordBehavior : IClientMessageInspector, IEndpointBehavior, IDispatchMessageInspector
    {
        /// <summary>
        /// Used by BeforeSendReply only when the correlation state is not a string.
        /// AfterReceiveRequest declares a local with the same name, so this field keeps "0".
        /// </summary>
        string loginFlag = "0";

        public void AfterReceiveReply(ref Message reply, object correlationState)
        { }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            Console.WriteLine(request);
            // Returning null makes the correlation state passed to AfterReceiveReply null.
            return null;
        }

        private string GetHeaderValue(string key)
        { 
            // FindHeader returns -1 when no header has this name in this namespace, so a missing
            // header yields null rather than an exception.
            int i = OperationContext.Current.IncomingMessageHeaders.FindHeader(key, "http://tempuri.org");
            if (i >= 0)
            {
                return OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(i).ToString();
            }
            return null;
        }


        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            string isLogin = GetHeaderValue("IsLogin");
            // Values are "1" for an authenticated call and "0" otherwise; on failure the method
            // throws instead of returning "0".
            string loginFlag = "0";
            // Only the exact value "0" selects key login; a missing header gives null and takes
            // the session branch.
            if (isLogin == "0")
            {
                loginFlag = "0";
                string encode = GetHeaderValue("APIKey");
                string decode = Quanerel.Core.StreamUtil.Decrypt(encode, "YOUR_KEY");
                // The decrypted key is read as an id, then a timestamp; parts beyond the second
                // are ignored.
                string[] data = decode.Split(new char[] { '|' });
                string id = "0";
                if (data != null && data.Count() > 1)
                {
                    id = data[0];
                    DateTime dt;
                    if (DateTime.TryParse(data[1], out dt))
                    {
                        // An unparsable or past timestamp leaves the flag at "0" and leads to the
                        // exception below.
                        if (dt > System.DateTime.Now)
                        {
                            loginFlag = "1";
                        }
                    }
                }
                if (loginFlag == "1")
                {
                    HttpContext.Current.Session["UserId"] = id;
                    loginFlag = "1";
                    // Session.Timeout is in minutes.
                    HttpContext.Current.Session.Timeout = 130;
                }
                else
                {
                    throw new Exception("身份验证错误。");
                }
            }
            else
            {
                // Later calls send an IsLogin value other than "0" and depend on this session
                // entry from an earlier key login.
                object user = HttpContext.Current.Session["UserId"];
                if (user == null)
                {
                    throw new Exception("身份验证错误。");
                }
                loginFlag = "1";
            }
            return loginFlag;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            // Uses the same namespace that GetHeaderValue searches; the header is not marked
            // mustUnderstand.
            MessageHeader head = MessageHeader.CreateHeader("loginFlag", "http://tempuri.org", (correlationState as string) ?? loginFlag, false, "");
            reply.Headers.Add(head);
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(new AttachUserNamePasswordBehavior());
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new AttachUserNamePasswordBehavior());
        }

        public void Validate(ServiceEndpoint endpoint)
        { }
    }

}
