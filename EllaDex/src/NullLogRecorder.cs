/*
 * Provides a recorder whose event and exception methods do nothing, reached through a lazily
 * created shared Instance, so calls made through ILogRecorder are accepted and discarded.
 */
using System;

namespace EllaDex
{
    public class NullLogRecorder:ILogRecorder
    {
        private NullLogRecorder()
        {
        }

        public static NullLogRecorder Instance
        {
            get
            {
                return _instance ?? (_instance = new NullLogRecorder());
            }
        }

        public void AddEventRec(string message, string source)
        {
        }

        public void AddExceptionRec(string source, string method, string parms, string message, Exception ex)
        {
        }

        private static NullLogRecorder _instance;
    }

}
