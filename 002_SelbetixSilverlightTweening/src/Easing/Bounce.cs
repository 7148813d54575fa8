using System;

namespace Selbetix.Silverlight.Tweening.Easing
{
    /// <summary>
    /// Factory to create Bounce easing functions.
    /// </summary>
    public static class Bounce
    {
        /// <summary>
        /// Bounce.EaseIn is an easing function indicating a movement from 0 speed to max speed during tweening.
        /// </summary>
        public static EasingFunc EaseIn
        {
            get
            {
                return args =>
                {
                    if (args == null) throw new ArgumentNullException("argument", "Double array cannot be null.");
                    if (args.Length < 4) throw new ArgumentException("Double array must be at least of length 4.");

                    double t = args[0];
                    double b = args[1];
                    double c = args[2];
                    double d = args[3];

                    // Mirrors EaseOut in time and value, so the bounces happen at the start; t = 0
                    // gives b and t = d gives b + c.
                    return c - EaseOut(d - t, 0, c, d) + b;
                };
            }
        }

        /// <summary>
        /// Bounce.EaseOut is an easing function indicating a movement from max speed to 0 speed during tweening.
        /// </summary>
        public static EasingFunc EaseOut
        {
            get
            {
                return args =>
                {
                    if (args == null) throw new ArgumentNullException("argument", "Double array cannot be null.");
                    if (args.Length < 4) throw new ArgumentException("Double array must be at least of length 4.");

                    double t = args[0];
                    double b = args[1];
                    double c = args[2];
                    double d = args[3];

                    // Four parabolic segments split at 1/2.75, 2/2.75 and 2.5/2.75 of the
                    // duration. Each later segment starts higher (.75, .9375, .984375 of c) and t
                    // = d ends at exactly b + c.
                    if ((t /= d) < (1 / 2.75))
                        return c * (7.5625 * t * t) + b;
                    else if (t < (2 / 2.75))
                        return c * (7.5625 * (t -= (1.5 / 2.75)) * t + .75) + b;
                    else if (t < (2.5 / 2.75))
                        return c * (7.5625 * (t -= (2.25 / 2.75)) * t + .9375) + b;
                    else
                        return c * (7.5625 * (t -= (2.625 / 2.75)) * t + .984375) + b;
                };
            }
        }

        /// <summary>
        /// Bounce.EaseInOut is an easing function indicating a movement from 0 speed to max speed and back to 0 speed during tweening.
        /// </summary>
        public static EasingFunc EaseInOut
        {
            get
            {
                return args =>
                {
                    if (args == null) throw new ArgumentNullException("argument", "Double array cannot be null.");
                    if (args.Length < 4) throw new ArgumentException("Double array must be at least of length 4.");

                    double t = args[0];
                    double b = args[1];
                    double c = args[2];
                    double d = args[3];

                    // Each half calls the curve with b = 0 and scales the result by .5, so the
                    // halves join at b + c / 2.
                    if (t < d / 2) return EaseIn(t * 2, 0, c, d) * .5 + b;
                    return EaseOut(t * 2 - d, 0, c, d) * .5 + c * .5 + b;
                };
            }
        }

        /// <summary>
        /// Bounce.EaseOutIn is an easing function indicating a movement from max speed to 0 speed and back to max speed during tweening.
        /// </summary>
        public static EasingFunc EaseOutIn
        {
            get
            {
                return args =>
                {
                    if (args == null) throw new ArgumentNullException("argument", "Double array cannot be null.");
                    if (args.Length < 4) throw new ArgumentException("Double array must be at least of length 4.");

                    double t = args[0];
                    double b = args[1];
                    double c = args[2];
                    double d = args[3];

                    // The halves are joined at b + c / 2, with each half covering half the change.
                    if (t < d / 2) return Bounce.EaseOut(t * 2, b, c / 2, d);
                    return Bounce.EaseIn(t * 2 - d, b + c / 2, c / 2, d);
                };
            }
        }
    }
}
