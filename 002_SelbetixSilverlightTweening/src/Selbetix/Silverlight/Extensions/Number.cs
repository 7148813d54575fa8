using System;

namespace Selbetix.Silverlight.Extensions
{
    /// <summary>
    /// Provides useful extensions for double-precision numbers.
    /// </summary>
    public static class Number
    {
        /// <summary>
        /// Sets a bounded interval for a number.
        /// </summary>
        /// <param name="input">The number to bound.</param>
        /// <param name="min">The minimum value the number could assume.</param>
        /// <param name="max">The maximum value the number could assume.</param>
        /// <returns>The bounded number.</returns>
        public static double SetInRange(this double input, double min, double max)
        {
            // Max applies the lower bound first, then Min applies the upper one; if min is greater
            // than max the result is always max. For example 5.SetInRange(0, 3) gives 3.
            return Math.Min(max, Math.Max(input, min));
        }
    }
}
