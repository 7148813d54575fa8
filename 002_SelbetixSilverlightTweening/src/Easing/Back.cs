using System;

namespace Selbetix.Silverlight.Tweening.Easing
{
    /// <summary>
    /// Factory to create Back easing functions.
    /// </summary>
    public static class Back
    {
        /// <summary>
        /// Back.EaseIn is an easing function indicating a movement from 0 speed to max speed during tweening.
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
                    // s sets how far the curve pulls back past the start; zero or a missing value
                    // selects the default overshoot.
                    double s = args.Length < 5 ? 0 : args[4];

                    if (s == 0)
                        s = 1.70158;

                    // The curve dips below b before rising. With the default s, t / d = 1 gives
                    // exactly b + c.
                    return c * (t /= d) * t * ((s + 1) * t - s) + b;
                };
            }
        }

        /// <summary>
        /// Back.EaseOut is an easing function indicating a movement from max speed to 0 speed during tweening.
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
                    double s = args.Length < 5 ? 0 : args[4];

                    if (s == 0)
                        s = 1.70158;

                    // t is shifted to run from -1 to 0, so the curve overshoots b + c before
                    // settling on it.
                    return c * ((t = t / d - 1) * t * ((s + 1) * t + s) + 1) + b;
                };
            }
        }

        /// <summary>
        /// Back.EaseInOut is an easing function indicating a movement from 0 speed to max speed and back to 0 during tweening.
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
                    double s = args.Length < 5 ? 0 : args[4];

                    if (s == 0)
                        s = 1.70158;

                    // s is scaled by 1.525 for the in-out curve. It is scaled on a local copy in
                    // each branch, and only one branch runs per call, so it is scaled once.
                    if ((t /= d / 2) < 1) return c / 2 * (t * t * (((s *= 1.525) + 1) * t - s)) + b;
                    return c / 2 * ((t -= 2) * t * (((s *= 1.525) + 1) * t + s) + 2) + b;
                };
            }
        }

        /// <summary>
        /// Back.EaseOutIn is an easing function indicating a movement from max speed to 0 speed and back to max speed during tweening.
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
                    double s = args.Length < 5 ? 0 : args[4];

                    // Passes s to both halves; a zero s still selects the default inside each
                    // call.
                    if (t < d / 2) return Back.EaseOut(t * 2, b, c / 2, d, s);
                    return Back.EaseIn(t * 2 - d, b + c / 2, c / 2, d, s);
                };
            }
        }
    }
}
