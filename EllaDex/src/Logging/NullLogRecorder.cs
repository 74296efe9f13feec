/*
 * Implements the logging interface with methods that do nothing, for callers that need a recorder
 * but no output; a single lazily created instance is shared.
 */
using System;

namespace EllaDex.Logging
{
    public class NullLogRecorder : ILogRecorder
    {

        private static NullLogRecorder _instance;
        
        
        private NullLogRecorder()
        {
        }

        public static NullLogRecorder Instance
        {

            get{return _instance ?? (_instance = new NullLogRecorder());}
        }

        public void AddEventRec(string message, string source)
        {
            
        }

        public void AddExceptionRec(string source, string method, string parms, string message, Exception ex)
        {
            
        }
    }
}
