using System;

namespace Selbetix.Silverlight.Tweening.Easing
{
    /// <summary>
    /// Factory to create Circular easing functions.
    /// </summary>
    public static class Circ
    {
        /// <summary>
        /// Circ.EaseIn is an easing function indicating a movement from 0 speed to max speed during tweening.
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

                    // t becomes a 0..1 fraction inside the expression. If t exceeds d, the square
                    // root of a negative number returns NaN.
                    return -c * (Math.Sqrt(1 - (t /= d) * t) - 1) + b;
                };
            }
        }

        /// <summary>
        /// Circ.EaseOut is an easing function indicating a movement from max speed to 0 speed during tweening.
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

                    // t is shifted to run from -1 to 0, so the quarter circle ends flat at b + c.
                    // For t = d / 2 and c = 100 the result is about 86.6.
                    return c * Math.Sqrt(1 - (t = t / d - 1) * t) + b;
                };
            }
        }

        /// <summary>
        /// Circ.EaseInOut is an easing function indicating a movement from 0 speed to max speed and back to 0 during tweening.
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

                    // t is rescaled to run from 0 to 2. The else branch shifts it by 2 to run from
                    // -1 to 0, so both quarter circles meet at b + c / 2.
                    if ((t /= d / 2) < 1)
                        return -c / 2 * (Math.Sqrt(1 - t * t) - 1) + b;
                    else
                        return c / 2 * (Math.Sqrt(1 - (t -= 2) * t) + 1) + b;
                };
            }
        }

        /// <summary>
        /// Circ.EaseOutIn is an easing function indicating a movement from max speed to 0 speed and back to max speed during tweening.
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

                    // Halves are joined at b + c / 2, with each half covering half the change at
                    // double speed.
                    if (t < d / 2) return Circ.EaseOut(t * 2, b, c / 2, d);
                    return Circ.EaseIn(t * 2 - d, b + c / 2, c / 2, d);
                };
            }
        }
    }
}
