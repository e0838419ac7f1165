/*
 * Adds CapitalizeFirst to strings. It upper-cases the first character and keeps the rest; null or
 * empty input returns an empty string.
 */
using System;
using System.Security.Cryptography;

namespace DORLATO.Utils.Extensions
{
    public static class StringExtensions
    {
        public static string CapitalizeFirst(this string s)
        {
            string ret = "";
            if (s != null && s.Length > 0)
            {
                ret += Char.ToUpper(s[0]);
                if (s.Length > 1)
                    ret += s.Substring(1);
            }
            return ret;
        }
    }
}
