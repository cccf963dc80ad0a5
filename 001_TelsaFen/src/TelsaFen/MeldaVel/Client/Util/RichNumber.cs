/*
 * Numeric helpers for clamping ints and floats to a range, comparing doubles and floats within an
 * absolute tolerance, and scaling a relative diff by a current value.
 */
using System;

namespace TelsaFen.MeldaVel.Client.Util
{
    public static class RichNumber
    {
        /// <summary>
        /// Clamps x to the range min to max: Bump(15, 0, 10) gives 10 and Bump(-3, 0, 10) gives 0.
        /// When min is above max, the min test wins.
        /// </summary>
        public static int Bump(int x, int min, int max)
        {
            if (x < min)
            {
                return min;
            }

            if (x > max)
            {
                return max;
            }

            return x;
        }

        public static float Bump(this float x, float min, float max)
        {
            if (x < min)
            {
                return min;
            }

            if (x > max)
            {
                return max;
            }

            return x;
        }


        public static bool IsEqualsDouble(Double x, Double y, Double p = 0.000001)
        {
            // The tolerance is absolute and inclusive and does not scale with magnitude, so
            // 1.0000005 equals 1.0 under the default 0.000001.
            return Math.Abs(x - y) <= p;
        }

        public static bool IsEqualsFloat(float x, float y, float p = 0.000001f)
        {
            return Math.Abs(x - y) <= p;
        }

        /// <summary>
        /// A next rank's diff is a share of the current value, e.g. 0.25 on 40 gives 10.
        /// </summary>
        public static double ValueDiffAbsolute(this double diff, double currentValue)
        {
            return diff * currentValue;
        }
    }
}
