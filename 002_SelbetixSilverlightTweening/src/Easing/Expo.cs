using System;

namespace Selbetix.Silverlight.Tweening.Easing
{
    /// <summary>
    /// Factory to create Exponential easing functions.
    /// </summary>
    public static class Expo
    {
        /// <summary>
        /// Expo.EaseIn is an easing function indicating a movement from 0 speed to max speed during tweening.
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

                    // The t == 0 guard returns exactly b because 2^-10 is not zero. Subtracting c
                    // * 0.001 makes t = d land on b + c, since 2^0 * c - 0.001 * c is 0.999c; as a
                    // result, small t gives values slightly below b.
                    return t == 0 ? b : c * Math.Pow(2, 10 * (t / d - 1)) + b - c * 0.001;
                };
            }
        }

        /// <summary>
        /// Expo.EaseOut is an easing function indicating a movement from max speed to 0 speed during tweening.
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

                    // Scaling by 1.001 brings the value near t = d close to b + c, and the t == d
                    // guard returns it exactly. Early values therefore run slightly past a plain
                    // exponential curve.
                    return t == d ? b + c : c * 1.001 * (-Math.Pow(2, -10 * t / d) + 1) + b;
                };
            }
        }

        /// <summary>
        /// Expo.EaseInOut is an easing function indicating a movement from 0 speed to max speed and back to 0 during tweening.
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
 
 
                    // The endpoint guards come first because the correction terms below make
                    // neither half hit b or b + c exactly.
                    if (t == 0) return b; 
                    if (t == d) return b + c;
                    // Here t is rescaled so 0..d becomes 0..2. Below 1 is the first half, shifted
                    // by c * 0.0005, half of the single-curve correction, because only c / 2 is
                    // covered.
                    if ((t /= d / 2) < 1) return c / 2 * Math.Pow(2, 10 * (t - 1)) + b - c * 0.0005;
                    // The prefix decrement maps t from 1..2 to 0..1 before the power is taken.
                    return c / 2 * 1.0005 * (-Math.Pow(2, -10 * --t) + 2) + b;
                };
            }
        }

        /// <summary>
        /// Expo.EaseOutIn is an easing function indicating a movement from max speed to 0 speed and back to max speed during tweening.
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

                    // Splits the motion into halves in the same way as Sine.EaseOutIn, so each
                    // half relies on the endpoint guards of EaseOut and EaseIn.
                    if (t < d / 2) return Expo.EaseOut(t * 2, b, c / 2, d);
                    return Expo.EaseIn(t * 2 - d, b + c / 2, c / 2, d);
                };
            }
        }
    }
}
