/*
 * Replaces characters from a fixed set of code ranges, and code points ending in FFFE or FFFF,
 * with a 0x-prefixed hex string, leaving other text as is; the range list is built once in the
 * static constructor and read by Encode.
 */
using System;
using System.Collections.Generic;

namespace BackupAgent.Logging.Encoding
{
    public static class XmlEncoder
    {
        private static List<CharRange> ranges;

        static XmlEncoder()
        {
            ranges = new List<CharRange>();
            ranges.Add(new CharRange(0x0, 0x8));
            ranges.Add(new CharRange(0x0B, 0x0C));
            ranges.Add(new CharRange(0x0E, 0x1F));
            ranges.Add(new CharRange(0x7F, 0x84));
            ranges.Add(new CharRange(0x86, 0x9F));
            ranges.Add(new CharRange(0xFDD0, 0xFDEF));
            // There is a lot of diapasones in that where encode to-from. 
            // Thay are not added - only obvios and known from the msdn
        }

        public static string Encode(string source)
        {
            if (String.IsNullOrEmpty(source))
            {
                return source;
            }

            string result = string.Empty;
            for (int i = 0; i < source.Length; i++)
            {
                bool inRange = ranges.Exists(range => range.IsSymbolInRange(source[i]));
                // ToString("X") gives uppercase hex without padding, so char 0x07 becomes "0x7"
                // and 0x1F becomes "0x1F"; since a char is at most 0xFFFF, the suffix tests match
                // only 0xFFFE and 0xFFFF.
                string byteCode = ((Int32)source[i]).ToString("X");
                if (inRange || byteCode.EndsWith("FFFE") || byteCode.EndsWith("FFFF"))
                {
                    result += "0x" + byteCode;
                }
                else
                {
                    result += source[i];
                }            
            }

            return result;
        }
    }
}
