/*
 * A serializable list of SilverPrint definitions, with no behaviour beyond List.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
	[Serializable]
	public class SilverPrints : List<SilverPrint>
	{
		public SilverPrints()
		{
		}
	}
}
