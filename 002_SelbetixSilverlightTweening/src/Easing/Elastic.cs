/*
 * Produces Elastic easing curves, in which the value oscillates around its path with an amplitude
 * that grows exponentially towards the end (EaseIn) or decays from the start (EaseOut). Each
 * property returns a new EasingFunc lambda that reads time, begin, change and duration from the
 * args array, plus an optional amplitude and period. EaseOutIn has no curve of its own: it runs
 * EaseOut over the first half and EaseIn over the second, each covering half the change.
 */
using System;

namespace Selbetix.Silverlight.Tweening.Easing
{
    /// <summary>
    /// Factory to create Elastic easing functions.
    /// </summary>
    public static class Elastic
    {
        /// <summary>
        /// Elastic.EaseIn is an easing function indicating a movement from 0 speed to max speed during tweening.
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
                    // Amplitude a and period p are optional; an array of 4 or 5 values leaves them
                    // at 0, which selects the defaults below.
                    double a = args.Length < 5 ? 0 : args[4];
                    double p = args.Length < 6 ? 0 : args[5];

                    // The endpoints return b and b + c exactly instead of passing them through the
                    // oscillation formula; after this check t is normalised to the range 0 to 1.
                    if (t == 0) return b;
                    if ((t /= d) == 1) return b + c;
                    // The default period is 0.3 of the duration; for example, d = 1000 gives p =
                    // 300.
                    if (p == 0) p = d * .3;

                    double s;
                    // The else branch runs only when a is nonzero and at least |c|, which makes a
                    // positive and keeps c / a within [-1, 1], so Asin stays defined. A smaller or
                    // negative amplitude is replaced by c, with a phase shift of a quarter period.
                    if (a == 0 || a < Math.Abs(c))
                    {
                        a = c;
                        s = p / 4;
                    }
                    else
                        s = p / (2 * Math.PI) * Math.Asin(c / a);

                    // The --t moves t into [-1, 0), so 2^(10t) grows towards 1 at the end; for
                    // example, a normalised t of 0.5 becomes -0.5 and scales the wave by 1/32.
                    return -(a * Math.Pow(2, 10 * (--t)) * Math.Sin((t * d - s) * (2 * Math.PI) / p)) + b;
                };
            }
        }

        /// <summary>
        /// Elastic.EaseOut is an easing function indicating a movement from max speed to 0 speed during tweening.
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
                    double a = args.Length < 5 ? 0 : args[4];
                    double p = args.Length < 6 ? 0 : args[5];

                    if (t == 0) return b;
                    if ((t /= d) == 1) return b + c;
                    if (p == 0) p = d * .3;

                    double s;
                    if (a == 0 || a < Math.Abs(c))
                    {
                        a = c;
                        s = p / 4;
                    }
                    else
                        s = p / (2 * Math.PI) * Math.Asin(c / a);

                    // Here t is not shifted, so 2^(-10t) decays from 1, and adding c makes the
                    // value settle at b + c.
                    return a * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * (2 * Math.PI) / p) + c + b;
                };
            }
        }

        /// <summary>
        /// Elastic.EaseInOut is an easing function indicating a movement from 0 speed to max speed and back to 0 during tweening.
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
                    double a = args.Length < 5 ? 0 : args[4];
                    double p = args.Length < 6 ? 0 : args[5];

                    if (t == 0) return b;
                    // Time is measured in half-durations, so t runs from 0 to 2 and t == 2 is the
                    // end. The default period widens to 0.45 of the duration.
                    if ((t /= d / 2) == 2) return b + c;
                    if (p == 0) p = d * (.3 * 1.5);

                    double s;
                    if (a == 0 || a < Math.Abs(c))
                    {
                        a = c;
                        s = p / 4;
                    }
                    else
                        s = p / (2 * Math.PI) * Math.Asin(c / a);

                    // The first half uses a growing wave at half strength. The second half shifts
                    // t into [0, 1) and uses a decaying wave that ends near b + c.
                    if (t < 1) 
                        return -.5 * (a * Math.Pow(2, 10 * (--t)) * Math.Sin((t * d - s) * (2 * Math.PI) / p)) + b;
                    return a * Math.Pow(2, -10 * (--t)) * Math.Sin((t * d - s) * (2 * Math.PI) / p) * .5 + c + b;
                };
            }
        }

        /// <summary>
        /// Elastic.EaseOutIn is an easing function indicating a movement from max speed to 0 speed and back to max speed during tweening.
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
                    double a = args.Length < 5 ? 0 : args[4];
                    double p = args.Length < 6 ? 0 : args[5];

                    // For example, with d = 1000 and t = 700, this calls EaseIn(400, b + c/2, c/2,
                    // 1000, a, p). A zero a or p still gets its default inside the called
                    // function, worked out from d.
                    if (t < d / 2) return Elastic.EaseOut(t * 2, b, c / 2, d, a, p);
                    return Elastic.EaseIn(t * 2 - d, b + c / 2, c / 2, d, a, p);
                };
            }
        }
    }
}
