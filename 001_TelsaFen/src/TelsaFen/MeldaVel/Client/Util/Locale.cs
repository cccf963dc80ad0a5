/*
 * Maps the device's system language to one of two locale codes, English or Russian, and builds
 * CultureInfo objects from those codes.
 */
using System.Globalization;

namespace TelsaFen.MeldaVel.Client.Util
{
    public static class Locale
    {
        public const string En = "En";
        public const string Ru = "Ru";

        public static string CurrentLocale()
        {
            switch (UnityEngine.Application.systemLanguage)
            {
                case UnityEngine.SystemLanguage.English: return En;
                case UnityEngine.SystemLanguage.Russian: return Ru;
                // Every other language, including an unknown one, falls back to English.
                default: return En;
            }
        }

        public static CultureInfo RuCultureInfo()
        {
            return new CultureInfo(Ru);
        }

        public static CultureInfo CurrentCultureInfo()
        {
            return new CultureInfo(CurrentLocale());
        }
    }
}
