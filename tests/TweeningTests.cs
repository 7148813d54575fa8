/*
 * Exercises the tweening library end to end through its static Tweener entry points on a bare
 * Canvas, then checks the easing equations and the SetInRange extension directly. Each motion test
 * creates tweens, lets the host run for a short real time and then reads the element's property
 * values or the events it recorded. Runs last about twice a tween's duration, so timer granularity
 * cannot leave a motion short of its finish. Curves() collects every easing function by
 * reflection, so the equation tests cover all of them without naming each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selbetix.Silverlight.Extensions;
using Selbetix.Silverlight.Tweening;
using Selbetix.Silverlight.Tweening.Easing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tweening library on the stand-in's dispatcher, pumped for short real times.
    /// </summary>
    public class TweeningTests
    {
        /// <summary>
        /// Attached properties owned by this class give Tweener&lt;T&gt; targets of type Color, int
        /// and Point, which no Canvas property offers.
        /// </summary>
        static readonly DependencyProperty TintProperty = DependencyProperty.RegisterAttached("Tint", typeof(Color), typeof(TweeningTests), null);
        static readonly DependencyProperty CountProperty = DependencyProperty.RegisterAttached("Count", typeof(int), typeof(TweeningTests), null);
        static readonly DependencyProperty SpotProperty = DependencyProperty.RegisterAttached("Spot", typeof(Point), typeof(TweeningTests), null);

        /// <summary>
        /// Motion only advances while PluginHost.Run lets the host work for the given span, so
        /// every assertion about a tween follows one of these calls.
        /// </summary>
        static void Run(double seconds)
        {
            PluginHost.Run(TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void TransformTweenEndsOnItsFinishAndRaisesItsEventsInOrder()
        {
            var element = new Canvas();
            var events = new List<string>();
            var tween = Tweener.CreateTween(element, TweenProperty.OffsetX, Quad.EaseOut, 0, 50, TimeSpan.FromSeconds(0.2));
            tween.MotionStarted += (s, e) => events.Add("started");
            tween.MotionChanged += (s, e) => events.Add("changed");
            tween.MotionFinished += (s, e) => events.Add("finished");

            Run(0.4);

            // Single() also asserts that the tween built exactly one TranslateTransform inside a
            // TransformGroup.
            var translate = (TranslateTransform)((TransformGroup)element.RenderTransform).Children.Single();
            Assert.Equal(50, translate.X);
            Assert.Equal("started", events.First());
            Assert.Equal(1, events.Count(e => e == "started"));
            Assert.Contains("changed", events);
            // SkipWhile keeps everything from the first "finished" onward, so this proves that
            // "finished" came once and that nothing followed it.
            Assert.Equal(new[] { "finished" }, events.SkipWhile(e => e != "finished"));
            Assert.Equal(ClockStatus.Finished, tween.Status);

            // A second tween of the same property moves the same transform back.
            Tweener.CreateTween(element, TweenProperty.OffsetX, Quad.EaseOut, 50, 0, TimeSpan.FromSeconds(0.1));
            Run(0.2);
            // Single() again checks that the second tween reused the existing transform rather
            // than adding a second child.
            Assert.Equal(0, ((TranslateTransform)((TransformGroup)element.RenderTransform).Children.Single()).X);
        }

        [Fact]
        public void DependencyPropertyTweensMoveADoubleAndClampAnOvershootingColour()
        {
            var element = new Canvas();
            var opacities = new List<double>();
            var fade = Tweener<double>.CreateTween(element, UIElement.OpacityProperty, Linear.EaseNone, 1, 0, TimeSpan.FromSeconds(0.2));
            fade.MotionChanged += (s, e) => opacities.Add(e.CurrentPosition);

            // Back.EaseOut overshoots 255 on its way; an unclamped channel would wrap to a small byte.
            var alphas = new List<byte>();
            var tint = Tweener<Color>.CreateTween(element, TintProperty, Back.EaseOut, Color.FromArgb(200, 0, 0, 0), Color.FromArgb(255, 10, 20, 30), TimeSpan.FromSeconds(0.2));
            tint.MotionChanged += (s, e) => alphas.Add(e.CurrentPosition.A);

            Run(0.4);

            // An in-between value shows the fade moved in steps instead of jumping straight to its
            // end.
            Assert.Contains(opacities, o => o > 0 && o < 1);
            Assert.Equal(0.0, element.Opacity);
            // Alpha runs from 200 to 255, so any value under 200 can only come from an overshoot
            // that wrapped past 255.
            Assert.All(alphas, a => Assert.True(a >= 200, "alpha wrapped to " + a));
            Assert.Equal(Color.FromArgb(255, 10, 20, 30), element.GetValue(TintProperty));
        }

        [Fact]
        public void IntAndPointPropertiesReachTheirFinish()
        {
            var element = new Canvas();
            Tweener<int>.CreateTween(element, CountProperty, Quad.EaseIn, 0, 7, TimeSpan.FromSeconds(0.1));
            Tweener<Point>.CreateTween(element, SpotProperty, Sine.EaseInOut, new Point(0, 10), new Point(30, -10), TimeSpan.FromSeconds(0.1));

            Run(0.25);

            Assert.Equal(7, element.GetValue(CountProperty));
            // Both ends are reached exactly, including the negative Y, after 0.25 seconds of a 0.1
            // second tween.
            Assert.Equal(new Point(30, -10), element.GetValue(SpotProperty));
        }

        [Fact]
        public void PauseThenResumeGoesOnFromWhereItWas()
        {
            var element = new Canvas();
            var tween = Tweener<double>.CreateTween(element, UIElement.OpacityProperty, Linear.EaseNone, 0, 1, TimeSpan.FromSeconds(0.4));
            Run(0.1);
            Tweener<double>.Pause(tween);
            // After 0.1 of 0.4 seconds, a linear tween should sit near 0.25; the following 0.2
            // seconds must not change it.
            var paused = element.Opacity;
            Run(0.2);
            Assert.Equal(paused, element.Opacity);

            Tweener<double>.Resume(tween);
            Run(0.05);
            // Resuming from the paused value, 0.05 seconds adds about 0.125, so the 0.25 upper
            // bound leaves slack and a restart from 0 would fall below the lower bound.
            Assert.InRange(element.Opacity, paused, paused + 0.25);
            Run(0.4);
            Assert.Equal(1.0, element.Opacity);
        }

        [Fact]
        public void StopThenResumeStartsAgain()
        {
            var element = new Canvas();
            var tween = Tweener<double>.CreateTween(element, UIElement.OpacityProperty, Linear.EaseNone, 0, 1, TimeSpan.FromSeconds(0.3));
            Run(0.2);
            Tweener<double>.Stop(tween);
            // About two thirds of the way through a 0.3 second linear tween, so roughly 0.67.
            Assert.True(element.Opacity > 0.5);

            Tweener<double>.Resume(tween);
            Run(0.05);
            // A resume from where it stood would stay above 0.5; a restart gives about 0.17 after
            // 0.05 seconds.
            Assert.True(element.Opacity < 0.4, "restarted at " + element.Opacity);
        }

        [Fact]
        public void YoyoPlaysBackToTheStart()
        {
            var element = new Canvas();
            var ends = new List<double>();
            var tween = Tweener<double>.CreateTween(element, UIElement.OpacityProperty, Linear.EaseNone, 0.2, 0.8, TimeSpan.FromSeconds(0.1));
            // With Yoyo, a finished forward run plays back toward the start, and each end raises
            // MotionFinished.
            tween.FinishedBehavior = ClockFinishedBehavior.Yoyo;
            tween.MotionFinished += (s, e) => ends.Add(element.Opacity);

            Run(0.3);
            // The tween is removed first so the recorded list does not keep growing while it is
            // checked.
            Tweener<double>.RemoveTween(tween);

            // Take(2) tolerates further yoyo rounds: the first end is the finish value 0.8, the
            // second the start value 0.2.
            Assert.Equal(new[] { 0.8, 0.2 }, ends.Take(2));
        }

        [Fact]
        public void RemoveTweenStopsTheMotion()
        {
            var element = new Canvas();
            // A tween registered right after the last one was removed is still ticked once an interval.
            Tweener<double>.RemoveTween(Tweener<double>.CreateTween(element, UIElement.OpacityProperty, Linear.EaseNone, 0, 1, TimeSpan.FromSeconds(1)));
            var ticks = 0;
            var next = Tweener<double>.CreateTween(element, UIElement.OpacityProperty, Linear.EaseNone, 0, 1, TimeSpan.FromSeconds(1));
            next.MotionChanged += (s, e) => ticks++;
            Run(0.3);
            Tweener<double>.RemoveTween(next);
            // Over 0.3 seconds the tween must have ticked at least once; 16 is the upper bound the
            // test allows.
            Assert.InRange(ticks, 1, 16);

            var tween = Tweener<double>.CreateTween(element, UIElement.OpacityProperty, Linear.EaseNone, 0, 1, TimeSpan.FromSeconds(0.3));
            Run(0.05);
            Tweener<double>.RemoveTween(tween);
            var left = element.Opacity;
            Run(0.3);
            // After removal the opacity stays where it was left, although 0.3 seconds would have
            // finished the tween.
            Assert.Equal(left, element.Opacity);
        }

        [Fact]
        public void ANegativeDurationOrDelayIsRefused()
        {
            var element = new Canvas();
            var minus = TimeSpan.FromSeconds(-1);
            // The sixth argument is the duration and the seventh the delay; each overload must
            // refuse a negative value in either.
            Assert.Throws<ArgumentOutOfRangeException>(() => Tweener.CreateTween(element, TweenProperty.Angle, Linear.EaseNone, 0, 1, minus));
            Assert.Throws<ArgumentOutOfRangeException>(() => Tweener.CreateTween(element, TweenProperty.Angle, Linear.EaseNone, 0, 1, TimeSpan.Zero, minus));
            Assert.Throws<ArgumentOutOfRangeException>(() => Tweener<double>.CreateTween(element, UIElement.OpacityProperty, Linear.EaseNone, 0, 1, minus));
            Assert.Throws<ArgumentOutOfRangeException>(() => Tweener<double>.CreateTween(element, UIElement.OpacityProperty, Linear.EaseNone, 0, 1, TimeSpan.Zero, minus));
        }

        [Fact]
        public void EasingEquationsGiveTheirKnownValues()
        {
            // Arguments read as elapsed time, start, change and duration: here 10 + 40 * 1/2 = 30.
            Assert.Equal(30, Linear.EaseNone(1, 10, 40, 2));
            // Half the time squared: 100 * 0.5^2 = 25; the EaseOut form gives 100 - 25 = 75.
            Assert.Equal(25, Quad.EaseIn(1, 0, 100, 2));
            Assert.Equal(75, Quad.EaseOut(1, 0, 100, 2));
            Assert.Equal(12.5, Cubic.EaseIn(1, 0, 100, 2));
            Assert.Equal(6.25, Quart.EaseIn(1, 0, 100, 2));
            Assert.Equal(3.125, Quint.EaseIn(1, 0, 100, 2));
            // 100 * sin(0.5 * pi/2) ≈ 70.71; Circ gives 100 * sqrt(1 - 0.25) ≈ 86.60.
            Assert.Equal(70.71, Sine.EaseOut(0.5, 0, 100, 1), 2);
            Assert.Equal(86.60, Circ.EaseOut(1, 0, 100, 2), 2);
            Assert.Equal(100, Expo.EaseOut(2, 0, 100, 2));
            // Bounce is compared only to nine places, since its pieces need not land on exactly
            // 100.
            Assert.Equal(100, Bounce.EaseOut(2, 0, 100, 2), 9);
            Assert.True(Back.EaseIn(0.5, 0, 100, 2) < 0, "Back.EaseIn pulls back below its start");
            Assert.True(Back.EaseOut(1.5, 0, 100, 2) > 100, "Back.EaseOut overshoots its end");
            Assert.Equal(0, Elastic.EaseOut(0, 0, 100, 2));
            Assert.Equal(100, Elastic.EaseIn(2, 0, 100, 2));

            // Every in-out and out-in curve passes its midpoint halfway.
            foreach (var curve in Curves().Where(c => c.Key.EndsWith("InOut") || c.Key.EndsWith("OutIn")))
                Assert.True(Math.Abs(curve.Value(1, 10, 40, 2) - 30) < 0.1, curve.Key + " at its midpoint gave " + curve.Value(1, 10, 40, 2));
        }

        [Fact]
        public void EasingEquationsRefuseMissingArguments()
        {
            // 41 pins the number of easing properties found, so an added or lost curve fails here.
            Assert.Equal(41, Curves().Count());
            foreach (var curve in Curves())
            {
                // The tests expect a null argument list to raise ArgumentNullException and a list
                // of three values to raise ArgumentException.
                Assert.Throws<ArgumentNullException>(() => curve.Value(null));
                Assert.Throws<ArgumentException>(() => curve.Value(1, 0, 100));
            }
        }

        [Fact]
        public void SetInRangeBoundsANumber()
        {
            Assert.Equal(2.5, 2.5.SetInRange(0, 3));
            Assert.Equal(0, (-4.0).SetInRange(0, 3));
            Assert.Equal(3, 5.0.SetInRange(0, 3));
            // When the lower bound is above the upper, the test expects the upper bound, 3, to
            // win.
            Assert.Equal(3, 1.0.SetInRange(5, 3));
        }

        /// <summary>
        /// Every easing function of the library, by class and name.
        /// </summary>
        static IEnumerable<KeyValuePair<string, EasingFunc>> Curves()
        {
            // Scans the easing namespace of the library's assembly for public static properties of
            // type EasingFunc and keys each one as "Class.Property".
            return typeof(EasingFunc).Assembly.GetTypes()
                .Where(t => t.Namespace == typeof(EasingFunc).Namespace)
                .SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Static))
                .Where(p => p.PropertyType == typeof(EasingFunc))
                .Select(p => new KeyValuePair<string, EasingFunc>(p.DeclaringType.Name + "." + p.Name, (EasingFunc)p.GetValue(null)));
        }
    }
}
