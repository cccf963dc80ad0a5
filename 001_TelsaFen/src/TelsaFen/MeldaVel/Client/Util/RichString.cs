/*
 * Uppercases the first character of a string and leaves the rest unchanged, so "ru" becomes "Ru".
 * A null or empty input yields an empty string.
 */
namespace TelsaFen.MeldaVel.Client.Util
{
    public static class RichString
    {
        public static string UpperFirst(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }

            if (str.Length > 1)
            {
                return char.ToUpper(str[0]) + str.Substring(1);
            }

            return str.ToUpper();
        }
    }
}
