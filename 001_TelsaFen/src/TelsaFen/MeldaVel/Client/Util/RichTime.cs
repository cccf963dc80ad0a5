/*
 * Returns the current UTC time as whole milliseconds since the Unix epoch, dropping any fractional
 * part.
 */
using System;

namespace TelsaFen.MeldaVel.Client.Util
{
    public class RichTime
    {
        public RichTime()
        {
        }

        public static Int64 UnixTime()
        {
            DateTime now       = DateTime.UtcNow;
            DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            return (Int64)(now - unixEpoch).TotalMilliseconds;
        }
    }
}
