using System;

namespace Selbetix.Silverlight.Tweening.Easing
{
    /// <summary>
    /// Factory to create Sine easing functions.
    /// </summary>
    public static class Sine
    {
        /// <summary>
        /// Sine.EaseIn is an easing function indicating a movement from 0 speed to max speed during tweening.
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

                    // At t = 0 the cosine is 1 and the result is b; at t = d the cosine is 0 and
                    // the result is b + c. A d of zero makes t / d NaN or infinite.
                    return -c * Math.Cos(t / d * (Math.PI / 2)) + c + b;
                };
            }
        }

        /// <summary>
        /// Sine.EaseOut is an easing function indicating a movement from max speed to 0 speed during tweening.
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

                    // A quarter sine wave, so for b = 0, c = 100, d = 1 and t = 0.5 the result is
                    // about 70.7, ahead of the linear 50.
                    return c * Math.Sin(t / d * (Math.PI / 2)) + b;
                };
            }
        }

        /// <summary>
        /// Sine.EaseInOut is an easing function indicating a movement from 0 speed to max speed and back to 0 during tweening.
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

                    // A half cosine wave; at t = d / 2 it gives b + c / 2 exactly.
                    return -c / 2 * (Math.Cos(Math.PI * t / d) - 1) + b;
                };
            }
        }

        /// <summary>
        /// Sine.EaseOutIn is an easing function indicating a movement from max speed to 0 speed and back to max speed during tweening.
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

                    // Each half runs the single curve at double speed over half the change. In the
                    // second half, t * 2 - d restarts at 0 and b + c / 2 continues from where the
                    // first half ended.
                    if (t < d / 2) return Sine.EaseOut(t * 2, b, c / 2, d);
                    return Sine.EaseIn(t * 2 - d, b + c / 2, c / 2, d);
                };
            }
        }
    }
}
