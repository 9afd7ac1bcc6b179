using System;
using System.Text.RegularExpressions;

namespace talretra.cs.core.net
{
    public static class CSAPIs
    {
        /// <summary>
        /// Puts the escaped value in place of the route's parameter, the part written in braces.
        /// </summary>
        public static string ReplacePathParameter(string format, string value)
        {
            return Regex.Replace(format, @"\{[^}]*\}", Uri.EscapeDataString(value));
        }
    }
}
