using System;

namespace Selbetix.Silverlight.Tweening.Easing
{
    /// <summary>
    /// Contains functions for cubic motion.
    /// </summary>
    public static class Cubic
    {
        static EasingFunc _EaseIn = new EasingFunc(
            (double[] args) =>
            {
                if (args == null) throw new ArgumentNullException("argument", "Double array cannot be null.");
                if (args.Length < 4) throw new ArgumentException("Double array must be at least of length 4.");
                var t = args[0]; var b = args[1]; var c = args[2]; var d = args[3];
                // Example: t=1, b=0, c=100, d=2 gives 100*0.125 = 12.5.
                return c * (t /= d) * t * t + b;
            });
        static EasingFunc _EaseOut = new EasingFunc(
            (double[] args) =>
            {
                if (args == null) throw new ArgumentNullException("argument", "Double array cannot be null.");
                if (args.Length < 4) throw new ArgumentException("Double array must be at least of length 4.");
                var t = args[0]; var b = args[1]; var c = args[2]; var d = args[3];
                // t is shifted to run from -1 to 0, giving a cubic that levels off at b + c.
                return c * ((t = t / d - 1) * t * t + 1) + b;
            });
        static EasingFunc _EaseInOut = new EasingFunc(
            (double[] args) =>
            {
                if (args == null) throw new ArgumentNullException("argument", "Double array cannot be null.");
                if (args.Length < 4) throw new ArgumentException("Double array must be at least of length 4.");
                var t = args[0]; var b = args[1]; var c = args[2]; var d = args[3];
                // Halves are computed in half-duration units; at t = d/2 both branches give b +
                // c/2.
                if ((t /= d / 2) < 1) return c / 2 * t * t * t + b;
                return c / 2 * ((t -= 2) * t * t + 2) + b;
            });
        static EasingFunc _EaseOutIn = new EasingFunc(
            (double[] args) =>
            {
                if (args == null) throw new ArgumentNullException("argument", "Double array cannot be null.");
                if (args.Length < 4) throw new ArgumentException("Double array must be at least of length 4.");
                var t = args[0]; var b = args[1]; var c = args[2]; var d = args[3];
                // Each half plays the full curve at double speed over c/2; the second half starts
                // from b + c/2. Example: c=100 reaches 50 at the midpoint.
                if (t < d / 2) return EaseOut(t * 2, b, c / 2, d);
                return EaseIn((t * 2) - d, b + c / 2, c / 2, d);
            });

        /// <summary>
        /// Gets a EasingFunc that shows an accelerating motion. In this version the EasingFunc is based on cubic base function.
        /// </summary>
        public static EasingFunc EaseIn { get { return _EaseIn; } }
        /// <summary>
        /// Gets a EasingFunc that shows a decelerating motion. In this version the EasingFunc is based on cubic base function.
        /// </summary>
        public static EasingFunc EaseOut { get { return _EaseOut; } }
        /// <summary>
        /// Gets a EasingFunc that shows a motion accellerating at the beginning and decelerating at the end. In this version the EasingFunc is based on cubic base function.
        /// </summary>
        public static EasingFunc EaseInOut { get { return _EaseInOut; } }
        /// <summary>
        /// Gets a EasingFunc that shows a motion accellerating at the end and decelerating at the beginning. In this version the EasingFunc is based on cubic base function.
        /// </summary>
        public static EasingFunc EaseOutIn { get { return _EaseOutIn; } }
    }
}
