namespace Selbetix.Silverlight.Tweening.Easing
{
    /// <summary>
    /// easing functions take an array of user-provided arguments to define the motion. Although not all easing equations need all four of the traditional parameters time, begin, change, and duration, the order of these parameters must be maintained, and any additional parameters for a specific easing method should follow these four parameters.
    /// </summary>
    public delegate double EasingFunc(params double[] args);
}
