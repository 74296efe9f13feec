/*
 * Writes each trace message to standard output as it is, adding no newline.
 */
using System;

namespace ZalvoRa.Core
{
    public class ConsoleDebugTrace : IDebugTrace 
       {

        public void Out(string message)
        {

            System.Console.Out.Write(message);

        }
    }
}
