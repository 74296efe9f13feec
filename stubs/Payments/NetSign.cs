// Stand-in for the Infosec NetSign client SDK (Infosec.NetSign.Agent), which signs and opens
// envelopes on the bank's NetSign signing server (JSNX, JSNSH providers). Neither the SDK nor a
// signing server can be had here. Plain stand-in: connecting is recorded, and every signing or
// decrypting call fails as the SDK does when its server cannot be reached.
using System;

namespace Infosec.NetSign.Agent
{
    public class ConnectionParameter
    {
        public string Ip { get; private set; }
        public int Port { get; private set; }

        public static ConnectionParameter GetInstance(string ip, int port)
        {
            return new ConnectionParameter { Ip = ip, Port = port };
        }
    }

    public class NetSignAgentException : Exception
    {
        public NetSignAgentException(string message) : base(message)
        {
        }
    }

    public class ServerProcessException : Exception
    {
        public ServerProcessException(string message) : base(message)
        {
        }
    }

    public class NSMessageOpt
    {
        public string GetResult()
        {
            return "-1";
        }

        public byte[] GetCryptoText()
        {
            return new byte[0];
        }

        public byte[] GetPlainText()
        {
            return new byte[0];
        }
    }

    public static class NetSignAgent
    {
        private static ConnectionParameter _parm;

        public static void Initialize(ConnectionParameter parm)
        {
            _parm = parm;
        }

        public static NSMessageOpt MakeMSEnvelope(byte[] plainText, string signCertDN, string envCertDN, string digestAlg, string symAlg)
        {
            throw Unreachable();
        }

        public static NSMessageOpt DecryptMSEnvelope(string cryptoText, string envCertDN)
        {
            throw Unreachable();
        }

        private static NetSignAgentException Unreachable()
        {
            return new NetSignAgentException("NetSign签名服务器不可用" + (_parm == null ? "" : ":" + _parm.Ip + ":" + _parm.Port));
        }
    }
}
