/*
 * Carries a navigation direction from an event's sender to its handlers.
 */
using System;

namespace Lips
{
    public class NavigationEventArgs : EventArgs
    {
        public LipsData.DirectionId DirectionId;
        public NavigationEventArgs(LipsData.DirectionId _DirectionId)
        {
            DirectionId = _DirectionId;
        }
    }
}
