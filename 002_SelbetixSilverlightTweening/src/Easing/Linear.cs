using System;

namespace Selbetix.Silverlight.Tweening.Easing
{
    /// <summary>
    /// Defines standard linear motion curves.
    /// </summary>
    public static class Linear
    {
        /// <summary>
        /// Args are t (time), b (start), c (change) and d (duration). Example: t=1, b=10, c=40, d=2
        /// gives 30.
        /// </summary>
        static EasingFunc _EaseNone = new EasingFunc(
            (double[] args) =>
            {
                if (args == null) throw new ArgumentNullException("args", "Double array cannot be null.");
                if (args.Length < 4)
                    throw new ArgumentException("Double array must be at least of length 4.");

                // With d = 0 the division yields infinity or NaN.
                double t = args[0], b = args[1], c = args[2], d = args[3];
                // return linear motion.
                return (c * t / d + b);
            });

        /// <summary>
        /// Gets a linear EasingFunc.
        /// </summary>
        public static EasingFunc EaseNone { get { return _EaseNone; } }
    }
}
