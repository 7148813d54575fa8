using System;

namespace Selbetix.Silverlight.Tweening.Easing
{
    /// <summary>
    /// Contains functions for Quadratic motion.
    /// </summary>
    public static class Quad
    {
        static EasingFunc _EaseIn = new EasingFunc(
            (double[] args) =>
            {
                if (args == null) throw new ArgumentNullException("argument", "Double array cannot be null.");
                if (args.Length < 4) throw new ArgumentException("Double array must be at least of length 4.");
                double t = args[0], b = args[1], c = args[2], d = args[3];
                // Example: t=1, b=0, c=100, d=2 gives t/d = 0.5 and 25.
                return c * (t /= d) * t + b;
            });
        static EasingFunc _EaseOut = new EasingFunc(
            (double[] args) =>
            {
                if (args == null) throw new ArgumentNullException("argument", "Double array cannot be null.");
                if (args.Length < 4) throw new ArgumentException("Double array must be at least of length 4.");
                var t = args[0]; var b = args[1]; var c = args[2]; var d = args[3];
                // Example: t=1, b=0, c=100, d=2 gives -100*0.5*(-1.5) = 75.
                return -c * (t /= d) * (t - 2) + b;
            });
        static EasingFunc _EaseInOut = new EasingFunc(
            (double[] args) =>
            {
                if (args == null) throw new ArgumentNullException("argument", "Double array cannot be null.");
                if (args.Length < 4) throw new ArgumentException("Double array must be at least of length 4.");
                var t = args[0]; var b = args[1]; var c = args[2]; var d = args[3];
                // The first half eases in over half of c, the second eases out over the rest; t is
                // measured in half durations.
                if ((t /= d / 2) < 1) return c / 2 * t * t + b;
                return -c / 2 * ((--t) * (t - 2) - 1) + b;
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
        /// Gets a EasingFunc that shows a uniform acceleration. In this version the EasingFunc is based on quadratic base function.
        /// </summary>
        public static EasingFunc EaseIn { get { return _EaseIn; } }
        /// <summary>
        /// Gets a EasingFunc that shows a uniform decelleration. In this version the EasingFunc is based on quadratic base function.
        /// </summary>
        public static EasingFunc EaseOut { get { return _EaseOut; } }
        /// <summary>
        /// Gets a EasingFunc that shows a motion accellerating at the beginning and decelerating at the end. In this version the EasingFunc is based on quadratic base function.
        /// </summary>
        public static EasingFunc EaseInOut { get { return _EaseInOut; } }
        /// <summary>
        /// Gets a EasingFunc that shows a motion accellerating at the end and decelerating at the beginning. In this version the EasingFunc is based on quadratic base function.
        /// </summary>
        public static EasingFunc EaseOutIn { get { return _EaseOutIn; } }
    }
}
