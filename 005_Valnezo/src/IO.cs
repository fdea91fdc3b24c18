/*
 * Formats byte counts with 1024-based unit prefixes; every overload ends in HumanFileSize(long,
 * int) and uses one decimal by default.
 */
using System;
using System.Collections.Generic;

namespace Valnezo
{
    public static class IO
    {
        public static string HumanFileSize(int size)
        {
            return HumanFileSize(size, 1);
        }
        public static string HumanFileSize(int size, int decimals)
        {
            return HumanFileSize((long)size, decimals);
        }
        public static string HumanFileSize(long size)
        {
            return HumanFileSize(size, 1);
        }
        public static string HumanFileSize(long size, int decimals)
        {
            string[] units = new string[] { string.Empty, "k", "M", "G", "T", "P" };
            Queue<string> qStr = new Queue<string>(units);
            decimal dec = size;
            // Divides while the value is above 1024, dropping one prefix each time. 1536 becomes
            // 1.5 with "k", giving "1.5 kB" (separator per current culture), while exactly 1024
            // stays "1024 B".
            while (dec > 1024)
            {
                qStr.Dequeue();
                dec /= 1024;
            }
            dec = Math.Round(dec, decimals);
            return dec.ToString() + " " + qStr.Dequeue() + "B";
        }
        public static string AsHumanFileSize(this long size)
        {
            return HumanFileSize(size, 1);
        }
        public static string AsHumanFileSize(this long size, int decimals)
        {
            return HumanFileSize(size, decimals);
        }
    }
}
