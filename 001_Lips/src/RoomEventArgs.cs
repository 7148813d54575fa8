/*
 * Carries a direction-to-room dictionary with an event, storing the caller's reference rather than
 * a copy.
 */
using System;
using System.Collections.Generic;

namespace Lips
{
	public class RoomEventArgs : EventArgs
	{
		public Dictionary<LipsData.DirectionId, LipsData.RoomId> directionMap;
		
		public RoomEventArgs( Dictionary<LipsData.DirectionId, LipsData.RoomId> _directionMap )
		{
			directionMap = _directionMap;
		}
	}
}
