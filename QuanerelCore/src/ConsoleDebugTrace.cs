/*
 * Writes debug trace text to standard output without adding a newline.
 */
using System;

namespace Quanerel.Core {
    public class ConsoleDebugTrace : IDebugTrace {
        public void Out(string message) {
            Console.Out.Write(message);
        }
    }
}
