/*
 * Provides an ILogRecorder whose methods discard everything, shared through one lazily created
 * instance, for callers that must pass a recorder but want no output.
 */
using System;
using PriroVex.Service;

namespace BravoVo.Upgrade
{
    public class NullLogRecorder : ILogRecorder
    {
        private static NullLogRecorder _instance;

        public static NullLogRecorder Instance
        {
            get { return _instance ?? (_instance = new NullLogRecorder()); }
        }

        private NullLogRecorder()
        {
        }

        public void AddEventRec(string message, string source)
        {
        }

        public void AddExceptionRec(string source, string method, string parms, string message, Exception ex)
        {
        }
    }
}
