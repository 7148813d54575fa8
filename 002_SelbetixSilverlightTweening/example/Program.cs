// The tweening library's example: one element's OffsetX tweened through its transform, and its
// Opacity dependency property tweened after a short delay, on the Silverlight stand-in's
// dispatcher. Prints the values the MotionChanged events carry and when each tween finishes.
using System;
using System.Windows;
using System.Windows.Controls;
using Selbetix.Silverlight.Tweening;
using Selbetix.Silverlight.Tweening.Easing;

namespace TweeningExample
{
    class Program
    {
        static void Main()
        {
            var element = new Canvas();

            var slide = Tweener.CreateTween(element, TweenProperty.OffsetX, Quad.EaseOut, 0, 100, TimeSpan.FromSeconds(0.5));
            slide.MotionChanged += (s, e) => Console.WriteLine("OffsetX {0,7:0.00} at {1:0.000} s", e.CurrentPosition, e.Elapsed.TotalSeconds);
            slide.MotionFinished += (s, e) => Console.WriteLine("OffsetX finished on {0}", slide.Finish);

            var fade = Tweener<double>.CreateTween(element, UIElement.OpacityProperty, Linear.EaseNone, 1, 0, TimeSpan.FromSeconds(0.5), TimeSpan.FromSeconds(0.25));
            fade.MotionChanged += (s, e) => Console.WriteLine("Opacity {0,7:0.00} at {1:0.000} s", e.CurrentPosition, e.Elapsed.TotalSeconds);
            fade.MotionFinished += (s, e) => Console.WriteLine("Opacity finished on {0}", element.Opacity);

            PluginHost.Run(TimeSpan.FromSeconds(1));
        }
    }
}
