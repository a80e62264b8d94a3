// Stand-in for LumiSoft.Net (see IMAP_Client.cs): an IMAP sequence set such as "1:*" or "40,47".
using System;
using System.Collections.Generic;

namespace LumiSoft.Net.IMAP
{
    public class IMAP_SequenceSet
    {
        private List<string[]> ranges = new List<string[]>();

        public void Parse(string value)
        {
            ranges.Clear();
            foreach (string part in value.Split(','))
                ranges.Add(part.Trim().Split(':'));
        }

        /// <summary>
        /// Whether the set holds number, where "*" stands for max, the largest number in use.
        /// </summary>
        internal bool Contains(long number, long max)
        {
            foreach (string[] range in ranges)
            {
                long start = Value(range[0], max);
                long end = Value(range[range.Length - 1], max);
                if (number >= Math.Min(start, end) && number <= Math.Max(start, end))
                    return true;
            }
            return false;
        }

        private static long Value(string text, long max)
        {
            return text == "*" ? max : Convert.ToInt64(text);
        }
    }
}
