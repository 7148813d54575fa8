namespace Selbetix.Silverlight.Tweening
{
    /// <summary>
    /// Acceptable values for tweens.
    /// </summary>
    public enum TweenProperty
    {
        // for position
        /// <summary>
        /// Animate the Horizontal Offset of the UIElement.
        /// </summary>
        OffsetX,
        /// <summary>
        /// Animate the Vertical Offset of the UIElement.
        /// </summary>
        OffsetY,

        // for scaling
        /// <summary>
        /// Animate the Horizontal Scale of the UIElement.
        /// </summary>
        ScaleX,
        /// <summary>
        /// Animate the Vertical Scale of the UIElement.
        /// </summary>
        ScaleY,
        /// <summary>
        /// Animate the Horizontal and Vertical Scale of the UIElement.
        /// </summary>
        Scale,

        // for rotating
        /// <summary>
        /// Animate the Horizontal Angle of the UIElement. (Yaw motion).
        /// </summary>
        AngleX,
        /// <summary>
        /// Animate the Vertical Angle of the UIElement. (Pitch motion).
        /// </summary>
        AngleY,
        /// <summary>
        /// Animate the Angle of the UIElement. (Roll motion).
        /// </summary>
        Angle
    }
}
