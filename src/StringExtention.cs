using System.Linq;

namespace NordaTo
{
    static class StringExtention
    {
        private static readonly char[] invalidChars = "\\/:*?\"<>|".ToCharArray();

        /// <summary>
        /// Makes a message subject safe as a Windows file name: the characters that a file name
        /// can't hold are dropped, and so are the spaces and dots at either end.
        /// </summary>
        public static string clean(this string value)
        {
            return new string((value ?? "").Where(c => !char.IsControl(c) && !invalidChars.Contains(c)).ToArray()).Trim(' ', '.');
        }
    }
}
