/*
 * Holds a file name, two long values, Length and OffSet, and a SendByte array.
 */
using System;

namespace CybeLix
{
    public class CustomFileInfo
    {
        public string Name { get; set; }

        public long Length { get; set; }

        public long OffSet { get; set; }

        public Byte[] SendByte { get; set; }
    }
}
