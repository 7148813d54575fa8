/*
 * Keeps one static table of localized strings, filled from trans-unit elements and read by id; a
 * later unit with the same id overwrites an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Lips
{
	public class LipsLocalization
	{
		static private Dictionary<string, string> stringTable = new Dictionary<string, string>();
		
		public static string GetString( string id )
		{
			try
			{
				return stringTable[id];
			}
			catch (KeyNotFoundException)
			{
				// A missing id comes back as "id: " plus the id instead of throwing.
				return "id: " + id;
			}
		}
		
		public static void LoadStrings( XElement element )
		{
			if( element != null )
			{
				IEnumerable<XElement> descendents = element.Descendants("trans-unit");

				foreach( XElement descendent in descendents )
				{								   
					stringTable[ descendent.Attribute("id").Value] = descendent.Value;
				}
			}	
		}
	}
	
}
